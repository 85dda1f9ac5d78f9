/*
 * Builds the VIP setup panel with six buttons: probe model, tip type, test profile, the
 * auto-analyze and auto-filename toggles, and auto-filename settings, each with a localized
 * caption. A released button press either opens a reusable list dialog that writes its choice into
 * ViewSetup, or switches to the probe model panel or the auto-save settings dialog. The two
 * toggles are bound to ViewSetup when the menu activates and released when it deactivates. The
 * probe model binding follows BindingButtons and UnbindingButtons instead. Each probe model change
 * rebuilds the button caption and the tip type choices from ViewSetup, so ViewSetup must be set
 * before these bindings run.
 */
namespace ZENDARO.Gui.VIP.Menus
{
    #region NameSpaces

    using System;
    using System.Collections.Generic;
    using ZENDARO.Gui.Common;
    using ZENDARO.Gui.Common.Menus;
    using ZENDARO.Gui.Common.Menus.MenuItems;
    using ZENDARO.Gui.Component.Menus;
    using ZENDARO.Gui.Components.Menus;
    using ZENDARO.Gui.VIP.Menus;
    using ZENDARO.Gui.VnaGui.Components;
    using ZENDARO.CommonGui.SharedComponents;
    using ZENDARO.Core.View;
    using ZENDARO.Common.Events;
    using ZENDARO.VIP.App;

    #endregion

    /// <summary>
    /// Collapsible setup menu whose buttons either open selection dialogs or are bound to ViewSetup
    /// through binding handlers.
    /// </summary>
    public class SetupMenu : CollapsibleMenu
    {
        #region Fields

        /// <summary>
        /// Created on the first tip type press and reused for every later press; only its titles,
        /// setter and selection are refreshed each time.
        /// </summary>
        private ListSelectionWindow<VIPEnum.TipType> _tipTypeSelectionWindow;
        private ListSelectionWindow<VIPEnum.TestProfile> _testProfileSelectionWindow;
        /// <summary>
        /// Maps the probe model selection button to ViewSetup.ProbeModel; it lives from
        /// BindingButtons to UnbindingButtons, unlike the two toggle handlers.
        /// </summary>
        private MultipleNSelectionBindingHandler<int, VIPEnum.ProbeModel> _probeModelBindingHandler;
        /// <summary>
        /// The toggle handlers live only while the menu is active: they are rebuilt on each
        /// activation and disposed on deactivation.
        /// </summary>
        private GuiToViewBindingHandler<CoreGuiEnum.OnOffStatus> _autoAnalyzeBindingHandler;
        private GuiToViewBindingHandler<CoreGuiEnum.OnOffStatus> _autoFilenameBindingHandler;
        /// <summary>
        /// Must be assigned from outside before BindingButtons runs, because BindingProbeModel
        /// reads its Button without a null check.
        /// </summary>
        public SelectionMenuWithNotification ProbeModelSelectionButton { get; internal set; }
        #endregion

        #region Properties
        /// <summary>
        /// Keyed by the display text shown in the tip type dialog and giving back the enum value to
        /// store; the same instance is handed to the dialog, and UpdateTipTypeList clears and
        /// refills it in place.
        /// </summary>
        public Dictionary<string, VIPEnum.TipType> TipTypeViewToString { get; private set; }
        public Dictionary<string, VIPEnum.TestProfile> TestProfileViewToString { get; private set; }

        public MenuButton ProbeModelButton { get; private set; }
        public MenuButton TipTypeButton { get; private set; }
        public MenuButton TestProfileButton { get; private set; }
        public ToggleButton AutoAnalyze { get; private set; }
        public ToggleButton AutoFilename { get; private set; }
        public MenuButton AutoFilenameSettingsButton { get; private set; }

        /// <summary>
        /// Data source for every binding and dialog setter here; the dialog code reads it without a
        /// null check, and only UpdateProbeModel returns early when it is null.
        /// </summary>
        public ZENDARO.VIP.View.ISetup ViewSetup { get; set; }
        #endregion

