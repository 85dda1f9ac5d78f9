/*
 * Coordinates the vector voltmeter's menus: it builds the five panel menus, routes hardware and
 * numeric keys to panel changes or display actions, and wires the active channel's views into
 * menus and the display control. The constructor fills a panel-to-builder map and a key-to-handler
 * map and selects the Measurement panel. InitializedMenusView then runs every builder between
 * BeginInitMenu and EndInitMenu. On app activation the VVM display control is fetched and given
 * the channel's measurement and amplitude views and the reference menu. Keys reach the map only if
 * the base controller left them unhandled. BindButtons and UnBindButtons attach and detach the
 * measurement-type binding. Views come through VVMView on each access, so they follow the active
 * channel.
 */
using System;
using System.Windows.Forms;
using ZENDARO.Builder;
using ZENDARO.Configurable;
using ZENDARO.Core.Interfaces;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.Gui.Component.Menus;
using ZENDARO.Gui.Components.Menus;
using ZENDARO.Gui.VectorVoltMeter.VVMDisplay;
using ZENDARO.Gui.VnaGui.VnaCalibration;
using ZENDARO.Vna.View.VVM;
using ZENDARO.VnaGui.Components.Menus;
using static ZENDARO.VnaGui.View.GuiEnum;


namespace ZENDARO.Gui.VectorVoltMeter.Menus
{
    public class VVMMenuController : BaseMenuController
    {

        #region KeyMappings
        /// <summary>
        /// Each handler returns whether it consumed the key; HandleMenuKeysRequest consults this
        /// map only for key-down gestures.
        /// </summary>
        private System.Collections.Generic.Dictionary<MenuKeysCode, Func<Boolean>> _menusKeyMapping;
        #endregion

        #region MenuCreations
        /// <summary>
        /// Keyed by panel enum value; each action creates or refreshes one panel's menus and
        /// composes them under that panel's key name.
        /// </summary>
        private System.Collections.Generic.Dictionary<int, Action> _menusCreationMap;

        #endregion
        #region Constructor
        public VVMMenuController()
            : base()
        {
            PopulateMenuCreationMap();
            PopulateMenuKeyMap();
            // An identity map that sends each of the four measurement types' integer values to the
            // same number, so the button value and the view's MeasurementType value are the same
            // number.
            _measurementTypeGuiViewMapping = new System.Collections.Generic.Dictionary<int, Int32>
                {
                    {(Int32)VVMMeasurementType.Reflection, (Int32)VVMMeasurementType.Reflection},
                    {(Int32)VVMMeasurementType.Transmission ,(Int32)VVMMeasurementType.Transmission},
                    {(Int32)VVMMeasurementType.AOverB,(Int32)VVMMeasurementType.AOverB },
                    {(Int32)VVMMeasurementType.BOverA, (Int32)VVMMeasurementType.BOverA}
                };

            // The Measurement panel is active when the controller starts.
            ActiveMenuKeyName = VVMMenuEnum.VVMMenuPanels.Measurement.ToString();
        }

        private void PopulateMenuCreationMap()
        {
            // If the map already exists it is kept, so a second call adds no entries.
            if (this._menusCreationMap != null)
            {
                return;
            }

            _menusCreationMap = new System.Collections.Generic.Dictionary<int, Action>
                {
                    {(int)VVMMenuEnum.VVMMenuPanels.Measurement, CreateMeasurementMenus},
                    {(int)VVMMenuEnum.VVMMenuPanels.Frequency, CreateFrequencyMenu},
                    {(int)VVMMenuEnum.VVMMenuPanels.Sweep, CreateSweepMenu},
                    {(int)VVMMenuEnum.VVMMenuPanels.Amplitude, CreateAmplitudeMenu},
                    {(int)VVMMenuEnum.VVMMenuPanels.Calibration, CreateCalibrationMenu},
                };
        }

