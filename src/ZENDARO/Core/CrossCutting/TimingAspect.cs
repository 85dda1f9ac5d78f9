/*
 * PostSharp boundary aspect that, while the static IsBenchMarkEnabled flag is on, times each call
 * of the method it decorates. After the configured number of entries, it traces the average time
 * per call and starts over. The counters live in the aspect instance, so all calls to one
 * decorated method share them.
 */
using System;
using System.Diagnostics;
using PostSharp.Aspects;
using PostSharp.Extensibility;
using PostSharp.Aspects.Dependencies;

namespace ZENDARO.Core.CrossCutting
{
    [Serializable]
    [MulticastAttributeUsage(MulticastTargets.Method)]
    public class TimingAspect : OnMethodBoundaryAspect
    {
        /// <summary>
        /// Not serialized with the aspect. OnEntry assigns a new started stopwatch before OnExit
        /// reads it.
        /// </summary>
        [NonSerialized]
        private Stopwatch _stopWatch;
        private readonly long _iterations;
        private long _currentCount;
        private long _elapsedMilliseconds;
        private readonly string _message;
        /// <summary>
        /// A global switch for every TimingAspect instance. While it is off, entry and exit only
        /// call the base methods.
        /// </summary>
        public static bool IsBenchMarkEnabled = false;

        public TimingAspect(long interations) : this(interations, "X")
        {
        }

        public TimingAspect(long interations, string message)
        {
            _message = message;
            _iterations = interations;
            _currentCount = 0;
            _stopWatch = new Stopwatch();
        }

        public override void OnEntry(MethodExecutionArgs args)
        {
            if (IsBenchMarkEnabled)
            {
                _stopWatch = Stopwatch.StartNew();
                _currentCount++;
            }
            base.OnEntry(args);
        }

        public override void OnExit(MethodExecutionArgs args)
        {
            if (IsBenchMarkEnabled)
            {
                _elapsedMilliseconds += _stopWatch.ElapsedMilliseconds;

                // The average is computed with integer division. With 10 iterations totalling 255
                // ms, the trace reports 25ms, and both counters return to zero.
                if (_currentCount >= _iterations)
                {
                    Trace.WriteLine(string.Format("[{0}] took {1}ms to execute", args.Method.Name + " : " + _message,
                                                  _elapsedMilliseconds / _iterations));
                    _currentCount = 0;
                    _elapsedMilliseconds = 0;
                }
            }
            base.OnExit(args);
        }
    }
}
