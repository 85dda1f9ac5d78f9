/*
 * Layout arithmetic for the slider: from a drawable size, an orientation and a 0..1 position it
 * builds a SliderGeometry. ane is the track, running the full length at half the cross size and
 * centred. anj is the thumb, a square as large as the cross size or the image size when one is
 * given. ank is the track cut off at the thumb centre. anf, ang, anh and ani receive derived
 * sizes. GetTrackRectangle and GetThumbRectangle repeat parts of this arithmetic for TrackBar's
 * mouse handling, with that thumb sliding over the track length minus its own size.
 */
using EvreRex.Common;
using System;
using System.Drawing;
using System.Windows.Forms;

internal sealed class SliderLayout
{
	public static SliderGeometry ComputeSliderLayout(int width, int height, Orientation orientation, float position)
	{
		SliderGeometry layout = default(SliderGeometry);
		layout.ane = new Rectangle(0, 0, 0, 0);
		layout.anh = new FloatPoint(0f, 0f);
		layout.anj = new Rectangle(0, 0, 0, 0);
		if (orientation == Orientation.Horizontal)
		{
			// anf is about 0.257 of the cross size; for example, height 17 gives round(4.37) = 4.
			layout.anf = (int)Math.Round((double)((float)height * 0.25714287f));
			// Half the height, rounded to even; for example, height 17 gives round(8.5) = 8. Y
			// then becomes round(4.5) = 4. The width factor of 1 always makes X equal to 0.
			layout.ane.Height = (int)Math.Round((double)((float)height * 0.5f));
			layout.ane.Width = (int)Math.Round((double)((float)width * 1f));
			layout.ane.X = (int)Math.Round((double)(((float)width - (float)layout.ane.Width) / 2f));
			layout.ane.Y = (int)Math.Round((double)(((float)height - (float)layout.ane.Height) / 2f));
			// ank starts as a copy of the track, and only its length is cut below.
			layout.ank = layout.ane;
			layout.ani = new FloatPoint(0f, (float)layout.ane.Height);
			// ang is the thumb side and equals the full cross size, so the square thumb is taller
			// than the track.
			layout.ang = (float)height * 1f;
			layout.anj.Width = (layout.anj.Height = (int)Math.Round((double)layout.ang));
			// The thumb is centred at position along the track, then clamped inside it. For
			// example, width 149, height 17 and position 0.5 give round(74.5 - 8.5) = 66. Position
			// 1 gives round(140.5) = 140, which exceeds 149 - 17 = 132 and is clamped to 132.
			layout.anj.X = (int)Math.Round((double)((float)layout.ane.X + (float)layout.ane.Width * position - layout.ang / 2f));
			if (layout.anj.X < 0)
			{
				layout.anj.X = 0;
			}
			if ((float)layout.anj.X > (float)layout.ane.Width - layout.ang)
			{
				layout.anj.X = layout.ane.Width - (int)layout.ang;
			}
			layout.anj.Y = (int)Math.Round((double)((float)height / 2f - (float)layout.anj.Height / 2f));
			// The filled part ends at the thumb centre; for example, X 66 and width 17 give 66 + 8
			// = 74.
			layout.ank.Width = layout.anj.X + layout.anj.Width / 2;
			// anh.xb is half the amount by which the thumb exceeds the track's cross size, and
			// ani.xb is shifted by the same amount; for example, (17 - 8) / 2 = 4.5, making ani.xb
			// 12.5.
			layout.anh.xb = (layout.ang - (float)layout.ane.Height) / 2f;
			layout.ani.xb += layout.anh.xb;
		}
		else
		{
			// The vertical case mirrors the horizontal one with width and height swapped.
			layout.anf = (int)Math.Round((double)((float)width * 0.25714287f));
			layout.ane.Height = (int)Math.Round((double)((float)height * 1f));
			layout.ane.Width = (int)Math.Round((double)((float)width * 0.5f));
			layout.ane.X = (int)Math.Round((double)(((float)width - (float)layout.ane.Width) / 2f));
			layout.ane.Y = (int)Math.Round((double)(((float)height - (float)layout.ane.Height) / 2f));
			layout.ank = layout.ane;
			layout.ani = new FloatPoint((float)layout.ane.Width, 0f);
			layout.ang = (float)width * 1f;
			layout.anj.Width = (layout.anj.Height = (int)Math.Round((double)layout.ang));
			layout.anj.X = (int)Math.Round((double)((float)width / 2f - (float)layout.anj.Width / 2f));
			// Measured from the bottom: position 0 puts the thumb centre on the track's bottom
			// edge and position 1 on its top, before clamping. For example, height 149, width 17
			// and position 0.25 give round(149 - 37.25 - 8.5) = 103.
			layout.anj.Y = (int)Math.Round((double)((float)layout.ane.Height - ((float)layout.ane.Y + (float)layout.ane.Height * position) - layout.ang / 2f));
			if (layout.anj.Y < 0)
			{
				layout.anj.Y = 0;
			}
			if ((float)layout.anj.Y > (float)layout.ane.Height - layout.ang)
			{
				layout.anj.Y = layout.ane.Height - (int)layout.ang;
			}
			// The filled part runs from the thumb centre down to the track bottom; for example, Y
			// 103 gives ank.Y 111 and a height of 38.
			layout.ank.Y = layout.anj.Y + layout.anj.Width / 2;
			layout.ank.Height = layout.ane.Height - layout.ank.Y;
			layout.anh.xa = (layout.ang - (float)layout.ane.Width) / 2f;
			layout.ani.xa += layout.anh.xa;
		}
		return layout;
	}

