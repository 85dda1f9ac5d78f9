namespace ZENDARO.SysServices.EventLogs
{
    using System;
    using static SSEnum;

    /// <summary>
    /// This interface decscribes the abilities of an event log stub
    /// </summary>
    public interface IACCFEventLog : IDisposable
    {
        /// <summary>
        /// Gets the type of the log
        /// </summary>
        EventLogNameEnum LogType { get; }

        /// <summary>
        /// Gets the path to a log file
        /// </summary>
        string LogPath { get; }

        /// <summary>
        /// Gets and sets the state of the event logging for purpose of testing
        /// </summary>
        bool EnableWrite { get; set; }

        /// <summary>
        /// Gets the maximum number of entries allowable in one instance of a log file
        /// </summary>
        int MaxNumOfEntries { get; }

        /// <summary>
        /// Gets the current number of entries
        /// </summary>
        int EntryCount { get; }

        /// <summary>
        /// Clears all entires from the queue
        /// </summary>
        void Clear();

        /// <summary>
        /// Saves collected log entries to a log file
        /// </summary>
        void SaveLogFile();

        /// <summary>
        /// Copies a log file to the specified destination
        /// </summary>
        /// <param name="destinationFolder">Folder/path to the destination</param>
        void CopyLogFile(string destinationFolder);

        /// <summary>
        /// Stores entry in the cache but will be written to file later
        /// </summary>
        /// <param name="entry">Entry to be stored in the cache</param>
        void WriteBack(IACCFEventLogEntry entry);

        /// <summary>
        /// Stores entry in the cache and gets immediately logged to the file
        /// </summary>
        /// <param name="entry">Entry to be stored in the cache</param>
        void WriteThrough(IACCFEventLogEntry entry);

        /// <summary>
        /// Fired when log needs to be saved to a file
        /// </summary>
        event EventHandler RequestSavingLogEvent;
    }
}
