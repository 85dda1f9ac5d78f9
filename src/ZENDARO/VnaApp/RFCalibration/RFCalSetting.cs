/*
 * Holds the calibration choices a user edits before calibrating: method, line type, cal type,
 * response type, scalar flag, port selection and flex cal. While InCalState is true, each guarded
 * setter refuses the change, logs ChangeNotAllowed and re-fires its event with the current value;
 * otherwise the event fires only on a real change. InCalState and InRecallState are copied from
 * the events of the assigned StateController, and FlexCal reads that controller directly, so it
 * must be assigned first. Setting CalType derives the private sub type, and setting PortSelection
 * rebuilds the X/Y ports and the port-used flags. Nothing reaches the cal creator until
 * CommitSettingChanges pushes the current values.
 */
using System;
using ZENDARO.Common.Events;
using ZENDARO.Common.Extensions;
using ZENDARO.VnaApp.Exceptions;
using ZENDARO.Common.MessageCenters;
using static ZENDARO.Core.MTEnum;
using ZENDARO.VnaApp.CalKits;
using ZENDARO.VnaApp.RFCalibration.Factory;
using ZENDARO.VnaApp.RFCalibration.StateController;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.Common;

namespace ZENDARO.VnaApp.RFCalibration
{
    /// <summary>
    /// Cal setting repository
    /// </summary>
    internal class RFCalSetting : IRFCalSetting
    {
        /// <summary>
        /// Updated from the state controller's CalStateChangedEvent; while true, the guarded
        /// setters below reject changes.
        /// </summary>
        public bool InCalState;
        /// <summary>
        /// Updated from the state controller's RecallStateChangedEvent.
        /// </summary>
        public bool InRecallState;
        private CalMethod _calMethod = CalMethod.SOLT;
        private LineType _lineType = LineType.Coaxial;
        private CalType _calType = CalType.FullOnePort;
        /// <summary>
        /// Starts consistent with _calType, because FullOnePort maps to Reflection in
        /// DetermineSubCalType; the CalType setter keeps the two in step after that.
        /// </summary>
        private CalConst.CalTypeSubEnum _subCalType = CalConst.CalTypeSubEnum.Reflection;
        /// <summary>
        /// Holds the enum's default value until PortSelection is set; the constructor assigns X and
        /// Y directly, so AssignCorrespondingXYPorts has not run at that point.
        /// </summary>
        private PortNumberEnum _portSelection;
        private bool _flexCal;
        private PortNumberEnum _portX;
        private PortNumberEnum _portY;
        private readonly ICalModuleCreator _calCreator;
        private ICalStateController _stateController;
        /// <summary>
        /// Upper bound passed to Helper.IsPortValid and used to size the port-used map.
        /// </summary>
        private readonly int _maxNumPorts;
        private CalMeasurementType _responseType;
        private bool _isScalar;
        private bool _isThruUpdate;

        public event EventHandler CalMethodEvent;
        public event EventHandler CalTypeEvent;
        public event EventHandler LineTypeEvent;
        public event EventHandler CalPortSelectionEvent;
        public event EventHandler FlexCalEvent;
        public event EventHandler ResponseTypeEvent;
        public event EventHandler IsScalarChangedEvent;

        public RFCalSetting(int maxNumPorts, ICalModuleCreator calCreator)
        {
            _maxNumPorts = maxNumPorts;
            _calCreator = calCreator;
            // The port count is cast to PortNumberEnum to size the map, which must exist before
            // PortX and PortY are assigned because their setters write flags into it.
            IsPortUsedInCal = new CalPortUsed((PortNumberEnum) _maxNumPorts);
            // Gives the same pair as the Port1 case of AssignCorrespondingXYPorts; each assignment
            // also flags its port as used, and PortX throws if Port1 is not valid for
            // _maxNumPorts.
            PortX = PortNumberEnum.Port1;
            PortY = PortNumberEnum.Port5;    // 1002
        }

        internal ICalStateController StateController
        {
            get { return _stateController; }
            // Moves both state subscriptions from the old controller to the new one, so the two
            // flags follow only the current controller; the new value is subscribed without a null
            // check.
            set
            {
                //remove old state controller
                if (_stateController != null)
                {
                    _stateController.CalStateChangedEvent -= StateControllerCalStateChangedEvent;
                    _stateController.RecallStateChangedEvent -= StateControllerRecallStateChangedEvent;
                }
                //set current state controller
                _stateController = value;
                _stateController.CalStateChangedEvent += StateControllerCalStateChangedEvent;
                _stateController.RecallStateChangedEvent += StateControllerRecallStateChangedEvent;
            }
        }

        private void StateControllerRecallStateChangedEvent(object sender, EventArgs e)
        {
            // The args are cast to OneParamEventArg<bool>, so any other argument type throws
            // InvalidCastException here.
            InRecallState = ((OneParamEventArg<bool>)e).Arg1;
        }

        private void StateControllerCalStateChangedEvent(object sender, EventArgs e)
        {
            InCalState = ((OneParamEventArg<bool>)e).Arg1;
        }

