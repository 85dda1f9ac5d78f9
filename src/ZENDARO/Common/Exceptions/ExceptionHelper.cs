using System;
using System.IO;
using ZENDARO.Common.Utilities;

namespace ZENDARO.Common.Exceptions
{
    /// <summary>
    /// Writes crash reports to the crash dump folder, one file per minute
    /// (\User\EventLog\CrashDump\yyyy-MM-dd_HHmm.txt).
    /// </summary>
    public static class ExceptionHelper
    {
        public static bool WriteExceptionToFile(Exception exception)
        {
            return WriteExceptionToFile(exception.ToString());
        }

        /// <summary>
        /// Returns false when the report could not be written; it never throws.
        /// </summary>
        public static bool WriteExceptionToFile(string report)
        {
            string fileName = Constants.CrashDumpDir + DateTime.Now.ToString("yyyy-MM-dd_HHmm") + ".txt";
            try
            {
                if (!Directory.Exists(Constants.CrashDumpDir))
                    Directory.CreateDirectory(Constants.CrashDumpDir);
                using (var sw = new StreamWriter(fileName))
                {
                    sw.WriteLine(report);
                }
            }
            catch
            {
                return false;
            }
            return true;
        }
    }
}
