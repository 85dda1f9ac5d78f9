/*
 * Runs the calibration state by driving a cal repository through EnterIdleState, setup,
 * ExitIdleState and Commit sequences, and reports progress through events. StartCal sets up one
 * measurement step. For ECAL it then listens on the message queue for a zeroing result; otherwise
 * it waits for a sweep restart and then for a final end of sweep. Both paths end in CallBack,
 * which sends cal data and raises step completed or step failed. SetCalComplete and AbortCal
 * finish the calibration and move the controller to another state. _calAborted stops later
 * callbacks and completion once an abort starts, and _waitForSetupComplete makes AbortCal wait
 * while an initialization or completion sequence is running.
 */
using System.Threading;
using ZENDARO.Common.Events;
using ZENDARO.Common.Extensions;
using ZENDARO.Vna.Events;
using ZENDARO.VnaApp.Exceptions;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Core.MessageQueues;
using static ZENDARO.Core.MTEnum;
using ZENDARO.VnaApp.PostProcessings;
using System;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.Common;
using ZENDARO.Common.DebugTool;

namespace ZENDARO.VnaApp.RFCalibration.StateController
{
    internal class CalibrationState : ICalState
    {
        private readonly IVnaPostProcessingParam _postProcessingParam;
        /// <summary>
        /// Signaled when no setup sequence is running. It is reset around InitializeCal and the
        /// completion sequence, so AbortCal's WaitOne blocks until they end; as an AutoResetEvent,
        /// each successful wait consumes the signal.
        /// </summary>
        private readonly AutoResetEvent _waitForSetupComplete = new AutoResetEvent(false);
        /// <summary>
        /// These two flags make the subscribe and unsubscribe helpers idempotent, so no sweep
        /// handler is attached twice.
        /// </summary>
        private bool _startSubscribed;
        private bool _endSubscribed;
        private readonly IRawMessageQueue _messageQueue;

        /// <summary>
        /// Set by AbortCal and cleared by EnterState; the completion and callback paths check it so
        /// they do nothing after an abort.
        /// </summary>
        private bool _calAborted;

        internal CalibrationState(IVnaPostProcessingParam processingParam, IRawMessageQueue messageQueue)
        {
            _postProcessingParam = processingParam;
            _messageQueue = messageQueue;
        }

        #region method to make more testable

        /// <summary>
        /// Assigned after construction, and every operation dereferences it, so it must be set
        /// before the state is used.
        /// </summary>
        public ICalRepositry CalRepositry { get; set; }

        #endregion

        public void StartCal(ICalStateController stateController, PortNumberEnum calPort, CalMeasurementType measurement)
        {
            CalRepositry.EnterIdleState();

            if (measurement == CalMeasurementType.ECAL)
            {
                // The listener is attached before SetupForMeasurement and Commit run.
                SubscribeZeroingCompletedEvent();
                MessageCenter.Instance.LogMessage(SourceEnum.MT, MessageEnum.RFCalibration_eCalStatusLog);
            }
            else
            {
                // Isol, SIGLE_SOURCE_ACQ and RECEIVER_LEVELING log only the measurement text, for
                // example "Isolation"; any other measurement on Port12 logs its name followed by
                // ", Port 1 & 2".
                var eventString = (measurement == CalMeasurementType.Isol|| measurement == CalMeasurementType.SIGLE_SOURCE_ACQ|| measurement == CalMeasurementType.RECEIVER_LEVELING) 
                    ? GetMeasurmentString(measurement): GetMeasurmentString(measurement) + ", " + GetPortString(calPort);      //<-- Acq need an exception to address this special case, should only output meas string (1331, 7-30-10)
                MessageCenter.Instance.LogMessage(SourceEnum.MT, eventString, MessageEnum.CalInProgress);
                SubscribeStartOfSweepEvent();
            }
            CalRepositry.SetupForMeasurement(calPort, measurement);
            CalRepositry.ExitIdleState();
            CalRepositry.Commit();
        }

        private string GetPortString(PortNumberEnum calPort)
        {
            // A port other than the three handled below returns this empty string, so the logged
            // text ends with ", ".
            string singlePort = string.Empty;

            switch (calPort)
            {
                case PortNumberEnum.Port1:
                    singlePort = "Port 1";
                    break;
                case PortNumberEnum.Port2:
                    singlePort = "Port 2";
                    break;
                case PortNumberEnum.Port12:
                    singlePort = "Port 1 & 2";
                    break;
            }
            return singlePort;
        }

