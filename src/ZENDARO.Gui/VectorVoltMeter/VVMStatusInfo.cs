/*
 * Shows the vector voltmeter's settings in a status bar docked along the bottom edge: calibration
 * status, CW frequency, run/hold state, IF bandwidth, source power, frequency reference and
 * averaging. Each of seven status items holds a header line at index 0 and a value line at index
 * 1, and all values start as "-- --". The view interfaces are fetched from the menu controller's
 * VVMView only in OnActivation, which then fills every value and subscribes to property-changed
 * events. Each handler then refreshes only the item its property feeds. OnDeactivation removes the
 * same seven subscriptions, so the update methods must not run before activation, because they
 * read those view fields.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using ZENDARO.Common.Events;
using static ZENDARO.Common.Terminator;
using ZENDARO.Common.Utilities;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Components.StatusInfoBar;
using ZENDARO.Gui.Common.Menus;
using ZENDARO.Gui.Common.Utilities;
using ZENDARO.Gui.VectorVoltMeter.Menus;
using ZENDARO.Vna.View.VVM;
using ZENDARO.VnaApp;
using ZENDARO.VnaGui.View;

namespace ZENDARO.Gui.VectorVoltMeter
{
	public class VVMStatusInfo : StatusInfoControl
	{
		private StatusItem _calStatusItem;
		private StatusItem _freqItem;
		private StatusItem _runHoldItem;
		private StatusItem _ifbwItem;
		private StatusItem _srcPowerItem;
		private StatusItem _freqRefItem;
		private StatusItem _averagingItem;
		/// <summary>
		/// The view fields stay null until OnActivation, and every Update method and
		/// GatherCalStatus reads them.
		/// </summary>
		private IVVMView _vvmView;
		private IMeasurement _measurementView;
		private ISweep _sweepView;
		private IFrequency _freqView;
		private IRFCal _rfCalView;
		private VVMMenuController _menuController;
		/// <summary>
		/// These three colors are the initial defaults; UpdateColorScheme overwrites them from the
		/// active scheme, and later value updates read them, so the Run text uses the current
		/// _fontColor.
		/// </summary>
		private Color _fontColor = Color.White;
		private Color _backColor=Color.Black;
		private Color _borderColor = Color.FromArgb(90, 90, 90);
		
		public VVMStatusInfo(BaseMenuController menuController, 
			MenuKeyControl menuKeyController):base(menuController,menuKeyController)
		{
			InitializeComponent();
			// A direct cast, so passing any other BaseMenuController throws InvalidCastException
			// during construction.
			_menuController = (VVMMenuController) menuController;
			InitializedItem();
		}

		/// <summary>
		/// Builds the seven items, gives the clickable ones a MenuKeyName naming the menu panel
		/// they belong to, and adds them to the bar. Cal Status and Freq Ref have no MenuKeyName.
		/// </summary>
		private void InitializedItem()
		{
			#region initialized status item
			_calStatusItem = new StatusItem(0)
				{
					Dock = DockStyle.Left,
					Size = new Size(79, 60),
					ItemName = "CalStatus",
					BorderType = BorderTypeStyle.Line,
					HasBorder = true,
					BorderColor = _borderColor
				};
			_calStatusItem.AddItem(new StatusItemProperties("CalStatusHeader")
				{
					Content = "Cal Status",
					ColorType = _fontColor
				});
			_calStatusItem.AddItem(new StatusItemProperties("CalStatusValue")
				{
					Content = "-- --",
					ColorType = _fontColor
				});

			_freqItem = new StatusItem(1)
				{
					Dock = DockStyle.Left,
					Size = new Size(79, 60),
					MenuKeyName = VVMMenuEnum.VVMMenuPanels.Frequency.ToString(),
					ItemName = "Frequency",
					BorderType = BorderTypeStyle.Line,
					HasBorder = true,
					BorderColor = _borderColor
				};
			_freqItem.AddItem(new StatusItemProperties("FrequencyHeader")
				{
					Content = "Freq (MHz)",
					ColorType = _fontColor
				});
			_freqItem.AddItem(new StatusItemProperties("FrequencyValue")
				{
					Content = "-- --",
					ColorType = _fontColor
				});

			_runHoldItem = new StatusItem(2)
				{
					Dock = DockStyle.Left,
					Size = new Size(79, 60),
					MenuKeyName = VVMMenuEnum.VVMMenuPanels.Sweep.ToString(),
					ItemName = "RunHold",
					BorderType = BorderTypeStyle.Line,
					HasBorder = true,
					BorderColor = _borderColor
				};
			_runHoldItem.AddItem(new StatusItemProperties("RunHoldHeader")
				{
					Content = "Run/Hold",
					ColorType = _fontColor
				});
			_runHoldItem.AddItem(new StatusItemProperties("RunHoldValue")
				{
					Content = "-- --",
					ColorType = _fontColor
				});

			_ifbwItem = new StatusItem(3)
				{
					Dock = DockStyle.Left,
					Size = new Size(79, 60),
					MenuKeyName = VVMMenuEnum.VVMMenuPanels.Sweep.ToString(),
					ItemName = "IFBW",
					BorderType = BorderTypeStyle.Line,
					HasBorder = true,
					BorderColor = _borderColor
				};
			_ifbwItem.AddItem(new StatusItemProperties("IFBWHeader")
				{
					Content = "IFBW (Hz)",
					ColorType = _fontColor
				});
			_ifbwItem.AddItem(new StatusItemProperties("IFBWValue")
				{
					Content = "-- --",
					ColorType = _fontColor
				});

			_srcPowerItem = new StatusItem(4)
				{
					Dock = DockStyle.Left,
					Size = new Size(79, 60),
					MenuKeyName = VVMMenuEnum.VVMMenuPanels.Sweep.ToString(),
					ItemName = "Power",
					BorderType = BorderTypeStyle.Line,
					HasBorder = true,
					BorderColor = _borderColor
				};
			_srcPowerItem.AddItem(new StatusItemProperties("PowerHeader")
				{
					Content = "Power",
					ColorType = _fontColor
				});
			_srcPowerItem.AddItem(new StatusItemProperties("PowerValue")
				{
					Content = "-- --",
					ColorType = _fontColor
				});


			_freqRefItem = new StatusItem(5)
				{
					Dock = DockStyle.Left,
					Size = new Size(79, 60),
					ItemName = "FreqRef",
					BorderType = BorderTypeStyle.Line,
					HasBorder = true,
					BorderColor = _borderColor
				};
			_freqRefItem.AddItem(new StatusItemProperties("FreqRefHeader")
				{
					Content = "Freq Ref",
					ColorType = _fontColor
				});
			_freqRefItem.AddItem(new StatusItemProperties("FreqRefValue")
				{
					Content = "-- --",
					ColorType = _fontColor
				});

			// Uses the same constructor argument, 5, as _freqRefItem.
			_averagingItem = new StatusItem(5)
				{
					Dock = DockStyle.Left,
					Size = new Size(79, 60),
					MenuKeyName = VVMMenuEnum.VVMMenuPanels.Sweep.ToString(),
					ItemName = "Averaging",
					BorderType = BorderTypeStyle.Line,
					HasBorder = true,
					BorderColor = _borderColor
				};
			_averagingItem.AddItem(new StatusItemProperties("AveragingHeader")
				{
					Content = "Averaging",
					ColorType = _fontColor
				});
			_averagingItem.AddItem(new StatusItemProperties("AveragingValue")
				{
					Content = "-- --",
					ColorType = _fontColor
				});

			// Items are added in the reverse of the order they were built, each docked to the
			// left.
			base.ControlAdd(_averagingItem);
			base.ControlAdd(_freqRefItem);
			base.ControlAdd(_srcPowerItem);
			base.ControlAdd(_ifbwItem);
			base.ControlAdd(_runHoldItem);
			base.ControlAdd(_freqItem);
			base.ControlAdd(_calStatusItem);

			// Only four headers are localized here. The Frequency, IFBW and Freq Ref headers keep
			// the literal text set above.
			UpdateItemHeader();
			#endregion
		}

		private void InitializeComponent()
		{
			Dock = DockStyle.Bottom;
		}

		/// <summary>
		/// Asks the service factory on every access instead of caching the view. The same object
		/// must come back each time, because OnDeactivation unsubscribes from whatever this returns
		/// then.
		/// </summary>
		private ISystemControl SystemControlView
		{
			get { return ZENDARO.Builder.ServiceFactory.GetInstance().GetView(); }
		}

		[CrossThreadMethod(true)]
		private void UpdateColorScheme()
		{
			switch (SystemControlView.ColorScheme)
			{
				case GuiEnum.ColorScheme.Daytime:
					_backColor = ColorSchemeAttributes.DayTimeColor[0];
					_fontColor = ColorSchemeAttributes.DayTimeColor[1];
					_borderColor = ColorSchemeAttributes.DayTimeColor[2];
					break;
				case GuiEnum.ColorScheme.Nighttime:
					_backColor = ColorSchemeAttributes.NightTimeColor[0];
					_fontColor = ColorSchemeAttributes.NightTimeColor[1];
					_borderColor = ColorSchemeAttributes.NightTimeColor[2];
					break;
				default:
					_backColor = ColorSchemeAttributes.DefaultColor[0];
					_fontColor = ColorSchemeAttributes.DefaultColor[1];
					_borderColor = ColorSchemeAttributes.DefaultColor[2];
					break;
			}
			BackColor = _backColor;
			UpdateItemColorScheme();
			// UpdateItemColorScheme has just painted every item in the plain font color. These two
			// calls restore the colors that carry meaning: the green, red or yellow of the
			// calibration status and the red of Hold.
			GatherCalStatus();
			UpdateSweepState();
		}

		private void UpdateItemColorScheme()
		{
			foreach (StatusItem item in ItemList)
			{
				item.BackColor = _backColor;
				item.BorderColor = _borderColor;
				item.UpdateColor(_fontColor);
				item.Invalidate();
			}
		}

		private void UpdateItemHeader()
		{
			_calStatusItem.UpdateContent(0, ResourceManager.Instance.GetString("CalStatus"));
			_calStatusItem.Invalidate();
			_runHoldItem.UpdateContent(0, ResourceManager.Instance.GetString("RunHold"));
			_runHoldItem.Invalidate();
			_srcPowerItem.UpdateContent(0, ResourceManager.Instance.GetString("Power"));
			_srcPowerItem.Invalidate();
			_averagingItem.UpdateContent(0, ResourceManager.Instance.GetString("Averaging"));
			_averagingItem.Invalidate();
		}

		[CrossThreadMethod(true)]
		private void UpdateSweepAveraging()
		{

			// Builds text such as "3/16" from the running count and the configured total. It is
			// compared with the shown text so that the frequent count events repaint only when the
			// text changes.
			var averaging =_sweepView.AveragingCount + "/" + _sweepView.SweepAveraging;
			var preAveraging = _averagingItem.Item(1).Content;
			if (!preAveraging.Equals(averaging))
			{
				_averagingItem.UpdateContent(1,averaging);
				_averagingItem.Invalidate();
			}			
		}

		[CrossThreadMethod(true)]
		private void UpdateSweepState()
		{
			string sweepStateValue;
			Color valueColor;
			Font valueFont;

			// Any state other than Hold shows Run. Hold is drawn in red Bold12, and Run goes back
			// to the current font color and Regular9.
			if (_sweepView.SweepState == GuiEnum.SweepState.Hold)
			{
				sweepStateValue = "Hold";
				valueColor = Color.Red;
				valueFont = FontFactoryController.Instance.GetFont(FontCulturedEnum.Bold12);
			}
			else
			{
				sweepStateValue = "Run";
				valueColor = _fontColor;
				valueFont = FontFactoryController.Instance.GetFont(FontCulturedEnum.Regular9);
			}

			_runHoldItem.UpdateContent(1, ResourceManager.Instance.GetString(sweepStateValue));
			_runHoldItem.UpdateColor(1, valueColor);
			_runHoldItem.UpdateFont(1, valueFont);
			_runHoldItem.Invalidate();
		}

		[CrossThreadMethod(true)]
		private void UpdateSourcPower()
		{
			// Any level other than High is shown as Low.
			var powerLevel = _sweepView.SourcePower == VnaEnum.PowerLevel.High
			                 	? "High"
			                 	: "Low";
			_srcPowerItem.UpdateContent(1, ResourceManager.Instance.GetString(powerLevel));
			_srcPowerItem.Invalidate();
		}


		[CrossThreadMethod(true)]
		private void UpdateIFBW()
		{
			// IFBW is read through the ISweepControl interface and parsed with the Hz terminator.
			// It is narrowed to float and printed with the invariant culture, so the decimal
			// separator does not follow the UI culture.
			var ifbw =
				(float)
				TmUtilities.MSKParse(((ZENDARO.VnaGui.View.ISweepControl)_sweepView).IFBW, TerminatorType.Hz);

			_ifbwItem.UpdateContent(1, ifbw.ToString(CultureInfo.InvariantCulture));
			_ifbwItem.Invalidate();
		}

		[CrossThreadMethod(true)]
		private void UpdateRefFrequency()
		{
			_freqRefItem.UpdateContent(1, ZENDARO.VnaGui.View.GuiEnum.ToExtRefString(_vvmView.ExternalReference.ExtFreqReferencePresent));
			_freqRefItem.Invalidate();
		}

		[CrossThreadMethod(true)]
		private void UpdateCWFrequency()
		{
			// Only the text before the first comma of the presentation string is shown; with no
			// comma the whole string is used. An empty first part leaves the previous value in
			// place.
			var freq = _freqView.CWFreq.ToPresentationString(TerminatorType.FreqUnit);
			var freqs = freq.Split(',');
			if (freqs[0] != string.Empty)
			{
				_freqItem.UpdateContent(1, freqs[0]);
				_freqItem.Invalidate();
			}
		}


		[CrossThreadMethod(true)]
		private void UpdateCalStatus(string content, Color contentColor)
		{
			// The color goes to the whole item, not just index 1, so the header takes the status
			// color as well.
			_calStatusItem.UpdateColor(contentColor);
			_calStatusItem.UpdateContent(1, content);
			_calStatusItem.Invalidate();
		}

		internal override void OnActivation()
		{
			base.OnActivation();
			// The views must be read before UpdateCultureChanged, which dereferences all of them
			// to fill in the initial values.
			_vvmView = _menuController.VVMView;
			_measurementView = _vvmView.Measurement;
			_sweepView = _vvmView.Sweep;
			_rfCalView = _vvmView.RFCal;
			_freqView = _vvmView.Frequency;

			UpdateCultureChanged();

			((INotifyPropertyChanged)_freqView).PropertyChanged += FrequencyViewPropertyChanged;
			((INotifyPropertyChanged)_sweepView).PropertyChanged += SweepViewPropertyChanged;
			// Averaging progress arrives by its own event rather than by PropertyChanged; the
			// property handler only covers a change of the configured total.
			_sweepView.AveragingCountUpdatedEvent += SweepAveragingCountUpdatedEvent;
			ResourceManager.Instance.CultureChanged += InstanceCultureChanged;
			((INotifyPropertyChanged)SystemControlView).PropertyChanged += VVMStatusInfoPropertyChanged;
			((INotifyPropertyChanged)_rfCalView).PropertyChanged += RFCalViewPropertyChanged;
			((INotifyPropertyChanged)_vvmView.ExternalReference).PropertyChanged += ExternalReferencePropertyChanged;
		}

		/// <summary>
		/// Precedence: an ongoing calibration ("??" in yellow) wins over CalValidStatus. Ok gives
		/// "OK" in green and NotOk gives "X" in red, each followed by the existing cal type. A
		/// CalValidStatus outside the three cases leaves the item unchanged.
		/// </summary>
		private void GatherCalStatus()
		{
			string scratch;
			var backColor = Color.White;
			if (_rfCalView.InCalState)
			{
				scratch = "??";
				backColor = Color.Yellow;
				scratch += GetCurrentCalType();
				UpdateCalStatus(scratch, backColor);
				return;
			}

			switch (_rfCalView.CalValidStatus)
			{
				case GuiEnum.CalValidStatus.Ok:
					scratch = "OK";
					backColor = Color.Green;
					scratch += GetExistingCalType();
					UpdateCalStatus(scratch, backColor);
					break;

				case GuiEnum.CalValidStatus.NotOk:
					scratch = "X";
					backColor = Color.Red;
					scratch += GetExistingCalType(); 
					UpdateCalStatus(scratch, backColor);
					// An invalid calibration is switched off after its red "X" status is shown.
					_rfCalView.ForceOff();
					break;

				case GuiEnum.CalValidStatus.NA:
					// For NA the color is black in Daytime and OrangeRed in Nighttime; any other
					// scheme keeps the white set above.
					switch (SystemControlView.ColorScheme)
					{
						case GuiEnum.ColorScheme.Daytime:
							backColor = Color.Black;
							break;
						case GuiEnum.ColorScheme.Nighttime:
							backColor = Color.OrangeRed;
							break;
					}
					// "OFF" means a user calibration exists but is not applied; "-- --" means none
					// exists.
					scratch = _rfCalView.UserCalExist ? "OFF" : "-- --";
					UpdateCalStatus(scratch, backColor);
					break;
			}
		}

		/// <summary>
		/// Returns " (S)" when the existing calibration's type has a short form S, so Ok shows as
		/// "OK (S)". A type missing from the table yields two spaces, which keeps the status text
		/// padded.
		/// </summary>
		private string GetExistingCalType()
		{
			var retValue = "  ";
			var cal =  _rfCalView.ExistingCal.CalType;

			if (GuiEnum.CalTypeNamesShortForm.ContainsKey(cal))
			{
				retValue = " (" + GuiEnum.CalTypeNamesShortForm[cal] + ")";
			}
			return retValue;
		}
		/// <summary>
		/// Same as GetExistingCalType, but reads the calibration type now in progress, for the "??"
		/// status.
		/// </summary>
		private string GetCurrentCalType()
		{
			var retValue = "  ";
			var cal = _rfCalView.CalType;

			if (GuiEnum.CalTypeNamesShortForm.ContainsKey(cal))
			{
				retValue = " (" + GuiEnum.CalTypeNamesShortForm[cal] + ")";
			}
			return retValue;
		}

		/// <summary>
		/// Removes exactly the seven handlers OnActivation added. A second activation would
		/// otherwise add them again, and each event would refresh the bar more than once.
		/// </summary>
		internal override void OnDeactivation()
		{
			((INotifyPropertyChanged)SystemControlView).PropertyChanged -= VVMStatusInfoPropertyChanged;
			((INotifyPropertyChanged)_freqView).PropertyChanged -= FrequencyViewPropertyChanged;
			((INotifyPropertyChanged)_sweepView).PropertyChanged -= SweepViewPropertyChanged;
			_sweepView.AveragingCountUpdatedEvent -= SweepAveragingCountUpdatedEvent;
			ResourceManager.Instance.CultureChanged -= InstanceCultureChanged;
			((INotifyPropertyChanged)_rfCalView).PropertyChanged -= RFCalViewPropertyChanged;
			((INotifyPropertyChanged)_vvmView.ExternalReference).PropertyChanged -= ExternalReferencePropertyChanged;
			base.OnDeactivation();
		}

		private void ExternalReferencePropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "ExtFreqReferencePresent")
			{
				UpdateRefFrequency();
			}
		}

		private void VVMStatusInfoPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "ColorScheme")
			{
				UpdateColorScheme();
			}

		}

		/// <summary>
		/// Both properties feed GatherCalStatus, since InCalState overrides the validity display.
		/// </summary>
		private void RFCalViewPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "CalValidStatus" ||
			    e.PropertyName == "InCalState")
			{
				GatherCalStatus();
			}
		}

		private void InstanceCultureChanged(object sender, EventArgs e)
		{
			UpdateCultureChanged();
		}

		/// <summary>
		/// Resets every item to Regular9 first, so the later UpdateSweepState can put Bold12 back
		/// on a Hold value. Swapping these steps would leave Hold in the regular font. Each value
		/// is then read again from the views, so localized words such as Run, Hold, High and Low
		/// are reloaded in the new culture.
		/// </summary>
		private void UpdateCultureChanged()
		{
			UpdateFont(FontFactoryController.Instance.GetFont(FontCulturedEnum.Regular9));
			UpdateItemHeader();
			UpdateSweepState();
			UpdateSweepAveraging();
			UpdateSourcPower();
			UpdateIFBW();
			UpdateCWFrequency();
			GatherCalStatus();
			UpdateRefFrequency();
		}

		private void SweepAveragingCountUpdatedEvent(object sender, OneParamEventArg<int> e)
		{
			UpdateSweepAveraging();
		}

		/// <summary>
		/// Property names not listed here, including other sweep settings, are ignored.
		/// </summary>
		private void SweepViewPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			switch (e.PropertyName)
			{
				case "SweepAveraging":
					UpdateSweepAveraging();
					break;

				case "SweepState":
					UpdateSweepState();
					break;
				case "SourcePower":
					UpdateSourcPower();
					break;
				case "IFBW":
					UpdateIFBW();
					break;
			}
		}

		private void FrequencyViewPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			switch (e.PropertyName)
			{
				case "CWFreq":
					UpdateCWFrequency();
					break;
			}
		}

		/// <summary>
		/// Applies one font to every line of every item; UpdateSweepState can afterwards give the
		/// run/hold value its own font.
		/// </summary>
		private void UpdateFont(Font font)
		{
			foreach (var item in ItemList)
			{
				item.UpdateFont(font);
				item.Invalidate();
			}
		}
	}
}
