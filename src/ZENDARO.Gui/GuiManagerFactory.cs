/*
 * Builds and caches the main form's GUI helpers: an application manager with a shared set of unit
 * and system menus, a dialogs manager fed by a table of deferred dialog constructors, test-tool
 * managers, display and toolbar controls, and a shortcut column. The single instance is reached
 * through Instance. The main form must be handed in through GuiForm before any getter that needs
 * it; until then those getters return null and create nothing. Shared menus are built once, on the
 * first application manager request, into two dictionaries that the application manager receives:
 * hidden, fill-docked panels keyed by panel key name, and the menus inside them keyed by enum.
 */
using System;
using System.Collections.Generic;
using ZENDARO.Gui.Common.Forms.MenuShortcuts;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.EasyTestToolManager;
using ZENDARO.Gui.MenuShortcutFactory;
using ZENDARO.Gui.VectorVoltMeter.VVMDisplay;
using ZENDARO.Gui.VIP.VIPDisplay;

namespace ZENDARO.Gui
{
    // Inside the namespace, so that Lazy<T> is the program's own, not System's.
    using ZENDARO.Core.Interfaces.Common.Generic;
    /// <summary>
    /// Every getter follows one pattern: check the cached field, build on first need, return the
    /// cache. Nothing is released or rebuilt, so built objects live as long as the instance.
    /// </summary>
    public class GuiManagerFactory 
    {
        /// <summary>
        /// Created on the first read of Instance; the private constructor leaves that property the
        /// only way to get one.
        /// </summary>
        private static GuiManagerFactory _instance   = null;
        /// <summary>
        /// Set through GuiForm. The application, dialogs, Ett, super Ett and shortcut getters build
        /// nothing while this is null.
        /// </summary>
        private Main_Gui _form                       = null;
        private IApplicationManager _appManager      = null;
        private DialogsManager _dialogsManager       = null;
        private EttManager _ettManager               = null;
        private MenuShortcutControl _menuShortcut    = null;
        /// <summary>
        /// One panel per SharedMenusString entry, keyed by the panel's KeyName. Stays null until
        /// CreateSharedMenus runs, and that null check is its run-once flag.
        /// </summary>
        private Dictionary<string, CollapsiblePanel> _sharedMenus = null;
        /// <summary>
        /// Menus held inside the shared panels, keyed by enum so a caller can reach a menu without
        /// knowing its panel. The system and preset panels each put several entries here.
        /// </summary>
        private Dictionary<SystemCollapsibleMenuEnum, CollapsibleMenu> _sharedCollapsibleMenus = null;
        /// <summary>
        /// Maps an image index to the entry taken from ShortcutEnums.ImageIndexResx. It is filled
        /// in GetMenuShortcut just before CreateMenuShortcut reads it.
        /// </summary>
        private Dictionary<int, string> _imageResourceCollection = null;
        private VVMDisplayControl _vvmDisplayControl = null;
        private VIPDisplayControl _vipDisplayControl = null;
        private Common.Components.SystemToolBar _systemToolBarControl = null;
        private SuperEasyTestManager _superEasyTestManager = null;

        public static GuiManagerFactory Instance
        {
            get
            {
                // Builds the instance on the first read and hands back the stored one on every
                // later read.
                return _instance ?? (_instance = new GuiManagerFactory());
            }
        }

        private GuiManagerFactory( )
        {
        }

        /// <summary>
        /// Write-only. A later change reaches only getters that have not built their object yet,
        /// since built objects keep the form they were given.
        /// </summary>
        public Main_Gui GuiForm 
        {
            set
            {
                _form = value;
            }
        }

        /// <summary>
        /// Returns null while no form is set. On the first call with a form, the shared menus are
        /// built first and both dictionaries are passed to the new ApplicationManager, so the menus
        /// exist before the manager does. Later calls return the cached manager even if GuiForm has
        /// changed since.
        /// </summary>
        public IApplicationManager GetApplicationManager()
        {
            if (_appManager == null && _form != null)
            {
                CreateSharedMenus();
                return _appManager = new ApplicationManager(_form, _sharedMenus, _sharedCollapsibleMenus);
            }

            return _appManager;
        }

        public  IDialogsManager GetDialogManager()
        {
            if (_dialogsManager == null && _form != null)
            {
                // The control table is built only here, once, together with the manager that
                // receives it; without a form neither is built and null is returned.
                _dialogsManager = new DialogsManager(_form, CreateAppCtrlTable());
            }
            return _dialogsManager;
        }

