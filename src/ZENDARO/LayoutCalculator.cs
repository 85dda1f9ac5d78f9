/*
 * Computes track bar geometry from a drawing size, an orientation and a relative position from 0
 * to 1. The result is a ThumbLayout holding the bar, the indicator that fills the bar up to the
 * thumb, the thumb, a corner radius and a gradient start. The bar spans the full length and half
 * the cross size, centered; horizontal positions run left to right and vertical ones bottom to
 * top. The circle layout sizes the thumb to the cross size and the image layout to the image,
 * while the last two methods repeat parts of this math for drag steps and hit tests.
 */
using System;
using System.Drawing;
using EvreRex.TrackBar;
using System.Windows.Forms;

internal static class LayoutCalculator
{
	/// <summary>
	/// Example, horizontal, width 149, height 17, position 0.5: the bar is 149 by 8 at (0, 4), the
	/// 17-pixel thumb sits at X round(74.5 - 8.5) = 66, Y 0, and the indicator is 66 + 8 = 74 wide.
	/// </summary>
	internal static ThumbLayout ComputeThumbLayout(int width, int height, Orientation orientation, float position)
	{
		ThumbLayout layout;
		layout.BarBounds = default(Rectangle);
		layout.GradientShift = new PointF(0, 0);
		layout.ThumbBounds = new Rectangle();
		if (orientation == Orientation.Horizontal)
		{
			layout.CornerRadius = (int)Math.Round(height * 0.25714287f);
			layout.BarBounds.Height = (int)Math.Round(height * 0.5f);
			layout.BarBounds.Width = (int)Math.Round(width * 1f);
			layout.BarBounds.X = (int)Math.Round((width - layout.BarBounds.Width) / 2f);
			layout.BarBounds.Y = (int)Math.Round((height - layout.BarBounds.Height) / 2f);
			layout.IndicatorBounds = layout.BarBounds;
			layout.GradientStart = new PointF(0, layout.BarBounds.Height);
			layout.ThumbSize = height * 1f;
			layout.ThumbBounds.Width = layout.ThumbBounds.Height = (int)Math.Round(layout.ThumbSize);
			layout.ThumbBounds.X = (int)Math.Round(layout.BarBounds.X + layout.BarBounds.Width * position - layout.ThumbSize / 2f);
			// The clamps keep the thumb inside the bar: at position 1, X would be round(140.5) =
			// 140 but is capped at 149 - 17 = 132.
			if (layout.ThumbBounds.X < 0)
				layout.ThumbBounds.X = 0;
			if (layout.ThumbBounds.X > layout.BarBounds.Width - layout.ThumbSize)
				layout.ThumbBounds.X = layout.BarBounds.Width - (int)layout.ThumbSize;
			layout.ThumbBounds.Y = (int)Math.Round(height / 2f - layout.ThumbBounds.Height / 2f);
			layout.IndicatorBounds.Width = layout.ThumbBounds.X + layout.ThumbBounds.Width / 2;
			// The gradient start sits at the bar's bottom edge, moved down by half the thumb-bar
			// size difference, (17 - 8) / 2 = 4.5.
			layout.GradientShift.Y = (layout.ThumbSize - layout.BarBounds.Height) / 2f;
			layout.GradientStart.Y += layout.GradientShift.Y;
		}
		else
		{
			layout.CornerRadius = (int)Math.Round(width * 0.25714287f);
			layout.BarBounds.Height = (int)Math.Round(height * 1f);
			layout.BarBounds.Width = (int)Math.Round(width * 0.5f);
			layout.BarBounds.X = (int)Math.Round((width - layout.BarBounds.Width) / 2f);
			layout.BarBounds.Y = (int)Math.Round((height - layout.BarBounds.Height) / 2f);
			layout.IndicatorBounds = layout.BarBounds;
			layout.GradientStart = new PointF(layout.BarBounds.Width, 0);
			layout.ThumbSize = width * 1f;
			layout.ThumbBounds.Width = layout.ThumbBounds.Height = (int)Math.Round(layout.ThumbSize);
			layout.ThumbBounds.X = (int)Math.Round(width / 2f - layout.ThumbBounds.Width / 2f);
			// Example, width 17, height 149, position 0.25: Y = round(149 - 37.25 - 8.5) = 103,
			// and the indicator runs from Y 111 to the bar's end with height 38.
			layout.ThumbBounds.Y = (int)Math.Round(layout.BarBounds.Height - (layout.BarBounds.Y + layout.BarBounds.Height * position) - layout.ThumbSize / 2f);
			if (layout.ThumbBounds.Y < 0)
				layout.ThumbBounds.Y = 0;
			if (layout.ThumbBounds.Y > layout.BarBounds.Height - layout.ThumbSize)
				layout.ThumbBounds.Y = layout.BarBounds.Height - (int)layout.ThumbSize;
			layout.IndicatorBounds.Y = layout.ThumbBounds.Y + layout.ThumbBounds.Width / 2;
			layout.IndicatorBounds.Height = layout.BarBounds.Height - layout.IndicatorBounds.Y;
			layout.GradientShift.X = (layout.ThumbSize - layout.BarBounds.Width) / 2f;
			layout.GradientStart.X += layout.GradientShift.X;
		}
		return layout;
	}

