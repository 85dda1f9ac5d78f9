/*
 * Draws circles, ellipses, lines, polylines, polygons and gradient-filled rounded shapes onto a
 * System.Drawing.Graphics, choosing per call between a System.Drawing path and a native path that
 * works through the Graphics' device context. Each drawing method except the two Simple wrappers
 * checks UseManagedDrawing and w.lq, and if either is true it uses the managed path. Otherwise it
 * takes the HDC with GetHdc, wraps it in a PaintContext, draws, and then calls ReleaseHdc. The
 * static gdiplusToken and instanceCount are shared by all instances: the first constructor that
 * finds no token fills it through w.lt, and the Dispose that brings the count to zero passes it to
 * w.lu. Gradient shapes build their colour stops through CreateGradient before the native path
 * draws.
 */
using System;
using EvreRex.TrackBar;

internal sealed class GdiRenderer : IDisposable
{
	/// <summary>
	/// Filled by the constructor's w.lt call at the same time as gdiplusToken.
	/// </summary>
	private static o startupOutput;

	/// <summary>
	/// Per-instance mode that most native paths pass to PaintContext.kp before drawing. It keeps
	/// the enum's zero value until SetSmoothingMode changes it, and RenderCircleNative ignores it.
	/// </summary>
	private SmoothingMode smoothingMode;

	/// <summary>
	/// Guards Dispose so that a second call neither decrements instanceCount again nor passes the
	/// token to w.lu twice.
	/// </summary>
	private bool disposed;

	/// <summary>
	/// When true, every branching method takes the System.Drawing path, and the constructor and
	/// Dispose skip the token work. Because it is static, changing it affects all instances,
	/// including whether a later Dispose releases a token that was already obtained.
	/// </summary>
	internal static bool UseManagedDrawing;

	/// <summary>
	/// Shared by all instances. IntPtr.Zero means no token is held, which is the state the
	/// constructor checks before calling w.lt.
	/// </summary>
	private static nint gdiplusToken;

	/// <summary>
	/// Number of constructed instances not yet disposed. Dispose releases the token only when this
	/// count reaches zero.
	/// </summary>
	private static int instanceCount;

	public GdiRenderer()
	{
		// Counted even in managed mode, because Dispose decrements once per instance before it
		// checks UseManagedDrawing, so the two stay balanced.
		instanceCount++;
		// Only a constructor that runs while no token is held calls w.lt; later instances reuse
		// the static token.
		if (!UseManagedDrawing && gdiplusToken == IntPtr.Zero)
		{
			w.lt(out gdiplusToken, new n(), out startupOutput);
		}
	}

	/// <summary>
	/// Releases the shared token at once, whatever instanceCount is, and zeroes it so the next
	/// constructor calls w.lt again. After this, a later Dispose finds a zero token and only
	/// adjusts the count.
	/// </summary>
	public void ReleaseNativeHandle()
	{
		if (!UseManagedDrawing && gdiplusToken != IntPtr.Zero)
		{
			w.lu(gdiplusToken);
			gdiplusToken = IntPtr.Zero;
		}
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}

	public void RenderCircle(System.Drawing.Graphics graphics, System.Drawing.Color color, System.Drawing.Rectangle bounds, float width)
	{
		// Both paths draw a circle, not an ellipse: the diameter is the shorter side of bounds,
		// anchored at the top-left corner. For example, 40x30 at (5,5) draws a 30x30 circle at
		// (5,5).
		if (UseManagedDrawing || w.lq)
		{
			RenderCircleManaged(graphics, color, bounds, width);
		}
		else
		{
			RenderCircleNative(graphics, color, bounds, width);
		}
	}

	public void DrawEllipse(System.Drawing.Graphics graphics, System.Drawing.Color color, System.Drawing.Rectangle bounds, float width)
	{
		if (UseManagedDrawing || w.lq)
		{
			using System.Drawing.Pen pen = new System.Drawing.Pen(color, width);
			graphics.DrawEllipse(pen, bounds);
		}
		else
		{
			DrawEllipseNative(graphics, color, bounds, width);
		}
	}

