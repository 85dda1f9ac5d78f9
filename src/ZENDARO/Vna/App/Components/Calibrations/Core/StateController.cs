/*
 * Drives point-by-point smoothing through a set of state objects that share this controller's
 * buffers and section sizes. The constructor builds one state per StateEnum value and starts in
 * Idle. BeginProcessing clears the data buffers and enters FirstAccumulatePoints. After that,
 * FillPoint and Calculate forward to whichever state is current, and the states call SetNextState
 * to move on. The processing entry points run under one lock, so a state change made inside
 * FillPoint is complete before the next such call. TotalNumPoints and PointsToCollect derive the
 * section boundaries, and GroupDelayOn swaps the delegates of every state.
 */
using System;
using System.Collections.Generic;
using ZENDARO.VnaApp.CMath;

namespace ZENDARO.Vna.App.Components.Calibrations.Core
{
    internal class StateController : IStateController
    {
        #region Enums

        /// <summary>
        /// Keys of _states; the constructor creates one state object for each value.
        /// </summary>
        internal enum StateEnum
        {
            FirstAccumulatePoints,
            LastAccumulatePoints,
            AccumulatePoints,
            PointsFilled,
            FirstLastPointsFilled,
            Idle
        }

        #endregion

        #region Fields

        private List<double> _dataMagBuffer;
        private List<double> _dataPhaseBuffer;
        /// <summary>
        /// Held by every forwarding method below, so state changes and buffer updates made inside a
        /// state happen under it.
        /// </summary>
        private readonly object _stateSyncObject = new object();
        private IDictionary<StateEnum, IState> _states;
        private int _totalNumPoints;
        private int _pointsToCollect;
        private bool _groupDelayOn;
        private FloatComplex _firstPointBuffer;

        #endregion

        #region External Interface

        internal StateController()
        {
            // Capacity 6 matches the six StateEnum values. Every state except Idle starts with
            // CalculateSmoothing and Abs/Arg extraction, which matches GroupDelayOn starting
            // false.
            _states = new Dictionary<StateEnum, IState>(6)
            {
                {
                    StateEnum.FirstAccumulatePoints,
                    new FirstAccumulatePointsState()
                    {
                        StateControler = this,
                        CalculateDelegate = SmoothingHelper.CalculateSmoothing,
                        CalculateFirstLastDelegate = SmoothingHelper.CalculateSmoothing,
                        MagProcessor = f => NMathFunctions.Abs(f),
                        PhaseProcessor = f => NMathFunctions.Arg(f)
                    }
                },
                {
                    StateEnum.LastAccumulatePoints,
                    new LastAccumulatePointsState()
                    {
                        StateControler = this,
                        CalculateDelegate = SmoothingHelper.CalculateSmoothing,
                        CalculateFirstLastDelegate = SmoothingHelper.CalculateSmoothing,
                        MagProcessor = f => NMathFunctions.Abs(f),
                        PhaseProcessor = f => NMathFunctions.Arg(f)
                    }
                },
                {
                    StateEnum.AccumulatePoints,
                    new AccumulatePointsState()
                    {
                        StateControler = this,
                        CalculateDelegate = SmoothingHelper.CalculateSmoothing,
                        CalculateFirstLastDelegate = SmoothingHelper.CalculateSmoothing,
                        MagProcessor = f => NMathFunctions.Abs(f),
                        PhaseProcessor = f => NMathFunctions.Arg(f)
                    }
                },
                {
                    StateEnum.PointsFilled,
                    new PointsFilledState()
                    {
                        StateControler = this,
                        CalculateDelegate = SmoothingHelper.CalculateSmoothing,
                        CalculateFirstLastDelegate = SmoothingHelper.CalculateSmoothing,
                        MagProcessor = f => NMathFunctions.Abs(f),
                        PhaseProcessor = f => NMathFunctions.Arg(f)
                    }
                },
                {
                    StateEnum.FirstLastPointsFilled,
                    new FirstAndLastPointsFilledState()
                    {
                        StateControler = this,
                        CalculateDelegate = SmoothingHelper.CalculateSmoothing,
                        CalculateFirstLastDelegate = SmoothingHelper.CalculateSmoothing,
                        MagProcessor = f => NMathFunctions.Abs(f),
                        PhaseProcessor = f => NMathFunctions.Arg(f)
                    }
                },
                {
                    StateEnum.Idle,
                    new IdleState() { StateControler = this }
                }
            };
            // Calls made before BeginProcessing go to IdleState.
            SetNextState(StateEnum.Idle);
        }

        public IState CurrentState { get; set; }

        public void SetNextState(StateEnum stateEnum)
        {
            // Throws KeyNotFoundException only for a value with no entry; the constructor adds all
            // six.
            CurrentState = _states[stateEnum];
        }

        public List<double> DataMagBuffer { get { return _dataMagBuffer; } set { _dataMagBuffer = value; } }

        public List<double> DataPhaseBuffer { get { return _dataPhaseBuffer; } set { _dataPhaseBuffer = value; } }

