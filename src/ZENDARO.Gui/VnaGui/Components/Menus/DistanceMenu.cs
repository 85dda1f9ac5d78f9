/*
 * Builds a collapsible distance menu with Start, Stop, a meter/feet toggle, a DTF dialog button
 * and, in classic mode, a More submenu button. Pressing Start or Stop binds that button to the
 * StartDistance or StopDistance property of DistView and opens a parameter entry box. The box uses
 * a meter or feet terminator that matches the current unit, and the unit toggle stays disabled
 * while the value is entered. The toggle writes DistView.DistanceUnit. A PropertyChanged
 * subscription, held only while the menu is active, pushes unit changes back into the toggle.
 */
using ZENDARO.Gui.Common;

namespace ZENDARO.Gui.VnaGui.Components.Menus
{
    public class DistanceMenu : ZENDARO.Gui.Common.Menus.CollapsibleMenu
    {
        private ZENDARO.Gui.Common.Menus.MenuItems.MenuButton _menuStart;
        private ZENDARO.Gui.Common.Menus.MenuItems.MenuButton _menuStop;
        private ZENDARO.Gui.Common.Menus.MenuItems.ToggleButton _menuUnit;
        /// <summary>
        /// Null until ApplicationMode is first set to classic mode, then kept for reuse, which is
        /// why UpdateLanguages and the non-classic branch check it for null.
        /// </summary>
        private ZENDARO.Gui.Common.Menus.MenuItems.MenuButton _menuMore;
        private ZENDARO.Gui.Common.Menus.MenuItems.MenuButton _menuDTF;
        /// <summary>
        /// Holds the last value given to ApplicationMode; header text and entry headers read
        /// Main_Gui.AppMode instead of this field.
        /// </summary>
        private Common.Menus.Enumerations.ApplicationMenus _applicationMode;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Source and target of the start/stop bindings and the unit toggle. The start, stop and
        /// unit handlers use it without a null check, so it must be set before those buttons are
        /// used. UpdateMenuUnits and activation tolerate null.
        /// </summary>
        public ZENDARO.VnaGui.View.IDistance DistView { get; set; }
        

        /// <summary>
        /// Set menu mode to change the menus according to application mode
        /// </summary>
        public Common.Menus.Enumerations.ApplicationMenus ApplicationMode
        {
            // Dereferences _menuStart and _menuStop, so it can only be called after
            // InitializeMenus has created them.
            set
            {
                _applicationMode = value;

                if (_applicationMode == Common.Menus.Enumerations.ApplicationMenus.MenuCAClassic)
                {
                    if (_menuMore == null)
                    {
                        _menuMore = new ZENDARO.Gui.Common.Menus.MenuItems.MenuButton(Common.Menus.Enumerations.ButtonType.NSubmenu)
                        {
                            ImageResx = ZENDARO.Gui.Common.Menus.Enumerations.NSubmenuButtonImageResx,
                            Font = FontFactoryController.Instance.NormalFont,
                            Header = ResourceManager.Instance.GetString("More"),
                            MenuKeyName = "More",
                            ShortcutAllowed = false
                        };
                    }

                    _menuMore.StateChangedEvent += MenuMoreStateChangedEvent;

                    // AddControl runs after the four buttons from InitializeMenus, so More appears
                    // last in the menu.
                    AddControl(_menuMore);
                    // Classic shortcut names match the classic header strings chosen in
                    // UpdateMenusName.
                    _menuStart.MenuShortcutName = "ClassicDistStart";
                    _menuStop.MenuShortcutName = "ClassicDistStop";
                }
                else
                {
                    if (_menuMore != null)
                    {
                        // The Contains check means leaving classic mode when More was created but
                        // not added removes nothing and keeps the handler untouched.
                        if (Contains(_menuMore))
                        {
                            _menuMore.StateChangedEvent -= MenuMoreStateChangedEvent;
                            RemoveControl(_menuMore);
                        }
                    }
                    // Restores the shortcut names to the same keys used as MenuKeyName in
                    // InitializeMenus.
                    _menuStart.MenuShortcutName = "StartDist";
                    _menuStop.MenuShortcutName = "StopDist";
                }
            }
        }

