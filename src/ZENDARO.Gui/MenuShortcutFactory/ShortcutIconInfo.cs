using System.Collections.Generic;
using System.Xml.Serialization;

namespace ZENDARO.Gui.MenuShortcutFactory
{
    /// <summary>
    /// UI storage
    /// </summary>
    [System.Serializable()]
    [XmlRootAttribute("ShortcutIconInfo")]
    public class ShortcutIconInfo
    {
        /// <summary>
        /// Version
        /// </summary>
        [XmlElement("version")]
        public string Version { get; set; }

        /// <summary>
        /// The arrangement of the dialog
        /// </summary>
        [XmlArray("ShortcutIconSideList")]
        public List<List<ShortcutIcon>> ShortcutIconSideList { get; set; }

        /// <summary>
        /// The arrangement of the dialog
        /// </summary>
        [XmlArray("shortcutIconMainList")]
        public List<List<ShortcutIcon>> ShortcutIconMainList { get; set; }
        /// <summary>
        /// Void ctor
        /// </summary>
        public ShortcutIconInfo() { }
    }
}
