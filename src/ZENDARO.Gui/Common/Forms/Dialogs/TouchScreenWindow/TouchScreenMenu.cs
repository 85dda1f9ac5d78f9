/*
 * A touch screen settings menu with a Calibrate action and two on/off toggles, Cursor and
 * ScreenLock, that mirror and drive an IHidController. The owning controller assigns
 * TouchScreenView and then calls HandleMenuActivation. That call copies the device state into the
 * toggles before ListenValueChanged hooks their change events. From then on, toggle changes set
 * the cursor and touch panel flags, and HID device changes reset the cursor toggle through a
 * handler marked CrossThreadMethod. HandleMenuDeActivation unhooks all of these handlers, and
 * Calibrate starts the calibration program as a separate process.
 */
using System;
using System.Diagnostics;
using ZENDARO.Common.Events;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.VnaGui.View;

namespace ZENDARO.Gui.Common.Forms.Dialogs.TouchScreenWindow
{
    public class TouchScreenMenu : CollapsibleMenu
    {
        /// <summary>
        /// Rooted path of the program ActivateCalibration launches, given without a drive letter.
        /// </summary>
        public const string TouchCalExe = @"\Windows\touchcal.exe";

        private MenuButton _calibrate;
        private ToggleButton _cursorState;
        private ToggleButton _lockMode;
        private IHidController _touchScreenView;

        /// <summary>
        /// True while CursorStateValueChangedEvent and LockModeValueChangedEvent are attached, so
        /// ListenValueChanged attaches or detaches each handler at most once however often it is
        /// called.
        /// </summary>
        private bool _valueChangedListening;

        /// <summary>
        /// Creates the three buttons with shortcuts disabled and adds them in the order Calibrate,
        /// Cursor, ScreenLock. Their headers and on/off labels are filled in later by
        /// UpdateLanguages.
        /// </summary>
        protected override void InitializeMenus()
        {
            base.InitializeMenus();
            KeyName = "TouchScreenMenu";
            SystemMenu = true;

            _calibrate = new MenuButton(ButtonType.Action)
                             {
                                 MenuKeyName = "Calibrate",
                                 ShortcutAllowed = false,
                                 ImageResx = ActionButtonImageResx
                             };
            _cursorState = new ToggleButton
                               {
                                   ShortcutAllowed = false,
                                   MenuKeyName = "Cursor",
                                   ImageResx = ToggleButtonImageResx
                               };
            _lockMode = new ToggleButton
                            {
                                ShortcutAllowed = false,
                                MenuKeyName = "ScreenLock",
                                ImageResx = ToggleButtonImageResx
                            };

            AddControl(_calibrate);
            AddControl(_cursorState);
            AddControl(_lockMode);
        }

        /// <summary>
        /// Base handling runs first. Calibration starts only on the release of the Calibrate
        /// button, so other state changes of that button start nothing.
        /// </summary>
        protected override void menuButton_StateChangedEvent(object sender, TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            base.menuButton_StateChangedEvent(sender, e);

            if (sender == _calibrate && e.Arg2 == ButtonState.ButtonReleased)
            {
                ActivateCalibration();
            }
        }

        /// <summary>
        /// Arg1 of 0 turns the touch panel off and any other value turns it on.
        /// HandleMenuActivation writes 1 for enabled and 0 for disabled.
        /// </summary>
        private void LockModeValueChangedEvent(object sender, OneParamEventArg<int> e)
        {
            if (e.Arg1 == 0)
            {
                TouchScreenView.EnableTouchPanel = false;
            }
            else
            {
                TouchScreenView.EnableTouchPanel = true;
            }
        }

        /// <summary>
        /// A value of 0 turns the cursor and wrap-around on, and any other value turns them off.
        /// The exception is an attached mouse: then the toggle is set back to 0 instead of turning
        /// the cursor off.
        /// </summary>
        private void CursorStateValueChangedEvent(object sender, OneParamEventArg<int> e)
        {
            if (e.Arg1 == 0)
            {
                TouchScreenView.EnableCursor = true;
                TouchScreenView.IsCursorWrapAround = true;
            }
            else
            {
                if (TouchScreenView.IsMouseAttached)
                {
                    _cursorState.IValue = 0;
                }
                else
                {
                    TouchScreenView.EnableCursor = false;
                    TouchScreenView.IsCursorWrapAround = false;
                }
            }
        }