        private string GetMeasurmentString(CalMeasurementType measurement)
        {
            switch (measurement)
            {
                case CalMeasurementType.Isol:
                    return "Isolation";                    
            }
           // Every measurement except Isol is shown by its enum name.
           return measurement.ToString();
        }

        public void AbortCalStep(PortNumberEnum calPort, CalMeasurementType measurement)
        {
            // Passes the arguments to the repository in the reverse order from this method's
            // parameters.
            CalRepositry.AbortCalStep(measurement, calPort);
        }


        public event EventHandler CalStateChangedEvent;

        public event EventHandler CalStatusChangedEvent;

        public event EventHandler InterpolationChangedEvent;

        public event EventHandler CalStepCompletedEvent;

        public event EventHandler CalStepFailedEvent;

        public event EventHandler CalCompletedEvent;

        //send command to driver to do computation, 1001  command  Cal_op_calc_error_terms
        public void SetCalComplete(ICalStateController stateController)
        {
            SetCalCompleteCallBack(stateController);
        }

        private void SetCalCompleteCallBack(ICalStateController stateController)
        {
            // Once an abort has started, completion does nothing.
            if (_calAborted)
                return;

            // While this sequence runs, a concurrent AbortCal blocks in WaitOne until the Set
            // below.
            _waitForSetupComplete.Reset();
            CalRepositry.EnterIdleState();
            CalRepositry.SetCalComplete();
            // The state switches to CalOnState before the exit setup is committed to the
            // repository.
            stateController.SetNextState(CalStateEnum.CalOnState);
            CalRepositry.SetupForExitCal();
            CalRepositry.ExitIdleState();
            CalRepositry.Commit();
            //  prepare for after data sending and error correction are completed
            CalRepositry.SetToAsynchronousCommitState();
            _waitForSetupComplete.Set();
            // Signals success with true, whereas AbortCal fires false; the cal state flag goes to
            // false afterwards.
            CalCompletedEvent.Fire(this, true);
            CalStateChangedEvent.Fire(this, false);
        }


        public void AbortCal(ICalStateController stateController)
        {
            // Only the first abort of a calibration runs; the flag is set before waiting, so
            // callbacks that arrive in the meantime are dropped.
            if (_calAborted)
                return;

            _calAborted = true;

            _waitForSetupComplete.WaitOne();
            CalRepositry.EnterIdleState();

            // Detaches both sweep handlers so no further end-of-sweep callback arrives.
            UnSubscribStartOfSweepEvent();
            UnSubscribEndOfSweepEvent();
            _postProcessingParam.FinalDataEndSweepEvent -= PostProcessingParamFinalDataEndSweepEvent;
            CalRepositry.SetCalAbort();
            CalStateChangedEvent.Fire(this, false);
            // Returns the controller to whatever state came before calibration.
            stateController.SetNextState(stateController.PreviousStateName);
            CalRepositry.ExitIdleState();
            CalRepositry.Commit();

            CalRepositry.SetToAsynchronousCommitState();
            CalCompletedEvent.Fire(this, false);
        }

        /// <summary>
        /// on or off
        /// </summary>
        /// <param name="stateController"></param>
        public void SetCalStatus(ICalStateController stateController, bool isOn)
        {
            CalStatusChangedEvent.Fire(this, false);
        }

        public void SetInterpolation(ICalStateController stateController, bool isOn)
        {
            InterpolationChangedEvent.Fire(this, isOn);
        }

        public void ClearCal(ICalStateController stateController)
        {
            // Leaves the calibration for MeasurementState without touching the repository.
            stateController.SetNextState(CalStateEnum.MeasurementState);
        }

