namespace EvreRex.ToolBar
{
    /// <summary>
    /// Bottom comes first, so it is the zero and default value of this enum.
    /// </summary>
    public enum TabBarPositions
    {
        Bottom, 
        Top, 
        Left, 
        Right
    }

    public delegate void TabPageCollectionChangedEventHandler(object sender, TabPageCollectionEventArgs e);

    /// <summary>
    /// Enumeration for size of borders
    /// </summary>
    public enum Border
    {
        /// <summary>
        /// The top border of a component.
        /// </summary>
        Top,
        /// <summary>
        /// The left border of a component.
        /// </summary>
        Left,
        /// <summary>
        /// The bottom border of a component.
        /// </summary>
        Bottom,
        /// <summary>
        /// The right border of a component.
        /// </summary>
        Right
    };
}