        protected override void InitializeMenus()
        {
            // KeyName is assigned before base.InitializeMenus runs, so anything the base does with
            // it sees this value.
            KeyName = "VIPSetupMenu";

            base.InitializeMenus();

            // ProbeModel is an NSubmenu button: pressing it switches panels rather than opening a
            // dialog, as handled in menuButton_StateChangedEvent.
            ProbeModelButton = new MenuButton(Enumerations.ButtonType.NSubmenu)
            {
                ImageResx = Enumerations.NSubmenuButtonImageResx,
                MenuKeyName = "ProbeModel"
            };
            AddControl(ProbeModelButton);

            TipTypeButton = new MenuButton(Enumerations.ButtonType.Dialog)
            {
                ImageResx = Enumerations.DialogButtonImageResx,
                MenuKeyName = "TipType"
            };
            AddControl(TipTypeButton);

            TestProfileButton = new MenuButton(Enumerations.ButtonType.Dialog)
            {
                ImageResx = Enumerations.DialogButtonImageResx,
                MenuKeyName = "TipType"
            };
            AddControl(TestProfileButton);

            AutoAnalyze = new ToggleButton()
            {
                ImageResx = Enumerations.ToggleButtonImageResx,
                MenuKeyName = "AutoAnalyze"
            };
            AddControl(AutoAnalyze);

            AutoFilename = new ToggleButton()
            {
                ImageResx = Enumerations.ToggleButtonImageResx,
                MenuKeyName = "AutoFilename"
            };
            AddControl(AutoFilename);

            AutoFilenameSettingsButton = new MenuButton(Enumerations.ButtonType.Dialog)
            {
                ImageResx = Enumerations.DialogButtonImageResx,
                MenuKeyName = "TipType"
            };
            AddControl(AutoFilenameSettingsButton);


            // Starting set of seven tip types; UpdateTipTypeList replaces these entries with
            // ViewSetup.AvailableTipTypes whenever the probe model is refreshed.
            TipTypeViewToString = new Dictionary<string, VIPEnum.TipType>
            {
                {VIPMenuEnum.TipTypeNameString[VIPEnum.TipType.SC_APC_F],           VIPEnum.TipType.SC_APC_F},      // SC Angled Physical Contact Female
                {VIPMenuEnum.TipTypeNameString[VIPEnum.TipType.SC_PC_F],                 VIPEnum.TipType.SC_PC_F},            // SC Physical Contact Female
                {VIPMenuEnum.TipTypeNameString[VIPEnum.TipType.LC_PC_F],                 VIPEnum.TipType.LC_PC_F},            // LC Physical Contact Female
                {VIPMenuEnum.TipTypeNameString[VIPEnum.TipType.FC_PC_F],                 VIPEnum.TipType.FC_PC_F},            // FC Physical Contact Female
                {VIPMenuEnum.TipTypeNameString[VIPEnum.TipType.TwoPtFiveAPC_M],    VIPEnum.TipType.TwoPtFiveAPC_M},// Universal 2.5 mm Angled Physical Contact Male 
                {VIPMenuEnum.TipTypeNameString[VIPEnum.TipType.TwoPtFivePC_M],          VIPEnum.TipType.TwoPtFivePC_M},     // Universal 2.5 mm Physical Contact Male
                {VIPMenuEnum.TipTypeNameString[VIPEnum.TipType.OnePtTwoFivePC_M],     VIPEnum.TipType.OnePtTwoFivePC_M},// Universal 1.25 mm Physical Contact 
            };

            // Five test profiles keyed by their full display text; unlike the tip types, this set
            // is never rebuilt after initialization.
            TestProfileViewToString = new Dictionary<string, VIPEnum.TestProfile>
            {
                {VIPMenuEnum.TestProfileNameString[VIPEnum.TestProfile.SM_PC_GreaterThan45], VIPEnum.TestProfile.SM_PC_GreaterThan45},
                {VIPMenuEnum.TestProfileNameString[VIPEnum.TestProfile.SM_APC], VIPEnum.TestProfile.SM_APC},
                {VIPMenuEnum.TestProfileNameString[VIPEnum.TestProfile.SM_PC_GreaterThan25], VIPEnum.TestProfile.SM_PC_GreaterThan25},
                {VIPMenuEnum.TestProfileNameString[VIPEnum.TestProfile.MM_PC62pt5], VIPEnum.TestProfile.MM_PC62pt5},
                {VIPMenuEnum.TestProfileNameString[VIPEnum.TestProfile.MM_PC50], VIPEnum.TestProfile.MM_PC50},
            };
        }

