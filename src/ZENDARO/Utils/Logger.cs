/*
 * Provides the executing assembly's directory from its CodeBase, computed on first use and then
 * cached in a static field.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace Utils
{
    internal class Logger
    {
        static string m_AppDir = string.Empty;

        public static string GetAppDir
        {
            get 
            {
                // An empty string marks the cache as not yet filled.
                if (string.Empty.Equals(m_AppDir))
                {
                    m_AppDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase);
                }
                return m_AppDir; 
            }
            
        }
        

        public static void Log(string message)
        {
        }
    }
}
