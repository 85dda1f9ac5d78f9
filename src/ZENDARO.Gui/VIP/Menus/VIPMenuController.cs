/*
 * Builds the VIP application's menus and turns front-panel key presses into menu, dialog and
 * display actions. The constructor fills two tables: one maps each menu panel to a method that
 * builds its menus, and one maps key codes to handlers that return whether the key was consumed.
 * InitializedMenusView runs every builder, and BindButtons then ties the measurement-type button
 * to the active channel's measurement data. OnAppActivation fetches and wires the display control
 * that the arrow and twiddle handlers rely on, so those handlers need activation to happen first.
 * Every view used comes from the active channel at the moment of access, so dialogs and menus
 * follow channel changes each time they are opened or rebuilt.
 */
using System;
using System.Collections.Generic;
using ZENDARO.Builder;
using ZENDARO.Configurable;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.Components.Menus;
using ZENDARO.Gui.VIP.AutoFilenameSettings;
using ZENDARO.Gui.VIP.BindingItems;
using ZENDARO.Gui.VIP.ReportGenerator;
using ZENDARO.PublicInterfaces;
using ZENDARO.SysServices;
using ZENDARO.VIP.App;
using ZENDARO.VIP.View;
using ZENDARO.Gui.VIP.VIPDisplay;

namespace ZENDARO.Gui.VIP.Menus
{
    /// <summary>
    /// Menu controller for the VIP application, built on the shared menu behaviour in
    /// BaseMenuController.
    /// </summary>
    public class VIPMenuController : BaseMenuController
    {
        /// <summary>
        /// Key handlers: a handler returns true when it consumed the key and false to let the key
        /// pass on, for example to a panel.
        /// </summary>
        private Dictionary<MenuKeysCode, Func<bool>> _menusKeyMapping;
        /// <summary>
        /// Menu builders keyed by the integer value of each VIP menu panel; InitializedMenusView
        /// invokes all of them.
        /// </summary>
        private Dictionary<Int32, Action> _menusCreationMap;

        private MeasurementBindingHandler _measurementBindingHandler;
        private VIPDisplayControl _displayCtrl;
        public SelectionMenuWithNotification MeasurementTypeMenu { get; private set; }
        public MeasurementCommonMenu MeasurementCommonMenu { get; private set; }
        public SetupMenu SetupMenu { get; private set; }
        public ReportMenu ReportMenu { get; private set; }

        private SelectionMenuWithNotification _probeModelSelection;
        private AutoSaveSettingsWindow _autoSaveSettingsWindow;
        private HeaderSettingsWindow _headerSettingsWindow;
        private ReportWindow _generateReportWindow;

        /// <summary>
        /// Last value given to ProcessingState.
        /// </summary>
        private bool _processing;
        /// <summary>
        /// Last input-disable state sent to the front panel, so repeated ProcessingState writes
        /// with the same value do not resend it.
        /// </summary>
        private UserInputDisableType _currentInputDisableType;
        public IVIPView VIPView
        {
            // Asks the factory again on every access instead of caching, so a channel switch is
            // picked up the next time this is read.
            get { return VIPFactory.GetInstance().GetActiveChannelView(); }
        }
        public ZENDARO.VnaGui.View.ISystemControl ServiceView
        {
            get { return ServiceFactory.GetInstance().GetView(); }
        }
        

        /// <summary>
        /// The creation map must exist before InitializedMenusView runs, and the key map reads the
        /// instrument type once here, so the numeric-key layout is fixed for this controller's
        /// lifetime. The first active menu is the Measurement panel.
        /// </summary>
        public VIPMenuController()
        {
            PopulateMenuCreationMap();
            PopulateMenuKeyMap();
            ActiveMenuKeyName = VIPMenuEnum.VIPMenuPanels.Measurement.ToString();
            
        }

        /// <summary>
        /// Reuses one window across openings but hands it the current channel's report settings
        /// each time, then shows it as the application dialog.
        /// </summary>
        internal void ActivateHeaderSettingsDialog()
        {
            if (_headerSettingsWindow == null)
            {
                _headerSettingsWindow = new HeaderSettingsWindow();
            }
            _headerSettingsWindow.ViewReportSettings = VIPView.Report;
            DialogHandler.AppCtrl = _headerSettingsWindow;
            DialogHandler.ActiveType = DialogType.AppCtrl;
        }