	/// <summary>
	/// There is no clamping here: the thumb travels over the bar length minus the image length and
	/// is centered on the indicator's end. Example, width 149, image 20 wide, position 1: the
	/// indicator is 129 + 10 = 139 wide and the thumb X is 129.
	/// </summary>
	internal static ThumbLayout ComputeImageThumbLayout(int width, int height, Orientation orientation, float position, Size imageSize)
	{
		ThumbLayout layout;
		layout.BarBounds = default(Rectangle);
		layout.GradientShift = new PointF(0, 0);
		layout.ThumbBounds = new Rectangle();
		layout.ThumbBounds.Width = imageSize.Width;
		layout.ThumbBounds.Height = imageSize.Height;
		if (orientation == Orientation.Horizontal)
		{
			layout.CornerRadius = (int)Math.Round(height * 0.25714287f);
			layout.BarBounds.Height = (int)Math.Round(height * 0.5f);
			layout.BarBounds.Width = (int)Math.Round(width * 1f);
			layout.BarBounds.X = (int)Math.Round((width - layout.BarBounds.Width) / 2f);
			layout.BarBounds.Y = (int)Math.Round((height - layout.BarBounds.Height) / 2f);
			layout.IndicatorBounds = layout.BarBounds;
			layout.IndicatorBounds.Width = (int)Math.Round((layout.IndicatorBounds.Width - layout.ThumbBounds.Width) * position) + layout.ThumbBounds.Width / 2;
			layout.GradientStart = new PointF(0, layout.BarBounds.Height);
			// ThumbSize still follows the control's cross size and only feeds the gradient shift
			// here.
			layout.ThumbSize = height * 1f;
			layout.ThumbBounds.X = layout.IndicatorBounds.X + layout.IndicatorBounds.Width - layout.ThumbBounds.Width / 2;
			// Integer division centers the image on the bar; a taller image extends past it.
			layout.ThumbBounds.Y = layout.BarBounds.Y + (layout.BarBounds.Height - layout.ThumbBounds.Height) / 2;
			layout.GradientShift.Y = (layout.ThumbSize - layout.BarBounds.Height) / 2f;
			layout.GradientStart.Y += layout.GradientShift.Y;
		}
		else
		{
			layout.CornerRadius = (int)Math.Round(width * 0.25714287f);
			layout.BarBounds.Height = (int)Math.Round(height * 1f);
			layout.BarBounds.Width = (int)Math.Round(width * 0.5f);
			layout.BarBounds.X = (int)Math.Round((width - layout.BarBounds.Width) / 2f);
			layout.BarBounds.Y = (int)Math.Round((height - layout.BarBounds.Height) / 2f);
			layout.IndicatorBounds = layout.BarBounds;
			layout.IndicatorBounds.Height = (int)Math.Round((layout.IndicatorBounds.Height - layout.ThumbBounds.Height) * position) + layout.ThumbBounds.Height / 2;
			// BarBounds.Y is 0 here because the bar is as tall as the box, so the indicator ends
			// at the bottom and the image is centered on its top edge.
			layout.IndicatorBounds.Y = layout.BarBounds.Height - layout.IndicatorBounds.Height;
			layout.GradientStart = new PointF(layout.BarBounds.Width, 0);
			layout.ThumbSize = width * 1f;
			layout.ThumbBounds.X = layout.BarBounds.X + (layout.BarBounds.Width - layout.ThumbBounds.Width) / 2;
			layout.ThumbBounds.Y = layout.IndicatorBounds.Y - layout.ThumbBounds.Height / 2;
			layout.GradientShift.X = (layout.ThumbSize - layout.BarBounds.Width) / 2f;
			layout.GradientStart.X += layout.GradientShift.X;
		}
		return layout;
	}

