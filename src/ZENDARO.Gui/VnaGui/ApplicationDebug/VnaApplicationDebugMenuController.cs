/*
 * Builds and drives the application debug menu panel. CreateMenus places the IF gain calibration,
 * power calibration, DAC settings and common menus in one collapsible panel, and the owning window
 * later pushes the diagnostics view and text viewer through this controller to the individual
 * menus. OnActivation hides the power calibration menu for two model ids and binds the common
 * menu's frequency sweep toggle to the diagnostics view; OnDeactivation releases that binding. The
 * property setters and OnActivation use the menu items, so CreateMenus must have run before them.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using ZENDARO.Configurable;
using ZENDARO.CommonGui.SharedComponents;
using ZENDARO.Gui.Common.Menus;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.VnaApp;
using ZENDARO.VnaApp.Channels;
using ZENDARO.VnaGui.View;
using ZENDARO.Builder;
using System.Collections.Generic;
using ZENDARO.Gui.Component.Menus;


namespace ZENDARO.Gui.VnaGui.ApplicationDebug
{
    public class VnaApplicationDebugMenuController : BaseMenuController
    {

        private CollapsiblePanel _menu;
        private ApplicationCommonMenu CommonMenu { get; set; }
        private IFGainCalMenu _itemIFGainCal;
        private PowerCalMenu _itemPowerCal;
        private RefDacSettingsMenu _itemDacSettings;
        private IDiagnostics _diagnosticsView;
        /// <summary>
        /// Handler for the frequency sweep toggle; it exists only between BindingFreqSweep and
        /// UnbindFreqSweep.
        /// </summary>
        private ToggleButtonBindingHandler<int, bool> _freqSweepBindingHandler;


        /// <summary>
        /// Begins a new instance of the <see cref="VnaApplicationDebugMenuController"/> 
        /// </summary>
        /// <param name="appCtrl"> Parent Application Dialog Setup Window object.</param>
        public VnaApplicationDebugMenuController(VnaApplicationDebugWindow appCtrl)
        {
            AppCtrl = appCtrl;
            ActiveMenuKeyName = "APP_DEBUG_MENU";
        }

        internal VnaApplicationDebugWindow AppCtrl { get; private set; }

        /// <summary>
        /// Create the menu container and menu items for the parameter controller, then add them to the 
        /// menu container controller and the form.
        /// </summary>
        protected override void CreateMenus()
        {
            // Menus are added in display order, and the common menu is flagged as non-collapsible.
            // The panel's key matches ActiveMenuKeyName from the constructor. The panel starts
            // hidden, is registered in menuCollection under that key and is docked to fill the
            // controller.
            _menu = new CollapsiblePanel("APP_DEBUG_MENU");

            _itemIFGainCal = new IFGainCalMenu { MenuCtrl = this };
            _menu.AddCollapsibleMenu(_itemIFGainCal);

            _itemPowerCal = new PowerCalMenu() { MenuCtrl = this };
            _menu.AddCollapsibleMenu(_itemPowerCal);

            _itemDacSettings = new RefDacSettingsMenu() { MenuCtrl = this };
            _menu.AddCollapsibleMenu(_itemDacSettings);

            CommonMenu = new ApplicationCommonMenu() { MenuCtrl = this , NonCollapsibleMenu = true };
            _menu.AddCollapsibleMenu(CommonMenu);
            

            _menu.Visible = false;

            menuCollection.Add(_menu.KeyName, _menu);
            //
            // Add the menu to the form's controls
            Controls.Add(_menu);
            _menu.Dock = DockStyle.Fill;
        }


        public IDiagnostics DiagnosticsView
        {
            get { return _diagnosticsView; }
            // Fans the view out to the DAC, IF gain and power calibration menus; the common menu
            // gets it only through the frequency sweep binding.
            set
            {
                _diagnosticsView = value;
                _itemDacSettings.DiagnosticsView = value;
                _itemIFGainCal.DiagnosticsView = value;
                _itemPowerCal.DiagnosticsView = value;
            }
        }

        /// <summary>
        /// Set the text viewer for the menu items. 
        /// </summary>
        public ZENDARO.Gui.Common.Components.TextViewer.TouchTextViewer TouchTextViewerCtrl
        {
            // Only the IF gain and power calibration menus receive the text viewer.
            set 
            {
                _itemIFGainCal.TouchTextViewerCtrl = value;
                _itemPowerCal.TouchTextViewerCtrl = value;
            }
        }

        internal void OnActivation()
        {
            // The power calibration menu is hidden for these two models; nothing here makes it
            // visible again for other models.
            if (DialogHandler.ModelId == InstrumentEnum.N993LE
                || DialogHandler.ModelId == InstrumentEnum.N480LE)
            {
                _itemPowerCal.Visible = false;
            }

            BindingFreqSweep();
        }

        private void UnbindFreqSweep()
        {
            if (null == _freqSweepBindingHandler)
            {
                return;
            }

            _freqSweepBindingHandler.Dispose();
            _freqSweepBindingHandler = null;

        }
        /// <summary>
        /// Rebinds on each activation, disposing any earlier handler first so that only one handler
        /// stays attached to the button. The button's SelectedValue is bound to
        /// FactoryFreqSweepEnabled on the diagnostics view, and the lookup swaps the two values,
        /// pairing key 1 with 0 and key 0 with 1. Uses SyncContext and DiagnosticsView, which the
        /// window sets before calling OnActivation.
        /// </summary>
        private void BindingFreqSweep()
        {
            UnbindFreqSweep();

            var freqSweepButton = CommonMenu.FreqSweepButton;
            freqSweepButton.BindingData = new Binding("SelectedValue", DiagnosticsView, "FactoryFreqSweepEnabled");
            if (null == _freqSweepBindingHandler)
            {
                _freqSweepBindingHandler = new ToggleButtonBindingHandler<int, bool>(SyncContext, freqSweepButton)
                                               {
                                                   ButtonToViewLookup = new Dictionary<int, int>
                                                                            {
                                                                                {
                                                                                    1, 0
                                                                                  },
                                                                                {
                                                                                    0, 1
                                                                                  }
                                                                            }
                                               };
            }
            _freqSweepBindingHandler.DataBinding = freqSweepButton.BindingData;

        }

        internal void OnDeactivation()
        {
            UnbindFreqSweep();
        }
    }
}
