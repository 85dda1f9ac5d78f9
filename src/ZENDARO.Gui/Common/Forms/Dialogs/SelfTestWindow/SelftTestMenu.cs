/*
 * Builds the self-test collapsible menu from six action buttons and routes presses on them to the
 * self-test control. InitializeMenus creates the buttons and adds them. UpdateLanguages then fills
 * the menu header and each button header from the resource manager, and it must run after the
 * buttons exist because it dereferences each field. A press is acted on only when the button
 * reaches the Pressed state. The sender is matched by reference to a button field, and the call
 * goes to the control reached through the owning SelfTestMenuController.
 */
using System.Diagnostics.CodeAnalysis;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.Common.Events;

namespace ZENDARO.Gui.Common.Forms.Dialogs.SelfTestWindow
{
    [SuppressMessage("Microsoft.MaintainabilityRules", "SA1401:FieldsMustBePrivate", Justification = "Reviewed.")]
    public class SelftTestMenu : CollapsibleMenu
    {
        #region private

        /// <summary>
        /// All six are created in InitializeMenus and compared by reference in the state handler to
        /// pick the action.
        /// </summary>
        private MenuButton _menuRunTest;
        private MenuButton _menuTop;
        private MenuButton _menuBottom;
        private MenuButton _menuPageUp;
        private MenuButton _menuPageDown;
        private MenuButton _menuSaveToFile;

        #endregion

        #region protect override

        protected override void InitializeMenus()
        {
            KeyName = "SelfTestMenu";

            // Every button shares the action image and has shortcuts disabled.
            _menuRunTest = new MenuButton(ButtonType.Action)
                           {
                               ImageResx = ActionButtonImageResx,
                               ShortcutAllowed = false
                           };

            _menuSaveToFile = new MenuButton(ButtonType.Action)
                              {
                                  ImageResx = ActionButtonImageResx,
                                  ShortcutAllowed = false
                              };

            _menuTop = new MenuButton(ButtonType.Action)
                       {
                           ImageResx = ActionButtonImageResx,
                           ShortcutAllowed = false
                       };

            _menuBottom = new MenuButton(ButtonType.Action)
                          {
                              ImageResx = ActionButtonImageResx,
                              ShortcutAllowed = false
                          };

            _menuPageUp = new MenuButton(ButtonType.Action)
                          {
                              ImageResx = ActionButtonImageResx,
                              ShortcutAllowed = false
                          };

            _menuPageDown = new MenuButton(ButtonType.Action)
                            {
                                ImageResx = ActionButtonImageResx,
                                ShortcutAllowed = false
                            };

            // Buttons are added in this order, with Save to file last although it is created
            // second. The add order, not the creation order, is what the menu receives.
            AddControl(_menuRunTest);

            AddControl(_menuTop);
            AddControl(_menuBottom);
            AddControl(_menuPageUp);
            AddControl(_menuPageDown);
            AddControl(_menuSaveToFile);
        }

        protected override void UpdateLanguages()
        {
            // Base texts are applied first, then this menu's header and the six button headers are
            // replaced by localized strings.
            base.UpdateLanguages();
            Header = ResourceManager.Instance.GetString("SelfTest");
            _menuRunTest.Header = ResourceManager.Instance.GetString("ReRunSelfTest");
            _menuTop.Header = ResourceManager.Instance.GetString("Top");
            _menuBottom.Header = ResourceManager.Instance.GetString("Bottom");
            _menuPageUp.Header = ResourceManager.Instance.GetString("PageUp");
            _menuPageDown.Header = ResourceManager.Instance.GetString("PageDown");
            _menuSaveToFile.Header = ResourceManager.Instance.GetString("SaveToFile");
        }

        /// <summary>
        /// The base handler runs first for every state change, and only the Pressed state triggers
        /// an action here.
        /// </summary>
        protected override void menuButton_StateChangedEvent(object sender, TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            base.menuButton_StateChangedEvent(sender, e);

            if (e.Arg2 == ButtonState.Pressed)
            {
                // MenuCtrl is cast to SelfTestMenuController, whose CreateMenus assigns it. Under
                // any other controller the cast throws InvalidCastException. A sender that matches
                // no field is ignored.
                if (sender == _menuRunTest)
                {
                    ((SelfTestMenuController)MenuCtrl).AppCtrl.StartSelfTest();
                }
                else if (sender == _menuSaveToFile)
                {
                    ((SelfTestMenuController)MenuCtrl).AppCtrl.DisplayResultToFile();
                }
                else if (sender == _menuTop)
                {
                    ((SelfTestMenuController)MenuCtrl).AppCtrl.TopList();
                }
                else if (sender == _menuBottom)
                {
                    ((SelfTestMenuController)MenuCtrl).AppCtrl.BottomList();
                }
                else if (sender == _menuPageUp)
                {
                    ((SelfTestMenuController)MenuCtrl).AppCtrl.PageUp();
                }
                else if (sender == _menuPageDown)
                {
                    ((SelfTestMenuController)MenuCtrl).AppCtrl.PageDown();
                }
            }
        }

        #endregion
    }
}
