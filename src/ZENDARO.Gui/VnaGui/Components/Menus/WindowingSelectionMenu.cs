using System;
using System.ComponentModel;

using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Menus;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.VnaGui;
using static ZENDARO.Gui.Common.Menus.Enumerations;

namespace ZENDARO.Gui.VnaGui.Components.Menus
{
    /// <summary>
    /// Windowing selection menu
    /// </summary>
    public class WindowingSelectionMenu : CollapsibleMenu
    {
        /// <summary>
        /// windowing selection
        /// </summary>
        private NSelectionButton _windowing;

        /// <summary>
        /// windowing selection button
        /// </summary>
        public IButton WindowingSelectionIButton
        {
            get { return _windowing; }
        }

        /// <summary>
        /// initialize the menus..
        /// </summary>
        protected override void InitializeMenus()
        {
            KeyName = "WindowingSelectionMenu";

            _windowing = new NSelectionButton
            {
                ImageResx = NSelectionButtonImageResx,
                NItemsName = GetMenuItems(),
                MenuKeyName = "Windowing",
                MenuNames = ZENDARO.VnaGui.VnaGui.MenuEnum.WindowingString
            };
            AddControl(_windowing);
        }

        /// <summary>
        /// Windowing event clicked/tapped event
        /// </summary>
        private void WindowingButtonClickedEvent(object sender, ButtonEventArg e)
        {
            // load active menu in Clc mode
            MenuCtrl.ActiveMenuKeyName = Main_Gui.AppMode == ApplicationMenus.MenuCAClassic ? VnaMenusPanel.CM_Classic_DTFSetup.ToString() : VnaMenusPanel.CM_FreqDist.ToString();
        }

        #region IMenu interface communication methods

        /// <summary>
        /// handle menu activation
        /// </summary>
        internal override void HandleMenuActivation()
        {
            // Base activation runs first. The click handler is then removed before it is added, so
            // repeated activation never leaves it subscribed twice and one tap switches menus only
            // once.
            base.HandleMenuActivation();

            // attach event(s)
            _windowing.ButtonClickedEvent -= WindowingButtonClickedEvent;
            // A tap opens CM_Classic_DTFSetup when the app mode is MenuCAClassic, otherwise
            // CM_FreqDist.
            _windowing.ButtonClickedEvent += WindowingButtonClickedEvent;
        }

        /// <summary>
        /// handle menu de-activation
        /// </summary>
        internal override void HandleMenuDeActivation()
        {
            // detach event(s)
            _windowing.ButtonClickedEvent -= WindowingButtonClickedEvent;
            // The handler is detached before base deactivation, so taps on an inactive menu do not
            // change the active menu.
            base.HandleMenuDeActivation();
        }

        /// <summary>
        /// update translations..
        /// </summary>
        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();
            Header = ResourceManager.Instance.GetString("Windowing");
            // Rebuilding the items after a language switch keeps the four choices translated.
            _windowing.UpdateItems = GetMenuItems();
        }

        public string[] GetMenuItems()
        {
            // Order must follow the WindowingType enum (Rectangluar, Nominal, LowSideLobe, MinSideLobe), because a
            // selected position indexes the WindowingString array passed as MenuNames.
            return new[] {
                ResourceManager.Instance.GetString(ZENDARO.VnaGui.VnaGui.MenuEnum.WindowingString[(int) ZENDARO.VnaGui.VnaGui.MenuEnum.WindowingType.Rectangluar]),
                ResourceManager.Instance.GetString(ZENDARO.VnaGui.VnaGui.MenuEnum.WindowingString[(int) ZENDARO.VnaGui.VnaGui.MenuEnum.WindowingType.Nominal]),
                ResourceManager.Instance.GetString(ZENDARO.VnaGui.VnaGui.MenuEnum.WindowingString[(int) ZENDARO.VnaGui.VnaGui.MenuEnum.WindowingType.LowSideLobe]),
                ResourceManager.Instance.GetString(ZENDARO.VnaGui.VnaGui.MenuEnum.WindowingString[(int) ZENDARO.VnaGui.VnaGui.MenuEnum.WindowingType.MinSideLobe])
                };
        }
        #endregion

        #region IDisposable member function

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components stays null unless the container was created. It is released only on an
            // explicit dispose, and the base cleanup always runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// initialize components values..
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
        }
        #endregion
    }
}
