/*
 * Computes one output from a full window outside the first section using CalculateDelegate with
 * the smoothing window. It then advances the display index, capped at LastValidIndex, and drops
 * the oldest sample from both buffers. Finally it always returns to AccumulatePoints. This makes
 * processing a sliding window: each new sample refills the buffers to PointsToCollect and triggers
 * the next output. Sample input is ignored here.
 */
using System;
using System.Collections.Generic;

using ZENDARO.VnaApp.CMath;

namespace ZENDARO.Vna.App.Components.Calibrations.Core
{
    internal class PointsFilledState : IState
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
            get { return StateController.StateEnum.PointsFilled; }
        }

        public void FillPoint(int index)
        {
        }

        public void FillPoint(FloatComplex inData)
        {
        }

        public bool Calculate(out FloatComplex outData)
        {
            outData = CalculateDelegate(_stateController.DataMagBuffer, _stateController.DataPhaseBuffer, _stateController.SmthWindow);
            // The cap keeps DisplayIndex from passing LastValidIndex while the remaining outputs
            // are produced.
            if (_stateController.DisplayIndex < _stateController.LastValidIndex)
            {
                _stateController.DisplayIndex++;
            }

            _stateController.DataMagBuffer.RemoveAt(0);
            _stateController.DataPhaseBuffer.RemoveAt(0);

            _stateController.SetNextState(StateController.StateEnum.AccumulatePoints);

            return true;
        }

        public Func<List<double>, List<double>, List<double>, FloatComplex> CalculateDelegate { get; set; }

        public Func<List<double>, List<double>, List<double>, double, FloatComplex> CalculateFirstLastDelegate { get; set; }

        public Func<FloatComplex, double> MagProcessor { get; set; }

        public Func<FloatComplex, double> PhaseProcessor { get; set; }

        public void EndProcessing()
        {
        }
        #endregion
    }
}
