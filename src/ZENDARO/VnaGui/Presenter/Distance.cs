/*
 * Keeps a time-domain setup view and its application model in step for distance and time sweep
 * limits, window shape, line media (coaxial cable loss and propagation velocity, waveguide loss
 * and cutoff frequency), and the derived maximum distance, maximum time and resolutions. View
 * edits go through handlers registered in the constructor. Each one parses the view string with
 * the current terminator, compares it with the model value, and then either reformats the view or
 * writes to the model. Model events flow back by formatting values into the view and refreshing
 * trace labels through TraceLabelManager. The flags _initialization and _inUnitConversion are
 * shared by all handlers and suppress user messages and write-backs during InitApp and
 * distance-unit changes. SubscribeAppEvents needs FrequencyApp and CalibratorApp assigned first.
 */
#region

using System;
using System.Collections.Generic;
using ZENDARO.Common;
using ZENDARO.Common.Comparison;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Common.Parameters;
using static ZENDARO.Common.Terminator;
using ZENDARO.Common.Utilities;
using ZENDARO.Core.Presenter;
using ZENDARO.Core.View.LinqExressionExtension;
using static ZENDARO.SysServices.SSEnum;
using ZENDARO.SysServices.SystemUnits;
using ZENDARO.Vna.App.TimeDomains;
using ZENDARO.VnaApp;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaGui.View;
using ZENDARO.VnaGui.Presenter;
using ZENDARO.Vna.App.LineMediaSetup;
using ZENDARO.Common.Extensions;
using ZENDARO.Configurable;
#endregion

namespace ZENDARO.VnaGui.Presenter
{
    /// <summary>
    /// Presenter for distance and time-domain settings. View property handlers live in the
    /// constructor, model event handlers further down, and the twiddle (step up/down) logic in the
    /// Twiddle region.
    /// </summary>
    public class Distance : PropertyContainer<ITimeDomainViewForPresenter, ITimeDomainSetup>
    {
        #region Constructor
        /// <summary>
        /// Absolute tolerance for comparing a parsed loss with the stored line-media loss. The
        /// other quantities use EssentiallyEqual instead.
        /// </summary>
        private const Double DoubleTolerance = 1E-7;               
        /// <summary>
        /// Maximum of the "DistStop" parameter, read once. It is fed to every DistTimeAid
        /// calculation, and outside site-master mode it is also what the DMax handler writes to the
        /// model.
        /// </summary>
        private readonly double _maxDistance;
        /// <summary>
        /// Time equivalent of _maxDistance, converted with the minimum allowed propagation
        /// velocity.
        /// </summary>
        private readonly double _maxTime;
        
        /// <summary>
        /// Mirrors the calibrator's calibration state. While it is true, UpdateDMax returns at once
        /// and the view keeps its last DMax, TMax and resolution strings.
        /// </summary>
        private bool _inCal;
        
        /// <summary>
        /// Carries both the inputs and the results of the max distance/time calculation. It is
        /// passed by ref to CalculateDistTimeMax, and its last results are reused by the
        /// DistanceUnit handler and by InitApp.
        /// </summary>
        private DistTimeAid _distTimeAid = new DistTimeAid();        
        
        /// <summary>
        /// Backing field for FrequencyApp. SubscribeDTFAidEvents and every UpdateDMax call from a
        /// model event dereference it without a null check.
        /// </summary>
        private ZENDARO.VnaApp.Sweeps.IFrequencySweep _frequencyApp;
        /// <summary>
        /// Loss-per-length terminator for coaxial cable. It starts from the "CableLoss" parameter
        /// and is replaced with LossPerMeter or LossPerFt whenever DistTerminator is set.
        /// </summary>
        private TerminatorType _cableLossTerminator;       
        private readonly TerminatorType _propVelocityTerminator;
        private TerminatorType _waveguideLossTerminator;
        private readonly TerminatorType _cutoffFrequencyTerminator;
        private readonly TerminatorType _timeTerminator;

        /// <summary>
        /// True only inside InitApp. Handlers then turn model messages off, and the DistanceUnit
        /// handler skips replaying model values.
        /// </summary>
        private bool _initialization;
        /// <summary>
        /// True while the DistanceUnit handler re-formats model values into the view. Distance,
        /// time and loss view handlers check it, so they do not parse half-converted strings back
        /// into the model.
        /// </summary>
        private bool _inUnitConversion;
        
        /// <summary>
        /// Receives the cable label and the start/stop labels for each sweep domain; every change
        /// is followed by UpdateTraceLabels.
        /// </summary>
        internal TraceLabelManager TraceLabelManager;
        /// <summary>
        /// Holds the coaxial and waveguide line media, indexed by LineType. LineMedia is the medium
        /// selected by LineType.
        /// </summary>
        internal ILineMediaSetup LineMediaSetup;                   
        internal ZENDARO.VnaApp.Sweeps.IFrequencySweep FrequencyApp
        {
            get { return _frequencyApp; }
            set { _frequencyApp = value; }
        }
        /// <summary>
        /// View-side frequency settings, read by the distance aid request so it reflects
        /// frequencies not yet applied to the model.
        /// </summary>
        internal IFrequency FrequencyView { get; set; }                       
        internal ISweep SweepView { get; set; }
        internal ZENDARO.VnaApp.RFCalibration.IRFCalibrator CalibratorApp { get; set; }   

        /// <summary>
        /// Backing field for DistTerminator. Assign through the property so the loss terminators
        /// follow the distance unit.
        /// </summary>
        private TerminatorType _distTerminator;                                                 
        /// <summary>
        /// Cable name from a recalled setup that was not found in the cable list. It is captured by
        /// ProcessCableNameState, used once in the user message, then cleared.
        /// </summary>
        private string _unknownCableName;
        /// <summary>
        /// Attaches the cable, waveguide and distance-aid view events. InitApp calls it at its end,
        /// and DisposeDTFAid removes the same handlers.
        /// </summary>
        public void InitDTFAid()
        {
            View.CableNameIndexChanged += ViewCableNameIndexChangedEvent;            
            View.GetDTFAidInfoEvent += ViewGetDtfAidInfoEvent;
            View.WaveguideNameIndexChanged+=ViewWaveguideNameIndexChanged;
        }

        /// <summary>
        /// Index 0 leaves the current waveguide values alone. Any other index copies the list
        /// entry's mid-band loss and cutoff frequency into the active line medium, commits the
        /// change, and refreshes the label below the graph.
        /// </summary>
        private void ViewWaveguideNameIndexChanged(object sender, ZENDARO.Common.Events.OneParamEventArg<int> e)
        {
            if (e.Arg1 == 0) return;
            var info = ZENDARO.Common.Utilities.WaveguideList.Instance.GetWaveguideInfo(e.Arg1);
            LineMediaSetup.LineMedia.LineLoss = info.MidBandLoss;
            LineMediaSetup.LineMedia.PropVelOrCutOffFreq = info.CutoffFrequency;
            CommitDelegate();

            UpdateCableInfoBelowGraph();
        }

