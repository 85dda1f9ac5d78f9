/*
 * Produces one output per full window while the display index is in the first section. It uses the
 * first-last calculation, which also receives a reference phase. After each output it advances the
 * display index up to LastValidIndex, slides the window by dropping its oldest sample and returns
 * control to accumulation. That is either the normal accumulation state or the last-section one.
 * Sample input is ignored here.
 */
using System;
using System.Collections.Generic;

using ZENDARO.VnaApp.CMath;

namespace ZENDARO.Vna.App.Components.Calibrations.Core
{
    internal class FirstAndLastPointsFilledState : IState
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
            get { return StateController.StateEnum.FirstLastPointsFilled; }
        }

        public void FillPoint(int index)
        {
        }

        public void FillPoint(FloatComplex inData)
        {
        }

        public bool Calculate(out FloatComplex outData)
        {
            // The reference phase is the buffered sample just before the first-section stop. For
            // example, StopIndexOfFirstSection 3 reads index 2.
            var phs = _stateController.StopIndexOfFirstSection - 1;
            outData = CalculateFirstLastDelegate(_stateController.DataMagBuffer, _stateController.DataPhaseBuffer, _stateController.SmthWindow, _stateController.DataPhaseBuffer[phs]);
            if (_stateController.DisplayIndex < _stateController.LastValidIndex)
            {
              _stateController.DisplayIndex++;
            }

            // Removing the oldest entry from both buffers leaves the window one short, so the next
            // accumulated sample refills it.
            _stateController.DataMagBuffer.RemoveAt(0);
            _stateController.DataPhaseBuffer.RemoveAt(0);

            // Once the display index reaches the last section, accumulation continues in the
            // last-section state rather than the normal one.
            if (_stateController.DisplayIndex >= _stateController.StartIndexOfLastSection)
            {
                _stateController.SetNextState(StateController.StateEnum.LastAccumulatePoints);
            }
            else
            {
                _stateController.SetNextState(StateController.StateEnum.AccumulatePoints);
            }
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
