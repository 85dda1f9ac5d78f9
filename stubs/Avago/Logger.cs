// Stands in for Avago.ATF.Logger.Logger: debug messages go to System.Diagnostics.Trace.
using System.Diagnostics;

namespace Avago.ATF.Logger
{
    public static class Logger
    {
        public static void LogDebug(string format, params object[] args)
        {
            Trace.WriteLine(string.Format(format, args), "Debug");
        }
    }
}