        /// <summary>
        /// Same reuse pattern as the header dialog; the window receives the whole active channel
        /// view.
        /// </summary>
        internal void ActivateGenerateReportDialog()
        {
            if (_generateReportWindow == null)
            {
                _generateReportWindow = new ReportWindow();
            }
            _generateReportWindow.VIPView = VIPView;
            DialogHandler.AppCtrl = _generateReportWindow;
            DialogHandler.ActiveType = DialogType.AppCtrl;
        }

        internal void ActivateAutoSaveSettingsDialog()
        {
            if (_autoSaveSettingsWindow == null)
            {
                _autoSaveSettingsWindow = new AutoSaveSettingsWindow();
            }
            _autoSaveSettingsWindow.ViewSetup = VIPView.Setup;
            DialogHandler.AppCtrl = _autoSaveSettingsWindow;
            // A handler is added on each activation and removes itself when the window raises
            // DeactivatedEvent, so opening and closing the dialog does not pile up subscriptions.
            _autoSaveSettingsWindow.DeactivatedEvent += AutoSaveSettingsWindowDeactivatedEvent;
            DialogHandler.ActiveType = DialogType.AppCtrl;
        }

        /// <summary>
        /// Only undoes the subscription made in ActivateAutoSaveSettingsDialog; it takes no other
        /// action on deactivation.
        /// </summary>
        private void AutoSaveSettingsWindowDeactivatedEvent(object sender, EventArgs e)
        {
            if (_autoSaveSettingsWindow != null)
            {
                _autoSaveSettingsWindow.DeactivatedEvent -= AutoSaveSettingsWindowDeactivatedEvent;
            }
        }

        internal Boolean ProcessingState
        {
            get { return _processing; }
            set
            {
                _processing = value;
                // false maps to Enable and true to FullDisable, so setting the property to true
                // locks all front-panel input.
                var currentState = _processing == false ? 
                    UserInputDisableType.Enable: UserInputDisableType.FullDisable;
                
                
                // The front panel is only updated on a real change: setting true twice calls
                // EnableDisableFrontPanel once.
                if (currentState != _currentInputDisableType)
                {
                    _currentInputDisableType = currentState;
                    EnableDisableFrontPanel(_processing == false
                                                ? UserInputDisableType.Enable
                                                : UserInputDisableType.FullDisable);
                }
                
            }
        }

        public bool IsKittyHawk()
        {
            return SystemConfigurable.InstrumentName == InstrumentEnum.KittyHawk;
        }

        /// <summary>
        /// Treats both the Sonic and the Skunk instruments as Sonic.
        /// </summary>
        public bool IsSonic()
        {
            bool retVal = SystemConfigurable.InstrumentName == InstrumentEnum.Sonic;
            retVal |= SystemConfigurable.InstrumentName == InstrumentEnum.Skunk;
            return retVal;
        }
        