        /// <summary>
        /// Same form-bound pattern: null until a form is set, then one EttManager built with that
        /// form and kept.
        /// </summary>
        public IEttManager GetEasyTestToolManager()
        {
            if(_ettManager == null && _form != null)
            {
                _ettManager = new EttManager(_form);
            }
            return _ettManager;
        }

        public ISuperEttManager GetSuperEasyTestManager()
        {
            if (_superEasyTestManager == null && _form != null)
            {
                // Goes through GetDialogManager rather than the field, so a first call here also
                // creates the dialogs manager and both getters share one instance. The _form check
                // above matches the one inside GetDialogManager, so a null dialogs manager is
                // never passed in.
                _superEasyTestManager = new SuperEasyTestManager(GetDialogManager());
            }
            return _superEasyTestManager;
        }


        /// <summary>
        /// Needs no form: the first call builds a control docked to fill its parent, and every
        /// later call returns that same control.
        /// </summary>
        public VVMDisplayControl GetVVMDisplayControl()
        {
                return _vvmDisplayControl = _vvmDisplayControl ?? new VVMDisplayControl()
                {
                    Dock = System.Windows.Forms.DockStyle.Fill
                };
        }

        /// <summary>
        /// Same build-once rule as GetVVMDisplayControl, with no dependency on the form.
        /// </summary>
        public VIPDisplayControl GetVIPDisplayControl()
        {
                return _vipDisplayControl = _vipDisplayControl ?? new VIPDisplayControl()
                {
                    Dock = System.Windows.Forms.DockStyle.Fill
                };
        }


        /// <summary>
        /// Built without the form and cached; Dock Fill makes it take the whole client area of
        /// whatever hosts it.
        /// </summary>
        public Common.Components.SystemToolBar GetSystemToolBar()
        {
            return _systemToolBarControl = _systemToolBarControl ?? new Common.Components.SystemToolBar()
                {
                    Dock = System.Windows.Forms.DockStyle.Fill
                };
        }

        /// <summary>
        /// Returns null while no form is set. The image table must be filled before
        /// CreateMenuShortcut runs, because that method looks images up by index.
        /// </summary>
        public MenuShortcutControl GetMenuShortcut()
        {
            if (_menuShortcut == null && _form != null)
            {
                _menuShortcut = new MenuShortcutControl();

                _imageResourceCollection = new Dictionary<int, string>();
                // The count is fixed here rather than taken from ImageIndexResx. For example, i
                // runs 0 to 16, so 17 entries are added, and an icon whose ImageIndex is 17 or
                // more would fail the lookup with KeyNotFoundException.
                for (int i = 0; i < 17; i++)
                {
                    _imageResourceCollection.Add(i, ShortcutEnums.ImageIndexResx[i]);
                }

                CreateMenuShortcut();
            }
            return _menuShortcut;
        }

