/*
 * Builds the menus of a system debug window. SystemDebugWindowMenuController creates two hidden
 * panels, "DEBUG_MENU" and "OptionMenu", registers them under those names and picks one by setting
 * ActiveMenuKeyName. The debug panel holds ConfigsMenu, an FPGA programming list only for VNA
 * instruments, SystemDiagnostics and an error-log menu. Each sub-menu reacts to button releases by
 * calling its controller or the controller's DialogHandler, and the controller forwards to
 * SystemDebugWindow. ConfigsMenu lets the operator edit serial numbers through parameter entry
 * bound to the debug view's SystemConfig.
 */
using ZENDARO.Gui.Common.Menus;
using System;
using System.Collections.Generic;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.Gui.Component.Menus;
using ZENDARO.Common.Events;
using ZENDARO.Common;
using static ZENDARO.Common.Terminator;
using ZENDARO.Builder;
using System.Windows.Forms;
using ZENDARO.VnaGui.View;
using PostSharp.Aspects;
using ZENDARO.Configurable;
using ZENDARO.Core.CrossCutting;
using ButtonState = ZENDARO.Gui.Common.Menus.Enumerations.ButtonState;


namespace ZENDARO.Gui.Common.Forms.Dialogs.SystemDebug
{
    /// <summary>
    /// Diagnostics sub-menu: keypad and touchscreen tests, a memory status action and a two-way USB
    /// function driver toggle.
    /// </summary>
    public class SystemDiagnostics : CollapsibleMenu
    {
        private MenuButton _menuKeypad;
        private MenuButton _menuTouchscreen;
        private MenuButton _menuMemoryStatus;
        private ToggleButton _menuDriver;

        public SystemDiagnostics()
        {
            KeyName = "SystemDiagnostics";
        }

        protected override void InitializeMenus()
        {
            _menuKeypad = new MenuButton(ButtonType.Dialog)
            {
                ImageResx = DialogButtonImageResx
            };
            AddControl(_menuKeypad);

            _menuTouchscreen = new MenuButton(ButtonType.Dialog)
            {
                ImageResx = DialogButtonImageResx
            };
            AddControl(_menuTouchscreen);

            _menuMemoryStatus = new MenuButton(ButtonType.Action)
            {
                ImageResx = ActionButtonImageResx
            };
            AddControl(_menuMemoryStatus);

            _menuDriver = new ToggleButton
            {
                ImageResx = ToggleButtonImageResx,
                MenuKeyName = "Driver",
            };
            AddControl(_menuDriver);
            // The toggle reports its chosen index through ValueChangedEvent rather than through
            // menuButton_StateChangedEvent.
            _menuDriver.ValueChangedEvent += MenuDriverOnValueChangedEvent;
        }

        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();

            Header = ResourceManager.Instance.GetString("Diagnostics");
            _menuKeypad.Header = ResourceManager.Instance.GetString("KeypadDiagnostic");
            _menuTouchscreen.Header = ResourceManager.Instance.GetString("TouchScreenDiagnostic");
            _menuMemoryStatus.Header = ResourceManager.Instance.GetString("PhysicalMemory");
            // These driver labels are literal strings, not looked up in ResourceManager, so they
            // are the same in every language.
            _menuDriver.Header = "Driver";
            _menuDriver.Name1 = "TMC";
            _menuDriver.Name2 = "Serial";
        }

        /// <summary>
        /// Acts only on a completed press-and-release; the driver toggle is handled separately in
        /// MenuDriverOnValueChangedEvent.
        /// </summary>
        protected override void menuButton_StateChangedEvent(object sender, TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            base.menuButton_StateChangedEvent(sender, e);

            if (e.Arg2 == ButtonState.PressedUpAndReleased)
            {
                if (sender == _menuKeypad)
                {
                    MenuCtrl.DialogHandler.LoadKeyPadTest();
                }
                else if (sender == _menuTouchscreen)
                {
                    MenuCtrl.DialogHandler.LoadTouchScreenTest();
                }
                else if (sender == _menuMemoryStatus)
                {
                    ((SystemDebugWindowMenuController) MenuCtrl).DisplayMemoryStatus();
                }
            }
        }

