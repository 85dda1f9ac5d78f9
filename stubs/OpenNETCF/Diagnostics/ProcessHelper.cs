// Stand-in for OpenNETCF.Diagnostics.ProcessHelper (Smart Device Framework): forwards to
// System.Diagnostics.
namespace OpenNETCF.Diagnostics
{
    public static class ProcessHelper
    {
        public static int GetCurrentProcessID()
        {
            return System.Diagnostics.Process.GetCurrentProcess().Id;
        }
    }
}
