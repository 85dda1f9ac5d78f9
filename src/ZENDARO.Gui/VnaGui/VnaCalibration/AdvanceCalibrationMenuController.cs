/*
 * Controls the menus of the advanced calibration window. CreateMenus builds five full-size panels,
 * each keyed by name and starting hidden: calibration steps with setup, the settings action list,
 * line type selection, method selection, and the kit editor action list. ActiveMenuKeyName holds
 * the key of the current panel, and GetMenuName turns a CalibrationMenuEnum into such a key.
 * HandleMenuKeysRequest turns Escape and Enter into action button clicks chosen by the active
 * panel. BindButtons links the line type and method selections to RFCalView on the owning window,
 * with one binding handler each.
 */
using ZENDARO.Common;
using ZENDARO.Common.Events;
using ZENDARO.Core.View;
using ZENDARO.Gui.Common.Menus;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.Gui.Component.Menus;
using ZENDARO.Gui.Components.Menus;
using ZENDARO.Gui.VnaGui.Components.AdvanceCalibration;
using ZENDARO.VnaGui.VnaGui;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Binding = System.Windows.Forms.Binding;

namespace ZENDARO.Gui.VnaGui.VnaCalibration
{
    /// <summary>
    /// AdvanceCalibration menu controller.
    /// </summary>
    public class AdvanceCalibrationMenuController : BaseMenuController
    {
        #region Enumerations