        public CalMethod CalMethod
        {
            get { return _calMethod; }
            set
            {
                // During calibration the value stays unchanged, but the event still fires with the
                // old value, so bound listeners can revert their display.
                if (InCalState)
                {
                    MessageCenter.Instance.LogMessage(SourceEnum.MT, ParamEnum.CalMethod, MessageEnum.ChangeNotAllowed);
                    CalMethodEvent.Fire(this, _calMethod);
                    return;
                }
                if (value != _calMethod)
                {
                    _calMethod = value;
                    CalMethodEvent.Fire(this, _calMethod);
                }
            }
        }
        

        /// <summary>
        /// Together with CalMethod, this selects the collection returned by PortParams and is sent
        /// on commit.
        /// </summary>
        public LineType LineType
        {
            get { return _lineType; }
            set
            {
                if (InCalState)
                {
                    MessageCenter.Instance.LogMessage(SourceEnum.MT, ParamEnum.LineType, MessageEnum.ChangeNotAllowed);
                    LineTypeEvent.Fire(this, _lineType);
                    return;
                }
                if (value != _lineType)
                {
                    _lineType = value;
                    LineTypeEvent.Fire(this, _lineType);
                }
            }
        }

        public CalType CalType
        {
            get { return _calType; }
            set
            {
                if (InCalState)
                {
                    MessageCenter.Instance.LogMessage(SourceEnum.MT, ParamEnum.CalType, MessageEnum.ChangeNotAllowed);
                    CalTypeEvent.Fire(this, _calType);
                    return;
                }
                if (value != _calType)
                {
                    _calType = value;
                    // The sub type is derived before the event fires; for example, TFRBothPaths
                    // gives Transmission and FullTwoPort gives FullMultiPorts.
                    SubCalType = DetermineSubCalType(_calType);
                    CalTypeEvent.Fire(this, _calType);
                }
            }
        }
        
        public CalMeasurementType ResponseType
        {
            get { return _responseType; }
            set
            {
                if (InCalState)
                {
                    MessageCenter.Instance.LogMessage(SourceEnum.MT, ParamEnum.ReflectionType, MessageEnum.ChangeNotAllowed);
                    ResponseTypeEvent.Fire(this, _responseType);
                    return;
                }
                if (_responseType != value)
                {
                    _responseType = value;
                    ResponseTypeEvent.Fire(this, _responseType);
                }
            }
        }
        /// <summary>
        /// Sent to the cal creator on commit as the scalar flag; it is guarded the same way as the
        /// other settings.
        /// </summary>
        public bool IsScalar
        {
            get { return _isScalar; }
            set
            {
                if (InCalState)
                {
                    MessageCenter.Instance.LogMessage(SourceEnum.MT, ParamEnum.CalType, MessageEnum.ChangeNotAllowed);
                    IsScalarChangedEvent.Fire(this, _responseType);
                    return;
                }
                if (_isScalar != value)
                {
                    _isScalar = value;
                    IsScalarChangedEvent.Fire(this, _responseType);
                }
            }
        }

        public bool IsThruUpdate
        {
            get { return _isThruUpdate; }
            // Not guarded by InCalState and raises no event; its only effect is the value read by
            // UpdateCurrentCal.
            set { if (_isThruUpdate != value) { _isThruUpdate = value; } }
        }

        /// <summary>
        /// Written only by the CalType setter and read only when a commit builds the current cal.
        /// </summary>
        private CalConst.CalTypeSubEnum SubCalType
        {
            get { return _subCalType; }
            set
            {
                if (_subCalType == value)
                    return;
                _subCalType = value;
            }
        }

        public PortNumberEnum PortSelection
        {
            get { return _portSelection; }
            set
            {
                // The guard runs before the equality check, so even an unchanged value is logged
                // and re-fired during calibration.
                if (InCalState)
                {
                    MessageCenter.Instance.LogMessage(SourceEnum.MT, ParamEnum.PortSelection, MessageEnum.ChangeNotAllowed);
                    CalPortSelectionEvent.Fire(this, _portSelection);
                    return;
                }
                if (value != _portSelection)
                {
                    _portSelection = value;
                    // X and Y are reassigned before the event fires, so handlers read the new
                    // pair. For a port other than Port1, Port2 or Port12 the call throws after
                    // _portSelection has already been stored, and no event fires.
                    AssignCorrespondingXYPorts(_portSelection);
                    CalPortSelectionEvent.Fire(this, _portSelection);
                }
            }
        }

        public ICalPortCollection PortParams
        {
            // Looked up on every read from the current CalMethod and LineType, so changing either
            // one yields a different collection.
            get { return _calCreator.GetCalPortCollection(CalMethod, LineType); }
        }

        public IThruRecipModel ThruRecipParams
        {
            get { return PortParams.UserThru; }
        }

