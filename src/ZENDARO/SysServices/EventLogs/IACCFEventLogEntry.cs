namespace ZENDARO.SysServices.EventLogs
{
    using System;
    using static SSEnum;

    /// <summary>
    /// One event log record. Temperature and AdditionalMessage are meaningful only when their
    /// matching validity flag is true, so readers should check IsTemperatureValid and
    /// IsAdditionalMessageValid before using them.
    /// </summary>
    public interface IACCFEventLogEntry
    {
        /// <summary>
        /// Gets the type of an event log entry
        /// </summary>
        EventLogEntryType EntryType { get; }
        
        /// <summary>
        /// Gets the message of an event log entry
        /// </summary>
        string Message { get; }
        
        /// <summary>
        /// Gets additional message of an event log entry
        /// </summary>
        string AdditionalMessage { get; }
        
        /// <summary>
        /// Gets the module name of an event log entry
        /// </summary>
        string ModuleName { get; }
        
        /// <summary>
        /// Gets the temperature of an event log entry
        /// </summary>
        float Temperature { get; }
        
        /// <summary>
        /// Gets the time of an event log entry
        /// </summary>
        DateTime TimeStamp { get; }
        
        /// <summary>
        /// Gets whether the additional message is valid
        /// </summary>
        bool IsAdditionalMessageValid { get; }
        
        /// <summary>
        /// Gets whether the temperature is valid
        /// </summary>
        bool IsTemperatureValid { get; }
    }
}
