/*
 * Collects converted magnitude and phase samples into the controller's shared buffers until a
 * window of PointsToCollect samples is full. It then hands control to the state that computes an
 * output from that window. The state chosen depends on whether the display index still lies in the
 * first section. EndProcessing ends a sweep: it copies the partial window into the temp buffers,
 * pads it backwards from InOutBuffer and moves on to last-section accumulation. Calculate produces
 * no result in this state.
 */
using System;
using System.Collections.Generic;

using ZENDARO.VnaApp.CMath;

namespace ZENDARO.Vna.App.Components.Calibrations.Core
{
    internal class AccumulatePointsState : IState
    {
        #region IState Members
        /// <summary>
        /// FillPoint(FloatComplex) and EndProcessing use this without a null check, so it must be
        /// assigned before they are called.
        /// </summary>
        private IStateController _stateController;

        internal IStateController StateControler
        {
            get { return _stateController; }
            set { _stateController = value; }
        }

        public StateController.StateEnum Name
        {
            get { return StateController.StateEnum.AccumulatePoints; }
        }

        public void FillPoint(int index)
        {
        }

        public void FillPoint(FloatComplex inData)
        {
            _stateController.DataMagBuffer.Add(MagProcessor(inData));
            _stateController.DataPhaseBuffer.Add(PhaseProcessor(inData));

            // The switch fires on exact equality. For example, with PointsToCollect 5 the fifth
            // appended sample triggers it.
            if (_stateController.DataMagBuffer.Count == _stateController.PointsToCollect)
            {
                if (_stateController.DisplayIndex < _stateController.StopIndexOfFirstSection)
                {
                    _stateController.SetNextState(StateController.StateEnum.FirstLastPointsFilled);                    
                }
                else
                {
                    _stateController.SetNextState(StateController.StateEnum.PointsFilled);
                }
            }
        }

        public bool Calculate(out FloatComplex outData)
        {
            outData = (FloatComplex)0f;
            return false;
        }

        public Func<List<double>, List<double>, List<double>, FloatComplex> CalculateDelegate { get; set; }

        public Func<List<double>, List<double>, List<double>, double, FloatComplex> CalculateFirstLastDelegate { get; set; }

        public Func<FloatComplex, double> MagProcessor { get; set; }

        public Func<FloatComplex, double> PhaseProcessor { get; set; }

        public void EndProcessing()
        {
            _stateController.TempMagBuffer.Clear();
            _stateController.TempPhaseBuffer.Clear();

            // FillPoint grows both data buffers in step, so the phase count also bounds the
            // magnitude index.
            for (int i = 0; i < _stateController.DataPhaseBuffer.Count; i++)
            {
                _stateController.TempMagBuffer.Add(_stateController.DataMagBuffer[i]);
                _stateController.TempPhaseBuffer.Add(_stateController.DataPhaseBuffer[i]);
            }

            // For example, TotalNumPoints 10 and StartIndexOfLastSection 7 give 4 points. With 2
            // samples buffered and LastValidIndex 9, InOutBuffer indices 7 and then 6 are
            // prepended, so the temp buffers stay in ascending index order.
            int numpoints = _stateController.TotalNumPoints - _stateController.StartIndexOfLastSection + 1;
            while (_stateController.TempMagBuffer.Count < numpoints)
            {
                var newindex = _stateController.LastValidIndex - _stateController.TempMagBuffer.Count;
                _stateController.TempMagBuffer.Insert(0, MagProcessor(_stateController.InOutBuffer[newindex]));
                _stateController.TempPhaseBuffer.Insert(0, PhaseProcessor(_stateController.InOutBuffer[newindex]));
            }

            _stateController.SetNextState(StateController.StateEnum.LastAccumulatePoints);
        }
        #endregion
    }
}
