/*
 * A collapsible menu of diagnostic actions: a self-test button is always present, and in any menu
 * mode other than Normal the first activation also adds two debug buttons and an Exit button.
 * Headers come from resource strings, with Service mode using the service wording for the two
 * debug buttons. When a button reports the Up state, the handler either sets the dialog handler's
 * active dialog type, choosing debug or service dialogs by menu mode, or exits the application.
 */
using System;
using System.Text;
using System.Windows.Forms;

using ZENDARO.Common;
using ZENDARO.Common.Events;
using ZENDARO.Builder;
using ZENDARO.Configurable;

using ZENDARO.Gui.Common.Interfaces;
using ZENDARO.Gui.Common.Components;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.Gui.MenuShortcutFactory;
using ZENDARO.Gui.VnaGui.Components;
using ZENDARO.VnaGui.View;
using ZENDARO.Gui.Common.Forms.Dialogs;
using ZENDARO.Gui.Common.Forms.Dialogs.SelectionListWindow;
using ZENDARO.Common.MessageCenters;

namespace ZENDARO.Gui.Common.Menus
{
    public class DiagnosticsMenu : CollapsibleMenu
    {
        #region Menu Buttons
        private MenuButton _menuSelfTest;
        private MenuButton _menuSystemDebug;
        private MenuButton _menuApplicationDebug;
        private MenuButton _menuExitDebug;
        #endregion

        #region Menu button Initialization

        /// <summary>
        /// Runs at menu set-up; only the self-test button is created here, the others wait for
        /// HandleMenuActivation.
        /// </summary>
        protected override void InitializeMenus()
        {
            this.SystemMenu = true;
            this.KeyName = "DiagnosticsMenu";

            _menuSelfTest = new MenuButton(Enumerations.ButtonType.Dialog)
            {
                ImageResx    = Enumerations.DialogButtonImageResx,
                MenuKeyName = "SelfTest",
            };
            this.AddControl(_menuSelfTest);
        }

        /// <summary>
        /// Does nothing until the debug buttons exist; it is called both from UpdateLanguages and
        /// after they are created on activation.
        /// </summary>
        internal void UpdateDebugModeHeader()
        {
            if (_menuSystemDebug != null && _menuApplicationDebug != null)
            {
                base.UpdateLanguages();
                _menuExitDebug.Header = "Exit";

                // Any mode other than Service, including Debug, gets the debug wording.
                if (Main_Gui.MenuMode == Enumerations.MenuMode.Service)
                {
                    _menuSystemDebug.Header = ResourceManager.Instance.GetString("SystemService");
                    _menuApplicationDebug.Header = ResourceManager.Instance.GetString("AppService");
                }
                else
                {
                    _menuSystemDebug.Header = ResourceManager.Instance.GetString("SystemDebug");
                    _menuApplicationDebug.Header = ResourceManager.Instance.GetString("AppDebug");
                }
            }
        }
        #endregion

        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();
            
            this.Header = ResourceManager.Instance.GetString("Diagnostics");
            _menuSelfTest.Header = ResourceManager.Instance.GetString(
                _menuSelfTest.MenuKeyName);

            UpdateDebugModeHeader();
        }

        #region Overridden methods
        /// <summary>
        /// Acts only when a button reaches the Up state, after the base handler has run.
        /// </summary>
        protected override void menuButton_StateChangedEvent(object sender, TwoParamEventArgs<Enumerations.ButtonType, Enumerations.ButtonState> e)
        {
            base.menuButton_StateChangedEvent(sender, e);

            if (e.Arg2 == Enumerations.ButtonState.Up)
            {
                if (sender == _menuSelfTest)
                {                   
                    this.MenuCtrl.DialogHandler.ActiveType = 
                        Enumerations.DialogType.SelfTest;

                }
                else if (sender == _menuSystemDebug)
                {
                    // Only Debug and Service select a dialog; any other mode leaves the active
                    // type unchanged.
                    switch (Main_Gui.MenuMode)
                    {
                        case Enumerations.MenuMode.Debug:
                            
                            this.MenuCtrl.DialogHandler.ActiveType = 
                                Enumerations.DialogType.SystemDebug;

                            break;
                        case Enumerations.MenuMode.Service:
                            
                            this.MenuCtrl.DialogHandler.ActiveType = 
                                Enumerations.DialogType.SystemService;

                            break;
                    }
                }
                else if (sender == _menuApplicationDebug)
                {
                    switch (Main_Gui.MenuMode)
                    {
                        case Enumerations.MenuMode.Debug:

                            this.MenuCtrl.DialogHandler.ActiveType = 
                                Enumerations.DialogType.AppDebug;

                            break;
                        case Enumerations.MenuMode.Service:
                            
                            this.MenuCtrl.DialogHandler.ActiveType = 
                                Enumerations.DialogType.AppService;

                            break;
                    }
                }
                else if (sender == _menuExitDebug)
                {
                    // The Exit button is the only one that leaves the application instead of
                    // opening a dialog.
                    ServiceFactory.GetInstance().GetView().ExitApplication();
                }
            }
        }
        #endregion
        /// <summary>
        /// The null checks make creation happen once, so repeated activations do not add duplicate
        /// buttons; headers are refreshed every time in non-Normal modes.
        /// </summary>
        internal override void HandleMenuActivation()
        {
            base.HandleMenuActivation();

            if (Main_Gui.MenuMode != Enumerations.MenuMode.Normal)
            {
                if (_menuSystemDebug == null)
                {
                    _menuSystemDebug = new MenuButton(Enumerations.ButtonType.Dialog)
                    {
                        ImageResx = Enumerations.DialogButtonImageResx,
                        ShortcutAllowed = false,
                        MenuKeyName = "AppDebug",                       
                    };
                    this.AddControl(_menuSystemDebug);
                }

                if (_menuApplicationDebug == null)
                {
                    _menuApplicationDebug = new MenuButton(Enumerations.ButtonType.Dialog)
                    {
                        ImageResx = Enumerations.DialogButtonImageResx,
                        ShortcutAllowed = false,
                        MenuKeyName = "SystemDebug",
                        

                    };
                    this.AddControl(_menuApplicationDebug);
                }
                if (_menuExitDebug == null)
                {
                    _menuExitDebug = new MenuButton(Enumerations.ButtonType.Action)
                    {
                        ImageResx = Enumerations.ActionButtonImageResx,
                        ShortcutAllowed = false,
                        MenuKeyName = "Exit",
                    };
                    this.AddControl(_menuExitDebug);
                }

                // In Service mode the Exit button is hidden, while the two debug buttons stay.
                _menuExitDebug     .Visible = Main_Gui.MenuMode != Enumerations.MenuMode.Service;

                UpdateDebugModeHeader();
            }
        }
        
    }
}
