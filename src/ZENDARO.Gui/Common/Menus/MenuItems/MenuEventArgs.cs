/*
 * Event data that carries the collapsible menu raising the event. MenuState is read from that menu
 * on each access, not captured when the event data is created.
 */
using System;
using System.Windows.Forms;

namespace ZENDARO.Gui.Common.Menus.MenuItems
{
    public class MenuEventArgs : EventArgs
    {
        private readonly CollapsibleMenu _menu;

        public MenuEventArgs(CollapsibleMenu sender)
        {
            _menu = sender;
        }

        public CollapsibleMenu CollapsibleMenu
        {
            get { return _menu; }
        }

        public Enumerations.MenuState MenuState
        {
            get { return _menu.MenuState; }
        }
    }
}
