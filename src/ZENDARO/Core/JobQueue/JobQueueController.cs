/*
 * Runs queued actions one at a time, in FIFO order, on one background thread. The thread sleeps on
 * an auto-reset event and drains the whole queue on each wake-up.
 */
using System.Collections.Generic;
using System.Threading;

namespace ZENDARO.Core.JobQueue
{
    class JobQueueController
    {
        private Thread _jobThread;
        private readonly Queue<System.Action> _jobQueue = new Queue<System.Action>();
        private readonly AutoResetEvent _job = new AutoResetEvent(false);

        internal JobQueueController()
        {
            _jobThread = new Thread(() =>
            {
                while(true)
                {
                    // Several Set calls made before the wake-up collapse into one signal. The
                    // inner loop therefore keeps dequeuing until the queue is empty, so no action
                    // is left waiting.
                    _job.WaitOne();
                    while (true)
                    {
                        System.Action next;
                        // The lock is held only while dequeuing, so Enqueue is not blocked while
                        // an action runs.
                        lock (_jobQueue)
                        {
                            if (_jobQueue.Count == 0) break;
                            next = _jobQueue.Dequeue();
                        }
                        // An exception thrown by an action is caught here, so the worker thread
                        // keeps running later jobs.
                        try { next.Invoke(); }
                        catch (System.Exception) { }
                    }
                }
            })
            {
                // As a background thread, it does not keep the process alive when other threads
                // exit.
                IsBackground = true,
                Name = "JobQueueThread"
            };

            _jobThread.Start();
        }

        internal void Enqueue(System.Action action)
        {
            lock (_jobQueue)
            {
                _jobQueue.Enqueue(action);
            }
            // The signal is raised after the lock is released. The worker can then take the new
            // action immediately.
            _job.Set();
        }
    }
}
