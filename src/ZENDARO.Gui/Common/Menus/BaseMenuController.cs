/*
 * Hosts a set of collapsible menu panels keyed by name, switches which of them is visible, and
 * wires their buttons, shortcuts and a shared parameter entry box to the rest of the GUI. Panels
 * come from CollapsiblePanelFactory through ComposeMenu, usually bracketed by BeginInitMenu and
 * EndInitMenu, and from the application manager's shared panels; both kinds are kept in
 * menuCollection and added to Controls. BindButtons and UnBindButtons attach and detach button and
 * press-and-hold handlers, and _isBinding keeps the two paired; UpdateView runs them in turn.
 * ActivateParameterEntryBox picks a shared unit panel from the terminator type and hands it, with
 * a data binding, to a ParameterHandler that exists only once both SyncContext and
 * ParameterEntryBox are set. Derived controllers fill in virtual hooks such as CreateMenus,
 * ValidateMenuShortcutMenu and HandleMenuKeyActivation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using ZENDARO.Core.CrossCutting;
using ZENDARO.Common;
using ZENDARO.Common.Events;
using ZENDARO.Common.MessageCenters;
using static ZENDARO.Common.Terminator;
using ZENDARO.Builder;
using ZENDARO.Configurable;
using ZENDARO.CommonGui.SharedComponents;
using ZENDARO.Gui.Common.Components.ParameterEntry;
using ZENDARO.Gui.Common.Interfaces;
using ZENDARO.Gui.Common.Forms.Dialogs;
using ZENDARO.Gui.Common.Forms.Dialogs.SelectionListWindow;
using ZENDARO.Gui.Common.Menus.MenuItems;

using ZENDARO.Gui.GuiMenuFactory;
using ZENDARO.Gui.VnaGui.Components;
using WindowsFormsSynchronizationContext = ZENDARO.CommonGui.SharedComponents.WindowsFormsSynchronizationContext;



namespace ZENDARO.Gui.Common.Menus
{
    public class BaseMenuController : UserControl, IMenuCollection
    {
        /// <summary>
        /// Raised from HandleMenuKeysRequest after the parameter entry box has had its chance to
        /// claim the key, so subscribers can read e.Handled.
        /// </summary>
        public event EventHandler<MenuKeysEventArgs> MenuKeyPressedEvent;


        #region Protected
        /// <summary>
        /// Every panel this controller shows, keyed by panel key name, including shared panels
        /// added by CreateSharedMenus; the indexer and MenuCollection expose this same dictionary.
        /// </summary>
        protected Dictionary<string, CollapsiblePanel> menuCollection;
        /// <summary>
        /// When non-null, BindButtons and UnBindButtons walk this dictionary instead of
        /// menuCollection; it is never assigned here, so derived classes decide its contents.
        /// </summary>
        protected Dictionary<string, CollapsiblePanel> activeMenuCollection;
        /// <summary>
        /// A single space marks "no active menu yet"; ActiveMenuKeyName and
        /// RemovedAllMenusCollection rely on that exact value.
        /// </summary>
        protected string activeMenuName = " ";
        /// <summary>
        /// The menu that was active before the last successful switch, restored by
        /// LoadPrevActiveMenu.
        /// </summary>
        protected string prevActiveMenuName = " ";
        protected Enumerations.VnaMenusPanel activeMenuKeyCode;
        protected int appType;
        protected MenuKeyControl primaryMenu;
        
        protected ListSelectorWindow _listSelectorWindow;
        #endregion Protected

        #region Private
        private ParameterEntry _parameterEntryBox;
        /// <summary>
        /// Created lazily by whichever of the SyncContext or ParameterEntryBox setters runs second,
        /// and never replaced after that.
        /// </summary>
        private ParameterHandler _handler;
        private WindowsFormsSynchronizationContext _syncContext;
        /// <summary>
        /// True between BindButtons and UnBindButtons, so handlers are never attached twice or
        /// detached when they were never attached.
        /// </summary>
        private bool _isBinding;
        /// <summary>
        /// Index of the next panel to ask CollapsiblePanelFactory for. It advances for each panel
        /// created by ComposeMenu.
        /// </summary>
        private int _menuIndex;
        /// <summary>
        /// While true, ComposeMenu calls BeginInit on each panel it touches; EndInitMenu clears it
        /// and calls EndInit on every panel.
        /// </summary>
        private bool _isInializing;
        #endregion Private

        #region Event
        public event EventHandler<OneParamEventArg<int>> UpdateViewEvent;
        #endregion Event

        /// <summary>
        /// Collections are created before LoadMenus because CreateMenus, a virtual hook, may call
        /// ComposeMenu, which writes to both of them; layout is suspended while the menus are
        /// built.
        /// </summary>
        public BaseMenuController()
        {
            menuCollection = new Dictionary<string, CollapsiblePanel>();
            CollapsibleMenusDictionary = new Dictionary<string, CollapsibleMenu>();
            InitializeComponent();
            SuspendLayout();
            LoadMenus();
            ResumeLayout();
        }

        private void LoadMenus()
        {
            CreateMenus();
        }

        #region Properties
        
        public Dictionary<string, CollapsibleMenu> CollapsibleMenusDictionary { get; private set; }

        public WindowsFormsSynchronizationContext SyncContext
        {
            get
            {
                return _syncContext;
            }
            set
            {
                _syncContext = value;

                // The handler needs both the entry box and the sync context, so it is built only
                // when both are known, whichever setter runs last.
                if (_handler == null && _parameterEntryBox != null)
                {
                    _handler = new ParameterHandler(_parameterEntryBox, SyncContext);
                }
            }
        }

        public IDialogsManager DialogHandler { get; set; }
        public IApplicationManager AppManager { get; set; }

        public ParameterEntry ParameterEntryBox
        {
            get
            {
                return _parameterEntryBox;
            }
            set
            {
                _parameterEntryBox = value;

                if (_handler == null && _syncContext != null)
                {
                    _handler = new ParameterHandler(_parameterEntryBox, SyncContext);
                }
            }            
        }
        
        public MenuKeyControl PrimaryMenu 
        {
            get            
            {
                return this.primaryMenu;
            }
            set
            {
                this.primaryMenu = value;
            }
        }
        
        public string ActiveMenuKeyName
        {
            get
            {
                return this.activeMenuName;
            }

            set
            {
                // Setting the current name again does nothing, so the panel's activation hooks do
                // not run twice.
                if (value.Equals(this.activeMenuName)) return;

                // Unknown names are ignored silently, leaving the active menu unchanged.
                if (this.menuCollection.ContainsKey(value))
                {
                    // On the first switch there is no previous menu, so prevActiveMenuName takes
                    // the new name; the panel is then deactivated and hidden just before it is
                    // activated and shown again below.
                    this.prevActiveMenuName = (this.activeMenuName != " ") ? 
                        this.activeMenuName : value;

                    if (menuCollection.ContainsKey(prevActiveMenuName)) 
                    {                
                        CollapsiblePanel panel = this.menuCollection[prevActiveMenuName];
                        panel.HandleMenuDeActivation();
                        panel.Visible = false;                        
                    }

                    this.activeMenuName = value;
                    // The derived hook runs after activeMenuName is updated but before the new
                    // panel is activated and made visible.
                    HandleMenuKeyActivation(value);
                    
                    CollapsiblePanel current = this.menuCollection[this.activeMenuName];
                    current.HandleMenuActivation();
                    current.Visible = true;
                   
                }
            }
        }
        
        public Enumerations.VnaMenusPanel ActiveMenuKeyCode
        {
            get 
            {
                return this.activeMenuKeyCode;
            }

            set 
            {
                // The enum member's name doubles as the panel key, e.g. a member named X selects
                // the panel stored under "X".
                this.activeMenuKeyCode = value;
                this.ActiveMenuKeyName = activeMenuKeyCode.ToString();              
            }
        }

        #endregion Properties

        #region Public
        public void SetFocusToActiveMenu()
        {
            if (this.menuCollection.ContainsKey(activeMenuName))
            { 
                CollapsiblePanel activeMenu = this.menuCollection[activeMenuName];
                activeMenu.Focus(); 
            } 
        }

        /// <summary>
        /// Points every menu in every panel back at this controller, then reparents the application
        /// manager's shared panels that are present in menuCollection.
        /// </summary>
        protected void UpdateMenuController()
        {
            for (int i = 0; i < this.menuCollection.Count; i++)
            {
                CollapsiblePanel panel = this.menuCollection.ElementAt(i).Value;

                for (int j = 0; j < panel.CollapsibleMenuCollection.Count; j++)
                {
                    CollapsibleMenu menu = panel.CollapsibleMenuCollection.Item(j);
                    menu.MenuCtrl = this;
                }
            }

            if (AppManager != null)
            {
                // Only shared keys already present in menuCollection are reparented;
                // CreateSharedMenus is what adds missing ones.
                foreach (string key in Enumerations.SharedMenusString)               
                {
                    if (menuCollection.ContainsKey(key))
                    {
                        CollapsiblePanel sharedMenu = AppManager.GetSharedCollapsiblePanel(key);
                        if (sharedMenu != null) sharedMenu.Parent = this;
                    }
                }
            }         
        }

        /// <summary>
        /// Like the shared part of UpdateMenuController, but also points each menu of the shared
        /// panels back at this controller.
        /// </summary>
        public void UpdateSharedMenus()
        {
            if (AppManager != null) 
            {
                foreach (string key in Enumerations.SharedMenusString)
                {
                    if (this.menuCollection.ContainsKey(key))
                    {
                        CollapsiblePanel sharedMenu = AppManager.GetSharedCollapsiblePanel(key);
                        if (sharedMenu != null)
                        {
                            sharedMenu.Parent = this;

                            for (int j = 0; j < sharedMenu.CollapsibleMenuCollection.Count; j++)
                            {
                                CollapsibleMenu menu = sharedMenu.CollapsibleMenuCollection.Item(j);
                                menu.MenuCtrl = this;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds each shared panel not yet present, taking it from the application manager; nothing
        /// happens when AppManager is null or returns no panel for a key.
        /// </summary>
        public void CreateSharedMenus()
        {
            if (AppManager != null) 
            {
                foreach (string key in Enumerations.SharedMenusString)
                {
                    if (!this.menuCollection.ContainsKey(key))
                    {
                        CollapsiblePanel sharedMenu = AppManager.GetSharedCollapsiblePanel(key);
                        if (sharedMenu != null)
                        {
                            // The panel is stored under its own KeyName, not the loop key, so the
                            // two need to match for later ContainsKey checks to find it.
                            this.menuCollection.Add(sharedMenu.KeyName, sharedMenu);
                            this.Controls.Add(sharedMenu);
                            sharedMenu.Parent = this;

                            for (int j = 0; j < sharedMenu.CollapsibleMenuCollection.Count; j++)
                            {
                                CollapsibleMenu menu = sharedMenu.CollapsibleMenuCollection.Item(j);
                                menu.MenuCtrl = this;
                            }
                        }
                    }
                }
            }        
        }

        /// <summary>
        /// Takes shared panels out of menuCollection and Controls without clearing their menus, so
        /// they can be added again later by CreateSharedMenus.
        /// </summary>
        public void RemovedSharedMenus()
        {
            if (AppManager != null)
            {
                foreach (string key in Enumerations.SharedMenusString)
                {
                    if (this.menuCollection.ContainsKey(key))
                    {
                        CollapsiblePanel sharedMenu = AppManager.GetSharedCollapsiblePanel(key);
                        if (sharedMenu != null)
                        {
                            this.menuCollection.Remove(key);
                            this.Controls.Remove(sharedMenu);
                        }
                    }
                }
            }  
        }

        /// <summary>
        /// Replays a saved shortcut: switches to the stored menu, expands the collapsible menu
        /// named before the first '#', then clicks the button found by the full name with the
        /// stored value.
        /// </summary>
        public void HandleMenuShortcutActivation(
            string activeMenuKeyName, 
            string menuKeyName, 
            int    menuButtonValue)
        {
            // Derived classes can refuse a shortcut here; the base always accepts it.
            bool validated = ValidateMenuShortcutMenu(activeMenuKeyName);
            
            if (validated)
            {
                // If the stored menu is unknown, this assignment leaves the active menu unchanged
                // and the lookups below run against whichever menu is already active.
                this.ActiveMenuKeyName = activeMenuKeyName;
                
                // For a name "A#B", the collapsible menu is looked up by "A", while GetMenuButton
                // still receives the whole "A#B".
                string[] tokens = menuKeyName.Split(new char[]{'#'});

                if (menuCollection.ContainsKey(activeMenuName))
                {                 
                    CollapsiblePanel activePanel = menuCollection[activeMenuName];
                    if (activePanel != null)
                    {
                        int panelIndex = activePanel.CollapsibleMenuCollection.IndexOf(tokens[0]);
                        if (panelIndex < 0)
                        {
                            MessageCenter.Instance.ShowMessageBox("Shortcut Not Available",
                                "The shortcut selected is no longer available.", 
                                (int)Enumerations.SOFTKEYTypes.SK_DISMISS,
                                new List<string>() {"Dismiss"});
                            return;
                        } 
                        
                        CollapsibleMenu menu = activePanel.CollapsibleMenuCollection.Item(panelIndex);
                        // The menu is expanded before the click so the button is shown in its
                        // opened menu.
                        menu.MenuState = Enumerations.MenuState.Expanded;

                        IButton button = menu.GetMenuButton(menuKeyName);
                        if (button != null)
                        {
                            button.ActivateButtonClicked(menuButtonValue);
                        }
                        else
                        {
                            MessageCenter.Instance.ShowMessageBox("Shortcut Not Available",
                                "The shortcut selected is no longer available.",
                                (int)Enumerations.SOFTKEYTypes.SK_DISMISS,
                                new List<string>() {"Dismiss"});
                        }
                    }
                }
            }
            else
            {
                MessageCenter.Instance.ShowMessageBox("Shortcut not available",
                    "The shortcut selected is not available.",
                    (int)Enumerations.SOFTKEYTypes.SK_DISMISS,
                    new List<string>() { "Dismiss" });
            }
        }

        /// <summary>
        /// Attaches the shared selection list window to the given list selection
        /// and hands it to the dialog handler as the active application control.
        /// </summary>
        /// <typeparam name="AnyParamListType"></typeparam>
        /// <param name="listSelectionWindow"> List selection that the window is shown for.</param>
        public void ActivateSelectionListDialog<AnyParamListType>(
            ListSelectionWindow<AnyParamListType> listSelectionWindow)
        {
            // The selector window is created once and reused for every later list selection;
            // DialogHandler must be set, as it is used without a check.
            if (listSelectionWindow == null) 
                return;
            if (this._listSelectorWindow == null)
            {
                this._listSelectorWindow = new ListSelectorWindow();
            }
            listSelectionWindow.SelectorControl = this._listSelectorWindow;
            DialogHandler.AppCtrl = this._listSelectorWindow;
            DialogHandler.ActiveType = Enumerations.DialogType.AppCtrl;            
        }
        #endregion Public

        #region Internal
        /// <summary>
        /// Shows the given application window through the dialog handler.
        /// </summary>
        /// <param name="appWindow"></param>
        internal void ActivateApplicationWindow(DialogBaseControl appWindow)
        {
            // The waiting message is sent before the window is handed over as the active control.
            DialogHandler.SendMessage("Loading Dialog.  Please wait...");
            DialogHandler.AppCtrl = appWindow;
            DialogHandler.ActiveType = Enumerations.DialogType.AppCtrl;
        }
        
        internal void EnableDisableFrontPanel(Enumerations.UserInputDisableType type)
        {
            // AppManager is used without a null check, so it must be set before this is called.
            this.AppManager.EnabledFrontPanelControl(type);
        }
        #endregion Internal

        #region Virtual Protected Methods
        protected virtual bool ValidateMenuShortcutMenu(string menuKeyName)
        {
            return true;
        }        
        
        protected virtual void CreateMenus()
        {

        }

        protected virtual void CreateMenus(String keyName)
        {

        }

        internal virtual void CreateDebugMenus()
        {

        }

        /// <summary>
        /// Called from BindButtons on each bind, so the shared panels are in place before their
        /// buttons are bound; debug menus are added in every mode except Normal.
        /// </summary>
        protected virtual void InitializedMenusView()
        {
            CreateSharedMenus();

            if (Main_Gui.MenuMode != Enumerations.MenuMode.Normal)
            {
                CreateDebugMenus();
            }           
        }

        /// <summary>
        /// If the parameter entry box is open, it takes focus and the key is marked handled, yet
        /// MenuKeyPressedEvent is still raised so listeners can see that. ParameterEntryBox must be
        /// set, as it is used without a check.
        /// </summary>
        [CrossThreadMethod]
        internal virtual void HandleMenuKeysRequest(object sender, MenuKeysEventArgs e)
        {
            if (ParameterEntryBox.Visible)
            {
                ParameterEntryBox.Focus();
                e.Handled = true;
            }

            if (MenuKeyPressedEvent != null)
            {
                MenuKeyPressedEvent(this, e);
            }
        }
        #endregion Virtual Protected Methods

        #region Virtual Internal Methods
        internal virtual void UpdateView()
        {
            // Full unbind then rebind, so buttons pick up any menus created or removed since the
            // last bind.
            UnBindButtons();
            BindButtons();
        }

        internal virtual void BindButtons()
        {
            // Unbinding first keeps each press-and-hold handler subscribed only once per panel.
            if (_isBinding)
            {
                UnBindButtons();
            }            

            InitializedMenusView();

            // Uses the same choice of dictionary as UnBindButtons, so whatever is bound here is
            // later unbound from the same panels.
            Dictionary<string, CollapsiblePanel> menuCollectionSerie = (this.activeMenuCollection != null) ?
                this.activeMenuCollection : this.menuCollection;

            for (int i = 0; i < menuCollectionSerie.Count; i++)
            {
                CollapsiblePanel panel = menuCollectionSerie.ElementAt(i).Value;

                panel.PressAndHoldEvent += new EventHandler<TwoParamEventArgs<bool, ZENDARO.Gui.Common.Menus.MenuItems.ButtonEventArg>>(MenuPressAndHoldEvent);
                for (int j = 0; j < panel.CollapsibleMenuCollection.Count; j++)
                {
                    CollapsibleMenu menu = panel.CollapsibleMenuCollection.Item(j);
                    menu.BindingButtons(SyncContext);
                }
            }

            if (UpdateViewEvent != null)
            {
                // The argument 1 is passed to subscribers as is.
                this.UpdateViewEvent(this, new OneParamEventArg<int>(1));
            }

            _isBinding = true;
        }

        /// <summary>
        /// Turns a press-and-hold on a panel button into a new shortcut request; DialogHandler must
        /// also implement IShortcutCreator or the cast throws InvalidCastException.
        /// </summary>
        private void MenuPressAndHoldEvent(object sender, TwoParamEventArgs<bool, 
                    ZENDARO.Gui.Common.Menus.MenuItems.ButtonEventArg> e)
        {
            if (this.DialogHandler == null)
            {
                 return;
            }
            // -1 is passed when there is no primary menu to take a selected item from.
            int menuIndex = -1;
            if (this.primaryMenu != null)            
            {
                 menuIndex = this.primaryMenu.SelectedItem;
            }

            ((MenuShortcutFactory.IShortcutCreator)DialogHandler).CreateMenuShortcut(
                menuIndex,
                this.ActiveMenuKeyName,
                e.Arg2,
                e.Arg1);
        }

        internal virtual void UnBindButtons()
        {
            if (_isBinding)
            {
                Dictionary<string, CollapsiblePanel> menuCollectionSerie = (this.activeMenuCollection != null) ?
                this.activeMenuCollection : this.menuCollection;

                for (int i = 0; i < menuCollectionSerie.Count; i++)
                {
                    CollapsiblePanel panel = menuCollectionSerie.ElementAt(i).Value;
                    // Removing a new delegate works because delegates compare equal by target and
                    // method, so this detaches the handler added in BindButtons.
                    panel.PressAndHoldEvent -= new EventHandler<TwoParamEventArgs<bool, ZENDARO.Gui.Common.Menus.MenuItems.ButtonEventArg>>(MenuPressAndHoldEvent);
                    for (int j = 0; j < panel.CollapsibleMenuCollection.Count; j++)
                    {
                        CollapsibleMenu menu = panel.CollapsibleMenuCollection.Item(j);
                        menu.UnbindingButtons();

                    }
                }

                // Shared panels are hidden on unbind, and the parameter entry box is closed,
                // before the binding flag is cleared.
                if (AppManager != null)
                {
                    foreach (string key in Enumerations.SharedMenusString)
                    {
                        if (menuCollection.ContainsKey(key))
                        {
                            CollapsiblePanel sharedMenu = AppManager.GetSharedCollapsiblePanel(key);
                            if (sharedMenu != null) sharedMenu.Visible = false;
                        }
                    }
                }                

                DeActivateParameterEntryBox();
                _isBinding = false;
            }            
        }

        /// <summary>
        /// If no switch has happened yet, prevActiveMenuName is still " ", which is not a key, so
        /// nothing changes.
        /// </summary>
        public virtual void LoadPrevActiveMenu()
        {
            this.ActiveMenuKeyName = this.prevActiveMenuName;
        }

        public virtual void HandleMenuKeyActivation(String keyname)
        {
   
        }

        public virtual void UpdateActiveMenuCollection()
        {
            return;
        }

        internal virtual void OnAppActivation()
        {

        }

        internal virtual void OnAppDeactivation()
        {

        }
        #endregion Virtual Internal Methods

        #region ParameterEntry Public methods
        /// <summary>
        /// Passing -1 lets the terminator type choose the unit panel.
        /// </summary>
        protected internal void ActivateParameterEntryBox(string header, Binding dataBinding, TerminatorType type)
        {
            this.ActivateParameterEntryBox(header, dataBinding, type, -1);
        }

        /// <summary>
        /// Opens the entry box for one bound value: closes any open entry, picks a shared unit
        /// panel, and points the handler at the binding and that panel's active units item. A
        /// menuIdx other than -1 is used directly as a position in SharedMenusString, e.g. dBGain
        /// and dBLoss both resolve to the UnitPowerExtGainLoss entry.
        /// </summary>
        protected internal void ActivateParameterEntryBox(string header, Binding dataBinding, TerminatorType type, int menuIdx)
        {
            DeActivateParameterEntryBox();
            int idx = menuIdx;
            if (idx == -1)
            {
                switch (type)
                {
                    case TerminatorType.FreqUnit:
                        idx = (int)Enumerations.SharedMenusEnum.UnitFrequency;
                        break;
                    case TerminatorType.DistanceMeterUnit:
                        idx = (int)Enumerations.SharedMenusEnum.UnitMeters;
                        break;
                    case TerminatorType.DistanceFtUnit:
                        idx = (int)Enumerations.SharedMenusEnum.UnitFeet;
                        break;
                    // Both time resolutions share the time unit menu.
                    case TerminatorType.TimeUnit:
                    case TerminatorType.HighResolutionTimeUnit:
                        idx = (int)Enumerations.SharedMenusEnum.UnitTime;
                        break;
                    case TerminatorType.AbsolutePowerUnit:
                        idx = (int)Enumerations.SharedMenusEnum.UnitAbsolutePower;
                        break;
                    case TerminatorType.PowerUnit:
                        idx = (int)Enumerations.SharedMenusEnum.UnitPower;
                        break;
                    case TerminatorType.WattUnit:
                        idx = (int)Enumerations.SharedMenusEnum.UnitWatt;
                        break;
                    case TerminatorType.dBGain:
                    case TerminatorType.dBLoss:
                        idx = (int)(Enumerations.SharedMenusEnum.UnitPowerExtGainLoss);
                        break;
                    case TerminatorType.LossPerFt:
                        idx = (int)(Enumerations.SharedMenusEnum.UnitDbPerFeet);
                        break;
                    case TerminatorType.LossPerMeter:
                        idx = (int)(Enumerations.SharedMenusEnum.UnitDbPerMeter);
                        break;
                    case TerminatorType.Percent:
                        idx = (int)(Enumerations.SharedMenusEnum.UnitPercent);
                        break;
                    case TerminatorType.Farad:
                        idx = (int)(Enumerations.SharedMenusEnum.UnitFarad);
                        break;
                    case TerminatorType.Henry:
                        idx = (int)(Enumerations.SharedMenusEnum.UnitHenry);
                        break;
                    case TerminatorType.OhmUnit:
                        idx = (int)Enumerations.SharedMenusEnum.UnitOhm;
                        break;
                    default:
                        // Types with no unit of their own get the UnitNone panel.
                        idx = (int)Enumerations.SharedMenusEnum.UnitNone;
                        break;
                }
            }

            // SharedMenusEnum values are used as positions in SharedMenusString, so the two must
            // stay in the same order.
            string keyname = Enumerations.SharedMenusString[idx];

            // _handler must already exist, which means SyncContext and ParameterEntryBox have both
            // been set.
            _handler.DataBinding = dataBinding;

            // The unit panel must be present in menuCollection (for example through
            // CreateSharedMenus), since the indexer returns null for a missing key and the next
            // line dereferences it.
            CollapsiblePanel panel = this[keyname];
            IUnits obj = (IUnits)panel.CollapsibleMenuCollection.Item(
                (int)Enumerations.SharedMenuItems.ActiveUnitsValue);

            _handler.UnitObj = obj;
            
            _parameterEntryBox.Handler         = _handler;
            _parameterEntryBox.MenuCtrl        = this;
            _parameterEntryBox.Header          = header;
            _parameterEntryBox.TerminatorType  = type; 
            _parameterEntryBox.UnitKeyName     = keyname;
            _parameterEntryBox.MenuKeyName     = ActiveMenuKeyName;
            _parameterEntryBox.ViewPropertyName = dataBinding.BindingMemberInfo.BindingMember;
            // Passed as a delegate, so the cursor setting is read whenever the entry box asks
            // rather than once here.
            _parameterEntryBox.IsMouseCursorEnabled = new Func<bool>(IsMouseCursorEnabled);

            // For example an int-bound value allows 10 characters, any other type 15.
            _parameterEntryBox.MaxLength = (_handler.ViewDataType == typeof(int)) ? 10 : 15;

            _parameterEntryBox.Show();
        }

        /// <summary>
        /// Safe to call before the handler exists; it then does nothing. Unbinding before hiding
        /// detaches the handler from the old binding first.
        /// </summary>
        protected internal void DeActivateParameterEntryBox()
        {
            if (_handler != null && _parameterEntryBox != null)
            {
                _handler.UnbindLinkage();

                _parameterEntryBox.Hide();
            }
        }

        /// <summary>
        /// A missing key is ignored; -1 is passed through to the panel as is.
        /// </summary>
        protected internal void DeactivateAllCurrentPanel(String keyname)
        {
            CollapsiblePanel panel = this[keyname];
            if (panel == null) return;
            panel.DeactivateAllPanelButtons(-1);
        }
        #endregion ParameterEntry Public methods

        #region CollapsiblePanel and CollapsibleMenu related methods

        /// <summary>
        /// Shared panels are taken out first, so the loop below never calls RemovedAllMenu on them.
        /// </summary>
        protected internal void RemovedAllMenusCollection()
        {
            this.RemovedSharedMenus();

            // The count is captured once and the first entry is always taken, because each pass
            // removes that entry and shrinks the dictionary.
            int cnt = menuCollection.Count;
            for (int i = 0; i < cnt; i++)
            {
                CollapsiblePanel panel = this.menuCollection.ElementAt(0).Value;
                String key = panel.KeyName;
                panel.RemovedAllMenu();
                panel.HasPrevMenu = false;
                this.menuCollection.Remove(key);

                this.Controls.Remove(panel);
            }
            CollapsibleMenusDictionary.Clear();
            // Resetting the index makes the next ComposeMenu start again from the factory's first
            // panel.
            _menuIndex = 0;

            // Back to the "no active menu" marker, so the next ActiveMenuKeyName set does not try
            // to deactivate a removed panel.
            this.activeMenuName = " ";
        }

        protected internal void RemovedCollapsiblePanel(string keyName)
        {
            CollapsiblePanel panel = this[keyName];
            if (panel != null)
            {
                // CollapsibleMenusDictionary is keyed by menu names, so this removes an entry only
                // if one of them equals the panel key.
                CollapsibleMenusDictionary.Remove(keyName);
                panel.RemovedAllMenu();
                panel.HasPrevMenu = false;
                this.menuCollection.Remove(keyName);

                this.Controls.Remove(panel);

                // Steps _menuIndex back only when the removed panel came from the last factory
                // index, so the next new panel never takes a panel that is still in use.
                if (_menuIndex > 0 && CollapsiblePanelFactory.Instance.GetPanel(_menuIndex - 1) == panel)
                {
                    _menuIndex--;
                }
            }
        }

        /// <summary>
        /// This method should be called before call setting menu related properties using ComposeMenu method. 
        /// </summary>
        protected internal void BeginInitMenu()
        {
            _isInializing = true;
        }

        /// <summary>
        /// This method should be called after finishing of setting menu related properties using ComposeMenu method. 
        /// </summary>
        protected internal void EndInitMenu()
        {
            // EndInit is called on every panel in menuCollection, including any that did not go
            // through ComposeMenu while initializing.
            _isInializing = false;

            for (int i = 0; i < menuCollection.Count; i++)
            {
                CollapsiblePanel panel = this.menuCollection.ElementAt(i).Value;
                panel.EndInit();
            }
        }

        /// <summary>
        /// Adds a menu to the panel under keyName, creating that panel from the next factory index
        /// on first use; returns null and changes nothing when menu is null.
        /// </summary>
        protected internal CollapsiblePanel ComposeMenu(string keyName, CollapsibleMenu menu)
        {
            if (menu == null)
            {
                return null;
            }

            CollapsiblePanel panel;
            if (this.menuCollection.ContainsKey(keyName))
            {
                panel = this[keyName];
            }
            else
            {
                // Factory panels are handed out by position, so each key gets the panel at the
                // current _menuIndex and the index then advances, e.g. the third new key takes
                // index 2.
                panel = CollapsiblePanelFactory.Instance.GetPanel(_menuIndex);
                panel.KeyName = keyName;
                this.menuCollection.Add(keyName, panel);
                // New panels start hidden; only the ActiveMenuKeyName setter makes a panel
                // visible.
                panel.Visible = false;

                this.Controls.Add(panel);
                panel.Dock = DockStyle.Fill;

                _menuIndex++;
            }

            if (_isInializing)
            {
                panel.BeginInit();
            }

            menu.MenuCtrl = this;
            panel.AddCollapsibleMenu(menu);

            // A second menu with an already known KeyName is still added to the panel, but the
            // dictionary keeps the first one.
            if (!ContainsMenu(menu))
            {
                CollapsibleMenusDictionary.Add(menu.KeyName, menu);
            }

            return panel;
        }

        internal bool ContainsMenu(CollapsibleMenu menu)
        {
            bool contains = false;
            if (menu != null)
            {
                if (CollapsibleMenusDictionary.ContainsKey(menu.KeyName))
                {
                    contains = true;
                }
            }
            return contains;
        }

        internal bool ContainsMenu(string name)
        {
            bool contains = false;
            if (CollapsibleMenusDictionary.ContainsKey(name))
            {
                contains = true;
            }
            return contains;
        }

        #endregion CollapsiblePanel and CollapsibleMenu related methods

        #region IMenuCollection Members

        public int Count
        {
            get { return this.menuCollection.Count; }
        }

        /// <summary>
        /// Getter returns null for a missing key; setter adds or replaces the dictionary entry but
        /// does not add the panel to Controls. A non-string key throws InvalidCastException.
        /// </summary>
        public CollapsiblePanel this[object key]
        {
            get
            {
                if (!this.menuCollection.ContainsKey((string)key))
                {
                    return null;
                }
                return this.menuCollection[(string)key];
            }
            set
            {
                this.menuCollection[(string)key] = value;
            }
        }

        public IDictionary<string, CollapsiblePanel> MenuCollection
        {
            get { return this.menuCollection; }
        }

        #endregion
        
        #region Underlying systemcontrol
        /// <summary>
        /// Fetched from the service factory on every access, not cached.
        /// </summary>
        protected ZENDARO.VnaGui.View.ISystemControl SystemView
        {
            get
            {
                ZENDARO.VnaGui.View.ISystemControl view =
                       ServiceFactory.GetInstance().GetView();

                return view;
            }
        }

        /// <summary>
        /// Returns the HID controller's cursor setting.
        /// </summary>
        protected bool IsMouseCursorEnabled()
        {
            ZENDARO.VnaGui.View.IHidController hidCtlr = SystemView.HidController;
            if (hidCtlr.EnableCursor)
            {
                return true;
            }
            return false;
        }
        #endregion

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // BaseMenuController
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Name = "BaseMenuController";
            this.Size = new System.Drawing.Size(150, 495);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