        /// <summary>
        /// Each key is added once per branch, which matters because Dictionary.Add throws on a
        /// duplicate key. Hard keys 1 to 4 switch the active menu, and 5 and 6 are refused with a
        /// beep.
        /// </summary>
        private void PopulateMenuKeyMap()
        {
            _menusKeyMapping = new Dictionary<MenuKeysCode, Func<bool>>();
            _menusKeyMapping.Add(MenuKeysCode.HARDKEY_1, 
                () =>
                    {
                        ActiveMenuKeyName = VIPMenuEnum.VIPMenuPanels.Setup.ToString();
                        return true;
                    });
            _menusKeyMapping.Add(MenuKeysCode.HARDKEY_2, 
                () =>
                    {
                        ActiveMenuKeyName = VIPMenuEnum.VIPMenuPanels.Measurement.ToString();
                        return true;
                    });
            _menusKeyMapping.Add(MenuKeysCode.HARDKEY_3,
                () =>
                    {
                        ActiveMenuKeyName = SharedMenusString[(Int32)SharedMenusEnum.SaveAndRecallMenuName];
                        return true;
                    });
            _menusKeyMapping.Add(MenuKeysCode.HARDKEY_4,
                () =>
                    {
                        ActiveMenuKeyName = VIPMenuEnum.VIPMenuPanels.Report.ToString();
                        return true;
                    });
            _menusKeyMapping.Add(MenuKeysCode.HARDKEY_5,
                () =>
                    {
                        // The press is refused: after the beep the earlier selection is restored,
                        // so the primary menu does not stay on this item.
                        DialogHandler.Beep();
                        //Change to previously selected menu
                        primaryMenu.SelectedItem = primaryMenu.PrevSelectedItem;
                        return true;
                    });
            _menusKeyMapping.Add(MenuKeysCode.HARDKEY_6,
                () =>
                    {
                        DialogHandler.Beep();
                        //Change to previously selected menu
                        primaryMenu.SelectedItem = primaryMenu.PrevSelectedItem;
                        return true;
                    });
            // The numeric keypad has two layouts, chosen once by instrument: KittyHawk uses keys
            // 1, 7 and 8 for menus and 9 for the mode selector, while others open dialogs or take
            // a snapshot on some keys.
            if (IsKittyHawk())
            {
                _menusKeyMapping.Add(MenuKeysCode.NUMERIC_KEY_4,
                    () =>
                    {
                        //ProbeControl on selected
                        primaryMenu.SelectedItem = 1;
                        return true;
                    });
                _menusKeyMapping.Add(MenuKeysCode.NUMERIC_KEY_1,
                    () =>
                        {
                            // Clearing the primary menu selection first stops a primary item from
                            // staying highlighted while a shared menu is shown.
                            primaryMenu.AllMenuInactive();
                            ActiveMenuKeyName = SharedMenusString[(Int32)SharedMenusEnum.SetupMenuName];
                            return true;
                        });
                _menusKeyMapping.Add(MenuKeysCode.NUMERIC_KEY_2,
                    () =>
                    {
                        // Keys with nothing to do on this instrument beep and still return true,
                        // so the press stops here.
                        DialogHandler.Beep();
                        return true;
                    });
                _menusKeyMapping.Add(MenuKeysCode.NUMERIC_KEY_3,
                    () =>
                    {
                        DialogHandler.Beep();
                        return true;
                    });
                _menusKeyMapping.Add(MenuKeysCode.NUMERIC_KEY_5,
                    () =>
                    {
                        DialogHandler.Beep();
                        return true;
                    });
                _menusKeyMapping.Add(MenuKeysCode.NUMERIC_KEY_6,
                    () =>
                    {
                        DialogHandler.Beep();
                        return true;
                    });
                _menusKeyMapping.Add(MenuKeysCode.NUMERIC_KEY_7,
                    () =>
                    {
                        primaryMenu.AllMenuInactive();
                        ActiveMenuKeyName = SharedMenusString[(Int32)SharedMenusEnum.SaveAndRecallMenuName];
                        return true;
                    });
                _menusKeyMapping.Add(MenuKeysCode.NUMERIC_KEY_8,
                    () =>
                    {
                        primaryMenu.AllMenuInactive();
                        ActiveMenuKeyName = SharedMenusString[(Int32)SharedMenusEnum.SystemMenuName];
                        return true;
                    });
                _menusKeyMapping.Add(MenuKeysCode.NUMERIC_KEY_9,
                    () =>
                    {
                        DialogHandler.ActiveType = DialogType.ModeSelector;
                        return true;
                    });
            }
            else
            {
                _menusKeyMapping.Add(MenuKeysCode.NUMERIC_KEY_1,
                    () =>
                        {
                            primaryMenu.AllMenuInactive();
                            ActiveMenuKeyName = SharedMenusString[(Int32)SharedMenusEnum.SaveAndRecallMenuName];
                            return true;
                        });
                _menusKeyMapping.Add(MenuKeysCode.NUMERIC_KEY_2,
                    () =>
                    {
                        DialogHandler.ActiveType = DialogType.TouchScreen;
                        return true;
                    });
                _menusKeyMapping.Add(MenuKeysCode.NUMERIC_KEY_3,
                    () =>
                    {
                        DialogHandler.Beep();
                        return true;
                    });
                _menusKeyMapping.Add(MenuKeysCode.NUMERIC_KEY_4,
                    () =>
                    {
                        DialogHandler.QuickSnapshot();
                        return true;
                    });
                _menusKeyMapping.Add(MenuKeysCode.NUMERIC_KEY_5,
                    () =>
                    {
                        DialogHandler.Beep();
                        return true;
                    });
                _menusKeyMapping.Add(MenuKeysCode.NUMERIC_KEY_6,
                    () =>
                    {
                        DialogHandler.Beep();
                        return true;
                    });
                _menusKeyMapping.Add(MenuKeysCode.NUMERIC_KEY_7,
                    () =>
                    {
                        DialogHandler.ActiveType = DialogType.SaveFile;
                        return true;
                    });
                _menusKeyMapping.Add(MenuKeysCode.NUMERIC_KEY_8,
                    () =>
                        {
                            primaryMenu.AllMenuInactive();
                            ActiveMenuKeyName = SharedMenusString[(Int32)SharedMenusEnum.SystemMenuName];
                            return true;
                        });
                _menusKeyMapping.Add(MenuKeysCode.NUMERIC_KEY_9,
                    () =>
                        {
                            primaryMenu.AllMenuInactive();
                            ActiveMenuKeyName = SharedMenusString[(Int32)SharedMenusEnum.SetupMenuName];
                            return true;
                        });
                
            }
            // Enter returns false, leaving it unhandled so it can reach the focused panel.
            _menusKeyMapping.Add(MenuKeysCode.KEY_ENTER, () => { return false; });
            _menusKeyMapping.Add(MenuKeysCode.KEY_ESCAPE,
                                 () =>
                                     {
                                         // Escape goes back only when the active menu has a
                                         // previous menu, such as the probe-model list; otherwise
                                         // it returns false and passes on.
                                         if (this[activeMenuName].HasPrevMenu)
                                         {
                                             LoadPrevActiveMenu();
                                             return true;
                                         }
                                         return false;
                                     });
            //Dot and Sign has to be handled inside panels
            _menusKeyMapping.Add(MenuKeysCode.NUMERIC_KEY_DOT, () => { return false; });
            _menusKeyMapping.Add(MenuKeysCode.NUMERIC_KEY_SIGN, () => { return false; });
            // Arrow and twiddle keys go to the display control, which OnAppActivation must have
            // assigned.
            _menusKeyMapping.Add(MenuKeysCode.KEY_UP, HandleKeyUp);
            _menusKeyMapping.Add(MenuKeysCode.KEY_DOWN, HandleKeyDown);
            _menusKeyMapping.Add(MenuKeysCode.KEY_LEFT, HandleKeyLeft);
            _menusKeyMapping.Add(MenuKeysCode.KEY_RIGHT, HandleKeyRight);
            _menusKeyMapping.Add(MenuKeysCode.KEY_TWIDDLE_UP, HandleKeyTwiddleUp);
            _menusKeyMapping.Add(MenuKeysCode.KEY_TWIDDLE_DOWN, HandleKeyTwiddleDown);
            // F3 takes a quick snapshot on every instrument, unlike numeric key 4, which only does
            // so on the non-KittyHawk layout.
            _menusKeyMapping.Add(MenuKeysCode.KEY_F3, () =>
                {
                    DialogHandler.QuickSnapshot();
                    return true;
                });
        }
        private void PopulateMenuCreationMap()
        {
            // Guard so a second call keeps the existing map instead of rebuilding it.
            if (_menusCreationMap != null) return;

            _menusCreationMap = new Dictionary<Int32, Action>
                                    {
                                        {(Int32)VIPMenuEnum.VIPMenuPanels.Setup, CreateSetupMenus},
                                        {(Int32)VIPMenuEnum.VIPMenuPanels.Measurement, CreateMeasurementMenus},
                                        {(Int32)VIPMenuEnum.VIPMenuPanels.SaveRecall, CreateSaveRecallMenus},
                                        {(Int32)VIPMenuEnum.VIPMenuPanels.Report, CreateReportMenus}
                                    };
        }