        /// <summary>
        /// Setting this stores the controller and subscribes to its device-change event, which
        /// HandleMenuDeActivation unsubscribes. The value must not be null, since the setter
        /// dereferences it.
        /// </summary>
        public IHidController TouchScreenView
        {
            get { return _touchScreenView; }

            set
            {
                _touchScreenView = value;
                _touchScreenView.OnHidDeviceChanged += _touchScreenView_OnHidDeviceChanged;
            }
        }

        /// <summary>
        /// The sender carries the attached flag as a boxed bool, not the controller. Attached
        /// (true) sets the cursor toggle to 0, the value CursorStateValueChangedEvent treats as
        /// cursor on; detached sets 1.
        /// </summary>
        [CrossThreadMethod]
        private void _touchScreenView_OnHidDeviceChanged(object sender, EventArgs e)
        {
            bool isAttached = (bool)sender;
            _cursorState.IValue = isAttached ? 0 : 1;
        }

        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();
            Header = ResourceManager.Instance.GetString("TouchScreen");
            // Each label is looked up by the button's MenuKeyName, so renaming a key also changes
            // its resource lookup.
            _calibrate.Header = ResourceManager.Instance.GetString(_calibrate.MenuKeyName);
            _cursorState.Header = ResourceManager.Instance.GetString(_cursorState.MenuKeyName);
            _cursorState.Name1 = ResourceManager.Instance.GetString("On");
            _cursorState.Name2 = ResourceManager.Instance.GetString("Off");
            _lockMode.Header = ResourceManager.Instance.GetString(_lockMode.MenuKeyName);
            _lockMode.Name1 = ResourceManager.Instance.GetString("On");
            _lockMode.Name2 = ResourceManager.Instance.GetString("Off");
        }

        /// <summary>
        /// Drives the toggle as if clicked at index 0. The keypad shortcuts in TouchScreenWindow
        /// reach this through TouchScreenMenuController.
        /// </summary>
        internal void ToggleCursor()
        {
            _cursorState.ActivateButtonClicked(0);
        }

        internal void ToggleLockMode()
        {
            _lockMode.ActivateButtonClicked(0);
        }

        /// <summary>
        /// Launches the program without waiting for it. An exception from Process.Start, for
        /// example when the program cannot be found, propagates to the caller.
        /// </summary>
        internal void ActivateCalibration()
        {
            // Declare and initialize variable
            var startInfo = new ProcessStartInfo(TouchCalExe, null);

            // Start process
            Process.Start(startInfo);
        }

        /// <summary>
        /// Attaching twice would run each handler twice per change; the flag makes a repeated call
        /// with the same argument do nothing.
        /// </summary>
        private void ListenValueChanged(bool listen)
        {
            if (listen)
            {
                if (!_valueChangedListening)
                {
                    _cursorState.ValueChangedEvent += CursorStateValueChangedEvent;
                    _lockMode.ValueChangedEvent += LockModeValueChangedEvent;

                    _valueChangedListening = true;
                }
            }
            else
            {
                if (_valueChangedListening)
                {
                    _cursorState.ValueChangedEvent -= CursorStateValueChangedEvent;
                    _lockMode.ValueChangedEvent -= LockModeValueChangedEvent;

                    _valueChangedListening = false;
                }
            }
        }

        /// <summary>
        /// If no HID controller is set, this does nothing beyond the base, and the change handlers
        /// stay detached. The cursor toggle becomes 0 when a mouse is attached or the cursor is
        /// enabled, otherwise 1. The lock toggle becomes 1 when the touch panel is enabled,
        /// otherwise 0, matching LockModeValueChangedEvent. The handlers are attached only after
        /// both values are written.
        /// </summary>
        internal override void HandleMenuActivation()
        {
            base.HandleMenuActivation();

            if (TouchScreenView != null)
            {
                if (TouchScreenView.IsMouseAttached)
                {
                    _cursorState.IValue = 0;
                }
                else
                {
                    if (TouchScreenView.EnableCursor)
                    {
                        _cursorState.IValue = 0;
                    }
                    else
                    {
                        _cursorState.IValue = 1;
                    }
                }

                if (TouchScreenView.EnableTouchPanel)
                {
                    _lockMode.IValue = 1;
                }
                else
                {
                    _lockMode.IValue = 0;
                }

                ListenValueChanged(true);
            }
        }

        /// <summary>
        /// Detaches the toggle handlers and the device-change handler. This needs TouchScreenView
        /// to have been set, because the unsubscribe dereferences it.
        /// </summary>
        internal override void HandleMenuDeActivation()
        {
            base.HandleMenuDeActivation();
            ListenValueChanged(false);
            _touchScreenView.OnHidDeviceChanged -= _touchScreenView_OnHidDeviceChanged;
        }
    }
}
