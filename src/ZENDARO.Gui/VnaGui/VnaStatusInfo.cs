/*
 * Shows a column of status tiles for the vector network analyzer: calibration, data points, RF
 * immunity, run/hold, cable loss and start/stop frequency, plus IFBW, frequency reference,
 * smoothing and averaging when the instrument is a VNA. The tiles are built once in the
 * constructor with placeholder text. The view references stay null until OnActivation pulls them
 * from the menu controller. OnActivation fills every tile and then subscribes to property-changed
 * events. Each handler switches on the property name, rewrites one tile slot and invalidates it.
 * OnDeactivation removes the same subscriptions from the same view instances.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using ZENDARO.Common;
using ZENDARO.Common.Events;
using ZENDARO.Common.Utilities;
using ZENDARO.Configurable;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Core.View;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Components.StatusInfoBar;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.Common.Utilities;
using ZENDARO.Gui.VnaGui.Components;
using ZENDARO.Builder;
using ZENDARO.VnaApp;
using ZENDARO.VnaGui.View;

namespace ZENDARO.Gui.VnaGui
{
    /// <summary>
    /// Tiles are registered with the base through ControlAdd, and the base's ItemList is what the
    /// color and font refreshes walk over.
    /// </summary>
    public class VnaStatusInfo : StatusInfoControl
    {
        #region Declare Variable

        private StatusItem _calStatusItem;
        private StatusItem _dataPointsItem;
        private StatusItem _rfImmunityItem;        
        private StatusItem _runHoldItem;
        private StatusItem _startFreqItem;
        private StatusItem _stopFreqItem;
        private StatusItem _avgCableLossItem;
        /// <summary>
        /// These four tiles, IFBW through averaging, are only created when the instrument is a VNA
        /// and stay null otherwise. Their update methods either null-check them or sit behind the
        /// same instrument check.
        /// </summary>
        private StatusItem _ifbwItem;
        private StatusItem _freqRefItem;
        private StatusItem _smoothingItem;
        private StatusItem _averagingItem;
        /// <summary>
        /// Cast from the BaseMenuController passed to the constructor; the cast throws if the
        /// caller passes a different subtype. Its VnaView is the source of every view read in
        /// OnActivation.
        /// </summary>
        private readonly MenuController _menuController;

        /// <summary>
        /// Start as white text on black with a gray border, and are replaced by UpdateColorScheme.
        /// The tiles copy _borderColor and _fontColor when InitializedItem builds them.
        /// </summary>
        private Color _fontColor, _backColor, _borderColor;
        /// <summary>
        /// All five view references are null until OnActivation, so any method that dereferences
        /// them without a check may only run after activation.
        /// </summary>
        private ISweep _sweepView;
        private IFrequency _freqView;
        private IRFCal _rfCalView;
        private IVnaView _vnaView;
        private ITrace _traceView;

        #endregion

        #region Construction

        /// <summary>
        /// Colors are set before InitializedItem because every tile's initializer reads
        /// _borderColor and _fontColor. At that point _rfCalView is still null, which
        /// UpdateItemCalHeader tolerates.
        /// </summary>
        public VnaStatusInfo(BaseMenuController menuController, MenuKeyControl menuKeyController)
            : base(menuController, menuKeyController)
        {
            _fontColor = Color.White;
            _borderColor = Color.FromArgb(90, 90, 90);
            _backColor = Color.Black;

            InitializeComponent();

            // Kept as the concrete MenuController because only that type exposes VnaView.
            _menuController = (MenuController) menuController;

            InitializedItem();
        }

        

        #endregion

        #region Private Method

        private void InitializeComponent()
        {
            Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Each tile holds a header in slot 0 and a value in slot 1; the run/hold tile has a third
        /// slot. MenuKeyName ties a tile to a menu panel key, and the frequency reference tile has
        /// none. The constructor argument numbers the tiles 0 to 10.
        /// </summary>
        private void InitializedItem()
        {
                             
            _calStatusItem = new StatusItem(0)
                                 {
                                     Dock = DockStyle.Top,
                                     MenuKeyName = VnaMenusPanel.CM_Calibration.ToString(),
                                     Size = new Size(79, 60),
                                     ItemName = "CalStatus",
                                     BorderType = BorderTypeStyle.Line,
                                     HasBorder = true, 
                                     BorderColor = _borderColor
                                 };
            _calStatusItem.AddItem(new StatusItemProperties("CalStatusHeader") {Content = "Cal Status", ColorType = _fontColor});
            _calStatusItem.AddItem(new StatusItemProperties("CalStatusValue") {Content = "-- --", ColorType = _fontColor});
                         
            _dataPointsItem = new StatusItem(1)
                                 {
                                     Dock = DockStyle.Top,
                                     MenuKeyName = VnaMenusPanel.CM_SweepSetup.ToString(),
                                     Size = new Size(79, 60),
                                     ItemName = "DataPoint",
                                     BorderType = BorderTypeStyle.Line,
                                     HasBorder = true, 
                                     BorderColor = _borderColor
                                 };
            _dataPointsItem.AddItem(new StatusItemProperties("DataPointsHeader") {Content = "Data Point", ColorType = _fontColor});
            _dataPointsItem.AddItem(new StatusItemProperties("DataPointValue") {Content = "-- --", ColorType = _fontColor});

            _rfImmunityItem = new StatusItem(2)
                                  {
                                      Dock = DockStyle.Top,
                                      MenuKeyName = VnaMenusPanel.CM_SweepSetup.ToString(),
                                      Size = new Size(79, 60),
                                      ItemName = "RFImmunity",
                                      BorderType = BorderTypeStyle.Line,
                                      HasBorder = true, 
                                      BorderColor = _borderColor
                                  };
            _rfImmunityItem.AddItem(new StatusItemProperties("RFImmunityHeader") {Content = "RF Imm", ColorType = _fontColor});
            _rfImmunityItem.AddItem(new StatusItemProperties("RFImmunityValue") {Content = "-- --", ColorType = _fontColor});

            _runHoldItem = new StatusItem(3)
                             {
                                 Dock = DockStyle.Top,
                                 Size = new Size(79, 60),
                                 MenuKeyName = VnaMenusPanel.CM_SweepSetup.ToString(),
                                 ItemName = "RunHold",
                                 BorderType = BorderTypeStyle.Line,
                                 HasBorder = true, 
                                 BorderColor = _borderColor
                             };
            _runHoldItem.AddItem(new StatusItemProperties("RunHoldHeader") { Content = "Run/Hold", ColorType = _fontColor });
            // Slot 1 carries the sweep type and slot 2 the run/hold word, and UpdateSweepState
            // writes them by those indices.
            _runHoldItem.AddItem(new StatusItemProperties("SweepTypeValue") { Content = "-- --", ColorType = _fontColor });            
            _runHoldItem.AddItem(new StatusItemProperties("RunHoldValue") {Content = "-- --", ColorType = _fontColor});            

            _avgCableLossItem = new StatusItem(4)
                                    {
                                        Dock = DockStyle.Top,
                                        Size = new Size(79, 60),
                                        MenuKeyName = VnaMenusPanel.CM_Measurement_Single.ToString(),
                                        ItemName = "CableLoss",
                                        BorderType = BorderTypeStyle.Line,
                                        HasBorder = true, 
                                        BorderColor = _borderColor
                                    };
            _avgCableLossItem.AddItem(new StatusItemProperties("CableLossHeader") {Content = "Cable Loss", ColorType = _fontColor});
            _avgCableLossItem.AddItem(new StatusItemProperties("CableLossValue") {Content = "-- --", ColorType = _fontColor});

            _startFreqItem = new StatusItem(5)
                                 {
                                     Dock = DockStyle.Top,
                                     Size = new Size(79, 60),
                                     MenuKeyName = VnaMenusPanel.CM_FreqDist.ToString(),
                                     ItemName = "StartFrequency",
                                     BorderType = BorderTypeStyle.Line,
                                     HasBorder = true, 
                                     BorderColor = _borderColor
                                 };
            _startFreqItem.AddItem(new StatusItemProperties("StartFrequencyHeader") {Content = "Start Freq (MHz)", ColorType = _fontColor});
            _startFreqItem.AddItem(new StatusItemProperties("StartFrequencyValue") {Content = "-- --", ColorType = _fontColor});
            _stopFreqItem = new StatusItem(6)
                                {
                                    Dock = DockStyle.Top,
                                    Size = new Size(79, 60),
                                    MenuKeyName = VnaMenusPanel.CM_FreqDist.ToString(),
                                    ItemName = "StopFrequency",
                                    BorderType = BorderTypeStyle.Line,
                                    HasBorder = true, 
                                    BorderColor = _borderColor
                                };
            _stopFreqItem.AddItem(new StatusItemProperties("StopFrequencyHeader") {Content = "Stop Freq (MHz)", ColorType = _fontColor});
            _stopFreqItem.AddItem(new StatusItemProperties("StoptFrequencyValue") {Content = "-- --", ColorType = _fontColor});
            // The instrument check decides whether the four extra tiles exist at all. Everything
            // later that touches them must tolerate null.
            if (SystemConfigurable.InstrumentName == InstrumentEnum.VNA)
            {
                _ifbwItem = new StatusItem(7)
                                {
                                    Dock = DockStyle.Top,
                                    Size = new Size(79, 60),
                                    MenuKeyName = VnaMenusPanel.CM_SweepSetup.ToString(),
                                    ItemName = "IFBW",
                                    BorderType = BorderTypeStyle.Line,
                                    HasBorder = true, 
                                    BorderColor = _borderColor
                                };
                _ifbwItem.AddItem(new StatusItemProperties("IFBWHeader") {Content = "IFBW (Hz)", ColorType = _fontColor});
                _ifbwItem.AddItem(new StatusItemProperties("IFBWValue") {Content = "-- --", ColorType = _fontColor});

                _freqRefItem = new StatusItem(8)
                                   {
                                       Dock = DockStyle.Top,
                                       Size = new Size(79, 60),
                                       ItemName = "FreqRef",
                                       BorderType = BorderTypeStyle.Line,
                                       HasBorder = true, 
                                       BorderColor = _borderColor
                                   };
                _freqRefItem.AddItem(new StatusItemProperties("FreqRefHeader") {Content = "Freq Ref", ColorType = _fontColor});
                _freqRefItem.AddItem(new StatusItemProperties("FreqRefValue") {Content = "-- --", ColorType = _fontColor});

                _smoothingItem = new StatusItem(9)
                                     {
                                         Dock = DockStyle.Top,
                                         Size = new Size(79, 60),
                                         MenuKeyName = VnaMenusPanel.CM_SweepSetup.ToString(),
                                         ItemName = "Smoothing",
                                         BorderType = BorderTypeStyle.Line,
                                         HasBorder = true, 
                                         BorderColor = _borderColor
                                     };
                _smoothingItem.AddItem(new StatusItemProperties("SmoothingHeader") {Content = "Smoothing", ColorType = _fontColor});
                _smoothingItem.AddItem(new StatusItemProperties("SmoothingValue") {Content = "-- --", ColorType = _fontColor});

                _averagingItem = new StatusItem(10)
                                     {
                                         Dock = DockStyle.Top,
                                         Size = new Size(79, 60),
                                         MenuKeyName = VnaMenusPanel.CM_SweepSetup.ToString(),
                                         ItemName = "Averaging",
                                         BorderType = BorderTypeStyle.Line,
                                         HasBorder = true,
                                         BorderColor = _borderColor
                                     };
                _averagingItem.AddItem(new StatusItemProperties("AveragingHeader") {Content = "Averaging", ColorType = _fontColor});
                _averagingItem.AddItem(new StatusItemProperties("AveragingValue") {Content = "-- --", ColorType = _fontColor});
                // Tiles are handed to the base in descending index order: the VNA-only ones first
                // and the cal status tile last. Inserting a new tile means choosing its place in
                // this sequence.
                ControlAdd(_averagingItem);
                ControlAdd(_smoothingItem);
                ControlAdd(_freqRefItem);
                ControlAdd(_ifbwItem);                
            }
            
            ControlAdd(_stopFreqItem);
            ControlAdd(_startFreqItem);
            ControlAdd(_avgCableLossItem);
            ControlAdd(_rfImmunityItem);         
            ControlAdd(_runHoldItem);
            ControlAdd(_dataPointsItem);
            ControlAdd(_calStatusItem);
            // Run here with no views yet, so the cal header gets the plain CalStatus text.
            UpdateItemHeader();
        }

        /// <summary>
        /// Rewrites every slot-0 header. The data points, run/hold, RF immunity, frequency and
        /// averaging headers come from the resource manager, so a culture change re-localizes them.
        /// The cable loss, IFBW, frequency reference and smoothing headers are fixed strings. For
        /// example, the start header becomes the localized ClassicFreqStart text followed by "
        /// (MHz)".
        /// </summary>
        private void UpdateItemHeader()
        {
            UpdateItemCalHeader();
            _dataPointsItem.UpdateContent(0, ResourceManager.Instance.GetString("DataPoints"));
            _dataPointsItem.Invalidate();

            _runHoldItem.UpdateContent(0, ResourceManager.Instance.GetString("RunHold"));
            _runHoldItem.Invalidate();

            _rfImmunityItem.UpdateContent(0, ResourceManager.Instance.GetString("RFImmunity"));
            _rfImmunityItem.Invalidate();

            _avgCableLossItem.UpdateContent(0, "Cable Loss");
            _avgCableLossItem.Invalidate();

            _startFreqItem.UpdateContent(0, ResourceManager.Instance.GetString("ClassicFreqStart") +" (MHz)");
            _startFreqItem.Invalidate();

            _stopFreqItem.UpdateContent(0, ResourceManager.Instance.GetString("ClassicFreqStop") + " (MHz)");
            _stopFreqItem.Invalidate();

            // Mirrors the construction-time check; without it the null VNA-only tiles would be
            // dereferenced on other instruments.
            if (SystemConfigurable.InstrumentName == InstrumentEnum.VNA)
            {
                _ifbwItem.UpdateContent(0, "IFBW (Hz)");
                _ifbwItem.Invalidate();

                _freqRefItem.UpdateContent(0, "Freq Ref");
                _freqRefItem.Invalidate();

                _smoothingItem.UpdateContent(0, "Smoothing");
                _smoothingItem.Invalidate();

                _averagingItem.UpdateContent(0, ResourceManager.Instance.GetString("Averaging"));
                _averagingItem.Invalidate();
            }
        }

        /// <summary>
        /// Starts from the localized CalStatus text. When a cal view exists, the CAE3000 instrument
        /// uses UserCal instead, and interpolation On prefixes "i". On a CAE3000 with interpolation
        /// on, the header is "i" followed by the UserCal text. The null check lets the constructor
        /// call this before activation.
        /// </summary>
        [CrossThreadMethod(true)]
        private void UpdateItemCalHeader()
        {
            var calStatus = ResourceManager.Instance.GetString("CalStatus");

            if (_rfCalView != null)
            {
                if (SystemConfigurable.InstrumentName == InstrumentEnum.CAE3000)
                {
                    calStatus = ResourceManager.Instance.GetString("UserCal");                  
                }

                if (_rfCalView.Interpolation == CoreGuiEnum.OnOffStatus.On)
                {
                    calStatus = "i" + calStatus;
                }
            }

            _calStatusItem.UpdateContent(0, calStatus);
                _calStatusItem.Invalidate();           
        }

        /// <summary>
        /// Applies the current scheme fields to every tile, including its font color. That
        /// overwrites status-specific colors, which is why UpdateColorScheme reapplies them
        /// afterwards.
        /// </summary>
        private void UpdateItemColorScheme()
        {
            foreach (var item in ItemList)
            {
                item.BackColor = _backColor;
                item.BorderColor = _borderColor;
                item.UpdateColor(_fontColor);
                item.Invalidate();
            }
        }

        /// <summary>
        /// Sets the same font on every tile. This also resets the bold Hold font on the run/hold
        /// tile until UpdateSweepState runs again.
        /// </summary>
        private void UpdateFont(Font font)
        {
            foreach (var item in ItemList)
            {
                item.UpdateFont(font);
                item.Invalidate();
            }
        }

        /// <summary>
        /// Fetched anew from ServiceFactory on each access. The -= in OnDeactivation only removes
        /// the handler if GetView returns the same object as at activation.
        /// </summary>
        private ISystemControl SystemControlView
        {
            get { return ServiceFactory.GetInstance().GetView(); }
        }

        /// <summary>
        /// Each scheme array is read as back color at index 0, font color at 1 and border at 2. A
        /// scheme not listed leaves the previous colors. GatherCalStatus and UpdateSweepState must
        /// come after UpdateItemColorScheme, because that call repaints all text in the plain font
        /// color and would otherwise hide the green, red or yellow status colors.
        /// </summary>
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
                case GuiEnum.ColorScheme.Standard:
                    _backColor = ColorSchemeAttributes.DefaultColor[0];
                    _fontColor = ColorSchemeAttributes.DefaultColor[1];
                    _borderColor = ColorSchemeAttributes.DefaultColor[2];
                    break;
            }
            BackColor = _backColor;
            UpdateItemColorScheme();
            GatherCalStatus();
            UpdateSweepState();                     
        }

        /// <summary>
        /// Dereferences _rfCalView without a check, so it runs only after activation. An
        /// in-progress calibration takes priority over the validity status and shows yellow "??"
        /// with the type being calibrated. Ok gives green "OK" and NotOk red "X", each with the
        /// stored cal's type. NA shows "OFF" if a user cal exists, otherwise "-- --". Its color is
        /// black in Daytime, OrangeRed in Nighttime and white otherwise. Any other status leaves
        /// the tile unchanged.
        /// </summary>
        private void GatherCalStatus()
        {
            string content;
            Color fontColor = Color.White;
            if (_rfCalView.InCalState)
            {                
                content = "??";
                fontColor = Color.Yellow;
                content += GetCurrentCalType();
                UpdateCalStatus(content, fontColor);
                return;
            }

            switch (_rfCalView.CalValidStatus)
            {
                case GuiEnum.CalValidStatus.Ok:
                    content = "OK";
                    fontColor = Color.Green;
                    content += GetExistingCalType();
                    UpdateCalStatus(content, fontColor);
                    break;
                case GuiEnum.CalValidStatus.NotOk:
                    content = "X";
                    fontColor = Color.Red;
                    content += GetExistingCalType();
                    UpdateCalStatus(content, fontColor);
                    // The tile already shows X in red before the cal view is told to ForceOff.
                    _rfCalView.ForceOff();                    
                    break;
                case GuiEnum.CalValidStatus.NA:
                    switch (SystemControlView.ColorScheme)
                    {
                        case GuiEnum.ColorScheme.Daytime:
                            fontColor = Color.Black;
                            break;
                        case GuiEnum.ColorScheme.Nighttime:
                            fontColor = Color.OrangeRed;
                            break;
                    }
                    content = _rfCalView.UserCalExist ? "OFF" : "-- --";
                    UpdateCalStatus(content, fontColor);                    
                    break;
            }
        }

        /// <summary>
        /// Reads the stored calibration's type. A type with a short form such as "S" yields " (S)";
        /// a type without one yields two spaces.
        /// </summary>
        private string GetExistingCalType()
        {
            var content = "  ";
            var type = _rfCalView.ExistingCal.CalType;
            if (GuiEnum.CalTypeNamesShortForm.ContainsKey(type))
            {
                content = " (" + GuiEnum.CalTypeNamesShortForm[type] + ")";
            }
            return content;
        }

        /// <summary>
        /// Same formatting as GetExistingCalType but reads CalType, the type currently being
        /// calibrated, for the in-cal-state display.
        /// </summary>
        private string GetCurrentCalType()
        {
            var content = "  ";
            var type = _rfCalView.CalType;
            if (GuiEnum.CalTypeNamesShortForm.ContainsKey(type))
            {
                content = " (" + GuiEnum.CalTypeNamesShortForm[type] + ")";
            }
            return content;
        }

        /// <summary>
        /// Formats the value as count/target, so 3 sweeps of 16 gives "3/16". It compares with the
        /// current slot text and only invalidates on a change, because this runs on every averaging
        /// count update. On non-VNA instruments the tile is null and the method returns.
        /// </summary>
        [CrossThreadMethod(true)]
        private void UpdateSweepAveraging()
        {
            if (_averagingItem == null)
                return;
            
            var content =  _sweepView.AveragingCount + "/" + _sweepView.SweepAveraging; 
            var value = _averagingItem.Item(1).Content;    

            if (!value.Equals(content))
            {
                _averagingItem.UpdateContent(1, content);
                _averagingItem.Invalidate();
            }            
        }

        /// <summary>
        /// Hold shows the localized "Hold" in red, bold 12. Any other state shows "Run" in the
        /// scheme font color, regular 9. The sweep type maps to a resource key. A type not listed
        /// keeps "--", which is then passed as the lookup key. The fontColor initial value is
        /// always replaced by one of the two branches.
        /// </summary>
        [CrossThreadMethod(true)]
        private void UpdateSweepState()
        {
            string content, contentRunHold;
            var type = "--";
            var fontColor = Color.Black;
            Font font;

            if (_sweepView.SweepState == GuiEnum.SweepState.Hold)
            {
                contentRunHold = "Hold";
                fontColor = Color.Red;
                font = FontFactoryController.Instance.GetFont(FontCulturedEnum.Bold12);
            }
            else
            {
                contentRunHold = "Run";
                fontColor = _fontColor;
                font = FontFactoryController.Instance.GetFont(FontCulturedEnum.Regular9);
            }

            switch (_sweepView.SweepType)
            {
                case GuiEnum.SweepType.Continuous:
                    type = "ContinuousSweep";
                    break;
                case GuiEnum.SweepType.ExternalTrigger:
                    type = "ExtTrigger";
                    break;
                case GuiEnum.SweepType.Single:
                    type = "Single";
                    break;
            }
            content = ResourceManager.Instance.GetString(contentRunHold);

            _runHoldItem.UpdateContent(2, content);
            _runHoldItem.UpdateColor(2, fontColor);
            // Only slot 2 gets the special font, so the header and sweep type keep whatever
            // UpdateFont last set.
            _runHoldItem.UpdateFont(2, font);

            _runHoldItem.UpdateContent(1, ResourceManager.Instance.GetString(type));
            _runHoldItem.Invalidate();
        }

        /// <summary>
        /// Hidden in the CA classic menu mode. The IFBW text is parsed by MSKParse with no
        /// terminator, cast to float and printed with the invariant culture, so the decimal
        /// separator does not follow the UI culture.
        /// </summary>
        [CrossThreadMethod(true)]
        private void UpdateIFBW()
        {
            if (_ifbwItem != null)
            {
                _ifbwItem.Visible = Main_Gui.AppMode != ApplicationMenus.MenuCAClassic;
                var value = (float) TmUtilities.MSKParse(_sweepView.IFBW, ZENDARO.Common.Terminator.TerminatorType.None);
                _ifbwItem.UpdateContent(1, value.ToString(CultureInfo.InvariantCulture));
                _ifbwItem.Invalidate();
            }
        }

        /// <summary>
        /// Shows the enum name of the RF immunity state as is, without localization.
        /// </summary>
        [CrossThreadMethod(true)]
        private void UpdateRFImmunity()
        {
            _rfImmunityItem.UpdateContent(1, _sweepView.RFImmunityState.ToString());
            _rfImmunityItem.Invalidate();
        }      

        /// <summary>
        /// Null on non-VNA instruments. Otherwise GuiEnum.ToExtRefString turns whether an external
        /// reference is present into the display text.
        /// </summary>
        [CrossThreadMethod(true)]
        private void UpdateRefFrequency()
        {
            if (_freqRefItem == null)
                return;
            
            _freqRefItem.UpdateContent(1, GuiEnum.ToExtRefString(_vnaView.ExternalReference.ExtFreqReferencePresent));
            _freqRefItem.Invalidate();
        }

        /// <summary>
        /// In the VNA menu mode the raw point count is shown. Every other mode goes through
        /// ToDataPointString.
        /// </summary>
        [CrossThreadMethod(true)]
        private void UpdateDataPoint()
        {
            var dataPoint = Main_Gui.AppMode != ApplicationMenus.MenuVna ? 
                GuiEnum.ToDataPointString(_sweepView.DataPoints) : _sweepView.DataPoints.ToString();

            _dataPointsItem.UpdateContent(1, dataPoint);
            _dataPointsItem.Invalidate();
        }  
      
        /// <summary>
        /// Uses the one-argument UpdateColor, the same overload UpdateItemColorScheme uses for a
        /// tile's font color, then writes the value into slot 1.
        /// </summary>
        [CrossThreadMethod(true)]
        private void UpdateCalStatus(string content, Color contentColor)
        {
            _calStatusItem.UpdateColor( contentColor);
            _calStatusItem.UpdateContent(1,content);
            _calStatusItem.Invalidate();
        }

        /// <summary>
        /// The old trace's amplitude collection is read before _traceView is replaced, so its
        /// handler is detached from the right object. On the first call from OnActivation, old and
        /// new are the same trace. Removing a handler that was never added does nothing for
        /// standard events, so only one subscription remains. Cable loss and the domain-dependent
        /// tiles are refreshed for the new trace.
        /// </summary>
        private void UpdateActiveTraceView()
        {
            ((INotifyPropertyChanged)_traceView).PropertyChanged -= ActiveTracePropertyChanged;
            _traceView.AverageCableLossUpdateEvent -= ActiveTraceAverageCableLossUpdateEvent;

            var amplitude = _traceView.AmplitudeCollection;
            amplitude.ActiveAmplitudeChangedEvent -= AmplitudeCollectionActiveAmplitudeChangedEvent;           

            _traceView = _vnaView.LiveTraces.ActiveTrace;

            ((INotifyPropertyChanged)_traceView).PropertyChanged += ActiveTracePropertyChanged;
            _traceView.AverageCableLossUpdateEvent += ActiveTraceAverageCableLossUpdateEvent;
            UpdateCableLoss();
                     
            amplitude = _traceView.AmplitudeCollection;
            amplitude.ActiveAmplitudeChangedEvent += AmplitudeCollectionActiveAmplitudeChangedEvent;

            UpdateDomainChanged();
        }
        /// <summary>
        /// The smoothing and frequency tiles both depend on the active trace's sweep domain, so a
        /// domain change refreshes both.
        /// </summary>
        private void UpdateDomainChanged()
        {
            UpdateSmoothingContent();
            UpdateFreqItem();
        }

        /// <summary>
        /// Visible only in the Time domain. SmoothingPercentage is split on commas; if the part
        /// before the first comma is "0", the tile shows "0 (OFF)", otherwise the whole string goes
        /// through ToPresentationFormat. Returns early on non-VNA instruments.
        /// </summary>
        [CrossThreadMethod(true)]
        private void UpdateSmoothingContent()
        {
            if (_smoothingItem == null)
                return;

            _smoothingItem.Visible = _traceView.SweepDomain == VnaEnum.SweepDomainEnum.Time;
            var tmpSmoothingPercentage = _traceView.SmoothingPercentage.Split(',');
            _smoothingItem.UpdateContent(1, tmpSmoothingPercentage[0] == "0" ? "0 (OFF)" :
                 _traceView.SmoothingPercentage.ToPresentationFormat());
            _smoothingItem.Invalidate();
        }

        /// <summary>
        /// Visible only while the active amplitude scale is CableLoss, but the text is refreshed
        /// regardless. Commas become spaces and " Avg" is appended, so "1.5,dB" becomes "1.5 dB
        /// Avg".
        /// </summary>
        private void UpdateCableLoss()
        {
            _avgCableLossItem.Visible = _traceView.AmplitudeCollection.ActiveAmplitudeType == VnaEnum.ScaleTypeEnum.CableLoss;
            _avgCableLossItem.UpdateContent(1,_traceView.AverageCableLoss.Replace(",", " ") +" Avg");
            _avgCableLossItem.Invalidate();
        }

        /// <summary>
        /// Hides both frequency tiles in the Time domain and points them at the classic or standard
        /// frequency menu by app mode. The frequency values are left to UpdateStartFrequency and
        /// UpdateStopFrequency.
        /// </summary>
        [CrossThreadMethod(true)]
        private void UpdateFreqItem()
        {
            _startFreqItem.Visible = !(_traceView.SweepDomain == VnaEnum.SweepDomainEnum.Time);
            _stopFreqItem.Visible = !(_traceView.SweepDomain == VnaEnum.SweepDomainEnum.Time);
            if (Main_Gui.AppMode == ApplicationMenus.MenuCAClassic)
            {
                _startFreqItem.MenuKeyName = VnaMenusPanel.CM_Classic_Freq.ToString();
                _stopFreqItem.MenuKeyName = _startFreqItem.MenuKeyName;
            }
            else
            {
                _startFreqItem.MenuKeyName = VnaMenusPanel.CM_FreqDist.ToString();
                _stopFreqItem.MenuKeyName = _startFreqItem.MenuKeyName;
            }
        }

        /// <summary>
        /// Keeps only the text before the first comma of the presentation string, so "1000.5,MHz"
        /// shows "1000.5". An empty first part leaves the previous value on screen.
        /// </summary>
        [CrossThreadMethod(true)]
        private void UpdateStartFrequency()
        {
            var targetFreq = _freqView.StartFrequency.ToPresentationString(ZENDARO.Common.Terminator.TerminatorType.None);
            var splitTargetFreq = targetFreq.Split(',');
            if (splitTargetFreq[0] != string.Empty)
            {
                _startFreqItem.UpdateContent(1, splitTargetFreq[0]);
                _startFreqItem.Invalidate();
            }
        }

        /// <summary>
        /// Same parsing as UpdateStartFrequency, applied to the stop frequency.
        /// </summary>
        [CrossThreadMethod(true)]
        private void UpdateStopFrequency()
        {
            var targetFreq = _freqView.StopFrequency.ToPresentationString(ZENDARO.Common.Terminator.TerminatorType.None);
            var splitTargetFreq = targetFreq.Split(',');
            if (splitTargetFreq[0] != string.Empty)
            {
                _stopFreqItem.UpdateContent(1, splitTargetFreq[0]);
                _stopFreqItem.Invalidate();
            }
        }

        #endregion

        #region Override Method

        /// <summary>
        /// The views must be fetched before UpdateColorScheme, because it calls GatherCalStatus and
        /// UpdateSweepState, which dereference them. UpdateCultureChanged then fills every value
        /// and restores the Hold font that its UpdateFont call resets. Subscriptions come after the
        /// initial fill. The active-trace hookup happens before listening for trace changes.
        /// </summary>
        internal override void OnActivation()
        {
            base.OnActivation();  
            _vnaView = _menuController.VnaView;
            _sweepView = _vnaView.Sweep;
            _rfCalView = _vnaView.RFCal;
            _freqView = _vnaView.Frequency;
            _traceView = _vnaView.LiveTraces.ActiveTrace;

            UpdateColorScheme();
            UpdateCultureChanged();                        

            ((INotifyPropertyChanged)_freqView).PropertyChanged += FrequencyPropertyChanged;
            ((INotifyPropertyChanged)_sweepView).PropertyChanged += SweepViewPropertyChanged;
            _sweepView.AveragingCountUpdatedEvent += SweepAveragingCountUpdatedEvent;
            ResourceManager.Instance.CultureChanged += InstanceCultureChanged;
            ((INotifyPropertyChanged)SystemControlView).PropertyChanged += SystemControlViewPropertyChanged;
            ((INotifyPropertyChanged)_rfCalView).PropertyChanged += RFCalViewPropertyChanged;
            ((INotifyPropertyChanged)_vnaView.ExternalReference).PropertyChanged += ExternalReferencePropertyChanged;          
         
            UpdateActiveTraceView();
            _vnaView.LiveTraces.ActiveTraceChangedEvent += LiveTracesActiveTraceChangedEvent;
        }

        /// <summary>
        /// Detaches from the same objects OnActivation used. _traceView is the trace
        /// UpdateActiveTraceView last subscribed to, so its handlers are the ones removed. The base
        /// is deactivated last.
        /// </summary>
        internal override void OnDeactivation()
        {
            ((INotifyPropertyChanged)_freqView).PropertyChanged -= FrequencyPropertyChanged;
            ((INotifyPropertyChanged)_sweepView).PropertyChanged -= SweepViewPropertyChanged;
            _sweepView.AveragingCountUpdatedEvent -= SweepAveragingCountUpdatedEvent;
            ResourceManager.Instance.CultureChanged -= InstanceCultureChanged;
            ((INotifyPropertyChanged)SystemControlView).PropertyChanged -= SystemControlViewPropertyChanged;
            ((INotifyPropertyChanged)_rfCalView).PropertyChanged -= RFCalViewPropertyChanged;
            ((INotifyPropertyChanged)_vnaView.ExternalReference).PropertyChanged -= ExternalReferencePropertyChanged;
            _traceView.AverageCableLossUpdateEvent -= ActiveTraceAverageCableLossUpdateEvent;
            ((INotifyPropertyChanged)_traceView).PropertyChanged -= ActiveTracePropertyChanged;

            var amplitude = _traceView.AmplitudeCollection;
            amplitude.ActiveAmplitudeChangedEvent -= AmplitudeCollectionActiveAmplitudeChangedEvent;              

            _vnaView.LiveTraces.ActiveTraceChangedEvent -= LiveTracesActiveTraceChangedEvent;

            base.OnDeactivation();
        }

        [CrossThreadMethod(true)]
        private void AmplitudeCollectionActiveAmplitudeChangedEvent(object sender, EventArgs e)
        {
            UpdateCableLoss();
        }

        /// <summary>
        /// Moves all trace-level subscriptions to the new active trace and refreshes the tiles that
        /// depend on it.
        /// </summary>
        [CrossThreadMethod(true)]
        private void LiveTracesActiveTraceChangedEvent(object sender, EventArgs e)
        {
            UpdateActiveTraceView();
        }

        [CrossThreadMethod(true)]
        private void ActiveTraceAverageCableLossUpdateEvent(object sender, OneParamEventArg<float> e)
        {
            UpdateCableLoss();
        }
        /// <summary>
        /// A SweepDomain change refreshes both smoothing and frequency tiles; other trace property
        /// names are ignored.
        /// </summary>
        private void ActiveTracePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "SmoothingPercentage":                   
                    UpdateSmoothingContent();
                    break;
                case "SweepDomain":
                    UpdateDomainChanged();
                    break;
            }
        }

        /// <summary>
        /// Validity and in-cal-state changes rebuild the status value and its color. Interpolation
        /// only changes the header prefix.
        /// </summary>
        private void RFCalViewPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "CalValidStatus":
                case "InCalState":
                    GatherCalStatus();
                    break;
                case "Interpolation":
                    UpdateItemCalHeader();
                    break;
            }    
        }

        /// <summary>
        /// Ignores the count carried in the event and rereads both numbers from the sweep view.
        /// </summary>
        private void SweepAveragingCountUpdatedEvent(object sender, OneParamEventArg<int> e)
        {
            UpdateSweepAveraging();
        }

        /// <summary>
        /// Only a ColorScheme change triggers a full recolor; other system properties are ignored.
        /// </summary>
        private void SystemControlViewPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ColorScheme")
                UpdateColorScheme();
        }

        /// <summary>
        /// Ignores every external reference property except ExtFreqReferencePresent.
        /// </summary>
        private void ExternalReferencePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ExtFreqReferencePresent")
                UpdateRefFrequency();
        }

        private void InstanceCultureChanged(object sender, EventArgs e)
        {
            UpdateCultureChanged();
        }

        /// <summary>
        /// UpdateFont runs first because it resets every tile to regular 9. UpdateSweepState must
        /// come after it to reapply the bold Hold font. Headers are re-localized before the values
        /// are rewritten.
        /// </summary>
        private void UpdateCultureChanged()
        {            
            UpdateFont(FontFactoryController.Instance.GetFont(FontCulturedEnum.Regular9));
            UpdateItemHeader();            
            UpdateStartFrequency();
            UpdateStopFrequency();
            UpdateRFImmunity();
            UpdateSweepState();
            UpdateDataPoint();
            UpdateSweepAveraging();
            UpdateIFBW();
            UpdateRefFrequency();
        }

        /// <summary>
        /// Property names not listed, including AveragingCount, produce no update here. Count
        /// changes arrive through AveragingCountUpdatedEvent instead.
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
                case "RFImmunityState":
                    UpdateRFImmunity();
                    break;
                case "IFBW":
                    UpdateIFBW();
                    break;
                case "DataPoints":
                    UpdateDataPoint();
                    break;
            }
        }

        /// <summary>
        /// Only the start and stop frequencies are shown, so other frequency properties are
        /// ignored.
        /// </summary>
        private void FrequencyPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "StartFrequency":
                    UpdateStartFrequency();
                    break;
                case "StopFrequency":
                    UpdateStopFrequency();
                    break;
            }
        }

        #endregion
    }
}