        /// <summary>
        /// Walks the DialogType values 0 to 22 and adds one entry for each value that has a case.
        /// Values with no case match nothing and add nothing, so the table ends with 14 entries.
        /// Each entry wraps an anonymous delegate in the program's Lazy type; the delegates are not
        /// invoked here, so no dialog control is constructed while the table is built.
        /// </summary>
        private IDictionary<string, Common.Forms.Dialogs.DialogBaseControl> CreateAppCtrlTable()
        {
            var dataTable = new LazyDictionary<string, Common.Forms.Dialogs.DialogBaseControl>();

            for (int i = 0; i < 23; i++)
            {
                switch ((DialogType)i)
                {
                    case DialogType.SelfTest:
                        // Keys are literal strings chosen per case, not derived from the enum
                        // name. For example, DialogType.System is stored under "StatusWindow", so
                        // any lookup must use these exact strings.
                        dataTable.Add("SelfTestControl", new Lazy<Common.Forms.Dialogs.DialogBaseControl>(delegate
                        {
                            return new Common.Forms.Dialogs.SelfTestWindow.SelfTestControl();
                        }));
                        break;

                    case DialogType.DateTime:
                        dataTable.Add("DateTimeControl", new Lazy<Common.Forms.Dialogs.DialogBaseControl>(delegate
                        {
                            return new Common.Forms.Dialogs.DateAndTimeEditor.DateTimeControl();
                        }));
                        break;

                    case DialogType.Battery:
                        dataTable.Add("BatteryWindow", new Lazy<Common.Forms.Dialogs.DialogBaseControl>(delegate
                        {
                            return new Common.Forms.Dialogs.BatteryWindow();
                        }));
                        break;

                    case DialogType.System:
                        dataTable.Add("StatusWindow", new Lazy<Common.Forms.Dialogs.DialogBaseControl>(delegate
                        {
                            return new Common.Forms.Dialogs.StatusWindow.StatusWindow();
                        }));
                        break;

                    case DialogType.ModeSelector:
                        dataTable.Add("ModeSelectorWindow", new Lazy<Common.Forms.Dialogs.DialogBaseControl>(delegate
                        {
                            return new Common.Forms.Dialogs.ModeSelectorWindow();
                        }));
                        break;

                    case DialogType.OvenMonitor:
                        dataTable.Add("OvenMonitorScreenDisplay", new Lazy<Common.Forms.Dialogs.DialogBaseControl>(delegate
                        {
                            return new Common.Forms.Dialogs.OvenMonitorScreenDisplay();
                        }));
                        break;

                    case DialogType.SaveFile:
                        dataTable.Add("SaveRecallFileWindow", new Lazy<Common.Forms.Dialogs.DialogBaseControl>(delegate
                        {
                            return new Common.Forms.Dialogs.SaveRecall.SaveRecallFileWindow();
                        }));
                        break;

                    case DialogType.LanguaageSelector :
                        dataTable.Add("LanguageSelectorControl", new Lazy<Common.Forms.Dialogs.DialogBaseControl>(delegate
                        {
                            return new Common.Forms.Dialogs.LanguageSelectorWindow.LanguageSelectorControl();
                        }));
                        break;

                    case DialogType.DisplayAudioSettings:
                        dataTable.Add("DisplayAudioSettings", new Lazy<Common.Forms.Dialogs.DialogBaseControl>( delegate
                        {
                            return new Common.Forms.Dialogs.DisplayAudioSettings.DisplayAudioWindow();
                        }));
                        break;

                    case DialogType.TouchScreen :
                        dataTable.Add("TouchScreenWindow", new Lazy<Common.Forms.Dialogs.DialogBaseControl>( delegate
                        {
                            return new Common.Forms.Dialogs.TouchScreenWindow.TouchScreenWindow();
                        }));
                        break;

                    case DialogType.ResetSetup :
                        dataTable.Add("ResetSetupWindow", new Lazy<Common.Forms.Dialogs.DialogBaseControl>( delegate
                        {
                            return new Common.Forms.Dialogs.ResetWindow.ResetSetupWindow();
                        }));
                        break;

                    case DialogType.GPS:
                        dataTable.Add("GPSWindow", new Lazy<Common.Forms.Dialogs.DialogBaseControl>(delegate 
                        {
                            return new Common.Forms.Dialogs.GPS.GPSWindow();
                        }));
                        break;

                    case DialogType.EthernetConfig:
                        dataTable.Add("EthernetConfigWindow", new Lazy<Common.Forms.Dialogs.DialogBaseControl>(delegate
                        {
                            return new Common.Forms.Dialogs.EthernetConfiguration.EthernetConfigWindow();
                        }));
                        break;

                    case DialogType.OptionConfig:
                        dataTable.Add("OptionSettingWindow", new Lazy<Common.Forms.Dialogs.DialogBaseControl>(delegate
                        {
                            return new Common.Forms.Dialogs.OptionSettings.OptionSettingWindow();
                        }));
                        break;
                }
            }
            // Returned as IDictionary, so DialogsManager receives the interface rather than the
            // LazyDictionary type.
            return dataTable;
        }

        //-------- Menus - start
        private void CreateSharedMenus()
        {
            // Run-once guard: a second call finds the dictionary already set and returns, so no
            // panel or menu is added twice, which Dictionary.Add would reject with
            // ArgumentException.
            if (_sharedMenus == null)
            {
                _sharedMenus = new Dictionary<string, CollapsiblePanel>();
                _sharedCollapsibleMenus = new Dictionary<SystemCollapsibleMenuEnum, CollapsibleMenu>();
        
                // Each builder reads SharedMenusString at its own indices. Across all fourteen
                // builders the indices 0 through 17 are each used exactly once, and the call order
                // decides only the insertion order in the two dictionaries.
                CreateFreqUnitMenus();
                CreateDistUnitMenus();
                CreateTimeUnitMenus();
                CreateAbsolutePowerUnitMenus();
                CreatePowerUnitMenus();
                CreateUnitLessMenus();
                CreateFaradUnitMenus();
                CreateHenryUnitMenus();
                CreateSystemMenus();
                CreatePresetMenus();
                CreateFileMenus();
                CreateWattUnitMenus();
                CreatePercentUnitMenus();
                CreateOhmUnitMenus();
            }
        }

