/*
 * Builds a collapsible limit menu with two On/Off toggles and one action button. Each button's
 * text comes from the resource manager. The toggles are tied to the limit line controller's
 * HasAlarm and ShowMessage properties through Binding objects, each wrapped in a state binding
 * handler. UpdateLanguages and BindingButtons use the button fields, so they rely on
 * InitializeMenus having run first. The preset button asks for confirmation in a message box
 * before it calls LimitPreset on the controller.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using ZENDARO.Gui;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Menus;
using ZENDARO.CommonGui.SharedComponents;
using ZENDARO.Core.View;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.Common.Events;
using ZENDARO.Gui.VnaGui.BindingItems;
using ZENDARO.Gui.SharedComponents;
using ZENDARO.VnaGui.View;
using ButtonState = ZENDARO.Gui.Common.Menus.Enumerations.ButtonState;



namespace ZENDARO.VnaGui.Components.Menus
{
    /// <summary>
    /// Toggles for limit alarm and the pass/fail message, bound to LimitLineController, plus a
    /// preset action that runs only after confirmation.
    /// </summary>
    public class CommonLimitMenu : CollapsibleMenu
    {
        /// <summary>
        /// Does no setup itself; the buttons exist only after InitializeMenus has run.
        /// </summary>
        public CommonLimitMenu()
        {
        }

        /// <summary>
        /// Bound to HasAlarm in BindingButtons; its Name1 and Name2 are labelled On and Off.
        /// </summary>
        Gui.Common.Menus.MenuItems.ToggleButton _menuAlarmState;
        Gui.Common.Menus.MenuItems.ToggleButton _menuPassFailState;
        MenuButton _menuPreset;

        /// <summary>
        /// Null means no handler exists since the last UnbindingButtons, so BindingButtons creates
        /// a new one.
        /// </summary>
        LimitLineStateBindingHandler _alarmStateHandler;
        LimitLineStateBindingHandler _passfailStateHandler;

        private IContainer components;

        /// <summary>
        /// Must be set before BindingButtons. The preset button checks it for null, but the
        /// bindings do not.
        /// </summary>
        public ILimitLineController LimitLineController { private get; set; }

        /// <summary>
        /// Creates the buttons in display order: alarm, pass/fail, then preset. Each MenuKeyName is
        /// also the resource key that UpdateLanguages uses for that button's header.
        /// </summary>
        protected override void InitializeMenus()
        {
            this.KeyName = "CommonLimitMenu";

            _menuAlarmState = new Gui.Common.Menus.MenuItems.ToggleButton()
            {
                ImageResx = ToggleButtonImageResx,
                MenuKeyName = "LimitAlarm",
            };
            this.AddControl(_menuAlarmState);

            _menuPassFailState = new Gui.Common.Menus.MenuItems.ToggleButton()
            {
                ImageResx = ToggleButtonImageResx,
                MenuKeyName = "LimitPassFailMessage",
            };
            this.AddControl(_menuPassFailState);

            // An Action button, so its presses reach menuButton_StateChangedEvent, where only the
            // Active state is acted on.
            _menuPreset = new MenuButton(ButtonType.Action)
            {
                ImageResx = ActionButtonImageResx,
                MenuKeyName = "LimitPreset",
            };
            this.AddControl(_menuPreset);
        }

        /// <summary>
        /// Fetches the On and Off strings again for both toggles on every call, so their labels
        /// follow the current language.
        /// </summary>
        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();

            Header = ResourceManager.Instance.GetString("LimitCommon");

            _menuAlarmState.Header = ResourceManager.Instance.GetString(_menuAlarmState.MenuKeyName);
            _menuAlarmState.Name1 = ResourceManager.Instance.GetString("On");
            _menuAlarmState.Name2 = ResourceManager.Instance.GetString("Off");

            _menuPassFailState.Header = ResourceManager.Instance.GetString(_menuPassFailState.MenuKeyName);
            _menuPassFailState.Name1 = ResourceManager.Instance.GetString("On");
            _menuPassFailState.Name2 = ResourceManager.Instance.GetString("Off");

            _menuPreset.Header = ResourceManager.Instance.GetString(_menuPreset.MenuKeyName);
        }

        #region 【物件:綁定&反綁定】
        /// <summary>
        /// New bindings are built on every call. A handler is created only if none exists, so a
        /// second bind with no unbind between reuses it and swaps only its DataBinding.
        /// </summary>
        internal override void BindingButtons(ZENDARO.CommonGui.SharedComponents.WindowsFormsSynchronizationContext syncContext)
        {
            // The handlers below are created with this.SyncContext, not directly with the
            // syncContext argument.
            base.BindingButtons(syncContext);

            // Ties the toggle's SelectedValue to the controller's HasAlarm; LimitLineController is
            // not null-checked here.
            _menuAlarmState.BindingData = new Binding("SelectedValue", LimitLineController, "HasAlarm");
            if (_alarmStateHandler == null)
            {
                _alarmStateHandler = new LimitLineStateBindingHandler(this.SyncContext, _menuAlarmState);
            }
            // Set on both new and reused handlers, so the handler always holds the Binding created
            // just above.
            _alarmStateHandler.DataBinding = _menuAlarmState.BindingData;

            _menuPassFailState.BindingData = new Binding("SelectedValue", LimitLineController, "ShowMessage");
            if (_passfailStateHandler == null)
            {
                _passfailStateHandler = new LimitLineStateBindingHandler(this.SyncContext, _menuPassFailState);
            }
            _passfailStateHandler.DataBinding = _menuPassFailState.BindingData;
        }

        /// <summary>
        /// Handlers are disposed and cleared so that the next BindingButtons creates fresh ones.
        /// </summary>
        internal override void UnbindingButtons()
        {
            // The base unbinding runs before the handlers are disposed.
            base.UnbindingButtons();


            if (_alarmStateHandler != null)
            {
                _alarmStateHandler.Dispose();
                _alarmStateHandler = null;
            }
            if (_passfailStateHandler != null)
            {
                _passfailStateHandler.Dispose();
                _passfailStateHandler = null;
            }
        }
        #endregion

        /// <summary>
        /// Base handling runs first for every button; only the preset button gets extra handling
        /// here.
        /// </summary>
        protected override void menuButton_StateChangedEvent(object sender, TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            base.menuButton_StateChangedEvent(sender, e);

            if (sender == _menuPreset)
            {
                // Any state other than Active, or a null controller, skips the dialog and leaves
                // the limits unchanged.
                if (e.Arg2 == ButtonState.Active
                    && LimitLineController != null)
                {
                    // The message box comes from MenuCtrl.DialogHandler. Every property read below
                    // is set here before ShowDialog, so none of them depends on what an earlier
                    // caller left.
                    MessageBoxHandler msg = MenuCtrl.DialogHandler.MsgBox;
                    msg.Buttons = new string[] { "Continue", "Cancel" };
                    msg.AutoCloseDelay = 0;
                    // Cancel is the default because preset turns every limit off and clears all
                    // settings.
                    msg.DefaultButton = 1;
                    msg.Title = "Limit Preset";
                    msg.Text = "This will turn all limit Off and clear all settings.\n";
                    // ClickedButtonIndex is read only after ShowDialog returns.
                    msg.ShowDialog(this);

                    // Only Continue (index 0) runs the preset.
                    if (msg.ClickedButtonIndex == 0)
                    {
                        LimitLineController.LimitPreset();
                    }
                }
            }
        }

        /// <summary>
        /// Disposes components only when disposing and when it is not null, then always calls the
        /// base Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}