        /// <summary>
        /// Computes from the view's frequency and point count rather than the model's, so the aid
        /// shows results for settings still being edited. The frequency step is span / (points −
        /// 1): a 1 GHz span with 101 points gives a 10 MHz step. The view is told the data is ready
        /// only after all four values are set.
        /// </summary>
        private void ViewGetDtfAidInfoEvent(object sender, EventArgs e)
        {                
            var startFreq = FrequencyView.StartFrequency.MSKParse(TerminatorType.FreqUnit);
            var stopFreq = FrequencyView.StopFrequency.MSKParse(TerminatorType.FreqUnit);
            var numOfPoints = SweepView.DataPoints;
            var propVelocity = View.PropVelocity.MSKParse(_propVelocityTerminator);
            var cutOffFreq = View.CutoffFrequency.MSKParse(_cutoffFrequencyTerminator);
            UpdateDMax(startFreq, stopFreq, numOfPoints, propVelocity, cutOffFreq, View.DutLineType == LineType.Waveguide);
            View.FreqSpan = _distTimeAid.FreqSpan.Format(TerminatorType.FreqUnit);
            View.FreqStep = (_distTimeAid.FreqSpan / (numOfPoints - 1)).Format(TerminatorType.FreqUnit);                        
            View.FireDTFAidInfoReadyEvent();
        }

        /// <summary>
        /// Strategy that applies cable loss and propagation velocity edits. It is the custom
        /// handler when no list cable is selected and the predefined handler when one is.
        /// </summary>
        private IPropVelAndCableLossHandler _cableLossHandler;
        private readonly IPropVelAndCableLossHandler _customCableLossHandler;
        private readonly IPropVelAndCableLossHandler _predefinedCableLossHandler;

        /// <summary>
        /// The custom handler stays in place while the new values are written and is swapped to the
        /// predefined one only at the end. Index 0 (no cable) just refreshes the label and keeps
        /// the custom handler. The loss is computed over the model's start and stop frequency for
        /// the cable at the view's current index, and the propagation velocity comes from the list
        /// entry.
        /// </summary>
        private void ViewCableNameIndexChangedEvent(object sender, ZENDARO.Common.Events.OneParamEventArg<int> e)
        {
            _cableLossHandler = _customCableLossHandler;

            if (e.Arg1 == 0)
            {
                UpdateCableInfoBelowGraph();
                return;
            }
            
            var info = CableList.Instance.GetCableInfo(e.Arg1);
            LineMediaSetup.LineMedia.LineLoss =  (float)CableList.ComputeCableLoss(FrequencyApp.Start,FrequencyApp.Stop,CableList.Instance.GetCableInfo(View.CableNameIndex));
            LineMediaSetup.LineMedia.PropVelOrCutOffFreq = info.PropVelocity;
            CommitDelegate();

            UpdateCableInfoBelowGraph();
            _cableLossHandler = _predefinedCableLossHandler;
        }

        /// <summary>
        /// Builds the label shown below the graph for the active line type. The loss presentation
        /// string is cut at its first comma, so only the text before it appears. Waveguides show
        /// the cutoff frequency (CF) and loss (WL); cables show the propagation velocity (PV) and
        /// loss (CL).
        /// </summary>
        private void UpdateCableInfoBelowGraph()
        {                                   
            String label;
            if (View.DutLineType == LineType.Waveguide)
            {
                var waveGuideLoss = ((View.WaveguideLoss).ToPresentationString());
                var iCommaIndex = waveGuideLoss.IndexOf(',');
                waveGuideLoss = waveGuideLoss.Remove(iCommaIndex, waveGuideLoss.Length - iCommaIndex);
                label = View.WaveguideName+" [CF: " + (View.CutoffFrequency.ToPresentationFormat()).Trim()  +  ",  WL: " + waveGuideLoss + "]";
            }
            else
            {
                var cableLoss = (View.CableLoss.ToPresentationString());
                var iCommaIndex = cableLoss.IndexOf(',');
                cableLoss = cableLoss.Remove(iCommaIndex, cableLoss.Length - iCommaIndex);
                label = View.CableName + " [PV: " + (View.PropVelocity.ToPresentationFormat()).Trim() + ",  CL: " + cableLoss + "]";
            }
            TraceLabelManager.CableLabel = label;
            TraceLabelManager.UpdateTraceLabels();
        }

        /// <summary>
        /// Called from SubscribeAppEvents. Start and stop changes share one handler, and a sweep
        /// range change is routed into that same handler.
        /// </summary>
        private void SubscribeDTFAidEvents()
        {
            _frequencyApp.StartChangedEvent += FrequencyAppFrequencyChangedEvent;
            _frequencyApp.StopChangedEvent += FrequencyAppFrequencyChangedEvent;
            _frequencyApp.NumPointsChangeEvent += FrequencyAppNumPointsChangeEvent;
            _frequencyApp.SweepRangeChangeEvent += FrequencyAppSweepRangeChangeEvent;
            CalibratorApp.IsCalStateChangedEvent += CalibratorAppIsCalStateChangedEvent;            
        }

        /// <summary>
        /// The model collaborators may never have been assigned, so they are null-checked. The view
        /// handlers are removed unconditionally. UnSubscribeAppEvents does not remove these
        /// handlers; only this method does.
        /// </summary>
        public void DisposeDTFAid()
        {
            if (_frequencyApp != null)
            {
                _frequencyApp.StartChangedEvent -= FrequencyAppFrequencyChangedEvent;
                _frequencyApp.StopChangedEvent -= FrequencyAppFrequencyChangedEvent;
                _frequencyApp.NumPointsChangeEvent -= FrequencyAppNumPointsChangeEvent;
                _frequencyApp.SweepRangeChangeEvent -= FrequencyAppSweepRangeChangeEvent;
            }
            if (CalibratorApp != null) CalibratorApp.IsCalStateChangedEvent -= CalibratorAppIsCalStateChangedEvent; 
            View.CableNameIndexChanged -= ViewCableNameIndexChangedEvent;
            View.WaveguideNameIndexChanged -= ViewWaveguideNameIndexChanged;
            View.GetDTFAidInfoEvent -= ViewGetDtfAidInfoEvent;
        }

        /// <summary>
        /// A whole-range change is handled like a start/stop change. Null event args are passed
        /// because that handler does not read them.
        /// </summary>
        private void FrequencyAppSweepRangeChangeEvent(object sender, ZENDARO.VnaApp.Events.SweepRangeEventArgs<Double> e)
        {
            FrequencyAppFrequencyChangedEvent(this, null);
        }

        /// <summary>
        /// Turns model messages on only when some displayed trace is in the distance domain, then
        /// recomputes the limits with the model's new point count.
        /// </summary>
        private void FrequencyAppNumPointsChangeEvent(object sender, ZENDARO.Common.Events.OneParamEventArg<int> e)
        {
            App.MessageIsOn = AnyDisplayTraceInDistanceDomain();
            UpdateDMax(_frequencyApp.Start, _frequencyApp.Stop, _frequencyApp.NumPoints, LineMediaSetup.LineMediaCollection[LineType.Coaxial].PropVelOrCutOffFreq, LineMediaSetup.LineMediaCollection[LineType.Waveguide].PropVelOrCutOffFreq, LineMediaSetup.LineType == LineType.Waveguide);
        }

        /// <summary>
        /// Recomputes the limits first. If a list cable is selected, its loss depends on the start
        /// and stop frequency, so it is recomputed and stored while the custom handler is active.
        /// The predefined handler is restored afterwards.
        /// </summary>
        private void FrequencyAppFrequencyChangedEvent(object sender, ZENDARO.Common.Events.OneParamEventArg<double> e)
        {
            App.MessageIsOn = AnyDisplayTraceInDistanceDomain();
            UpdateDMax(_frequencyApp.Start, _frequencyApp.Stop, _frequencyApp.NumPoints, LineMediaSetup.LineMediaCollection[LineType.Coaxial].PropVelOrCutOffFreq, LineMediaSetup.LineMediaCollection[LineType.Waveguide].PropVelOrCutOffFreq, LineMediaSetup.LineType == LineType.Waveguide);
            if (View.CableNameIndex == 0) return;
            _cableLossHandler = _customCableLossHandler;
            LineMediaSetup.LineMedia.LineLoss = (float)CableList.ComputeCableLoss(_frequencyApp.Start, _frequencyApp.Stop, CableList.Instance.GetCableInfo(View.CableNameIndex));
            UpdateCableInfoBelowGraph();
            _cableLossHandler = _predefinedCableLossHandler;
        }