        private void AssignCorrespondingXYPorts(PortNumberEnum port)
        {
            ((CalPortUsed)IsPortUsedInCal).SetAllValues(false);
            switch (port)
            {
                case PortNumberEnum.Port1:            //1002
                    PortX = PortNumberEnum.Port1;
                    PortY = PortNumberEnum.Port5;
                    break;
                case PortNumberEnum.Port2:
                    PortX = PortNumberEnum.Port2;
                    PortY = PortNumberEnum.Port5;     //1002
                    break;
                case PortNumberEnum.Port12:
                    PortX = PortNumberEnum.Port1;
                    PortY = PortNumberEnum.Port2;
                    break;
                default:
                    throw new VNAArgumentException(ExceptionEnum.NotAvailable, "Selected port not available", "Not Available");
            }
        }

        // default, must call PortSelection to set
        internal PortNumberEnum PortX
        {
            get { return _portX; }
            set
            {
                // A valid port is stored and flagged in IsPortUsedInCal; an invalid one throws and
                // leaves both unchanged.
                if (Helper.IsPortValid(value, _maxNumPorts))
                {
                    _portX = value;
                    IsPortUsedInCal[value] = true;
                }
                else
                    throw new VNAArgumentException(ExceptionEnum.NotAvailable, "Selected port not available", "Not Available");
            }
        }

        internal PortNumberEnum PortY
        {
            get { return _portY; }
            set
            {
                // An invalid port is ignored without an exception, leaving _portY and the flags
                // unchanged.
                if (Helper.IsPortValid(value, _maxNumPorts))
                {
                    _portY = value;
                    IsPortUsedInCal[value] = true;
                }
            }
        }

        /// <summary>
        /// Flags are set one at a time by PortX and PortY and cleared together by
        /// AssignCorrespondingXYPorts, which casts this to CalPortUsed.
        /// </summary>
        public ICalPortUsed IsPortUsedInCal { get; private set; }

        public bool FlexCal
        {
            get { return _flexCal; }
            set
            {
                // The no-change return comes before the guard, so an unchanged write during
                // calibration is neither logged nor re-fired.
                if (value == _flexCal)
                    return;
                // Also blocked while the controller's current state is CalOnState;
                // _stateController is dereferenced here, so it must be assigned before FlexCal
                // changes.
                if (InCalState || _stateController.CurrentStateName == CalStateEnum.CalOnState)
                {
                    MessageCenter.Instance.LogMessage(SourceEnum.MT, ParamEnum.IsFlexCal, MessageEnum.ChangeNotAllowed);
                    FlexCalEvent.Fire(this, _flexCal);
                    return;
                }
                _flexCal = value;
                FlexCalEvent.Fire(this, _flexCal);
            }
        }

        public bool IsInstalCal { get; set; }

        /// <summary>
        /// Provides a way to push the data to the cal repository;
        /// </summary>
        public void CommitSettingChanges()
        {
            // The only path by which these settings reach the cal creator; the setters on their
            // own change nothing there.
            UpdateCurrentCal();
        }

        // two types of cal error terms
        // CalMethod: Method, Interpolated, or OnePort
        // LineType: insert, coax
        private void UpdateCurrentCal()
        {
            // The port sent is derived from the cal type rather than taken from PortSelection
            // directly.
            _calCreator.SetCurrentCal(CalMethod, LineType, DetermineCalPort(PortSelection),
                                      SubCalType, ResponseType, IsScalar, IsThruUpdate);
        }

        private CalConst.CalTypeSubEnum DetermineSubCalType(CalType calType)
        {
            switch (calType)
            {
                case CalType.FullOnePort:
                case CalType.ReflectionBothPort:
                case CalType.OnePortScalar:
                case CalType.ECAL:
                    return CalConst.CalTypeSubEnum.Reflection;

                case CalType.TFRReversePath:
                case CalType.TFRForwardPath:
                case CalType.TFRBothPaths:
                    return CalConst.CalTypeSubEnum.Transmission;

                case CalType.OnePathTwoPortForward:
                case CalType.FullTwoPort:
                case CalType.OnePathTwoPortReverse:
                    return CalConst.CalTypeSubEnum.FullMultiPorts;

                case CalType.ResponseOnePort:
                case CalType.ResponseBothPort:
                    return CalConst.CalTypeSubEnum.Response;
            }
            // Any CalType not listed above falls back to Reflection.
            return CalConst.CalTypeSubEnum.Reflection;    // for xCeiver missed case, silently
        }

        private PortNumberEnum DetermineCalPort(PortNumberEnum portSelection)
        {
            // The cal type overrides the selection: forward-path types force Port1, reverse-path
            // types force Port2 and FullTwoPort forces Port12. For example, FullOnePort with
            // PortSelection Port2 commits Port2.
            switch (_calType)
            {
                case CalType.OnePathTwoPortForward:
                case CalType.TFRForwardPath:

                    return PortNumberEnum.Port1;
                case CalType.OnePathTwoPortReverse:
                case CalType.TFRReversePath:
                    return PortNumberEnum.Port2;
                case CalType.FullTwoPort:
                    return PortNumberEnum.Port12;
                default:
                    return portSelection;
            }
        }

        public void InformRefImpedanceChange(double refImpedance)
        {
        }
    }
}