        private void PopulateMenuKeyMap()
        {
            // Hard keys 1 to 5 switch panels; the key order is not the enum order, because key 3
            // opens Amplitude and key 5 opens Sweep.
            _menusKeyMapping = new System.Collections.Generic.Dictionary<MenuKeysCode, Func<Boolean>>
                {
                    {MenuKeysCode.HARDKEY_1,()=>
                    {
                        ActiveMenuKeyName = VVMMenuEnum.VVMMenuPanels.Measurement.ToString();
                        return true;
                    } },
                    
                    {MenuKeysCode.HARDKEY_2,()=>
                    {
                        ActiveMenuKeyName = VVMMenuEnum.VVMMenuPanels.Frequency.ToString();
                        return true;
                    } },
                    
                    {MenuKeysCode.HARDKEY_3, () =>
                    {
                        ActiveMenuKeyName = VVMMenuEnum.VVMMenuPanels.Amplitude.ToString();
                        return true;
                    }},

                    {MenuKeysCode.HARDKEY_4,()=>
                    {
                        ActiveMenuKeyName = VVMMenuEnum.VVMMenuPanels.Calibration.ToString();
                        return true;
                    } },

                    {MenuKeysCode.HARDKEY_5,()=>
                    {
                        ActiveMenuKeyName = VVMMenuEnum.VVMMenuPanels.Sweep.ToString();
                        return true;
                    } },
                    
                    {MenuKeysCode.HARDKEY_6, ()=>
                    {
                        // Key 6 beeps and restores the previous primary-menu selection, so the
                        // panel does not change.
                        DialogHandler.Beep();
                        primaryMenu.SelectedItem = primaryMenu.PrevSelectedItem;
                        return true;
                    }},
                    
                    {MenuKeysCode.NUMERIC_KEY_0, ()=>
                    {
                        DialogHandler.ActiveType = DialogType.TouchScreen;
                        return true;
                    } },

                    {MenuKeysCode.NUMERIC_KEY_1, ()=>
                    {
                        // All primary menus are made inactive before a shared menu is
                        // shown. Keys 7 and 8 do the same.
                        primaryMenu.AllMenuInactive();
                        // The setup menu's name is looked up in SharedMenusString by the enum
                        // value's index.
                        ActiveMenuKeyName = SharedMenusString[(Int32)SharedMenusEnum.SetupMenuName];
                        return true;
                    }},
                    
                    {MenuKeysCode.NUMERIC_KEY_2, ()=>
                    {
                        // Numeric keys 2, 3 and 4 select primary-menu entries by index instead of
                        // setting a menu key name.
                        primaryMenu.SelectedItem = 3;
                        return true;
                    } },
                   
                    {MenuKeysCode.NUMERIC_KEY_3, ()=>
                    {
                        primaryMenu.SelectedItem = 4;
                        return true;
                    } },

                    {MenuKeysCode.NUMERIC_KEY_4, ()=>
                    {
                         primaryMenu.SelectedItem = 0;
                        return true;
                    } },
                    
                    {MenuKeysCode.NUMERIC_KEY_5, ()=>
                    {
                        // Numeric keys 5 and 6 only beep, but they still report the key as
                        // consumed.
                        DialogHandler.Beep();
                        return true;
                    } },

                    {MenuKeysCode.NUMERIC_KEY_6, ()=>
                    {
                        DialogHandler.Beep();
                        return true;
                    } },

                    {MenuKeysCode.NUMERIC_KEY_7, ()=>
                    {
                        primaryMenu.AllMenuInactive();
                        ActiveMenuKeyName = SharedMenusString[(Int32)SharedMenusEnum.SaveAndRecallMenuName];
                        return true;
                    } },
                    
                    {MenuKeysCode.NUMERIC_KEY_8, ()=>
                    {
                        primaryMenu.AllMenuInactive();
                        ActiveMenuKeyName = SharedMenusString[(int)SharedMenusEnum.SystemMenuName];
                        return true;
                    } },

                    {MenuKeysCode.NUMERIC_KEY_9, ()=>
                    {
                        DialogHandler.ActiveType = DialogType.ModeSelector;
                        return true;
                    } },
                    
                    {MenuKeysCode.KEY_ENTER, HandleKeyEnter},
                    
                    {MenuKeysCode.KEY_ESCAPE, ()=>
                    {
                        // Escape is consumed only when the active menu has a previous menu to go
                        // back to; otherwise false leaves the key unhandled.
                        if (this[activeMenuName].HasPrevMenu)
                        {
                            LoadPrevActiveMenu();
                            return true;
                        }
                        return false;
                    }},
                    
                    {MenuKeysCode.NUMERIC_KEY_DOT, ()=>{return false;}},
                    {MenuKeysCode.NUMERIC_KEY_SIGN, ()=>{return false;}},
                    
                    {MenuKeysCode.KEY_UP, HandleKeyUp},
                    {MenuKeysCode.KEY_DOWN, HandleKeyDown},
                    {MenuKeysCode.KEY_LEFT, HandleKeyLeft},
                    {MenuKeysCode.KEY_RIGHT, HandleKeyRight},
                    {MenuKeysCode.KEY_TWIDDLE_UP, HandleKeyTwiddleUp},
                    {MenuKeysCode.KEY_TWIDDLE_DOWN, HandleKeyTwiddleDown},
                    {MenuKeysCode.KEY_F3, ()=>
                    {
                        // F3 takes a quick snapshot through the dialog handler and consumes the
                        // key.
                        DialogHandler.QuickSnapshot();
                        return true;
                    } }
                };
        }