	public void DrawLine(System.Drawing.Graphics graphics, System.Drawing.Color color, float x1, float y1, float x2, float y2, float width)
	{
		if (UseManagedDrawing || w.lq)
		{
			using System.Drawing.Pen pen = new System.Drawing.Pen(color, width);
			// Coordinates are truncated toward zero, so 10.7 becomes 10. The native path truncates
			// the same way when it builds its bt points.
			graphics.DrawLine(pen, (int)x1, (int)y1, (int)x2, (int)y2);
		}
		else
		{
			DrawLineNative(graphics, color, x1, y1, x2, y2, width);
		}
	}

	public void DrawPolyline(System.Drawing.Graphics graphics, System.Drawing.Point[] points, System.Drawing.Color color, float width)
	{
		if (UseManagedDrawing || w.lq)
		{
			DrawPolylineManaged(graphics, points, color, width);
		}
		else
		{
			DrawPolylineNative(graphics, points, color, width);
		}
	}

	public void RenderRectangle(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, float radius, System.Drawing.Color color, float width)
	{
		if (UseManagedDrawing || w.lq)
		{
			RenderRectangleManaged(graphics, bounds, radius, color, width);
		}
		else
		{
			RenderRectangleNative(graphics, bounds, radius, color, width);
		}
	}

	public void RenderGradientRectangle(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, InkColor fill, System.Drawing.Color borderColor, float borderWidth, GradientFillDirection direction)
	{
		// The native branch does not fill the whole rectangle: it draws a gradient circle in a
		// square of the shorter side (see RenderGradientRectangleNative).
		if (UseManagedDrawing || w.lq)
		{
			an.abj(graphics, bounds, fill, borderColor, borderWidth, direction);
		}
		else
		{
			RenderGradientRectangleNative(graphics, bounds, fill, borderColor, borderWidth, direction);
		}
	}

	public void FillEllipse(System.Drawing.Graphics graphics, System.Drawing.Color color, System.Drawing.Rectangle bounds)
	{
		if (UseManagedDrawing || w.lq)
		{
			using System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(color);
			graphics.FillEllipse(brush, bounds);
		}
		else
		{
			FillEllipseNative(graphics, color, bounds);
		}
	}

	public void FillPolygon(System.Drawing.Graphics graphics, System.Drawing.Color color, System.Drawing.Point[] points)
	{
		if (UseManagedDrawing || w.lq)
		{
			using (System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(color))
			{
				graphics.FillPolygon(brush, points);
				// Returning inside the using block still disposes the brush and skips the HDC path
				// below.
				return;
			}
		}
		// While the HDC is held, the Graphics object cannot be used for other drawing, so
		// ReleaseHdc must follow once the context has been disposed.
		nint hdc = graphics.GetHdc();
		using (PaintContext context = PaintContext.jm(hdc))
		{
			FloatPoint[] array = new FloatPoint[points.Length];
			for (int i = 0; i < points.Length; i++)
			{
				ref FloatPoint reference = ref array[i];
				// Integer point coordinates are widened to the float pair that FloatPoint holds.
				reference = new FloatPoint(points[i].X, points[i].Y);
			}
			context.kp(smoothingMode);
			using (ap brush2 = new ap(color))
			{
				context.ik(brush2, array);
			}
		}
		graphics.ReleaseHdc(hdc);
	}

	public void FillGradientRoundedRect(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, float radius, InkColor fill, System.Drawing.Color borderColor, float borderWidth, GradientFillDirection direction)
	{
		if (UseManagedDrawing || w.lq)
		{
			FillGradientRoundedRectManaged(graphics, bounds, radius, fill, borderColor, borderWidth, direction);
		}
		else
		{
			FillGradientRoundedRectNative(graphics, bounds, radius, fill, borderColor, borderWidth, direction);
		}
	}

	public void FillGradientPanel(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, float radius, InkColor fill, System.Drawing.Color borderColor, float borderWidth, GradientFillDirection direction)
	{
		if (UseManagedDrawing || w.lq)
		{
			FillGradientPanelManaged(graphics, bounds, radius, fill, borderColor, borderWidth, direction);
		}
		else
		{
			FillGradientPanelNative(graphics, bounds, radius, fill, borderColor, borderWidth, direction);
		}
	}

	public void FillGradientBand(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, float radius, InkColor fill, System.Drawing.Color borderColor, float borderWidth, GradientFillDirection direction)
	{
		if (UseManagedDrawing || w.lq)
		{
			FillGradientBandManaged(graphics, bounds, radius, fill, borderColor, borderWidth, direction);
		}
		else
		{
			FillGradientBandNative(graphics, bounds, radius, fill, borderColor, borderWidth, direction);
		}
	}

