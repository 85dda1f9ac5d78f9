/*
 * Collects the first section of a smoothing window. Each complex sample is split into two values
 * by the swappable MagProcessor and PhaseProcessor and held in the controller's temp buffers. Once
 * StopIndexOfFirstSection samples are held, they are copied into the data buffers mirrored around
 * the first sample, and the temp buffers are emptied. When the data buffers then hold
 * PointsToCollect entries, the controller moves to FirstLastPointsFilled. All four buffers belong
 * to the controller and must be non-null before FillPoint runs.
 */
using ZENDARO.VnaApp.CMath;
using System;

namespace ZENDARO.Vna.App.Components.Calibrations.Core
{
    internal class FirstAccumulatePointsState : IState
    {
        #region Fields

        private IStateController _stateController;

        #endregion

        #region External Interface

        internal IStateController StateControler { get { return _stateController; } set { _stateController = value; } }

        public StateController.StateEnum Name { get { return StateController.StateEnum.FirstAccumulatePoints; } }

        public Func<System.Collections.Generic.List<double>, System.Collections.Generic.List<double>, System.Collections.Generic.List<double>, FloatComplex> CalculateDelegate { get; set; }

        public Func<System.Collections.Generic.List<double>, System.Collections.Generic.List<double>, System.Collections.Generic.List<double>, double, FloatComplex> CalculateFirstLastDelegate { get; set; }

        public void FillPoint(int index)
        {
            // Do nothing
        }

        public void FillPoint(FloatComplex data)
        {
            double mag = MagProcessor(data);
            double phase = PhaseProcessor(data);
            _stateController.TempMagBuffer.Add(mag);
            _stateController.TempPhaseBuffer.Add(phase);
            // sectionSize comes from the controller's PointsToCollect setter, for example 5 points
            // give floor(5/2)+1 = 3.
            int sectionSize = _stateController.StopIndexOfFirstSection;
            if (_stateController.TempMagBuffer.Count >= sectionSize)
            {
                // Adds temp entries sectionSize-1 down to 1, leaving out entry 0, so the data
                // starts as a mirror image. With sectionSize 3 and temp [a,b,c] this adds c,b, and
                // the next loop adds a,b,c, giving [c,b,a,b,c].
                for (int i = -sectionSize + 1; i < 0; i ++)
                {
                    _stateController.DataMagBuffer.Add(_stateController.TempMagBuffer[-i]);
                    _stateController.DataPhaseBuffer.Add(_stateController.TempPhaseBuffer[-i]);
                }
                for (var index = 0; index < _stateController.TempMagBuffer.Count; index++)
                {
                    _stateController.DataMagBuffer.Add(_stateController.TempMagBuffer[index]);
                    _stateController.DataPhaseBuffer.Add(_stateController.TempPhaseBuffer[index]);
                }
                _stateController.TempMagBuffer.Clear();
                _stateController.TempPhaseBuffer.Clear();
                // In the example, five entries equal PointsToCollect 5, so the state advances.
                // With sectionSize 1 (PointsToCollect 2), one entry goes in per pass and the
                // change comes on the second sample.
                if(_stateController.DataMagBuffer.Count == _stateController.PointsToCollect)
                {
                    _stateController.SetNextState(StateController.StateEnum.FirstLastPointsFilled);
                }
            }
        }

        /// <summary>
        /// This state never produces an output value.
        /// </summary>
        public bool Calculate(out FloatComplex data)
        {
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