        public bool EnterState(ICalStateController stateController)
        {
            _calAborted = false;
            // The signal is set before the event fires, so a handler that calls AbortCal
            // synchronously does not block. The check below then stops initialization if that
            // happened.
            _waitForSetupComplete.Set();
            CalStateChangedEvent.Fire(this, true);

            if (_calAborted)
                return false;

            // Resetting around InitializeCal makes an abort on another thread wait for it. On
            // failure AbortCal can run because the signal has just been set again, and the method
            // still returns false.
            _waitForSetupComplete.Reset();
            var retVal = CalRepositry.InitializeCal();
            _waitForSetupComplete.Set();
            if (!retVal)
            {
                AbortCal(stateController);
            }
            DebugOutput.WriteLine("Entering - CalibrationState", CategoryEnum.RFCal);   // Send no driver commands
            return retVal;
        }

        public void ExitState(ICalStateController stateController)
        {
            // nothing done here
            DebugOutput.WriteLine("Leaving - CalibrationState", CategoryEnum.RFCal);    // Send no driver commands
        }


        public void RecallCal(ICalStateController stateController, IExistingRFCalInfo recalledCalInfo, IRFCalCoefficientCollection coefColl)
        {
        }

        #region on interpolation
        private void SubscribeZeroingCompletedEvent()
        {
            _messageQueue.OnMessageEvent += MessageQueueOnMessageEvent;
        }

        private void MessageQueueOnMessageEvent(object sender, EventArgs e)
        {
            // The handler unsubscribes only on a zeroing result. Other messages are ignored and
            // it keeps listening.
            ZeroingCompletedEventArgs eventArgs = e as ZeroingCompletedEventArgs;
            if (eventArgs == null) 
                return;
            UnsubcribeZeroingCompletedEvent();
            MessageCenter.Instance.LogMessage(SourceEnum.MT, eventArgs.ZeroingResult
                    ? MessageEnum.RFCalibration_eCalLogCompleted
                    : MessageEnum.RFCalibration_eCalLogFailed);
            // The zeroing result decides between a completed step and a failed one.
            CallBack(new Object(), eventArgs.ZeroingResult);
        }

        private void UnsubcribeZeroingCompletedEvent()
        {
            _messageQueue.OnMessageEvent -= MessageQueueOnMessageEvent;
        }

        private void SubscribeEndOfSweepEvent()
        {
            if (_endSubscribed)
                return;
            _postProcessingParam.FinalDataEndSweepEvent += PostProcessingParamFinalDataEndSweepEvent;
            _endSubscribed = true;
        }

        private void SubscribeStartOfSweepEvent()
        {
            if (_startSubscribed)
                return;
            _postProcessingParam.SweepRestartEvent += PostProcessingParamSweepRestartEvent;
            _startSubscribed = true;
        }

        private void PostProcessingParamSweepRestartEvent(object sender, EventArgs e)
        {
            UnSubscribStartOfSweepEvent();
            // The end-of-sweep handler is attached only after a restart event, so a
            // FinalDataEndSweepEvent raised before any restart is not handled.
            SubscribeEndOfSweepEvent();
        }

        private void PostProcessingParamFinalDataEndSweepEvent(object sender, EventArgs e)
        {
            // Sweeps that the repository does not report as finished are skipped, and the handler
            // stays attached for the next one.
            if (!CalRepositry.IsEndOfSweep()) return;
            UnSubscribEndOfSweepEvent();
            CallBack(new Object(), true);
        }

        private void UnSubscribEndOfSweepEvent()
        {
            if (!_endSubscribed)
                return;
            _postProcessingParam.FinalDataEndSweepEvent -= PostProcessingParamFinalDataEndSweepEvent;
            _endSubscribed = false;
        }

        private void UnSubscribStartOfSweepEvent()
        {
            if (!_startSubscribed)
                return;
            _postProcessingParam.SweepRestartEvent -= PostProcessingParamSweepRestartEvent;
            _startSubscribed = false;
        }

        private void CallBack(Object bal, Boolean stepSucceed)
        {     
            // Results that arrive after an abort are discarded.
            if (_calAborted) return;
            //  handler of step completed (stepSucceed=true) or failed
            if (stepSucceed)
            {
                // Cal data is sent before the completed event fires, so listeners run after the
                // step's data has gone to the repository.
                CalRepositry.SendCalData();
                CalStepCompletedEvent.Fire(this, CalRepositry.CalPort, CalRepositry.Measurement);
            }
            else
                CalStepFailedEvent.Fire(this, CalRepositry.CalPort, CalRepositry.Measurement);
        }
        #endregion
    }
}
