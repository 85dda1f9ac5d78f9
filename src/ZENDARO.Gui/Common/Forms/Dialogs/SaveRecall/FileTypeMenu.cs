/*
 * Provides the collapsible menu from which the user picks a file type in the save/recall dialog,
 * using a single n-way selection button. The button starts with one placeholder item, and each
 * menu activation rebuilds its item list from the controller's file info list. The menu relays
 * itself out whenever the button resizes, and that resize subscription is removed on disposal.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.Common.Menus.MenuItems;

namespace ZENDARO.Gui.Common.Forms.Dialogs.SaveRecall
{
    /// <summary>
    /// Menu to allow user to select the file type.
    /// </summary>
    public class FileTypeMenu : CollapsibleMenu
    {
        #region Member
        /// <summary>
        /// File Type button
        /// </summary>
        private NSelectionButton _menuFileType;
        /// <summary>
        /// Placeholder list used until real file types are loaded; the same array serves as both
        /// item names and menu names.
        /// </summary>
        private readonly string[] _defaultType = new[] { "None" };
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public FileTypeMenu()
        {
            KeyName = "FileTypeMenu";
        }
        #endregion

        #region Properties
        public IButton FileTypeButton
        {
            get { return _menuFileType; }
        }
        #endregion

        #region Override Methods
        /// <summary>
        /// Initialize the display menu
        /// </summary>
        protected override void InitializeMenus()
        {
            _menuFileType = new NSelectionButton
                {
                    ImageResx = NSelectionButtonImageResx,
                    NItemsName = _defaultType,
                    MenuKeyName = "FileType",
                    MenuNames = _defaultType,
                    ShortcutAllowed = false,
                };
            _menuFileType.Resize += MenuFileTypeResize;
            AddControl(_menuFileType);
        }

        private void MenuFileTypeResize(object sender, System.EventArgs e)
        {
            // Relays out the whole menu each time the selection button changes size.
            UpdateLayout();
        }

        internal override void HandleMenuActivation()
        {
            base.HandleMenuActivation();
            // With no controller or no AppManager the item list is left as it was.
            if (MenuCtrl != null && MenuCtrl.AppManager != null)
            {
                if (MenuCtrl.AppManager.SaveRecallInfoList != null)
                {
                    var saveRecallInfos = ((SaveRecallFileMenuController) MenuCtrl).GetFileInfoList();
                    var fileTypes = new List<string>();
                    // Each entry is the description, a line break, then the extension in
                    // parentheses; description Image with extension .png gives "Image\n(.png)".
                    fileTypes.AddRange(from element in saveRecallInfos
                        select element.Description + "\n(" + element.FileExtension + ")");
                    _menuFileType.NItemsName = fileTypes.ToArray();
                }
                else
                {
                    // A null info list resets the button to the single None item.
                    _menuFileType.NItemsName = new[] {"None"};
                }
            }
        }
        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();
            Header = ResourceManager.Instance.GetString("FileType");
        }

        protected override void OnDisposing()
        {
            base.OnDisposing();
            // Detaches the handler registered in InitializeMenus.
            _menuFileType.Resize -= MenuFileTypeResize;
        }
        #endregion
    }
}