        /// <summary>
        /// Handling nenu more state change event -> Open more menu
        /// </summary>
        /// <param name="sender">More button</param>
        /// <param name="e">More button arges</param>
        private void MenuMoreStateChangedEvent(object sender, ZENDARO.Common.Events.TwoParamEventArgs<Gui.Common.Menus.Enumerations.ButtonType, Gui.Common.Menus.Enumerations.ButtonState> e)
        {
            // Only the Pressed state navigates; release and other states are ignored.
            if (e.Arg2 == (int)Gui.Common.Menus.Enumerations.ButtonState.Pressed)
            {
                // Switching the active menu key to the classic DTF setup panel is how the More
                // submenu opens.
                MenuCtrl.ActiveMenuKeyName = Common.Menus.Enumerations.VnaMenusPanel.CM_Classic_DTFSetup.ToString();
            }
        }

        /// <summary>
        /// Creates the buttons in display order. Headers are left empty here and filled by
        /// UpdateLanguages and UpdateMenusName.
        /// </summary>
        protected override void InitializeMenus()
        {
            KeyName = "DistanceMenu";

            _menuStart = new ZENDARO.Gui.Common.Menus.MenuItems.MenuButton(Common.Menus.Enumerations.ButtonType.ParameterEntry)
            {
                ImageResx = ZENDARO.Gui.Common.Menus.Enumerations.ActionButtonImageResx,
                MenuKeyName = "StartDist"
            };

            _menuStop = new ZENDARO.Gui.Common.Menus.MenuItems.MenuButton(Common.Menus.Enumerations.ButtonType.ParameterEntry)
            {
                ImageResx = ZENDARO.Gui.Common.Menus.Enumerations.ActionButtonImageResx,
                MenuKeyName = "StopDist"
            };
                   
            _menuUnit = new ZENDARO.Gui.Common.Menus.MenuItems.ToggleButton()
            {
                ImageResx = ZENDARO.Gui.Common.Menus.Enumerations.ToggleButtonImageResx,
                MenuKeyName = "Units"
            };
            // Only the toggle gets a direct handler; presses of Start, Stop and DTF arrive through
            // the menuButton_StateChangedEvent override.
            _menuUnit.ValueChangedEvent += MenuUnitValueChangedEvent;

            _menuDTF = new ZENDARO.Gui.Common.Menus.MenuItems.MenuButton(Common.Menus.Enumerations.ButtonType.Dialog)
            {
                ImageResx = ZENDARO.Gui.Common.Menus.Enumerations.DialogButtonImageResx,
                MenuKeyName = "DTFAid"
            };

            AddControl(_menuStart);
            AddControl(_menuStop);
            AddControl(_menuUnit);
            AddControl(_menuDTF);

        }
        /// <summary>
        /// Only the unit toggle is affected, so the unit cannot change while a start or stop
        /// distance is being entered in the current unit.
        /// </summary>
        private void ButtonActiveState(bool isActive)
        {
            _menuUnit.IsInactive = !isActive;
        }
        /// <summary>
        /// Writes DistView only when the toggle disagrees with the current unit. For example, if
        /// the toggle reports Ft while the unit is Meter, the unit becomes Ft; if it is already Ft,
        /// nothing is written. Values other than Ft and Meter change nothing.
        /// </summary>
        private void MenuUnitValueChangedEvent(object sender, ZENDARO.Common.Events.OneParamEventArg<int> e)
        {
            if (e.Arg1 == (int)ZENDARO.SysServices.SSEnum.DistanceUnit.Ft && DistView.DistanceUnit == ZENDARO.SysServices.SSEnum.DistanceUnit.Meter)
                DistView.DistanceUnit = ZENDARO.SysServices.SSEnum.DistanceUnit.Ft;
            else if (e.Arg1 == (int)ZENDARO.SysServices.SSEnum.DistanceUnit.Meter && DistView.DistanceUnit == ZENDARO.SysServices.SSEnum.DistanceUnit.Ft)
                DistView.DistanceUnit = ZENDARO.SysServices.SSEnum.DistanceUnit.Meter;
        }

