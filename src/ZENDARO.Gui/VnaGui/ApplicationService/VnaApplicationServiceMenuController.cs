using System.Windows.Forms;
using ZENDARO.CommonGui.SharedComponents;
using ZENDARO.Gui.Common.Menus;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.Gui.VnaGui.ApplicationDebug;
using ZENDARO.VnaApp;
using ZENDARO.VnaApp.Channels;
using ZENDARO.VnaGui.View;

namespace ZENDARO.Gui.VnaGui.ApplicationService
{
    /// <summary>
    /// Service variant of the debug controller: only the IF gain calibration and reference DAC
    /// menus, with no power calibration, common menu or sweep binding.
    /// </summary>
    public class VnaApplicationServiceMenuController : BaseMenuController
    {
        private CollapsiblePanel _menu;
        private IFGainCalMenu _itemHardwareCal;
        private RefDacSettingsMenu _itemDacSettings;
        private readonly  VnaApplicationServiceWindow _appCtrl;

        /// <summary>
        /// Begins a new instance of the <see cref="VnaApplicationServiceMenuController"/> 
        /// </summary>
        /// <param name="ctrl"> Parent Application Dialog Setup Window object.</param>
        public VnaApplicationServiceMenuController(VnaApplicationServiceWindow ctrl)
        {
            // Same key as the panel built in CreateMenus.
            ActiveMenuKeyName = "APP_SERVICE_MENU";
            _appCtrl = ctrl;
        }



        /// <summary>
        /// Create the menu container and menu items for the parameter controller, then add them to the 
        /// menu container controller and the form.
        /// </summary>
        protected override void CreateMenus()
        {
            _menu = new CollapsiblePanel("APP_SERVICE_MENU");


            //
            // IF gain Calibration
            _itemHardwareCal = new IFGainCalMenu { MenuCtrl = this };
            _menu.AddCollapsibleMenu(_itemHardwareCal);
            //
            // DAC Settings
            _itemDacSettings = new RefDacSettingsMenu { MenuCtrl = this };
            _menu.AddCollapsibleMenu(_itemDacSettings);

            _menu.Visible = false;

            menuCollection.Add(_menu.KeyName, _menu);
            //
            // Add the menu to the form's controls
            Controls.Add(_menu);
            _menu.Dock = DockStyle.Top;
        }

        public IDiagnostics DiagnosticsView
        {
            // The items exist only after CreateMenus; setting this earlier throws
            // NullReferenceException.
            set
            {
                _itemDacSettings.DiagnosticsView = value;
                _itemHardwareCal.DiagnosticsView = value;
            }
        }
        /// <summary>
        /// Set the text viewer for the menu items. 
        /// </summary>
        public ZENDARO.Gui.Common.Components.TextViewer.TouchTextViewer TouchTextViewerCtrl
        {
            // Only the IF gain menu uses the text viewer.
            set { _itemHardwareCal.TouchTextViewerCtrl = value; }
        }

    }
}