        /// <summary>
        /// GetMenuName turns each value into the key of a panel.
        /// </summary>
        public enum CalibrationMenuEnum
        {
            CalMain,
            CalSettings, 
            CalLine,
            CalList,
            CalKitEditor,
            CalMethod,
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="appCtrl"></param>
        public AdvanceCalibrationMenuController(AdvanceCalibrationWindow appCtrl)
        {
            // The controller starts on the main calibration panel.
            ActiveMenuKeyName = "VnaCalibration";
            AppCtrl = appCtrl;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The owning window. Key handling calls back into it, and the bindings read RFCalView from
        /// it.
        /// </summary>
        AdvanceCalibrationWindow AppCtrl { get; set; }

        public string CalListKeyName { get; set; }
        public AdvanceCalibrationWindowMenu CalStepMenu { get; private set; }
        public AdvanceCalibrationSettingMenu CalSetupMenu { get; private set; }
        public ActionListMenu CalSettingMenu { get; private set; }
        public SelectionMenuWithNotification CalLineMenu { get; private set; }
        public SelectionMenuWithNotification CalMethodMenu { get; private set; }
        public ActionListMenu CalKitEditorMenu { get; private set; }

        /// <summary>
        /// Write-only. The setup menu is visible only on step 0, unless IsThruUpdate is true, which
        /// hides it for every step. For example, 0 shows it and 2 hides it.
        /// </summary>
        public int CurrentCalStep
        {
            set
            {
                if (IsThruUpdate)
                {
                    CalSetupMenu.Visible = false;
                    return;
                }
                CalSetupMenu.Visible = value == 0;
            }
        }        
        /// <summary>
        /// Read only when CurrentCalStep is set. Changing this flag alone leaves the setup menu's
        /// visibility unchanged.
        /// </summary>
        public bool IsThruUpdate { get; set; }
        #endregion

        #region Public Methods

        /// <summary>
        /// Activate Menu/Button by menu enum.
        /// </summary>
        /// <param name="menu"></param>
        internal void ActivateMenu(CalibrationMenuEnum menu)
        {
            // For CalList the key comes from CalListKeyName, so the active key is null if that
            // property was never set.
            ActiveMenuKeyName = GetMenuName(menu);
        }

        /// <summary>
        /// Every enum member has a case. A cast integer outside the enum falls through and returns
        /// null.
        /// </summary>
        internal string GetMenuName(CalibrationMenuEnum menu)
        {
            string name = null;

            switch(menu)
            {
                case CalibrationMenuEnum.CalMain:
                    name = "VnaCalibration";
                    break;

                case CalibrationMenuEnum.CalSettings:
                    name = "VnaCalibration_Settings";
                    break;

                case CalibrationMenuEnum.CalLine:
                    name = "VnaCalibration_CalLine";
                    break;

                case CalibrationMenuEnum.CalList:
                    // No panel is created here under a fixed CalList name, so its key is taken
                    // from CalListKeyName.
                    name = CalListKeyName;
                    break;

                case CalibrationMenuEnum.CalKitEditor:
                    name = "VnaCalibration_CalKitEditor";
                    break;
                case CalibrationMenuEnum.CalMethod:
                    name = "VnaCalibration_CalMethod";
                    break;
            }
            return name;
        }

        /// <summary>
        /// Pushes the step's button names, method and reflection device value into the step menu.
        /// It then refreshes the step menu's button visibility so those values take effect.
        /// </summary>
        internal void UpdateCalButtons(string action, string back, string optional, int reflValue, VnaApp.VnaEnum.CalMethod calMethod)
        {
            CalStepMenu.ActionButtonName = action;
            CalStepMenu.CalMethod = calMethod;
            CalStepMenu.ReflectionDeviceValue = reflValue;
            if(optional != null )
                CalStepMenu.BackButtonName = null;
            CalStepMenu.OptionalButtonName = optional;
            CalStepMenu.BackButtonName = back;
            CalStepMenu.UpdateMenuButtonVisibility();
        }

        #region AddMenu/RemoveMenu

        /// <summary>
        /// Does nothing when a panel with the same key is already registered. Otherwise it
        /// registers the panel and points each contained menu's MenuCtrl at this controller.
        /// </summary>
        internal void AddMenus(CollapsiblePanel menu)
        {
            if (menuCollection.ContainsKey(menu.KeyName)) return;

            menuCollection.Add(menu.KeyName, menu);
            Controls.Add(menu);
            menu.Parent = this;
            for (int k = 0; k < menu.CollapsibleMenuCollection.Count; k++)
            {
                CollapsibleMenu t = menu.CollapsibleMenuCollection.Item(k);
                t.MenuCtrl = this;
            }
        }

        /// <summary>
        /// Unregisters the panel and removes it from the controls. The MenuCtrl of its menus still
        /// refers to this controller.
        /// </summary>
        internal void RemovededMenus(CollapsiblePanel menu)
        {
            if (!menuCollection.ContainsKey(menu.KeyName))
                return;
            menuCollection.Remove(menu.KeyName);
            Controls.Remove(menu);
        }

        /// <summary>
        /// Where is evaluated lazily, one item at a time. A later list item whose key was added
        /// earlier in the same loop is therefore skipped too, so Add never sees a duplicate key.
        /// </summary>
        internal void AddMenus(List<CollapsiblePanel> menuList)
        {
            foreach (var item in menuList
                .Where(collapsiblePanel => !menuCollection.ContainsKey(collapsiblePanel.KeyName)))
            {
                menuCollection.Add(item.KeyName, item);
                Controls.Add(item);
                item.Parent = this;
                for (int k = 0; k < item.CollapsibleMenuCollection.Count; k++)
                {
                    item.CollapsibleMenuCollection.Item(k).MenuCtrl = this;
                }
            }
        }

        /// <summary>
        /// Only panels whose key is registered are removed. Others in the list are ignored.
        /// </summary>
        internal void RemovedMenus(List<CollapsiblePanel> menuList)
        {
            foreach (var item in menuList
                .Where(collapsiblePanel => menuCollection.ContainsKey(collapsiblePanel.KeyName)))
            {
                menuCollection.Remove(item.KeyName);
                Controls.Remove(item);
            }
        }

        #endregion

        /// <summary>
        /// Applies the flag to every button named in the setup dictionary. That dictionary is
        /// created in CreateMenus, which must run first.
        /// </summary>
        internal void DeactivateCalSetupMenu(bool disable)
        {
            foreach (var item in _calSetupMenuDictionary)
            {
                CalSettingMenu.DisableButton(item.Key, disable);
            }
        }

        /// <summary>
        /// Same as DeactivateCalSetupMenu, for the kit editor buttons.
        /// </summary>
        internal void DeactivateCalKitSetupMenu(bool disable)
        {
            foreach (var item in _calKitSetupMenuDictionary)
            {
                CalKitEditorMenu.DisableButton(item.Key, disable);
            }
        }

        #endregion

        #region Private Methods

        internal override void HandleMenuKeysRequest(object sender, MenuKeysEventArgs e)
        {
            // Only Enter sets this flag. Escape is acted on but leaves e.Handled unchanged. Enter
            // is marked handled even when the active panel matches neither case.
            bool handled = false;
            // Serializes key handling through one shared lock object.
            lock (_lockObj)
            {
                switch (e.KeyCode)
                {
                    case MenuKeysCode.KEY_ESCAPE:
                        switch (ActiveMenuKeyName)
                        {
                            case "VnaCalibration_Settings":
                                // Escape in the settings panel is treated as a click on its
                                // ExitSetup button.
                                CalSettingMenu.OnActionButtonClickedEvent(
                                    new TwoParamEventArgs<string, Enumerations.ButtonState>("ExitSetup", Enumerations.ButtonState.Active));
                                break;
                            case "VnaCalibration_CalKitEditor":
                                // Escape in the kit editor is treated as a click on
                                // ExitToCalSetup.
                                CalKitEditorMenu.OnActionButtonClickedEvent(
                                    new TwoParamEventArgs<string, Enumerations.ButtonState>("ExitToCalSetup", Enumerations.ButtonState.Active));
                                break;
                            default:
                                {
                                    // Any other active panel, including the main, line and method
                                    // panels, resets the calibration settings through the window.
                                    AppCtrl.UpdateCalSettingsToDefault();
                                    break;
                                }
                        }
                        break;
                    case MenuKeysCode.KEY_ENTER:
                        switch (ActiveMenuKeyName)
                        {
                            case "VnaCalibration_Settings":
                                // Enter in either action list is treated as a click on
                                // EditSelection.
                                CalSettingMenu.OnActionButtonClickedEvent(new TwoParamEventArgs<string, Enumerations.ButtonState>("EditSelection", Enumerations.ButtonState.Active));
                                break;
                            case "VnaCalibration_CalKitEditor":
                                CalKitEditorMenu.OnActionButtonClickedEvent(new TwoParamEventArgs<string, Enumerations.ButtonState>("EditSelection", Enumerations.ButtonState.Active));
                                break;
                        }
                        handled = true;
                        break;
                }
            }
            if (handled)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Every panel is registered with Dictionary.Add, which throws on a duplicate key, so this
        /// can only run while none of these keys are registered.
        /// </summary>
        protected override void CreateMenus()
        {
            #region VNA Calibration

            var vnaCal = new CollapsiblePanel("VnaCalibration");

            // The step menu and the setup menu share one panel. Both are marked non-collapsible.
            CalStepMenu = new AdvanceCalibrationWindowMenu { MenuCtrl = this, NonCollapsibleMenu = true, };
            vnaCal.AddCollapsibleMenu(CalStepMenu);
            CalStepMenu.MenuActiveKeyName = "VnaCalibration";

            CalSetupMenu = new AdvanceCalibrationSettingMenu {MenuCtrl = this, NonCollapsibleMenu = true};
            vnaCal.AddCollapsibleMenu(CalSetupMenu);

            vnaCal.Visible = false;
            menuCollection.Add(vnaCal.KeyName, vnaCal);
            Controls.Add(vnaCal);
            vnaCal.Dock = DockStyle.Fill;

            #endregion
            #region VNA_CALIBRATION_ACTIONLIST

            var vnaCalAction = new CollapsiblePanel("VnaCalibration_Settings");

            CalSettingMenu = new ActionListMenu { Title = "CalibrationSetup" };
            // Created once and reused if CreateMenus runs again. Its keys are the button names
            // that HandleMenuKeysRequest and DeactivateCalSetupMenu use.
            if (_calSetupMenuDictionary == null)
            {
                _calSetupMenuDictionary = new Dictionary<string, bool>
                {
                    {"EditSelection", false}, 
                    {"ExitSetup", false}
                };
            }
            CalSettingMenu.CreateButtonList(_calSetupMenuDictionary);
            CalSettingMenu.MenuCtrl = this;
            vnaCalAction.AddCollapsibleMenu(CalSettingMenu);

            vnaCalAction.Visible = false;
            menuCollection.Add(vnaCalAction.KeyName, vnaCalAction);
            Controls.Add(vnaCalAction);
            vnaCalAction.Dock = DockStyle.Fill;

            #endregion
            #region VNA_CALIBRATION_SELECTION_MENU

            var vnaCalLine = new CollapsiblePanel("VnaCalibration_CalLine");

            // Both selection panels name the settings panel as InvokeMenuKeyName and set
            // HasPrevMenu.
            CalLineMenu = new SelectionMenuWithNotification
            {
                MenuName = "CalLine",
                KeyNames = MenuEnum.CalLineStrings,
                InvokeMenuKeyName = "VnaCalibration_Settings",
                MenuCtrl = this,
            };
            vnaCalLine.HasPrevMenu = true;
            vnaCalLine.AddCollapsibleMenu(CalLineMenu);

            vnaCalLine.Visible = false;
            menuCollection.Add(vnaCalLine.KeyName, vnaCalLine);
            Controls.Add(vnaCalLine);
            vnaCalLine.Dock = DockStyle.Fill;

            var vnaCalMethod = new CollapsiblePanel("VnaCalibration_CalMethod");
            CalMethodMenu = new SelectionMenuWithNotification
            {
                MenuName = "CalMethod",
                KeyNames = MenuEnum.CalMethodStrings,
                InvokeMenuKeyName = "VnaCalibration_Settings",
                MenuCtrl = this,
            };
            vnaCalMethod.HasPrevMenu = true;
            vnaCalMethod.AddCollapsibleMenu(CalMethodMenu);

            vnaCalMethod.Visible = false;
            menuCollection.Add(vnaCalMethod.KeyName, vnaCalMethod);
            Controls.Add(vnaCalMethod);
            vnaCalMethod.Dock = DockStyle.Fill;
            #endregion
            #region VNA_CALIBRATION_KIT_EDITOR

            var vnaCalKitEditor = new CollapsiblePanel("VnaCalibration_CalKitEditor");

            CalKitEditorMenu = new ActionListMenu { Title = "CalibrationSetup" };
            // Same reuse as the setup dictionary. Its keys are also the names used by key handling
            // and DeactivateCalKitSetupMenu.
            if (_calKitSetupMenuDictionary == null)
            {
                _calKitSetupMenuDictionary = new Dictionary<string, bool>
                {
                    {"EditSelection", false}, 
                    {"ExitToCalSetup", false}
                };
            }
            CalKitEditorMenu.CreateButtonList(_calKitSetupMenuDictionary);
            CalKitEditorMenu.MenuCtrl = this;
            vnaCalKitEditor.AddCollapsibleMenu(CalKitEditorMenu);

            vnaCalKitEditor.Visible = false;
            menuCollection.Add(vnaCalKitEditor.KeyName, vnaCalKitEditor);
            Controls.Add(vnaCalKitEditor);
            vnaCalKitEditor.Dock = DockStyle.Fill;

            #endregion
        }

        /// <summary>
        /// The base binds first. Then the line type and method selections are bound to RFCalView.
        /// </summary>
        internal override void BindButtons()
        {
            base.BindButtons();
            BindingCalLineType();
            BindingCalMethod();
        }

        /// <summary>
        /// Unbinding the sweep type handler runs whether or not it was ever created. Each unbind
        /// helper returns early on null.
        /// </summary>
        internal override void UnBindButtons()
        {
            base.UnBindButtons();

            UnbindCalLineType();
            UnbindCalSweepType();
            UnbindCalMethod();
        }

        /// <summary>
        /// One handler per selection. Null means not bound.
        /// </summary>
        MultipleNSelectionBindingHandler<int, VnaApp.VnaEnum.LineType> _calLineTypeBindingHandler;
        MultipleNSelectionBindingHandler<int, VnaApp.VnaEnum.CalMethod> _calMethodBindingHandler;
        ToggleButtonBindingHandler<int, CoreGuiEnum.OnOffStatus> _calSweepTypeBindingHandler;

        Dictionary<string, bool> _calSetupMenuDictionary;
        Dictionary<string, bool> _calKitSetupMenuDictionary;
        /// <summary>
        /// Held only by HandleMenuKeysRequest.
        /// </summary>
        readonly object _lockObj = new object();

        private void BindingCalLineType()
        {
            // Unbinding first disposes any earlier handler. Each call therefore builds a new
            // handler and binding against the current RFCalView.
            UnbindCalLineType();
            if (_calLineTypeBindingHandler == null)
            {
                Binding binding = new Binding("SelectedValue",AppCtrl.RFCalView, "LineType");

                // Pairs Coax with 0 and Waveguide with 1.
                var idMap = new Dictionary<int, int>
			    {
					{(int)VnaApp.VnaEnum.LineType.Coaxial, 0},
					{(int)VnaApp.VnaEnum.LineType.Waveguide, 1}
			    };

                // The map is keyed by the CalLineMenu button, so the handler converts that
                // button's selected index to and from LineType values.
                Dictionary<IButton, Dictionary<int, int>> mappingButton = new Dictionary<IButton, Dictionary<int, int>>   { 
                    { CalLineMenu.Button, idMap  } 
					};

                // DataBinding is assigned in the object initializer, right after the handler is
                // constructed.
                _calLineTypeBindingHandler = new MultipleNSelectionBindingHandler<int, VnaApp.VnaEnum.LineType>(SyncContext, mappingButton) { DataBinding = binding };
            }
        }

        private void UnbindCalLineType()
        {
            // Safe to call repeatedly. After the first call the field is null and the method
            // returns at once.
            if (_calLineTypeBindingHandler == null) return;

            _calLineTypeBindingHandler.Dispose();
            _calLineTypeBindingHandler = null;
        }

        private void BindingCalMethod()
        { 
            // Same pattern as BindingCalLineType: dispose any old handler, then build a new one
            // bound to CalMethod.
            UnbindCalMethod();
            if (_calMethodBindingHandler == null)
            {
                Binding binding = new Binding("SelectedValue", AppCtrl.RFCalView, "CalMethod");

                // Pairs SOLT with 0 and SSLT with 1.
                var idMap = new Dictionary<int, int>
			    {
					{(int)VnaApp.VnaEnum.CalMethod.SOLT, 0},
					{(int)VnaApp.VnaEnum.CalMethod.SSLT, 1}
			    };

                // The handler converts CalMethodMenu's selected index to and from CalMethod values
                // through this map.
                Dictionary<IButton, Dictionary<int, int>> mappingButton = new Dictionary<IButton, Dictionary<int, int>>   { 
                    { CalMethodMenu.Button, idMap  } 
					};

                _calMethodBindingHandler = new MultipleNSelectionBindingHandler<int, VnaApp.VnaEnum.CalMethod>(SyncContext, mappingButton) { DataBinding = binding };
            }
        }
        private void UnbindCalMethod()
        {
            if (_calMethodBindingHandler == null) return;

            _calMethodBindingHandler.Dispose();
            _calMethodBindingHandler = null;
        }

        /// <summary>
        /// Disposes and clears the sweep type handler when one is present.
        /// </summary>
        private void UnbindCalSweepType()
        {
            if (_calSweepTypeBindingHandler == null) return;

            _calSweepTypeBindingHandler.Dispose();
            _calSweepTypeBindingHandler = null;
        }

        #endregion
    }
}
