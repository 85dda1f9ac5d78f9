/// <summary>
/// Row item whose kind is set to RowItemRectangle on construction.
/// </summary>
internal sealed class RowItemView : ItemBase2
{
    public RowItemView()
    {
        this.SetKind(RowItemKind.RowItemRectangle);
    }
}
