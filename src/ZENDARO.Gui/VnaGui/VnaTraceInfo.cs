/*
 * Keeps one StatusItem panel in step with the settings of a single trace. The class subscribes to
 * change events on the trace view, its memory buffer and amplitude collection, the scale view and
 * the RF calibration view, and for the property names it cares about it rewrites the matching
 * cells of the panel. The TraceView, AmplitudeView and RFCalView setters move each subscription
 * from the old view to the new one, and RemoveEvents detaches them all. The update methods
 * dereference the views without null checks, so TraceView, AmplitudeView and RFCalView must all be
 * assigned before any refresh runs.
 */
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using ZENDARO.Common.Parameters;
using static ZENDARO.Common.Terminator;
using ZENDARO.Core.CrossCutting;
using static ZENDARO.Core.MTEnum;
using ZENDARO.Core.View;
using ZENDARO.Gui.Common.Components.StatusInfoBar;
using ZENDARO.Vna.Extensions;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaGui.View;
using ZENDARO.Vna.View;
using ZENDARO.Common.Utilities;


namespace ZENDARO.Gui.VnaGui
{
	public class VnaTraceInfo
	{
		#region Private Fields

		private ITrace _traceView;
		private IAmplitude _amplitudeView;
		private IVnaScale _scaleView;
		private IRFCal _rfCalView;
		private IMemoryBuffer _memoryBufferView;
		private IAmplitudeCollection _amplitudeCollectionView;
		private bool _isActive;
		private int _refImpedance;
		#endregion Private Fields

		#region Constructors

		/// <summary>
		/// traceId is zero-based and indexes the colour tables, and the display id is one higher,
		/// so traceId 0 yields "TR1" and "M1". A new instance starts inactive with a reference
		/// impedance of 50.
		/// </summary>
		public VnaTraceInfo(int traceId, StatusItem item)
		{
			TraceId = traceId;
			TraceDisplayId = traceId + 1;
			TraceName = "TR" + TraceDisplayId;
			MemoryName = "M" + TraceDisplayId;
			TraceColor = ZENDARO.Common.Parameters.TraceColor.Instance.LiveTrace[traceId];
			MemoryColor = ZENDARO.Common.Parameters.TraceColor.Instance.MemoryTrace[traceId];
			_refImpedance = 50;
			_isActive = false;
			Item = item;
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// Setting the impedance immediately re-renders only the RefVal cell, which reads
		/// _traceView and _scaleView, so both must already be set.
		/// </summary>
		public int ReferenceImpedance
		{
			get { return _refImpedance; }
			set
			{
				_refImpedance = value;
				UpdateRefValue();
				Invalidate();
			}
		}

		/// <summary>
		/// The old view is unsubscribed before the new one is stored, so the handler is never
		/// attached twice. The new value must implement INotifyPropertyChanged and must not be
		/// null, because the subscription dereferences it.
		/// </summary>
		public IRFCal RFCalView
		{
			get { return _rfCalView; }
			set
			{
				if (_rfCalView != null)
				{
					((INotifyPropertyChanged)_rfCalView).PropertyChanged -= RFCalViewPropertyChanged;
				}

				_rfCalView = value;
				((INotifyPropertyChanged)_rfCalView).PropertyChanged += RFCalViewPropertyChanged;
			}
		}


		/// <summary>
		/// The handlers on the old trace, its memory buffer and its amplitude collection are all
		/// detached before the fields are replaced. After that, the buffer and the collection are
		/// taken from the new trace and resubscribed.
		/// </summary>
		public ITrace TraceView
		{
			get { return _traceView; }
			set
			{
				if (_traceView != null)
				{
					((INotifyPropertyChanged)_traceView).PropertyChanged -= TraceViewPropertyChanged;
				}

				if (_memoryBufferView != null)
				{
					_memoryBufferView.ResponseTypeChangedEvent -= MemoryBufferViewResponseTypeChangedEvent;
				}

				_traceView = value;
				// The memory buffer is taken from the new trace only here, so it is refreshed
				// whenever the trace is replaced.
				_memoryBufferView = _traceView.MemoryBuffer;

                if (_amplitudeCollectionView != null)
                {
                    ((INotifyPropertyChanged)_amplitudeCollectionView).PropertyChanged -= TraceViewAmplitudeCollectionPropertyChanged;
                }

                _amplitudeCollectionView = _traceView.AmplitudeCollection;
                ((INotifyPropertyChanged)_traceView).PropertyChanged += TraceViewPropertyChanged;
				_memoryBufferView.ResponseTypeChangedEvent += MemoryBufferViewResponseTypeChangedEvent;
				((INotifyPropertyChanged)_amplitudeCollectionView).PropertyChanged += TraceViewAmplitudeCollectionPropertyChanged;
			}
		}

        /// <summary>
        /// Only a GroupDelayAperture change matters, because the smoothing cell shows the aperture
        /// on group delay graphs.
        /// </summary>
        [CrossThreadMethod(true)]
        private void TraceViewAmplitudeCollectionPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "GroupDelayAperture":
                    UpdateItemContent();
                    break;
            }
        }

