using ZENDARO.Gui.Common.Menus;

namespace ZENDARO.Gui.Common.Forms.Dialogs.DisplayAudioSettings
{
    /// <summary>
    /// Settings menu controller
    /// </summary>
    public class DisplayAudioMenuController : BaseMenuController
    {
        //Add a member variable to access the menu items
        //but internally, we need to use a CollapsiblePanel
        //to hold all the menus for this view controller
        private CollapsiblePanel _panel;
        private DisplayAudioMenu _menu;
        private DisplayAudioEnterMenu _menuEnter;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="appCtrl">Display audio window</param>
        public DisplayAudioMenuController(DisplayAudioWindow appCtrl)
        {
            // The menus cast MenuCtrl back to this type to reach the window through AppCtrl.
            AppCtrl = appCtrl;
        }

        /// <summary>
        /// Create the associated menus
        /// </summary>
        protected override void CreateMenus()
        {
            base.CreateMenus();

            _panel = new CollapsiblePanel("SettingsWindowMenu");
            // Both menus get this controller as MenuCtrl, which their event handlers need in order
            // to reach AppCtrl.
            _menu = new DisplayAudioMenu { MenuCtrl = this };

            _panel.AddCollapsibleMenu(_menu);

            _menuEnter = new DisplayAudioEnterMenu { MenuCtrl = this, NonCollapsibleMenu = true };
            _panel.AddCollapsibleMenu(_menuEnter);

            _panel.Visible = true;
            // The panel is registered under its KeyName, so it must be created before it is added.
            menuCollection.Add(_panel.KeyName, _panel);

            Controls.Add(_panel);
            _panel.Dock = System.Windows.Forms.DockStyle.Fill;
        }

        public DisplayAudioWindow AppCtrl { get; private set; }
    }
}
