/*
 * Enumerations for the menu toolbar's action items, its system status items and its view mode.
 * Redo and undo each have separate enabled and disabled members, so the item value also carries
 * its state.
 */
namespace ZENDARO.Gui.Common.Components
{
    public enum MenuToolBarControlItems
    {
        None,
        Preset,
        Fourscreens,
        Fullscreen,
        Save,
        Snapshot,
        File,     
        Error,
        Keyboard,
        Autoscale,
        Help,
        Hold,
        Play,
        Redoenabled,
        Redodisabled,
        Undoenabled,
        Undodisabled,
    }

    public enum MenuToolBarSystemItems
    {
        Logo = 0,
        Clock,
        Battery,
        Gps,
        TouchScreen,
    }

    public enum SystemToolBarViewMode
    {
        Normal,
        Remote,
    }
}