        /// <summary>
        /// Only records the state; UpdateDMax consults it.
        /// </summary>
        private void CalibratorAppIsCalStateChangedEvent(object sender, ZENDARO.Common.Events.OneParamEventArg<bool> e)
        {
            _inCal = e.Arg1;
        }

        /// <summary>
        /// Copies the sweep, line media, window and processing settings plus the configured maxima
        /// into the aid, runs the calculation in place, and formats the results into the view.
        /// Distance values use DistTerminator and time values use seconds. Nothing changes while
        /// calibrating.
        /// </summary>
        private void UpdateDMax(Double start, Double stop, int numOfPoints, Double propVel, Double cutOffFreq, bool isWaveguide)
        {           
            if (_inCal) return;
            _distTimeAid.StartFreq = start;
            _distTimeAid.StopFreq = stop;
            _distTimeAid.NumOfPoints = numOfPoints;
            _distTimeAid.CutOffFreq = cutOffFreq;
            _distTimeAid.IsWaveguide = isWaveguide;
            _distTimeAid.PropVel = propVel;
            _distTimeAid.WindowType = View.WindowType;
            _distTimeAid.ProcessingType = View.ProcessingType;
            _distTimeAid.MaxDistance = _maxDistance;
            _distTimeAid.MaxTime = _maxTime;
            DistTimeAid.CalculateDistTimeMax(ref  _distTimeAid);
            View.DMax = _distTimeAid.DMax.Format(DistTerminator);
            View.TMax = _distTimeAid.TMax.Format(_timeTerminator);
            View.Resolution = _distTimeAid.DResolution.Format(DistTerminator);
            View.TResolution = _distTimeAid.TResolution.Format(_timeTerminator);


        }

        /// <summary>
        /// Traces are visited in collection order, and the walk stops at the first trace whose
        /// number reaches NumOfDisplayTraces. With two display traces, a distance-domain trace
        /// numbered 0 or 1 gives true, but one numbered 2 is never reached.
        /// </summary>
        private bool AnyDisplayTraceInDistanceDomain()
        {
            foreach (var trace in TracesView.Traces)
            {
                if ((int)trace.TraceNumber >= (TracesView.NumOfDisplayTraces))
                    return false;
                if (trace.SweepDomain == SweepDomainEnum.Distance)
                    return true;
            }
            return false;
        }

        internal double DistanceFactor { get; set; }

        /// <summary>
        /// A meter unit selects LossPerMeter for both cable and waveguide loss; any other unit
        /// selects LossPerFt.
        /// </summary>
        internal TerminatorType DistTerminator
        {
            get { return _distTerminator; }
            set
            {
                _distTerminator = value;
                _waveguideLossTerminator = _cableLossTerminator = _distTerminator == TerminatorType.DistanceMeterUnit ? TerminatorType.LossPerMeter : TerminatorType.LossPerFt;
            }
        }

