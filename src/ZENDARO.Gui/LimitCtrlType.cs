/// <summary>
/// Four members: Table, Add, Edit, and None.
/// </summary>
public enum LimitCtrlType
{
    Table,
    Add,
    Edit,
    None
}
