using System.Xml.Serialization;
using static ZENDARO.Gui.Common.Menus.Enumerations;

namespace ZENDARO.Gui.MenuShortcutFactory
{
    /// <summary>
    /// Xml-compatible class
    /// for storing the information on shortcut button
    /// </summary>
    [System.Serializable()]
    [XmlTypeAttribute("ShortcutIcon")]
    public class ShortcutIcon
    {
        /// <summary>
        /// Application Mode
        /// </summary>
        [XmlElement("applicationMode")]
        public ApplicationMenus ApplicationMode { get; set; }

        /// <summary>
        /// Skin Type
        /// </summary>
        [XmlElement("skinType")]
        public SkinType SkinType { get; set; }

        /// <summary>
        /// Shortcut Type
        /// </summary>
        [XmlElement("shortcutType")]
        public ShortcutEnums.ShortcutType ShortcutType { get; set; }

        /// <summary>
        /// String value to crate the button
        /// </summary>
        [XmlElement("buttonText")]
        public string ButtonText { get; set; }

        /// <summary>
        /// Path to file
        /// </summary>
        [XmlElement("filePath")]
        public string FilePath { get; set; }

        /// <summary>
        /// What picture to show on the shortcut button
        /// </summary>
        [XmlElement("imageIndex")]
        public int ImageIndex { get; set; }

        /// <summary>
        /// What key the calling menu has
        /// </summary>
        [XmlElement("menuKey")]
        public int MenuKey { get; set; }

        /// <summary>
        /// Name of the collapsable panel
        /// </summary>
        [XmlElement("collapsablePanel")]
        public string CollapsablePanel { get; set; }

        /// <summary>
        /// Name of the collapsable menu
        /// </summary>
        [XmlElement("collapsableMenu")]
        public string CollapsableMenu { get; set; }

