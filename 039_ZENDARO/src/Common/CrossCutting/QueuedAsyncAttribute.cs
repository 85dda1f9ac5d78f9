using System;
using System.Collections.Generic;
using PostSharp.Aspects;
using System.Threading;

namespace ZENDARO.Common.CrossCutting
{
    /// <summary>
    /// Only one call is pending or running at a time; calls that arrive meanwhile are dropped, not
    /// queued.
    /// </summary>
    [Serializable]
    public sealed class QueuedAsyncAttribute : MethodInterceptionAspect
    {
        private readonly Queue<MethodInterceptionArgs> _argsQueue = new Queue<MethodInterceptionArgs>(2);
        private int _threadCount;
        private bool _processing;

        public int SleepTimeout { get; set; }

        public QueuedAsyncAttribute()
        {
            base.AspectPriority = 1;
            SleepTimeout = 500;
        }

        public override void OnInvoke(MethodInterceptionArgs args)
        {
            // A second call made during the sleep or while the first runs is discarded.
            if (_argsQueue.Count >= 1 || _processing)
            {
                return;
            }

            _argsQueue.Enqueue(args);

            ThreadPool.QueueUserWorkItem(state =>
            {
                try
                {
                    _threadCount++;
                    // Delays the call by SleepTimeout milliseconds (500 by default) on a pool
                    // thread, so the caller returns at once.
                    Thread.Sleep(SleepTimeout);
                    if (_argsQueue.Count < 1)
                    {
                        _threadCount--;
                        return;
                    }
                    var a = _argsQueue.Dequeue();
                    _processing = true;
                    // If Proceed throws anything but ObjectDisposedException, _processing stays
                    // true and every later call is dropped.
                    a.Proceed();
                    _threadCount--;
                    _processing = false;
                }
                catch (ObjectDisposedException)
                {
                }
            });
        }

    }
}