        /// <summary>
        /// Single-menu unit panel. The menu is added between BeginInit and EndInit, and the panel
        /// is hidden and fill-docked. Only after EndInit is the panel stored under its KeyName and
        /// the menu stored under PercentUnitMenu.
        /// </summary>
        private void CreatePercentUnitMenus()
        {
            var collapseMenu = new CollapsiblePanel(SharedMenusString[11]);
            collapseMenu.BeginInit();

            //Add
            var percentMenu = new Component.Menus.SharedMenus.Units.PercentUnitMenu();
            collapseMenu.AddCollapsibleMenu(percentMenu);

            
            // Collapse Menu
            collapseMenu.HasPrevMenu = true;
            // Panels start hidden, so building every shared panel up front shows none of them.
            collapseMenu.Visible = false;
            collapseMenu.Dock = System.Windows.Forms.DockStyle.Fill;
            collapseMenu.EndInit();
            // Keyed by whatever KeyName the panel reports for SharedMenusString[11], not by the
            // index. Two panels reporting the same KeyName would make this Add throw.
            _sharedMenus.Add(collapseMenu.KeyName, collapseMenu);
            _sharedCollapsibleMenus.Add(SystemCollapsibleMenuEnum.PercentUnitMenu, percentMenu);
        }

        /// <summary>
        /// Same steps as CreatePercentUnitMenus, using SharedMenusString[0] and storing the menu
        /// under FreqUnitMenu.
        /// </summary>
        private void CreateFreqUnitMenus()
        {
            var collapseMenu = new CollapsiblePanel(SharedMenusString[0]);
            collapseMenu.BeginInit();

            //Add
            var freqMenu = new FreqUnitMenu();
            collapseMenu.AddCollapsibleMenu(freqMenu);

            
            // Collapse Menu
            collapseMenu.HasPrevMenu = true;
            collapseMenu.Visible = false;
            collapseMenu.Dock = System.Windows.Forms.DockStyle.Fill;
            collapseMenu.EndInit();
            _sharedMenus.Add(collapseMenu.KeyName, collapseMenu);
            _sharedCollapsibleMenus.Add(SystemCollapsibleMenuEnum.FreqUnitMenu, freqMenu);
        }

        /// <summary>
        /// Builds four separate single-menu panels, for meters, feet, dB per feet and dB per meter,
        /// at indices 1, 2, 9 and 10. Each menu gets its own panel and its own enum key.
        /// </summary>
        private void CreateDistUnitMenus()
        {
            // Reassigned before each block, so each panel reads the index set just above it.
            int CollapsibleMenuIndex = 1;

            //Meters ---Start
            var metersMenuCollapsePanel = new CollapsiblePanel(SharedMenusString[CollapsibleMenuIndex]);
            metersMenuCollapsePanel.BeginInit();
            var metersMenu = new MeterUnitMenu();
            metersMenuCollapsePanel.AddCollapsibleMenu(metersMenu);
            
            //setting up collapse panel
            metersMenuCollapsePanel.HasPrevMenu = true;
            metersMenuCollapsePanel.Visible = false;
            // Here the panel is stored before Dock and EndInit run, while the percent and
            // frequency builders store it after EndInit. The dictionary holds the same object
            // either way, so the later settings still reach the stored panel.
            _sharedMenus.Add(metersMenuCollapsePanel.KeyName, metersMenuCollapsePanel);
            metersMenuCollapsePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            metersMenuCollapsePanel.EndInit();

            _sharedCollapsibleMenus.Add(SystemCollapsibleMenuEnum.MetersUnitMenu, metersMenu);
            //Meters ---End

            CollapsibleMenuIndex = 2;
            //Feet---Start
            var feetMenuCollapsePanel = new CollapsiblePanel(SharedMenusString[CollapsibleMenuIndex]);
            feetMenuCollapsePanel.BeginInit();
            var feetMenu = new Component.Menus.SharedMenus.Units.FeetUnitMenu();
            feetMenuCollapsePanel.AddCollapsibleMenu(feetMenu);

            //setting up collapse panel
            feetMenuCollapsePanel.HasPrevMenu = true;
            feetMenuCollapsePanel.Visible = false;
            _sharedMenus.Add(feetMenuCollapsePanel.KeyName, feetMenuCollapsePanel);
            feetMenuCollapsePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            feetMenuCollapsePanel.EndInit();

            _sharedCollapsibleMenus.Add(SystemCollapsibleMenuEnum.FeetUnitMenu, feetMenu);
            //Feet---End

            CollapsibleMenuIndex = 9;
            //dB per feet---Start
            var dbPerFeetMenuCollapsePanel = new CollapsiblePanel(SharedMenusString[CollapsibleMenuIndex]);
            dbPerFeetMenuCollapsePanel.BeginInit();
            var dbPerFeet = new Component.Menus.SharedMenus.Units.DbPerFeetUnitMenu();
            dbPerFeetMenuCollapsePanel.AddCollapsibleMenu(dbPerFeet);

            //setting up collapse panel
            dbPerFeetMenuCollapsePanel.HasPrevMenu = true;
            dbPerFeetMenuCollapsePanel.Visible = false;
            _sharedMenus.Add(dbPerFeetMenuCollapsePanel.KeyName, dbPerFeetMenuCollapsePanel);
            dbPerFeetMenuCollapsePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            dbPerFeetMenuCollapsePanel.EndInit();

            _sharedCollapsibleMenus.Add(SystemCollapsibleMenuEnum.DbPerFeetUnitMenu, dbPerFeet);
            //dB per feet---End

            CollapsibleMenuIndex = 10;
            //dB per meter ---Start
            var dbPerMeterMenuCollapsePanel = new CollapsiblePanel(SharedMenusString[CollapsibleMenuIndex]);
            dbPerMeterMenuCollapsePanel.BeginInit();
            var dbPerMeter = new Component.Menus.SharedMenus.Units.DbPerMeterUnitMenu();
            dbPerMeterMenuCollapsePanel.AddCollapsibleMenu(dbPerMeter);

            //setting up collapse panel
            dbPerMeterMenuCollapsePanel.HasPrevMenu = true;
            dbPerMeterMenuCollapsePanel.Visible = false;
            _sharedMenus.Add(dbPerMeterMenuCollapsePanel.KeyName, dbPerMeterMenuCollapsePanel);
            dbPerMeterMenuCollapsePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            dbPerMeterMenuCollapsePanel.EndInit();

            _sharedCollapsibleMenus.Add(SystemCollapsibleMenuEnum.DbPerMeterUnitMenu, dbPerMeter);
            //dB per meter ---End
        }