        /// <summary>
        /// Both menus are created once and reused; each rebuild gives the common menu the current
        /// channel view and composes the type menu before the common menu under the same panel key.
        /// </summary>
        private void CreateMeasurementMenus()
        {
            var panelKey = VIPMenuEnum.VIPMenuPanels.Measurement.ToString();
            if (MeasurementTypeMenu == null)
            {
                // MenuCtrl links the type menu back to this controller; the key names come from
                // the measurement-type string table.
                MeasurementTypeMenu = new SelectionMenuWithNotification
                    {
                        MenuName = "Measurement",
                        KeyNames = VIPMenuEnum.VIPMeasurementTypeStrings,
                        InvokeMenuKeyName = string.Empty,
                        MenuCtrl = this
                    };
            }
            ComposeMenu(panelKey, MeasurementTypeMenu);

            if (MeasurementCommonMenu == null)
            {
                MeasurementCommonMenu = new MeasurementCommonMenu();
            }
            MeasurementCommonMenu.VIPView = VIPView;
            MeasurementCommonMenu.NonCollapsibleMenu = true;
            ComposeMenu(panelKey, MeasurementCommonMenu);
        }

        /// <summary>
        /// UnbindMeasurementTypeMenu always disposes and clears the old handler, so the null check
        /// below always builds a new handler for the current channel view. MeasurementTypeMenu must
        /// already exist, which means CreateMeasurementMenus has to have run.
        /// </summary>
        private  void BindingMeasurementTypeMenu()
        {
            UnbindMeasurementTypeMenu();
            var measurementButton = MeasurementTypeMenu.Button;
            if (_measurementBindingHandler == null)
            {
                _measurementBindingHandler = new MeasurementBindingHandler(SyncContext, measurementButton, VIPView, this);
            }

            // Windows Forms binding of the button's SelectedValue to the MeasurementType property
            // of the current channel's measurement object; the handler then takes over this
            // binding.
            measurementButton.BindingData= new System.Windows.Forms.Binding("SelectedValue",
                                                     VIPView.Measurement, "MeasurementType");
            _measurementBindingHandler.DataBinding = measurementButton.BindingData;

        }

