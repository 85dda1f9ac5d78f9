/*
 * Builds the DTF setup menu of cable list, cable loss, propagation velocity and windowing buttons,
 * and adds a Back button only while the application mode is the classic one. Every button state
 * change reaches the overridden handler, which runs the base handling first and then routes by
 * sender; each action fires only on a Release state. Cable loss and propagation velocity bind a
 * parameter entry box to the distance view held in DistView, so that view must be set before
 * either button is released. The cable list and windowing buttons hand control to another dialog
 * or menu through MenuCtrl.
 */
using System.Windows.Forms;
using ZENDARO.Common;
using ZENDARO.Common.Events;
using static ZENDARO.Common.Terminator;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.SysServices;
using ZENDARO.VnaGui.View;
using ButtonState = ZENDARO.Gui.Common.Menus.Enumerations.ButtonState;

namespace ZENDARO.Gui.VnaGui.Components.Menus
{
    /// <summary>
    /// DTF Setup menu.
    /// Provides cable list, cable loss, propagation velocity
    /// and windowing setup.
    /// </summary>
    public class DTFSetupMenu : CollapsibleMenu
    {

        #region Private Class Memebers
        /// <summary>
        /// Handle the Cable List Button.
        /// </summary>
        private MenuButton _cableListButton;
        /// <summary>
        /// Get the Cable List Button.
        /// </summary>
        public MenuButton CableListButton
        {
            get { return _cableListButton; }
        }

        /// <summary>
        /// Handle the propagation velocity Button.
        /// </summary>
        private MenuButton _propVButton;
        /// <summary>
        /// Get the propagation velocity Button.
        /// </summary>
        public MenuButton PropVButton
        {
            get { return _propVButton; }
        }

        /// <summary>
        /// Handle the Cable loss Button.
        /// </summary>
        private MenuButton _cableLossButton;
        /// <summary>
        /// Get the cable loss Button.
        /// </summary>
        public MenuButton CableLossButton
        {
            get { return _cableLossButton; }
        }
        /// <summary>
        /// Handle the back button 
        /// </summary>
        private MenuButton _backButton;
        /// <summary>
        /// Get the back Button.
        /// </summary>
        public MenuButton BackButton
        {
            get { return _backButton; }
        }
        /// <summary>
        /// Mode last given to ApplicationMode; the setter also adds or removes the Back button to
        /// match it.
        /// </summary>
        private ApplicationMenus _applicationMode;

        /// <summary>
        /// Get or set active application mode
        /// </summary>
        public ApplicationMenus ApplicationMode
        {
            get { return _applicationMode; }
            set
            {
                _applicationMode = value;
                // Only the classic mode shows a Back button; any other mode detaches it again.
                if (_applicationMode == ApplicationMenus.MenuCAClassic)
                {
                    // The Back button is created on the first switch into classic mode and the
                    // same instance is reused on later switches.
                    if (_backButton == null)
                        _backButton = new MenuButton(ButtonType.NSubmenu)
                                          {
                                              ImageResx =
                                                  NSubmenuButtonImageResx,
                                              Font =
                                                  FontFactoryController.Instance.NormalFont,
                                              Header =
                                                  ResourceManager.Instance.GetString(
                                                      "Back"),
                                              MenuKeyName = "Back",
                                              ShortcutAllowed = false,
                                          };

                    // The Back button has its own handler instead of going through
                    // menuButton_StateChangedEvent, and it is subscribed and added every time
                    // classic mode is set.
                    _backButton.StateChangedEvent += MenuBackStateChangedEvent;
                    AddControl(_backButton);
                }
                else
                {
                    // Contains guards the removal, so leaving a non-classic mode for another
                    // non-classic mode, or before any Back button exists, does nothing.
                    if (_backButton != null && Contains(_backButton))
                    {
                        _backButton.StateChangedEvent -=
                            MenuBackStateChangedEvent;
                        RemoveControl(_backButton);
                    }
                }
            }
        }

        /// <summary>
        /// On Release, returns to the classic distance menu by switching the active menu key; press
        /// states are ignored.
        /// </summary>
        void MenuBackStateChangedEvent(object sender, TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            if (e.Arg2 == ButtonState.Release)
            {
                MenuCtrl.ActiveMenuKeyName = VnaMenusPanel.CM_Classic_Dist.ToString();
            }
        }
        /// <summary>
        /// Handle the distance view interface.
        /// </summary>
        public IDistance DistView { get; set; }

        /// <summary>
        /// Handle the Windowing window function button.
        /// </summary>
        private MenuButton _windowingButton;
        /// <summary>
        ///  Get the Windowing window function button.
        /// </summary>
        public MenuButton WindowingButton
        {
            get { return _windowingButton; }
        }

        #endregion  


        #region Base Class Abstract Method Implementation

