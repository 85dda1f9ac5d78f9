/*
 * Menu controller for the sensor settings setup. It creates a hidden panel holding one
 * SensorSettingsMenu and passes the menu type and button state through to that menu. It can also
 * host panels supplied from elsewhere, which are added and removed by their key name.
 */
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.PowerMeter.Menus;
using System.Collections.Generic;

namespace ZENDARO.Gui.PowerMeter.SensorSettings
{
    internal class SensorSettingsMenuController : BaseMenuController
    {       
        private CollapsiblePanel _menu;
        private SensorSettingsMenu _editMenu;

        /// <summary>
        /// The setup passed in is the target that the menu's edit button calls when pressed.
        /// </summary>
        public SensorSettingsMenuController(SensorSettingsSetup ctrl)
        {
            AppCtrl = ctrl;
        }

        public override void LoadPrevActiveMenu()
        {
                base.LoadPrevActiveMenu();
        }

        //control accessor
        public SensorSettingsSetup AppCtrl { get; private set; }
        
        /// <summary>
        /// Both accessors go to _editMenu, so they work only after CreateMenus has run.
        /// </summary>
        public SensorSettingMenuType MenuType
        {
            get { return _editMenu.MenuType; }
            set { _editMenu.MenuType = value; }
        }

        internal void DeactiveEditdMenuButton(bool disable)
        {
            _editMenu.DisableButton(disable);
        }

        /// <summary>
        /// Panels whose KeyName is already present are skipped, so adding the same list twice adds
        /// nothing new. Each new panel is re-parented here, and every menu in it gets this
        /// controller as MenuCtrl, so its button events reach this controller.
        /// </summary>
        internal void AddSharedMenus(List<CollapsiblePanel> menuList)
        {
            foreach (CollapsiblePanel panel in menuList)
            {
                if (!menuCollection.ContainsKey(panel.KeyName))
                {
                    menuCollection.Add(panel.KeyName, panel);                   
                    Controls.Add(panel);
                    panel.Parent = this;
                    
                    for (int i = 0; i < panel.CollapsibleMenuCollection.Count; i++)
                    {
                        CollapsibleMenu menu = panel.CollapsibleMenuCollection.Item(i);
                        menu.MenuCtrl = this;
                    } 
                }
            }
        }

        /// <summary>
        /// Panels are removed by KeyName only; any panel not present is ignored.
        /// </summary>
        internal void RemovdedSharedMenus(List<CollapsiblePanel> menuList)
        {
            foreach (CollapsiblePanel panel in menuList)
            {
                if (menuCollection.ContainsKey(panel.KeyName))
                {
                    menuCollection.Remove(panel.KeyName);
                    Controls.Remove(panel);
                }
            } 
        }

        protected override void CreateMenus()
        {
            _menu = new CollapsiblePanel("SensorSettingsMenu");
            _editMenu = new SensorSettingsMenu { MenuCtrl = this };
            _menu.AddCollapsibleMenu(_editMenu);

            // The panel starts hidden and fills the controller once it is shown.
            _menu.Visible = false;
            menuCollection.Add(_menu.KeyName, _menu);
            Controls.Add(_menu);
            _menu.Dock = System.Windows.Forms.DockStyle.Fill;
        }

    }
}