        /// <summary>
        /// Any response change of the memory buffer refreshes the panel, because the memory cell
        /// shows that response and flags a mismatch.
        /// </summary>
        [CrossThreadMethod(true)]
        private void MemoryBufferViewResponseTypeChangedEvent(object sender, System.EventArgs e)
        {
            UpdateItemContent();
        }

		/// <summary>
		/// Only the scale subscription is managed here. If the new amplitude has no VnaScale,
		/// _scaleView keeps its previous object, now unsubscribed, and later updates still read
		/// Resolution and RefValue from it.
		/// </summary>
		public IAmplitude AmplitudeView
		{
			get { return _amplitudeView; }
			set
			{
				_amplitudeView = value;
				if (_scaleView != null)
				{
					((INotifyPropertyChanged)_scaleView).PropertyChanged -= ScaleViewPropertyChanged ;
				}

				if (value.VnaScale != null)
				{
					_scaleView = value.VnaScale;
					((INotifyPropertyChanged)_scaleView).PropertyChanged += ScaleViewPropertyChanged;
				}
			}
		}

		/// <summary>
		/// The border colour is reset to red on every set, but the border is shown only while the
		/// value is true. The cell content is not refreshed.
		/// </summary>
		public bool IsActive
		{
			get { return _isActive; }
			set
			{
				_isActive = value;
				Item.BorderColor = Color.FromArgb(248, 0, 0);
				Item.HasBorder = value;
				Item.Invalidate(); 
			}
		}

		/// <summary>
		/// Panel whose cells are addressed by TraceViewInfoItemEnum indices.
		/// </summary>
		internal StatusItem Item { get; set; }
		internal Color TraceColor { get; set; }
		internal Color MemoryColor { get; set; }
		/// <summary>
		/// Derived from ViewTraceMode in UpdateTraceColor and applied to the memory cell.
		/// </summary>
		internal bool MemoryVisible { get; set; }
		internal string TraceName { get; set; }
		internal string MemoryName { get; set; }
		internal int TraceId { get; set; }
		internal int TraceDisplayId { get; set; }
		/// <summary>
		/// Copied to Item on each UpdateItemContent and stays Color.Empty until it is assigned.
		/// </summary>
		internal Color BackColor { get; set; }

		#endregion Properties

		#region Event Handlers

