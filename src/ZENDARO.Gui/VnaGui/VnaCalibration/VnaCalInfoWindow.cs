/*
 * Shows a dialog that compares the stored user calibration with the instrument's current settings,
 * row by row, and puts the calibration status in the title. The views for RF cal, sweep, frequency
 * and system log are injected through setters. Activation must run in order: the title is built
 * from the cal status, GatherDisplayInformation picks the rows for the instrument model and
 * application mode, and StartSystemInfo queries the system log and then fills the rows through
 * GatherResult. Each row holds a label, the existing cal's value and the current setting, with
 * "--" where a value is missing or does not apply. The _isQuerying flag is set before the system
 * log query and cleared right afterwards through UnBindView.
 */
#region

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using static ZENDARO.Common.Terminator;
using ZENDARO.Common.Utilities;
using ZENDARO.Configurable;
using ZENDARO.Core.View;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Forms.Dialogs;
using ZENDARO.Gui.Common.Interfaces;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.VnaGui.View;

#endregion

namespace ZENDARO.Gui.VnaGui.VnaCalibration
{
    /// <summary>
    /// Provide a dialog window to display VNA cal information.
    /// </summary>
    public partial class VnaCalInfoWindow : DialogBaseControl, IDataView
    {
        #region Data Member
        /// <summary>
        /// Handle the system log view.
        /// </summary>
        private ISystemLog _systemView;
        /// <summary>
        /// Handle the rf cal view.
        /// </summary>
        private IRFCal _rfCalView;
        /// <summary>
        /// Handle the sweep view.
        /// </summary>
        private ISweep _sweepView;
        /// <summary>
        /// Handle the frequency view.
        /// </summary>
        private IFrequency _frequencyView;
        /// <summary>
        /// Handle the control used for the application data display.
        /// </summary>
        private readonly VnaCalInfoControl _appCtrl;
        /// <summary>
        /// It's querying the system log  or not
        /// </summary>
        private bool _isQuerying;
        /// <summary>
        /// Handle the calibration information display order.
        /// </summary>
        Dictionary<CalInfoOrder, string> _displayDict;
        /// <summary>
        /// Give the IFBW.
        /// It has a one to one correspondence between IFBW and User String IFBW.
        /// </summary>
        private readonly Dictionary<float, string> _ifbwDictionary = new Dictionary<float, string>
                                                                      {
                                                                          {100000, "100 kHz"},
                                                                          {50000, "50 kHz "},
                                                                          {20000, "20 kHz "},
                                                                          {10000, "10 kHz "},
                                                                          {5000, "5 kHz "},
                                                                          {2000, "2 kHz "},
                                                                          {1000, "1 kHz "},
                                                                          {500, "500 Hz "},
                                                                          {200, "200 Hz "},
                                                                          {100, "100 Hz "},
                                                                          {50, "50 Hz"},
                                                                          {20, "20 Hz"},
                                                                          {10, "10 Hz"}
                                                                    
                                                                      };

        #endregion

        #region Pubilc Constructors

        /// <summary>
        /// Construct the app information window.
        /// Set the title.
        /// </summary>
        /// <param name="instrument">VNA Instrument</param>
        public VnaCalInfoWindow(InstrumentEnum instrument)
        {
            // The designer setup sizes the dialog before the header and content are assigned.
            InitializeComponent();
            Header = "Calibration Information";
            // The model decides which rows GatherDisplayInformation offers, PNA getting the long
            // list.
            Model = instrument;
            // The single content control fills the dialog and receives the finished row list from
            // GatherResult.
            _appCtrl = (new VnaCalInfoControl
                            {
                                Dock = DockStyle.Fill
                            });

            AddControl(_appCtrl);

            // The dialog shows no menu of its own.
            MenuVisible = false;
        } 

        #endregion

        #region Properties

        /// <summary>
        /// Set once by the constructor and read only by GatherDisplayInformation.
        /// </summary>
        private InstrumentEnum Model { get; set; }

        /// <summary>
        /// Init the interface handling the RF Cal view.
        /// </summary>
        public IRFCal RFCalView
        {
            set { _rfCalView = value; }
        }

        /// <summary>
        /// Init the interface handling the Frequency view.
        /// </summary>
        public IFrequency FrequencyView
        {
            set { _frequencyView = value; }
        }

        /// <summary>
        /// Set the interface handling the Sweep view.
        /// </summary>
        public ISweep SweepView
        {
            set { _sweepView = value; }
        }