        /// <summary>
        /// Classic mode uses the classic strings as they are. Other modes put a second line under
        /// the text, so Start shows "&lt;StartDist text&gt;\n(D1)" and Stop shows "(D2)".
        /// </summary>
        private void UpdateMenusName()
        {
            if (Main_Gui.AppMode == Common.Menus.Enumerations.ApplicationMenus.MenuCAClassic)
            {
                _menuStart.Header = ResourceManager.Instance.GetString("ClassicDistStart");
                _menuStop.Header = ResourceManager.Instance.GetString("ClassicDistStop");
            }
            else
            {
                _menuStart.Header = ResourceManager.Instance.GetString("StartDist") + "\n(D1)";
                _menuStop.Header = ResourceManager.Instance.GetString("StopDist") + "\n(D2)";
            }
            // When MenuCtrl is not set yet, the DTF header keeps its previous text. Otherwise it
            // reads DistanceInfo when time domain is available and DTFAid when it is not.
            if (MenuCtrl != null)
                _menuDTF.Header = ResourceManager.Instance.GetString(((MenuController)MenuCtrl).IsTimeDomainAvailable() ? ("DistanceInfo") : "DTFAid");
        }

        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();
            this.Header = ResourceManager.Instance.GetString("Distance");
            _menuUnit.Header = ResourceManager.Instance.GetString("Units");
            // Name1 is meter and Name2 is feet, matching UpdateMenuUnits, where IValue 0 means
            // Meter and 1 means Ft.
            _menuUnit.Name1 = ResourceManager.Instance.GetString("DistanceUnitMeter");
            _menuUnit.Name2 = ResourceManager.Instance.GetString("DistanceUnitFeet");
            UpdateMenusName();
            // More exists only after classic mode has been selected once.
            if (_menuMore != null)
            {
                _menuMore.Header = ResourceManager.Instance.GetString("More");
            }
        }

        /// <summary>
        /// Base handling runs first, then the sender is matched by reference to the Start, Stop or
        /// DTF button; any other sender gets only the base handling.
        /// </summary>
        protected override void menuButton_StateChangedEvent(object sender, ZENDARO.Common.Events.TwoParamEventArgs<Gui.Common.Menus.Enumerations.ButtonType, Gui.Common.Menus.Enumerations.ButtonState> e)
        {
            base.menuButton_StateChangedEvent(sender, e);

            if (sender == _menuStart)
            {
                MenuStartStateChangedEvent(e);
            }
            else if (sender == _menuStop)
            {
                MenuStopStateChangedEvent(e);
            }
            else if (sender == _menuDTF)
            {
                MenuDTFStateChangedEvent(e);
            }
        }

        private void MenuDTFStateChangedEvent(ZENDARO.Common.Events.TwoParamEventArgs<Gui.Common.Menus.Enumerations.ButtonType, Gui.Common.Menus.Enumerations.ButtonState> e)
        {
            // Only a press opens the dialog; the cast assumes MenuCtrl is a MenuController.
            if (e.Arg2 == (int)Gui.Common.Menus.Enumerations.ButtonState.Pressed)
            {
                ((MenuController)MenuCtrl).ActivateDTFAidDialog();
            }
        }

        private void MenuStopStateChangedEvent(ZENDARO.Common.Events.TwoParamEventArgs<Gui.Common.Menus.Enumerations.ButtonType, Gui.Common.Menus.Enumerations.ButtonState> e)
        {
            // On press, the unit toggle is disabled and the button's DataValue is bound to
            // StopDistance, so the entry box edits the view directly. Any other state re-enables
            // the toggle.
            if (e.Arg2 == (int)Gui.Common.Menus.Enumerations.ButtonState.Pressed)
            {
                ButtonActiveState(false);
                _menuStop.BindingData = new System.Windows.Forms.Binding("DataValue", DistView, "StopDistance");

                // The terminator defaults to meters and switches to feet only when the unit is Ft.
                ZENDARO.Common.Terminator.TerminatorType unitEntered = ZENDARO.Common.Terminator.TerminatorType.DistanceMeterUnit;
                if (DistView.DistanceUnit == ZENDARO.SysServices.SSEnum.DistanceUnit.Ft)
                    unitEntered = ZENDARO.Common.Terminator.TerminatorType.DistanceFtUnit;

                string paraEntryHeader;
                // Classic mode reuses the button header. Other modes build a one-line header with
                // a space, "(D2)", instead of the line break shown on the button.
                if(Main_Gui.AppMode == Common.Menus.Enumerations.ApplicationMenus.MenuCAClassic)
                {
                    paraEntryHeader = _menuStop.Header;
                }
                else
                {
                    paraEntryHeader = ResourceManager.Instance.GetString("StopDist") + " (D2)";
                }
                MenuCtrl.ActivateParameterEntryBox(paraEntryHeader, _menuStop.BindingData, unitEntered);
            }
            else
                ButtonActiveState(true);
        }

