/*
 * Provides a collapsible menu holding a single action button whose caption and click action follow
 * a SaveRecallMenuTheme. InitializeMenus creates the button, UpdateLanguages derives the button
 * caption and menu header from the theme, and the click handler maps the same theme to a call on
 * the application controller reached through SaveRecallFileMenuController. The Theme and IsSave
 * setters both refresh the captions right away.
 */
using System;
using ZENDARO.Common.Events;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.Common.Menus.MenuItems;

namespace ZENDARO.Gui.Common.Forms.Dialogs.SaveRecall
{
    /// <summary>
    /// Save File menu. Used for saving, rename, create folder
    /// </summary>
    public class SaveFileMenu : CollapsibleMenu
    {
        #region Member
        /// <summary>
        /// Save button
        /// </summary>
        private MenuButton _menuSave;
        /// <summary>
        /// Menu theme 
        /// </summary>
        private Boolean _isSaveMenu;

        /// <summary>
        /// Selects both the captions in UpdateLanguages and the controller call on click.
        /// </summary>
        private SaveRecallMenuTheme _menuTheme;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public SaveFileMenu()
        {
            KeyName = "SaveFileMenu";
        }
        #endregion

        #region Base Menu Overrides
        /// <summary>
        /// Initialize Default Menus
        /// </summary>
        protected override void InitializeMenus()
        {
            _menuSave = new MenuButton(ButtonType.Action);
            _menuSave.ImageResx = ActionButtonImageResx;
            _menuSave.ShortcutAllowed = false;
            AddControl(_menuSave);
        }

        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();
            var buttonKey = "Save";
            var menuCaption = buttonKey;
            // Location gives button SetLocation under header FileLocation, Recall uses Recall for
            // both, and any other theme, including CreateFolder and Rename, keeps Save for both.
            switch (_menuTheme)
            {
                case SaveRecallMenuTheme.Location:
                    menuCaption = "FileLocation";
                    buttonKey = "SetLocation";
                    break;
                case SaveRecallMenuTheme.Recall:
                    buttonKey = "Recall";
                    menuCaption = buttonKey;
                    break;
            }
            _menuSave.Header = ResourceManager.Instance.GetString(buttonKey);
            Header = ResourceManager.Instance.GetString(menuCaption);
        }

        /// <summary>
        /// Menu Button State changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void menuButton_StateChangedEvent(object sender, TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            base.menuButton_StateChangedEvent(sender, e);
            // Only a Clicked state from a non-null sender triggers an action, after the base
            // handler has run.
            if (e.Arg2 == ButtonState.Clicked && sender != null)
            {
                // User pressed save button
                if (sender == _menuSave)
                {
                    // Location calls HandleSetLocation, CreateFolder HandleCreateFolderRequest,
                    // Rename HandleRenameRequest, and Recall or any other theme
                    // HandleSaveRecallRequest. Each branch casts MenuCtrl to
                    // SaveRecallFileMenuController, which throws InvalidCastException for any
                    // other controller type.
                    switch (_menuTheme)
                    {
                        case SaveRecallMenuTheme.Location:
                            ((SaveRecallFileMenuController) MenuCtrl).AppCtrl.HandleSetLocation();
                            break;
                        case SaveRecallMenuTheme.CreateFolder:
                            ((SaveRecallFileMenuController)MenuCtrl).AppCtrl.HandleCreateFolderRequest();
                            break;
                        case SaveRecallMenuTheme.Rename:
                            ((SaveRecallFileMenuController)MenuCtrl).AppCtrl.HandleRenameRequest();
                            break;
                        default:
                            ((SaveRecallFileMenuController) MenuCtrl).AppCtrl.HandleSaveRecallRequest();
                            break;
                    }
                }
            }
        }
        #endregion

        #region Member Methods
        /// <summary>
        /// Get/Set the menu theme
        /// </summary>
        public SaveRecallMenuTheme Theme
        {
            get { return _menuTheme; }
            set
            {
                _menuTheme = value;
                // Relabels at once; UpdateLanguages writes _menuSave.Header, so the menu must be
                // initialized before Theme is set.
                UpdateLanguages();
                
            }
        }

        /// <summary>
        /// Get set if Save or Recall menu
        /// </summary>
        public Boolean IsSave
        {
            get { return _isSaveMenu; }
            set
            {
                _isSaveMenu = value;
                UpdateLanguages();
            }
        }
        /// <summary>
        /// Get/Set if Save menu button is Inactive or not.
        /// </summary>
        public Boolean MenuInactive
        {
            // Reads and writes the button state directly, so it also needs InitializeMenus to have
            // run.
            get { return _menuSave.IsInactive; }
            set{_menuSave.IsInactive = value;}
        }
        #endregion
    }
}
