/// <summary>
/// Holds one colour as four bytes, in blue, green, red, alpha order.
/// </summary>
internal struct Argb
{
    public byte Blue;
    public byte Green;
    public byte Red;
    public byte Alpha;
    public Argb(byte blue, byte green, byte red, byte alpha)
    {
        Blue = blue;
        Green = green;
        Red = red;
        Alpha = alpha;
    }
}