        /// <summary>
        /// Init the interface handling the System Log view.
        /// </summary>
        public ISystemLog SystemLogView
        {
            get { return _systemView; }
            set
            {
                // UnBindView clears the querying flag while the old view is still set; BindView
                // has an empty body, so setting this only swaps the view and resets the flag.
                UnBindView();

                _systemView = value;

                BindView();
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Construct the ViewsInfo data collection.
        /// In it, send the querying system log command
        /// and gather the result.
        /// </summary>
        private void StartSystemInfo()
        {
            // Without a system log view nothing is gathered at all, so the row list keeps its
            // previous contents.
            if ((_systemView != null)
                && (!_isQuerying))
            {
                // The flag blocks a second start while QuerySystemLog is running.
                _isQuerying = true;
                _systemView.QuerySystemLog();

                // UnBindView resets _isQuerying right after the query returns, because _systemView
                // is non-null here.
                UnBindView();

                // Needs _displayDict filled first, which OnActivation does by calling
                // GatherDisplayInformation before this method.
                GatherResult();

            }
        }

        /// <summary>
        /// Gather all the information to display.
        /// </summary>
        private void GatherDisplayInformation()
        {
            // The dictionary is created once and then cleared on each call, so rows from an
            // earlier activation, model or mode never remain.
            if (_displayDict == null)
            {
                _displayDict = new Dictionary<CalInfoOrder, string>();
            }

            _displayDict.Clear();

            // PNA starts from the full list of rows and then drops rows by application mode; every
            // other model gets a fixed list of eight rows.
            if (Model == InstrumentEnum.PNA)
            {
                _displayDict.Add(CalInfoOrder.Time, "  Date/Time");
                _displayDict.Add(CalInfoOrder.TempInternal, "  Internal Temp");
                _displayDict.Add(CalInfoOrder.CalValidWindow, "  Valid Cal Window ");
                _displayDict.Add(CalInfoOrder.CalType, "  Cal Type");
                _displayDict.Add(CalInfoOrder.CalMethod, "  Cal Method");
                _displayDict.Add(CalInfoOrder.CalLine, "  Cal Line Type");
                _displayDict.Add(CalInfoOrder.DutPort1, "  Cal Kit Port 1");
                _displayDict.Add(CalInfoOrder.DutPort2, "  Cal Kit Port 2");
                _displayDict.Add(CalInfoOrder.CalPoints, "  # of Points");
                _displayDict.Add(CalInfoOrder.FreqStart, "  Start Frequency");
                _displayDict.Add(CalInfoOrder.FreqStop, "  Stop Frequency");
                // These three labels are localized; the others are fixed English text.
                _displayDict.Add(CalInfoOrder.SourcePower, "  " + ResourceManager.Instance.GetString("SourcePower"));
                _displayDict.Add(CalInfoOrder.IFBW, "  " + ResourceManager.Instance.GetString("IFBW"));
                _displayDict.Add(CalInfoOrder.Interpolation, "  " + ResourceManager.Instance.GetString("Interpolation"));

                // Any mode without a case below keeps all fourteen PNA rows.
                switch (Main_Gui.AppMode)
                {
                    // Advance mode drops the cal method and port 2 kit rows, leaving twelve rows.
                    case ApplicationMenus.MenuCAAdvance:
                        _displayDict.Remove(CalInfoOrder.CalMethod);
                        _displayDict.Remove(CalInfoOrder.DutPort2);

                        break;
                    // Classic mode also drops interpolation, leaving eleven rows.
                    case ApplicationMenus.MenuCAClassic:
                        _displayDict.Remove(CalInfoOrder.CalMethod);
                        _displayDict.Remove(CalInfoOrder.DutPort2);
                        _displayDict.Remove(CalInfoOrder.Interpolation);

                        break;
                    // This mode measures a single frequency, so stop frequency and point count go
                    // as well and nine rows remain.
                    case ApplicationMenus.MenuVVM:
                        _displayDict.Remove(CalInfoOrder.CalMethod);
                        _displayDict.Remove(CalInfoOrder.DutPort2);
                        _displayDict.Remove(CalInfoOrder.Interpolation);
                        _displayDict.Remove(CalInfoOrder.FreqStop);
                        _displayDict.Remove(CalInfoOrder.CalPoints);
                        // The start frequency row is relabeled rather than removed, so
                        // GatherResult still fills it through the FreqStart case.
                        _displayDict[CalInfoOrder.FreqStart] = "  Measurement Freq";
                        break;
                }
            }
            else
            {
                _displayDict.Add(CalInfoOrder.Time, "  Date/Time");
                _displayDict.Add(CalInfoOrder.TempInternal, "  Internal Temp");
                _displayDict.Add(CalInfoOrder.CalValidWindow, "  Valid Cal Window ");
                _displayDict.Add(CalInfoOrder.CalType, "  Cal Type");
                _displayDict.Add(CalInfoOrder.CalMethod, "  Cal Method");
                _displayDict.Add(CalInfoOrder.CalPoints, "  # of Points");
                _displayDict.Add(CalInfoOrder.FreqStart, "  Start Frequency");
                _displayDict.Add(CalInfoOrder.FreqStop, "  Stop Frequency");
            }
        }

        /// <summary>
        /// Get the calibration valid temperature window.
        /// </summary>
        /// <returns></returns>
        private string GetValidWindowTemperature()
        {
            // "  --" is returned when there is no user cal.
            string validTempWindow = "  --";
            if (_rfCalView.UserCalExist)
            {
                string temperature = _rfCalView.ExistingCal.Temperature.ToPresentationString();

                // The Celsius window uses a conversion factor of 0, so the stored temperature plus
                // or minus the Celsius tolerance is shown unchanged.
                validTempWindow = "  " + GetValidWindowTemperature(temperature, _rfCalView.TemperatureToleranceInCelcuis, 0);

                // The stored temperature is a comma-separated string whose first part is the
                // number; that number is converted to Fahrenheit and formatted before the second
                // window is built.
                string[] temps = _rfCalView.ExistingCal.Temperature.Split(',');
                string farenheitTemp = TmUtilities.Format(UnitConversion.ConvertCelcuisToFarenheit(float.Parse(temps[0])), TerminatorType.TemperatureFarenheit).
                    ToPresentationString();

                // The two windows are joined as "celsius window / fahrenheit window", the
                // Fahrenheit one with a conversion factor of 32.
                validTempWindow = validTempWindow + " / " + GetValidWindowTemperature(farenheitTemp, _rfCalView.TemperatureToleranceInFarenheit, 32);
            }
            return validTempWindow;
        }
        /// <summary>
        /// Get the valid temperature window.
        /// </summary>
        /// <param name="temp">Temperature </param>
        /// <param name="tolerance">Temperature tolerance </param>
        /// <param name="convertionFactor">Parameter to convert from Celsuis to Fareheirt</param>
        /// <returns></returns>
        private string GetValidWindowTemperature(string temp, string tolerance,int convertionFactor)
        {
            // Both strings are split on commas; the first part is the number and the temperature's
            // second part is appended as the unit, so fewer than two parts in temp throws.
            string[] temps = temp.Split(',');
            string[] tols = tolerance.Split(',');

            // The factor is added to the lower bound and subtracted from the upper one. With
            // temperature "25,X", tolerance "5" and factor 0 this gives 20 and 30, returned as "20
            // to 30 X".
            float minTemp = float.Parse(temps[0]) - float.Parse(tols[0]) + convertionFactor;
            float maxTemp = float.Parse(temps[0]) + float.Parse(tols[0]) - convertionFactor;
            return minTemp + " to " + maxTemp + " " + temps[1];
        }

        /// <summary>
        /// Get the Current IFBW displaying string.
        /// </summary>
        /// <param name="ifbwStr"></param>
        /// <returns></returns>
        private string GetCurrentIFBW(string ifbwStr)
        {
            // The setting is parsed with the frequency unit to a float, which must equal a
            // dictionary key exactly to match.
            float ifbwValue = (float)TmUtilities.MSKParse(ifbwStr, TerminatorType.FreqUnit);
            string ifbw = "--";
            // A value parsing to 1000 maps to "1 kHz "; a value outside the table, such as 3000,
            // leaves "--".
            if (_ifbwDictionary.ContainsKey(ifbwValue))
            {
                ifbw = _ifbwDictionary[ifbwValue];
            }
            return ifbw;
        }

        /// <summary>
        /// Retrieve the current cal status.
        /// </summary>
        /// <returns>R: Cal Status string expression.</returns>
        private string GetCalStatus()
        {
            string activeStatus;

            // A calibration in progress takes precedence over every other state and shows "??".
            if (_rfCalView.InCalState)
            {
                activeStatus = "  ??";
            }
            else if (_rfCalView.UserCalStatus == CoreGuiEnum.OnOffStatus.On)
            {
                // With user cal on, the status is "OK" when the cal is valid and "X" otherwise.
                activeStatus = (_rfCalView.CalValidStatus == GuiEnum.CalValidStatus.Ok) ? "  OK" : "  X";
            }
            else
            {
                // With user cal not on, "OFF" means a stored cal exists but is not applied, and
                // "--" means there is none.
                activeStatus = _rfCalView.UserCalExist ? "  OFF" : "  --";
            }

            string calStatusText = ResourceManager.Instance.GetString("CalStatus");
            // The label key follows the configured instrument name, not the Model property of this
            // window.
            if (SystemConfigurable.InstrumentName == InstrumentEnum.Sonic)
            {
                calStatusText = ResourceManager.Instance.GetString("UserCalStatus");
            }

            // The result has the form "label:  OK", which OnActivation wraps in square brackets
            // after the dialog title.
            return calStatusText + ":" + activeStatus;
        }

        /// <summary>
        /// Fills the rows that GatherDisplayInformation chose, in their order: the label, the value
        /// of the existing cal and the current setting. "--" marks a value that does not apply or
        /// a cal that does not exist.
        /// </summary>
        private void GatherResult()
        {
            // The existing cal and its existence flag are read once and used for every row.
            var cal = _rfCalView.ExistingCal;
            var calExists = _rfCalView.UserCalExist;
            var items = new List<VnaCalInfoItem>();

            // One item is built per row chosen by GatherDisplayInformation; a removed row gets no
            // item.
            foreach (var row in _displayDict)
            {
                // Text1 holds the label, Text2 the existing cal's value and Text3 the current
                // setting; a column left unset stays empty.
                var item = new VnaCalInfoItem { Text1 = row.Value };
                switch (row.Key)
                {
                    case CalInfoOrder.Time:
                        // The cal time stamp and the current clock use the same "day month year /
                        // time" format, so the two columns line up.
                        if (calExists) item.Text2 = "  " + cal.CalCoefficients.TimeStamp.ToString("dd MMM yyyy / HH:mm:ss");
                        item.Text3 = "  " + DateTime.Now.ToString("dd MMM yyyy / HH:mm:ss");
                        break;
                    case CalInfoOrder.TempInternal:
                        if (calExists) item.Text2 = "  " + cal.Temperature.ToPresentationFormat();
                        // The current temperature is shown in both scales, separated by a slash.
                        if (_systemView != null) item.Text3 = "  " + _systemView.TemperatureProperty.ToPresentationFormat() + " / " + _systemView.TemperatureInFarenheit.ToPresentationFormat();
                        break;
                    case CalInfoOrder.CalValidWindow:
                        // This row has only the cal column, and the helper itself returns "  --"
                        // when no cal exists.
                        item.Text2 = GetValidWindowTemperature();
                        break;
                    case CalInfoOrder.CalType:
                        // A cal type not found in the name table leaves that column empty rather
                        // than throwing.
                        if (calExists && GuiEnum.CalTypeNames.ContainsKey(cal.CalType)) item.Text2 = "  " + GuiEnum.CalTypeNames[cal.CalType];
                        if (GuiEnum.CalTypeNames.ContainsKey(_rfCalView.CalType)) item.Text3 = "  " + GuiEnum.CalTypeNames[_rfCalView.CalType];
                        break;
                    case CalInfoOrder.CalMethod:
                        if (calExists) item.Text2 = "  " + cal.CalMethod.ToString().ToUpper();
                        item.Text3 = "  " + _rfCalView.CalMethod.ToString().ToUpper();
                        break;
                    case CalInfoOrder.CalLine:
                        // Any line type other than Coaxial is shown as Waveguide.
                        if (calExists) item.Text2 = cal.LineType == VnaApp.VnaEnum.LineType.Coaxial ? "  Coax" : "  Waveguide";
                        item.Text3 = _rfCalView.LineType == VnaApp.VnaEnum.LineType.Coaxial ? "  Coax" : "  Waveguide";
                        break;
                    case CalInfoOrder.DutPort1:
                    case CalInfoOrder.DutPort2:
                        // Both kit rows share one branch; the row key selects port 1 or port 2.
                        var port = row.Key == CalInfoOrder.DutPort1 ? Core.MTEnum.PortNumberEnum.Port1 : Core.MTEnum.PortNumberEnum.Port2;
                        if (calExists && cal.CalKitSetups.ContainsKey(port)) item.Text2 = "  " + cal.CalKitSetups[port].ToCalKitName(_rfCalView.GetCalKitInfo);
                        item.Text3 = "  " + _rfCalView.GetCalKitName(port);
                        break;
                    case CalInfoOrder.CalPoints:
                        // A flex cal shows "--" for its point count instead of the stored number.
                        if (calExists) item.Text2 = "  " + (cal.FlexCal == CoreGuiEnum.OnOffStatus.On ? "--" : cal.NumOfPoints.ToPresentationFormat());
                        if (_sweepView != null) item.Text3 = "  " + _sweepView.DataPoints;
                        break;
                    case CalInfoOrder.FreqStart:
                    case CalInfoOrder.FreqStop:
                        if (calExists) item.Text2 = "  " + (row.Key == CalInfoOrder.FreqStart ? cal.StartFreq : cal.StopFreq).ToPresentationFormat();
                        // In CW mode the current column shows the CW frequency on both start and
                        // stop rows.
                        if (_frequencyView != null)
                            item.Text3 = "  " + (_frequencyView.IsCWFreq ? _frequencyView.CWFreq : row.Key == CalInfoOrder.FreqStart ? _frequencyView.StartFrequency : _frequencyView.StopFrequency).ToPresentationFormat();
                        break;
                    case CalInfoOrder.SourcePower:
                        if (calExists) item.Text2 = cal.SrcPower == VnaApp.VnaEnum.PowerLevel.High ? "  High" : "  Low";
                        if (_sweepView != null) item.Text3 = _sweepView.SourcePower == VnaApp.VnaEnum.PowerLevel.High ? "  High" : "  Low";
                        break;
                    case CalInfoOrder.IFBW:
                        // Both IFBW columns go through the same lookup, so an unlisted bandwidth
                        // shows "--" in either one.
                        if (calExists) item.Text2 = "  " + GetCurrentIFBW(cal.IFBW);
                        if (_sweepView != null) item.Text3 = "  " + GetCurrentIFBW(_sweepView.IFBW);
                        break;
                    case CalInfoOrder.Interpolation:
                        // Interpolation has no stored value, so only the current setting is shown.
                        item.Text3 = "  " + _rfCalView.Interpolation;
                        break;
                }
                items.Add(item);
            }
            // The whole list replaces the control's items at once.
            _appCtrl.ItemList = items;
        }

        #endregion

        #region Base Class Abstract Method Implementation

        /// <summary>
        /// on activation method.
        /// </summary>
        internal override void OnActivation()
        {
            base.OnActivation();

            // The title is rebuilt on each activation, so it shows the status at that moment; this
            // needs the RF cal view already set.
            Title = "Calibration Information" + " [ " + GetCalStatus() + " ]";

            // Rows must be chosen before StartSystemInfo, because GatherResult enumerates
            // _displayDict.
            GatherDisplayInformation();

            // Queries the system log and fills the rows, and only when a system log view has been
            // set.
            StartSystemInfo();
        }

        /// <summary>
        /// on deactivation method.
        /// </summary>
        internal override void OnDeactivation()
        {
            base.OnDeactivation();

            // Deactivation only clears the querying flag; the views and the row list are kept.
            UnBindView();

        }

        #endregion

        #region Implementation of IDataView

        /// <summary>
        /// Has no body, so binding a new system log view subscribes to nothing.
        /// </summary>
        public void BindView()
        {
        }

        public void UnBindView()
        {
            // The flag is cleared only while a system log view is set; with none, the call does
            // nothing.
            if ((_systemView != null) && (_isQuerying))
            {
                _isQuerying = false;
            }
        }
        #endregion


        #region Component Designer
        /// <summary>
        /// Sizes the dialog to the primary screen minus 10 pixels in each direction, with DPI-based
        /// scaling.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            // 
            // VnaCalInfoWindow
            //
            AutoScaleMode = AutoScaleMode.Dpi;
            Name = "VnaCalInfoWindow";
            Size = new System.Drawing.Size(Screen.PrimaryScreen.Bounds.Width - 10, Screen.PrimaryScreen.Bounds.Height - 10);
            ResumeLayout(false);
        } 
        #endregion

    }
}
