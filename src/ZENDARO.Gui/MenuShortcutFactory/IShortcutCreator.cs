/*
 * Contract for creating shortcuts, either from a setup file name or from a hard key index, a panel
 * name and button info.
 */
namespace ZENDARO.Gui.MenuShortcutFactory
{
    using ZENDARO.Gui.Common.Menus;
    using ZENDARO.Gui.Common.Menus.MenuItems;

    public interface IShortcutCreator
    {
        void CreateSetupShortcut(string filename);

        void CreateMenuShortcut(int hardKeyIndex, string panelName, ButtonEventArg info, bool isSystem);
    }
}
