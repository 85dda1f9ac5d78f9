namespace ZENDARO.SysServices.EventLogs
{
    using System;
    using ZENDARO.Common.Events;
    using static SSEnum;

    /// <summary>
    /// This interface provides the access to the driver that handles writing logs to 
    /// their corresponding log files.
    /// </summary>
    public interface IEventLogManager : IDisposable
    {
        /// <summary>
        /// Gets the number of logs in this system
        /// </summary>
        int NumberOfLogs { get; }

        /// <summary>
        /// Gets and sets the state of the event logging for purpose of testing
        /// </summary>
        bool EnableLogging { get; set; }

        /// <summary>
        /// Gets the log file
        /// </summary>
        /// <param name="logName">Type of Log to retrieve</param>
        /// <returns>IEventLog for log requested; null if the log requested is not found</returns>
        IACCFEventLog GetLog(EventLogNameEnum logName);

        /// <summary>
        /// Saves entries in the queue to their corresponding log files
        /// </summary>
        void SaveLogFiles();

        /// <summary>
        /// Copies log files to a specified location
        /// </summary>
        /// <param name="destinationFolder">Path to destination folder</param>
        void CopyLogFiles(string destinationFolder);

        /// <summary>
        /// Increments the failure counter by one.
        /// </summary>
        void IncrementFailureCounter();

        /// <summary>
        /// Clears the failure counter
        /// </summary>
        void ClearFailureCounter();

        /// <summary>
        /// Clears all log entries from the queues
        /// </summary>
        void ClearLogs();

        /// <summary>
        /// Converts all log files to xml
        /// </summary>
        void LogsToXML();

        /// <summary>
        /// Raised when the values of the failure counter changed
        /// </summary>
        event EventHandler<OneParamEventArg<int>> FailureCounterChangedEvent;
    }
}