        /// <summary>
        /// One panel at index 3 holding the time unit menu, built with the same steps as the
        /// distance panels.
        /// </summary>
        private void CreateTimeUnitMenus()
        {
            int CollapsibleMenuIndex = 3;

            //Time
            var timeMenuCollapsePanel = new CollapsiblePanel(SharedMenusString[CollapsibleMenuIndex]);
            timeMenuCollapsePanel.BeginInit();
            var timeMenu = new TimeUnitMenu();
            timeMenuCollapsePanel.AddCollapsibleMenu(timeMenu);
            
            //setting up collapse panel
            timeMenuCollapsePanel.HasPrevMenu = true;
            timeMenuCollapsePanel.Visible = false;
            _sharedMenus.Add(timeMenuCollapsePanel.KeyName, timeMenuCollapsePanel);
            timeMenuCollapsePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            timeMenuCollapsePanel.EndInit();

            _sharedCollapsibleMenus.Add(SystemCollapsibleMenuEnum.TimeUnitMenu, timeMenu);
        }

        /// <summary>
        /// Index 5 panel for the absolute power menu, stored under AbsolutePowerUnitMenu; index 4
        /// is taken by CreateUnitLessMenus.
        /// </summary>
        private void CreateAbsolutePowerUnitMenus()
        {
            int CollapsibleMenuIndex = 5;

            //Absolute Power
            var absPowerMenuCollapsePanel = new CollapsiblePanel(SharedMenusString[CollapsibleMenuIndex]);
            absPowerMenuCollapsePanel.BeginInit();
            var absPowerMenu = new AbsolutePowerUnitMenu();
            absPowerMenuCollapsePanel.AddCollapsibleMenu(absPowerMenu);
            
            //setting up collapse panel
            absPowerMenuCollapsePanel.HasPrevMenu = true;
            absPowerMenuCollapsePanel.Visible = false;
            _sharedMenus.Add(absPowerMenuCollapsePanel.KeyName, absPowerMenuCollapsePanel);
            absPowerMenuCollapsePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            absPowerMenuCollapsePanel.EndInit();

            _sharedCollapsibleMenus.Add(SystemCollapsibleMenuEnum.AbsolutePowerUnitMenu, absPowerMenu);
        }

