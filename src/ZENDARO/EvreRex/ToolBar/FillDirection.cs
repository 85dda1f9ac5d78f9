namespace EvreRex.ToolBar
{
    /// <summary>
    /// Specifies the behavior of the tool items in the toolbar when more space is
    /// needed.
    /// </summary>
    public enum FillDirection
    {
        /// <summary>
        /// Newly added Tool items will be drawn on the right of the parent toolbar.
        /// </summary>
        LeftToRight = 0,
        /// <summary>
        /// Newly added Tool items will be drawn at the bottom of the parent toolbar.
        /// </summary>
        TopToBottom = 1
    }
}
