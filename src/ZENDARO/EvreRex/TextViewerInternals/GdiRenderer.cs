/*
 * Draws circles, ellipses, lines, polylines, polygons and rectangles with some corners rounded,
 * each either through a native graphics object opened on the Graphics object's HDC or through
 * System.Drawing and DrawingHelper. Every public drawing method tests managedMode and
 * NativeInterop.ManagedOnly at call time, so the path can change between calls. The native path
 * gets the HDC, draws, disposes the native graphics object and then releases the HDC. All
 * instances share one native startup token guarded by tokenLock: the constructor starts the
 * session while the token is zero, and DisposeCore or ReleaseToken shuts it down. Each instance
 * keeps its own smoothing mode for native strokes.
 */
using System;
using System.Drawing;
using EvreRex.TextViewer;
using EvreRex.Common.Drawing;
using SmoothingMode = EvreRex.MonthCalendar.SmoothingMode;
using NativePoint = System.Drawing.PointF;
using NativePointInt = System.Drawing.Point;
using StartupInput = EvreRex.MonthCalendarInternals.RenderOptions;
using StartupOutput = EvreRex.MonthCalendarInternals.NativePair;

namespace EvreRex.TextViewerInternals;

/// <summary>
/// Draws shapes through the native graphics layer, or through System.Drawing when managedMode or
/// NativeInterop.ManagedOnly is set.
/// </summary>
internal sealed class GdiRenderer : IDisposable
{
	/// <summary>
	/// When set before the first instance is built, it stops the constructor from starting the
	/// native session. DisposeCore and ReleaseToken test it too, so turning it on while a session
	/// is open leaves that session running.
	/// </summary>
	internal static bool managedMode;
	/// <summary>
	/// The startup token is static, so every instance shares one native session; disposing the
	/// last live instance shuts it down for all of them.
	/// </summary>
	private static IntPtr token = IntPtr.Zero;
	/// <summary>
	/// Serializes the constructor, ReleaseToken and DisposeCore, which all read and write token and
	/// liveCount.
	/// </summary>
	private static readonly object tokenLock = new object();
	/// <summary>
	/// Counts instances constructed and not yet disposed; DisposeCore shuts the session down when
	/// it reaches zero. ReleaseToken does not change it.
	/// </summary>
	private static int liveCount;
	/// <summary>
	/// Receives the second output of the native startup call, alongside the token.
	/// </summary>
	private static StartupOutput startupOutput;
	/// <summary>
	/// Per instance, set only through SetSmoothing and passed to the native graphics object before
	/// many native strokes; the managed path never reads it.
	/// </summary>
	private SmoothingMode smoothingMode;
	/// <summary>
	/// Makes DisposeCore decrement liveCount at most once per instance.
	/// </summary>
	private bool disposed;
	public GdiRenderer() {
		// Starts the native layer only once, while the shared token is still zero; later instances
		// reuse that token.
		lock (tokenLock)
		{
			// If NativeInterop cannot load the library, Startup leaves token zero and sets
			// ManagedOnly, so each later constructor repeats the attempt while drawing goes
			// through System.Drawing.
			if (!managedMode && token == IntPtr.Zero)
			{
				NativeInterop.Startup(out token, new StartupInput(), out startupOutput);
			}
			// Counted in managed mode too, so liveCount matches the instances not yet disposed
			// whichever path they draw with.
			liveCount++;
		}
	}
	/// <summary>
	/// Ends the shared session at once, whatever liveCount is. Because token becomes zero, a later
	/// DisposeCore skips the shutdown, and an instance built afterwards starts a fresh session.
	/// </summary>
	public void ReleaseToken()
	{
		lock (tokenLock)
		{
			if (!managedMode && token != IntPtr.Zero)
			{
				NativeInterop.Shutdown(token);
				token = IntPtr.Zero;
			}
		}
	}
	/// <summary>
	/// DisposeCore does the counting and shutdown under the lock; calling Dispose twice decrements
	/// liveCount only once.
	/// </summary>
	public void Dispose()
	{
		this.DisposeCore(true);
		GC.SuppressFinalize(this);
	}
	/// <summary>
	/// Both paths draw a circle on the shorter side of bounds, inset by an amount derived from the
	/// pen width; the managed and native insets differ, as the comments on each helper show.
	/// </summary>
	public void DrawCircle(Graphics graphics, Color color, Rectangle bounds, float width)
	{
		if (managedMode || NativeInterop.ManagedOnly)
		{
			DrawCircleManaged(graphics, color, bounds, width);
		}
		else
		{
			DrawCircleNative(graphics, color, bounds, width);
		}
	}
	/// <summary>
	/// Unlike DrawCircle it keeps the bounds as given, so a non-square rectangle gives an ellipse,
	/// and neither path applies smoothingMode.
	/// </summary>
	public void StrokeEllipse(Graphics graphics, Color color, Rectangle bounds, float width)
	{
		if (managedMode || NativeInterop.ManagedOnly)
		{
			using Pen pen = new Pen(color, width);
			graphics.DrawEllipse(pen, bounds);
		}
		else
		{
			StrokeEllipseNative(graphics, color, bounds, width);
		}
	}
	/// <summary>
	/// Both gradient fills go to GradientPainter on every call; managedMode and ManagedOnly are not
	/// consulted.
	/// </summary>
	public void FillBitmapGradient(Bitmap bitmap, Rectangle bounds, Color startColor, Color endColor)
	{
		GradientPainter.FillBitmap(bitmap, bounds, startColor, endColor);
	}
	public void FillRectGradient(Graphics graphics, Rectangle bounds, Color startColor, Color endColor)
	{
		GradientPainter.FillGraphics(graphics, bounds, startColor, endColor);
	}
	/// <summary>
	/// The coordinates are truncated to int on both paths, so 2.9 draws at 2 and -0.5 at 0.
	/// </summary>
	public void StrokeLine(Graphics graphics, Color color, float x1, float y1, float x2, float y2, float width)
	{
		if (managedMode || NativeInterop.ManagedOnly)
		{
			using Pen pen = new Pen(color, width);
			graphics.DrawLine(pen, (int)x1, (int)y1, (int)x2, (int)y2);
		}
		else
		{
			DrawLineNative(graphics, color, x1, y1, x2, y2, width);
		}
	}
	/// <summary>
	/// The managed path hands the array straight to Graphics.DrawLines; the native path first
	/// copies it into float points.
	/// </summary>
	public void StrokePolyline(Graphics graphics, Point[] points, Color color, float width)
	{
		if (managedMode || NativeInterop.ManagedOnly)
		{
			DrawLinesManaged(graphics, points, color, width);
		}
		else
		{
			DrawLinesNative(graphics, points, color, width);
		}
	}
	/// <summary>
	/// The native path only strokes the rounded outline with a pen and fills nothing; the managed
	/// path truncates radius to int.
	/// </summary>
	public void FillRoundRect(Graphics graphics, Rectangle bounds, float radius, Color color, float width)
	{
		if (managedMode || NativeInterop.ManagedOnly)
		{
			DrawRoundRectManaged(graphics, bounds, radius, color, width);
		}
		else
		{
			DrawRoundRectNative(graphics, bounds, radius, color, width);
		}
	}
	public void FillCircleGradient(Graphics graphics, Rectangle bounds, InkColor ink, Color borderColor, float borderWidth, GradientFillDirection direction)
	{
		// The managed path trims the bounds to a square on the shorter side, so that a radius of
		// half the width gives a full circle.
		if (managedMode || NativeInterop.ManagedOnly)
		{
			// Example: 30x20 bounds become 20x20 with radius 10; the native path squares the
			// bounds the same way in FillCircleGradientSquare.
			if (bounds.Height > bounds.Width)
			{
				bounds.Height = bounds.Width;
			}
			else
			{
				bounds.Width = bounds.Height;
			}
			// Integer division: a 21-pixel side gives radius 10.
			FillRoundGradientManaged(graphics, bounds, bounds.Width / 2, ink, borderColor, borderWidth, direction);
		}
		else
		{
			FillCircleGradientSquare(graphics, bounds, ink, borderColor, borderWidth, direction);
		}
	}
	public void FillCircleSolid(Graphics graphics, Color color, Rectangle bounds)
	{
		if (managedMode || NativeInterop.ManagedOnly)
		{
			using (SolidBrush brush = new SolidBrush(color))
			{
				// Shrinks the bounds by one pixel because FillEllipse covers Width + 1 by Height +
				// 1 pixels; a 10x10 box then fills 10x10.
				bounds.Width--;
				bounds.Height--;
				graphics.FillEllipse(brush, bounds);
			}
		}
		else
		{
			FillEllipseNative(graphics, color, bounds);
		}
	}
	public void FillPolygonSolid(Graphics graphics, Color color, Point[] points)
	{
		if (managedMode || NativeInterop.ManagedOnly)
		{
			using (SolidBrush brush = new SolidBrush(color))
			{
				graphics.FillPolygon(brush, points);
				return;
			}
		}
		// The HDC must be released on every path, including the early managed return, or the
		// Graphics object stays locked.
		IntPtr hdc = graphics.GetHdc();
		// The using block disposes the native graphics object before ReleaseHdc runs; every native
		// helper here keeps that order.
		using (NativeGraphics gViewer = NativeGraphics.FromHdc((NativeHdc)hdc))
		{
			NativePoint[] nativePoints = new NativePoint[points.Length];
			for (int i = 0; i < points.Length; i++)
			{
				nativePoints[i] = new NativePoint(points[i].X, points[i].Y);
			}
			gViewer.SetSmoothingMode(smoothingMode);
			using NativeBrush brush = new NativeBrush(color);
			gViewer.FillPolygon(brush, nativePoints);
		}
		graphics.ReleaseHdc(hdc);
	}
	/// <summary>
	/// Rounds the top corners. Its native variant fills the full bounds even when a border is
	/// drawn, unlike the left, right, bottom and all-corner fills.
	/// </summary>
	public void FillBoxGradient(Graphics graphics, Rectangle bounds, float radius, InkColor ink, Color borderColor, float borderWidth, GradientFillDirection direction)
	{
		if (managedMode || NativeInterop.ManagedOnly)
		{
			FillBoxGradientManaged(graphics, bounds, radius, ink, borderColor, borderWidth, direction);
		}
		else
		{
			FillBoxGradientNative(graphics, bounds, radius, ink, borderColor, borderWidth, direction);
		}
	}
	/// <summary>
	/// Rounds the bottom corners; its native variant applies radius without any cap.
	/// </summary>
	public void FillCornerGradient(Graphics graphics, Rectangle bounds, float radius, InkColor ink, Color borderColor, float borderWidth, GradientFillDirection direction)
	{
		if (managedMode || NativeInterop.ManagedOnly)
		{
			FillCornerGradientManaged(graphics, bounds, radius, ink, borderColor, borderWidth, direction);
		}
		else
		{
			FillCornerGradientNative(graphics, bounds, radius, ink, borderColor, borderWidth, direction);
		}
	}
	/// <summary>
	/// Rounds the left corners, with the radius capped at half the width on the native path.
	/// </summary>
	public void FillRoundedGradient(Graphics graphics, Rectangle bounds, float radius, InkColor ink, Color borderColor, float borderWidth, GradientFillDirection direction)
	{
		if (managedMode || NativeInterop.ManagedOnly)
		{
			FillRoundedGradientManaged(graphics, bounds, radius, ink, borderColor, borderWidth, direction);
		}
		else
		{
			FillRoundedGradientNative(graphics, bounds, radius, ink, borderColor, borderWidth, direction);
		}
	}
	/// <summary>
	/// Shortcut with a 1-pixel border and a top-to-bottom gradient.
	/// </summary>
	public void FillRoundedGradientDefault(Graphics graphics, Rectangle bounds, float radius, InkColor ink, Color borderColor)
	{
		FillRoundedGradient(graphics, bounds, radius, ink, borderColor, 1f, GradientFillDirection.TopToBottom);
	}
	/// <summary>
	/// Rounds the right corners, with the same half-width radius cap as the left-rounded shape on
	/// the native path.
	/// </summary>
	public void FillPanelGradient(Graphics graphics, Rectangle bounds, float radius, InkColor ink, Color borderColor, float borderWidth, GradientFillDirection direction)
	{
		if (managedMode || NativeInterop.ManagedOnly)
		{
			FillPanelGradientManaged(graphics, bounds, radius, ink, borderColor, borderWidth, direction);
		}
		else
		{
			FillPanelGradientNative(graphics, bounds, radius, ink, borderColor, borderWidth, direction);
		}
	}
	/// <summary>
	/// Same defaults as FillRoundedGradientDefault, for the right-rounded shape.
	/// </summary>
	public void FillPanelGradientDefault(Graphics graphics, Rectangle bounds, float radius, InkColor ink, Color borderColor)
	{
		FillPanelGradient(graphics, bounds, radius, ink, borderColor, 1f, GradientFillDirection.TopToBottom);
	}
	/// <summary>
	/// Rounds all four corners with the caller's radius; unlike FillCircleGradient it does not
	/// square the bounds, so the result is a circle only for square bounds with radius at half the
	/// side.
	/// </summary>
	public void FillCircleOrGradient(Graphics graphics, Rectangle bounds, float radius, InkColor ink, Color borderColor, float borderWidth, GradientFillDirection direction)
	{
		if (managedMode || NativeInterop.ManagedOnly)
		{
			FillRoundGradientManaged(graphics, bounds, radius, ink, borderColor, borderWidth, direction);
		}
		else
		{
			FillRoundGradientNative(graphics, bounds, radius, ink, borderColor, borderWidth, direction);
		}
	}
	/// <summary>
	/// Ignored when only managed drawing is available, so smoothingMode keeps its default value
	/// there.
	/// </summary>
	public void SetSmoothing(SmoothingMode mode)
	{
		if (!NativeInterop.ManagedOnly)
		{
			smoothingMode = mode;
		}
	}
	/// <summary>
	/// Builds stops at 0, 50 and 100. Color2 and Color3 are added only when they are not
	/// Color.Empty, so the result holds two to four stops, and both middle stops can sit at 50.
	/// </summary>
	private GradientStopCollection CreateStops(InkColor ink, GradientFillDirection direction)
	{
		GradientStopCollection stops = new GradientStopCollection();
		stops.Direction = direction;
		// Color1 and Color4 are added unconditionally, even when they are Color.Empty.
		stops.AddStop(new GradientStop(0, ink.Color1));
		// Example: Color2 set and Color3 empty gives three stops, 0 with Color1, 50 with Color2
		// and 100 with Color4.
		Color color = ink.Color2;
		if (!color.Equals(Color.Empty))
		{
			stops.AddStop(new GradientStop(50, ink.Color2));
		}
		if (!ink.Color3.Equals(Color.Empty))
		{
			stops.AddStop(new GradientStop(50, ink.Color3));
		}
		stops.AddStop(new GradientStop(100, ink.Color4));
		return stops;
	}
	private void DrawLineNative(Graphics graphics, Color color, float x1, float y1, float x2, float y2, float width)
	{
		// Unlike the managed path, this one applies smoothingMode before the line.
		IntPtr hdc = graphics.GetHdc();
		using (NativeGraphics gViewer = NativeGraphics.FromHdc((NativeHdc)hdc))
		{
			gViewer.SetSmoothingMode(smoothingMode);
			using NativePen pen = new NativePen(color, width);
			gViewer.DrawLine(pen, new NativePointInt((int)x1, (int)y1), new NativePointInt((int)x2, (int)y2));
		}
		graphics.ReleaseHdc(hdc);
	}
	private void DrawLinesNative(Graphics graphics, Point[] points, Color color, float width)
	{
		// Copies each point field by field into a new float array; smoothingMode is not applied
		// before the native DrawLines.
		NativePoint[] nativePoints = new NativePoint[points.Length];
		for (int i = 0; i < points.Length; i++)
		{
			nativePoints[i].X = points[i].X;
			nativePoints[i].Y = points[i].Y;
		}
		IntPtr hdc = graphics.GetHdc();
		using (NativeGraphics gViewer = NativeGraphics.FromHdc((NativeHdc)hdc))
		{
			using NativePen pen = new NativePen(color, width);
			gViewer.DrawLines(pen, nativePoints);
		}
		graphics.ReleaseHdc(hdc);
	}
	private void DrawLinesManaged(Graphics graphics, Point[] points, Color color, float width)
	{
		using Pen pen = new Pen(color, width);
		graphics.DrawLines(pen, points);
	}
	private void FillRoundedGradientNative(Graphics graphics, Rectangle bounds, float radius, InkColor ink, Color borderColor, float borderWidth, GradientFillDirection direction)
	{
		// rect keeps a float copy of bounds for the border, while the fill below uses the integer
		// bounds.
		RectangleF rect = bounds;
		IntPtr hdc = graphics.GetHdc();
		using (NativeGraphics gViewer = new NativeGraphics((NativeHdc)hdc))
		{
			gViewer.SetSmoothingMode(SmoothingMode.SmoothingModeDefault);
			GradientStopCollection gColor = CreateStops(ink, direction);
			float cappedRadius = radius;
			// Caps the corner radius at half the width, so opposite corners cannot overlap; width
			// 20 with radius 15 gives radius 10.
			if (radius > bounds.Width / 2)
			{
				cappedRadius = bounds.Width / 2;
			}
			// When a visible border will be drawn, the fill is made one pixel shorter so the
			// stroke covers the bottom edge.
			if (borderWidth > 0f && borderColor != Color.Transparent && borderColor != Color.Empty)
			{
				gViewer.FillGradientShape(gColor, bounds.X, bounds.Y, bounds.Width, bounds.Height - 1, RoundedCorners.Left, cappedRadius);
			}
			else
			{
				gViewer.FillGradientShape(gColor, bounds.X, bounds.Y, bounds.Width, bounds.Height, RoundedCorners.Left, cappedRadius);
			}
			// The fill always uses the default smoothing; the caller's smoothing mode is restored
			// only for the border stroke.
			gViewer.SetSmoothingMode(smoothingMode);
			// The stroke runs whenever borderColor is not Transparent; unlike the fill test above,
			// it does not check the width or Color.Empty.
			if (!Color.Transparent.Equals(borderColor))
			{
				using (NativePen pen = new NativePen(borderColor, borderWidth))
				{
					// Shifts the border inward by floor((w - 1) / 2) and shrinks it by that plus w
					// / 2. With w = 3 it moves in 1 and shrinks by 2.5, so the stroke stays inside
					// the bounds.
					gViewer.DrawShape(pen, rect.X + (int)Math.Floor((borderWidth - 1f) / 2f), rect.Y + (int)Math.Floor((borderWidth - 1f) / 2f), rect.Width - (int)Math.Floor((borderWidth - 1f) / 2f) - borderWidth / 2f, rect.Height - (int)Math.Floor((borderWidth - 1f) / 2f) - borderWidth / 2f, RoundedCorners.Left, cappedRadius);
				}
			}
		}
		graphics.ReleaseHdc(hdc);
	}
	private void FillRoundedGradientManaged(Graphics graphics, Rectangle bounds, float radius, InkColor ink, Color borderColor, float borderWidth, GradientFillDirection direction)
	{
		DrawingHelper.FillRoundedRectangleLeft(graphics, bounds, (int)radius, ink, borderColor, borderWidth, direction);
	}
	private void FillPanelGradientNative(Graphics graphics, Rectangle bounds, float radius, InkColor ink, Color borderColor, float borderWidth, GradientFillDirection direction)
	{
		RectangleF rect = bounds;
		IntPtr hdc = graphics.GetHdc();
		using (NativeGraphics gViewer = new NativeGraphics((NativeHdc)hdc))
		{
			gViewer.SetSmoothingMode(SmoothingMode.SmoothingModeDefault);
			GradientStopCollection gColor = CreateStops(ink, direction);
			float cappedRadius = radius;
			// Same cap as the left-rounded shape: width 21 with radius 15 gives 10 by integer
			// division.
			if (radius > bounds.Width / 2)
			{
				cappedRadius = bounds.Width / 2;
			}
			if (borderWidth > 0f && borderColor != Color.Transparent && borderColor != Color.Empty)
			{
				// With a visible border the fill loses one pixel of width rather than height, so
				// the stroke covers the right edge.
				gViewer.FillGradientShape(gColor, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height, RoundedCorners.Right, cappedRadius);
			}
			else
			{
				gViewer.FillGradientShape(gColor, bounds.X, bounds.Y, bounds.Width, bounds.Height, RoundedCorners.Right, cappedRadius);
			}
			gViewer.SetSmoothingMode(smoothingMode);
			if (!Color.Transparent.Equals(borderColor))
			{
				using (NativePen pen = new NativePen(borderColor, borderWidth))
				{
					// Same inset as the left-rounded border: with w = 1 there is no shift, and the
					// shape shrinks by 0.5.
					gViewer.DrawShape(pen, rect.X + (int)Math.Floor((borderWidth - 1f) / 2f), rect.Y + (int)Math.Floor((borderWidth - 1f) / 2f), rect.Width - (int)Math.Floor((borderWidth - 1f) / 2f) - borderWidth / 2f, rect.Height - (int)Math.Floor((borderWidth - 1f) / 2f) - borderWidth / 2f, RoundedCorners.Right, cappedRadius);
				}
			}
		}
		graphics.ReleaseHdc(hdc);
	}
	private void FillPanelGradientManaged(Graphics graphics, Rectangle bounds, float radius, InkColor ink, Color borderColor, float borderWidth, GradientFillDirection direction)
	{
		DrawingHelper.FillRoundedRectangleRight(graphics, bounds, (int)radius, ink, borderColor, borderWidth, direction);
	}
	private void FillCornerGradientNative(Graphics graphics, Rectangle bounds, float radius, InkColor ink, Color borderColor, float borderWidth, GradientFillDirection direction)
	{
		RectangleF rect = bounds;
		IntPtr hdc = graphics.GetHdc();
		using (NativeGraphics gViewer = new NativeGraphics((NativeHdc)hdc))
		{
			gViewer.SetSmoothingMode(SmoothingMode.SmoothingModeDefault);
			GradientStopCollection gColor = CreateStops(ink, direction);
			// No radius cap here; with a visible border the fill loses one pixel in both width and
			// height.
			if (borderWidth > 0f && borderColor != Color.Transparent && borderColor != Color.Empty)
			{
				gViewer.FillGradientShape(gColor, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1, RoundedCorners.Bottom, radius);
			}
			else
			{
				gViewer.FillGradientShape(gColor, bounds.X, bounds.Y, bounds.Width, bounds.Height, RoundedCorners.Bottom, radius);
			}
			gViewer.SetSmoothingMode(smoothingMode);
			if (!Color.Transparent.Equals(borderColor))
			{
				using (NativePen pen = new NativePen(borderColor, borderWidth))
				{
					// With w = 2 the border shifts in by floor(0.5) = 0 and shrinks by 1.
					gViewer.DrawShape(pen, rect.X + (int)Math.Floor((borderWidth - 1f) / 2f), rect.Y + (int)Math.Floor((borderWidth - 1f) / 2f), rect.Width - (int)Math.Floor((borderWidth - 1f) / 2f) - borderWidth / 2f, rect.Height - (int)Math.Floor((borderWidth - 1f) / 2f) - borderWidth / 2f, RoundedCorners.Bottom, radius);
				}
			}
		}
		graphics.ReleaseHdc(hdc);
	}
	private void FillCornerGradientManaged(Graphics graphics, Rectangle bounds, float radius, InkColor ink, Color borderColor, float borderWidth, GradientFillDirection direction)
	{
		DrawingHelper.FillRoundedRectangleLower(graphics, bounds, (int)radius, ink, borderColor, borderWidth, direction);
	}
	private void FillBoxGradientNative(Graphics graphics, Rectangle bounds, float radius, InkColor ink, Color borderColor, float borderWidth, GradientFillDirection direction)
	{
		RectangleF rect = bounds;
		IntPtr hdc = graphics.GetHdc();
		using (NativeGraphics gViewer = new NativeGraphics((NativeHdc)hdc))
		{
			// The stops are built before the default smoothing is set here; CreateStops does not
			// use gViewer, so the order makes no difference.
			GradientStopCollection gColor = CreateStops(ink, direction);
			gViewer.SetSmoothingMode(SmoothingMode.SmoothingModeDefault);
			float cappedRadius = radius;
			// This shape caps the radius at half the height rather than the width.
			if (radius > bounds.Height / 2)
			{
				// Example: height 15 with radius 12 gives 7, by integer division.
				cappedRadius = bounds.Height / 2;
			}
			gViewer.FillGradientShape(gColor, bounds.X, bounds.Y, bounds.Width, bounds.Height, RoundedCorners.Top, cappedRadius);
			gViewer.SetSmoothingMode(smoothingMode);
			if (!Color.Transparent.Equals(borderColor))
			{
				using (NativePen pen = new NativePen(borderColor, borderWidth))
				{
					// This border starts at the unshifted corner and only shrinks by w / 2; with w
					// = 2 it spans (x, y, width - 1, height - 1).
					gViewer.DrawShape(pen, rect.X, rect.Y, rect.Width - borderWidth / 2f, rect.Height - borderWidth / 2f, RoundedCorners.Top, cappedRadius);
				}
			}
		}
		graphics.ReleaseHdc(hdc);
	}
	private void FillBoxGradientManaged(Graphics graphics, Rectangle bounds, float radius, InkColor ink, Color borderColor, float borderWidth, GradientFillDirection direction)
	{
		DrawingHelper.FillRoundedRectangleUpper(graphics, bounds, (int)radius, ink, borderColor, borderWidth, direction);
	}
	private void FillRoundGradientNative(Graphics graphics, Rectangle bounds, float radius, InkColor ink, Color borderColor, float borderWidth, GradientFillDirection direction)
	{
		RectangleF rect = bounds;
		IntPtr hdc = graphics.GetHdc();
		using (NativeGraphics gViewer = new NativeGraphics((NativeHdc)hdc))
		{
			// No smoothing mode is set before this fill; smoothingMode is applied only before the
			// border.
			GradientStopCollection gColor = CreateStops(ink, direction);
			if (borderWidth > 0f && borderColor != Color.Transparent && borderColor != Color.Empty)
			{
				// When a border will be drawn, the fill shrinks by half the border width so the
				// stroke covers its outer edge.
				gViewer.FillGradientRoundRect(gColor, new RectangleF(bounds.X, bounds.Y, bounds.Width - borderWidth / 2f, bounds.Height - borderWidth / 2f), radius);
			}
			else
			{
				// Without a border the fill takes the whole float rect, and radius is used
				// uncapped.
				gViewer.FillGradientRoundRect(gColor, rect, radius);
			}
			gViewer.SetSmoothingMode(smoothingMode);
			if (!Color.Transparent.Equals(borderColor))
			{
				using (NativePen pen = new NativePen(borderColor, borderWidth))
				{
					// The border uses the same w / 2 shrink as the bordered fill, so both end at
					// the same right and bottom edges; with w = 2 that is 1 pixel.
					gViewer.DrawRoundRect(pen, rect.X, rect.Y, rect.Width - borderWidth / 2f, rect.Height - borderWidth / 2f, radius);
				}
			}
		}
		graphics.ReleaseHdc(hdc);
	}
	private void FillRoundGradientManaged(Graphics graphics, Rectangle bounds, float radius, InkColor ink, Color borderColor, float borderWidth, GradientFillDirection direction)
	{
		DrawingHelper.FillRoundedRect(graphics, bounds, (int)radius, ink, borderColor, borderWidth, direction);
	}
	private void DrawRoundRectNative(Graphics graphics, Rectangle bounds, float radius, Color color, float width)
	{
		RectangleF rectangleF = bounds;
		IntPtr hdc = graphics.GetHdc();
		using (NativeGraphics gViewer = new NativeGraphics((NativeHdc)hdc))
		{
			gViewer.SetSmoothingMode(smoothingMode);
			using (NativePen pen = new NativePen(color, width))
			{
				// Strokes the exact bounds with no inset for the pen width, unlike the bordered
				// fills.
				gViewer.DrawRoundRect(pen, rectangleF.X, rectangleF.Y, rectangleF.Width, rectangleF.Height, radius);
			}
		}
		graphics.ReleaseHdc(hdc);
	}
	private void DrawRoundRectManaged(Graphics graphics, Rectangle bounds, float radius, Color color, float width)
	{
		// radius is truncated to int, so 4.7 becomes 4.
		DrawingHelper.DrawRoundedRect(graphics, bounds, (int)radius, color, width);
	}
	private void StrokeEllipseNative(Graphics graphics, Color color, Rectangle bounds, float width)
	{
		IntPtr hdc = graphics.GetHdc();
		using (NativeGraphics gViewer = NativeGraphics.FromHdc((NativeHdc)hdc))
		{
			using NativePen pen = new NativePen(color, width);
			gViewer.DrawEllipse(pen, bounds.X, bounds.Y, bounds.Width, bounds.Height);
		}
		graphics.ReleaseHdc(hdc);
	}
	private void FillEllipseNative(Graphics graphics, Color color, Rectangle bounds)
	{
		IntPtr hdc = graphics.GetHdc();
		using (NativeGraphics gViewer = NativeGraphics.FromHdc((NativeHdc)hdc))
		{
			using NativeBrush brush = new NativeBrush(color);
			// bounds is used without the one-pixel shrink that the managed path of FillCircleSolid
			// applies.
			gViewer.FillEllipse(brush, bounds.X, bounds.Y, bounds.Width, bounds.Height);
		}
		graphics.ReleaseHdc(hdc);
	}
	private void DrawCircleNative(Graphics graphics, Color color, Rectangle bounds, float width)
	{
		IntPtr hdc = graphics.GetHdc();
		using (NativeGraphics gViewer = NativeGraphics.FromHdc((NativeHdc)hdc))
		{
			gViewer.SetSmoothingMode(smoothingMode);
			using NativePen pen = new NativePen(color, width);
			// Uses the shorter side as the diameter. It moves the circle in by floor(w / 2) and
			// reduces the diameter by ceil(w); with w = 3 that is an offset of 1 and a diameter
			// reduced by 3.
			if (bounds.Height <= bounds.Width)
			{
				// Example: 30x20 bounds with w = 2 give a circle at (x + 1, y + 1) with diameter
				// 18.
				gViewer.DrawCircle(pen, (float)bounds.X + (float)(int)Math.Floor(width / 2f), (float)bounds.Y + (float)(int)Math.Floor(width / 2f), (float)bounds.Height - (float)(int)Math.Ceiling(width));
			}
			else
			{
				gViewer.DrawCircle(pen, (float)bounds.X + (float)(int)Math.Floor(width / 2f), (float)bounds.Y + (float)(int)Math.Floor(width / 2f), (float)bounds.Width - (float)(int)Math.Ceiling(width));
			}
		}
		graphics.ReleaseHdc(hdc);
	}
	private void DrawCircleManaged(Graphics graphics, Color color, Rectangle bounds, float width)
	{
		// Insets by floor((w - 1) / 2) and shrinks each side by w plus that inset, then squares
		// the result to the shorter side. With w = 3 and 20x20 bounds this gives (x + 1, y + 1,
		// 16, 16).
		Rectangle rect = new Rectangle(bounds.X + (int)Math.Floor((width - 1f) / 2f), bounds.Y + (int)Math.Floor((width - 1f) / 2f), bounds.Width - (int)width - (int)Math.Floor((width - 1f) / 2f), bounds.Height - (int)width - (int)Math.Floor((width - 1f) / 2f));
		// The test uses the original bounds but copies a side of the inset rectangle; with 30x20
		// bounds and w = 1, rect is 29x19 before squaring and 19x19 after.
		if (bounds.Height <= bounds.Width)
		{
			rect.Width = rect.Height;
		}
		else
		{
			rect.Height = rect.Width;
		}
		using Pen pen = new Pen(color, width);
		graphics.DrawEllipse(pen, rect);
	}
	private void FillCircleGradientSquare(Graphics graphics, Rectangle bounds, InkColor ink, Color borderColor, float borderWidth, GradientFillDirection direction)
	{
		// Example: 30x20 bounds become a 20x20 square at the same corner with radius 10, which
		// FillRoundGradientNative rounds into a circle.
		if (bounds.Height <= bounds.Width)
		{
			FillRoundGradientNative(graphics, new Rectangle(bounds.X, bounds.Y, bounds.Height, bounds.Height), bounds.Height / 2, ink, borderColor, borderWidth, direction);
		}
		else
		{
			FillRoundGradientNative(graphics, new Rectangle(bounds.X, bounds.Y, bounds.Width, bounds.Width), bounds.Width / 2, ink, borderColor, borderWidth, direction);
		}
	}
	protected void DisposeCore(bool disposing) {
		// Counts each instance down once, and runs the shutdown when the last one goes, only
		// while the shared token is still set.
		lock (tokenLock)
		{
			if (!disposed)
			{
				// Example: with two live instances, the first Dispose leaves liveCount at 1 and
				// the session open; the second brings it to 0 and shuts the session down.
				liveCount--;
				if (liveCount <= 0 && !managedMode && token != IntPtr.Zero)
				{
					NativeInterop.Shutdown(token);
					token = IntPtr.Zero;
				}
			}
			// Set inside the lock, so a second call on the same instance skips the decrement.
			disposed = true;
		}
	}
}