        /// <summary>
        /// Two panels: relative power at index 6 under PowerUnitMenu, and external gain/loss at
        /// index 8 under PowerExtGainLossUnitMenu. Index 7 is left to CreateWattUnitMenus, which
        /// CreateSharedMenus calls later.
        /// </summary>
        private void CreatePowerUnitMenus()
        {
            int CollapsibleMenuIndex = 6;

            //Relative Power ---Start
            var relPowerMenuCollapsePanel = new CollapsiblePanel(SharedMenusString[CollapsibleMenuIndex]);
            relPowerMenuCollapsePanel.BeginInit();
            var relPowerMenu = new PowerUnitMenu();
            relPowerMenuCollapsePanel.AddCollapsibleMenu(relPowerMenu);
            
            //setting up collapse panel
            relPowerMenuCollapsePanel.HasPrevMenu = true;
            relPowerMenuCollapsePanel.Visible = false;
            _sharedMenus.Add(relPowerMenuCollapsePanel.KeyName, relPowerMenuCollapsePanel);
            relPowerMenuCollapsePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            relPowerMenuCollapsePanel.EndInit();

            _sharedCollapsibleMenus.Add(SystemCollapsibleMenuEnum.PowerUnitMenu, relPowerMenu);
            //Relative Power ---End

            CollapsibleMenuIndex = 8;
            //External Power ---Start
            var extGainLoss = new CollapsiblePanel(SharedMenusString[CollapsibleMenuIndex]);
            extGainLoss.BeginInit();
            var extGainLossMenu = new PowerExtGainLossUnitMenu();
            extGainLoss.AddCollapsibleMenu(extGainLossMenu);
            
            //setting up collapse panel
            extGainLoss.HasPrevMenu = true;
            extGainLoss.Visible = false;
            _sharedMenus.Add(extGainLoss.KeyName, extGainLoss);
            extGainLoss.Dock = System.Windows.Forms.DockStyle.Fill;
            extGainLoss.EndInit();

            _sharedCollapsibleMenus.Add(SystemCollapsibleMenuEnum.PowerExtGainLossUnitMenu, extGainLossMenu);
            //External Power ---End
        }

        /// <summary>
        /// Index 7 panel for the watt menu, stored under WattUnitMenu.
        /// </summary>
        private void CreateWattUnitMenus()
        {
            int CollapsibleMenuIndex = 7;

            //Watt
            var wattMenuCollapsePanel = new CollapsiblePanel(SharedMenusString[CollapsibleMenuIndex]);
            wattMenuCollapsePanel.BeginInit();
            var wattMenu = new Component.Menus.SharedMenus.Units.WattsUnitMenu();
            wattMenuCollapsePanel.AddCollapsibleMenu(wattMenu);
            
            //setting up collapse panel
            wattMenuCollapsePanel.HasPrevMenu = true;
            wattMenuCollapsePanel.Visible = false;
            _sharedMenus.Add(wattMenuCollapsePanel.KeyName, wattMenuCollapsePanel);
            wattMenuCollapsePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            wattMenuCollapsePanel.EndInit();

            _sharedCollapsibleMenus.Add(SystemCollapsibleMenuEnum.WattUnitMenu, wattMenu);
        }

        /// <summary>
        /// Index 4 panel for the unit-less menu, stored under UnitlessMenu.
        /// </summary>
        private void CreateUnitLessMenus()
        {
            //UnitLess ---Start
            var unitLessMenuCollapsePanel = new CollapsiblePanel(SharedMenusString[4]);
            unitLessMenuCollapsePanel.BeginInit();
            var unitLessMenu = new UnitLessMenu();
            unitLessMenuCollapsePanel.AddCollapsibleMenu(unitLessMenu);
            
            //setting up collapse panel
            unitLessMenuCollapsePanel.HasPrevMenu = true;
            unitLessMenuCollapsePanel.Visible = false;
            _sharedMenus.Add(unitLessMenuCollapsePanel.KeyName, unitLessMenuCollapsePanel);
            unitLessMenuCollapsePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            unitLessMenuCollapsePanel.EndInit();

            _sharedCollapsibleMenus.Add(SystemCollapsibleMenuEnum.UnitlessMenu, unitLessMenu);
            //UnitLess ---End
        }

