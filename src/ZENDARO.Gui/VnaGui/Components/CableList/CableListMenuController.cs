/*
 * Tracks the collapsible menu panels shown by a cable list window, keyed by each panel's KeyName.
 * The window adds its list's menu panel on activation and removes it on deactivation. Adding a
 * panel hosts it as a child control and points every small menu inside it back at this controller.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using EvreRex;
using ZENDARO.Common;
using ZENDARO.Common.Events;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaGui.VnaGui.Components;
namespace ZENDARO.Gui.VnaGui.Components.CableList
{
    public class CableListMenuController : BaseMenuController
    {
        public CableListMenuController(CableListWindow ctrl)
        {
            AppCtrl = ctrl;
        }

        public CableListWindow AppCtrl
        {
            get; private set;
        }

        internal void AddCableListMenus(CollapsiblePanel menu)
        {
            // A panel whose key is already registered is ignored, so repeated activations do not
            // add it twice.
            if (!menuCollection.ContainsKey(menu.KeyName))
            {
                menuCollection.Add(menu.KeyName, menu);

                Controls.Add(menu);
                menu.Parent = this;
                for (int j = 0; j < menu.CollapsibleMenuCollection.Count; j++)
                {
                    CollapsibleMenu smallMenu = menu.CollapsibleMenuCollection.Item(j);
                    smallMenu.MenuCtrl = this;
                }
            }

        }

        internal void RemovededCableListMenus(CollapsiblePanel menu)
        {
            if (!menuCollection.ContainsKey(menu.KeyName))
            {
                return;
            }

            menuCollection.Remove(menu.KeyName);

            Controls.Remove(menu);
        }
    }
}
