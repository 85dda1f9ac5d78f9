namespace ZENDARO
{
    using System;
    using System.IO;
    using System.Linq;
    using OpenNETCF.ToolHelp;
    using OpenNETCF.Reflection;
    using OpenNETCF.Windows.Forms;

    public static class ApplicationExtension
    {
        /// <summary>
        /// True when a process named ZENDARO.Gui.exe exists whose ID differs from this process, so
        /// the running instance does not count as another copy. Not only the first entry with that name
        /// is compared; every entry with that name is checked.
        /// </summary>
        public static bool IsAppRunning
        {
            get
            {
                bool busy = false;
                try
                {
                    ProcessEntry[] proc = ProcessEntry.GetProcesses();
                    ProcessEntry process = proc.FirstOrDefault(c => c.ToString() == "ZENDARO.Gui.exe" && c.ProcessID != unchecked((uint)OpenNETCF.Diagnostics.ProcessHelper.GetCurrentProcessID()));

                    if (process != null)
                    {
                        int currentProcessID = OpenNETCF.Diagnostics.ProcessHelper.GetCurrentProcessID();
                        // The unchecked cast keeps the same bits, so a negative int ID compares
                        // equal to its uint form instead of throwing.
                        if (process.ProcessID != unchecked((uint)currentProcessID))
                        { 
                            busy = true;
                        }
                    }
                }
                catch (Exception)
                {
                }
                return busy;
            }
        }

        public static bool IsMonitorRunning
        {
            get
            {
                bool busy = false;
                // Any failure while listing processes is swallowed, and the property reports
                // false.
                try
                {
                    ProcessEntry[] proc = ProcessEntry.GetProcesses();
                    busy = proc.Any(c => c.ToString() == "ZENDARO.SysMonitor.exe");

                }
                catch (Exception)
                {
                }
                return busy;
            }
        }

        private static string StartupPath
        {
            get
            {
                return Path.GetDirectoryName(Assembly2.GetEntryAssembly().GetName().CodeBase);
            }
        }
    }
}
