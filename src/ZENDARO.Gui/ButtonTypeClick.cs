/// <summary>
/// Four members, each pairing start or stop with an X or Y axis.
/// </summary>
public enum ButtonTypeClick
{
    StartX,
    StartY,
    StopX,
    StopY
}
