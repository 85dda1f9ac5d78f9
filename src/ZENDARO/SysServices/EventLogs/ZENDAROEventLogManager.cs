/*
 * Owns one event log per log kind and keeps their files saved from a single background thread.
 * Each log raises RequestSavingLogEvent, and the handler releases a semaphore that wakes the
 * worker. The worker also wakes on its own every TimeInterval and saves all logs under the same
 * lock that guards EnableLogging. Instance() builds the manager lazily. Dispose stops the worker
 * by clearing AllowTriggers and releasing the semaphore, waits for it, disposes the logs and
 * clears the instance, so a later Instance() call builds a fresh manager.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using ZENDARO.Common.Events;
using ZENDARO.Common.Extensions;
using static ZENDARO.SysServices.SSEnum;
using OpenNETCF.Threading;
using Semaphore = OpenNETCF.Threading.Semaphore;

namespace ZENDARO.SysServices.EventLogs {
    public class ZENDAROEventLogManager : IEventLogManager {
        /// <summary>
        /// Longest wait in milliseconds between saves when no save is requested, so files are
        /// written at least every 10 seconds while logging is enabled.
        /// </summary>
        const int TimeInterval = 10000;

        static ZENDAROEventLogManager _instance;
        bool _disposed;
        bool _enableLogging;
        readonly object _logWriteSyncObj = new object();
        readonly Semaphore _triggerWrite;
        readonly List<IACCFEventLog> _eventLogs;
        readonly Thread _saveLogFileWorker;
        int _failureCounter;

        public event EventHandler<OneParamEventArg<int>> FailureCounterChangedEvent;

        ZENDAROEventLogManager() {
            // GetLog indexes this list by the enum's integer value, so the order here must match
            // the numbering of EventLogNameEnum. The second argument differs per log: 1000, 100,
            // 2500, 100 and 1000.
            _eventLogs = new List<IACCFEventLog> {
                                                     new ZENDAROEventLog(new ZENDAROEventLogWriter(EventLogNameEnum.System), 1000),
                                                     new ZENDAROEventLog(new ZENDAROEventLogWriter(EventLogNameEnum.Operation), 100),
                                                     new ZENDAROEventLog(new ZENDAROEventLogWriter(EventLogNameEnum.Debug), 2500),
                                                     new ZENDAROEventLog(new ZENDAROEventLogWriter(EventLogNameEnum.KeyStrokes), 100),
                                                     new ZENDAROEventLog(new ZENDAROEventLogWriter(EventLogNameEnum.SCPI), 1000)
                                                 };
            foreach (var log in _eventLogs) {
                log.RequestSavingLogEvent += OnRequestSavingLog;
            }

            // logging thread data
            _triggerWrite = new Semaphore(0, _eventLogs.Count);
            AllowTriggers = true;
            EnableLogging = true;

            // The worker is a background thread, so it does not keep the process alive if Dispose
            // is never called.
            _saveLogFileWorker = new OpenNETCF.Threading.Thread2(SaveOnTrigger) {
                                                                                    IsBackground = true,
                                                                                    Name = "EventLogThread"
                                                                                };
            _saveLogFileWorker.Start();
        }

        public static ZENDAROEventLogManager Instance() {
            // The first call constructs the manager and starts its worker thread; later calls
            // return the same object until Dispose sets the field back to null.
            return _instance ?? (_instance = new ZENDAROEventLogManager());
        }

        ~ZENDAROEventLogManager() {
            // release the semaphore so that the worker thread can get out of blocked wait
            if (_triggerWrite != null) {
                // The finalizer cannot join the thread, so it only wakes the worker and then
                // disposes the logs through Dispose(false).
                _triggerWrite.TryRelease();
            }

            Dispose(false);
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The handlers are removed on every call, including repeated ones, before the _disposed
        /// check.
        /// </summary>
        void Dispose(bool isDisposing) {
            if (_eventLogs == null) {
                return;
            }
            foreach (var log in _eventLogs) {
                log.RequestSavingLogEvent -= OnRequestSavingLog;
            }

            if (_disposed) {
                return;
            }

            // make the worker thread stop
            if (isDisposing) {
                if (_saveLogFileWorker != null) {
                    // AllowTriggers must be cleared before the release, so the woken worker leaves
                    // its loop after at most one more save.
                    AllowTriggers = false;

                    if (_triggerWrite != null) {
                        _triggerWrite.TryRelease();
                    }

                    // The 12 second join is longer than the 10 second wait interval, which gives
                    // the worker time to finish its current wait and save.
                    _saveLogFileWorker.Join(12000);
                }
            }

            foreach (var log in _eventLogs) {
                log.Dispose();
            }
            _instance = null;

            _disposed = true;
        }

        public int NumberOfLogs { get { return _eventLogs.Count; } }

        public bool EnableLogging {
            get { return _enableLogging; }
            set {
                // This takes the same lock the worker holds while saving, so changing the flag
                // waits for any save in progress to finish.
                lock (_logWriteSyncObj) {
                    _enableLogging = value;
                }
            }
        }

        internal int FailureCounter {
            get { return _failureCounter; }
            private set {
                _failureCounter = value;
                // The event fires on every set, even when the value does not change, for example
                // when clearing a counter that is already 0.
                FailureCounterChangedEvent.Fire(this, _failureCounter);
            }
        }

        internal bool AllowTriggers { get; set; }

        public IACCFEventLog GetLog(EventLogNameEnum logName) {
            // For example, a value of 2 selects the third log created in the constructor, the
            // Debug one. Any value outside 0 to 4 throws.
            var index = (int) logName;
            if (index < 0 || index >= NumberOfLogs) {
                throw new ArgumentOutOfRangeException("logName", "Event log name not recognized");
            }

            return _eventLogs[index];
        }

        public void SaveLogFiles() {
            foreach (var log in _eventLogs) {
                log.SaveLogFile();
            }
        }

        public void CopyLogFiles(string destinationFolder) {
            // The foreach casts each item to the concrete ZENDAROEventLog and throws
            // InvalidCastException for any other IACCFEventLog.
            foreach (ZENDAROEventLog log in _eventLogs) {
                log.CopyLogFile(destinationFolder);
            }
        }

        public void IncrementFailureCounter() { FailureCounter += 1; }

        public void ClearFailureCounter() { FailureCounter = 0; }

        public void ClearLogs() {
            // Each log first gets its default directories created, so clearing still works after
            // the folders have been removed.
            foreach (ZENDAROEventLog log in _eventLogs)
            {
                log.CreateDefaultLogDirs();
                log.Clear();
            }
        }

        public void LogsToXML() {
            foreach (ZENDAROEventLog log in _eventLogs) {
                log.ToXML();
            }
        }

        /*
        * Runs continuously on a separate thread.
        * Waits until a save is triggered, or TimeInterval at most, and, while logging is enabled,
        * saves all log files.
        */
        void SaveOnTrigger() {
            while (AllowTriggers) {
                // The return value is ignored: a release and a timeout both lead to the same save,
                // and only the wait time differs.
                _triggerWrite.WaitOne(TimeInterval, false);
                if (EnableLogging) {
                    lock (_logWriteSyncObj) {
                        SaveLogFiles();
                    }
                }
            }
        }

        void OnRequestSavingLog(object sender, EventArgs e) {
            // Requests from all logs share one semaphore whose maximum count is the number of
            // logs, so several requests before the worker wakes lead to extra save passes rather
            // than one per log.
            _triggerWrite.TryRelease();
        }
    }
}