        /// <summary>
        /// Wires the handlers, reads units and limits from the parameter factory, and in
        /// site-master mode forbids negative distance and time ranges in both the model and
        /// VnaConfigurable. Each Register call binds a view property name to an action that
        /// receives the view and the model.
        /// </summary>
        internal Distance(ITimeDomainViewForPresenter view, ITimeDomainSetup app, TraceLabelManager traceLabelManager, ILineMediaSetup lineMediaSetup, ISystemUnit systemUnits, Action commitDelegate, bool isTdOptionInstalled, VnaGui.View.ITraceCollection viewTraces, bool isSiteMasterMode)
            : base(view, app, commitDelegate)
        {
            _isTdOptionInstalled = isTdOptionInstalled;
            _customCableLossHandler = new CustomCablePropertyHandler(lineMediaSetup,view);
            _predefinedCableLossHandler= new PredefinedCablePropertyHandler(lineMediaSetup, view);
            _cableLossHandler = _customCableLossHandler;
            _cableLossTerminator = ParameterFactory.GetParameters().GetDouble("CableLoss").Terminator;
            _propVelocityTerminator = ParameterFactory.GetParameters().GetDouble("PropVelocity").Terminator;
            _maxDistance = ParameterFactory.GetParameters().GetDouble("DistStop").Max;
            _maxTime = _maxDistance.ConvertDistanceToTimeWPropVel(ParameterFactory.GetParameters().GetDouble("PropVelocity").Min);
            _waveguideLossTerminator = ParameterFactory.GetParameters().GetDouble("WaveguideLoss").Terminator;
            _cutoffFrequencyTerminator = ParameterFactory.GetParameters().GetDouble("CutoffFrequency").Terminator;
            _timeTerminator = TerminatorType.Second;
            
            TraceLabelManager = traceLabelManager;

            LineMediaSetup = lineMediaSetup;

            TracesView = viewTraces;
            app.AllowNegativeRange = !isSiteMasterMode;

            VnaConfigurable.AllowNegativeDistTime(app.AllowNegativeRange);

            // AutoOn is handled only when the time-domain option is installed. On uses the model's
            // automatic response type; off forces Bandpass.
            if (_isTdOptionInstalled)
            {
                Register(view.GetPropertyName(i => i.AutoOn),
                    (v, a) =>
                    {
                        a.AutoOn = v.AutoOn;
                        UpdateProcessingType(v.AutoOn ? App.AutoResponseType : TDResponseType.Bandpass);
                    }); 
            }

            // Sets the system distance unit, which re-derives DistTerminator and with it the loss
            // terminators. Outside InitApp it replays the model's distance start/stop and active
            // line loss through the model-event handlers, so the view strings are rewritten in the
            // new unit. It then re-formats the last computed limits without recomputing them.
            Register(view.GetPropertyName(i => i.DistanceUnit),
                     (v, a) =>
                     {
                         systemUnits.DistanceUnit = v.DistanceUnit;
                         DistTerminator = systemUnits.DistanceTerminator;

                         if (!_initialization)
                         {
                             // Set before the replay, so the distance and loss view handlers
                             // ignore the strings being rewritten and the model keeps its values.
                             _inUnitConversion = true;
                             AppStartDistChangedEvent(this, new ZENDARO.Common.Events.OneParamEventArg<double>(app.DistStart));
                             AppStopDistChangedEvent(this, new ZENDARO.Common.Events.OneParamEventArg<double>(app.DistStop));
                             LineMediaLineLossChangedEvent(this, new ZENDARO.Common.Events.OneParamEventArg<double>(LineMediaSetup.LineMedia.LineLoss));
                             _inUnitConversion = false;
                             view.DMax = _distTimeAid.DMax.Format(DistTerminator);                             
                             view.Resolution = _distTimeAid.DResolution.Format(DistTerminator);
                             view.TMax = _distTimeAid.TMax.Format(_timeTerminator);
                             view.TResolution = _distTimeAid.TResolution.Format(_timeTerminator);
                         }
                     }
            );

            // Shared pattern for distance and time: skip during unit conversion, and send model
            // messages only outside InitApp. If the parsed value essentially equals the model's,
            // the view is rewritten in canonical format and the model is left untouched; otherwise
            // the model receives the new value.
            Register(view.GetPropertyName(i => i.StopDistance),
                (v, a) =>
                {
                    if (_inUnitConversion) return;
                    a.MessageIsOn = !_initialization;
                    var viewStopDist = v.StopDistance.MSKParse(DistTerminator);
                    if (viewStopDist.EssentiallyEqual(a.DistStop))
                    {
                        View.StopDistance = viewStopDist.Format(DistTerminator);
                        return;
                    }
                    a.DistStop = viewStopDist;
                }
            );

            // Same compare-then-write pattern as stop distance, applied to the model's DistStart.
            Register(view.GetPropertyName(i => i.StartDistance),
                (v, a) =>
                {
                    if (_inUnitConversion) return;
                    a.MessageIsOn = !_initialization;
                    var viewStartDist = v.StartDistance.MSKParse(DistTerminator);
                    if (viewStartDist.EssentiallyEqual(a.DistStart))
                    {
                        View.StartDistance = viewStartDist.Format(DistTerminator);
                        return;
                    }
                    a.DistStart = viewStartDist;
                }
            );

            // Same pattern for stop time, parsed in seconds.
            Register(view.GetPropertyName(i => i.StopTime),
                (v, a) =>
                {
                    if (_inUnitConversion) return;
                    app.MessageIsOn = !_initialization;
                    var viewStopTime = v.StopTime.MSKParse(_timeTerminator);
                    if (viewStopTime.EssentiallyEqual(a.TimeStop))
                    {
                        View.StopTime = viewStopTime.Format(_timeTerminator);
                        return;
                    }
                    a.TimeStop = viewStopTime;
                }
            );

            // Same pattern for start time, parsed in seconds.
            Register(view.GetPropertyName(i => i.StartTime),
                (v, a) =>
                {
                    if (_inUnitConversion) return;
                    a.MessageIsOn = !_initialization;
                    var viewStartTime = v.StartTime.MSKParse(_timeTerminator);
                    if (viewStartTime.EssentiallyEqual(a.TimeStart))
                    {
                        View.StartTime = viewStartTime.Format(_timeTerminator);
                        return;
                    }
                    a.TimeStart = viewStartTime;
                }
            );

            // The view's window type is cast directly to the model's window shape enum, so the two
            // enums must keep matching values.
            Register(view.GetPropertyName(i => i.WindowType),
                (v, a) =>
                {
                    a.MessageIsOn = !_initialization;
                    a.Windowing = (TDWindowShapeEnum)v.WindowType;
                }
            );

            // Compares with the coaxial medium's loss within DoubleTolerance. A real change is
            // handed to the current handler strategy, so list cables and custom cables are applied
            // differently.
            Register(view.GetPropertyName(i => i.CableLoss),
                (v, a) =>
                {
                    if (!_inUnitConversion)
                    {
                        a.MessageIsOn = !_initialization;
                        var viewCableLoss = v.CableLoss.MSKParse(_cableLossTerminator);
                        var appCableLoss = LineMediaSetup.LineMediaCollection[LineType.Coaxial].LineLoss;
                        if (viewCableLoss.EqualTo(appCableLoss,DoubleTolerance))
                        {
                            View.CableLoss = viewCableLoss.Format(_cableLossTerminator);
                            return;
                        }
                        _cableLossHandler.SetCableLoss(_cableLossTerminator);
                    }
                }
            );

           

            // Not guarded by _inUnitConversion, because a distance-unit change does not alter the
            // propagation velocity's unit. A real change goes through the cable handler strategy.
            Register(view.GetPropertyName(i => i.PropVelocity),
                (v, a) =>
                {
                    a.MessageIsOn = !_initialization;
                    var viewPropVel = v.PropVelocity.MSKParse(_propVelocityTerminator);
                    var appPropVel = LineMediaSetup.LineMediaCollection[LineType.Coaxial].PropVelOrCutOffFreq;
                    if (viewPropVel.EssentiallyEqual(appPropVel))
                    {
                        View.PropVelocity = viewPropVel.Format(_propVelocityTerminator);
                        return;
                    }
                    _cableLossHandler.SetPropVel(_propVelocityTerminator);
                }
            );

            // Unlike cable loss, a changed waveguide loss is written straight into the waveguide
            // medium by parsing View.WaveguideLoss again.
            Register(view.GetPropertyName(i => i.WaveguideLoss),
                (v, a) =>
                {
                    if (!_inUnitConversion)
                    {
                        a.MessageIsOn = !_initialization;
                        var viewWaveguideLoss = v.WaveguideLoss.MSKParse(_waveguideLossTerminator);
                        var appWaveguideLoss = LineMediaSetup.LineMediaCollection[LineType.Waveguide].LineLoss;                        
                        if (viewWaveguideLoss.EqualTo(appWaveguideLoss, DoubleTolerance))
                        {
                            View.WaveguideLoss = viewWaveguideLoss.Format(_waveguideLossTerminator);
                            return;
                        }
                        LineMediaSetup.LineMediaCollection[LineType.Waveguide].LineLoss = View.WaveguideLoss.MSKParse(_waveguideLossTerminator);
                    }
                }
            );

            // A changed cutoff frequency is written straight into the waveguide medium's
            // PropVelOrCutOffFreq.
            Register(view.GetPropertyName(i => i.CutoffFrequency),
                (v, a) =>
                {
                    a.MessageIsOn = !_initialization;
                    var viewCutoffFreq = v.CutoffFrequency.MSKParse(_cutoffFrequencyTerminator);
                    var appCutoffFreq = LineMediaSetup.LineMediaCollection[LineType.Waveguide].PropVelOrCutOffFreq;
                    if (viewCutoffFreq.EssentiallyEqual(appCutoffFreq))
                    {
                        View.CutoffFrequency = viewCutoffFreq.Format(_cutoffFrequencyTerminator);
                        return;
                    }
                    LineMediaSetup.LineMediaCollection[LineType.Waveguide].PropVelOrCutOffFreq = viewCutoffFreq;
                }
            );
            
            // An empty DMax string is ignored. In site-master mode the model takes the last
            // computed maximum; otherwise it takes the configured parameter maximum.
            Register(view.GetPropertyName(i => i.DMax),
                (v, a) =>
                {
                    if (v.DMax == String.Empty)
                        return;
                    app.DMax = isSiteMasterMode ? _distTimeAid.DMax:_maxDistance;                    
                }
            ); 

            // Changing the line type raises the setup's type-change event, which recomputes the
            // limits and the label.
            Register(view.GetPropertyName(i => i.DutLineType),
                (v, a) =>
                {
                    a.MessageIsOn = !_initialization;
                    LineMediaSetup.LineType = v.DutLineType;
                }
            ); 
            
            // Distance-style steps are the starting step table. Twiddler.ToCeiling is set to
            // return its input unchanged.
            SetDefaultStepForTwiddle();                       
            Twiddler.ToCeiling = val => { return val; };
        }

        /// <summary>
        /// Bandpass offers Bandpass and BPPhasor; any other type offers Lowpass and LPStep. Each
        /// trace switches to its stored BP or LP response type, and the view is told about the new
        /// processing type last.
        /// </summary>
        private void UpdateProcessingType(TDResponseType processingType)
        {
            View.SetAvailableResponseType(processingType == TDResponseType.Bandpass
                ? new List<TDResponseType> { TDResponseType.Bandpass, TDResponseType.BPPhasor} : new List<TDResponseType> { TDResponseType.Lowpass, TDResponseType.LPStep });
            foreach (var ti in TracesView.Traces)
            {
                ti.TimeDomainTraceSetup.ResponseType = processingType == TDResponseType.Bandpass ? ti.TimeDomainTraceSetup.BPResponseType : ti.TimeDomainTraceSetup.LPResponseType;

            }
            View.SetProcessingType(processingType);
            View.FireProcessingTypeChangedEvent();
        }

