using System.IO;
using System.Reflection;
using System;

namespace EvreRex.Common.Environment
{
    public static class EnvironmentInformation
    {
        private static String myAppPath = String.Empty;

        /// <summary>
        /// Returs application directory
        /// </summary>
        /// <returns></returns>
        public static String GetAppPath()
        {
            // An empty string means "not yet computed"; after the first call the cached value is
            // returned.
            if (String.Empty.Equals(myAppPath))
            {
                // This is the assembly containing this class, so the folder is this library's
                // location, which is not necessarily the entry executable's.
                Assembly aAssembly = Assembly.GetExecutingAssembly();
                string path = new Uri(aAssembly.GetName().CodeBase).LocalPath;
                myAppPath = Path.GetDirectoryName(path);
            }
            return myAppPath;
        }

        /// <summary>
        /// Combines current app execution path with file name
        /// </summary>
        /// <param name="fileName">Valid file name existing on the same directory as the executable</param>
        /// <returns>A valid path to a file with file name on the same directory as the executable</returns>
        public static String CombineFilenameWidthAppPath(String fileName)
        {
            return Path.Combine(EnvironmentInformation.GetAppPath(), fileName);
        }
    }
}
