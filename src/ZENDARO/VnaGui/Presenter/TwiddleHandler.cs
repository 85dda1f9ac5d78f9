using System;
using System.Collections.Generic;
using System.Threading;
using ZENDARO.Core.View;

namespace ZENDARO.VnaGui.Presenter
{
    /// <summary>
    /// This handler deals with the complexity of updating parameters using a
    /// 'twiddle' knob in both directions. Provides for shuttle and jog wheel 
    /// scrolling speeds.
    /// </summary>
    internal class TwiddleHandler
    {
   
        #region Member Variables

        private readonly Timer _decayTimer;
        private Direction _lastDir;
        private double _lastTimeSpan;
        private DateTime _lastTimeStamp;
        private double _delta;
        private readonly Queue<double> _debugQ = new Queue<double>();
        private float _maxValue = 1;

        #endregion

        /// <summary>
        /// Constructor for TwiddleHandler.
        /// </summary>
        public TwiddleHandler()
        {
            MinValue = 1;
            _delta = 1;
            _lastTimeStamp = DateTime.Now;
            // The timer callback receives the state object, which is passed on as the sender; the
            // tick ignores it.
            _decayTimer = new Timer(c => DecayTimerTick(c, EventArgs.Empty), this, Timeout.Infinite, Timeout.Infinite);
            StartTimer();
        }

        #region Properties

        /// <summary>
        /// Delta controls the rate of increase/decrease of a parameter value based 
        /// on the twiddle knob scrolling speed.
        /// </summary>
        public double Delta
        {
            get { return _delta; }
            private set
            {
                _delta = value;
                // Keeps at most 51 recent Delta values; the oldest one drops out first.
                if (_debugQ.Count > 50) _debugQ.Dequeue();
                _debugQ.Enqueue(_delta);
            }
        }

        /// <summary>
        /// Sets the maximum delta value.
        /// </summary>        
        public float MaxValue
        {
            set { _maxValue = value; }
        }

        /// <summary>
        /// The minimum detla value.
        /// </summary>
        public double MinValue { get; set; }

        #endregion


        #region Functions

        /// <summary>
        /// Steps Delta up by MinValue, capped at the max, when a click arrives sooner after the
        /// last one than that one did after its predecessor. With MinValue 1 and clicks 100 ms then
        /// 60 ms apart, Delta goes 1 to 2.
        /// </summary>
        public virtual double GetDelta(Direction dir)
        {
            // A change of direction drops straight back to 1 so a reversal never carries the speed
            // built up in the other direction.
            if (_lastDir != dir) Reset();
            _lastDir = dir;

            var curTimeSpan = DateTime.Now.Subtract(_lastTimeStamp).TotalMilliseconds;
            // Clicks at a steady rate only hold Delta; the time between clicks has to keep
            // shrinking for Delta to keep growing.
            if (curTimeSpan < _lastTimeSpan)
            {
                //accelerate
                var newDelta = Delta + MinValue;
                newDelta = newDelta > _maxValue ? _maxValue : newDelta;
                Delta = newDelta;
            }

            _lastTimeStamp = DateTime.Now;
            _lastTimeSpan = curTimeSpan;

            return Delta;
        }

        public void Reset()
        {
            Delta = 1;
        }

        #endregion

        #region Private Functions

        private void StartTimer()
        {
            // The first decay comes after one second, then every 10 ms.
            _decayTimer.Change(1000, 10);
        }

        private void StopTimer()
        {            
            _decayTimer.Change(-1, -1);
        }

        /// <summary>
        /// Runs on a thread-pool thread, not the UI thread, so it can change Delta while GetDelta
        /// is running.
        /// </summary>
        private void DecayTimerTick(object sender, EventArgs e)
        {
            // Delta settled at MinValue means nothing is left to decay.
            if (Math.Abs(_delta - MinValue) < Single.Epsilon) return;
            var newDelta = _delta - MinValue;
            // Each tick takes MinValue off Delta and never lets it fall below MinValue, so from 5
            // with MinValue 1 it gets back to 1 in four ticks, or about 40 ms.
            if (newDelta < MinValue) newDelta = MinValue;
            Delta = newDelta; 
        }        

        #endregion           
    }
}
