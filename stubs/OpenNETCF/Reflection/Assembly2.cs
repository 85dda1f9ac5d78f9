// Stand-in for OpenNETCF.Reflection.Assembly2 (Smart Device Framework): forwards to
// System.Reflection.
using System.Reflection;

namespace OpenNETCF.Reflection
{
    public static class Assembly2
    {
        public static Assembly GetEntryAssembly()
        {
            return Assembly.GetEntryAssembly();
        }
    }
}
