/*
 * Runs registered task operations on one background thread that is woken by two counting
 * semaphores. Each High registration replaces the earlier High context at index 0, and any other
 * registration replaces the earlier Normal context at the end of the list. Each registration
 * returns a trigger that releases the matching semaphore once. Start launches the worker only when
 * at least two contexts exist, and each release lets the worker run that slot's Operation once.
 * Stop raises the cancel flag and blocks until the worker sets its exit event.
 */
using System;
using System.Collections.Generic;
using OpenNETCF.Threading;
using ZENDARO.Common.Generic;
using System.Threading;
using System.Diagnostics;
using ZENDARO.Common.Extensions;
using System.Linq;
using Semaphore = OpenNETCF.Threading.Semaphore;
using EventWaitHandle = OpenNETCF.Threading.EventWaitHandle;

namespace ZENDARO.Core.Channels
{
    /// <summary>
    /// Class introduces task for traces data management
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.ReadabilityRules", "SA1600:ElementsMustBeDocumented", Justification = "Reviewed. Suppression is OK here.")]
    public class TaskManager
    {
        #region Task Management
        private readonly List<TaskContext> _contexts = new List<TaskContext>();
        private readonly AutoResetEvent _signalThreadExitEvent = new AutoResetEvent(false);

        /// <summary>
        /// High-priority signals are capped at HighPriorityOutstandingTaskCount (5) outstanding
        /// releases and normal ones at 60. The constant can be used here even though it is declared
        /// below, because constants are resolved at compile time.
        /// </summary>
        private readonly Semaphore _highPriorityEvent = new Semaphore(0, HighPriorityOutstandingTaskCount);
        private readonly Semaphore _normalPriorityEvent = new Semaphore(0, 60);
        private const int HighPriorityOutstandingTaskCount = 5;        

        private Semaphore HighPriorityEvent
        {
            get
            {
                return _highPriorityEvent;
            }
        }

        private Thread _taskExecutionThread;

        private bool _canel;
        private bool _alreadyRunning;

        /// <summary>
        /// The returned delegate is the caller's trigger: invoking it releases one semaphore count,
        /// so the worker runs this context's Operation once.
        /// </summary>
        public Action RegistrateTask(TaskContext taskContext)
        {
            // if incoming task is high priority             
            if (taskContext.Priority == TaskPriority.High)
            {
                // find the previous existing high priority task
                TaskContext extContext = _contexts.Find(m => m.Priority == TaskPriority.High);
                if (extContext != null)
                {
                    _contexts.Remove(extContext);
                }

                // Index 0 is the slot the worker runs when wait handle 0, the high-priority
                // semaphore, is signaled.
                _contexts.Insert(0, taskContext);

                return TriggerHighPriorityTask;
            }

            TaskContext extNormalContext = _contexts.Find(m => m.Priority == TaskPriority.Normal);
            if (extNormalContext != null)
            {
                _contexts.Remove(extNormalContext);
            }

            // Example: registering High and then Normal gives [High, Normal], so index 1 is the
            // slot the worker runs for handle 1. Registering Normal again removes the old entry
            // and yields [High, newNormal].
            _contexts.Add(taskContext);
            return TriggerNormalPriorityTask;
        }

        public bool Start()
        {
            // The worker reads both _contexts[0] and _contexts[1], so with fewer than two contexts
            // the start is refused with false.
            if (_contexts.Count < 2)
            {
                return false;
            }

            if (_alreadyRunning)
            {
                return false;
            }

            _canel = false;

            _taskExecutionThread = new Thread(() =>
                {
                    IntPtr[] syncs = new[]
                        {
                            _highPriorityEvent.Handle,
                            _normalPriorityEvent.Handle 
                        };

                    while (!_canel)
                    {
                        // Handle order matches list order: result 0 is the high-priority semaphore
                        // and 1 is the normal one. Any other result, such as the 1000 ms timeout,
                        // only loops, so the cancel flag is rechecked about once a second.
                        int signaled = EventWaitHandle.WaitAny(syncs, 1000, false);
                        if (_canel)
                        {
                            break;
                        }

                        if (signaled == 0) // high priority
                        {
                            // The exception is traced and swallowed, so one failing operation does
                            // not end the worker loop.
                            try
                            {
                                _contexts[0].Operation();
                            }
                            catch (Exception ex)
                            {
                                Trace.WriteLine(ex.Message);
                            }
                        }
                        else if (signaled == 1) // normal priority
                        {
                            try
                            {
                                _contexts[1].Operation();
                            }
                            catch (Exception ex)
                            {
                                Trace.WriteLine(ex.Message);
                            }
                        }
                    }
                    // Stop blocks on this event. _alreadyRunning is cleared afterwards, which lets
                    // a later Start create a new thread.
                    _signalThreadExitEvent.Set();
                    _alreadyRunning = false;
                })
            {
                IsBackground = true,
                Name = "TaskManager Thread"
            };

            // The flag is set before the thread starts, so a second Start in between is refused.
            _alreadyRunning = true;
            _taskExecutionThread.Start();

            return true;
        }

        public void Stop()
        {
            if (!_alreadyRunning)
            {
                return;
            }

            // The worker sees this flag only after its current wait or operation ends. Stop can
            // therefore block for up to about one wait timeout plus the running operation.
            _canel = true;
            _signalThreadExitEvent.WaitOne();
        }

        protected virtual void TriggerHighPriorityTask()
        {
            // The result of TryRelease only chooses which trace line is written.
            var atleastOnePending = !HighPriorityEvent.TryRelease();
            Trace.WriteLine(atleastOnePending ? "Debug: pending complete" : "Debug: pending done");
        }

        protected virtual void TriggerNormalPriorityTask()
        {
            _normalPriorityEvent.TryRelease();
        }
        #endregion Task Management        
    }
}
