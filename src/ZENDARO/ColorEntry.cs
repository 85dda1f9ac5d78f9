/*
 * Holds an integer id paired with a Color in public fields.
 */
using System.Drawing;

internal sealed class ColorEntry
{
	public int Id;
	public Color Color;

	public ColorEntry( int id, Color color )
	{
		Id = id;
		Color = color;
	}
}