	/// <summary>
	/// Same track arithmetic as ComputeSliderLayout, but the thumb takes the image's size and
	/// travels only over the track length minus that size. For positions within 0..1 it therefore
	/// stays inside the track without clamping.
	/// </summary>
	public static SliderGeometry ComputeSliderLayoutWithImage(int width, int height, Orientation orientation, float position, Size thumbSize)
	{
		SliderGeometry layout = default(SliderGeometry);
		layout.ane = new Rectangle(0, 0, 0, 0);
		layout.anh = new FloatPoint(0f, 0f);
		layout.anj = new Rectangle(0, 0, 0, 0);
		layout.anj.Width = thumbSize.Width;
		layout.anj.Height = thumbSize.Height;
		if (orientation == Orientation.Horizontal)
		{
			layout.anf = (int)Math.Round((double)((float)height * 0.25714287f));
			layout.ane.Height = (int)Math.Round((double)((float)height * 0.5f));
			layout.ane.Width = (int)Math.Round((double)((float)width * 1f));
			layout.ane.X = (int)Math.Round((double)(((float)width - (float)layout.ane.Width) / 2f));
			layout.ane.Y = (int)Math.Round((double)(((float)height - (float)layout.ane.Height) / 2f));
			layout.ank = layout.ane;
			// For example, track 149, image width 20 and position 0.5 give round(129 * 0.5) =
			// round(64.5) = 64, and adding 10 gives 74.
			layout.ank.Width = (int)Math.Round((double)((float)(layout.ank.Width - layout.anj.Width) * position)) + layout.anj.Width / 2;
			layout.ani = new FloatPoint(0f, (float)layout.ane.Height);
			layout.ang = (float)height * 1f;
			// The image is centred on the end of the filled part: 74 - 10 = 64 in the example
			// above.
			layout.anj.X = layout.ank.X + layout.ank.Width - layout.anj.Width / 2;
			// Centred across the track, with integer division dropping a half pixel. An image
			// taller than the track gets a negative offset; for example, 4 + (8 - 20) / 2 = -2.
			layout.anj.Y = layout.ane.Y + (layout.ane.Height - layout.anj.Height) / 2;
			layout.anh.xb = (layout.ang - (float)layout.ane.Height) / 2f;
			layout.ani.xb += layout.anh.xb;
		}
		else
		{
			layout.anf = (int)Math.Round((double)((float)width * 0.25714287f));
			layout.ane.Height = (int)Math.Round((double)((float)height * 1f));
			layout.ane.Width = (int)Math.Round((double)((float)width * 0.5f));
			layout.ane.X = (int)Math.Round((double)(((float)width - (float)layout.ane.Width) / 2f));
			layout.ane.Y = (int)Math.Round((double)(((float)height - (float)layout.ane.Height) / 2f));
			layout.ank = layout.ane;
			// The vertical fill grows upward from the track bottom, and ank.Y is set to the
			// remaining distance from the top.
			layout.ank.Height = (int)Math.Round((double)((float)(layout.ank.Height - layout.anj.Height) * position)) + layout.anj.Height / 2;
			layout.ank.Y = layout.ane.Height - layout.ank.Height;
			layout.ani = new FloatPoint((float)layout.ane.Width, 0f);
			layout.ang = (float)width * 1f;
			layout.anj.X = layout.ane.X + (layout.ane.Width - layout.anj.Width) / 2;
			layout.anj.Y = layout.ank.Y - layout.anj.Height / 2;
			layout.anh.xa = (layout.ang - (float)layout.ane.Width) / 2f;
			layout.ani.xa += layout.anh.xa;
		}
		return layout;
	}

