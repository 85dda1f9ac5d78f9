namespace ZENDARO.Gui.Common.Menus.MenuItems
{
    /// <summary>
    /// Interface for Gui Menu
    /// </summary>
    public interface IMenu
    {
        /// <summary>
        /// Whether this menu is visible or not
        /// </summary>
        bool Visible { get; set; }

        /// <summary>
        /// Property for menu name
        /// </summary>
        string MenuName { get; set; }

        /// <summary>
        /// Property for Parent menu name
        /// </summary>
        string PrevMenuName { get; set; }

        /// <summary>
        /// Property for sub menu name
        /// </summary>
        string NextMenuName { get; set; }
    }
}
