using static ZENDARO.VnaGui.View.GuiEnum;

namespace ZENDARO.CommonGui.DisplayControl
{
    /// <summary>
    /// Controls marker table visibility and display mode, and takes a write-only count of display
    /// lines.
    /// </summary>
    public interface IMarkerTableEventHandler
    {
        int NumberOfDisplayLine { set; }
        void ShowMarkerTable();
        void HideMarkerTable();
        void SetMarkerDisplayMode(MarkerDisplayMode displayMode);
    }
}