        /// <summary>
        /// Initialize the menu.
        /// </summary>
        protected override void InitializeMenus()
        {
            // Key under which this menu is identified, in the same form as the VnaMenusPanel names
            // other menus assign to MenuCtrl.ActiveMenuKeyName.
            KeyName = "DTFSetupMenu";

            //Initialize the Menu Button.
            _cableListButton = new MenuButton(ButtonType.Dialog)
            {
                ImageResx = DialogButtonImageResx,
                MenuKeyName = "CableList",
            };
            // Cable loss and propagation velocity are parameter-entry buttons; their values come
            // from the entry box opened by their handlers.
            _cableLossButton = new MenuButton(ButtonType.ParameterEntry)
            {
                ImageResx = ActionButtonImageResx,
                MenuKeyName = "CableLoss",
            };
            _propVButton = new MenuButton(ButtonType.ParameterEntry)
            {
                ImageResx = ActionButtonImageResx,
                MenuKeyName = "PropVelocity",
            };
            // Windowing is a submenu button whose release opens the windowing selection menu.
            _windowingButton = new MenuButton(ButtonType.NSubmenu)
            {
                ImageResx = NSubmenuButtonImageResx,                
                MenuKeyName = "Windowing",
            };
 

            // Only these four buttons are added here; the Back button is added and removed by the
            // ApplicationMode setter.
            AddControl(_cableListButton);
            AddControl(_cableLossButton);
            AddControl(_propVButton);            
            AddControl(_windowingButton);
        }

        /// <summary>
        /// Update language.
        /// </summary>
        protected override void UpdateLanguages()
        {
            // The base update runs first, then every header is reloaded from the resource strings
            // for the current language.
            base.UpdateLanguages();

            Header = ResourceManager.Instance.GetString("DTFSetup");

            // Each button's MenuKeyName doubles as its resource key, so renaming a key also
            // changes which localized text is looked up.
            _cableListButton.Header = ResourceManager.Instance.GetString(_cableListButton.MenuKeyName);
            _cableLossButton.Header = ResourceManager.Instance.GetString(_cableLossButton.MenuKeyName);
            _propVButton.Header = ResourceManager.Instance.GetString(_propVButton.MenuKeyName);
            _windowingButton.Header = ResourceManager.Instance.GetString(_windowingButton.MenuKeyName);
            // The Back button exists only after classic mode has been set once, so it is skipped
            // while still null.
            if (_backButton != null)
            {
                _backButton.Header = ResourceManager.Instance.GetString("Back");
            }
        }
        #endregion

        #region Event Handling ---virtual

        /// <summary>
        /// Handle the sub-menu button's(Propagation Velocity,Cable loss,Windowing,Cable List) StateChanged event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void menuButton_StateChangedEvent(object sender, TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            // The base handler runs before routing, so any shared button handling happens ahead of
            // the menu-specific actions.
            base.menuButton_StateChangedEvent(sender, e);

          // Routing compares the sender by reference against the button fields; a sender that
          // matches none of them gets only the base handling.
          if (sender == _propVButton)
            {
                MenuPropVStateChangedEvent(e);
            }
            else if (sender == _cableLossButton)
            {                    
                MenuCableLossStateChangedEvent(e);
            }
            else if (sender == _windowingButton)
            {
                MenuWindowingStateChangedEvent(e);
            }
            else if (sender == _cableListButton)
            {
                // The cable list dialog is opened through the concrete MenuController, so MenuCtrl
                // must be of that type or the cast throws.
                if (e.Arg2 == ButtonState.Release)
                {
                    ((MenuController)MenuCtrl).ActivateCableListDialog();
                }
            }          
        }


        /// <summary>
        /// Activate the Windowing User selection menu.
        /// </summary>
        /// <param name="e"></param>
        private void MenuWindowingStateChangedEvent(TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            if (e.Arg2 == ButtonState.Release)
            {
                // Switching the active menu key is how this menu hands over to the windowing
                // selection menu.
                MenuCtrl.ActiveMenuKeyName = VnaMenusPanel.CM_Windowing_Selection.ToString();
            }
        }

        /// <summary>
        ///  Activate the manual entry menu to adjust the Propagation Velocity
        /// </summary>
        /// <param name="e"></param>
        private void MenuPropVStateChangedEvent(TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            if (e.Arg2 == ButtonState.Release)
            {                 
                // The binding is rebuilt on each release, so it always targets the DistView
                // currently assigned and links the entry box's DataValue to its PropVelocity.
                _propVButton.BindingData = new Binding("DataValue", DistView, "PropVelocity");
                // The entry box edits the bound value with a percent terminator, using the
                // button's localized header as its caption.
                MenuCtrl.ActivateParameterEntryBox(_propVButton.Header, _propVButton.BindingData, TerminatorType.Percent);
            }           
        }
        /// <summary>
        /// Activate the manual entry menu to adjust the Cable loss
        /// </summary>
        /// <param name="e"></param>
        private void MenuCableLossStateChangedEvent(TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            if (e.Arg2 == ButtonState.Release)
            {
                // Same rebinding as propagation velocity, here to the CableLoss property of
                // DistView.
                _cableLossButton.BindingData = new Binding("DataValue", DistView, "CableLoss");

                TerminatorType terminatorType;
                // The terminator follows the distance unit at the moment of release: Meter gives a
                // loss-per-meter entry, and any other unit gives loss per foot.
                if (DistView.DistanceUnit == SSEnum.DistanceUnit.Meter)
                {
                    terminatorType = TerminatorType.LossPerMeter;
                }
                else
                {
                    terminatorType = TerminatorType.LossPerFt;
                }

                // The entry box writes the edited loss back through the binding into
                // DistView.CableLoss.
                MenuCtrl.ActivateParameterEntryBox(_cableLossButton.Header, _cableLossButton.BindingData, terminatorType);
            }
        }

        #endregion
    }
}
