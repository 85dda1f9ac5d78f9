/// <summary>
/// A palette color in blue, green, red, alpha order
/// </summary>
internal struct PaletteColor
{
	/// <summary>
	/// The declared order is the in-memory layout, so reordering changes which byte each channel
	/// reads.
	/// </summary>
	public byte Blue;
	public byte Green;
	public byte Red;
	public byte Alpha;
}
