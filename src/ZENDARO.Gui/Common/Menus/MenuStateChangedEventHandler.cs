using ZENDARO.Gui.Common.Menus.MenuItems;

namespace ZENDARO.Gui.Common.Menus
{
    /// <summary>
    /// Menu State change event handler.
    /// </summary>
    /// <param name="sender">Event Sender.</param>
    /// <param name="e">MenuEventArgs Args.</param>
    public delegate void MenuStateChangedEventHandler(object sender,
                                                      MenuEventArgs e);
}
