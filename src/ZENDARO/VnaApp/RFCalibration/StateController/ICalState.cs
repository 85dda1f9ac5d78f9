/*
 * Declares the contract for one calibration state. Every operation except AbortCalStep receives
 * the ICalStateController, so a state can act on the controller that holds it. The events report
 * changes to calibration status, interpolation and state, and step and overall completion.
 */
using System;

namespace ZENDARO.VnaApp.RFCalibration.StateController
{
    interface ICalState
    {
        /// <summary>
        /// Settable, so the repository a state works on can be assigned from outside the state.
        /// </summary>
        ICalRepositry CalRepositry
        {
            get;
            set;
        }
        void StartCal(ICalStateController stateController, ZENDARO.Core.MTEnum.PortNumberEnum calPort, VnaEnum.CalMeasurementType measurement);
        /// <summary>
        /// Takes no controller, so it works only with the port, the measurement and the state's own
        /// members.
        /// </summary>
        void AbortCalStep(ZENDARO.Core.MTEnum.PortNumberEnum calPort, VnaEnum.CalMeasurementType measurement);
        void SetCalComplete(ICalStateController stateController);
        void AbortCal(ICalStateController stateController);
        void SetCalStatus(ICalStateController stateController, bool isOn);
        void SetInterpolation(ICalStateController stateController, bool isOn);
        void ClearCal(ICalStateController stateController);
        bool EnterState(ICalStateController stateController);

        void ExitState(ICalStateController stateController);
        void RecallCal(ICalStateController stateController, IExistingRFCalInfo recalledCalInfo, IRFCalCoefficientCollection coefColl);

        event EventHandler CalStatusChangedEvent;
        event EventHandler InterpolationChangedEvent;
        event EventHandler CalStateChangedEvent;
        event EventHandler CalStepCompletedEvent;
        event EventHandler CalStepFailedEvent;
        event EventHandler CalCompletedEvent;
    }
}
