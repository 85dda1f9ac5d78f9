/*
 * Carries the per-channel sweep state between post-processing blocks and raises the sweep events.
 * Setting StopIndex to the last point counts a sweep and raises EndSweepEvent. When SweepCount
 * reaches ChSweepCountNeeded it raises ChEndSweepEvent and goes back to zero. FinalDataSweepCount
 * counts the same way but also stops the shared sweep timer, stores the elapsed time, and raises
 * FinalDataEndSweepEvent. Setting StartIndex to zero with SynchronizeDisplay on raises
 * SweepRestartEvent.
 */
using System;
using System.Diagnostics;
using ZENDARO.Common.Utilities;

using ZENDARO.Configurable;

using static ZENDARO.Core.MTEnum;
using ZENDARO.Core.PostProcessings;
using ZENDARO.Common.Extensions;

namespace ZENDARO.VnaApp.PostProcessings
{
    internal class VnaPostProcessingParam : AbstractPostProcessingParam, IVnaPostProcessingParam
    {
        private ushort _measBit;
        private VnaEnum.MTMeasParam _measTranslationParam;
        private int _startIndex;
        private int _stopIndex = VnaConfigurable.DfltNumPoints - 1;
        private int _sweepCount;
        private int _applicationNumPoints = VnaConfigurable.DfltNumPoints;
        private int _finalDataSweepCount;
        private int _chSweepCountNeeded = 1;
        private bool _synchronizeDisplay;
        readonly Stopwatch _sweepTimer = new Stopwatch();

        internal VnaPostProcessingParam(ChannelEnum channelNumber)
        {
            // Replaces the field's own Stopwatch with the application-wide Sweep timer, so the
            // elapsed time comes from the timer started elsewhere.
            _sweepTimer = ApplicationTimers.Instance().Timers[AppTimerEnums.Sweep];
        }

        public int ApplicationNumPoints
        {
            get { return _applicationNumPoints; }
            set { _applicationNumPoints = value; }
        }

        public int ChSweepCountNeeded
        {
            get { return _chSweepCountNeeded; }
            set { _chSweepCountNeeded = value; }
        }

        #region IVnaPostProcessingParam Implementation

        public PortNumberEnum CurrentDrivingPort { get; set; }

        public int DisplayNumPoints
        {
            get { throw new Exception("Jordan's PostProcessingParam3"); }
            set { throw new Exception("Jordan's PostProcessingParam3"); }
        }

        public bool IsLastTraceOfChannel { get; set; }

        public int FinalDataSweepCount
        {
            get { return _finalDataSweepCount; }
            set
            {
                _finalDataSweepCount = value;
                // A value that reaches or passes ChSweepCountNeeded ends the sweep.
                if (_finalDataSweepCount < ChSweepCountNeeded) return;

                // The elapsed time is stored only if the timer is running. Otherwise
                // SweepTimeInMilliSeconds keeps its previous value, and that value is sent with
                // the event.
                if (_sweepTimer.IsRunning)
                {
                    _sweepTimer.Stop();
                    SweepTimeInMilliSeconds = _sweepTimer.ElapsedMilliseconds;
                    _sweepTimer.Reset();
                }

                if (ChEndOfSweepDelegate != null) ChEndOfSweepDelegate.Invoke();

                FireFinalDataEndOfSweep(SweepTimeInMilliSeconds);
                // Reset after the events fire, so counting starts again from zero for the next
                // group of sweeps.
                _finalDataSweepCount = 0;
            }
        }

        public ushort MeasBit
        {
            get { return _measBit; }
            set { _measBit = value; }
        }

        public VnaEnum.MTMeasParam MeasTranslationParam
        {
            // Setting the parameter also sets MeasBit from the helper's mapping. Setting MeasBit
            // directly afterwards overrides that value.
            set
            {
                _measTranslationParam = value;
                SetMeasBit(value);
            }
            get { return _measTranslationParam; }
        }

        public int PointIndex { get; set; }

        public int PwrSwpFreqIndex
        {
            get { throw new Exception("Jordan's PostProcessingParam7"); }
            set { throw new Exception("Jordan's PostProcessingParam7"); }
        }

        public override int StartIndex
        {
            get { return _startIndex; }
            set
            {
                _startIndex = value;
                // Only a value of 0 can raise the restart event, and only while SynchronizeDisplay
                // is on.
                if (_startIndex != 0) return;
                if (!SynchronizeDisplay)
                {
                    return;
                }
                if (_sweepRestartEvent != null)
                {
                    _sweepRestartEvent(this, new EventArgs());
                }
            }
        }

        public override int StopIndex
        {
            get { return _stopIndex; }
            set
            {
                _stopIndex = value;
                // Only the last point counts a sweep. For example, 201 points means only StopIndex
                // 200 counts. Partial ranges that stop earlier never raise EndSweepEvent.
                if (_stopIndex != (ApplicationNumPoints - 1)) return;
                SweepCount++;

                if (_endSweepEvent != null)
                {
                    _endSweepEvent(this, new EventArgs());
                }
            }
        }

        public int SweepCount
        {
            get { return _sweepCount; }
            set
            {
                _sweepCount = value;
                // With ChSweepCountNeeded at 2, the first full sweep only counts to 1. The second
                // raises ChEndSweepEvent and resets the count to 0.
                if (_sweepCount < ChSweepCountNeeded) return;

                if (_chEndSweepEvent != null)
                {
                    _chEndSweepEvent(this, new EventArgs());
                }
                _sweepCount = 0;
            }
        }

        public bool SynchronizeDisplay
        {
            get
            {
                return _synchronizeDisplay;
            }
            set
            {
                _synchronizeDisplay = value;
            }
        }

        public int TotalNumPoints { get; set; }
        public long SweepTimeInMilliSeconds { get; set; }

        public Stopwatch SweepTimer
        {
            get { return _sweepTimer; }
        }

        public Action ChEndOfSweepDelegate { get; set; }

        #endregion



        #region Events

        private event EventHandler _chEndSweepEvent;
        public event EventHandler ChEndSweepEvent
        {
            add
            {
                _chEndSweepEvent += value;
            }
            remove
            {
                _chEndSweepEvent -= value;
            }
        }

        private event EventHandler _endSweepEvent;
        public event EventHandler EndSweepEvent
        {
            add
            {
                _endSweepEvent += value;
            }
            remove
            {
                _endSweepEvent -= value;
            }
        }


        private event EventHandler _finalDataEndSweepEvent;
        public event EventHandler FinalDataEndSweepEvent
        {
            add
            {
                _finalDataEndSweepEvent += value;
            }
            remove
            {
                _finalDataEndSweepEvent -= value;
            }
        }


        private event EventHandler _sweepRestartEvent;
        public event EventHandler SweepRestartEvent
        {
            add
            {
                _sweepRestartEvent += value;
            }
            remove
            {
                _sweepRestartEvent -= value;
            }
        }

        #endregion

        private void SetMeasBit(VnaEnum.MTMeasParam param)
        {
            _measBit = HelperFunctions.ConvertMTMeasParamToAppropriateBit(param);
        }

        private void FireFinalDataEndOfSweep(long sweepTime)
        {
            _finalDataEndSweepEvent.Fire(this, sweepTime);
        }
    }
}
