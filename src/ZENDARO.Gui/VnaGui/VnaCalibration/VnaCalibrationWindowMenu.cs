/*
 * Collapsible calibration menu with an action button and a back button, both created in
 * InitializeMenus. Setting a button name looks up its localized header; a null name leaves the
 * header unchanged and hides the button when UpdateMenuButtonVisibility rebuilds the list. Clicks
 * are turned into ActionButtonClickedEvent or MoveStateButtonClickedEvent, and the second one
 * carries the back button's name. Derived menus override UpdateMenuButtonVisibility to add their
 * own buttons after these two.
 */
namespace ZENDARO.Gui.VnaGui.VnaCalibration
{
    using System;
    using System.Runtime.CompilerServices;
    using ZENDARO.Common.Events;
    using ZENDARO.Gui.Common;
    using ZENDARO.Gui.Common.Menus;
    using static ZENDARO.Gui.Common.Menus.Enumerations;
    using ZENDARO.Gui.Common.Menus.MenuItems;
    using System.Collections.Generic;

    /// <summary>
    /// The vna calibration window menu.
    /// </summary>
    public class VnaCalibrationWindowMenu : CollapsibleMenu
    {
        #region Fields

        /// <summary>
        /// Cleared and refilled on each visibility update; it is created in InitializeMenus and is
        /// internal so that the derived advanced menu can fill it too.
        /// </summary>
        internal List<MenuButtonItem> MenuButtonItemList;

        #endregion

        #region Public Events

        public event EventHandler<OneParamEventArg<ButtonState>> ActionButtonClickedEvent;

        public event EventHandler<TwoParamEventArgs<ButtonState, string>> MoveStateButtonClickedEvent;


        #endregion

        public string ActionButtonName
        {
            get
            {
                return this._nameAction;
            }

            // Unlike BackButtonName, no font is applied here, and the button itself is not
            // accessed apart from through UpdateCalButton.
            set
            {
                this._nameAction = value;
                this.UpdateCalButton();
            }
        }
        public string BackButtonName
        {
            get
            {
                return this._nameBack;
            }

            set
            {
                // BackButton is used without a null check, so this setter must run after
                // InitializeMenus.
                this.BackButton.ButtonFont = FontFactoryController.Instance.FontList;
                this._nameBack = value;
                this.UpdateCalButton();
            }
        }

        public MenuButton ActionButton { get; private set; }

        public MenuButton BackButton { get; private set; }

        #region Others

        protected override void InitializeMenus()
        {
            KeyName = "VnaCalibrationWindowMenu";

            this.ActionButton = new MenuButton(ButtonType.Action) { ImageResx = ActionButtonImageResx, ShortcutAllowed = false };
            this.AddControl(this.ActionButton);

            this.BackButton = new MenuButton(ButtonType.Action) { ImageResx = ActionButtonImageResx, ShortcutAllowed = false };
            this.AddControl(this.BackButton);

            this.MenuButtonItemList = new List<MenuButtonItem>();
        }

        /// <summary>
        /// Both names are used as resource keys, and each null name is skipped so that its button
        /// keeps its previous header.
        /// </summary>
        private void UpdateCalButton()
        {
            if (this._nameAction != null)
            {
                this.ActionButton.Header = ResourceManager.Instance.GetString(this._nameAction);
            }

            if (this._nameBack != null)
            {
                this.BackButton.Header = ResourceManager.Instance.GetString(this._nameBack);
            }
        }

        public void OnActionButtonClickedEvent(OneParamEventArg<ButtonState> e)
        {
            EventHandler<OneParamEventArg<ButtonState>> handler = this.ActionButtonClickedEvent;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public void OnMoveStateButtonClickedEvent(TwoParamEventArgs<ButtonState, string> e)
        {
            EventHandler<TwoParamEventArgs<ButtonState, string>> handler = this.MoveStateButtonClickedEvent;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected override void menuButton_StateChangedEvent(object sender, TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            base.menuButton_StateChangedEvent(sender, e);

            // States other than Click reach only the base handler.
            if (e.Arg2 == ButtonState.Click)
            {
                if (sender == this.ActionButton)
                {
                    this.OnActionButtonClickedEvent(new OneParamEventArg<ButtonState>(e.Arg2));
                }
                else if (sender == this.BackButton)
                {
                    // Passes the back button's stored name, which is its resource key, so
                    // subscribers can tell which state to move to.
                    this.OnMoveStateButtonClickedEvent(new TwoParamEventArgs<ButtonState, string>(e.Arg2, this._nameBack));
                }
            }
        }

        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();
            this.Header = ResourceManager.Instance.GetString("Calibration");
            this.UpdateCalButton();
        }

        /// <summary>
        /// Key into MenuCtrl that UpdateMenuButtonVisibility uses to reposition the active menu; it
        /// must be set before that call.
        /// </summary>
        public string MenuActiveKeyName { get; set; }

        private string _nameAction;

        private string _nameBack;

        /// <summary>
        /// Clears the buttons and rebuilds the list in the order action, back, with each button
        /// visible only when its name is non-null. For example, ActionButtonName "Next" with
        /// BackButtonName null gives action visible and back hidden.
        /// </summary>
        internal virtual void UpdateMenuButtonVisibility()
        {
            this.ClearButtons();

            this.MenuButtonItemList.Clear();
            this.MenuButtonItemList.Add(this.ActionButtonName == null
                                            ? new MenuButtonItem { IsVisible = false, Item = this.ActionButton }
                                            : new MenuButtonItem { IsVisible = true, Item = this.ActionButton });
            this.MenuButtonItemList.Add(this.BackButtonName == null
                                            ? new MenuButtonItem { IsVisible = false, Item = this.BackButton }
                                            : new MenuButtonItem { IsVisible = true, Item = this.BackButton });
            
            this.MenuButtonVisibility(this.MenuButtonItemList);

            this.MenuCtrl[this.MenuActiveKeyName].UpdateMenusPosition();
        }
        #endregion
    }
}
