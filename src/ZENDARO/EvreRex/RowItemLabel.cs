namespace EvreRex
{
    /// <summary>
    /// The row item of an ItemStyleLabel. The style draws its own fixed Text, so the item carries
    /// no data.
    /// </summary>
    public class RowItemLabel : RowItem
    {
    }
}
