namespace EvreRex
{
    /// <summary>
    /// The row item of an ItemStyleRectangle. The style draws the rectangle from its own settings,
    /// so the item carries no data.
    /// </summary>
    public class RowItemRectangle : RowItem
    {
    }
}
