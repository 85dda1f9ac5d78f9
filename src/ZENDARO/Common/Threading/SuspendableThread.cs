/*
 * Wraps a background thread, created on first need, that runs WorkerAction and can be paused by
 * agreement with the worker. Setting Suspend to true resets a manual reset event, and the worker
 * blocks only when it calls CheckForSuspension, resuming once Suspend is set back to false.
 * Several static members pass straight through to Thread.
 */
using System;
using System.Threading;

namespace ZENDARO.Common.Threading
{
    public sealed class SuspendableThread : ISuspendable, ISuspendableThread
    {
        private Thread _coreThread;
        private bool _suspend;
        /// <summary>
        /// Starts signalled, so CheckForSuspension does not block until Suspend is set to true.
        /// </summary>
        private readonly ManualResetEvent _threadControl = new ManualResetEvent(true);

        public SuspendableThread(ThreadStart start)
        {
            _threadControl = new ManualResetEvent(true);
            // The worker action is stored and the underlying thread is only created on Start or on
            // first use of the thread properties below.
            WorkerAction = () => start();
        }

        /// <summary>
        /// With this constructor WorkerAction must be set before Start, which throws otherwise.
        /// </summary>
        public SuspendableThread()
        {
        }

        public static Thread CurrentThread
        {
            get { return Thread.CurrentThread; }
        }

        public bool IsBackground
        {
            get { return EnsureCoreThread().IsBackground; }
            set { EnsureCoreThread().IsBackground = value; }
        }

        public string Name
        {
            get { return EnsureCoreThread().Name; }
            set { EnsureCoreThread().Name = value; }
        }

        public int ManagedThreadId
        {
            // Reads the thread field directly, so this throws NullReferenceException before the
            // thread has been created by Start or by another property.
            get { return _coreThread.ManagedThreadId; }
        }

        public ThreadPriority Priority
        {
            get { return EnsureCoreThread().Priority; }
            set { EnsureCoreThread().Priority = value; }
        }

        public bool Suspend
        {
            get { return _suspend; }
            set
            {
                _suspend = value;
                if (_suspend)
                    _threadControl.Reset();
                else
                    _threadControl.Set();
            }
        }

        public Action WorkerAction { get; set; }

        public static LocalDataStoreSlot AllocateDataSlot()
        {
            return Thread.AllocateDataSlot();
        }

        public static LocalDataStoreSlot AllocateNamedDataSlot(string name)
        {
            return Thread.AllocateNamedDataSlot(name);
        }

        public static void FreeNamedDataSlot(string name)
        {
            //CF3.5 has no support of FreeNamedDataSlot, Don't Do Things.
        }

        public static object GetData(LocalDataStoreSlot slot)
        {
            return Thread.GetData(slot);
        }

        public static AppDomain GetDomain()
        {
            return Thread.GetDomain();
        }

        public static LocalDataStoreSlot GetNamedDataSlot(string name)
        {
            return Thread.GetNamedDataSlot(name);
        }

        public static void MemoryBarrier()
        {
            //CF3.5 has no support of MemoryBarrier. Don't Do Things.
        }

        public static void SetData(LocalDataStoreSlot slot, object data)
        {
        }

        public static void Sleep(int millisecondsTimeout)
        {
        }

        public void Abort(object stateInfo)
        {
        }

        public void Abort()
        {
        }

        public void CheckForSuspension()
        {
            // Must be called periodically from the worker itself; a suspended thread blocks here
            // with no timeout until Suspend becomes false.
            _threadControl.WaitOne();
        }

        public void Join()
        {
        }

        public bool Join(int millisecondsTimeout)
        {
            // Like ManagedThreadId, this requires the thread to exist already.
            return _coreThread.Join(millisecondsTimeout);
        }

        public void Start()
        {
            if (WorkerAction == null)
                throw new System.NullReferenceException("WorkerAction can not be null");
            // A second Start call throws ThreadStateException, since the same Thread instance is
            // reused.
            EnsureCoreThread().Start();
        }

        private Thread EnsureCoreThread()
        {
            if (_coreThread == null) {
                // The lambda reads WorkerAction when the thread runs, so replacing it after
                // creation but before Start still takes effect; as a background thread, it does
                // not keep the process alive.
                _coreThread = new Thread(() => WorkerAction()) {IsBackground = true};
            }
            return _coreThread;
        }
    }
}
