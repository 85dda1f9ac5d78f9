/// <summary>
/// Has a single member, Normal, which is also its zero default.
/// </summary>
public enum LimitListExplorerRowTypes
{
    Normal
}