        #endregion

        #region Menus 
        public SelectionMenuWithNotification MeasurementTypeMenu { get; private set; }
        public VVMFormatMenu MeasurementFormatMenu { get; private set; }
        public FrequencyMenu FrequencyMenu { get; private set; }
        public VVMReferenceMenu ReferenceMenu { get; private set; }
        public VVMSweepMenu Sweepmenu { get; private set; }
        public VVMAmplitudeMenu AmplitudeMenu { get; private set; }
        #endregion

        #region MenuKeyMappingHandlers
        private bool HandleKeyUp()
        {
            // The up arrow and twiddle-up both call HandleTwiddle(true), and down and twiddle-down
            // both call HandleTwiddle(false). These handlers need _displayControl, which is set
            // only in OnAppActivation.
            return _displayControl.HandleTwiddle(true);
        }
        private bool HandleKeyEnter()
        {
            return _displayControl.HandleEnter();
        }
        private bool HandleKeyDown()
        {
            return _displayControl.HandleTwiddle(false);

        }
        private bool HandleKeyLeft()
        {
            // The left and right arrows are consumed without any action.
            return true;

        }
        private bool HandleKeyRight()
        {
            return true;
        }
        private bool HandleKeyTwiddleUp()
        {
            return _displayControl.HandleTwiddle(true);
        }
        private bool HandleKeyTwiddleDown()
        {
            return _displayControl.HandleTwiddle(false);
        }
        #endregion

        #region View
        /// <summary>
        /// Fetched from the factory on every read, never cached, so each access returns the active
        /// channel's view.
        /// </summary>
        public IVVMView VVMView { get { return VVMFactory.GetInstance().GetActiveChannelView(); } }

        #endregion

        #region CurrentDisplay
        public Control CurrentDisplay { get; set; }

        #endregion
        #region InitializeMenusView

        /// <summary>
        /// The shared Preset menu is given this channel's view before any panel menu is built.
        /// </summary>
        protected override void InitializedMenusView()
        {
            ((PresetMenu) (AppManager.GetSharedCollapsibleMenu(SystemCollapsibleMenuEnum.Preset))).View = VVMView;
            BeginInitMenu();
            foreach (var creatMenu in this._menusCreationMap)
            {
                // Runs every builder in the map. Each builder reuses its menu if it already exists
                // and re-points it to the current VVMView.
                creatMenu.Value.Invoke();
            }
            // The base step runs after all panel menus are composed but before EndInitMenu closes
            // the initialization.
            base.InitializedMenusView();
            EndInitMenu();
        }
        #endregion