	/// <summary>
	/// Uses the same formulas as the track in the layout methods; TrackBar passes the full control
	/// size and uses the length to turn drag pixels into value steps.
	/// </summary>
	public static Rectangle GetTrackRectangle(int width, int height, Orientation orientation)
	{
		Rectangle track = new Rectangle(0, 0, 0, 0);
		if (orientation == Orientation.Horizontal)
		{
			track.Height = (int)Math.Round((double)((float)height * 0.5f));
			track.Width = (int)Math.Round((double)((float)width * 1f));
			track.X = (int)Math.Round((double)(((float)width - (float)track.Width) / 2f));
			track.Y = (int)Math.Round((double)(((float)height - (float)track.Height) / 2f));
		}
		else
		{
			track.Height = (int)Math.Round((double)((float)height * 1f));
			track.Width = (int)Math.Round((double)((float)width * 0.5f));
			track.X = (int)Math.Round((double)(((float)width - (float)track.Width) / 2f));
			track.Y = (int)Math.Round((double)(((float)height - (float)track.Height) / 2f));
		}
		return track;
	}

	public static Rectangle GetThumbRectangle(int width, int height, Orientation orientation, float position)
	{
		Rectangle thumb = default(Rectangle);
		if (orientation == Orientation.Horizontal)
		{
			float trackLength = (float)((int)Math.Round((double)((float)width * 1f)));
			float trackStart = (float)((int)Math.Round((double)(((float)width - trackLength) / 2f)));
			thumb.Width = (thumb.Height = (int)Math.Round((double)((float)height * 1f)));
			// No clamp is needed because the range already excludes the thumb size; for example,
			// width 150, height 18 and position 0.5 give X = round(132 * 0.5) = 66.
			thumb.X = (int)Math.Round((double)(trackStart + (trackLength - (float)thumb.Width) * position));
			thumb.Y = (int)Math.Round((double)((float)height / 2f - (float)thumb.Height / 2f));
		}
		else
		{
			float trackLength = (float)((int)Math.Round((double)((float)height * 1f)));
			float trackStart = (float)((int)Math.Round((double)(((float)height - trackLength) / 2f)));
			thumb.Width = (thumb.Height = (int)Math.Round((double)((float)width * 1f)));
			thumb.X = (int)Math.Round((double)((float)width / 2f - (float)thumb.Width / 2f));
			// Using 1 - position puts the minimum at the bottom; for example, height 150, width 18
			// and position 0 give Y 132.
			thumb.Y = (int)Math.Round((double)(trackStart + (trackLength - (float)thumb.Height) * (1f - position)));
		}
		return thumb;
	}
}