        /// <summary>
        /// Re-reads every caption from ResourceManager, then calls UpdateProbeModel so the probe
        /// model caption and the tip type list follow; that call does nothing while ViewSetup is
        /// null.
        /// </summary>
        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();

            Header = ResourceManager.Instance.GetString("Setup");
            ProbeModelButton.Header = ResourceManager.Instance.GetString("ProbeModel");
            TipTypeButton.Header = ResourceManager.Instance.GetString("TipType");
            TestProfileButton.Header = ResourceManager.Instance.GetString("TestProfile");
            AutoAnalyze.Header = ResourceManager.Instance.GetString("AutoAnalyze");
            // Name1 is On and Name2 is Off, matching indexes 0 and 1 in the toggle handlers' maps.
            AutoAnalyze.Name1 = ResourceManager.Instance.GetString("On");
            AutoAnalyze.Name2 = ResourceManager.Instance.GetString("Off");
            AutoFilename.Header = ResourceManager.Instance.GetString("AutoFilename");
            AutoFilename.Name1 = ResourceManager.Instance.GetString("On");
            AutoFilename.Name2 = ResourceManager.Instance.GetString("Off");
            AutoFilenameSettingsButton.Header = ResourceManager.Instance.GetString("AutoFilenameSettings");

            UpdateProbeModel();
        }

        /// <summary>
        /// Runs the base handling for every state change, then acts only on Released, so each press
        /// triggers its action once. Each branch returns, so a sender matches at most one action,
        /// and presses of the two toggles fall through with no extra work here.
        /// </summary>
        protected override void menuButton_StateChangedEvent(object sender, TwoParamEventArgs<Enumerations.ButtonType, Enumerations.ButtonState> e)
        {
            base.menuButton_StateChangedEvent(sender, e);

            if (e.Arg2 != Enumerations.ButtonState.Released) return;

            if (sender == TipTypeButton)
            {
                // The window is built once with the shared mapping; later presses skip
                // construction.
                if (_tipTypeSelectionWindow == null)
                    _tipTypeSelectionWindow = new ListSelectionWindow<VIPEnum.TipType> { GuiToViewMapping = TipTypeViewToString };

                _tipTypeSelectionWindow.ListTitle = ResourceManager.Instance.GetString("TipType");
                _tipTypeSelectionWindow.MenuTitle = ResourceManager.Instance.GetString("Type");
                // The setter writes the choice into ViewSetup as it is at selection time, and
                // SelectedItem pre-selects the current value; both are reset on every open, so the
                // dialog follows the current ViewSetup.
                _tipTypeSelectionWindow.SetViewDelegate = type => { ViewSetup.TipType = type; };
                _tipTypeSelectionWindow.SelectedItem = ViewSetup.TipType;
                MenuCtrl.ActivateSelectionListDialog(_tipTypeSelectionWindow);
                return;
            }

            if (sender == TestProfileButton)
            {
                if (_testProfileSelectionWindow == null)
                    _testProfileSelectionWindow = new ListSelectionWindow<VIPEnum.TestProfile> { GuiToViewMapping = TestProfileViewToString };

                _testProfileSelectionWindow.ListTitle = ResourceManager.Instance.GetString("TestProfile");
                _testProfileSelectionWindow.MenuTitle = ResourceManager.Instance.GetString("TestProfile");
                _testProfileSelectionWindow.SetViewDelegate = profile => { ViewSetup.TestProfile = profile; };
                _testProfileSelectionWindow.SelectedItem = ViewSetup.TestProfile;
                MenuCtrl.ActivateSelectionListDialog(_testProfileSelectionWindow);
                return;
            }
            
            if (sender == ProbeModelButton)
            {
                // Switches panels by key; the key is the enum member name, here the text
                // ProbeModelSelection.
                MenuCtrl.ActiveMenuKeyName = VIPMenuEnum.VIPMenuPanels.ProbeModelSelection.ToString();
                return;
            }

            // Assumes MenuCtrl is a VIPMenuController; any other controller type makes the cast
            // throw InvalidCastException.
            if (sender == AutoFilenameSettingsButton)
            {
                ((VIPMenuController) MenuCtrl).ActivateAutoSaveSettingsDialog();
                return;
            }
        }

