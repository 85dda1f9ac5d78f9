/*
 * Explorer scroll requests: jump to the top or bottom, or move a page.
 */
namespace ZENDARO.Gui.Common.Forms.Dialogs.SaveRecall
{
    public enum ExplorerScrolling
    {
        Top = 0,
        Bottom,
        PageUp,
        PageDown,
    }
}
