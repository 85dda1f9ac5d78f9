/*
 * Feeds stored samples into the data buffers by position. FillPoint(int) copies the temp buffer
 * entry at the given index into the data buffers. Once their count equals PointsToCollect, it
 * switches the controller to FirstLastPointsFilled. Complex samples are ignored and Calculate
 * yields nothing, so all input here comes from temp buffers filled earlier.
 */
using System;
using ZENDARO.VnaApp.CMath;

namespace ZENDARO.Vna.App.Components.Calibrations.Core
{
    internal class LastAccumulatePointsState : IState
    {
        #region Fields

        private IStateController _stateController;
               

        #endregion

        #region External Interface

        internal IStateController StateControler { get { return _stateController; } set { _stateController = value; } }

        public StateController.StateEnum Name { get { return StateController.StateEnum.LastAccumulatePoints; } }

        public Func<System.Collections.Generic.List<double>, System.Collections.Generic.List<double>, System.Collections.Generic.List<double>, FloatComplex> CalculateDelegate { get; set; }

        public Func<System.Collections.Generic.List<double>, System.Collections.Generic.List<double>, System.Collections.Generic.List<double>, double, FloatComplex> CalculateFirstLastDelegate { get; set; }

        public void FillPoint(int index)
        {
            // index must lie within TempMagBuffer and TempPhaseBuffer, or List indexing throws
            // ArgumentOutOfRangeException.
            _stateController.DataMagBuffer.Add(_stateController.TempMagBuffer[index]);
            _stateController.DataPhaseBuffer.Add(_stateController.TempPhaseBuffer[index]);
            // The count is tested after each single add, so the switch happens on the exact call
            // that brings the count to PointsToCollect.
            if (_stateController.DataMagBuffer.Count == _stateController.PointsToCollect)
            {
                _stateController.SetNextState(StateController.StateEnum.FirstLastPointsFilled);
            }
        }

        public void FillPoint(FloatComplex data)
        {
            // Do nothing
        }

        public bool Calculate(out FloatComplex data)
        {
            // Returns false with a zero value, since nothing is output while points are gathered.
            data = new FloatComplex(0, 0);
            return false;
        }

        public Func<FloatComplex, double> MagProcessor { get; set; }

        public Func<FloatComplex, double> PhaseProcessor { get; set; }

        public void EndProcessing()
        {
            // Do nothing
        }

        #endregion
    }
}