        /// <summary>
        /// Binds the AutoAnalyze toggle to ViewSetup.AutoAnalyze with a fresh Binding each time;
        /// toggle index 0 maps to On and 1 to Off. The handler is built only when null, which
        /// HandleMenuActivation ensures by calling UnBindHandler first, so each activation gets a
        /// new handler on the current ViewSetup.
        /// </summary>
        private void BindingAutoAnalyze()
        {
            ToggleButton toggleButton = AutoAnalyze;
            toggleButton.BindingData = new System.Windows.Forms.Binding("SelectedValue", ViewSetup, "AutoAnalyze");

            if (_autoAnalyzeBindingHandler == null) //if null do mapping
                _autoAnalyzeBindingHandler = new GuiToViewBindingHandler<CoreGuiEnum.OnOffStatus>(SyncContext
                    , new Dictionary<IButton, Dictionary<int, CoreGuiEnum.OnOffStatus>>
                          {
                              {
                                  toggleButton, new Dictionary<int, CoreGuiEnum.OnOffStatus>
                                                    {
                                                        {0, CoreGuiEnum.OnOffStatus.On},
                                                        {1, CoreGuiEnum.OnOffStatus.Off},
                                    
                                                    }
                              }
                          }, 0);
            _autoAnalyzeBindingHandler.DataBinding = toggleButton.BindingData;
        }

        /// <summary>
        /// Same pattern as BindingAutoAnalyze, bound to the AutoFileName member of ViewSetup.
        /// </summary>
        private void BindingAutoFilename()
        {
            ToggleButton toggleButton = AutoFilename;
            toggleButton.BindingData = new System.Windows.Forms.Binding("SelectedValue", ViewSetup, "AutoFileName");

            if (_autoFilenameBindingHandler == null) //if null do mapping
                _autoFilenameBindingHandler = new GuiToViewBindingHandler<CoreGuiEnum.OnOffStatus>(SyncContext
                    , new Dictionary<IButton, Dictionary<int, CoreGuiEnum.OnOffStatus>>
                          {
                              {
                                  toggleButton, new Dictionary<int, CoreGuiEnum.OnOffStatus>
                                                    {
                                                        {0, CoreGuiEnum.OnOffStatus.On},
                                                        {1, CoreGuiEnum.OnOffStatus.Off},
                                    
                                                    }
                              }
                          }, 0);
            _autoFilenameBindingHandler.DataBinding = toggleButton.BindingData;
        }


        /// <summary>
        /// Builds the probe model handler once per BindingButtons and UnbindingButtons cycle. It
        /// maps each enum value, cast to int, to a selection index: G0306A to index 0 and G0306B to
        /// index 1. A second call while the handler exists does nothing.
        /// </summary>
        private void BindingProbeModel()
        {
            if (_probeModelBindingHandler == null) //if null do mapping
            {
                System.Windows.Forms.Binding kiteBinding = new System.Windows.Forms.Binding("SelectedValue", ViewSetup, "ProbeModel");
                _probeModelBindingHandler = new MultipleNSelectionBindingHandler<int, VIPEnum.ProbeModel>(SyncContext
                                                    , new Dictionary<IButton, Dictionary<int, int>>
                                                          {
                                                              {
                                                                  ProbeModelSelectionButton.Button, new Dictionary<int, int>
                                                                                {
                                                                                    {(int) VIPEnum.ProbeModel.G0306A , 0}, //VIPEnum.ProbeModel.G0306A
                                                                                    {(int) VIPEnum.ProbeModel.G0306B, 1}, //VIPEnum.ProbeModel.G0306B
                                                                                }
                                                              }
                                                          })
                                                    {DataBinding = kiteBinding};

                // Syncs the caption and the tip list with the current model at once; unsubscribing
                // before subscribing keeps exactly one ValueChangedEvent subscription.
                UpdateProbeModel();
                _probeModelBindingHandler.ValueChangedEvent -= ProbeModelBindingHandler_ValueChangedEvent;
                _probeModelBindingHandler.ValueChangedEvent += ProbeModelBindingHandler_ValueChangedEvent;
            }
        }