	/// <summary>
	/// Repeats the layout methods' bar rectangle; TrackBar calls it with the full control size to
	/// get the drag length.
	/// </summary>
	internal static Rectangle ComputeTrackRectangle(int width, int height, Orientation orientation)
	{
		Rectangle track;
		track = new Rectangle();
		if (orientation == Orientation.Horizontal)
		{
			track.Height = (int)Math.Round(height * 0.5f);
			track.Width = (int)Math.Round(width * 1f);
			track.X = (int)Math.Round((width - track.Width) / 2f);
			track.Y = (int)Math.Round((height - track.Height) / 2f);
		}
		else
		{
			track.Height = (int)Math.Round(height * 1f);
			track.Width = (int)Math.Round(width * 0.5f);
			track.X = (int)Math.Round((width - track.Width) / 2f);
			track.Y = (int)Math.Round((height - track.Height) / 2f);
		}
		return track;
	}

	/// <summary>
	/// The square's side is the cross size, and it is placed linearly over the track minus that
	/// side, with vertical using 1 - position. Example, width 150, height 18, position 0.5: X 66, Y
	/// 0.
	/// </summary>
	internal static Rectangle ComputeThumbHitArea(int width, int height, Orientation orientation, float position)
	{
		Rectangle area;
		area = new Rectangle();
		float trackWidth;
		float trackLeft;
		if (orientation == Orientation.Horizontal)
		{
			trackWidth = (int)Math.Round(width * 1f);
			trackLeft = (int)Math.Round((width - trackWidth) / 2f);
			area.Width = area.Height = (int)Math.Round(height * 1f);
			area.X = (int)Math.Round(trackLeft + (trackWidth - area.Width) * position);
			area.Y = (int)Math.Round(height / 2f - area.Height / 2f);
		}
		else
		{
			float trackHeight;
			float trackTop;
			trackHeight = (int)Math.Round(height * 1f);
			trackTop = (int)Math.Round((height - trackHeight) / 2f);
			area.Width = area.Height = (int)Math.Round(width * 1f);
			area.X = (int)Math.Round(width / 2f - area.Width / 2f);
			area.Y = (int)Math.Round(trackTop + (trackHeight - area.Height) * (1f - position));
		}
		return area;
	}
}

/// <summary>
/// Result of the layout methods, read by TrackBar's painting: bar, indicator and thumb rectangles
/// plus the radius for their rounded corners.
/// </summary>
internal struct ThumbLayout
{
	public Rectangle BarBounds;
	public int CornerRadius;
	public float ThumbSize;
	public PointF GradientShift;
	public PointF GradientStart;
	public Rectangle ThumbBounds;
	public Rectangle IndicatorBounds;
}
