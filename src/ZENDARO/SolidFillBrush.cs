/*
 * Creates a GDI+ solid fill brush from a color and keeps that color in a field. GetColor refreshes
 * the field from GDI+, and GetHashCode uses the field, so brushes of equal color hash alike.
 */
using System.Drawing;

internal sealed class SolidFillBrush : Brush
{
	private Color color;

	public SolidFillBrush()
	{
	}

	public SolidFillBrush(Color color)
	{
		h nativeBrush;
		this.lastStatus = GdiPlusNative.GdipCreateSolidFill(color.ToArgb(), out nativeBrush);
		this.SetHandle((BrushHandle2)nativeBrush);
		this.color = color;
	}

	private GdiStatus GetColor(out Color color)
	{
		int argb;
		this.UpdateStatus(GdiPlusNative.GdipGetSolidFillColor((h)this.handle, out argb));
		color = Color.FromArgb(argb);
		this.color = color;
		return this.lastStatus;
	}

	public override int GetHashCode()
	{
		return this.color.GetHashCode();
	}

	private GdiStatus SetColor(Color color)
	{
		return this.UpdateStatus(GdiPlusNative.GdipSetSolidFillColor((h)this.handle, color.ToArgb()));
	}
}
