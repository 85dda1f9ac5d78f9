/*
 * Describes one event log. It has name and path strings, a cap on its entry count, its entry list
 * and a Deleted flag, along with clear, save and copy operations. Entries are added through
 * WriteBack or WriteThrough, which take the same six parameters. EntryAdded reports each new entry
 * to listeners together with a string.
 */
using System;
using System.Collections.Generic;
using ZENDARO.Common.Events;
using SSEnum = ZENDARO.SysServices.SysServicesEnumerations;

namespace ZENDARO.SysServices.EventLogs
{
    public interface IACCFEventLog
    {
        string LogName { get; }

        string LogPath { get; }

        string SetupFilesPath { get; }

        int MaxNumOfEntries { get; }

        /// <summary>
        /// The list itself is returned, so it is mutable. Changes made through it bypass WriteBack,
        /// WriteThrough and EntryAdded.
        /// </summary>
        List<IACCFEventLogEntry> Entries { get; }

        bool Deleted { get; }

        void Clear();

        void SaveLogFile();

        void CopyLogFile(string destination);

        /// <summary>
        /// The parameters match the fields of IACCFEventLogEntry except TimeStamp, which the caller
        /// does not supply.
        /// </summary>
        void WriteBack(SSEnum.EventLogEntryType type,
                       float temperature, string moduleName,
                       string message, string message2, string setupFile);

        /// <summary>
        /// The parameter list is identical to WriteBack's, so the two differ only in the method
        /// chosen, not in the data passed.
        /// </summary>
        void WriteThrough(SSEnum.EventLogEntryType type,
                          float temperature, string moduleName,
                          string message, string message2, string setupFile);

        event EventHandler<TwoParamEventArgs<string, IACCFEventLogEntry>> EntryAdded;
    }
}