        #region OnAppActivation / OnAppDeactivation
        internal override void OnAppActivation()
        {
            base.OnAppActivation();
            
            // A display control is fetched on every activation and given the active channel's
            // views before OnActivation is called. OnActivation comes last so all its properties
            // are set first.
            _displayControl = GuiManagerFactory.Instance.GetVVMDisplayControl();
            _displayControl.MeasurementView = VVMView.Measurement;
            _displayControl.AmplitudeView = VVMView.Amplitude;
            _displayControl.DialogsManager = GuiManagerFactory.Instance.GetDialogManager();
            _displayControl.VVMReferenceMenu = ReferenceMenu;
            _displayControl.OnActivation();
        }

        internal override void OnAppDeactivation()
        {
            // Guards against deactivation before any activation has assigned the display control.
            if (_displayControl != null)
            {
                _displayControl.OnDeactivation();
            }
            base.OnAppDeactivation();
           
        }
        #endregion

        #region HandleMenuKeysRequest
        internal override void HandleMenuKeysRequest(object sender, MenuKeysEventArgs e)
        {
            base.HandleMenuKeysRequest(sender, e);

            if (e.Handled)
            {
                return;
            }

            // Starts at true, so any key missing from the map, or sent with a gesture other than
            // key down, is marked handled. Only a mapped handler that returns false leaves it
            // unhandled; for example, Escape with no previous menu.
            bool handled = true;

            if (_menusKeyMapping.ContainsKey(e.KeyCode) && e.KeyGesture == MenuKeysCode.KEY_DOWN)
            {
                handled = _menusKeyMapping[e.KeyCode]();
                
            }

            e.Handled = handled;
        }

        #endregion

        #region CreateMenus

        private void CreateMeasurementMenus()
        {
            String activeKeyName = VVMMenuEnum.VVMMenuPanels.Measurement.ToString();
            // Each menu is created once and reused; its view and NonCollapsibleMenu flag are set
            // again and it is recomposed on every call.
            if (MeasurementTypeMenu == null)
            {
                MeasurementTypeMenu = new SelectionMenuWithNotification
                    {
                        MenuName = "Measurement",
                        KeyNames = VVMMenuEnum.VVMMeasurementTypeStrings,
                        InvokeMenuKeyName = "",
                        MenuCtrl = this
                    };
            }
            // The type, format and reference menus are all composed under the Measurement key, in
            // that order.
            this.ComposeMenu(activeKeyName, MeasurementTypeMenu);

            if (MeasurementFormatMenu == null)
            {
                MeasurementFormatMenu = new VVMFormatMenu();
            }
            MeasurementFormatMenu.MeasurementView = VVMView.Measurement;
            MeasurementFormatMenu.NonCollapsibleMenu = true;
            ComposeMenu(activeKeyName, MeasurementFormatMenu);

            if (ReferenceMenu == null)
            {
                ReferenceMenu = new VVMReferenceMenu();
            }
            ReferenceMenu.MeasurementView = VVMView.Measurement;
            ReferenceMenu.NonCollapsibleMenu = true;
            ComposeMenu(activeKeyName, ReferenceMenu);
        }

        private readonly System.Collections.Generic.Dictionary<Int32, Int32> _measurementTypeGuiViewMapping;
        private MultipleNSelectionBindingHandler<Int32, VVMMeasurementType> _measurementTypeBindingHandler;





        private void BindingMeasurementTypeMenu()
        {
            // Unbinding first means the handler is always null below, so every call builds a new
            // Binding to the current channel's MeasurementType.
            UnbindMeasurementTypeMenu();
            if (_measurementTypeBindingHandler == null)
            {
                Binding dataBinding = new Binding("SelectedValue", VVMView.Measurement, "MeasurementType");
                System.Collections.Generic.Dictionary<IButton, System.Collections.Generic.Dictionary<Int32, Int32>> buttonAndMapping =
                    new System.Collections.Generic.Dictionary<IButton, System.Collections.Generic.Dictionary<Int32, Int32>>
                {
                    {MeasurementTypeMenu.Button, _measurementTypeGuiViewMapping},
                };

                // Uses the identity map, so a button value n is written to MeasurementType as type
                // n, and a type read back appears as the same value.
                _measurementTypeBindingHandler =
                    new MultipleNSelectionBindingHandler<Int32, VVMMeasurementType>(SyncContext, buttonAndMapping)
                    {
                        DataBinding = dataBinding
                    };
            }
        }

