/*
 * Drives the limit-line menu: an upper/lower toggle for the active limit, a limit-state submenu
 * button, a parameter entry that moves the active limit's offset, and a dialog button that opens
 * the segmented-limit editor. While the menu is activated for the CM_Limit key, it listens to the
 * controller's PropertyChanged. Activation subscribes and refreshes; deactivation unbinds the
 * limit-state handler and unsubscribes. The toggle value 0 means Upper and 1 means Lower in both
 * directions. A shared AdvanceLimitStateBindingHandler is created lazily by whichever of
 * BindingButtons or BindingLimitState runs first. Circular limits block moving and segment
 * editing.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using ZENDARO.Common.Events;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Core.View;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.Gui.Components.Menus;
using ZENDARO.Gui.VnaGui.BindingItems;
using ZENDARO.VnaApp;
using ZENDARO.VnaGui.View;
using PostSharp.Aspects;
using ZENDARO.Core.CrossCutting;
using ZENDARO.CommonGui.SharedComponents;
using LimitTestType = ZENDARO.VnaApp.VnaEnum.LimitTestType;
using LimitLineMode = ZENDARO.VnaApp.VnaEnum.LimitLineMode;
using OnOffStatus = ZENDARO.Core.View.CoreGuiEnum.OnOffStatus;
using ButtonState = ZENDARO.Gui.Common.Menus.Enumerations.ButtonState;

namespace ZENDARO.Gui.VnaGui.Components.Menus
{
    public class AdvanceActiveLimitMenu : CollapsibleMenu
    {
        #region Events

        [CrossThreadMethod]
        private void HandleActiveLimitChanged()
        {
            if (LimitLineController == null) return;
            UnBindingLimitState();
            BindingLimitState();
            _menuActiveLimit.IValue = LimitLineController.ActiveLimit == LimitTestType.Upper ? 0 : 1;            
        }

        #endregion
        #region Public Properties
        public ILimitLineController LimitLineController
        {
            get { return _limitLineController; }
            // Subscriptions exist only while the menu is activated, so the old controller is
            // detached and the new one attached only in that state. Using -= before += keeps a
            // single handler even if the same controller is assigned twice.
            set
            {
                if (_menuIsActived && _limitLineController != null)
                    ((INotifyPropertyChanged)_limitLineController).PropertyChanged -= AdvanceActiveLimitMenuPropertyChanged;
                _limitLineController = value;
                if (_menuIsActived)
                {
                    HandleActiveLimitChanged();
                    if (_limitLineController != null)
                    {
                        ((INotifyPropertyChanged)_limitLineController).PropertyChanged -= AdvanceActiveLimitMenuPropertyChanged;
                        ((INotifyPropertyChanged)_limitLineController).PropertyChanged += AdvanceActiveLimitMenuPropertyChanged;
                    }
                }
            }
        }
        /// <summary>
        /// Read only here, for its YAxisUnit, when the move-limit entry box opens.
        /// </summary>
        public IGraphType GraphTypeView { private get; set; }

        /// <summary>
        /// When true, the segment editor shows a notice instead of opening, and the move button is
        /// pushed back to Inactive.
        /// </summary>
        internal bool IsCircularLimit { get;  set; }
        #endregion

        #region Private Method

        /// <summary>
        /// Greys out the other three buttons while a move-limit value is being entered. They are
        /// re-enabled when the move button leaves the Active state.
        /// </summary>
        private void ButtonActiveState(bool isActive)
        {
            LimitStateMenuButton.IsInactive = !isActive;
            _menuActiveLimit.IsInactive = !isActive;
            _menuAdvanceLimit.IsInactive = !isActive;
        }
        
        /// <summary>
        /// The move and limit-state buttons get no dedicated handler here. Their state changes are
        /// told apart by sender in the menuButton_StateChangedEvent override.
        /// </summary>
        protected override void InitializeMenus()
        {
            KeyName = "AdvanceLimitMenu";
            _menuActiveLimit = new ToggleButton { ImageResx = ToggleButtonImageResx, MenuKeyName = "ActiveLimitLine" };
            AddControl(_menuActiveLimit);
            _menuActiveLimit.ValueChangedEvent += MenuActiveLimitValueChangedEvent;
            LimitStateMenuButton = new MenuButton(ButtonType.NSubmenu) { ImageResx = NSubmenuButtonImageResx, MenuKeyName = "LimitLineState" };
            AddControl(LimitStateMenuButton);
            _menuMoveValue = new MenuButton(ButtonType.ParameterEntry) { MenuKeyName = "LimitMoveValue", ImageResx = ActionButtonImageResx };
            AddControl(_menuMoveValue);
            _menuAdvanceLimit = new MenuButton(ButtonType.Dialog) { ImageResx = DialogButtonImageResx, MenuKeyName = "EditsSegments" };
            AddControl(_menuAdvanceLimit);
            _menuAdvanceLimit.StateChangedEvent += MenuAdvanceLimitStateChangedEvent;
        }

        /// <summary>
        /// Maps toggle index to limit type: 0 gives Upper, any other value gives Lower, which is
        /// the inverse of HandleActiveLimitChanged.
        /// </summary>
        private void MenuActiveLimitValueChangedEvent(object sender, OneParamEventArg<int> e)
        {
            if (LimitLineController == null) return;
            LimitLineController.ActiveLimit = e.Arg1 == 0 ? LimitTestType.Upper : LimitTestType.Lower;
        }

        /// <summary>
        /// Acts only when the button turns Active. If editing is not allowed, the user is asked;
        /// clicked index 0 ("Segmented") converts the controller's mode and continues. Index 1
        /// (Cancel, also the default) leaves the menu where it is.
        /// </summary>
        private void MenuAdvanceLimitStateChangedEvent(object sender, TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            if (e.Arg2 == ButtonState.Active)
            {
                if (IsCircularLimit)
                {
                    MessageCenter.Instance.ShowMessageBox("Limit Not Available", "Limit is not available for this graph type.",
                        5, new System.Collections.Generic.List<string> { "Dismiss" });
                    return;
                }
                var isAllowedEditSegment = true;
                if (!CheckIsEditSegmentAllowed())
                {
                    isAllowedEditSegment = false;
                    var messageBoxHandler = MenuCtrl.DialogHandler.MsgBox;
                    messageBoxHandler.Buttons = new[] { "Segmented", "Cancel" };
                    messageBoxHandler.AutoCloseDelay = 0;
                    messageBoxHandler.DefaultButton = 1;
                    messageBoxHandler.Title = "No Segmented Limit Lines Enabled";
                    messageBoxHandler.Text = "This function is only available for\nsegmented limit line.  Change existing limit line to segmented or cancel.\n";
                    messageBoxHandler.ShowDialog(this);
                    if (messageBoxHandler.ClickedButtonIndex == 0)
                    {
                        LimitLineController.LimitLineMode = LimitLineMode.Segmented;
                        isAllowedEditSegment = true;
                    }
                }
                if (isAllowedEditSegment)
                {
                    // Switches the visible menu to the segment-limit panel and flags the
                    // controller that segment editing is on.
                    MenuCtrl.ActiveMenuKeyName = VnaMenusPanel.VnaSegmentLimit.ToString();
                    ((MenuController)MenuCtrl).SegmentLimitEditActived = true;
                }
            }
        }

        /// <summary>
        /// Returns true when the mode is already Segmented. It also returns true when both upper
        /// and lower lines are off, and in that case it switches the mode to Segmented as a side
        /// effect. Example: a non-segmented mode with Upper On returns false, which triggers the
        /// prompt.
        /// </summary>
        private bool CheckIsEditSegmentAllowed()
        {
            var result = false;
            var limitLinePresenter = LimitLineController as ILimitLineAdvanced;

            if (LimitLineController.LimitLineMode == LimitLineMode.Segmented)
            {
                result = true;
            }
            else if (limitLinePresenter.LowerIsOn == OnOffStatus.Off &&
                     limitLinePresenter.UpperIsOn == OnOffStatus.Off)
            {
                result = true;
                if (LimitLineController.LimitLineMode != LimitLineMode.Segmented)
                    LimitLineController.LimitLineMode = LimitLineMode.Segmented;
            }

            return result;
        }

        /// <summary>
        /// Refreshes every visible caption from the resource manager after the base class updates
        /// its own.
        /// </summary>
        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();
            Header = ResourceManager.Instance.GetString("Limit");
            LimitStateMenuButton.Header = ResourceManager.Instance.GetString("LimitState");
            _menuActiveLimit.Header = ResourceManager.Instance.GetString("ActiveLimit");
            _menuActiveLimit.Name1 = ResourceManager.Instance.GetString("Upper");
            _menuActiveLimit.Name2 = ResourceManager.Instance.GetString("Lower");
            _menuMoveValue.Header = ResourceManager.Instance.GetString("MoveActiveLimit");
            _menuAdvanceLimit.Header = ResourceManager.Instance.GetString("AdvanceLimit");
        }
        #endregion
        /// <summary>
        /// The base handling runs first. The rest dispatches on which button raised the event: the
        /// move button opens or closes offset entry, and the state button navigates to the
        /// state-selection menu.
        /// </summary>
        protected override void menuButton_StateChangedEvent(object sender, 
            TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            base.menuButton_StateChangedEvent(sender, e);
            if (sender is IButton)
            {
                if (sender == _menuMoveValue)
                {
                    if (e.Arg2 == ButtonState.Active)
                    {
                        if( IsCircularLimit)
                        {
                            _menuMoveValue.State = ButtonState.Inactive;
                            return;
                        }
                        // IValue 0 means Upper, so the upper line is switched on. Then DataValue
                        // is bound to UpperLimitOffset and the entry box shows the graph's Y-axis
                        // unit. The else branch does the same for the lower line.
                        if (_menuActiveLimit.IValue == 0)
                        {
                            ((ILimitLineAdvanced)LimitLineController).UpperIsOn = OnOffStatus.On;
                            ButtonActiveState(false);
                            _menuMoveValue.BindingData =  new Binding("DataValue", 
                                (ILimitLineAdvanced)LimitLineController, "UpperLimitOffset");
                            MenuCtrl.ActivateParameterEntryBox("Move Upper Limit", 
                                _menuMoveValue.BindingData, GraphTypeView.YAxisUnit);
                        }
                        else
                        {
                            ((ILimitLineAdvanced)LimitLineController).LowerIsOn = OnOffStatus.On;
                            ButtonActiveState(false);
                            _menuMoveValue.BindingData = new Binding("DataValue",
                                (ILimitLineAdvanced)LimitLineController, "LowerLimitOffset");
                            MenuCtrl.ActivateParameterEntryBox("Move Lower Limit",
                                _menuMoveValue.BindingData, GraphTypeView.YAxisUnit);
                        }
                    }
                    else
                    {
                        // With a circular limit, the buttons were never disabled on activation, so
                        // there is nothing to re-enable.
                        if(!IsCircularLimit)
                        {
                            ButtonActiveState(true);
                        }
                    }

                }
                else if (sender == LimitStateMenuButton)
                {
                    // Opens the limit-state selection panel instead of handling the state here.
                    MenuCtrl.ActiveMenuKeyName = VnaMenusPanel.AdvanceLimitStateSelection.ToString();
                }
            }
        }
        /// <summary>
        /// The base activation runs for every key, but this menu only attaches to the controller
        /// when the active key is CM_Limit. The flag is set first so that later LimitLineController
        /// assignments also subscribe.
        /// </summary>
        internal override void HandleMenuActivation()
        {
            base.HandleMenuActivation();
            if (!MenuCtrl.ActiveMenuKeyName.Equals( VnaMenusPanel.CM_Limit.ToString()))
                return;
            _menuIsActived = true;
            if (LimitLineController != null)
            {
                HandleActiveLimitChanged();
                ((INotifyPropertyChanged)LimitLineController).PropertyChanged -= AdvanceActiveLimitMenuPropertyChanged;
                ((INotifyPropertyChanged)LimitLineController).PropertyChanged += AdvanceActiveLimitMenuPropertyChanged;
            }
        }
        /// <summary>
        /// Clearing the flag stops the setter from resubscribing until the next CM_Limit
        /// activation.
        /// </summary>
        internal override void HandleMenuDeActivation()
        {            
            base.HandleMenuDeActivation();
            _menuIsActived = false;
            if (LimitLineController != null)
            {
                UnBindingLimitState();
                ((INotifyPropertyChanged)LimitLineController).PropertyChanged -= AdvanceActiveLimitMenuPropertyChanged;
            }
        }

        #region EventHandlers

        /// <summary>
        /// Only an ActiveLimit change triggers a refresh; other property notifications are ignored.
        /// </summary>
        private void AdvanceActiveLimitMenuPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("ActiveLimit"))
            {
                HandleActiveLimitChanged();
            }
        }

        #endregion
        /// <summary>
        /// A no-op until the handler has been created by BindingButtons or BindingLimitState.
        /// </summary>
        private void UnBindingLimitState()
        {
            if (_limitStateBindingHandler != null)
                _limitStateBindingHandler.OnDeactivation();
        }
        /// <summary>
        /// Creates the shared handler with the state button and the selection menu's Button, so
        /// LimitStateSelectionButton must be assigned before this runs.
        /// </summary>
        internal override void BindingButtons(ZENDARO.CommonGui.SharedComponents.WindowsFormsSynchronizationContext syncContext)
        {
            base.BindingButtons(syncContext);
            if (_limitStateBindingHandler == null)
                _limitStateBindingHandler = new AdvanceLimitStateBindingHandler(LimitStateMenuButton,
                    LimitStateSelectionButton.Button);
            _limitStateBindingHandler.BindingButton();
        }
        internal override void UnbindingButtons()
        {
            base.UnbindingButtons();
            if (_limitStateBindingHandler != null)
                _limitStateBindingHandler.UnBindingButton(); 
        }
        /// <summary>
        /// An existing handler is deactivated first. Controller, dialog handler and parent are then
        /// set before OnActivation, so activation sees the current values.
        /// </summary>
        private void BindingLimitState()
        {
            if (_limitStateBindingHandler == null)
                _limitStateBindingHandler = new AdvanceLimitStateBindingHandler(LimitStateMenuButton,
                    LimitStateSelectionButton.Button);
            else
                _limitStateBindingHandler.OnDeactivation(); 
            _limitStateBindingHandler.LimitLineController = LimitLineController;
            _limitStateBindingHandler.DialogsManager = MenuCtrl.DialogHandler;
            _limitStateBindingHandler.ParentControl = this;
            _limitStateBindingHandler.OnActivation();
        }
        #region not using first initial selection menu
        /// <summary>
        /// Its Button is handed to the limit-state binding handler when that handler is created.
        /// </summary>
        public SelectionMenuWithNotification LimitStateSelectionButton { get; internal set; }
        #endregion  
        #region Private Members
        /// <summary>
        /// True between a CM_Limit activation and the next deactivation; it gates PropertyChanged
        /// subscription in the LimitLineController setter.
        /// </summary>
        private bool _menuIsActived;
        private ILimitLineController _limitLineController;
        private AdvanceLimitStateBindingHandler _limitStateBindingHandler;
        #endregion

        public MenuButton LimitStateMenuButton { get; private set; }
        private ToggleButton _menuActiveLimit;
        private MenuButton _menuMoveValue;
        private MenuButton _menuAdvanceLimit;
        
        /// <summary>
        /// Disposes the designer container, if one was created, before the base class disposes.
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
            this.components = new System.ComponentModel.Container();
        }

        private System.ComponentModel.IContainer components;
    }
}