		/// <summary>
		/// Calibration changes refresh only the cal cell, not the whole panel.
		/// </summary>
		private void RFCalViewPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			switch (e.PropertyName)
			{
				case "CalValidStatus":
				case "InCalState":
				case "Interpolation":
					UpdateCalStatus();
					break;
			}
		}

		[CrossThreadMethod(true)]
		private void ScaleViewPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			switch (e.PropertyName)
			{
				case "Resolution":
				case "RefValue":
					UpdateItemContent();
					break;
			}
		}

		[CrossThreadMethod(true)]
		private void TraceViewPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			switch (e.PropertyName)
			{
				case "GraphType":
				case "ResponseType":
				case "SmoothingPercentage":
				case "ViewTraceMode":
				case "DataMathOperation":
					UpdateItemContent();
					break;
				// The numerator and driving port appear in the trace text only for user-defined
				// responses, so other changes are ignored.
				case "Numerator":
				case "DrivingPort":
					if (_traceView.ResponseType.IsUserDefined())
						UpdateItemContent();
					break;
			}
		}

		#endregion Event Handlers

		#region Methods

		/// <summary>
		/// Each detach is guarded by a null check, but the view references are kept. _isActive is
		/// cleared directly, so the panel border is left as it was.
		/// </summary>
		internal void RemoveEvents()
		{
			if (_traceView != null)
			{
				((INotifyPropertyChanged)_traceView).PropertyChanged -= TraceViewPropertyChanged;
			}

			if (_memoryBufferView != null)
			{
				_memoryBufferView.ResponseTypeChangedEvent -= MemoryBufferViewResponseTypeChangedEvent;
			}

			if (_amplitudeCollectionView != null)
			{
				((INotifyPropertyChanged)_amplitudeCollectionView).PropertyChanged -= TraceViewAmplitudeCollectionPropertyChanged;
			}

			if (_scaleView != null)
			{
				((INotifyPropertyChanged)_scaleView).PropertyChanged -= ScaleViewPropertyChanged;
			}

			if (_rfCalView != null)
			{
				((INotifyPropertyChanged)_rfCalView).PropertyChanged -= RFCalViewPropertyChanged;
			}
			_isActive = false;
		}

		/// <summary>
		/// Any calibration term other than the four listed maps to default(ResponseEnum), the
		/// enum's zero value.
		/// </summary>
		private ResponseEnum GetAssociatedResponseType(SparamSXPEnum calResponse)
		{
            ResponseEnum retVal = default(ResponseEnum);
            switch (calResponse)
            {
                case SparamSXPEnum.S11:
                    retVal = ResponseEnum.S11;
                    break;
                case SparamSXPEnum.S12:
                    retVal = ResponseEnum.S12;
                    break;
                case SparamSXPEnum.S21:
                    retVal = ResponseEnum.S21;
                    break;
                case SparamSXPEnum.S22:
                    retVal = ResponseEnum.S22;
                    break;
            }
			return retVal;
		}

		private bool CalibrateTermsValid()
		{
			// True when at least one calibrated term maps to the trace's current response, and
			// false when the term list is empty.
			return _rfCalView.ExistingCal.CalibratedTerms.Any(term => GetAssociatedResponseType(term) == TraceView.ResponseType);
		}

		/// <summary>
		/// Returns the short name of the existing calibration's type in parentheses with a leading
		/// space, or a single space if the dictionary lacks that type.
		/// </summary>
		private string GetCalStatus()
		{
			string retVal = " ";
			var calType = _rfCalView.ExistingCal.CalType;
			if (GuiEnum.CalTypeNamesShortForm.ContainsKey(calType))
			{
				retVal = " (" + GuiEnum.CalTypeNamesShortForm[calType] + ")";
			}
			return retVal;
		}

		/// <summary>
		/// Same as GetCalStatus, but uses the view's current CalType instead of the existing
		/// calibration's type.
		/// </summary>
		private string GetCurrentCalType()
		{
			string retVal = " ";
			var calType = _rfCalView.CalType;
			if (GuiEnum.CalTypeNamesShortForm.ContainsKey(calType))
			{
				retVal = " (" + GuiEnum.CalTypeNamesShortForm[calType] + ")";
			}
			return retVal;
		}

		/// <summary>
		/// While calibrating the status shows "??". Ok and NotOk show "OK" and "X" only if a
		/// calibrated term matches the trace response, and otherwise "--". NA shows "OFF" or "--
		/// --" depending on whether a user calibration exists. For example, with interpolation on,
		/// status Ok and S21 among the terms of an S21 trace, the label is "iCAL: OK".
		/// </summary>
		private void UpdateCalStatus()
		{
			string calStatus = "--";
			if (_rfCalView.InCalState)
			{
				calStatus = "??";
			}
			else
			{
				switch (_rfCalView.CalValidStatus)
				{
						case GuiEnum.CalValidStatus.Ok:
							{
								if (CalibrateTermsValid())
								{
									calStatus = "OK";
								}
							}							
							break;
						case GuiEnum.CalValidStatus.NotOk:
							if (CalibrateTermsValid())
							{
								calStatus = "X";
							}
							break;
						case GuiEnum.CalValidStatus.NA:
							calStatus = _rfCalView.UserCalExist ? "OFF" : "-- --";
							break;
				}
			}
			string label = "CAL: ";
			if (_rfCalView.Interpolation == CoreGuiEnum.OnOffStatus.On)
			{
				label = "iCAL: ";
			}
			label += calStatus;
			UpdateCalStatus(label, TraceColor);
		}

		/// <summary>
		/// Writes the label and colour to the cal cell and repaints at once, because it is also
		/// reached from the calibration handler without a full refresh.
		/// </summary>
		[CrossThreadMethod(true)]
		private void UpdateCalStatus(string calLabel, Color traceColor)
		{
			Item.UpdateContent((int)TraceViewInfoItemEnum.Cal, calLabel);
			Item.UpdateColor((int)TraceViewInfoItemEnum.Cal, traceColor);
			Item.Invalidate();
		}

		/// <summary>
		/// Polar graphs show "--". Other graphs show the scale resolution formatted for the Y-axis
		/// unit, with commas replaced by spaces, followed by " /".
		/// </summary>
		private void UpdateResolution()
		{
			string res = "--";
			switch (_traceView.GraphType)
			{
				case GraphTypeEnum.Polar: //Polar
					break;
				default:
					TerminatorType terminatorType = _traceView.GraphObject.YAxisUnit;
					string resolution = _scaleView.Resolution;
					res = resolution.ToPresentationFormat(terminatorType).Replace(",", " ") + " /";
					break;
			}
			Item.UpdateContent((int)TraceViewInfoItemEnum.Resolution, res);
			Item.UpdateColor((int)TraceViewInfoItemEnum.Resolution, TraceColor);
		}

		/// <summary>
		/// On polar graphs, any impedance other than 50 is displayed as "75 ohm". Other graphs show
		/// "Ref: " and the formatted scale reference value.
		/// </summary>
		private void UpdateRefValue()
		{
			string refVal;

			switch (_traceView.GraphType)
			{
				case GraphTypeEnum.Polar: //Polar
					refVal = ReferenceImpedance == 50 ? "50 ohm" : "75 ohm";
					break;
				default:
					TerminatorType terminatorType = _traceView.GraphObject.YAxisUnit;
					refVal = "Ref: " + _scaleView.RefValue.ToPresentationFormat(terminatorType).Replace(",", " ");
					break;
			}
			Item.UpdateContent((int)TraceViewInfoItemEnum.RefVal, refVal);
			Item.UpdateColor((int)TraceViewInfoItemEnum.RefVal, TraceColor);
		}

		/// <summary>
		/// Group delay graphs show the aperture, and all others show the smoothing percentage. In
		/// both cases commas are replaced by spaces.
		/// </summary>
		private void UpdateSmoothing()
		{
			if (TraceView.GraphType == GraphTypeEnum.GroupDelay)
			{
				Item.UpdateContent((int)TraceViewInfoItemEnum.Smoothing, "Aperture: " + TraceView.AmplitudeCollection.GroupDelayAperture.Replace(",", " "));
			}
			else
			{
				Item.UpdateContent((int)TraceViewInfoItemEnum.Smoothing, "Smooth: " + TraceView.SmoothingPercentage.Replace(",", " "));
			}
			Item.UpdateColor((int)TraceViewInfoItemEnum.Smoothing, TraceColor);
		}

		private void UpdateGraphType()
		{
			Item.UpdateContent((int)TraceViewInfoItemEnum.GraphType, GuiEnum.GraphTypeShortNames[TraceView.GraphType]);
			Item.UpdateColor((int)TraceViewInfoItemEnum.GraphType, TraceColor);
		}

		/// <summary>
		/// For example, when trace TR1 is S21 and memory holds S11, the cell reads "M1: S11*". The
		/// asterisk marks that the two responses differ.
		/// </summary>
		private void UpdateMemoryContent()
		{
			string strMem = MemoryName + ": " + TraceView.MemoryBuffer.ResponseType;
			
			if (TraceView.MemoryBuffer.ResponseType != TraceView.ResponseType)
			{
				strMem += "*";
			}
			Item.UpdateContent((int)TraceViewInfoItemEnum.MemoryResponse, strMem);
			Item.UpdateColor((int)TraceViewInfoItemEnum.MemoryResponse, MemoryColor);
		}

		/// <summary>
		/// Standard responses print their name, such as "TR1: S21". User-defined responses print
		/// the lowercased numerator and the port, such as "TR1: b2(P1)", where any port other than
		/// Port1 shows as P2. Data math then appends the operator and the memory name, as in "TR2:
		/// S11 - M2".
		/// </summary>
		private void UpdateTraceContent()
		{
			string strTrace = TraceName + ": ";
			var numerator = TraceView.Numerator.ToString().ToLower();
			var drivingPort = TraceView.DrivingPort == PortNumberEnum.Port1 ? "P1" : "P2";
			// If the user chooses a User-def, tacked on the numerator and the port number
			if (!TraceView.ResponseType.IsUserDefined())
				strTrace += TraceView.ResponseType.ToString();
			else
				strTrace += numerator + "(" + drivingPort + ")";

			switch (TraceView.DataMathOperation)
			{
				case GuiEnum.DataMathOperation.Normal:
					break;
				case GuiEnum.DataMathOperation.Addition:
					strTrace += " + " + MemoryName;
					break;
				case GuiEnum.DataMathOperation.Division:
					strTrace += " / " + MemoryName;
					break;
				case GuiEnum.DataMathOperation.Multiplication:
					strTrace += " * " + MemoryName;
					break;
				case GuiEnum.DataMathOperation.Subtraction:
					strTrace += " - " + MemoryName;
					break;
			}

			Item.UpdateContent((int)TraceViewInfoItemEnum.TraceResponse, strTrace);
			Item.UpdateColor((int)TraceViewInfoItemEnum.TraceResponse, TraceColor);
		}

		/// <summary>
		/// Memory-only mode draws both cells in the memory colour. The other two modes restore the
		/// live and memory colours, and TraceOnly hides the memory cell. Any unlisted mode leaves
		/// all three values unchanged.
		/// </summary>
		private void UpdateTraceColor()
		{
			switch (TraceView.ViewTraceMode)
			{
				case GuiEnum.TracesShown.MemoryOnly:
					TraceColor = ZENDARO.Common.Parameters.TraceColor.Instance.MemoryTrace[TraceId];
					MemoryColor = TraceColor;
					MemoryVisible = true;
					break;
				case GuiEnum.TracesShown.TraceAndMemory:
					TraceColor = ZENDARO.Common.Parameters.TraceColor.Instance.LiveTrace[TraceId];
					MemoryColor = ZENDARO.Common.Parameters.TraceColor.Instance.MemoryTrace[TraceId];
					MemoryVisible = true;
					break;
				case GuiEnum.TracesShown.TraceOnly:
					TraceColor = ZENDARO.Common.Parameters.TraceColor.Instance.LiveTrace[TraceId];
					MemoryColor = ZENDARO.Common.Parameters.TraceColor.Instance.MemoryTrace[TraceId];
					MemoryVisible = false;
					break;
			}
		}

		/// <summary>
		/// Does nothing while Item is null. Colours are computed first because every later cell
		/// update reads TraceColor or MemoryColor.
		/// </summary>
		public void UpdateItemContent()
		{
			if (Item != null)
			{
				UpdateTraceColor();
				UpdateMemoryContent();
				UpdateTraceContent();
				UpdateGraphType();
				UpdateSmoothing();
				UpdateResolution();
				UpdateRefValue();
				UpdateCalStatus();
				// The visibility is applied after the content, using the MemoryVisible value just
				// set by UpdateTraceColor.
				Item.UpdateVisibility((int)TraceViewInfoItemEnum.MemoryResponse, MemoryVisible);
				Item.BackColor = BackColor;
				Item.Invalidate();
			}
		}

		/// <summary>
		/// Only toggles visibility, and Item must already be set.
		/// </summary>
		public void UpdateItemVisiblity(bool visible)
		{
			Item.Visible = visible;
		}

		public void Invalidate()
		{
			Item.Invalidate();
		}

		#endregion Methods
	}
}