	public void FillGradientBandSimple(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, float radius, InkColor fill, System.Drawing.Color borderColor)
	{
		// Fixed border width of 1 and top-to-bottom direction. The border is still drawn on the
		// native path unless borderColor is exactly Transparent.
		FillGradientBand(graphics, bounds, radius, fill, borderColor, 1f, GradientFillDirection.TopToBottom);
	}

	public void FillGradientCapsule(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, float radius, InkColor fill, System.Drawing.Color borderColor, float borderWidth, GradientFillDirection direction)
	{
		if (UseManagedDrawing || w.lq)
		{
			FillGradientCapsuleManaged(graphics, bounds, radius, fill, borderColor, borderWidth, direction);
		}
		else
		{
			FillGradientCapsuleNative(graphics, bounds, radius, fill, borderColor, borderWidth, direction);
		}
	}

	public void FillGradientCapsuleSimple(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, float radius, InkColor fill, System.Drawing.Color borderColor)
	{
		FillGradientCapsule(graphics, bounds, radius, fill, borderColor, 1f, GradientFillDirection.TopToBottom);
	}

	public void FillGradientOval(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, float radius, InkColor fill, System.Drawing.Color borderColor, float borderWidth, GradientFillDirection direction)
	{
		if (UseManagedDrawing || w.lq)
		{
			FillGradientOvalManaged(graphics, bounds, radius, fill, borderColor, borderWidth, direction);
		}
		else
		{
			FillGradientOvalNative(graphics, bounds, radius, fill, borderColor, borderWidth, direction);
		}
	}

	public void SetSmoothingMode(SmoothingMode mode)
	{
		// The mode is stored only when w.lq is false; otherwise the call is ignored and the
		// previous value stays.
		if (!w.lq)
		{
			smoothingMode = mode;
		}
	}

	/// <summary>
	/// Builds gradient stops at positions 0, 49, 50 and 100. Color1 and Color4 are always added at
	/// the ends, while Color2 and Color3 are added only when they are not Color.Empty. With all
	/// four colours set, Color2 and Color3 sit one unit apart at the middle. With Color2 and Color3
	/// empty, the result is a two-stop blend from Color1 to Color4.
	/// </summary>
	private ItemCollection CreateGradient(InkColor fill, GradientFillDirection direction)
	{
		ItemCollection gradient = new ItemCollection();
		// The direction travels with the stops, so the native fill calls need no separate
		// direction argument.
		gradient.direction = direction;
		gradient.AddItem(new CollectionItem(0, fill.Color1));
		System.Drawing.Color color = fill.Color2;
		if (!color.Equals(System.Drawing.Color.Empty))
		{
			gradient.AddItem(new CollectionItem(49, fill.Color2));
		}
		color = fill.Color3;
		if (!fill.Color3.Equals(System.Drawing.Color.Empty))
		{
			gradient.AddItem(new CollectionItem(50, fill.Color3));
		}
		gradient.AddItem(new CollectionItem(100, fill.Color4));
		return gradient;
	}

	private void DrawLineNative(System.Drawing.Graphics graphics, System.Drawing.Color color, float x1, float y1, float x2, float y2, float width)
	{
		nint hdc = graphics.GetHdc();
		using (PaintContext context = PaintContext.jm(hdc))
		{
			context.kp(smoothingMode);
			using (bx pen = new bx(color, width))
			{
				context.gx(pen, new bt((int)x1, (int)y1), new bt((int)x2, (int)y2));
			}
		}
		graphics.ReleaseHdc(hdc);
	}

	private void DrawPolylineNative(System.Drawing.Graphics graphics, System.Drawing.Point[] points, System.Drawing.Color color, float width)
	{
		// The float copy is made before GetHdc, so the device context is held only for the draw
		// itself.
		FloatPoint[] array = new FloatPoint[points.Length];
		for (int i = 0; i < points.Length; i++)
		{
			array[i].xa = points[i].X;
			array[i].xb = points[i].Y;
		}
		nint hdc = graphics.GetHdc();
		using (PaintContext context = PaintContext.jm(hdc))
		{
			using bx pen = new bx(color, width);
			context.hc(pen, array);
		}
		graphics.ReleaseHdc(hdc);
	}

