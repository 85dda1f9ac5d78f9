using System.Diagnostics;

namespace SonicHWLib.DebugOutput
{
    /// <summary>
    /// Debug log of the hardware library; each line is tagged with its subsystem.
    /// </summary>
    public static class DriverLog
    {
        public static void WriteLine(string message, CategoryEnum category)
        {
            Trace.WriteLine(message, category.ToString());
        }
    }
}
