/*
 * Hands out logs by enum name and saves or recalls them, either all together or one log to or from
 * a named file.
 */
using SSEnum = ZENDARO.SysServices.SysServicesEnumerations;

namespace ZENDARO.SysServices.EventLogs
{
    public interface IEventLogManager
    {
        IACCFEventLog GetLog(SSEnum.EventLogNameEnum logName);

        void SaveLogFiles();

        void RecallLogFiles();

        void SaveLogFile(SSEnum.EventLogNameEnum logName, string fileName);

        /// <summary>
        /// Recall takes only a file name with no log name, unlike SaveLogFile.
        /// </summary>
        void RecallLogFile(string fileName);
    }
}
