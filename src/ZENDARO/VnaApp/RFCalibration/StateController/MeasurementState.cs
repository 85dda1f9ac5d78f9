/*
 * A calibration state that clears the current calibration when entered. CalRepositry must be
 * assigned before any member runs. StartCal sets synchronous commit, stops the sweep and goes
 * idle. It then asks the controller to switch to CalibrationState and, only if the switch
 * succeeds, hands the request to the controller's current state. Abort, completion and clear
 * requests do nothing in this state.
 */
using System;
using ZENDARO.VnaApp;
using static ZENDARO.Core.MTEnum;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.Common;
using ZENDARO.Common.DebugTool;
using ZENDARO.Common.Extensions;
using ZENDARO.ObjectContainer;

namespace ZENDARO.VnaApp.RFCalibration.StateController
{
    internal class MeasurementState:ICalState
    {
        public ICalRepositry CalRepositry { get; set; }
        public void StartCal(ICalStateController stateController, PortNumberEnum calPort, CalMeasurementType measurement)
        {
            CalRepositry.SetToSynchronousCommitState();
            CalRepositry.StopSweep();
            CalRepositry.EnterIdleState();
            // The sweep is already stopped and idle before the switch. The request goes to
            // stateController.CurrentState rather than being handled here, so it reaches whatever
            // state the controller now holds.
            if (stateController.SetNextState(CalStateEnum.CalibrationState))
            {
                stateController.CurrentState.StartCal(stateController, calPort, measurement);
            }
        }

        public void AbortCalStep(PortNumberEnum calPort, CalMeasurementType measurement)
        {
        }

        public void SetCalComplete(ICalStateController stateController)
        {
        }

        public void AbortCal(ICalStateController stateController)
        {
        }

        /// <summary>
        /// Raises CalStatusChangedEvent with false whatever isOn holds, whereas SetInterpolation
        /// passes isOn through.
        /// </summary>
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
        }

        public bool EnterState(ICalStateController stateController)
        {
            CalRepositry.ClearCal();
            DebugOutput.WriteLine("Entering - MeasurementState", CategoryEnum.StateMachine);
            return true;
        }

        public void ExitState(ICalStateController stateController)
        {
            DebugOutput.WriteLine("Leavinging - MeasurementState", CategoryEnum.StateMachine);    
        }

        public void RecallCal(ICalStateController stateController, IExistingRFCalInfo recalledCalInfo,
                              IRFCalCoefficientCollection coefColl)
        {
            CalRepositry.RecallCal(recalledCalInfo, coefColl);
        }

        public event EventHandler CalStatusChangedEvent;
        public event EventHandler InterpolationChangedEvent;
        /// <summary>
        /// These accessors discard every handler, so subscribing has no effect and this state never
        /// raises any of the four progress events.
        /// </summary>
        public event EventHandler CalStateChangedEvent
        {
            add {  }
            remove {  }
        }

        public event EventHandler CalStepCompletedEvent
        {
            add {  }
            remove {  }
        }

        public event EventHandler CalStepFailedEvent
        {
            add {  }
            remove {  }
        }

        public event EventHandler CalCompletedEvent
        {
            add {  }
            remove {  }
        }
    }
}
