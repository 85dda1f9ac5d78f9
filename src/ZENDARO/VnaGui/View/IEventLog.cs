using ZENDARO.SysServices.EventLogs;
using System;
using System.ComponentModel;

namespace ZENDARO.VnaGui.View
{
    /// <summary>
    /// The interface defines the Event Log.
    /// </summary>
    public interface IEventLog : INotifyPropertyChanged
    {
        /// <summary>
        /// Gets or sets the active log's name.
        /// </summary>
        GuiEnum.EventLogName ActiveLogName { get; set; }

        /// <summary>
        /// Gets the instance of the active log.
        /// </summary>
        ZENDARO.SysServices.EventLogs.IACCFEventLog ActiveLog { get; set; }

        /// <summary>
        /// Saves log to file.
        /// </summary>
        /// <param name="logName">Name of the log to save to file.</param>
        /// <param name="filename">Filename of the log to be saved.</param>
        void SaveLogToFile(GuiEnum.EventLogName logName, string filename);

        /// <summary>
        /// Retrieves current log into memory.
        /// </summary>
        /// <returns>Log class retrieved into memory.</returns>
        IACCFEventLog OpenLogFile(string filename);

        /// <summary>
        /// Clears the specified event log.
        /// </summary>
        /// <param name="logName"></param>
        void ClearLog(GuiEnum.EventLogName logName);

        /// <summary>
        /// Event to be raised on SaveLogToFile
        /// </summary>
        event EventHandler SaveLogToFileEvent;

        /// <summary>
        /// Event to be raised on OpenLogFile
        /// </summary>
        event EventHandler OpenLogFileEvent;

        /// <summary>
        /// Event to be raised on ClearLog
        /// </summary>
        event EventHandler ClearLogEvent;
    }
}