        /// <summary>
        /// Index 13 panel for the henry menu, stored under HenryUnitMenu.
        /// </summary>
        private void CreateHenryUnitMenus()
        {
            //Henry Menu
            var menuCollapsePanel = new CollapsiblePanel(SharedMenusString[13]);
            menuCollapsePanel.BeginInit();
            var henryMenu = new HenryUnitMenu();
            menuCollapsePanel.AddCollapsibleMenu(henryMenu);
            
            //setting up collapse panel
            menuCollapsePanel.HasPrevMenu = true;
            menuCollapsePanel.Visible = false;
            _sharedMenus.Add(menuCollapsePanel.KeyName, menuCollapsePanel);
            menuCollapsePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            menuCollapsePanel.EndInit();

            _sharedCollapsibleMenus.Add(SystemCollapsibleMenuEnum.HenryUnitMenu, henryMenu);
            //Henry Menu ---End
        }

        /// <summary>
        /// Index 12 panel for the farad menu, stored under FaradUnitMenu; CreateSharedMenus calls
        /// it just before the henry builder.
        /// </summary>
        private void CreateFaradUnitMenus()
        {
            //Farad Menu ---Start
            var faradUnitMenuCollapsePanel = new CollapsiblePanel(SharedMenusString[12]);
            faradUnitMenuCollapsePanel.BeginInit();
            var faradUnitMenu = new FaradUnitMenu();
            faradUnitMenuCollapsePanel.AddCollapsibleMenu(faradUnitMenu);
            
            //setting up collapse panel
            faradUnitMenuCollapsePanel.HasPrevMenu = true;
            faradUnitMenuCollapsePanel.Visible = false;
            _sharedMenus.Add(faradUnitMenuCollapsePanel.KeyName, faradUnitMenuCollapsePanel);
            faradUnitMenuCollapsePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            faradUnitMenuCollapsePanel.EndInit();

            _sharedCollapsibleMenus.Add(SystemCollapsibleMenuEnum.FaradUnitMenu, faradUnitMenu);
            //Farad Menu ---End
        }

        /// <summary>
        /// Index 14 panel for the ohm menu, the last builder that CreateSharedMenus calls.
        /// </summary>
        private void CreateOhmUnitMenus()
        {
            //Ohm
            var ohmMenuCollapsePanel = new CollapsiblePanel(SharedMenusString[14]);
            ohmMenuCollapsePanel.BeginInit();
            var ohmMenu = new Component.Menus.SharedMenus.Units.OhmUnitMenu();
            ohmMenuCollapsePanel.AddCollapsibleMenu(ohmMenu);
            
            //setting up collapse panel
            ohmMenuCollapsePanel.HasPrevMenu = true;
            ohmMenuCollapsePanel.Visible = false;
            _sharedMenus.Add(ohmMenuCollapsePanel.KeyName, ohmMenuCollapsePanel);
            ohmMenuCollapsePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            ohmMenuCollapsePanel.EndInit();

            _sharedCollapsibleMenus.Add(SystemCollapsibleMenuEnum.OhmUnitMenu, ohmMenu);
        }

        /// <summary>
        /// Four menus share the index 16 panel, and each is also stored on its own under its enum
        /// key. This builder sets no HasPrevMenu and makes no BeginInit or EndInit calls.
        /// </summary>
        private void CreateSystemMenus()
        {
            int CollapsibleMenuIndex = 16;

            var systemMenuCollapsePanel = new CollapsiblePanel(SharedMenusString[CollapsibleMenuIndex]);
            var sysMenu  = new SystemInfoMenu();
            var sysSettingsMenu = new SystemSettingsMenu();
            var connMenu = new ConnectivityMenu();
            var diagMenu = new DiagnosticsMenu();

            // Menus are handed to the panel in this order.
            systemMenuCollapsePanel.AddCollapsibleMenu(sysMenu);
            systemMenuCollapsePanel.AddCollapsibleMenu(sysSettingsMenu);
            systemMenuCollapsePanel.AddCollapsibleMenu(connMenu);
            systemMenuCollapsePanel.AddCollapsibleMenu(diagMenu);

            systemMenuCollapsePanel.Visible = false;
            _sharedMenus.Add(systemMenuCollapsePanel.KeyName, systemMenuCollapsePanel);

            _sharedCollapsibleMenus.Add(SystemCollapsibleMenuEnum.SystemInfoMenu, sysMenu);
            _sharedCollapsibleMenus.Add(SystemCollapsibleMenuEnum.SystemSettingMenu, sysSettingsMenu);
            _sharedCollapsibleMenus.Add(SystemCollapsibleMenuEnum.ConnectivityMenu, connMenu);
            _sharedCollapsibleMenus.Add(SystemCollapsibleMenuEnum.DiagnosticMenu, diagMenu);
            // Dock is set after the panel is stored; since the dictionary holds the same object,
            // the stored panel is fill-docked too.
            systemMenuCollapsePanel.Dock = System.Windows.Forms.DockStyle.Fill;
        }

