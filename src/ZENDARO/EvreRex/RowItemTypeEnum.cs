namespace EvreRex
{
    /// <summary>
    /// Indices of the row styles a list adds first: Row.DefaultNormalRowStyle and
    /// Row.DefaultSelectedRowStyle name rows by these.
    /// </summary>
    public enum RowItemTypeEnum
    {
        Normal_Small = 0,
        Normal_Medium = 1
    }
}