        /// <summary>
        /// Safe to call repeatedly: with no handler it returns at once, and after disposal the
        /// field is cleared so the handler is never disposed twice.
        /// </summary>
        private  void UnbindMeasurementTypeMenu()
        {
            if (_measurementBindingHandler == null) return;

            _measurementBindingHandler.Dispose();
            _measurementBindingHandler = null;
        }

        /// <summary>
        /// Builds the probe-model list as its own menu, then the Setup menu that holds a reference
        /// to that list.
        /// </summary>
        private void CreateSetupMenus()
        {
            var panelKey = VIPMenuEnum.VIPMenuPanels.Setup.ToString();
            // Probe model selector           
            if (_probeModelSelection == null)
            {
                // InvokeMenuKeyName names the Setup panel, the menu from which this list is
                // opened.
                _probeModelSelection = new SelectionMenuWithNotification
                    {
                        MenuName = "ProbeModel",
                        KeyNames = VIPMenuEnum.ProbeModelStrings,
                        InvokeMenuKeyName = VIPMenuEnum.VIPMenuPanels.Setup.ToString()
                    };
            }
            var probeModelMenu = ComposeMenu((VIPMenuEnum.VIPMenuPanels.ProbeModelSelection).ToString(),
                                             _probeModelSelection);
            // Marking a previous menu lets the Escape handler return from the probe-model list
            // through LoadPrevActiveMenu.
            probeModelMenu.HasPrevMenu = true;

            // Setup Menus
            if (SetupMenu == null)
            {
                SetupMenu = new SetupMenu();
            }
            SetupMenu.ViewSetup = VIPView.Setup;
            SetupMenu.ProbeModelSelectionButton = _probeModelSelection;
            ComposeMenu(panelKey, SetupMenu);
        }

        private void CreateSaveRecallMenus()
        {
        }

        /// <summary>
        /// The report menu is created once and composed under the Report panel key.
        /// </summary>
        private void CreateReportMenus()
        {
            var panelKey = VIPMenuEnum.VIPMenuPanels.Report.ToString();
            if (ReportMenu == null)
            {
                ReportMenu = new ReportMenu();
            }
            SetupMenu.ViewSetup = VIPView.Setup;
            ComposeMenu(panelKey, ReportMenu);
        }