        /// <summary>
        /// Index 0 (the "TMC" side, Name1) switches to Ufn_Tmc and index 1 ("Serial", Name2) to
        /// Serial_Class; any other index changes nothing.
        /// </summary>
        private void MenuDriverOnValueChangedEvent(object sender, OneParamEventArg<int> oneParamEventArg)
        {
            if (oneParamEventArg.Arg1 == 0)
            {
                UsbFunctionDriver.cUsbFunctionDriver.Instance.SwitchUfnDriver(VnaHam.ManagedDspTypes.DspConst.UFNDriverEnum.Ufn_Tmc);
            } 
            else if (oneParamEventArg.Arg1 == 1)
            {
                UsbFunctionDriver.cUsbFunctionDriver.Instance.SwitchUfnDriver(VnaHam.ManagedDspTypes.DspConst.UFNDriverEnum.Serial_Class);
            }
        }

    }

    /// <summary>
    /// Owns the panels of the debug window and relays sub-menu actions to the SystemDebugWindow
    /// passed to the constructor.
    /// </summary>
    class SystemDebugWindowMenuController: BaseMenuController
    {
        private CollapsiblePanel _menu;
        private ConfigsMenu _itemModelOptions;
        private SystemDiagnostics _itemDiagnostics;
        private ErrorLogCounterMenu _itemErrorLog;
        private readonly SystemDebugWindow _appCtrl;

        public ActionListMenu OptionsMenu { get; private set; }
        public ActionListMenu FPGAProgMenu { get; private set; }
        public SystemDebugWindowMenuController(SystemDebugWindow ctrl)
        {
            _appCtrl = ctrl;
            // The window opens on the "DEBUG_MENU" panel.
            DisplayDefaultMenu();
        }

        internal void DisplayOptionManager()
        {
            _appCtrl.ActivateOptionManagerDialog(true);
        }

        internal void DisplayOptionMenu()
        {
            // Must match the KeyName of the second panel created in CreateMenus; a different
            // string would not match any registered panel.
            ActiveMenuKeyName = "OptionMenu";
        }

        internal void DisplayDefaultMenu()
        {
            ActiveMenuKeyName = "DEBUG_MENU";
        }

        protected override void CreateMenus()
        {
            // DEBUG_MENU
            _menu = new CollapsiblePanel("DEBUG_MENU");
            _itemModelOptions = new ConfigsMenu() { MenuCtrl = this };
            _menu.AddCollapsibleMenu(_itemModelOptions);
            // The FPGA list is created only for VNA instruments, so FPGAProgMenu stays null on
            // other instruments and users of it must check.
            if (SystemConfigurable.InstrumentName == InstrumentEnum.VNA)
            {
                FPGAProgMenu = new ActionListMenu() { Title = "FPGAProgram" };
                FPGAProgMenu.CreateButtonList(new Dictionary<string, bool>()
                {
                    {"ViewFPGAStatus", false},
                    {"ProgramUserFPGA", false},
                    {"ReconfigureFactoryFPGA", false}
                });
                FPGAProgMenu.MenuCtrl = this;
                _menu.AddCollapsibleMenu(FPGAProgMenu);
            }
            _itemDiagnostics = new SystemDiagnostics { MenuCtrl = this };
            _menu.AddCollapsibleMenu(_itemDiagnostics);

            _itemErrorLog = new ErrorLogCounterMenu() {MenuCtrl = this};
            _menu.AddCollapsibleMenu(_itemErrorLog);
            // The error-log menu's refresh request is forwarded to the window to redraw
            // application information.
            _itemErrorLog.RefreshApplicationInfoEvent += (sender, args) => _appCtrl.DisplayAppInfo();

            // Panels start hidden and are stored under their KeyName, which is the string the
            // Display methods assign to ActiveMenuKeyName.
            _menu.Visible = false;
            menuCollection.Add(_menu.KeyName, _menu);

            Controls.Add(_menu);
            _menu.Dock = DockStyle.Fill;


            // OptionMenu
            var tempMenu = new CollapsiblePanel("OptionMenu");

            OptionsMenu = new ActionListMenu() { Title = "Options" };
            // "SetOptions" is also the MenuKeyName of ConfigsMenu's option button.
            OptionsMenu.CreateButtonList(new Dictionary<string, bool>()
            {
                {"SetOptions", false}
            });
            OptionsMenu.MenuCtrl = this;
            tempMenu.AddCollapsibleMenu(OptionsMenu);

            tempMenu.Visible = false;
            menuCollection.Add(tempMenu.KeyName, tempMenu);

            Controls.Add(tempMenu);
            tempMenu.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// The attribute is a PostSharp aspect applied around this call; the method itself only
        /// asks the window to show memory information.
        /// </summary>
        [LogMemoryUsage]
        public void DisplayMemoryStatus()
        {
            _appCtrl.DisplayMemoryInformation();
        }
    }

    /// <summary>
    /// Configuration sub-menu with model and option sub-menu buttons plus entry fields for the
    /// external and internal serial numbers.
    /// </summary>
    public class ConfigsMenu : CollapsibleMenu
    {
        private MenuButton _menuModel;
        private MenuButton _menuOption;
        private MenuButton _menuExternal;
        private MenuButton _menuInternal;

        /// <summary>
        /// Resolved through ServiceFactory on every access, so each binding uses the SystemConfig
        /// current at that moment.
        /// </summary>
        private ISystemConfig SystemConfig
        {
            get
            {
                return ServiceFactory.GetInstance().GetView().Debug.SystemConfig; 
            }
        }

        protected override void InitializeMenus()
        {
            // Give this menu a name
            KeyName = "ConfigsMenu";

            // SetModel
            _menuModel = new MenuButton(ButtonType.NSubmenu)
            {
                ImageResx = NSubmenuButtonImageResx,
                MenuKeyName = "SetModel",
                ShortcutAllowed = false
            };
            AddControl(_menuModel);

            // SetOption
            _menuOption = new MenuButton(ButtonType.NSubmenu)
            {
                ImageResx = NSubmenuButtonImageResx,
                MenuKeyName = "SetOptions",
                ShortcutAllowed = false
            };
            AddControl(_menuOption);

            // ExternalSN
            _menuExternal = new MenuButton(ButtonType.ParameterEntry)
            {
                ImageResx = ActionButtonImageResx,
                MenuKeyName = "ExternalSN",
                ShortcutAllowed = false
            };
            AddControl(_menuExternal);

            // Internal SN
            _menuInternal = new MenuButton(ButtonType.ParameterEntry)
            {
                ImageResx = ActionButtonImageResx,
                MenuKeyName = "InternalSN",
                ShortcutAllowed = false
            };
            AddControl(_menuInternal);
        }

        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();

            // Language Information
            Header = ResourceManager.Instance.GetString("ConfigsMenu");
            // Each button's MenuKeyName also serves as its resource key for the localized header.
            _menuModel.Header = ResourceManager.Instance.GetString(_menuModel.MenuKeyName);
            _menuOption.Header = ResourceManager.Instance.GetString(_menuOption.MenuKeyName);
            _menuExternal.Header = ResourceManager.Instance.GetString(_menuExternal.MenuKeyName);
            _menuInternal.Header = ResourceManager.Instance.GetString(_menuInternal.MenuKeyName);
        }

        protected override void menuButton_StateChangedEvent(object sender, TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            base.menuButton_StateChangedEvent(sender, e);

            if (e.Arg2 == ButtonState.PressedUpAndReleased)
            {
                if (sender == _menuExternal)
                {
                    // A new Binding is made on each press, tying the entry box's DataValue to
                    // SerialNum; the entry box shows the button header as its title and uses no
                    // terminator.
                    _menuExternal.BindingData = new Binding("DataValue", SystemConfig, "SerialNum");
                    MenuCtrl.ActivateParameterEntryBox(_menuExternal.Header, _menuExternal.BindingData, TerminatorType.None);
                }
                else if (sender == _menuInternal)
                {
                    // Same as the external serial number, but bound to InternalSerialNum.
                    _menuInternal.BindingData = new Binding("DataValue", SystemConfig, "InternalSerialNum");
                    MenuCtrl.ActivateParameterEntryBox(_menuInternal.Header, _menuInternal.BindingData, TerminatorType.None);
                }
                else if (sender == _menuOption)
                {
                    ((SystemDebugWindowMenuController)MenuCtrl).DisplayOptionManager();
                }

            }
        }
    }
}
