/*
 * Buffers event-log entries in a locked queue and writes them through a separate writer in
 * batches, rolling the log over to an archive when it fills. WriteThrough and WriteBack only
 * enqueue and raise RequestSavingLogEvent, either at once or when the queue passes its limit. The
 * entries reach the writer only when SaveLogFile drains the queue. EntryCount tracks the entries
 * in the current log file, starting from the writer's count. Dispose flushes pending entries,
 * converts the text log to XML and releases the writer.
 */
using System;
using System.Collections.Generic;
using static ZENDARO.SysServices.SSEnum;
using ZENDARO.Common.Extensions;

namespace ZENDARO.SysServices.EventLogs
{
    internal class ZENDAROEventLog : IACCFEventLog, IDisposable
    {
        /// <summary>
        /// A write-back request is raised only when the queue holds more than this: the 51st queued
        /// entry triggers it.
        /// </summary>
        private const Int32 QueueLimit = 50;

        #region Enum

        private enum ZENDAROEventLogWriteType
        {
            WriteThrough,
            WriteBack,
        }

        #endregion Enum

        #region Public Events

        public event EventHandler RequestSavingLogEvent;
        #endregion Public Events

        /// <summary>
        /// False by default, so every entry is dropped until EnableWrite is set.
        /// </summary>
        private Boolean _isWriteEnabled;
        private readonly Object _queueLock = new Object();
        private readonly Queue<IACCFEventLogEntry> _logEntryQueue = new Queue<IACCFEventLogEntry>();
        private readonly ZENDAROEventLogWriter _writer;

        #region Constructor

        public ZENDAROEventLog(ZENDAROEventLogWriter eventLogWriter, Int32 maxNumOfEntries)
        {
            if (null == eventLogWriter)
            {
                throw new ArgumentException("Writer is null");
            }
            if (maxNumOfEntries <= 0)
            {
                throw new ArgumentException("EventLog has bad arguments", "maxNumOfEntries");
            }

            MaxNumOfEntries = maxNumOfEntries;

            _writer = eventLogWriter;
            // Counting entries already in the file makes the rollover threshold include them.
            EntryCount = _writer.GetLogCount();
        }

        #endregion Constructor

        #region IDisposable Members

        public void Dispose()
        {
            // Pending entries are written before the XML conversion so it includes them; the
            // writer is disposed last.
            SaveLogFile();
            _writer.CreateXMLEventLogFromText(EntryCount);    
            _writer.Dispose();
            GC.SuppressFinalize(this);
        }

        #endregion IDisposable Members

        #region Public Properties

        public Boolean EnableWrite 
        { 
            get { return _isWriteEnabled; }
            set { _isWriteEnabled = value; }
        }

        public EventLogNameEnum LogType { get { return _writer.LogType; } }

        public String LogPath { get { return _writer.LogPath; } }

        public Int32 MaxNumOfEntries { get; private set; }

        public Int32 EntryCount { get; private set; }

        #endregion Public Properties

        #region Public Method

        public void Clear()
        {
            _writer.Clear();
            // The queue is left alone, so pending entries are still written at the next save.
            EntryCount = 0;                
        }

        public void SaveLogFile()
        {
            // Returns without taking the lock when nothing is pending.
            if (_logEntryQueue.Count == 0)
            {
                return;
            }

            Boolean appendResult;

            lock (_queueLock)
            {
                while (_logEntryQueue.Count > 0)                
                {                    
                     // RemoveEntry locks the same object again; a C# lock is re-entrant on one
                     // thread, so this nesting does not block.
                     appendResult = _writer.AppendToLog(RemoveEntry());
                     if (appendResult)
                     {
                         EntryCount++;
                     }
                                                    
                    // Either a failed append or a full file archives the log. With MaxNumOfEntries
                    // 100 and EntryCount 99, a successful append makes 100, the log is archived
                    // and the count is reset to 0. A failed append is not counted, but still
                    // archives and resets, and the loop goes on with the next entry.
                    if ((!appendResult) ||
                        (EntryCount >= MaxNumOfEntries))
                    {
                        _writer.ArchiveLog(EntryCount);
                        EntryCount = 0;
                    }
                }
            }
        }

        public void CopyLogFile(String destinationFolder)
        {
            _writer.CopyLogFile(destinationFolder, EntryCount);
        }

        public void WriteThrough(IACCFEventLogEntry entry)
        {
            WriteEntry(ZENDAROEventLogWriteType.WriteThrough, entry);
        }

        public void WriteBack(IACCFEventLogEntry entry)
        {
            WriteEntry(ZENDAROEventLogWriteType.WriteBack, entry);
        }

        public void CreateDefaultLogDirs()
        {
            _writer.CreateLogDirectories();
        }

        public void ToXML()
        {
            _writer.CreateXMLEventLogFromText(EntryCount);    

        }
        #endregion Public Methods

        #region Private Method

        private void AddEntry(IACCFEventLogEntry entry)
        {
            lock (_queueLock)
            {
                _logEntryQueue.Enqueue(entry);                
            }
        }

        private IACCFEventLogEntry RemoveEntry()
        {
            IACCFEventLogEntry result;

            lock(_queueLock)
            {
                result = _logEntryQueue.Dequeue();
            }

            return result;
        }

        private void WriteEntry(ZENDAROEventLogWriteType writeType, IACCFEventLogEntry entry)
        {
            if (null == entry)
            {
                return;
            }

            if (!_isWriteEnabled)
            {
                return;
            }

            if (writeType == ZENDAROEventLogWriteType.WriteThrough)
            {
                AddEntry(entry);
                // This only asks for a save; the entry stays queued until SaveLogFile runs.
                RequestSavingLogEvent.Fire(this);
                return;
            }

            // write back
            AddEntry(entry);
            
            // Once past the limit, each further write-back raises the request again until the
            // queue is drained.
            if (_logEntryQueue.Count > QueueLimit)
            {
                RequestSavingLogEvent.Fire(this);  
            }            
        }

        #endregion Private Methods
    }
}
