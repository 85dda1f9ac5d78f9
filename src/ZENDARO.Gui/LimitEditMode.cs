/// <summary>
/// Only two modes, Add or Edit, with no neutral member.
/// </summary>
public enum LimitEditMode
{
    Add,
    Edit
}
