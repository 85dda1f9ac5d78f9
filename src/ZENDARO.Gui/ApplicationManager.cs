/*
 * Switches the main window between instrument application modes (VNA family, VVM, VIP, power
 * meter) and routes GUI requests to whichever application menu is active. A mode change arrives as
 * the channel's ActiveApplicationChangedEvent; the handler maps the channel's ApplicationEnum to
 * an ApplicationMenus value, sends a hibernate message around the switch when needed, tears down
 * the old menu's panels and status controls, then installs the new ones. Menus are built lazily
 * through the string indexer, and one menu object can serve several modes. Most other public
 * members forward to the active menu and return null or false while none is active.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ZENDARO.Builder;
using ZENDARO.Common.Events;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Core.View;
using static ZENDARO.Core.View.CoreGuiEnum;
using ZENDARO.Gui.Common.Components.StatusInfoBar;
using ZENDARO.Gui.Common.Forms.Dialogs;
using ZENDARO.Gui.Common.Forms.Dialogs.SaveRecall;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.VnaGui;
using ZENDARO.Gui.VectorVoltMeter;
using ZENDARO.Gui.VIP;
using ZENDARO.Gui.PowerMeter;
using ZENDARO.Configurable;
using static ZENDARO.SysServices.SSEnum;
using ZENDARO.VnaGui.View;
using static ZENDARO.VnaGui.View.GuiEnum;
using ZENDARO.CommonGui.DisplayControl;
using ZENDARO.Gui.VIP.VIPDisplay;
using ZENDARO.Gui.VectorVoltMeter.VVMDisplay;
using ZENDARO.Gui.Common.Forms.MenuShortcuts;

namespace ZENDARO.Gui
{
    /// <summary>
    /// Keeps one IApplicationMenu per mode name, tracks the active one, and holds the shared
    /// collapsible panels and menus that application controllers look up.
    /// </summary>
    public class ApplicationManager : IApplicationManager, IApplicationMenuCollection
    {
        /// <summary>
        /// Keyed by ApplicationNameString entries; several keys can point at the same menu
        /// instance, for example the three VNA-family keys.
        /// </summary>
        private readonly Dictionary<string, IApplicationMenu> _applicationMenus;
        /// <summary>
        /// Shared collapsible panels supplied by the caller; stored by reference, so entries the
        /// caller adds later are visible here.
        /// </summary>
        private readonly Dictionary<string, CollapsiblePanel> _sharedMenus;
        /// <summary>
        /// Shared system collapsible menus supplied by the caller; the diagnostics entry is cast to
        /// DiagnosticsMenu when the menu mode changes.
        /// </summary>
        private readonly Dictionary<SystemCollapsibleMenuEnum, CollapsibleMenu> _sharedCollapsibleMenu;
        /// <summary>
        /// Last mode installed by UpdateActiveMenu; the ActiveApplications setter compares against
        /// it but never assigns it.
        /// </summary>
        private ApplicationMenus _activeApps;
        /// <summary>
        /// Null until the first UpdateActiveMenu; every forwarding member checks it before calling
        /// into the menu.
        /// </summary>
        private IApplicationMenu _activeAppsMenu;
        private readonly Main_Gui _thisForm;
        private IChannel _channelView;
        /// <summary>
        /// Starts true and is cleared only when RequiredHibernate returns true, so at most one
        /// switch ever triggers the hibernate sequence.
        /// </summary>
        private bool _isFirstModeSwitch;

        /// <summary>
        /// ChannelView must be assigned separately before application changes from the channel are
        /// received.
        /// </summary>
        public ApplicationManager(Main_Gui myForm, Dictionary<string, CollapsiblePanel> dictMenu, Dictionary<SystemCollapsibleMenuEnum, CollapsibleMenu> dictCollapsibleMenu)
        {
            _applicationMenus = new Dictionary<string, IApplicationMenu>();
            _sharedMenus = dictMenu;
            _sharedCollapsibleMenu = dictCollapsibleMenu;
            _thisForm = myForm;
            _isFirstModeSwitch = true;
            // The form keeps a reference to this handler until the finalizer removes it.
            myForm.MenuModeChangedEvent += MyFormMenuModeChangedEvent;
        }

        /// <summary>
        /// Builds debug menus on the active controller when the form leaves Normal menu mode;
        /// nothing happens on a return to Normal or before any menu is active.
        /// </summary>
        private void MyFormMenuModeChangedEvent(object sender, OneParamEventArg<MenuMode> e)
        {
            if (_activeAppsMenu != null)
            {
                // Any mode other than Normal counts as debug; the DiagnosticMenu entry must exist
                // in the shared dictionary and be a DiagnosticsMenu, otherwise the lookup or cast
                // throws.
                if (e.Arg1 != MenuMode.Normal)
                {
                    _activeAppsMenu.MenuController.CreateDebugMenus();
                    ((DiagnosticsMenu)_sharedCollapsibleMenu[SystemCollapsibleMenuEnum.DiagnosticMenu]).UpdateDebugModeHeader();
                }
            }
        }

        /// <summary>
        /// Source of application-change notifications; mode requests made through
        /// ActiveApplications go to this object.
        /// </summary>
        public IChannel ChannelView
        {
            get { return _channelView; }
            set
            {
                if (_channelView != null)
                {
                    _channelView.ApplicationCollection.ActiveApplicationChangedEvent -= ApplicationCollectionActiveApplicationChangedEvent;
                }

                _channelView = value;
                // The value must not be null, because its ApplicationCollection is dereferenced to
                // subscribe.
                _channelView.ApplicationCollection.ActiveApplicationChangedEvent += ApplicationCollectionActiveApplicationChangedEvent;
            }
        }

        /// <summary>
        /// True for the modes that share the VNA menu (CA Advance, CA Classic, Vna) and for VVM.
        /// </summary>
        private static bool IsVnaApplication(ApplicationMenus application)
        {
            return (application == ApplicationMenus.MenuCAAdvance ||
                   application == ApplicationMenus.MenuCAClassic ||
                   application == ApplicationMenus.MenuVVM ||
                   application == ApplicationMenus.MenuVna);
        }

        /// <summary>
        /// Returns true only for the first switch from a non-VNA boot mode into a VNA-family mode.
        /// Example: boot mode MenuPm, switch to MenuVna gives true and clears the flag, so a later
        /// switch back to MenuVna gives false; boot mode MenuVna always gives false.
        /// </summary>
        public bool RequiredHibernate(ApplicationMenus appToSwitch)
        {
            bool retVal = false;
            // A switch from a non-VNA boot mode to another non-VNA mode leaves the flag set, so a
            // later VNA switch can still trigger hibernation.
            if (_isFirstModeSwitch && !IsVnaApplication(_thisForm.BootUpMode))
            {
                // This is the first time we are switching modes ->
                if (appToSwitch != _thisForm.BootUpMode && IsVnaApplication(appToSwitch))  // True if this is the first appMode switch and we switch to a Vna application from a non Vna appMode we need to hibernate
                {
                    // Setting this to false i.e. this is not the first mode switch any more
                    _isFirstModeSwitch = false;
                    retVal = true;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Runs when the channel reports a new active application; the event args must be
        /// OneParamEventArg&lt;ApplicationEnum&gt;, or the cast throws InvalidCastException.
        /// </summary>
        [CrossThreadMethod]
        private void ApplicationCollectionActiveApplicationChangedEvent(object sender, EventArgs e)
        {
            ApplicationEnum appType = ((OneParamEventArg<ApplicationEnum>)e).Arg1;

            // TransmissionReflection and any other unlisted value become MenuCAAdvance here.
            ApplicationMenus appToSwitch = GetGuiAppType(appType);

            // Returns true if we need to call hibernate() first
            bool hibernateRequired = RequiredHibernate(appToSwitch);

            // If the hibernate is required then do if before updating application mode param
            if (hibernateRequired)
            {
                _thisForm.SendHibernateMessage();
            }

            // Menus are swapped before dialogs are closed and before channel 0 is started, so the
            // new mode's controller already exists when HandleApplicationActivation calls
            // OnAppActivation.
            UpdateActiveMenu(appToSwitch);
            HandleApplicationActivation();
            SystemFactory.GetInstance().StartChannel(0);

            // If the hibernate is required then do it after updating application mode param
            if (hibernateRequired)
            {
                _thisForm.SendHibernateMessage();
            }
        }

        /// <summary>
        /// Closes the open shortcut, help or dialog window so it does not stay over the new mode's
        /// display, then notifies the active controller and refocuses the form.
        /// </summary>
        public void HandleApplicationActivation()
        {
            IDialogsManager dlgManager = GuiManagerFactory.Instance.GetDialogManager();
            bool bFlag = false;
            // MenuShortcut and HelpForm always close; Dialog closes only when a dialog is active
            // and it is not the oven monitor; other control types close nothing.
            switch (dlgManager.ControlType)
            {
                case ControlType.MenuShortcut:
                case ControlType.HelpForm:
                    {
                        dlgManager.DialogsDeActivateEvent -= DialogMngrDialogsDeActivateEvent;
                        // Removing before adding keeps a single subscription even when activation
                        // repeats while a window is open.
                        dlgManager.DialogsDeActivateEvent += DialogMngrDialogsDeActivateEvent;
                        bFlag = true;
                    }
                    break;
                case ControlType.Dialog:
                    {
                        if (dlgManager.ActiveType != DialogType.None)
                        {
                            // If we are here we know that active dialog is opened
                            // We need to subscribe to DialogDeActivate event to cleanup
                            // the dialog system that will prevent displaying the channels at top of the instrument
                            dlgManager.DialogsDeActivateEvent -= DialogMngrDialogsDeActivateEvent;
                            dlgManager.DialogsDeActivateEvent += DialogMngrDialogsDeActivateEvent;

                            // The oven monitor window is not closed on mode change
                            if (dlgManager.ActiveType != DialogType.OvenMonitor)
                                bFlag = true;
                        }
                    }
                    break;
            }

            // The deactivate subscription above is made before closing, so the handler is in place
            // when the window goes away.
            if (bFlag)
            {
                dlgManager.CloseActiveWindow();
            }


            // Expects an active menu; in the application-change handler UpdateActiveMenu has just
            // set one, otherwise AppMenuController would be null.
            AppMenuController.OnAppActivation();
            _thisForm.Update();// Required to unpaint the display control after mode switch
            if (!_thisForm.Focused)
            {
                _thisForm.Focus();
            }
        }

        /// <summary>
        /// One-shot handler that only unsubscribes itself, leaving no subscription behind after the
        /// window closes.
        /// </summary>
        private void DialogMngrDialogsDeActivateEvent(object sender, TwoParamEventArgs<ControlType, DialogType> e)
        {
            GuiManagerFactory.Instance.GetDialogManager().DialogsDeActivateEvent -= DialogMngrDialogsDeActivateEvent;
        }

        /// <summary>
        /// Values not listed, including TransmissionReflection, fall through to MenuCAAdvance.
        /// </summary>
        public ApplicationMenus GetGuiAppType(ApplicationEnum appType)
        {
            ApplicationMenus appToSwitch;
            switch (appType)
            {
                case ApplicationEnum.TRClassic:
                    appToSwitch = ApplicationMenus.MenuCAClassic;
                    break;

                case ApplicationEnum.Vna:
                    appToSwitch = ApplicationMenus.MenuVna;
                    break;

                case ApplicationEnum.PowerMeter:
                    appToSwitch = ApplicationMenus.MenuPm;
                    break;

                case ApplicationEnum.HiAccuracyPM:
                    appToSwitch = ApplicationMenus.MenuHiPm;
                    break;

                case ApplicationEnum.VVM:
                    appToSwitch = ApplicationMenus.MenuVVM;
                    break;
                
                case ApplicationEnum.VIP:
                    appToSwitch = ApplicationMenus.MenuVIP;
                    break;

                default:
                    appToSwitch = ApplicationMenus.MenuCAAdvance;
                    break;
            }
            return appToSwitch;
        }

        /// <summary>
        /// Deactivates the current menu, moves status controls between panels, and activates the
        /// menu for guiAppType. VNA mode shows its status control in WestPanel and a channel status
        /// strip at the top; other modes show status in CenterWestPanel and put the menu shortcut
        /// control in WestPanel.
        /// </summary>
        public void UpdateActiveMenu(ApplicationMenus guiAppType)
        {
            // The indexer creates the menu on first use, so after this line the entry for
            // guiAppType exists or the indexer has thrown.
            IApplicationMenu menu = this[ApplicationNameString[(int)guiAppType]];

            if (menu != null)
            {
                // Nothing to tear down on the very first activation.
                if (_activeAppsMenu != null)
                {
                    // Main_Gui.AppMode still holds the outgoing mode here; it is replaced further
                    // down.
                    _thisForm.DisableDisplayControl(Main_Gui.AppMode);
                    _activeAppsMenu.MenuController.UnBindButtons();
                    _activeAppsMenu.MenuController.OnAppDeactivation();

                    // The status control is notified of deactivation before it is pulled from
                    // CenterWestPanel; in VNA mode it is not there, and the WestPanel clear below
                    // removes it.
                    Control control = _activeAppsMenu.StatusInfo;
                    if (control != null)
                    {
                        if (control is StatusInfoBar)
                        {
                            ((StatusInfoBar)control).OnDeactivation();
                        }
                        else if (control is StatusInfoControl)
                        {
                            ((StatusInfoControl)control).OnDeactivation();
                        }

                        if (_thisForm.CenterWestPanel.Controls.Contains(control))
                        {
                            _thisForm.CenterWestPanel.Controls.Remove(control);
                        }
                    }

                    // Checks the outgoing mode, because only VNA mode added the channel status
                    // strip to the top panel.
                    if (Main_Gui.AppMode == ApplicationMenus.MenuVna)
                    {
                        if (_activeAppsMenu.ChannelStatusInfo != null)
                        {
                            ((VnaChannelStatusInfo)_activeAppsMenu.ChannelStatusInfo).OnDeactivation();

                            _thisForm.RemoveControlToAppCtrlPanelTop(_activeAppsMenu.ChannelStatusInfo);
                            _thisForm.ActivateAppCtrlPanelTop(false);
                        }
                    }

                    // Need to deactivate application menu wkile controls are removed from panel
                    // Otherwise synchronization problem will occur when modifying SysMenu with
                    // CollapsibleMenuChanged call back function
                    _activeAppsMenu.ActivateMenus = false;

                    // Removes whatever the old mode put in WestPanel, the VNA status control or
                    // the menu shortcut control, so the branches below can add afresh without
                    // duplicates.
                    _thisForm.WestPanel.Controls.Clear();
                }
                // From here on Main_Gui.AppMode names the incoming mode, which
                // EnableDisplayControl and UpdateMenuKeyName read.
                Main_Gui.AppMode = guiAppType;

                _thisForm.EnableDisplayControl(Main_Gui.AppMode);

                // The incoming menu's status control, whatever the mode; the name is used for
                // every mode.
                Control vnaControl = _applicationMenus[ApplicationNameString[(int)guiAppType]].StatusInfo;
                if (guiAppType == ApplicationMenus.MenuVna)
                {
                    if (_applicationMenus[ApplicationNameString[(int)guiAppType]].ChannelStatusInfo != null)
                    {
                        _thisForm.AddControlToAppCtrlPanelTop(_applicationMenus[ApplicationNameString[(int)guiAppType]].ChannelStatusInfo);
                        _thisForm.ActivateAppCtrlPanelTop(true);
                    }
                    // VNA mode hides the center-west panel and uses WestPanel for status instead.
                    _thisForm.CenterWestPanel.Visible = false;

                    if (vnaControl != null)
                    {
                        if (!_thisForm.WestPanel.Controls.Contains(vnaControl))
                        {
                            _thisForm.WestPanel.Controls.Add(vnaControl);
                        }
                    }

                }
                else
                {
                    // For non-VNA modes the status control goes into CenterWestPanel, which is
                    // made visible again after VNA mode hid it.
                    if (vnaControl != null)
                    {
                        if (!_thisForm.CenterWestPanel.Controls.Contains(vnaControl))
                        {
                            _thisForm.CenterWestPanel.Controls.Add(vnaControl);
                        }
                    }

                    _thisForm.CenterWestPanel.Visible = true;

                    // WestPanel was cleared above, so the shortcut control is added once per
                    // switch.
                    MenuShortcutControl menuControlShortCut = GuiManagerFactory.Instance.GetMenuShortcut();
                    _thisForm.WestPanel.Controls.Add(menuControlShortCut);
                }
                _thisForm.Focus();
                // Menus are activated only after the panels hold their controls, matching the
                // deactivation order above.
                _applicationMenus[ApplicationNameString[(int)guiAppType]].ActivateMenus = true;

                _thisForm.UpdateSystemToolBar();
                _thisForm.UpdateShortcutPanel();
                _thisForm.MenuKeysName(_applicationMenus[ApplicationNameString[(int)guiAppType]].MenuKeysName);
                // After this assignment AppMenuController and every forwarding member act on the
                // incoming menu.
                _activeAppsMenu = _applicationMenus[ApplicationNameString[(int)guiAppType]];
                _activeAppsMenu.MenuController.UpdateActiveMenuCollection();
                UpdateCurrentApplicationMenus();
                // _activeApps is set only after the menu is installed; the ActiveApplications
                // setter compares against this value.
                _activeApps = guiAppType;
                // Bound after the shared menus are updated, through a wrapper that carries
                // LogMemoryUsage.
                BindButtons();

                // Activation notices go to the status controls only after they sit in their panels
                // and the menus are bound.
                if (vnaControl != null)
                {
                    if (vnaControl is StatusInfoBar)
                    {
                        ((StatusInfoBar)vnaControl).OnActivation();
                    }
                    else if (vnaControl is StatusInfoControl)
                    {
                        ((StatusInfoControl)vnaControl).OnActivation();
                    }
                }
                if (_activeAppsMenu.ChannelStatusInfo != null)
                {
                    Control channelControl = _activeAppsMenu.ChannelStatusInfo;

                    if (channelControl is VnaChannelStatusInfo)
                    {
                        ((VnaChannelStatusInfo)channelControl).OnActivation();
                    }
                }

                // Applies the system view's current color scheme to the newly active menu.
                UpdateColorScheme(SystemControlView.ColorScheme);

                // Every mode starts on HARDKEY_1; the key is selected on the MenuKeys control and
                // then handed to the controller as a key request.
                MenuKeysCode menuKeySelected = (guiAppType == ApplicationMenus.MenuCAAdvance || guiAppType == ApplicationMenus.MenuVna || guiAppType == ApplicationMenus.MenuVVM || guiAppType == ApplicationMenus.MenuVIP) ? MenuKeysCode.HARDKEY_1 : MenuKeysCode.HARDKEY_1;
                _thisForm.MenuKeys.SelectedItem = (int)menuKeySelected;
                _activeAppsMenu.MenuController.HandleMenuKeysRequest(this, new MenuKeysEventArgs(menuKeySelected));
            }
        }

        /// <summary>
        /// Kept as a separate method so the LogMemoryUsage attribute wraps only the controller's
        /// button binding.
        /// </summary>
        [LogMemoryUsage]
        private void BindButtons()
        {
            _activeAppsMenu.MenuController.BindButtons();
        }

        /// <summary>
        /// Passes the disable type to the form, which locks the matching touch-screen panels.
        /// </summary>
        public void EnabledFrontPanelControl(UserInputDisableType disableType)
        {
            _thisForm.LockTouchScreenPanelsByDisableType(disableType);
        }

        /// <summary>
        /// True gives the form a control box and a fixed single border; false removes both.
        /// </summary>
        public void ShowControlBox(bool minimized)
        {
            if (minimized)
            {
                _thisForm.ControlBox = true;
                _thisForm.FormBorderStyle = FormBorderStyle.FixedSingle;
            }
            else
            {
                _thisForm.ControlBox = false;
                _thisForm.FormBorderStyle = FormBorderStyle.None;
            }
        }

        /// <summary>
        /// Getting returns the last installed mode; setting asks the channel to change application
        /// type instead of swapping menus directly.
        /// </summary>
        public ApplicationMenus ActiveApplications
        {
            get { return _activeApps; }
            set
            {
                // Setting the mode that is already installed does nothing; ChannelView must be
                // assigned for any other value.
                if (_activeApps != value)
                {
                    switch (value)
                    {
                        case ApplicationMenus.MenuCAClassic:
                            ChannelView.ApplicationCollection.ActiveApplicationType = ApplicationEnum.TRClassic;
                            break;

                        case ApplicationMenus.MenuVna:
                            ChannelView.ApplicationCollection.ActiveApplicationType = ApplicationEnum.Vna;
                            break;

                        case ApplicationMenus.MenuPm:
                            ChannelView.ApplicationCollection.ActiveApplicationType = ApplicationEnum.PowerMeter;
                            break;

                        case ApplicationMenus.MenuHiPm:
                            ChannelView.ApplicationCollection.ActiveApplicationType = ApplicationEnum.HiAccuracyPM;
                            break;

                        case ApplicationMenus.MenuVVM:
                            ChannelView.ApplicationCollection.ActiveApplicationType = ApplicationEnum.VVM;
                            break;

                        case ApplicationMenus.MenuVIP:
                            ChannelView.ApplicationCollection.ActiveApplicationType = ApplicationEnum.VIP;
                            break;

                        // Inverse of GetGuiAppType. Every other value maps to
                        // TransmissionReflection.
                        default:
                            ChannelView.ApplicationCollection.ActiveApplicationType = ApplicationEnum.TransmissionReflection;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Reads the instrument name from SystemConfigurable.
        /// </summary>
        public InstrumentEnum GetInstrumentEnum()
        {
            return SystemConfigurable.InstrumentName;
        }

        /// <summary>
        /// False while no menu is active.
        /// </summary>
        public bool IsAutoSaveSet()
        {
            return (_activeAppsMenu != null) && _activeAppsMenu.AutoSaveSettings.IsAutoSave;
        }

        /// <summary>
        /// Returns whether an active menu received the request, not whether anything was saved.
        /// </summary>
        public bool HandleAutoSave()
        {
            bool retVal = false;
            if (_activeAppsMenu != null)
            {
                _activeAppsMenu.HandleAutoSave();
                retVal = true;
            }
            return retVal;
        }

        /// <summary>
        /// True means the active menu received the snapshot request; false means none is active.
        /// </summary>
        public bool HandleApplicationSnapshot(IScreenCapture setup)
        {
            bool retVal = false;
            if (_activeAppsMenu != null)
            {
                _activeAppsMenu.AppHandleQuickSnapshot(setup);
                retVal = true;
            }
            return retVal;
        }

        public bool IsSuperTestAllowed()
        {
            return (_activeAppsMenu != null) && _activeAppsMenu.IsSuperTestAllowed;
        }

        /// <summary>
        /// Null while no menu is active; the Update and HandleKeyPress members check for that.
        /// </summary>
        private BaseMenuController AppMenuController
        {
            get
            {
                if (_activeAppsMenu == null)
                {
                    return null;
                }

                return _activeAppsMenu.MenuController;
            }
        }

        public IAutoSaveSettings AutoSaveSettings
        {
            get
            {
                if (_activeAppsMenu == null)
                {
                    return null;
                }

                return _activeAppsMenu.AutoSaveSettings;
            }
        }

        /// <summary>
        /// Fetched from the service factory on every access.
        /// </summary>
        private ISystemControl SystemControlView
        {
            get { return ServiceFactory.GetInstance().GetView(); }
        }

        /// <summary>
        /// Counts keys, not distinct menus: after the VNA menu is built, Count is 3 for a single
        /// menu object.
        /// </summary>
        public int Count
        {
            get { return _applicationMenus.Count; }
        }

        public IEnumerator<IApplicationMenu> GetEnumerator()
        {
            return null;
        }

        /// <summary>
        /// Lazily creates menus. The key must be a string naming an ApplicationMenus value,
        /// case-insensitively, or Enum.Parse throws; a name with no creation case leaves the
        /// dictionary unchanged and the final lookup throws KeyNotFoundException.
        /// </summary>
        public IApplicationMenu this[object key]
        {
            get
            {
                ApplicationMenus menu = (ApplicationMenus)Enum.Parse(typeof(ApplicationMenus), (string)key, true);
                // Example: a first lookup for the MenuHiPm name builds the power meter menu under
                // both MenuPm and MenuHiPm, so a later MenuPm lookup creates nothing.
                if (!_applicationMenus.ContainsKey((string)key))
                {
                    CreateActiveMenus(menu);
                }
                return _applicationMenus[(string)key];
            }
            // Replaces only the given key; other keys sharing the same menu keep the old instance.
            set
            {
                _applicationMenus[(string)key] = value;
            }
        }

        /// <summary>
        /// Builds one menu and one graph window shared by CA Advance, CA Classic and Vna.
        /// </summary>
        private void CreateVnaMenu()
        {
            VnaApplicationMenu vnaMenu = new VnaApplicationMenu(_thisForm.MenuKeys);
            // Add throws if any of these keys exists; the indexer only calls this when its key is
            // absent, and all three keys are always added together.
            _applicationMenus.Add(ApplicationNameString[(int)ApplicationMenus.MenuCAAdvance], vnaMenu);
            _applicationMenus.Add(ApplicationNameString[(int)ApplicationMenus.MenuCAClassic], vnaMenu);
            _applicationMenus.Add(ApplicationNameString[(int)ApplicationMenus.MenuVna], vnaMenu);

            // The controller is hosted in the east panel right away, even before its mode is
            // activated.
            _thisForm.EastPanel.Controls.Add(vnaMenu.MenuController);

            // Each controller gets the form's entry box, primary menu keys, sync context, dialog
            // manager and this manager as back-reference.
            vnaMenu.MenuController.ParameterEntryBox = _thisForm.ParameterEntryWindow;
            vnaMenu.MenuController.PrimaryMenu = _thisForm.MenuKeys;
            vnaMenu.MenuController.SyncContext = _thisForm.SyncContext;
            vnaMenu.MenuController.DialogHandler = GuiManagerFactory.Instance.GetDialogManager();
            vnaMenu.MenuController.AppManager = this;
            
            // Initialize MainWindow(DisplayControl)

            MainWindow disp = DisplayControlFactory.GetGraphWindow();
            // The same display control is registered for all three VNA-family modes.
            _thisForm.AddDisplayControl(ApplicationMenus.MenuCAAdvance, disp);
            _thisForm.AddDisplayControl(ApplicationMenus.MenuCAClassic, disp);
            _thisForm.AddDisplayControl(ApplicationMenus.MenuVna, disp);
        }

        /// <summary>
        /// Builds the VVM menu and registers the VVM display control from the GUI manager factory.
        /// </summary>
        private void CreateVVMMenu()
        {
            VVMApplicationMenu vvmMenu = new VVMApplicationMenu(_thisForm.MenuKeys);
            _applicationMenus.Add(ApplicationNameString[(int)ApplicationMenus.MenuVVM], vvmMenu);

            _thisForm.EastPanel.Controls.Add(vvmMenu.MenuController);

            vvmMenu.MenuController.ParameterEntryBox = _thisForm.ParameterEntryWindow; 
            vvmMenu.MenuController.PrimaryMenu = _thisForm.MenuKeys;
            vvmMenu.MenuController.SyncContext = _thisForm.SyncContext;
            vvmMenu.MenuController.DialogHandler = GuiManagerFactory.Instance.GetDialogManager();
            vvmMenu.MenuController.AppManager = this;

            // VVM uses its own display control instead of the shared graph window.
            VVMDisplayControl disp = GuiManagerFactory.Instance.GetVVMDisplayControl();
            _thisForm.AddDisplayControl(ApplicationMenus.MenuVVM, disp);
        }

        /// <summary>
        /// Builds the VIP menu and its display control in the same way as the VVM menu.
        /// </summary>
        private void CreateVIPMenu()
        {            
            VIPApplicationMenu vipMenu = new VIPApplicationMenu(_thisForm.MenuKeys);
            _applicationMenus.Add(ApplicationNameString[(int)ApplicationMenus.MenuVIP], vipMenu);

            _thisForm.EastPanel.Controls.Add(vipMenu.MenuController);

            vipMenu.MenuController.ParameterEntryBox = _thisForm.ParameterEntryWindow;
            vipMenu.MenuController.PrimaryMenu = _thisForm.MenuKeys;
            vipMenu.MenuController.SyncContext = _thisForm.SyncContext;
            vipMenu.MenuController.DialogHandler = GuiManagerFactory.Instance.GetDialogManager();
            vipMenu.MenuController.AppManager = this;

            VIPDisplayControl disp = GuiManagerFactory.Instance.GetVIPDisplayControl();
            _thisForm.AddDisplayControl(ApplicationMenus.MenuVIP, disp);
        }

        /// <summary>
        /// Builds one power meter menu and graph window shared by MenuPm and MenuHiPm.
        /// </summary>
        private void CreatePowerMeterMenu()
        {
            PowerMeterApplicationMenu pmMenu = new PowerMeterApplicationMenu(_thisForm.MenuKeys);
            _applicationMenus.Add(ApplicationNameString[(int)ApplicationMenus.MenuPm], pmMenu);
            // Both power meter modes map to the same instance, so state is shared between them.
            _applicationMenus.Add(ApplicationNameString[(int)ApplicationMenus.MenuHiPm], pmMenu);

            _thisForm.EastPanel.Controls.Add(pmMenu.MenuController);

            pmMenu.MenuController.ParameterEntryBox = _thisForm.ParameterEntryWindow;
            pmMenu.MenuController.PrimaryMenu = _thisForm.MenuKeys;
            pmMenu.MenuController.SyncContext = _thisForm.SyncContext;
            pmMenu.MenuController.DialogHandler = GuiManagerFactory.Instance.GetDialogManager();
            pmMenu.MenuController.AppManager = this;

            // Initialize MainWindow(DisplayControl)
            MainWindow disp = DisplayControlFactory.GetGraphWindow();
            // A new graph window is obtained here, separate from the one the VNA menu registers.
            _thisForm.AddDisplayControl(ApplicationMenus.MenuHiPm, disp);
            _thisForm.AddDisplayControl(ApplicationMenus.MenuPm, disp);
        }

        /// <summary>
        /// Unlisted values create nothing, which makes the indexer's lookup throw.
        /// </summary>
        private void CreateActiveMenus(ApplicationMenus key)
        {
            switch (key)
            {
                case ApplicationMenus.MenuCAClassic:
                case ApplicationMenus.MenuCAAdvance:
                case ApplicationMenus.MenuVna:
                    CreateVnaMenu();
                    break;

                case ApplicationMenus.MenuPm:
                case ApplicationMenus.MenuHiPm:
                    CreatePowerMeterMenu();
                    break;

                case ApplicationMenus.MenuVVM:
                    CreateVVMMenu();
                    break;

                case ApplicationMenus.MenuVIP:
                    CreateVIPMenu();
                    break;
            }
        }

        /// <summary>
        /// Exposes the live dictionary, so callers can see and change the shared entries.
        /// </summary>
        public IDictionary<string, IApplicationMenu> MenuCollection
        {
            get { return _applicationMenus; }
        }

        public IApplicationMenu ActiveAppMenu
        {
            get { return _activeAppsMenu; }
        }

        /// <summary>
        /// Ignored until a menu is active.
        /// </summary>
        public void UpdateColorScheme(ColorScheme colorScheme)
        {
            if (_activeAppsMenu != null)
            {
                _activeAppsMenu.UpdateColorScheme(colorScheme);
            }
        }

        /// <summary>
        /// Asks the active controller to refresh the shared menus; UpdateActiveMenu calls it after
        /// switching.
        /// </summary>
        public void UpdateCurrentApplicationMenus()
        {
            if (AppMenuController != null)
            {
                AppMenuController.UpdateSharedMenus();
            }
        }

        public void HandleKeyPress(object sender, MenuKeysEventArgs e)
        {
            if (AppMenuController != null)
            {
                AppMenuController.HandleMenuKeysRequest(sender, e);
            }
        }

        public void UpdateCurrentView()
        {
            if (AppMenuController != null)
            {
                AppMenuController.UpdateView();
            }
        }

        /// <summary>
        /// Looks up the menu for Main_Gui.AppMode through the indexer, which creates the menu if it
        /// is missing.
        /// </summary>
        public void UpdateMenuKeyName()
        {
            IApplicationMenu menu = this[ApplicationNameString[(int)Main_Gui.AppMode]];
            UpdateMenuKeyName(menu);
        }

        /// <summary>
        /// Pushes the menu's key names to the form; a null menu is ignored.
        /// </summary>
        private void UpdateMenuKeyName(IApplicationMenu menu)
        {
            if (menu != null)
            {
                _thisForm.MenuKeysName(menu.MenuKeysName);
            }
        }

        /// <summary>
        /// Null when no menu is active or when the active menu supplies no debug control.
        /// </summary>
        public DialogBaseControl GetApplicationDebugControl()
        {
            DialogBaseControl dlg = null;
            if (_activeAppsMenu != null)
            {
                dlg = _activeAppsMenu.GetApplicationDebugControl();
            }

            return dlg;
        }

        public DialogBaseControl GetApplicationServiceControl()
        {
            DialogBaseControl dlg = null;

            if (_activeAppsMenu != null)
            {
                dlg = _activeAppsMenu.GetApplicationServiceControl();
            }

            return dlg;
        }

        /// <summary>
        /// Null while no menu is active.
        /// </summary>
        public List<SaveRecallInfo> SaveRecallInfoList
        {
            get 
            {
                if (_activeAppsMenu == null)
                {
                    return null;
                }
                return _activeAppsMenu.SaveRecallInfoList; 
            }
        }

        /// <summary>
        /// Null while no menu is active.
        /// </summary>
        public string SuggestedAppFilename
        {
            get 
            {
                if (_activeAppsMenu == null)
                {
                    return null;
                }
                return _activeAppsMenu.SuggestedFilename; 
            }
        }

        public void HandleApplicationRecall(FileType fileType)
        {
            if (_activeAppsMenu != null)
            {
                _activeAppsMenu.AppHandleRecall(fileType);
            }
        }
        
        public void HandleApplicationSave(FileType fileType)
        {
            if (_activeAppsMenu != null)
            {
                _activeAppsMenu.AppHandleSave(fileType);
            }
        }

        /// <summary>
        /// False when no menu is active; otherwise the active menu's answer.
        /// </summary>
        public bool HandleOnDialogActivate(DialogType type)
        {
            if (_activeAppsMenu != null)
            {
                return _activeAppsMenu.AppHandleOnDialogActivate(type);
            }

            return false;
        }

        public bool HandleOnDialogDeactivate(DialogType type)
        {
            if (_activeAppsMenu != null)
            {
                return _activeAppsMenu.AppHandleOnDialogDeactivate(type);
            }
           
            return false;
        }

        /// <summary>
        /// Returns null for an unknown key rather than throwing.
        /// </summary>
        public CollapsiblePanel GetSharedCollapsiblePanel(string key)
        {
            CollapsiblePanel collapsiblePanel = null;
            if (_sharedMenus.ContainsKey(key))
            {
                collapsiblePanel = _sharedMenus[key];
            }
            return collapsiblePanel;
        }

        /// <summary>
        /// Returns null for an unknown key rather than throwing.
        /// </summary>
        public CollapsibleMenu GetSharedCollapsibleMenu(SystemCollapsibleMenuEnum key)
        {
            CollapsibleMenu collapsibleMenu = null;
            if (_sharedCollapsibleMenu.ContainsKey(key))
            {
                collapsibleMenu = _sharedCollapsibleMenu[key];
            }
            return collapsibleMenu;
        }

        /// <summary>
        /// Selects the top-level menu key on the form first, then asks the controller to open the
        /// named panel, menu and button; ignored while no menu is active.
        /// </summary>
        public void HandleMenuShortcut(int menuKey, string collapsablePanel, string collapsableMenu, int menuButtonValue)
        {
            if (_activeAppsMenu != null)
            {
                _thisForm.MenuKeys.SelectedItem = menuKey;

                _activeAppsMenu.MenuController.HandleMenuShortcutActivation(collapsablePanel, collapsableMenu, menuButtonValue);
            }
        }

        /// <summary>
        /// Removes both event subscriptions; this runs only during garbage collection, on the
        /// finalizer thread.
        /// </summary>
        ~ApplicationManager()
        {
            if (_channelView != null)
            {
                _channelView.ApplicationCollection.ActiveApplicationChangedEvent -= ApplicationCollectionActiveApplicationChangedEvent;
            }

            if (_thisForm != null)
            {
                _thisForm.MenuModeChangedEvent -= MyFormMenuModeChangedEvent;
            }
        }

        /// <summary>
        /// Forwards to the form's hibernate message.
        /// </summary>
        public void SendHibernateMessage()
        {
            _thisForm.SendHibernateMessage();
        }
    }
}