        private readonly bool _isTdOptionInstalled;

        #endregion

        /// <summary>
        /// The base class is disposed first, then the distance-aid subscriptions are removed.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            DisposeDTFAid();
        }

        /// <summary>
        /// The auto response and time list events are attached only with the time-domain option,
        /// matching the AutoOn registration. The line media events are attached per medium via
        /// LineMediaCollection, so they follow each medium even when LineType changes.
        /// </summary>
        public override void SubscribeAppEvents()
        {
            if (_isTdOptionInstalled)
            {
                App.AutoResponseTypeChangedEvent += AppAutoResponseTypeChangedEvent;
                App.TimeSweepListChangedEvent += AppTimeSweepListChangedEvent;                
            }

            App.DistSweepListChangedEvent += AppDistSweepListChangedEvent;
            App.DistStartChangedEvent += AppStartDistChangedEvent;
            App.DistStopChangedEvent += AppStopDistChangedEvent;
            App.TimeStartChangedEvent += AppStartTimeChangedEvent;
            App.TimeStopChangedEvent += AppStopTimeChangedEvent;
            App.WindowShapeChangedEvent += AppWindowShapeChangedEvent;
            LineMediaSetup.LineMediaTypeChangedEvent += LineMediaSetupLineMediaSetupTypeChangedEvent;
            LineMediaSetup.LineMediaCollection[LineType.Coaxial].LineLossChangedEvent += LineMediaLineLossChangedEvent;
            LineMediaSetup.LineMediaCollection[LineType.Coaxial].PropVelOrCutOffFreqChangedEvent += LineMediaPropVelOrCutOffFreqChangedEvent;
            LineMediaSetup.LineMediaCollection[LineType.Waveguide].LineLossChangedEvent += WaveguideLineLossChangedEvent;
            LineMediaSetup.LineMediaCollection[LineType.Waveguide].PropVelOrCutOffFreqChangedEvent += WaveguidePropVelOrCutOffFreqChangedEvent;
            SubscribeDTFAidEvents();
        }

        /// <summary>
        /// Mirrors SubscribeAppEvents for everything except the distance-aid events, which
        /// DisposeDTFAid removes.
        /// </summary>
        public override void UnSubscribeAppEvents()
        {
            if (_isTdOptionInstalled)
            {
                App.AutoResponseTypeChangedEvent -= AppAutoResponseTypeChangedEvent;
                App.TimeSweepListChangedEvent -= AppTimeSweepListChangedEvent;
            }

            App.DistSweepListChangedEvent -= AppDistSweepListChangedEvent;
            App.DistStartChangedEvent -= AppStartDistChangedEvent;
            App.DistStopChangedEvent -= AppStopDistChangedEvent;
            App.TimeStartChangedEvent -= AppStartTimeChangedEvent;
            App.TimeStopChangedEvent -= AppStopTimeChangedEvent;
            App.WindowShapeChangedEvent -= AppWindowShapeChangedEvent;
            LineMediaSetup.LineMediaTypeChangedEvent -= LineMediaSetupLineMediaSetupTypeChangedEvent;
            LineMediaSetup.LineMediaCollection[LineType.Coaxial].LineLossChangedEvent -= LineMediaLineLossChangedEvent;
            LineMediaSetup.LineMediaCollection[LineType.Coaxial].PropVelOrCutOffFreqChangedEvent -= LineMediaPropVelOrCutOffFreqChangedEvent;
            LineMediaSetup.LineMediaCollection[LineType.Waveguide].LineLossChangedEvent -= WaveguideLineLossChangedEvent;
            LineMediaSetup.LineMediaCollection[LineType.Waveguide].PropVelOrCutOffFreqChangedEvent -= WaveguidePropVelOrCutOffFreqChangedEvent;
        }

        /// <summary>
        /// Order matters. DistanceUnit is resolved first so DistTerminator and the loss terminators
        /// are correct before any distance or loss string is parsed. DMax and TMax are seeded into
        /// the aid before later steps read them. The model DMax is set before the distance limits
        /// are resolved. Messages stay off throughout, and the caller's message flag is restored at
        /// the end.
        /// </summary>
        public override void InitApp()
        {
            var tempOn = App.MessageIsOn;
            App.MessageIsOn = false;
            _initialization = true;
            //Init DistanceUnit
            ResolveViewChange(View.GetPropertyName(i => i.DistanceUnit), View);            

            // An empty DMax string falls back to the configurable maximum distance, which is then
            // parsed back into the aid.
            if (String.IsNullOrEmpty(View.DMax))
            {
                View.DMax = VnaConfigurable.MaxDistance.Format(DistTerminator);
            }
            _distTimeAid.DMax = View.DMax.MSKParse(DistTerminator);

            // An empty TMax string likewise falls back to the configurable maximum time in
            // seconds.
            if (String.IsNullOrEmpty(View.TMax))
            {
                View.TMax = VnaConfigurable.MaxTime.Format(_timeTerminator);
            }
            _distTimeAid.TMax = View.TMax.MSKParse(_timeTerminator);
            //Init DutLineType
            ResolveViewChange(View.GetPropertyName(i => i.DutLineType), View);

            //Init WindowType
            ResolveViewChange(View.GetPropertyName(i => i.WindowType), View);

            //Init CableLoss
            ResolveViewChange(View.GetPropertyName(i => i.CableLoss), View);

            //Init WaveguideLoss
            ResolveViewChange(View.GetPropertyName(i => i.WaveguideLoss), View);
            
            //Initialize Waveguide
            ResolveViewChange(View.GetPropertyName(i => i.CutoffFrequency), View);

            //Init PropVelocity
            ResolveViewChange(View.GetPropertyName(i => i.PropVelocity), View);

            // The model gets the configured maximum before the stop and start distances are
            // resolved against it.
            App.DMax =_maxDistance;

            //Init StopDist
            ResolveViewChange(View.GetPropertyName(i => i.StopDistance), View);

            //Init StartDist
            ResolveViewChange(View.GetPropertyName(i => i.StartDistance), View);

            //Init StopTime
            ResolveViewChange(View.GetPropertyName(i => i.StopTime), View);

            //Init StartTime
            ResolveViewChange(View.GetPropertyName(i => i.StartTime), View);

            //Init DMax
            ResolveViewChange(View.GetPropertyName(i => i.DMax), View);

            //Init AutoOn
            ResolveViewChange(View.GetPropertyName(i => i.AutoOn), View);
            // Must run before NotifyUserAboutCable, because it captures the unknown cable name
            // before SetCableAsNone overwrites View.CableName.
            ProcessCableNameState();
            NotifyUserAboutCable();
            UpdateCableInfoBelowGraph();
            InitDTFAid();
            // The handler strategy follows the final cable index: 0 means custom, anything else
            // means predefined.
            _cableLossHandler = View.CableNameIndex == 0 ? _customCableLossHandler : _predefinedCableLossHandler;
            _initialization = false;
            App.MessageIsOn = tempOn;
        }

        /// <summary>
        /// Pushes the view's current distance and time limits into the trace labels for both
        /// domains, then refreshes the cable label.
        /// </summary>
        public override void UpdateDCwithApp()
        {
            UpdateDCStart(SweepDomainEnum.Distance, View.StartDistance.ToPresentationFormat());
            UpdateDCStop(SweepDomainEnum.Distance, View.StopDistance.ToPresentationFormat());
            UpdateDCStart(SweepDomainEnum.Time, View.StartTime.ToPresentationFormat());
            UpdateDCStop(SweepDomainEnum.Time, View.StopTime.ToPresentationFormat());
            UpdateCableInfoBelowGraph();
        }

