/*
 * Resting state that ignores input. Both FillPoint overloads and Calculate request Idle again, and
 * Calculate reports no result with a zero value. The delegates and processors can be set but are
 * not called here, and EndProcessing does nothing.
 */
using System;
using System.Collections.Generic;

using ZENDARO.VnaApp.CMath;

namespace ZENDARO.Vna.App.Components.Calibrations.Core
{
    internal class IdleState : IState
    {
        #region IState Members
        private IStateController _stateController;

        internal IStateController StateControler
        {
            get { return _stateController; }
            set { _stateController = value; }
        }

        public StateController.StateEnum Name
        {
            get { return StateController.StateEnum.Idle; }
        }

        public Func<List<double>, List<double>, List<double>, FloatComplex> CalculateDelegate { get; set; }

        public Func<List<double>, List<double>, List<double>, double, FloatComplex> CalculateFirstLastDelegate { get; set; }

        public void FillPoint(int index)
        {
            // Requests Idle rather than doing nothing, so the controller stays parked here however
            // many indices or samples arrive.
            _stateController.SetNextState(StateController.StateEnum.Idle);
        }

        public void FillPoint(FloatComplex data)
        {
            _stateController.SetNextState(StateController.StateEnum.Idle);
        }

        public bool Calculate(out FloatComplex data)
        {
            data = new FloatComplex(0.0f, 0.0f);
            _stateController.SetNextState(StateController.StateEnum.Idle);
            // Returning false tells the caller that data holds no computed value.
            return false;
        }

        public Func<FloatComplex, double> MagProcessor { get; set; }

        public Func<FloatComplex, double> PhaseProcessor { get; set; }


        public void EndProcessing()
        {
        }
        #endregion
    }
}
