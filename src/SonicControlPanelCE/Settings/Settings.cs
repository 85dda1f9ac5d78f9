using System;
using System.IO;
using System.Reflection;
using System.Xml;

namespace SonicControlPanelCE.Settings
{
    /// <summary>
    /// The control panel's start-up settings, read from the plain XML file SonicControlPanelCE.xml
    /// beside the exe:
    /// <code>
    /// &lt;Settings&gt;
    ///   &lt;AppMainForm&gt;Bootstrap&lt;/AppMainForm&gt;
    ///   &lt;AppStartupDriver&gt;KittyHawk&lt;/AppStartupDriver&gt;
    /// &lt;/Settings&gt;
    /// </code>
    /// AppMainForm "Bootstrap" starts frmBootstrap instead of frmMain; AppStartupDriver
    /// "KittyHawk" selects that instrument, "Sonic" also enables the option board. A setting
    /// that is missing, or the whole file, reads as an empty string.
    /// </summary>
    public static class Settings
    {
        public const string FileName = "SonicControlPanelCE.xml";

        /// <summary>
        /// The settings file, in the folder of the exe.
        /// </summary>
        public static string FilePath
        {
            get
            {
                string exe = new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath;
                return Path.Combine(Path.GetDirectoryName(exe), FileName);
            }
        }

        public static bool Exists
        {
            get { return File.Exists(FilePath); }
        }

        public static string AppMainForm
        {
            get { return Read("AppMainForm"); }
        }

        public static string AppStartupDriver
        {
            get { return Read("AppStartupDriver"); }
        }

        private static string Read(string name)
        {
            if (!Exists)
            {
                return string.Empty;
            }
            XmlDocument document = new XmlDocument();
            document.Load(FilePath);
            XmlNode node = document.DocumentElement == null ? null : document.DocumentElement.SelectSingleNode(name);
            return node == null ? string.Empty : node.InnerText.Trim();
        }
    }
}
