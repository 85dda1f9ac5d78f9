/*
 * Turns a stream of clicks into growing step sizes. Each forward or backward call measures the
 * time since the previous click. When clicks come faster than UpperLimit milliseconds, the call
 * raises a shared working angle by one, up to 90; a change of direction first resets the angle to
 * 1. The returned delegate maps sin(angle)·100 through an accelerator and rounds the result up.
 * StartDecelerateThread lowers the angle back toward 1 every SleepTime milliseconds until
 * StopDecelerateThread is called.
 */
using System;
using System.Threading;
using ZENDARO.Common.Parameters;
using ZENDARO.Common.Utilities;
using ZENDARO.Core.View;
using ZENDARO.Core.CrossCutting;

namespace ZENDARO.Common.Twiddler
{
    internal static class TwiddleExtension
    {
        /// <summary>
        /// Converts degrees to radians: 90 gives π/2, whose sine yields the maximum level of 100.
        /// </summary>
        public static double ToRadian(this int angle)
        {
            return Math.PI * angle / 180;
        }

    }
    public class Twiddle
    {
        private const Terminator.TerminatorType FreqTerminator = default(Terminator.TerminatorType);

        // CONSTRUCTORS
        /// <summary>
        /// twiddle constructor
        /// </summary>
        public Twiddle()
        {
            AcceleratorProc = DefaultAccelerate;
            ToCeiling = Math.Ceiling;
        }
        /// <summary>
        /// twiddle constructor
        /// </summary>
        public Twiddle(int previousClick, int workingAngle, Func<double, double> acceleratorProc)
        {
            _previousClick = previousClick;
            _workingAngle = workingAngle;
            AcceleratorProc = acceleratorProc;
            ToCeiling = Math.Ceiling;
        }
        //  PUBLIC METHODS
        public Func<double, double> AcceleratorProc { get; set; }

        private Direction _lastDirection = Direction.Up;
        private int _previousClick = 100;
        /// <summary>
        /// Static, so the angle is shared by every instance, and the second constructor overwrites
        /// it for all of them.
        /// </summary>
        private static int _workingAngle = 1;
        private bool _contine = true;
        private int _sleepTime = 30;
        public int SleepTime
        {
            get { return _sleepTime; }
            // Values below 30 are ignored, keeping the previous interval.
            set { if (value >= 30) { _sleepTime = value; } }
        }
        private int _upperLimit = 200;
        public int UpperLimit
        {
            get { return _upperLimit; }
            // Values below 200 are ignored.
            set { if (value >= 200) { _upperLimit = value; } }
        }

        public Func<double> TwiddleBackward()
        {
            // Switching direction restarts acceleration from angle 1 before this click is
            // measured.
            if (_lastDirection != Direction.Low)
            {
                _lastDirection = Direction.Low;
                ResetCounters();
            }
            UpdateDelta();
            // The delegate reads the angle when it is invoked, not now, so decay between this call
            // and the invocation lowers the step.
            return () => GetNextStepValue();
        }
        public Func<double> TwiddleBackward(Func<double, double> acceleratorProc)
        {
            if (_lastDirection != Direction.Low)
            {
                _lastDirection = Direction.Low;
                ResetCounters();
            }
            UpdateDelta();
            return () => GetNextStepValue(acceleratorProc);
        }

        public Func<double> TwiddleForWard()
        {
            if (_lastDirection != Direction.Up)
            {
                _lastDirection = Direction.Up;
                ResetCounters();
            }
            UpdateDelta();
            return () => GetNextStepValue();
        }
        public Func<double> TwiddleForward(Func<double, double> acceleratorProc)
        {
            if (_lastDirection != Direction.Up)
            {
                _lastDirection = Direction.Up;
                ResetCounters();
            }
            UpdateDelta();
            return () => GetNextStepValue(acceleratorProc);
        }
        private double DefaultAccelerate(double level)
        {
            // Level is sin(angle)·100. Angle 1 gives about 1.75, which maps to 1000; angle 11
            // gives about 19.1, which maps to 10000; angle 90 gives 100, which maps to 10000000.
            // Levels at or below 1, or above 100, take the final value.
            if (level > 1 && level <= 10) return 1000.0;
            if (level > 10 && level <= 20) return 10000.0;
            if (level > 20 && level <= 30) return 10000.0;
            if (level > 30 && level <= 40) return 10000.0;
            if (level > 40 && level <= 50) return 100000.0;
            if (level > 50 && level <= 60) return 1000000.0;
            if (level > 60 && level <= 100) return 10000000.0;
            return 1000000.0;
        }

        [Async]
        public void StartDecelerateThread()
        {
            _contine = true;
            // Blocks the calling thread, decrementing the shared angle once per interval and
            // clamping it at 1. At the 30 ms minimum, angle 90 decays to 1 in about 2.7 s.
            while (_contine)
            {
                Thread.Sleep(_sleepTime);
                if (_workingAngle - 1 > 0)
                {
                    _workingAngle--;
                }
                else
                {
                    _workingAngle = 1;
                }
            }
        }
        public void StopDecelerateThread()
        {
            _contine = false;
        }
        // PRIVATE METHODS
        private void UpdateDelta()
        {
            int time = Environment.TickCount;
            // Subtracts TickCount milliseconds as integers. After ResetCounters the previous value
            // is 100, so the first click counts as slow once the tick count exceeds 300.
            int deltaT = time - _previousClick;
            _previousClick = time;
            // Slow clicks, 200 ms or more apart by default, leave the angle unchanged; only faster
            // ones add a degree.
            if (deltaT >= _upperLimit) return;
            _workingAngle++;
            if (_workingAngle > 90)
                _workingAngle = 90;
        }
        private double GetNextStepValue()
        {
            double radian = _workingAngle.ToRadian();
            double sinValue = Math.Sin(radian)*100;
            double rate_of_change = AcceleratorProc(sinValue);
            // Rounds up through the replaceable ToCeiling delegate.
            return ToCeiling(rate_of_change);
        }
        private double GetNextStepValue(Func<double, double> acceleratorProc)
        {
            double radian = _workingAngle.ToRadian();
            double sinValue = Math.Sin(radian) * 100;
            double rate_of_change = acceleratorProc(sinValue);
            return ToCeiling(rate_of_change);
        }
        public Func<double, double> ToCeiling { get; set; }

        private void ResetCounters()
        {
            _previousClick = 100;
            _workingAngle = 1;
        }
    }
}