        /// <summary>
        /// Changing the point count moves the last valid index and the start of the last section.
        /// Setting the same value again skips the recomputation.
        /// </summary>
        public int TotalNumPoints
        {
            get { return _totalNumPoints; }
            set 
            {
                if(value == _totalNumPoints)
                {
                    return;
                }
                _totalNumPoints = value;
                LastValidIndex = _totalNumPoints - 1;
                // The start of the last section equals TotalNumPoints - StopIndexOfFirstSection.
                // For example, 201 points with a first section of 3 give LastValidIndex 200 and
                // start 198. The PointsToCollect setter recomputes it the same way, so the value
                // matches whichever of the two was set last.
                StartIndexOfLastSection = LastValidIndex + 1 - StopIndexOfFirstSection;
            }
        }

        public int LastValidIndex { get; set; }

        public List<FloatComplex> InOutBuffer { get; set; }

        public List<double> SmthWindow { get; set; }

        public int PointsToCollect
        {
            get { return _pointsToCollect; }
            set
            {
                if(value == _pointsToCollect)
                {
                    return;
                }
                _pointsToCollect = value;
                // Two points get a first section of one. Otherwise the section is half the window
                // rounded down plus one: 3 gives 2, 5 gives 3, 7 gives 4.
                if (PointsToCollect == 2)
                {
                    StopIndexOfFirstSection = 1;
                }
                else
                {
                    StopIndexOfFirstSection = (int)Math.Floor(PointsToCollect / 2.0) + 1;                    
                }
                // Uses the current LastValidIndex. Before TotalNumPoints is first set that is 0,
                // so a first section of 3 gives -2 here until TotalNumPoints recomputes it.
                StartIndexOfLastSection = LastValidIndex + 1 - StopIndexOfFirstSection;
            }
        }

        public int StopIndexOfFirstSection { get; set; }

        public int StartIndexOfLastSection { get; set; }

        /// <summary>
        /// Switches every entry of _states, Idle included, between group-delay and normal
        /// processing. With group delay on, the mag buffers receive each sample's real part, the
        /// phase buffers its imaginary part, and smoothing uses CalculateGDSmoothing. Turning it
        /// off restores Abs/Arg and CalculateSmoothing.
        /// </summary>
        public bool GroupDelayOn
        {
            get { return _groupDelayOn; }
            set
            {
                // An unchanged value returns early, so the delegates are not reassigned.
                if(value == GroupDelayOn)
                {
                    return;
                }

                _groupDelayOn = value;
                if (_groupDelayOn)
                {
                    foreach (var state in _states)
                    {
                        state.Value.CalculateDelegate = SmoothingHelper.CalculateGDSmoothing;
                        state.Value.CalculateFirstLastDelegate = SmoothingHelper.CalculateGDSmoothing;
                        state.Value.MagProcessor = c => c.Real;
                        state.Value.PhaseProcessor = c => c.Imag;
                    }
                }
                else
                {
                    foreach (var state in _states)
                    {
                        state.Value.CalculateDelegate = SmoothingHelper.CalculateSmoothing;
                        state.Value.CalculateFirstLastDelegate = SmoothingHelper.CalculateSmoothing;
                        state.Value.MagProcessor = f => NMathFunctions.Abs(f);
                        state.Value.PhaseProcessor = f => NMathFunctions.Arg(f);
                    }
                }
            }
        }

        public int DisplayIndex { get; set; }

        public FloatComplex FirstPointBuffer
        {
            get { return _firstPointBuffer; }
            set { _firstPointBuffer = value; }
        }

        /// <summary>
        /// Staging lists that the accumulate states fill before copying into the data buffers. They
        /// are assigned from outside and Reset does not clear them.
        /// </summary>
        public List<double> TempMagBuffer { get; set; }

        public List<double> TempPhaseBuffer { get; set; }

        /// <summary>
        /// Clears the data lists in place, keeping the same list instances; a null list is skipped.
        /// </summary>
        private void Reset()
        {
            // The start DisplayIndex should always be 0
            DisplayIndex = 0;

            if (_dataMagBuffer != null)
            {
                _dataMagBuffer.Clear();
            }
            if (_dataPhaseBuffer != null)
            {
                _dataPhaseBuffer.Clear();
            }
        }

        public void FillPoint(int index)
        {
            lock (_stateSyncObject)
            {
                // The current state decides whether the index is used; FirstAccumulatePointsState
                // ignores it.
                CurrentState.FillPoint(index);
            }
        }

        public void FillPoint(FloatComplex inData)
        {
            lock (_stateSyncObject)
            {
                CurrentState.FillPoint(inData);
            }
        }

        public bool Calculate(out FloatComplex outData)
        {
            lock (_stateSyncObject)
            {
                // The result depends on the current state; both accumulate states return false
                // with a zero value.
                return CurrentState.Calculate(out outData);
            }
        }

        public void BeginProcessing()
        {
            lock (_stateSyncObject)
            {
                // Reset runs before the state change inside the same lock, so the first sample
                // lands in empty data buffers.
                Reset();
                SetNextState(StateEnum.FirstAccumulatePoints);
            }
        }

        public void AbortProcessing()
        {
            lock (_stateSyncObject)
            {
                // Returns to Idle without clearing buffers; the next BeginProcessing clears the
                // data lists.
                SetNextState(StateEnum.Idle);
            }
        }

        public void EndProcessing()
        {
            lock (_stateSyncObject)
            {
                // Lets the current state finish; the two accumulate states do nothing here.
                CurrentState.EndProcessing();
            }
        }
        #endregion
    }
}
