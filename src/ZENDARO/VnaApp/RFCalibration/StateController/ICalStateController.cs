/*
 * Declares the owner of the calibration states. It keeps them in CalStates, keyed by CalStateEnum,
 * and exposes the active state with its name and the previous state name. Most operations mirror
 * ICalState without the controller argument, and SetNextState changes the active state.
 */
using System;
using System.Collections.Generic;
using ZENDARO.VnaApp;

namespace ZENDARO.VnaApp.RFCalibration.StateController
{
    interface ICalStateController
    {
        bool Interpolation { get; set; }
        ICalState CurrentState { get; }
        CalStateEnum PreviousStateName { get; set; }
        CalStateEnum CurrentStateName { get; }
        /// <summary>
        /// Standard and interpolated results are held in separate repositories, alongside the
        /// Interpolation flag.
        /// </summary>
        ICalRepositry StandardCalRepositry { get; }
        ICalRepositry InterpolatedCalRepositry { get; }

        IDictionary<CalStateEnum, ICalState> CalStates { get; }

        void StartCal(ZENDARO.Core.MTEnum.PortNumberEnum calPort, VnaEnum.CalMeasurementType measurement);
        void SetCalComplete();
        void AbortCal();
        void AbortCalStep(ZENDARO.Core.MTEnum.PortNumberEnum calPort, VnaEnum.CalMeasurementType measurement);
        void SetUserCalStatus(bool isOn);
        /// <summary>
        /// Unlike ICalState.RecallCal, this also takes whether calibration should be on after the
        /// recall.
        /// </summary>
        void RecallCal(IExistingRFCalInfo recalledCalInfo, IRFCalCoefficientCollection coefColl, bool calOn);
        void ClearCal();
        bool SetNextState(CalStateEnum state);

        event EventHandler CalStateChangedEvent;
        event EventHandler CalStatusChangedEvent;
        event EventHandler InterpolationChangedEvent;
        /// <summary>
        /// CalClearedEvent and RecallStateChangedEvent have no counterpart on ICalState.
        /// </summary>
        event EventHandler CalClearedEvent;
        event EventHandler RecallStateChangedEvent;

        event EventHandler CalStepCompletedEvent;
        event EventHandler CalStepFailedEvent;
        event EventHandler CalCompletedEvent;

    }
}