        /// <summary>
        /// Mirrors the Stop handler, using StartDistance and the D1 marker.
        /// </summary>
        private void MenuStartStateChangedEvent(ZENDARO.Common.Events.TwoParamEventArgs<Gui.Common.Menus.Enumerations.ButtonType, Gui.Common.Menus.Enumerations.ButtonState> e)
        {
            if (e.Arg2 == (int)Gui.Common.Menus.Enumerations.ButtonState.Pressed)
            {
                ButtonActiveState(false);
                _menuStart.BindingData = new System.Windows.Forms.Binding("DataValue", DistView, "StartDistance");

                ZENDARO.Common.Terminator.TerminatorType unitEntered = ZENDARO.Common.Terminator.TerminatorType.DistanceMeterUnit;
                if (DistView.DistanceUnit == ZENDARO.SysServices.SSEnum.DistanceUnit.Ft)
                    unitEntered = ZENDARO.Common.Terminator.TerminatorType.DistanceFtUnit;

                string paraEntryHeader;
                if (Main_Gui.AppMode == Common.Menus.Enumerations.ApplicationMenus.MenuCAClassic)
                {
                    paraEntryHeader = _menuStart.Header;
                }
                else
                {
                    paraEntryHeader = ResourceManager.Instance.GetString("StartDist") + " (D1)";
                }

                MenuCtrl.ActivateParameterEntryBox(paraEntryHeader, _menuStart.BindingData, unitEntered);
            }
            else
                ButtonActiveState(true);
        }

        [ZENDARO.Core.CrossCutting.CrossThreadMethod]
        internal void UpdateMenuUnits()
        {
            if (DistView == null)
                return;

            if (DistView.DistanceUnit == ZENDARO.SysServices.SSEnum.DistanceUnit.Ft && _menuUnit.IValue == 0)
                _menuUnit.IValue = 1;

            if (DistView.DistanceUnit == ZENDARO.SysServices.SSEnum.DistanceUnit.Meter && _menuUnit.IValue == 1)
                _menuUnit.IValue = 0;
        }

        /// <summary>
        /// Refreshes the toggle and headers on each activation before subscribing. Removing the
        /// handler first keeps one subscription across repeated activations, because delegates for
        /// the same method and instance compare equal.
        /// </summary>
        internal override void HandleMenuActivation()
        {
            base.HandleMenuActivation();
            UpdateMenuUnits();

            UpdateMenusName();

            if (DistView != null)
            {
                ((System.ComponentModel.INotifyPropertyChanged)DistView).PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(DistanceMenuPropertyChanged);
                ((System.ComponentModel.INotifyPropertyChanged)DistView).PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(DistanceMenuPropertyChanged);
            }

        }

        /// <summary>
        /// Unsubscribes so unit changes on DistView stop reaching this menu while it is inactive.
        /// </summary>
        internal override void HandleMenuDeActivation()
        {
            base.HandleMenuDeActivation();
            if (DistView != null)
            {
                ((System.ComponentModel.INotifyPropertyChanged)DistView).PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(DistanceMenuPropertyChanged);
            }
        }

        /// <summary>
        /// Ignores the property name, so every property change on DistView re-syncs the unit
        /// toggle.
        /// </summary>
        private void DistanceMenuPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            UpdateMenuUnits();
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the component container, if one exists, before the base control is
            // disposed.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.BackColor = System.Drawing.Color.FromArgb(201, 201, 201);
            this.ResumeLayout(false);
        }
    }
}
