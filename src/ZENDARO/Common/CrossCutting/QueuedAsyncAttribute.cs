/*
 * A PostSharp aspect that turns calls to the intercepted method into delayed, coalesced background
 * runs. OnInvoke stores at most one pending call and returns at once. A thread-pool work item then
 * waits SleepTimeout milliseconds, takes that call and runs it. Calls that arrive while one is
 * pending or running are discarded, not queued. The queue and _processing are shared between
 * threads and guarded by locking the queue.
 */
using System;
using System.Collections.Generic;
using PostSharp.Aspects;
using System.Threading;

namespace ZENDARO.Common.CrossCutting
{
    [Serializable]
    public sealed class QueuedAsyncAttribute : MethodInterceptionAspect
    {
        /// <summary>
        /// Holds the single pending call; OnInvoke only enqueues when the queue is empty, so it
        /// never holds more than one entry.
        /// </summary>
        private readonly Queue<MethodInterceptionArgs> _argsQueue = new Queue<MethodInterceptionArgs>(2);
        private int _threadCount;
        /// <summary>
        /// Set from the dequeue until Proceed finishes; while it is set, OnInvoke drops new calls.
        /// </summary>
        private bool _processing;

        public int SleepTimeout { get; set; }

        public QueuedAsyncAttribute()
        {
            base.AspectPriority = 1;
            // The delay, in milliseconds, before the pending call runs.
            SleepTimeout = 500;
        }

        public override void OnInvoke(MethodInterceptionArgs args)
        {
            lock (_argsQueue)
            {
                if (_argsQueue.Count >= 1 || _processing)
                {
                    // The method body does not run for a call discarded here.
                    return;
                }

                _argsQueue.Enqueue(args);
            }

            ThreadPool.QueueUserWorkItem(state =>
            {
                try
                {
                    // Counts the work items that have started and not yet finished.
                    Interlocked.Increment(ref _threadCount);
                    // The wait happens before the dequeue, so a call arriving during the wait is
                    // dropped and the first call's arguments are the ones used.
                    Thread.Sleep(SleepTimeout);
                    MethodInterceptionArgs a;
                    lock (_argsQueue)
                    {
                        if (_argsQueue.Count < 1)
                        {
                            Interlocked.Decrement(ref _threadCount);
                            return;
                        }
                        a = _argsQueue.Dequeue();
                        _processing = true;
                    }
                    // A call that throws is dropped below; _processing is cleared all the same,
                    // so later calls still run.
                    try
                    {
                        a.Proceed();
                    }
                    finally
                    {
                        Interlocked.Decrement(ref _threadCount);
                        lock (_argsQueue)
                        {
                            _processing = false;
                        }
                    }
                }
                catch (ObjectDisposedException)
                {
                }
                catch (Exception)
                {
                }
            });
        }

    }
}