        /// <summary>
        /// MenuButtonValue
        /// </summary>
        [XmlElement("menuButtonValue")]
        public int MenuButtonValue { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public ShortcutIcon()
        {


        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="applicationMode">the application mode</param>
        /// <param name="shortcutType">the shortcut type</param>
        /// <param name="buttonText">The text on the button</param>
        /// <param name="filePath">A file path if it is a setup file</param>
        /// <param name="imageIndex">the index on the image to load</param>
        /// <param name="menuKey">the key of the menu</param>
        /// <param name="collapsablePanel">Name of the collapsablePanel it is to be placed in</param>
        /// <param name="collapsableMenu">Name of the collapsableMenu it is to be placed in</param>
        /// <param name="menuButtonValue">ID to identify which subbutton corresponds to this shortcutButton</param>
        public ShortcutIcon(ApplicationMenus applicationMode, ShortcutEnums.ShortcutType shortcutType,
        string buttonText, string filePath, int imageIndex, int menuKey, string collapsablePanel, string collapsableMenu, int menuButtonValue)
        {
            // Every value is taken as given, and imageIndex is not checked against
            // ShortcutEnums.ImageIndexEnum. SkinType is set by none of the constructors and keeps
            // the enum's default.
            ApplicationMode = applicationMode;
            ShortcutType = shortcutType;
            ButtonText = buttonText;
            FilePath = filePath;
            // ImageIndex is a position in ShortcutEnums.ImageIndexResx, whose order follows
            // ImageIndexEnum. For example, PowerMeterSetup is 5, the Power_Meter-S entry, and Max
            // is 17, the blank " " entry.
            ImageIndex = imageIndex;
            MenuKey = menuKey;
            CollapsablePanel = collapsablePanel;
            CollapsableMenu = collapsableMenu;
            MenuButtonValue = menuButtonValue;
        }

        /// <summary>
        /// Constructor
        /// Creates the ShortcutIcon-object for the menu buttons (not icon buttons)
        /// </summary>
        /// <param name="applicationMode">The applicationMode the shortcutbutton</param>
        /// <param name="buttonText">The text to display on the button</param>
        /// <param name="menuKey">The menu key value which the menu command has in the Microsoft.WindowsCE.Forms.MenuKeys-class</param>
        /// <param name="collapsablePanel">the name of the collapsable panel in which it is placed</param>
        /// <param name="collapsableMenu">The name of the collapsable menu in which it is placed</param>
        /// <param name="menuButtonValue">ID to identify which subbutton corresponds to this shortcutButton</param>
        public ShortcutIcon(ApplicationMenus applicationMode,
        string buttonText, int menuKey, string collapsablePanel, string collapsableMenu, int menuButtonValue)
        {
            // This is always a SoftKey shortcut, and the icon comes from the application mode
            // rather than from a parameter.
            ApplicationMode = applicationMode;
            ShortcutType = ShortcutEnums.ShortcutType.SoftKey;
            ButtonText = buttonText;
            // Empty rather than null, so XmlSerializer still writes a filePath element for menu
            // shortcuts.
            FilePath = string.Empty;
            MenuKey = menuKey;
            CollapsablePanel = collapsablePanel;
            CollapsableMenu = collapsableMenu;
            MenuButtonValue = menuButtonValue;
            // 0 is ImageIndexEnum.Blank, which stays for any mode not listed below.
            int index = 0;
            switch (applicationMode)
            {
                case ApplicationMenus.MenuPm:
                    index = (int)ShortcutEnums.ImageIndexEnum.PowerMeterMenu;
                    break;
                case ApplicationMenus.MenuCAAdvance:
                    index = (int)ShortcutEnums.ImageIndexEnum.CAAMenu;
                    break;
                case ApplicationMenus.MenuCAClassic:
                    index = (int)ShortcutEnums.ImageIndexEnum.ClassicVNAMenu;
                    break;
                case ApplicationMenus.MenuVna:
                    index = (int)ShortcutEnums.ImageIndexEnum.VNAMenu;
                    break;
                case ApplicationMenus.MenuDefault:
                    // The default menu is shown with the System icon.
                    index = (int)ShortcutEnums.ImageIndexEnum.SystemMenu;
                    break;
                case ApplicationMenus.MenuHiPm:
                    index = (int)ShortcutEnums.ImageIndexEnum.HiPMMenu;
                    break;
                case ApplicationMenus.MenuVVM:
                    index = (int)ShortcutEnums.ImageIndexEnum.VVMMenu;
                    break;
                case ApplicationMenus.MenuVIP:
                    index = (int)ShortcutEnums.ImageIndexEnum.VIPMenu;
                    break;
            }
            ImageIndex = index;
        }

        /// <summary>
        /// Constructor
        /// generates the ShortcutButton that calls a setup file or easytest file
        /// </summary>
        /// <param name="type">Specifies to generate either a setup file or a easytest file button</param>
        /// <param name="applicationMode">The applicationMode the shortcutbutton</param>
        /// <param name="filename">the filename to display on the button</param>
        /// <param name="filePath">the filepath of the file</param>
        public ShortcutIcon(ShortcutEnums.ShortcutType type, ApplicationMenus applicationMode, string filename, string filePath)
        {
            // MenuKey and MenuButtonValue are left at 0, and CollapsablePanel and CollapsableMenu
            // at null. XmlSerializer leaves the null strings out of the output.
            ApplicationMode = applicationMode;
            ButtonText = filename;
            FilePath = filePath;
            ShortcutType = type;

            int index = 0;
            // Switches on the property just assigned, which always equals type.
            switch (ShortcutType)
            {
                // Setup icons depend on the mode. MenuDefault and any unlisted mode keep Blank.
                case ShortcutEnums.ShortcutType.Setup:
                    switch (ApplicationMode)
                    {
                        case ApplicationMenus.MenuCAAdvance:
                            index = (int)ShortcutEnums.ImageIndexEnum.CAASetup;
                            break;
                        case ApplicationMenus.MenuCAClassic:
                            index = (int)ShortcutEnums.ImageIndexEnum.ClassicVNASetup;
                            break;
                        case ApplicationMenus.MenuVna:
                            index = (int)ShortcutEnums.ImageIndexEnum.VNASetup;
                            break;
                        case ApplicationMenus.MenuPm:
                            index = (int)ShortcutEnums.ImageIndexEnum.PowerMeterSetup;
                            break;
                        case ApplicationMenus.MenuHiPm:
                            index = (int)ShortcutEnums.ImageIndexEnum.HiPMSetup;
                            break;
                        case ApplicationMenus.MenuVVM:
                            index = (int)ShortcutEnums.ImageIndexEnum.VVMSetup;
                            break;
                        case ApplicationMenus.MenuVIP:
                            index = (int)ShortcutEnums.ImageIndexEnum.VIPSetup;
                            break;
                    }
                    break;
                // EasyTest files share one icon whatever the mode.
                case ShortcutEnums.ShortcutType.EasyTest:
                    index = (int)ShortcutEnums.ImageIndexEnum.EasyTestSetup;
                    break;
                // None or SoftKey passed to this constructor get the Blank icon.
                default:
                    break;
            }
            ImageIndex = index;
        }
    }
}
