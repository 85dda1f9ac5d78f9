using System.Drawing;
using FillDirection = EvreRex.GradientFill.FillDirection;

namespace EvreRex.ComboBoxInternals;

/// <summary>
/// The combo box's default look, in 96-dpi units; hp is the display's scale against 96 dpi,
/// which the control sets when it is created.
/// </summary>
internal static class Theme
{
	/// <summary>Display scale against 96 dpi.</summary>
	internal static SizeF hp = new SizeF(1f, 1f);

	/// <summary>Default height of the box and width of its arrow region.</summary>
	internal static int hn = 30;

	/// <summary>Default maximum height of the open list.</summary>
	internal static int hs = 150;

	/// <summary>Default radius of the list cursor.</summary>
	internal static int gu = 6;

	/// <summary>Default row height of the list.</summary>
	internal static int gv = 30;

	/// <summary>Default fill direction of the list background.</summary>
	internal static FillDirection gt = FillDirection.LeftToRight;

	/// <summary>Border colour, unfocused and focused.</summary>
	internal static Color gx = Color.FromArgb(120, 120, 120);
	internal static Color ho = Color.FromArgb(255, 160, 0);

	/// <summary>Gradient of the box, top and bottom.</summary>
	internal static Color gy = Color.FromArgb(250, 250, 250);
	internal static Color gz = Color.FromArgb(200, 200, 200);

	/// <summary>Gradient of the arrow region, top and bottom, and the arrow's colour.</summary>
	internal static Color hc = Color.FromArgb(150, 150, 150);
	internal static Color hd = Color.FromArgb(88, 88, 88);
	internal static Color he = Color.White;

	/// <summary>Gradient of the list background, start and end, and its separator colour.</summary>
	internal static Color gq = Color.FromArgb(235, 235, 235);
	internal static Color gs = Color.FromArgb(205, 205, 205);
	internal static Color gw = Color.FromArgb(170, 170, 170);

	/// <summary>Left and right text margins, as parts of the box width.</summary>
	internal static float hl = 0.05f;
	internal static float hm = 0.02f;

	/// <summary>Arrow width as a part of the arrow region, its height and its top as parts of
	/// the box height.</summary>
	internal static float hk = 0.4f;
	internal static float hj = 0.2f;
	internal static float hf = 0.4f;

	/// <summary>Default corner radius of the box.</summary>
	internal static int hu()
	{
		return 5;
	}

	/// <summary>Width of the box's border line.</summary>
	internal static float ht()
	{
		return 1f;
	}
}
