/*
 * Drives the RF calibration state machine: it holds a table of named states and tracks the current
 * and previous ones. Each public request is forwarded to the current state, which receives the
 * controller itself so it can call SetNextState. The controller also decides which calibration
 * repository every state uses, standard or interpolated. It relays the states' events to its own
 * subscribers. RecallCal brackets its work with RecallStateChangedEvent so listeners can tell when
 * a recall is in progress.
 */
using System;
using System.Collections.Generic;

using ZENDARO.Common.Extensions;
using static ZENDARO.Core.MTEnum;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaApp.RFCalibration.StateController
{
    internal class CalStateController : ICalStateController
    {
        #region constructors
        /// <summary>
        /// calStates must contain MeasurementState, because the constructor looks it up as the
        /// start state.
        /// </summary>
        internal CalStateController(IDictionary<CalStateEnum, ICalState> calStates
                                  , ICalRepositry standardCalRepositry)
        {
            CalStates = calStates;
            StandardCalRepositry = standardCalRepositry;

            // Subscribing to every state up front means events from any state reach listeners,
            // whichever state is current.
            foreach (var calstate in calStates)
            {
                SubscribeCalStateEvent(calstate.Value);
            }

            CurrentStateName = CalStateEnum.MeasurementState;
            CurrentState = calStates[CurrentStateName];
            // Previous and current start out equal, so at startup there is no earlier state to
            // refer back to.
            PreviousStateName = CalStateEnum.MeasurementState;

            // _interpolation is still false here, so every state receives StandardCalRepositry.
            SetCalRepositry(_interpolation);
        }

        /// <summary>
        /// Stores the interpolated repository only. States receive it when Interpolation next
        /// changes to true.
        /// </summary>
        internal ICalStateController WithInterpolatedCal(ICalRepositry interpolatedCalRepositry)
        {
            InterpolatedCalRepositry = interpolatedCalRepositry;
            return this;
        }
        #endregion

        #region ICalStateController Members

        public ICalState CurrentState
        {
            get;
            internal set;
        }

        public CalStateEnum PreviousStateName { get; set; }

        public CalStateEnum CurrentStateName
        {
            get;
            internal set;
        }

        public IDictionary<CalStateEnum, ICalState> CalStates
        {
            get;
            internal set;
        }

        public ICalRepositry StandardCalRepositry
        {
            get;
            internal set;
        }

        public ICalRepositry InterpolatedCalRepositry
        {
            get;
            internal set;
        }


        /// <summary>
        /// When the target is already current, this returns true without calling ExitState or
        /// EnterState. Otherwise the old state exits before the names change, and the result is
        /// whatever the new state's EnterState returns. No event is raised here;
        /// CalStateChangedEvent comes only from the states.
        /// </summary>
        public bool SetNextState(CalStateEnum state)
        {
            if (CurrentStateName != state)
            {
                PreviousStateName = CurrentStateName;
                CurrentState.ExitState(this);
                CurrentStateName = state;
                CurrentState = CalStates[state];
                return CurrentState.EnterState(this);
            }
            return true;
        }

        private bool _interpolation = false;
        public bool Interpolation
        {
            get
            {
                return _interpolation;
            }
            // Repositories are reassigned only on an actual change, but the current state is told
            // the value on every set, even a repeated one.
            set
            {
                if (value != _interpolation)
                {
                    _interpolation = value;
                    SetCalRepositry(_interpolation);
                }
                CurrentState.SetInterpolation(this, value);
            }
        }

        /// <summary>
        /// Assigns one repository object to every state, so after each call all states share the
        /// same calibration source.
        /// </summary>
        private void SetCalRepositry(bool interpolatedCal)
        {
            if (interpolatedCal)
            {
                foreach (var calstate in CalStates)
                {
                    calstate.Value.CalRepositry = InterpolatedCalRepositry;
                }
            }
            else
            {
                foreach (var calstate in CalStates)
                {
                    calstate.Value.CalRepositry = StandardCalRepositry;
                }
            }
        }

        public void StartCal(PortNumberEnum calPort, CalMeasurementType measurement)
        {
            CurrentState.StartCal(this, calPort, measurement);
        }

        public void AbortCalStep(PortNumberEnum calPort, CalMeasurementType measurement)
        {
            CurrentState.AbortCalStep(calPort, measurement);
        }

        public void SetCalComplete() 
        {
            CurrentState.SetCalComplete(this);
        }
        
        public void AbortCal()
        {
            CurrentState.AbortCal(this);
        }

        public void SetUserCalStatus(bool isOn)
        {
            CurrentState.SetCalStatus(this, isOn);
        }

        public void RecallCal(IExistingRFCalInfo recalledCalInfo, IRFCalCoefficientCollection coefColl, bool calOn)
        {
            RecallStateChangedEvent.Fire(this, true);
            // Flex calibrations turn interpolation on. A non-flex recall leaves the current
            // interpolation setting unchanged.
            if (recalledCalInfo.IsFlexCal)
            {
                Interpolation = true;
            }
            CurrentState.RecallCal(this, recalledCalInfo, coefColl);
            // After a recall, the machine moves to CalOnState or CalOffState according to calOn.
            SetNextState(calOn 
                                  ? CalStateEnum.CalOnState 
                                  : CalStateEnum.CalOffState);
            RecallStateChangedEvent.Fire(this, false);
        }

        public void ClearCal()
        {
            CurrentState.ClearCal(this);
            // The cleared notification is raised only after the current state has done its own
            // clearing.
            CalClearedEvent.Fire(this);
        }

        public event EventHandler CalStateChangedEvent;

        public event EventHandler CalStatusChangedEvent;

        public event EventHandler InterpolationChangedEvent;

        public event EventHandler CalClearedEvent;

        public event EventHandler RecallStateChangedEvent;

        public event EventHandler CalStepCompletedEvent;

        public event EventHandler CalStepFailedEvent;

        public event EventHandler CalCompletedEvent;
        #endregion

        /// <summary>
        /// Each state's events pass through the handlers below, which keep the original sender, so
        /// listeners can see which state raised the event.
        /// </summary>
        private void SubscribeCalStateEvent(ICalState calState)
        {
            calState.CalStatusChangedEvent +=  CalStateCalStatusChangedEvent;
            calState.InterpolationChangedEvent += CalStateInterpolationChangedEvent;
            calState.CalStateChangedEvent += CalStateCalStateChangedEvent;
            calState.CalStepCompletedEvent += CalStateCalStepCompletedEvent;
            calState.CalStepFailedEvent += CalStateCalStepFailedEvent;
            calState.CalCompletedEvent += CalStateCalCompletedEvent;
        }

        private void CalStateCalStepFailedEvent(object sender, EventArgs e)
        {
            CalStepFailedEvent.Fire(sender, e);
        }

        private void CalStateCalCompletedEvent(object sender, EventArgs e)
        {
            CalCompletedEvent.Fire(sender, e);
        }

        private void CalStateCalStepCompletedEvent(object sender, EventArgs e)
        {
            CalStepCompletedEvent.Fire(sender, e);
        }

        private void CalStateCalStateChangedEvent(object sender, EventArgs e)
        {
            CalStateChangedEvent.Fire(sender, e);
        }

        private void CalStateInterpolationChangedEvent(object sender, EventArgs e)
        {
            InterpolationChangedEvent.Fire(sender, e);
        }

        private void CalStateCalStatusChangedEvent(object sender, EventArgs e)
        {
            CalStatusChangedEvent.Fire(sender, e);
        }
    }
}
