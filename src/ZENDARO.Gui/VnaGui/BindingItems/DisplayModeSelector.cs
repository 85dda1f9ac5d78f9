namespace ZENDARO.Gui.VnaGui.BindingItems
{
    /// <summary>
    /// Positions of the trace display mode selector, in the order of the bound value (0, 1, 2)
    /// and of MenuEnum.TraceDisplayModeString.
    /// </summary>
    public enum DisplayModeSelector
    {
        Tile = 0,
        Rectangular,
        Circular
    }
}
