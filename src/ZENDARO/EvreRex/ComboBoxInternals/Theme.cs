using System.Drawing;
using FillDirection = EvreRex.GradientFill.FillDirection;

namespace EvreRex.ComboBoxInternals;

/// <summary>
/// The combo box's default look, in 96-dpi units; DisplayScale is the display's scale against
/// 96 dpi, which the control sets when it is created.
/// </summary>
internal static class Theme
{
	/// <summary>Display scale against 96 dpi.</summary>
	internal static SizeF DisplayScale = new SizeF(1f, 1f);

	/// <summary>Default height of the box and width of its arrow region.</summary>
	internal static int DefaultHeight = 30;

	/// <summary>Default maximum height of the open list.</summary>
	internal static int DefaultMaxListHeight = 150;

	/// <summary>Default radius of the list cursor.</summary>
	internal static int DefaultCursorRadius = 6;

	/// <summary>Default row height of the list.</summary>
	internal static int DefaultRowHeight = 30;

	/// <summary>Default fill direction of the list background.</summary>
	internal static FillDirection DefaultListFillDirection = FillDirection.LeftToRight;

	/// <summary>Border colour, unfocused and focused.</summary>
	internal static Color BorderColor = Color.FromArgb(120, 120, 120);
	internal static Color FocusedBorderColor = Color.FromArgb(255, 160, 0);

	/// <summary>Gradient of the box, top and bottom.</summary>
	internal static Color BoxGradientTop = Color.FromArgb(250, 250, 250);
	internal static Color BoxGradientBottom = Color.FromArgb(200, 200, 200);

	/// <summary>Gradient of the arrow region, top and bottom, and the arrow's colour.</summary>
	internal static Color ArrowRegionGradientTop = Color.FromArgb(150, 150, 150);
	internal static Color ArrowRegionGradientBottom = Color.FromArgb(88, 88, 88);
	internal static Color ArrowColor = Color.White;

	/// <summary>Gradient of the list background, start and end, and its separator colour.</summary>
	internal static Color ListGradientStart = Color.FromArgb(235, 235, 235);
	internal static Color ListGradientEnd = Color.FromArgb(205, 205, 205);
	internal static Color SeparatorColor = Color.FromArgb(170, 170, 170);

	/// <summary>Left and right text margins, as parts of the box width.</summary>
	internal static float LeftTextMargin = 0.05f;
	internal static float RightTextMargin = 0.02f;

	/// <summary>Arrow width as a part of the arrow region, its height and its top as parts of
	/// the box height.</summary>
	internal static float ArrowWidth = 0.4f;
	internal static float ArrowHeight = 0.2f;
	internal static float ArrowTop = 0.4f;

	/// <summary>Default corner radius of the box.</summary>
	internal static int DefaultCornerRadius()
	{
		return 5;
	}

	/// <summary>Width of the box's border line.</summary>
	internal static float BorderLineWidth()
	{
		return 1f;
	}
}