	private void DrawPolylineManaged(System.Drawing.Graphics graphics, System.Drawing.Point[] points, System.Drawing.Color color, float width)
	{
		using System.Drawing.Pen pen = new System.Drawing.Pen(color, width);
		graphics.DrawLines(pen, points);
	}

	private void FillGradientBandNative(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, float radius, InkColor fill, System.Drawing.Color borderColor, float borderWidth, GradientFillDirection direction)
	{
		// Float copy of bounds used for the border call; the fill call uses the integer fields.
		System.Drawing.RectangleF rectangleF = bounds;
		nint hdc = graphics.GetHdc();
		using (PaintContext context = new PaintContext(hdc))
		{
			context.kp(smoothingMode);
			ItemCollection gradient = CreateGradient(fill, direction);
			float num = radius;
			// Radius is limited to half the width, using integer division. Width 25 gives 12, so a
			// radius of 20 becomes 12 while a radius of 8 is kept. The same clamped value goes to
			// both the fill and the border, so their outlines match.
			if (radius > (float)(bounds.Width / 2))
			{
				num = bounds.Width / 2;
			}
			context.jb(gradient, bounds.X, bounds.Y, bounds.Width, bounds.Height, cg.aul, num);
			// The border is skipped only when borderColor equals Color.Transparent. Color.Equals
			// also compares the colour's name state, so Color.FromArgb(0,255,255,255) still
			// produces a border.
			if (!System.Drawing.Color.Transparent.Equals(borderColor))
			{
				// Disposed in finally so the pen is freed even if the border call throws.
				bx pen = new bx(borderColor, borderWidth);
				try
				{
					context.ht(pen, rectangleF.X, rectangleF.Y, rectangleF.Width, rectangleF.Height, cg.aul, num);
				}
				finally
				{
					((IDisposable)pen)?.Dispose();
				}
			}
		}
		graphics.ReleaseHdc(hdc);
	}

	private void FillGradientBandManaged(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, float radius, InkColor fill, System.Drawing.Color borderColor, float borderWidth, GradientFillDirection direction)
	{
		// Passes the corner value an.ao.aub and the radius truncated to int. No width clamp is
		// applied on this side.
		an.ao corners = an.ao.aub;
		an.aaz(graphics, bounds, (int)radius, corners, fill, borderColor, borderWidth, direction);
	}

	private void FillGradientCapsuleNative(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, float radius, InkColor fill, System.Drawing.Color borderColor, float borderWidth, GradientFillDirection direction)
	{
		System.Drawing.RectangleF rectangleF = bounds;
		nint hdc = graphics.GetHdc();
		using (PaintContext context = new PaintContext(hdc))
		{
			context.kp(smoothingMode);
			ItemCollection gradient = CreateGradient(fill, direction);
			float num = radius;
			// Same half-width clamp as the band; the two native methods differ only in the cg
			// value passed for fill and border.
			if (radius > (float)(bounds.Width / 2))
			{
				num = bounds.Width / 2;
			}
			context.jb(gradient, bounds.X, bounds.Y, bounds.Width, bounds.Height, cg.auq, num);
			if (!System.Drawing.Color.Transparent.Equals(borderColor))
			{
				bx pen = new bx(borderColor, borderWidth);
				try
				{
					context.ht(pen, rectangleF.X, rectangleF.Y, rectangleF.Width, rectangleF.Height, cg.auq, num);
				}
				finally
				{
					((IDisposable)pen)?.Dispose();
				}
			}
		}
		graphics.ReleaseHdc(hdc);
	}

	private void FillGradientCapsuleManaged(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, float radius, InkColor fill, System.Drawing.Color borderColor, float borderWidth, GradientFillDirection direction)
	{
		// Uses an.ao.auq, matching the cg.auq value used by the native capsule.
		an.ao corners = an.ao.auq;
		an.aaz(graphics, bounds, (int)radius, corners, fill, borderColor, borderWidth, direction);
	}

