using System;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace ZENDARO.Gui.Common
{
    /// <summary>
    /// The GUI's language strings. Program.Main names the resource set (ResourceName), where its
    /// language files lie (ResourceLocation) and the assembly that carries it (CallingAssembly);
    /// GetString looks a string up in the current Culture, and setting Culture tells every
    /// screen through CultureChanged so that it can redraw its texts.
    /// </summary>
    public class ResourceManager
    {
        private static readonly ResourceManager instance = new ResourceManager();
        private System.Resources.ResourceManager resources;
        private CultureInfo culture = CultureInfo.CurrentUICulture;

        public static ResourceManager Instance
        {
            get { return instance; }
        }

        public string ResourceName { get; set; }

        public string ResourceLocation { get; set; }

        public Assembly CallingAssembly { get; set; }

        public event EventHandler CultureChanged;

        public CultureInfo Culture
        {
            get { return culture; }
            set
            {
                culture = value;
                var handler = CultureChanged;
                if (handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// The string of that name in the current culture (falling back to the neutral one); the
        /// name itself where the resource set has no such string (null for no name: menus ask
        /// before their name is set).
        /// </summary>
        public string GetString(string name)
        {
            var set = Resources;
            var text = set == null || name == null ? null : set.GetString(name, culture);
            return text ?? name;
        }

        private System.Resources.ResourceManager Resources
        {
            get
            {
                if (resources == null && CallingAssembly != null && ResourceName != null)
                {
                    // The resource set is embedded in the calling assembly under its namespace,
                    // e.g. "ZENDARO.Gui.VnaLanguages.VnaLanguages.resources".
                    var suffix = "." + ResourceName + ".resources";
                    var manifestName = CallingAssembly.GetManifestResourceNames().FirstOrDefault(n => n.EndsWith(suffix));
                    if (manifestName != null)
                    {
                        resources = new System.Resources.ResourceManager(manifestName.Substring(0, manifestName.Length - ".resources".Length), CallingAssembly);
                    }
                }
                return resources;
            }
        }
    }
}
