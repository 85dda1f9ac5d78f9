/*
 * Keeps the most recent status messages, each with the local time it was added, in one shared,
 * lazily created instance. Add drops the oldest entry once the limit is reached. MessageList
 * returns a copy, oldest first.
 */
using System;
using System.Collections.Generic;

namespace ZENDARO.Gui.Common
{
    internal class StatusLog
    {
        #region Singleton
        private const int LogLimit = 50;
        private readonly Queue<StatusMessageInfo> _statusLog;
        private static StatusLog _instance;
        public static StatusLog Instance()
        {
            // Created on first use. There is no lock around the check and the assignment.
            return _instance ?? (_instance = new StatusLog());
        }
        #endregion

        private StatusLog()
        {
            _statusLog = new Queue<StatusMessageInfo>(LogLimit);
        }

        public List<StatusMessageInfo> MessageList
        {
            // Copies the queue oldest first, so callers can change the returned list without
            // touching the log.
            get { return new List<StatusMessageInfo>(_statusLog.ToArray()); }
        }

        public void Add(String message)
        {
            // The dequeue starts when the count reaches LogLimit - 1 = 49, so the queue never
            // holds more than 49 entries. The 50th Add removes the first message.
            if (_statusLog.Count >= (LogLimit-1)) _statusLog.Dequeue();
            _statusLog.Enqueue(new StatusMessageInfo
            {
                Message = message,
                Timestamp = DateTime.Now,
            });
        }

        public void Clear()
        {
            _statusLog.Clear();
        }
        public struct StatusMessageInfo
        {
            public DateTime Timestamp;
            public String Message;
        }
    }
}