	private void FillGradientPanelNative(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, float radius, InkColor fill, System.Drawing.Color borderColor, float borderWidth, GradientFillDirection direction)
	{
		System.Drawing.RectangleF rectangleF = bounds;
		nint hdc = graphics.GetHdc();
		using (PaintContext context = new PaintContext(hdc))
		{
			context.kp(smoothingMode);
			ItemCollection gradient = CreateGradient(fill, direction);
			// No clamp here: the radius is passed unchanged to both the fill and the border.
			context.jb(gradient, bounds.X, bounds.Y, bounds.Width, bounds.Height, cg.aum, radius);
			if (!System.Drawing.Color.Transparent.Equals(borderColor))
			{
				bx pen = new bx(borderColor, borderWidth);
				try
				{
					context.ht(pen, rectangleF.X, rectangleF.Y, rectangleF.Width, rectangleF.Height, cg.aum, radius);
				}
				finally
				{
					((IDisposable)pen)?.Dispose();
				}
			}
		}
		graphics.ReleaseHdc(hdc);
	}

	private void FillGradientPanelManaged(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, float radius, InkColor fill, System.Drawing.Color borderColor, float borderWidth, GradientFillDirection direction)
	{
		an.ao corners = an.ao.aum;
		an.aaz(graphics, bounds, (int)radius, corners, fill, borderColor, 1f, direction);
	}

	private void FillGradientRoundedRectNative(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, float radius, InkColor fill, System.Drawing.Color borderColor, float borderWidth, GradientFillDirection direction)
	{
		System.Drawing.RectangleF rectangleF = bounds;
		nint hdc = graphics.GetHdc();
		using (PaintContext context = new PaintContext(hdc))
		{
			context.kp(smoothingMode);
			ItemCollection gradient = CreateGradient(fill, direction);
			float num = radius;
			// Clamped against half the height, not the width. For a 100x30 bounds the radius is
			// limited to 15, and a 30x100 bounds allows up to 50.
			if (radius > (float)(bounds.Height / 2))
			{
				num = bounds.Height / 2;
			}
			context.jb(gradient, bounds.X, bounds.Y, bounds.Width, bounds.Height, cg.aun, num);
			if (!System.Drawing.Color.Transparent.Equals(borderColor))
			{
				bx pen = new bx(borderColor, borderWidth);
				try
				{
					context.ht(pen, rectangleF.X, rectangleF.Y, rectangleF.Width, rectangleF.Height, cg.aun, num);
				}
				finally
				{
					((IDisposable)pen)?.Dispose();
				}
			}
		}
		graphics.ReleaseHdc(hdc);
	}

	private void FillGradientRoundedRectManaged(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, float radius, InkColor fill, System.Drawing.Color borderColor, float borderWidth, GradientFillDirection direction)
	{
		an.ao corners = an.ao.aun;
		an.aaz(graphics, bounds, (int)radius, corners, fill, borderColor, 1f, direction);
	}

	private void FillGradientOvalNative(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, float radius, InkColor fill, System.Drawing.Color borderColor, float borderWidth, GradientFillDirection direction)
	{
		System.Drawing.RectangleF rectangleF = bounds;
		nint hdc = graphics.GetHdc();
		using (PaintContext context = new PaintContext(hdc))
		{
			context.kp(smoothingMode);
			ItemCollection gradient = CreateGradient(fill, direction);
			// The fill takes the float rectangle and radius directly, with no clamp. The border
			// goes through hs, the same call RenderRectangleNative uses.
			context.iz(gradient, rectangleF, radius);
			if (!System.Drawing.Color.Transparent.Equals(borderColor))
			{
				bx pen = new bx(borderColor, borderWidth);
				try
				{
					context.hs(pen, rectangleF.X, rectangleF.Y, rectangleF.Width, rectangleF.Height, radius);
				}
				finally
				{
					((IDisposable)pen)?.Dispose();
				}
			}
		}
		graphics.ReleaseHdc(hdc);
	}

	private void FillGradientOvalManaged(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, float radius, InkColor fill, System.Drawing.Color borderColor, float borderWidth, GradientFillDirection direction)
	{
		// The radius is truncated to int before it is handed to an.aay.
		an.aay(graphics, bounds, (int)radius, fill, borderColor, borderWidth, direction);
	}

	private void RenderRectangleNative(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, float radius, System.Drawing.Color color, float width)
	{
		System.Drawing.RectangleF rectangleF = bounds;
		nint hdc = graphics.GetHdc();
		using (PaintContext context = new PaintContext(hdc))
		{
			context.kp(smoothingMode);
			using bx pen = new bx(color, width);
			// Outline only, drawn with the stored smoothing mode and the radius as given.
			context.hs(pen, rectangleF.X, rectangleF.Y, rectangleF.Width, rectangleF.Height, radius);
		}
		graphics.ReleaseHdc(hdc);
	}