        /// <summary>
        /// Up only works on a zoomed still image: with a still image at zoom level 2 it goes to the
        /// display control, but at zoom level 1 or on live video it beeps and returns false. The
        /// display control's own result is not checked here.
        /// </summary>
        private bool HandleKeyUp()
        {
            var retVal = true;
            if ((VIPView.VideoStatus.IsStillImage() && VIPView.Measurement.ZoomLevel > 1))
            {
                _displayCtrl.HandleKeyUp();
            }
            else
            {
                DialogHandler.Beep();
                retVal = false;

            }
            return retVal;
        }
        /// <summary>
        /// The display control reports whether it used the key; if not, the press beeps and is
        /// reported as unhandled. The left, right and twiddle handlers below follow the same
        /// pattern.
        /// </summary>
        private bool HandleKeyDown()
        {
            var retVal = true;
            if(!_displayCtrl.HandleKeyDown())
            {
                DialogHandler.Beep();
                retVal = false;
            }
            return retVal;
        }
        private bool HandleKeyLeft()
        {
            var retVal = true;
            if(!_displayCtrl.HandleKeyLeft())
            {
                DialogHandler.Beep();
                retVal = false;
            }
            return retVal;
        }
        private bool HandleKeyRight()
        {
            var retVal = true;
            if(!_displayCtrl.HandleKeyRight())
            {
                DialogHandler.Beep();
                retVal = false;
            }
            return retVal;
        }
        private bool HandleKeyTwiddleUp()
        {
            var retVal = true;
            if(!_displayCtrl.HandleKeyTwiddleUp())
            {
                DialogHandler.Beep();
                retVal = false;
            }
            return retVal;
        }
        private bool HandleKeyTwiddleDown()
        {
            var retVal = true;
            if(!_displayCtrl.HandleKeyTwiddleDown())
            {
                DialogHandler.Beep();
                retVal = false;
            }
            return retVal;
        }
        /// <summary>
        /// The base buttons are bound before the measurement-type binding is added.
        /// </summary>
        internal override void BindButtons()
        {
            base.BindButtons();
            BindingMeasurementTypeMenu();
        }
        /// <summary>
        /// Unbinding runs in the reverse order of BindButtons, and then all composed menus are
        /// removed, so InitializedMenusView has to rebuild them before the next binding.
        /// </summary>
        internal override void UnBindButtons()
        {
            UnbindMeasurementTypeMenu();
            base.UnBindButtons();
            RemovedAllMenusCollection();
        }


        /// <summary>
        /// Begin and EndInitMenu bracket the rebuild. The shared preset menu gets the current
        /// channel view before any builder runs, then every panel builder runs, and the base class
        /// finishes initialisation.
        /// </summary>
        protected override void InitializedMenusView()
        {
            BeginInitMenu();
            ((PresetMenu)AppManager.GetSharedCollapsibleMenu(SystemCollapsibleMenuEnum.Preset)).View = VIPView;
            // Runs every builder in the dictionary's enumeration order; the Save/Recall builder
            // adds nothing.
            foreach (var item in _menusCreationMap)
            {
                item.Value.Invoke();
            }
            base.InitializedMenusView();
            EndInitMenu();
        }

        /// <summary>
        /// The display control is fetched again on each activation and gets its view, dialog
        /// manager and file view before OnActivation is called, so it starts with current
        /// references.
        /// </summary>
        internal override void OnAppActivation()
        {
            base.OnAppActivation();
            _displayCtrl = GuiManagerFactory.Instance.GetVIPDisplayControl();
            _displayCtrl.VIPView = VIPView;
            _displayCtrl.DialogsManager = GuiManagerFactory.Instance.GetDialogManager();
            _displayCtrl.FileView = ServiceView.File;

            _displayCtrl.OnActivation();
        }

        internal override void OnAppDeactivation()
        {
            base.OnAppDeactivation();
            // Guards against deactivation arriving before any activation has assigned the display
            // control.
            if(null!=_displayCtrl)
            {
                _displayCtrl.OnDeactivation();
            }
        }
        /// <summary>
        /// The base class gets the first chance. Key releases return here and leave Handled as it
        /// is, and key presses run the mapped handler.
        /// </summary>
        internal override void HandleMenuKeysRequest(Object sender, MenuKeysEventArgs e)
        {
            base.HandleMenuKeysRequest(sender, e);
            if (e.Handled)
                return;

            if (e.KeyGesture == MenuKeysCode.KEY_UP)
                return;


            // Defaults to true, so a key code missing from the map is still marked handled; only a
            // mapped handler that returns false, such as Enter, lets the key continue.
            var result = true;
            //Handle menu keys
            if (_menusKeyMapping.ContainsKey(e.KeyCode))
            {
                //Handle on key down only
                if (e.KeyGesture == MenuKeysCode.KEY_DOWN)
                {
                    result = _menusKeyMapping[e.KeyCode]();
                }
            }
            e.Handled = result;
        }
    }
}
