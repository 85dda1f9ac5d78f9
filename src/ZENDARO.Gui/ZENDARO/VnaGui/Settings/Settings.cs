/*
 * Loads ten boolean flags from ReleaseSettings.xml in the executable directory, once, in the
 * static constructor, and exposes each as a static property that parses or stores its text in
 * MSettings. Values are matched to keys by position: the n-th child of the root's first child
 * supplies the value for the n-th key, whatever key attribute it carries. Update rewrites the
 * whole file as configuration/appSettings/add elements with key and value attributes, the layout
 * the loader reads back. Property setters change only memory until Update is called.
 */
using System;
using System.IO;
using System.Xml;
using System.Text;

using ZENDARO.Common.Utilities;

namespace ZENDARO.VnaGui.Settings
{
    public class Settings
    {
        #region Private Variables

        static readonly string MSettingsPath;
        static readonly NameValueCollection MSettings;
        #endregion

        #region Constructor

        static Settings()
        {
            // Exists stays false when the file is missing or loading throws; MSettings is then
            // null or only partly filled. The properties and Update all use MSettings, so Exists
            // is the check to make before calling them.
            Exists = false;

            MSettingsPath = Constants.ExecutableDirectory;
            MSettingsPath += "ReleaseSettings.xml";
            
            if (!File.Exists(MSettingsPath))
            {
                return;
            }

            try
            {
                var doc = new XmlDocument();
                doc.Load(MSettingsPath);

                var rootNode = doc.DocumentElement;

                // If any of the first ten children, or its value attribute, is missing, Item or
                // the indexer returns null. The exception that follows is caught below and leaves
                // Exists false.
                XmlNodeList nodesList = rootNode.ChildNodes.Item(0).ChildNodes;

                MSettings = new NameValueCollection();

                MSettings.Add("AllowMinimize", nodesList.Item(0).Attributes["value"].Value);
                MSettings.Add("AllowMonitoring", nodesList.Item(1).Attributes["value"].Value);
                MSettings.Add("MonitorActionQueue", nodesList.Item(2).Attributes["value"].Value);
                MSettings.Add("MonitorExecution", nodesList.Item(3).Attributes["value"].Value);
                MSettings.Add("MonitorPostProcessing", nodesList.Item(4).Attributes["value"].Value);
                MSettings.Add("MonitorRFCal", nodesList.Item(5).Attributes["value"].Value);
                MSettings.Add("MonitorSystem", nodesList.Item(6).Attributes["value"].Value);
                MSettings.Add("MonitorStateMachine", nodesList.Item(7).Attributes["value"].Value);
                MSettings.Add("MonitorView", nodesList.Item(8).Attributes["value"].Value);
                MSettings.Add("MonitorSCPI", nodesList.Item(9).Attributes["value"].Value);
            }
            catch (Exception)
            {
                Exists = false;
                return;
            }
            // Reached only after all ten values have been added.
            Exists = true;
        }

        #endregion

        #region Properties

        public static bool Exists { get; internal set; }

        #endregion

        #region Methods

        /// <summary>
        /// Updates the settings file
        /// </summary>
        public static void Update()
        {
            // XmlTextWriter creates or overwrites the file. Keys and values go out through
            // WriteRaw, so they are written as-is, without escaping; values set through the
            // properties are bool text, True or False.
            var settingsWriter = new XmlTextWriter(MSettingsPath, Encoding.UTF8);

            settingsWriter.WriteStartDocument();

            settingsWriter.WriteStartElement("configuration");
            settingsWriter.WriteStartElement("appSettings");

            // Written in index order; the loader maps values by position, so the n-th add element
            // must stay the n-th key.
            for (int index = 0; index < MSettings.Count; index++)
            {
                settingsWriter.WriteStartElement("add");
                settingsWriter.WriteStartAttribute("key", String.Empty);
                settingsWriter.WriteRaw(MSettings.GetKey(index));
                settingsWriter.WriteEndAttribute();
                settingsWriter.WriteStartAttribute("value", String.Empty);
                settingsWriter.WriteRaw(MSettings.Get(MSettings.GetKey(index)));
                settingsWriter.WriteEndAttribute();
                settingsWriter.WriteEndElement();
            }
            settingsWriter.WriteEndElement();
            settingsWriter.WriteEndElement();
            settingsWriter.Close();
        }
        #endregion
        #region static properties

        /// <summary>
        /// Convert.ToBoolean accepts True or False in any letter case and returns false for a null
        /// string; any other text throws FormatException. Each setter stores the bool's ToString
        /// text, True or False.
        /// </summary>
        public static bool AllowMinimize
        {
            get { return Convert.ToBoolean(MSettings.Get("AllowMinimize")); }
            set { MSettings.Set("AllowMinimize", value.ToString()); }
        }

        public static bool AllowMonitoring
        {
            get { return Convert.ToBoolean(MSettings.Get("AllowMonitoring")); }
            set { MSettings.Set("AllowMonitoring", value.ToString()); }
        }

        public static bool MonitorActionQueue
        {
            get { return Convert.ToBoolean(MSettings.Get("MonitorActionQueue")); }
            set { MSettings.Set("MonitorActionQueue", value.ToString()); }
        }

        public static bool MonitorExecution
        {
            get { return Convert.ToBoolean(MSettings.Get("MonitorExecution")); }
            set { MSettings.Set("MonitorExecution", value.ToString()); }
        }

        public static bool MonitorPostProcessing
        {
            get { return Convert.ToBoolean(MSettings.Get("MonitorPostProcessing")); }
            set { MSettings.Set("MonitorPostProcessing", value.ToString()); }
        }

        public static bool MonitorRFCal
        {
            get { return Convert.ToBoolean(MSettings.Get("MonitorRFCal")); }
            set { MSettings.Set("MonitorRFCal", value.ToString()); }
        }

        public static bool MonitorSystem
        {
            get { return Convert.ToBoolean(MSettings.Get("MonitorSystem")); }
            set { MSettings.Set("MonitorSystem", value.ToString()); }
        }

        public static bool MonitorStateMachine
        {
            get { return Convert.ToBoolean(MSettings.Get("MonitorStateMachine")); }
            set { MSettings.Set("MonitorStateMachine", value.ToString()); }
        }

        public static bool MonitorView
        {
            get { return Convert.ToBoolean(MSettings.Get("MonitorView")); }
            set { MSettings.Set("MonitorView", value.ToString()); }
        }

        public static bool MonitorSCPI
        {
            get { return Convert.ToBoolean(MSettings.Get("MonitorSCPI")); }
            set { MSettings.Set("MonitorSCPI", value.ToString()); }
        }
        #endregion
    }
}
