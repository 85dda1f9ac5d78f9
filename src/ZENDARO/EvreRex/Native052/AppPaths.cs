using System;
using System.IO;
using System.Reflection;

namespace EvreRex.Native052;

/// <summary>
/// Utility class for acquiring the installation path
/// of the executing assembly
/// </summary>
internal sealed class AppPaths
{
    public AppPaths() { }

    static string InstallPath = string.Empty;
    internal static string GetAppDirectory()
    {
        if (string.Empty.Equals(InstallPath))
        {
            Assembly exeassembly = Assembly.GetExecutingAssembly();
            InstallPath = System.IO.Path.GetDirectoryName(exeassembly.GetName().CodeBase);
        }

        return InstallPath;
    }
}
