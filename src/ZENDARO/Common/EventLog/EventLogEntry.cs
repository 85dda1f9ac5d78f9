/*
 * Holds one event log record that cannot change after construction. Its constructors chain from
 * the basic form, adding an optional temperature and then an optional additional message, and the
 * text fields are trimmed on the way in.
 */
using System;
using ZENDARO.SysServices.EventLogs;
using static ZENDARO.SysServices.SSEnum;

namespace ZENDARO.Common.EventLog
{
    public class EventLogEntry: IACCFEventLogEntry
    {
        public EventLogEntry(DateTime timeStamp, EventLogEntryType entryType, string moduleName, string message)
        {
            TimeStamp = timeStamp;
            // moduleName and message must not be null, since Trim is called on them.
            ModuleName = moduleName.Trim();
            EntryType = entryType;
            Message = message.Trim();
        }

        public EventLogEntry(DateTime timeStamp, EventLogEntryType entryType, string moduleName, float? temperature,  string message)
            : this(timeStamp, entryType, moduleName, message)
        {
            // A null temperature is stored as 0 and flagged invalid, so readers must check
            // IsTemperatureValid before using the value.
            Temperature = temperature ?? 0; 
            IsTemperatureValid = temperature != null;
        }

        public EventLogEntry(DateTime timeStamp, EventLogEntryType entryType, string moduleName, float? temperature, string message, string additionalMessage)
            : this(timeStamp, entryType, moduleName, temperature, message)
        {
            AdditionalMessage = additionalMessage.Trim();
            // The check uses the untrimmed argument, so a whitespace-only value becomes an empty
            // AdditionalMessage that is still flagged valid; a null value throws at Trim first.
            IsAdditionalMessageValid = !string.IsNullOrEmpty(additionalMessage);
        }

        public DateTime TimeStamp { get; private set; }
        public float Temperature { get; private set; }
        public string AdditionalMessage { get; private set; }
        public string ModuleName { get; private set; }
        public EventLogEntryType EntryType { get; private set; }
        public string Message { get; private set; }
        public bool IsTemperatureValid { get; private set; }
        public bool IsAdditionalMessageValid { get; private set; }
    }
}
