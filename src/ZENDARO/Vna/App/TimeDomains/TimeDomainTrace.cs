/*
 * Applies a time-domain transform to one trace's complex data, using the wrapper as the engine
 * that does the transform. The display unit, trip path and response type properties fire
 * ActionNeededEvent and their own change events when they change. Turning the transform on also
 * registers a re-measure action with the sweep validators. PerformProcessing runs the base step
 * first. It then rebuilds the cached parameter structs when UpdateSetup is set, sends them to the
 * wrapper, and copies the shared trace list into pinned buffers for ProcessTDData. The results are
 * written back into that same list. SweepContext and GetMessageShowStatus must be assigned before
 * toggling or processing.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using ZENDARO.Common.Events;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Core.PostProcessings;
using ZENDARO.Vna.App.Components.TimeDomains;
using ZENDARO.Vna.Extensions;
using ZENDARO.VnaApp;
using ZENDARO.VnaApp.Actions;
using ZENDARO.VnaApp.CMath;
using static ZENDARO.VnaApp.IntMTConstants;
using ZENDARO.VnaApp.PostProcessings;
using ZENDARO.VnaApp.Sweeps;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaHam.ManagedDspTypes;
using FloatComplex = ZENDARO.VnaApp.CMath.FloatComplex;
using DspConst = ZENDARO.VnaHam.ManagedDspTypes.DspConst;
using ZENDARO.Common.Validations;

namespace ZENDARO.Vna.App.TimeDomains
{
    internal class TimeDomainTrace : PostProcessingControl, ITimeDomainTraceSetup, INotifyAction
    {
        /// <summary>
        /// Two floats, Real then Imag. Arrays of this struct are pinned and passed as raw pointers
        /// in PerformTDProcessing, so the field order is the memory layout seen at those pointers.
        /// </summary>
        internal struct Complex
        {
            internal float Real;
            internal float Imag;
        }
        /// <summary>
        /// Serves as both input and output: PerformTDProcessing reads every element and then
        /// overwrites it in place with the transformed value.
        /// </summary>
        private readonly IList<FloatComplex> _traceInOutData;

        private readonly Action<bool> _setTraceProcessingBlockDelegate;
        private readonly TimeDomainWrapper _tdWrapper;

        /// <summary>
        /// Cached parameter structs filled by the Update methods and handed to tdCalcSetup. They
        /// keep their last values between sweeps when UpdateSetup is false.
        /// </summary>
        private DspConst.TimeDomainParams _setup;
        private DspConst.TDLowpassParams _lowpassSetup;
        private DspConst.TDGateParams _gateSetup;
        /// <summary>
        /// Start at length 1 and are reallocated to the trace length on first use or whenever that
        /// length changes.
        /// </summary>
        private Complex[] _dataIn;
        private Complex[] _dataOut;

        private bool _isTimeDomainOn;
        private TDDisplayUnitEnum _displayType;
        private TDTripDefinitionEnum _tripPath = TDTripDefinitionEnum.RoundTrip;
        private TDResponseType _responseType;

        public bool IsTimeDomainOn
        {
            get { return _isTimeDomainOn; }
            set
            {
                // Returns early on an unchanged value, so no events fire and the validators are
                // not touched.
                if (value == _isTimeDomainOn) return;
                // The finally block fires both events even if the validator update or the IsOn
                // setter throws. By then _isTimeDomainOn already holds the new value.
                try
                {
                    _isTimeDomainOn = value;
                    UpdateSweepValidator(_isTimeDomainOn);
                    IsOn = value;
                }
                finally
                {
                    ActionNeededEvent.Fire(this, ActionFlag.ACTION_PERFORM_CONTROL_MEASUREMENT_AND_ACTIVE_FORMAT);
                    TimeDomainIsOnEvent.Fire(this, _isTimeDomainOn);
                }
            }
        }

        public TDDisplayUnitEnum DisplayType
        {
            get { return _displayType; }
            set
            {
                if (value == _displayType) return;
                _displayType = value;
                ActionNeededEvent.Fire(this, ActionFlag.ACTION_PERFORM_CONTROL_MEASUREMENT_AND_ACTIVE_FORMAT);
                DisplayTypeChangedEvent.Fire(this, _displayType);
            }
        }

        public TDTripDefinitionEnum TripPath
        {
            get { return _tripPath; }
            set
            {
                if (_tripPath == value) return;
                _tripPath = value;
                // A re-measure is requested only while processing is on, but the change event
                // fires either way.
                if (IsOn)
                {
                    ActionNeededEvent.Fire(this, ActionFlag.ACTION_PERFORM_CONTROL_MEASUREMENT_AND_ACTIVE_FORMAT);
                }
                TripPathChangedEvent.Fire(this, _tripPath);
            }
        }

        public bool ProcessSetupEverySweep { get; set; }
        public bool UpdateSetup { get; set; }
        public DspConst.TimeDomainParams TimeDomainSetup { get; set; }
        internal Dictionary<TDDisplayUnitEnum, IRangeSetup> RangeSetups { get; set; }

        /// <summary>
        /// Reads the range setup for the current display type, so a dictionary without an entry for
        /// that type throws KeyNotFoundException.
        /// </summary>
        public double Start { get { return RangeSetups[_displayType].Start; } }
        public double Stop { get { return RangeSetups[_displayType].Stop; } }
        public List<double> SweepList { get { return RangeSetups[_displayType].SweepList; } }

        public TDResponseType ResponseType
        {
            get { return _responseType; }
            set
            {
                // The event carries _responseType, which still holds the old value if
                // SetResponseType rejected the new one.
                if (value == _responseType) return;
                SetResponseType(value);
                ResponseTypeChangedEvent.Fire(this, _responseType);
            }
        }

        public bool AutoOn { get; set; }
        public TDResponseType AutoResponseType { get; set; }

        private void SetResponseType(TDResponseType value)
        {
            // With AutoOn, a value is accepted only if it is in the family of AutoResponseType.
            // For example, with AutoResponseType LPStep, only values passing IsLowpassProcessing
            // are taken. Any AutoResponseType other than LPStep or Bandpass rejects every value.
            if (AutoOn)
            {
                if (AutoResponseType == TDResponseType.LPStep && value.IsLowpassProcessing()
                    || AutoResponseType == TDResponseType.Bandpass && value.IsBandpassProcessing())
                {
                    _responseType = value;
                }
            }
            else
            {
                _responseType = value;
            }

            // Requests a re-measure while on even when the value was rejected above.
            if (IsOn)
            {
                ActionNeededEvent.Fire(this, ActionFlag.ACTION_PERFORM_CONTROL_MEASUREMENT_AND_ACTIVE_FORMAT);
            }
        }

        /// <summary>
        /// True if any of the three settings differs. Range setups and the Auto settings are not
        /// compared.
        /// </summary>
        public bool IsSetupDifferent(ITimeDomainTraceSetup targetSetup)
        {
            return DisplayType != targetSetup.DisplayType
                || ResponseType != targetSetup.ResponseType
                || TripPath != targetSetup.TripPath;
        }

        public event EventHandler<OneParamEventArg<bool>> TimeDomainIsOnEvent;
        public event EventHandler<OneParamEventArg<TDDisplayUnitEnum>> DisplayTypeChangedEvent;
        public event EventHandler<OneParamEventArg<TDTripDefinitionEnum>> TripPathChangedEvent;
        public event EventHandler<OneParamEventArg<TDResponseType>> ResponseTypeChangedEvent;
        public Func<bool> GetMessageShowStatus { get; set; }

        /// <summary>
        /// Adds or removes the re-measure flag on the start, stop and point-count validators. As a
        /// result, editing those sweep settings triggers a re-measure only while the transform is
        /// on.
        /// </summary>
        private void UpdateSweepValidator(bool isTimeDomainOn)
        {
            var startList = ((IValidationActions<ActionFlag>)SweepContext.SweepValidator.StartValidationSpec).ActionNeeded;
            var stopList = ((IValidationActions<ActionFlag>)SweepContext.SweepValidator.StopValidationSpec).ActionNeeded;
            var numPointsList = ((IValidationActions<ActionFlag>)SweepContext.NumPointsValidator.ValidationSpec).ActionNeeded;

            if (isTimeDomainOn)
            {
                AddAction(startList, ActionFlag.ACTION_PERFORM_CONTROL_MEASUREMENT_AND_ACTIVE_FORMAT);
                AddAction(stopList, ActionFlag.ACTION_PERFORM_CONTROL_MEASUREMENT_AND_ACTIVE_FORMAT);
                AddAction(numPointsList, ActionFlag.ACTION_PERFORM_CONTROL_MEASUREMENT_AND_ACTIVE_FORMAT);
            }
            else
            {
                RemoveAction(startList, ActionFlag.ACTION_PERFORM_CONTROL_MEASUREMENT_AND_ACTIVE_FORMAT);
                RemoveAction(stopList, ActionFlag.ACTION_PERFORM_CONTROL_MEASUREMENT_AND_ACTIVE_FORMAT);
                RemoveAction(numPointsList, ActionFlag.ACTION_PERFORM_CONTROL_MEASUREMENT_AND_ACTIVE_FORMAT);
            }
        }
        /// <summary>
        /// The Contains check keeps at most one copy of the flag in the list.
        /// </summary>
        private static void AddAction(List<ActionFlag> actionList, ActionFlag actionToAdd)
        {
            if (!actionList.Contains(actionToAdd))
            {
                actionList.Add(actionToAdd);
            }
        }
        /// <summary>
        /// List.Remove drops only the first match, which is enough because AddAction never adds a
        /// duplicate.
        /// </summary>
        private static void RemoveAction(List<ActionFlag> actionList, ActionFlag actionToRemove)
        {
            if (actionList.Contains(actionToRemove))
            {
                actionList.Remove(actionToRemove);
            }
        }

        internal ISweepContext SweepContext { get; set; }
        public event EventHandler ActionNeededEvent;

        internal TimeDomainTrace(IVnaPostProcessingParam postProcessingParam, IList<FloatComplex> traceInOutData, Action<bool> setTraceProcessingBlockDelegate, TimeDomainWrapper tdWrapper)
            : base(postProcessingParam, true)
        {
            _tdWrapper = tdWrapper;
            _traceInOutData = traceInOutData;
            _setTraceProcessingBlockDelegate = setTraceProcessingBlockDelegate;
            // Placeholder buffers of length 1, resized on the first PerformTDProcessing call.
            _dataIn = new Complex[1];
            _dataOut = new Complex[1];
        }

        public override bool IsOn
        {
            get
            {
                return base.IsOn;
            }
            set
            {
                // The processing-block delegate is told the new state before the base class
                // records it.
                _setTraceProcessingBlockDelegate.Invoke(value);
                base.IsOn = value;
            }
        }

        /// <summary>
        /// Each read returns a new delegate, and calling it aborts the wrapper's current
        /// processing.
        /// </summary>
        public Action AbortTDProcessing
        {
            get
            {
                return delegate
                {
                    _tdWrapper.AbortTDProcess();
                };
            }
        }

        public override void PerformProcessing()
        {
            base.PerformProcessing();
            PerformTDProcessing();
        }

        /// <summary>
        /// Copies the fields of tdSetup into the cached _setup and overrides three from traceSetup.
        /// LineMediaType is forced to 0 for Distance display. The trip path enum is cast to uint.
        /// PhasorImpulse is 1 only for BPPhasor, otherwise 0. PerformTDProcessing ignores the
        /// return value and relies on the cached field.
        /// </summary>
        public DspConst.TimeDomainParams UpdateTDSetup(DspConst.TimeDomainParams tdSetup, ITimeDomainTraceSetup traceSetup)
        {
            _setup.StartFreq = tdSetup.StartFreq;
            _setup.StopFreq = tdSetup.StopFreq;
            _setup.FreqStep = tdSetup.FreqStep;
            _setup.NumPoints = tdSetup.NumPoints;
            _setup.CableLoss = tdSetup.CableLoss;
            _setup.LineMediaType = traceSetup.DisplayType ==
                TDDisplayUnitEnum.Distance ? 0 : tdSetup.LineMediaType;
            _setup.PropVelOrCutOffFreq = tdSetup.PropVelOrCutOffFreq;
            _setup.StartDist = tdSetup.StartDist;
            _setup.StopDist = tdSetup.StopDist;
            _setup.StartTime = tdSetup.StartTime;
            _setup.StopTime = tdSetup.StopTime;
            _setup.TDReflParamTimePathCalculation = (uint)traceSetup.TripPath;
            _setup.WindowType = tdSetup.WindowType;
            _setup.PhasorImpulse = Convert.ToUInt32(traceSetup.ResponseType == TDResponseType.BPPhasor);

            return _setup;
        }

        /// <summary>
        /// Every gate parameter is reset to zero, whatever traceSetup holds.
        /// </summary>
        private DspConst.TDGateParams UpdateTDGateSetup(ITimeDomainTraceSetup traceSetup)
        {
            _gateSetup.FreqTimeGateOn = 0;
            _gateSetup.GateNotch = 0;
            _gateSetup.GateStartDist = 0;
            _gateSetup.GateStartTime = 0;
            _gateSetup.GateStopDist = 0;
            _gateSetup.GateStopTime = 0;
            _gateSetup.TDGateOn = 0;
            _gateSetup.GateType = 0;

            return _gateSetup;
        }

        /// <summary>
        /// LowpassMode is 1 when the response type passes IsLowpassProcessing. LowpassRespType
        /// becomes 0 for LPStep and 2 for Lowpass or BandpassStep; for any other type it keeps its
        /// previous value.
        /// </summary>
        private DspConst.TDLowpassParams UpdateTDLowpassSetup(ITimeDomainTraceSetup traceSetup)
        {
            _lowpassSetup.LowpassMode = Convert.ToUInt32(traceSetup.ResponseType.IsLowpassProcessing());
            _lowpassSetup.LowpassDCTermType = 0;
            switch (traceSetup.ResponseType)
            {
                case TDResponseType.LPStep:
                    _lowpassSetup.LowpassRespType = 0;
                    break;
                case TDResponseType.Lowpass:
                case TDResponseType.BandpassStep:
                    _lowpassSetup.LowpassRespType = 2;
                    break;
            }
            _lowpassSetup.PortRefDelayLength = 0;
            return _lowpassSetup;
        }

        private unsafe void PerformTDProcessing()
        {
            // Invoked unconditionally, so the delegate must be assigned before processing.
            if (GetMessageShowStatus())
            {
                MessageCenter.Instance.LogMessage(SourceEnum.MT, MessageEnum.CollectingTDData);
            }

            // Rebuilds all three cached structs from TimeDomainSetup. When the flag is false, the
            // structs from the last rebuild are reused.
            if (UpdateSetup)
            {
                UpdateTDSetup(TimeDomainSetup, this);
                UpdateTDGateSetup(this);
                UpdateTDLowpassSetup(this);
            }

            // ProcessSetupEverySweep resends the cached parameters on each sweep even when nothing
            // was rebuilt.
            if (ProcessSetupEverySweep || UpdateSetup)
            {
                // The thread priority is raised only for the setup call and then restored to its
                // previous level.
                var previousThreadPriority = Thread.CurrentThread.Priority;
                Thread.CurrentThread.Priority = ThreadPriority.AboveNormal;
                _tdWrapper.tdCalcSetup(_setup, _gateSetup, _lowpassSetup);
                Thread.CurrentThread.Priority = previousThreadPriority;
            }
            // Cleared so that later sweeps reuse the cached parameters until a caller sets the
            // flag again.
            UpdateSetup = false;

            var sizeOfData = _traceInOutData.Count;
            // Reallocates both buffers only when the count changes. For example, going from 201 to
            // 401 points allocates two new 401-element arrays; the next 401-point sweep reuses
            // them.
            if (_dataIn.Length != sizeOfData)
            {
                _dataIn = new Complex[sizeOfData];
                _dataOut = new Complex[sizeOfData];
            }
            for (var i = 0; i < sizeOfData; i++)
            {
                _dataIn[i] = new Complex {Real = _traceInOutData[i].Real, Imag = _traceInOutData[i].Imag};
            }

            int apiStatus;
            // Pinning stops the garbage collector from moving either array while the wrapper reads
            // and writes through the pointers. The pointers are valid only inside these blocks.
            fixed (Complex* dataPointerIn = _dataIn)
            {
                fixed (Complex* dataPointerOut = _dataOut)
                {
                    var sourcePointer = new IntPtr(dataPointerIn);
                    var destinationPointer = new IntPtr(dataPointerOut);
                    apiStatus = _tdWrapper.ProcessTDData(sourcePointer, destinationPointer);
                }
            }

            // A status of 1 returns before the copy-back, leaving the trace list unchanged and
            // logging no completion message. Any other status copies the output back.
            if (apiStatus == 1)
            {
                return;
            }

            for (var j = 0; j < sizeOfData; j++)
            {
                _traceInOutData[j] = new FloatComplex(_dataOut[j].Real, _dataOut[j].Imag);
            }
            if (GetMessageShowStatus())
            {
                MessageCenter.Instance.LogMessage(SourceEnum.MT, MessageEnum.ProcessingCompleted);
            }
        }
    }
}