        /// <summary>
        /// Index 15 panel holding the preset and reset menus. The reset menu starts with MenuState
        /// set to Collapsed, while the preset menu keeps whatever state its own constructor gives
        /// it.
        /// </summary>
        private void CreatePresetMenus()
        {
            int CollapsibleMenuIndex = 15;

            var presetMenuCollapsePanel = new CollapsiblePanel(SharedMenusString[CollapsibleMenuIndex]);
            var presetMenu  = new PresetMenu();
            var resetMenu = new ResetMenu() { MenuState = MenuState.Collapsed };

            presetMenuCollapsePanel.AddCollapsibleMenu(presetMenu);
            presetMenuCollapsePanel.AddCollapsibleMenu(resetMenu);

            presetMenuCollapsePanel.Visible = false;
            _sharedMenus.Add(presetMenuCollapsePanel.KeyName, presetMenuCollapsePanel);

            
            _sharedCollapsibleMenus.Add(SystemCollapsibleMenuEnum.Preset, presetMenu);
            _sharedCollapsibleMenus.Add(SystemCollapsibleMenuEnum.Reset, resetMenu);
            presetMenuCollapsePanel.Dock = System.Windows.Forms.DockStyle.Fill;
        }

        /// <summary>
        /// Index 17 panel holding only the file menu, stored under FileMenu. Like the system and
        /// preset panels, it is built without BeginInit or EndInit.
        /// </summary>
        private void CreateFileMenus()
        {
            int CollapsibleMenuIndex = 17;

            var menuCollapsePanel = new CollapsiblePanel(SharedMenusString[CollapsibleMenuIndex]);
            var fileMenu = new FileMenu();
            menuCollapsePanel.AddCollapsibleMenu(fileMenu);

            menuCollapsePanel.Visible = false;
            _sharedMenus.Add(menuCollapsePanel.KeyName, menuCollapsePanel);
            _sharedCollapsibleMenus.Add(SystemCollapsibleMenuEnum.FileMenu, fileMenu);
            menuCollapsePanel.Dock = System.Windows.Forms.DockStyle.Fill;
        }

        //-------- Menus - end

        private void CreateMenuShortcut()
        {
            // Called only from GetMenuShortcut, after _menuShortcut and _imageResourceCollection
            // both exist; both are read here without null checks. The icon info is fetched here,
            // and this method runs once per factory.
            var iconInfo = ShortcutIconInfoFactory.GetShortcutIconInfo();
            _menuShortcut.Dock = System.Windows.Forms.DockStyle.Fill;
            _menuShortcut.Location = new System.Drawing.Point(0, 0);
            _menuShortcut.Name = "MenuShortcut";
            _menuShortcut.Size = new System.Drawing.Size(84, 404);
            _menuShortcut.TabIndex = 0;
            // Six rows in one column on a single page, which is why the loop below fills positions
            // 0 to 5.
            _menuShortcut.MenuRow = 6;
            _menuShortcut.MenuColumn = 1;
            _menuShortcut.HasHeader = false;
            _menuShortcut.TotalPages = 1;
            _menuShortcut.BorderStyle = System.Windows.Forms.BorderStyle.None;

            // Reads only list 0 of ShortcutIconSideList, entries 0 to 5, so that list needs at
            // least six entries. An entry of type None is skipped, leaving that cell's image and
            // text as the control had them. For example, an entry with ImageIndex 3 and type
            // SoftKey gets the image stored at key 3 and the text that ResourceManager returns for
            // its ButtonText.
            for (int i = 0; i < 6; i++)
            {
                if (iconInfo.ShortcutIconSideList[0][i].ShortcutType != ShortcutEnums.ShortcutType.None)
                {
                    _menuShortcut.UpdateMenuImage(0, i, _imageResourceCollection[iconInfo.ShortcutIconSideList[0][i].ImageIndex]);
                    // Only SoftKey entries treat ButtonText as a resource key; any other type that
                    // is not None shows ButtonText as it is.
                    var buttonText = (iconInfo.ShortcutIconSideList[0][i].ShortcutType == ShortcutEnums.ShortcutType.SoftKey) ?  ZENDARO.Gui.Common.ResourceManager.Instance.GetString(iconInfo.ShortcutIconSideList[0][i].ButtonText) : iconInfo.ShortcutIconSideList[0][i].ButtonText;
                    _menuShortcut.UpdateMenuText(0, i, buttonText);
                }
            }
        }
    }
}