        private void UnbindMeasurementTypeMenu()
        {
            // Disposing and then nulling lets BindingMeasurementTypeMenu rebuild the handler, and
            // makes a second unbind do nothing.
            if (_measurementTypeBindingHandler != null)
            {
                _measurementTypeBindingHandler.Dispose();
                _measurementTypeBindingHandler = null;
            }
        }

        private void CreateFrequencyMenu()
        {
            if (FrequencyMenu == null)
            {
                FrequencyMenu = new FrequencyMenu();
            }
            // The frequency menu gets the current channel's frequency and RF calibration views
            // plus the configured instrument name before it is composed.
            FrequencyMenu.FrequencyView = VVMView.Frequency;
            FrequencyMenu.RFCalView = VVMView.RFCal;
            FrequencyMenu.InstrumentType = SystemConfigurable.InstrumentName;
            ComposeMenu(VVMMenuEnum.VVMMenuPanels.Frequency.ToString(), FrequencyMenu);
        }

        private void CreateSweepMenu()
        {
            if (Sweepmenu == null)
            {
                Sweepmenu = new VVMSweepMenu();
            }

            Sweepmenu.SweepView = VVMView.Sweep;
            // The sweep and amplitude menus also receive the controller's SyncContext.
            Sweepmenu.SyncContext = SyncContext; 
            ComposeMenu(VVMMenuEnum.VVMMenuPanels.Sweep.ToString(), Sweepmenu);
        }

        private void CreateAmplitudeMenu()
        {
            if (AmplitudeMenu == null)
            {
                AmplitudeMenu = new VVMAmplitudeMenu();
            }
            AmplitudeMenu.AmplitudeView = VVMView.Amplitude;
            AmplitudeMenu.SyncContext = SyncContext; 
            ComposeMenu(VVMMenuEnum.VVMMenuPanels.Amplitude.ToString(), AmplitudeMenu);
        }

        public CalibrationMenu CalibrationMenu;
        public VnaCalibrationHandler CalibrationHandler;
        private VVMDisplayControl _displayControl;

        private void CreateCalibrationMenu()
        {
            // Unlike the other panels, the calibration menu and handler are fetched from the
            // factory on every call, not kept and reused. Both are tied to this controller and to
            // the channel's calibration-related views.
            CalibrationMenu = VnaCalibrationFactory.Instance.GetCalibrationMenu();
            CalibrationHandler = VnaCalibrationFactory.Instance.GetCalibrationHandler();
            CalibrationHandler.MenuCtrl = this;
            CalibrationMenu.MenuCtrl = this;
            CalibrationMenu.ApplicationMode = Main_Gui.AppMode;
            CalibrationMenu.SweepView = VVMView.Sweep;
            CalibrationMenu.FrequencyeView = VVMView.Frequency;
            CalibrationMenu.RFCalView = VVMView.RFCal;
            CalibrationHandler.RFCalView = VVMView.RFCal;
            ComposeMenu(VVMMenuEnum.VVMMenuPanels.Calibration.ToString(), CalibrationMenu);
        }
        #endregion

        #region BindButtons / UnBindButtons
        internal override void BindButtons()
        {
            base.BindButtons();
            // The measurement-type binding is added after the base binding step.
            BindingMeasurementTypeMenu();
        }

        internal override void UnBindButtons()
        {
            // The measurement-type binding is released before base unbinding, and the composed
            // menus are removed last.
            UnbindMeasurementTypeMenu();
            base.UnBindButtons();
            RemovedAllMenusCollection();
        }
        #endregion
    }
}