        internal IDistance GetView()
        {
            return View;
        }

        internal ITimeDomainSetup GetApp()
        {
            return App;
        }

        /// <summary>
        /// Shows a dismiss-only message box for an incompatible or unknown cable name. The state is
        /// then reset to CableNameGood in every case, so a recalled setup warns only once.
        /// </summary>
        private void NotifyUserAboutCable()
        {
            var messageTitle = String.Empty;
            var messageContent = String.Empty;
            switch (View.CableNameState)
            {
                case CableInfoEnum.CableNameIncompatible:
                    messageTitle = "Setup File Contains Older Version of Cable List";
                    messageContent = "The last recalled setup file was saved with an older version of the firmware that " +
                                                    "had an incompatible cable name format.\n\n" +
                                                    "The current cable entry has been set to NONE.\n\n" +
                                                    "Choose appropriate cable from Cable List before making DTF measurements.";
                    break;
                case CableInfoEnum.CableNameNotFound:
                    messageTitle = "Cable Name Not Found in Cable List";
                    messageContent = "The last recalled setup file contains a cable name (" + _unknownCableName + ") that cannot be found in the current Cable List.\n\n" +
                                                    "The current cable entry has been set to NONE.\n\n" +
                                                    "Choose appropriate cable from Cable List before making DTF measurements.";
                    _unknownCableName = String.Empty;
                    break;
                case CableInfoEnum.CableNameGood:
                    break;
                case CableInfoEnum.CableNameNotVerified:
                    break;
            }

            if (messageTitle != String.Empty)
                MessageCenter.Instance.ShowMessageBox(messageTitle, messageContent, 15,
                                                      new List<string> {"Dismiss"});

            View.CableNameState = CableInfoEnum.CableNameGood;
        }

        /// <summary>
        /// An unknown name is saved for the message and the cable is reset to none. An incompatible
        /// name is reset without saving anything. The Good and NotVerified states change nothing.
        /// </summary>
        private void ProcessCableNameState()
        {
            if (View.CableNameState == CableInfoEnum.CableNameNotFound)
            {
                _unknownCableName = View.CableName;
                SetCableAsNone();
                return;
            }
            if (View.CableNameState == CableInfoEnum.CableNameIncompatible)
            {
                SetCableAsNone();
            }
        }

        /// <summary>
        /// Selects list entry 0 and restores the cable loss and propagation velocity view strings
        /// to their parameter defaults.
        /// </summary>
        private void SetCableAsNone()
        {
            View.SetCableIndex(0);
            View.CableName = CableList.Instance.GetNameFromIndex(0);
            View.CableLoss = ParameterFactory.GetParameters().GetDouble("CableLoss").ToDefaultString();
            View.PropVelocity = ParameterFactory.GetParameters().GetDouble("PropVelocity").ToDefaultString();
        }

        /// <summary>
        /// Shows the new cutoff frequency. A change outside unit conversion drops the waveguide
        /// list selection, since the value no longer matches a list entry. The limits are
        /// recomputed because cutoff frequency feeds the waveguide calculation.
        /// </summary>
        private void WaveguidePropVelOrCutOffFreqChangedEvent(object sender, ZENDARO.Common.Events.OneParamEventArg<double> e)
        {
            View.CutoffFrequency = ((decimal)e.Arg1).Format(_cutoffFrequencyTerminator);
            if (!_inUnitConversion) View.ClearWaveguideNameIndex();

            UpdateDMax(_frequencyApp.Start, _frequencyApp.Stop, _frequencyApp.NumPoints, LineMediaSetup.LineMediaCollection[LineType.Coaxial].PropVelOrCutOffFreq, LineMediaSetup.LineMediaCollection[LineType.Waveguide].PropVelOrCutOffFreq, LineMediaSetup.LineType == LineType.Waveguide);
            UpdateCableInfoBelowGraph();
        }

        /// <summary>
        /// Shows the new waveguide loss and, outside unit conversion, drops the waveguide list
        /// selection. Loss does not affect the limits, so they are not recomputed.
        /// </summary>
        private void WaveguideLineLossChangedEvent(object sender, ZENDARO.Common.Events.OneParamEventArg<double> e)
        {
            View.WaveguideLoss = ((decimal)e.Arg1).Format(_waveguideLossTerminator);
            if (!_inUnitConversion) View.ClearWaveguideNameIndex();

            UpdateCableInfoBelowGraph();
        }

        /// <summary>
        /// The view string is left alone during unit conversion, but the limits are still
        /// recomputed from the model's value.
        /// </summary>
        private void LineMediaPropVelOrCutOffFreqChangedEvent(object sender, ZENDARO.Common.Events.OneParamEventArg<double> e)
        {
            if (!_inUnitConversion)
                View.PropVelocity = ((decimal)e.Arg1).Format(_propVelocityTerminator);
            
            UpdateDMax(_frequencyApp.Start, _frequencyApp.Stop, _frequencyApp.NumPoints, LineMediaSetup.LineMediaCollection[LineType.Coaxial].PropVelOrCutOffFreq, LineMediaSetup.LineMediaCollection[LineType.Waveguide].PropVelOrCutOffFreq, LineMediaSetup.LineType == LineType.Waveguide);
            UpdateCableInfoBelowGraph();
        }

        /// <summary>
        /// Switching between coaxial and waveguide changes which calculation the aid uses, so the
        /// limits and the label are refreshed.
        /// </summary>
        private void LineMediaSetupLineMediaSetupTypeChangedEvent(object sender, ZENDARO.Common.Events.OneParamEventArg<LineType> e)
        {
            UpdateDMax(_frequencyApp.Start, _frequencyApp.Stop, _frequencyApp.NumPoints, LineMediaSetup.LineMediaCollection[LineType.Coaxial].PropVelOrCutOffFreq, LineMediaSetup.LineMediaCollection[LineType.Waveguide].PropVelOrCutOffFreq, LineMediaSetup.LineType == LineType.Waveguide);
            UpdateCableInfoBelowGraph();
        }

        /// <summary>
        /// Raised by the coaxial medium and also called by the unit replay. The same value is
        /// formatted into both the cable and the waveguide loss strings.
        /// </summary>
        private void LineMediaLineLossChangedEvent(object sender, ZENDARO.Common.Events.OneParamEventArg<double> e)
        {
            View.CableLoss = ((decimal)e.Arg1).Format(_cableLossTerminator);
            View.WaveguideLoss = ((decimal)e.Arg1).Format(_waveguideLossTerminator);
            UpdateCableInfoBelowGraph();
        }

        /// <summary>
        /// The view enum is cast from the model's window shape, and the limits are recomputed
        /// because they depend on the window.
        /// </summary>
        private void AppWindowShapeChangedEvent(object sender, ZENDARO.Common.Events.OneParamEventArg<TDWindowShapeEnum> e)
        {
            View.WindowType = (GuiEnum.TDWindowType)e.Arg1;
            UpdateDMax(_frequencyApp.Start, _frequencyApp.Stop, _frequencyApp.NumPoints, LineMediaSetup.LineMediaCollection[LineType.Coaxial].PropVelOrCutOffFreq, LineMediaSetup.LineMediaCollection[LineType.Waveguide].PropVelOrCutOffFreq, LineMediaSetup.LineType == LineType.Waveguide);
        }