        /// <summary>
        /// Any probe model change refreshes the caption and rebuilds the tip type list from
        /// ViewSetup.AvailableTipTypes for the new model.
        /// </summary>
        private void ProbeModelBindingHandler_ValueChangedEvent(object sender, TwoParamEventArgs<int, int> e)
        {
            UpdateProbeModel();
        }

        /// <summary>
        /// Example: when ViewSetup.ProbeModel is G0306B, the caption becomes the VIPConstants name
        /// for G0306B and the tip list is rebuilt.
        /// </summary>
        private void UpdateProbeModel()
        {
            // Returning early when no ViewSetup is attached lets UpdateLanguages call this before
            // any binding exists.
            if(ViewSetup == null)
                return;

            ProbeModelButton.StringValue = VIPConstants.ProbeModelName[ViewSetup.ProbeModel];
            UpdateTipTypeList();
        }

        /// <summary>
        /// Clears and refills in place, so any holder of the same dictionary sees the new list.
        /// Dictionary.Add throws if two tip types share display text, and the lookup throws
        /// KeyNotFoundException for a tip type missing from TipTypeNameString. An empty
        /// AvailableTipTypes leaves the list empty.
        /// </summary>
        private void UpdateTipTypeList()
        {
            TipTypeViewToString.Clear();
            List<VIPEnum.TipType> availableTipTypes = ViewSetup.AvailableTipTypes;
            foreach (var tipType in availableTipTypes)
            {
                TipTypeViewToString.Add(VIPMenuEnum.TipTypeNameString[tipType], tipType);
            }
        }

        /// <summary>
        /// Disposes and nulls only the two toggle handlers; the probe model handler is released in
        /// UnbindingButtons. Nulling makes the next binding call build new handlers and makes
        /// repeated calls do nothing.
        /// </summary>
        private void UnBindHandler()
        {
            if (_autoAnalyzeBindingHandler != null)
            {
                _autoAnalyzeBindingHandler.Dispose();
                _autoAnalyzeBindingHandler = null;
            }

            if (_autoFilenameBindingHandler != null)
            {
                _autoFilenameBindingHandler.Dispose();
                _autoFilenameBindingHandler = null;
            }
        }

        /// <summary>
        /// Unbinds before binding, so an activation without a preceding deactivation does not leave
        /// an old handler alive.
        /// </summary>
        internal override void HandleMenuActivation()
        {
            base.HandleMenuActivation();
            UnBindHandler();

            BindingAutoAnalyze();
            BindingAutoFilename();
        }

        internal override void HandleMenuDeActivation()
        {
            base.HandleMenuDeActivation();
            UnBindHandler();
        }

        /// <summary>
        /// Runs the base bindings first, then adds the probe model binding, which keeps an existing
        /// handler if UnbindingButtons has not run in between.
        /// </summary>
        internal override void BindingButtons(WindowsFormsSynchronizationContext syncContext)
        {
            base.BindingButtons(syncContext);
            BindingProbeModel();
        }

        /// <summary>
        /// Unsubscribes before disposing, so value changes raised afterwards no longer reach this
        /// menu. It then nulls the field so BindingProbeModel builds a new handler next time.
        /// </summary>
        internal override void UnbindingButtons()
        {
            base.UnbindingButtons();

            if (_probeModelBindingHandler != null)
            {
                _probeModelBindingHandler.ValueChangedEvent -= ProbeModelBindingHandler_ValueChangedEvent;
                _probeModelBindingHandler.Dispose();
                _probeModelBindingHandler = null;
            }
        }
    }
}
