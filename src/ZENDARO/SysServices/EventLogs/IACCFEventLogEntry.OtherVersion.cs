/*
 * Gives a read-only record of one log entry: type, two message strings, module, setup file name, a
 * float temperature and a DateTime stamp.
 */
using System;
using SSEnum = ZENDARO.SysServices.SysServicesEnumerations;

namespace ZENDARO.SysServices.EventLogs
{
    public interface IACCFEventLogEntry
    {
        SSEnum.EventLogEntryType EntryType { get; }

        string Message { get; }

        string Message2 { get; }

        string ModuleName { get; }

        string SetupFileName { get; }

        float Temperature { get; }

        /// <summary>
        /// This is the only field not passed to WriteBack or WriteThrough.
        /// </summary>
        DateTime TimeStamp { get; }
    }
}