        /// <summary>
        /// Each model limit event formats the value into the view and copies the view's
        /// presentation string into the matching domain label.
        /// </summary>
        private void AppStopDistChangedEvent(object sender, ZENDARO.Common.Events.OneParamEventArg<Double> e)
        {
            View.StopDistance = e.Arg1.Format(DistTerminator);            
            UpdateDCStop(SweepDomainEnum.Distance, View.StopDistance.ToPresentationFormat());
        }

        private void AppStartDistChangedEvent(object sender, ZENDARO.Common.Events.OneParamEventArg<Double> e)
        {
            View.StartDistance = e.Arg1.Format(DistTerminator);
            UpdateDCStart(SweepDomainEnum.Distance, View.StartDistance.ToPresentationFormat());
        }

        private void AppStopTimeChangedEvent(object sender, ZENDARO.Common.Events.OneParamEventArg<Double> e)
        {
            View.StopTime = e.Arg1.Format(_timeTerminator);
            UpdateDCStop(SweepDomainEnum.Time, View.StopTime.ToPresentationFormat());
        }

        private void AppStartTimeChangedEvent(object sender, ZENDARO.Common.Events.OneParamEventArg<Double> e)
        {
            View.StartTime = e.Arg1.Format(_timeTerminator);
            UpdateDCStart(SweepDomainEnum.Time, View.StartTime.ToPresentationFormat());
        }

        /// <summary>
        /// Stores the label for the domain and redraws the trace labels immediately.
        /// </summary>
        private void UpdateDCStart(SweepDomainEnum domain, String start)
        {
            TraceLabelManager.StartLabels[domain] = start;
            TraceLabelManager.UpdateTraceLabels();
        }

        private void UpdateDCStop(SweepDomainEnum domain, String stop)
        {
            TraceLabelManager.StopLabels[domain] = stop;
            TraceLabelManager.UpdateTraceLabels();
        }

        #region Twiddle
       
        /// <summary>
        /// The sender is the view property name. A step table is chosen for that property, the step
        /// for the current acceleration level is taken from the twiddler, and it is subtracted from
        /// the view value. PropVelocity ignores the table's step and moves by a fixed 0.1. A null
        /// sender still evaluates a step and then returns.
        /// </summary>
        protected override void OnTwiddleBackward(Object sender)
        {
            var oName = (String)sender;           
            switch (oName)
            {
                case "StartDistance":
                case "StopDistance":
                case "CableLoss":
                case "WaveguideLoss":
                    SetDefaultStepForTwiddle();
                    break;
                case "PropVelocity":
                    SetPropVelocityStepForTwiddle();
                    break;
                case "CutoffFrequency":
                    SetCutoffFrequencyStepForTwiddle();
                    break;
                case "StartTime":
                    var startTime = View.StartTime.MSKParse(TerminatorType.Second);
                    SetTimeDefaultStepForTwiddle(Math.Abs(startTime));
                    break;
                case "StopTime":
                    var stopTime = View.StopTime.MSKParse(TerminatorType.Second);
                    SetTimeDefaultStepForTwiddle(Math.Abs(stopTime));
                    break;
                default:
                    SetDefaultStepForTwiddle();
                    break;
            }
            var nextValue = Twiddler.TwiddleForWard()();
            if (oName == null) return;
            switch (oName)
            {                
                case "StartTime":
                    SetStartTimeToView(nextValue, false);
                    break;
                case "StopTime":
                    SetStopTimeToView(nextValue, false);
                    break;
                case "StartDistance":
                    SetStartDistanceToView(nextValue, false);
                    break;
                case "StopDistance":
                    SetStopDistanceToView(nextValue, false);
                    break;
                case "PropVelocity":
                    SetPropVelToView(0.1f, false);
                    break;
                case "CableLoss":
                    SetCableLossToView(nextValue, false);
                    break;
                case "WaveguideLoss":
                    SetWaveguideLossToView(nextValue, false);
                    break;
                case "CutoffFrequency":
                    SetCutoffFreqToView(nextValue, false);
                    break;
            }
        }

        /// <summary>
        /// The step table depends on the magnitude of the current time. At ≥1 µs, levels 2–20 give
        /// 1 µs. At ≥1 ns, e.g. 50 ns, level 15 gives 2 ns and level 65 gives 5 µs. At ≥1 ps,
        /// levels 2–5 give 1 ps. Level 1 or below lands in each band's final branch and gives 0.001
        /// s. Magnitudes under 1 ps always step by 1 ps.
        /// </summary>
        private void SetTimeDefaultStepForTwiddle(Double time)
        {
            Twiddler.AcceleratorProc = level =>
            {
                var step = time;
                if (step >= 1e-06)
                {
                    if (level > 1 && level <= 20)
                        step = 1e-06;
                    else if (level > 20 && level <= 30)
                        step = 2e-06;
                    else
                        step = 0.001;
                    return step;
                }
                if (step >= 1e-09)
                {
                    if (level > 1 && level <= 10)
                        step = 1e-09;
                    else if (level > 10 && level <= 20)
                        step = 2e-09;
                    else if (level > 20 && level <= 30)
                        step = 1e-08;
                    else if (level > 30 && level <= 59)
                        step = 1e-06;
                    else if (level > 59 && level <= 70)
                        step = 5e-06;
                    else
                        step = 0.001;
                    return step;
                }
                if (step >= 1e-12)
                {
                    if (level > 1 && level <= 5)
                        step = 1e-12;
                    else if (level > 5 && level <= 10)
                        step = 2e-12;
                    else if (level > 10 && level <= 20)
                        step = 5e-12;
                    else if (level > 20 && level <= 30)
                        step = 1e-09;
                    else if (level > 30 && level <= 50)
                        step = 5e-09;
                    else if (level > 50 && level <= 60)
                        step = 1e-06;
                    else
                    {
                        step = 0.001;
                    }
                    return step;
                }
                return 1e-12;
            };            
        }
        /// <summary>
        /// Mirror of OnTwiddleBackward that adds the step instead of subtracting it.
        /// </summary>
        protected override void OnTwiddleForWard(Object sender)
        {
            var oName = (String)sender;            
            switch (oName)
            {
                case "StartDistance":
                case "StopDistance":
                case "CableLoss":
                case "WaveguideLoss":
                    SetDefaultStepForTwiddle();
                    break;
                case "PropVelocity":
                    SetPropVelocityStepForTwiddle();
                    break;
                case "CutoffFrequency":
                    SetCutoffFrequencyStepForTwiddle();
                    break;
                case "StartTime":
                    var startTime = View.StartTime.MSKParse(TerminatorType.Second);
                    SetTimeDefaultStepForTwiddle(Math.Abs(startTime));
                    break;
                case "StopTime":
                    var stopTime = View.StopTime.MSKParse(TerminatorType.Second);
                    SetTimeDefaultStepForTwiddle(Math.Abs(stopTime));
                    break;
                default:
                    SetDefaultStepForTwiddle();
                    break;
            }
            var nextValue = Twiddler.TwiddleForWard()();
            if (oName == null) return;
            switch (oName)
            {                
                case "StartTime":
                    SetStartTimeToView(nextValue, true);
                    break;
                case "StopTime":
                    SetStopTimeToView(nextValue, true);
                    break;
                case "StartDistance":
                    SetStartDistanceToView(nextValue, true);
                    break;
                case "StopDistance":
                    SetStopDistanceToView(nextValue, true);
                    break;
                case "PropVelocity":
                    SetPropVelToView(0.1f, true);
                    break;
                case "CableLoss":
                    SetCableLossToView(nextValue, true);
                    break;
                case "WaveguideLoss":
                    SetWaveguideLossToView(nextValue, true);
                    break;
                case "CutoffFrequency":
                    SetCutoffFreqToView(nextValue, true);
                    break;
            }
        }