	private void RenderRectangleManaged(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, float radius, System.Drawing.Color color, float width)
	{
		// The radius is truncated to int here, while the native path keeps the float value.
		an.aav(graphics, bounds, (int)radius, color, width);
	}

	private void DrawEllipseNative(System.Drawing.Graphics graphics, System.Drawing.Color color, System.Drawing.Rectangle bounds, float width)
	{
		nint hdc = graphics.GetHdc();
		using (PaintContext context = PaintContext.jm(hdc))
		{
			using (bx pen = new bx(color, width))
			{
				// This path never calls kp, so it does not apply the stored smoothingMode.
				context.ge(pen, bounds.X, bounds.Y, bounds.Width, bounds.Height);
			}
		}
		graphics.ReleaseHdc(hdc);
	}

	private void FillEllipseNative(System.Drawing.Graphics graphics, System.Drawing.Color color, System.Drawing.Rectangle bounds)
	{
		nint hdc = graphics.GetHdc();
		using (PaintContext context = PaintContext.jm(hdc))
		{
			using (ap brush = new ap(color))
			{
				context.ib(brush, bounds.X, bounds.Y, bounds.Width, bounds.Height);
			}
		}
		graphics.ReleaseHdc(hdc);
	}

	private void RenderCircleNative(System.Drawing.Graphics graphics, System.Drawing.Color color, System.Drawing.Rectangle bounds, float width)
	{
		nint hdc = graphics.GetHdc();
		using (PaintContext context = PaintContext.jm(hdc))
		{
			// Always anti-aliased, whatever SetSmoothingMode stored.
			context.kp(SmoothingMode.SmoothingModeAntiAlias);
			using bx pen = new bx(color, width);
			// The shorter side becomes the diameter. Equal sides take the first branch, which
			// gives the same result as the second.
			if (bounds.Height <= bounds.Width)
			{
				context.gg(pen, bounds.X, bounds.Y, bounds.Height);
			}
			else
			{
				context.gg(pen, bounds.X, bounds.Y, bounds.Width);
			}
		}
		graphics.ReleaseHdc(hdc);
	}

	private void RenderCircleManaged(System.Drawing.Graphics graphics, System.Drawing.Color color, System.Drawing.Rectangle bounds, float width)
	{
		// The rectangle is squared to its shorter side, keeping the top-left corner: 20x50 becomes
		// 20x20.
		System.Drawing.Rectangle rect = new System.Drawing.Rectangle(bounds.X, bounds.Y, bounds.Width, bounds.Height);
		if (bounds.Height <= bounds.Width)
		{
			rect.Width = rect.Height;
		}
		else
		{
			rect.Height = rect.Width;
		}
		using System.Drawing.Pen pen = new System.Drawing.Pen(color, width);
		graphics.DrawEllipse(pen, rect);
	}

	private void RenderGradientRectangleNative(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, InkColor fill, System.Drawing.Color borderColor, float borderWidth, GradientFillDirection direction)
	{
		// Gradient circle in a square of the shorter side, with a radius of half that side by
		// integer division. For example, 40x31 gives a 31x31 square with radius 15.
		if (bounds.Height <= bounds.Width)
		{
			FillGradientOvalNative(graphics, new System.Drawing.Rectangle(bounds.X, bounds.Y, bounds.Height, bounds.Height), bounds.Height / 2, fill, borderColor, borderWidth, direction);
			return;
		}
		FillGradientOvalNative(graphics, new System.Drawing.Rectangle(bounds.X, bounds.Y, bounds.Width, bounds.Width), bounds.Width / 2, fill, borderColor, borderWidth, direction);
	}

	protected void Dispose(bool disposing)
	{
		// Order matters here because of short-circuiting. The disposed check comes first, so a
		// repeated Dispose does not decrement again. The count is decremented before the mode
		// check, so managed-mode instances are counted out too. The token is released only when
		// the count reaches zero and one is still held.
		if (!disposed && --instanceCount == 0 && !UseManagedDrawing && gdiplusToken != IntPtr.Zero)
		{
			w.lu(gdiplusToken);
			gdiplusToken = IntPtr.Zero;
		}
		// Set even when nothing was released, marking this instance as already counted out.
		disposed = true;
	}
}