        /// <summary>
        /// Parses the view's start time in seconds, moves it by the step in the requested
        /// direction, and writes the formatted value back to the view. It does nothing during unit
        /// conversion.
        /// </summary>
        private void SetStartTimeToView(double nextValue, bool isIncrease)
        {
            if (_inUnitConversion) return;
            var oldValue = View.StartTime.MSKParse(TerminatorType.Second);
            if (isIncrease)
                oldValue += nextValue;
            else
                oldValue -= nextValue;
            View.StartTime = oldValue.Format(TerminatorType.Second);
        }

        /// <summary>
        /// Same as the start-time setter, applied to the stop time.
        /// </summary>
        private void SetStopTimeToView(double nextValue, bool isIncrease)
        {
            if (_inUnitConversion) return;
            var oldValue = View.StopTime.MSKParse(TerminatorType.Second);
            if (isIncrease)
                oldValue += nextValue;
            else
                oldValue -= nextValue;
            View.StopTime = oldValue.Format(TerminatorType.Second);
        }

        /// <summary>
        /// Works in the current distance unit, so the step is in meters or feet depending on
        /// DistTerminator.
        /// </summary>
        private void SetStopDistanceToView(double nextValue, bool isIncrease)
        {
            if (_inUnitConversion) return;
            var oldValue = View.StopDistance.MSKParse(DistTerminator);
            if (isIncrease)
                oldValue += nextValue;
            else
                oldValue -= nextValue;
            View.StopDistance = oldValue.Format(DistTerminator);
        }

        /// <summary>
        /// Same as the stop-distance setter, applied to the start distance.
        /// </summary>
        private void SetStartDistanceToView(double nextValue, bool isIncrease)
        {
            if (_inUnitConversion) return;
            var oldValue = View.StartDistance.MSKParse(DistTerminator);
            if (isIncrease)
                oldValue += nextValue;
            else
                oldValue -= nextValue;
            View.StartDistance = oldValue.Format(DistTerminator);
        }

        /// <summary>
        /// Unlike the other setters it does not check _inUnitConversion; the result is formatted
        /// with the propagation-velocity terminator.
        /// </summary>
        private void SetPropVelToView(double nextValue, bool isIncrease)
        {
            var oldValue = View.PropVelocity.MSKParse(_propVelocityTerminator);
            if (isIncrease)
                oldValue += nextValue;
            else
                oldValue -= nextValue;
            View.PropVelocity = oldValue.Format(_propVelocityTerminator);
        }
       
        /// <summary>
        /// Works in the current loss-per-length unit, so the step's meaning follows the distance
        /// unit.
        /// </summary>
        private void SetCableLossToView(double nextValue, bool isIncrease)
        {
            if (_inUnitConversion) return;
            var oldValue = View.CableLoss.MSKParse(_cableLossTerminator);
            if (isIncrease)
                oldValue += nextValue;
            else
                oldValue -= nextValue;
            View.CableLoss = oldValue.Format(_cableLossTerminator);
        }

        /// <summary>
        /// Same as the cable-loss setter, using the waveguide loss terminator.
        /// </summary>
        private void SetWaveguideLossToView(double nextValue, bool isIncrease)
        {
            if (_inUnitConversion) return;
            var oldValue = View.WaveguideLoss.MSKParse(_waveguideLossTerminator);
            if (isIncrease)
                oldValue += nextValue;
            else
                oldValue -= nextValue;
            View.WaveguideLoss = oldValue.Format(_waveguideLossTerminator);
        }

        /// <summary>
        /// Steps the cutoff frequency using the step table from SetCutoffFrequencyStepForTwiddle.
        /// </summary>
        private void SetCutoffFreqToView(double nextValue, bool isIncrease)
        {
            if (_inUnitConversion) return;
            var oldValue = View.CutoffFrequency.MSKParse(_cutoffFrequencyTerminator);
            if (isIncrease)
                oldValue += nextValue;
            else
                oldValue -= nextValue;
            View.CutoffFrequency = oldValue.Format(_cutoffFrequencyTerminator);
        }

        /// <summary>
        /// Levels 2–20 give 0.1, 21–40 give 0.2, 41–50 give 0.5, 51–60 give 0.7 and 61–100 give
        /// 0.9. Level 1 or below, or above 100, gives 1e06; for example, level 45 steps by 0.5.
        /// </summary>
        private void SetDefaultStepForTwiddle()
        {
            Twiddler.AcceleratorProc = level =>
            {
                return level > 1 && level <= 10 ? 0.1 : level > 10 && level <= 20 ? 0.1 : level > 20 && level <= 30 ? 0.2 : level > 30 && level <= 40 ? 0.2 : level > 40 && level <= 50 ? 0.5 : level > 50 && level <= 60 ? 0.7 : level > 60 && level <= 100 ? 0.9 : 1e06;
            };
        }

        /// <summary>
        /// Same level bands as the default table, but with smaller steps from level 41 up (0.3,
        /// 0.4, 0.5). Outside levels 2–100 the step is 1e06.
        /// </summary>
        private void SetPropVelocityStepForTwiddle()
        {
            Twiddler.AcceleratorProc = level =>
            {
                return level > 1 && level <= 10 ? 0.1 : level > 10 && level <= 20 ? 0.1 : level > 20 && level <= 30 ? 0.2 : level > 30 && level <= 40 ? 0.2 : level > 40 && level <= 50 ? 0.3 : level > 50 && level <= 60 ? 0.4 : level > 60 && level <= 100 ? 0.5 : 1e06;
            };
        }

        /// <summary>
        /// The steps grow with the level: 1000 for levels 2–10, 10000 up to 40, 100000 up to 50,
        /// 1e06 up to 60 and 1e07 up to 100. Any other level gives 1e06.
        /// </summary>
        private void SetCutoffFrequencyStepForTwiddle()
        {
            Twiddler.AcceleratorProc = level =>
            {
                return level > 1 && level <= 10 ? 1000 : level > 10 && level <= 20 ? 10000 : level > 20 && level <= 30 ? 10000 : level > 30 && level <= 40 ? 10000 : level > 40 && level <= 50 ? 100000 : level > 50 && level <= 60 ? 1e06 : level > 60 && level <= 100 ? 1e07 : 1e06;
            };
        }

        #endregion

        #region Trace Management
        /// <summary>
        /// Traces used to count displayed distance-domain traces and to switch response types.
        /// </summary>
        internal VnaGui.View.ITraceCollection TracesView { get; set; }
       
        #endregion

        /// <summary>
        /// Reads the model's current automatic type rather than the event argument.
        /// </summary>
        private void AppAutoResponseTypeChangedEvent(object sender, ZENDARO.Common.Events.OneParamEventArg<TDResponseType> e)
        {
            UpdateProcessingType(App.AutoResponseType);
        }

        /// <summary>
        /// Hands the model's distance list to the view and then fires the view's change event.
        /// </summary>
        private void AppDistSweepListChangedEvent(object sender, EventArgs e)
        {
            View.SetDistanceList(App.DistanceList);
            View.FireDistanceListChangeEvent();
        }

        /// <summary>
        /// Registered only with the time-domain option installed. Passes the model's time list to
        /// the view and then fires the view's change event.
        /// </summary>
        private void AppTimeSweepListChangedEvent(object sender, EventArgs e)
        {
            View.SetTimeList(App.TimeList);
            View.FireTimeListChangedEvent();
        }

    }
}
