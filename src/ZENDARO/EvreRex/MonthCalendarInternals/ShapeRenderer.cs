/*
 * Draws lines, ellipses, polygons and gradient-filled rounded shapes onto a System.Drawing
 * Graphics. Each call chooses between the managed Graphics API (used directly or through
 * DrawingHelper) and a native layer reached through the Graphics' device context. A native call
 * borrows the HDC with GetHdc, wraps it in a NativeGraphics object, usually applies the instance's
 * smoothing mode, draws, and hands the HDC back with ReleaseHdc. All instances share one native
 * startup token. A constructor starts the layer when the token is zero, and the layer is shut down
 * by ReleaseNativeHandle or by the Dispose that brings the live-instance count to zero. Gradient
 * fills turn an InkColor into a stop list with BuildGradient before the native shape call.
 */
using System;
using System.Drawing;

using EvreRex.MonthCalendar;
using EvreRex.TextViewer;
using EvreRex.Common.Drawing;
using InkColor = EvreRex.Common.Drawing.InkColor;
using GradientFillDirection = EvreRex.Common.Drawing.GradientFillDirection;
using GradientDefinition = EvreRex.TextViewerInternals.GradientStopCollection;
using GdiPlusGraphics = EvreRex.TextViewer.NativeGraphics;
using GraphicsHandle = EvreRex.TextViewer.NativeHdc;
using PenHandle = EvreRex.TextViewer.NativePen;
using SolidBrushHandle = EvreRex.TextViewer.NativeBrush;
using ShapeKind = EvreRex.TextViewer.RoundedCorners;
using FloatPoint = System.Drawing.PointF;
using IntPoint = System.Drawing.Point;

namespace EvreRex.MonthCalendarInternals;

/// <summary>
/// Switches between the standard drawing API and the native smoothing layer. Each public draw
/// method takes the standard path when ForceManaged is set or NativeInterop.ManagedOnly is true, and the
/// native path otherwise.
/// </summary>
internal sealed class ShapeRenderer : IDisposable
{
    /// <summary>
    /// This field is static, so it switches every instance at once. While it is true, the
    /// constructor skips native startup and Dispose skips Shutdown. Setting it after the layer has
    /// started therefore leaves the shared token running until a release happens with the flag
    /// cleared.
    /// </summary>
    internal static bool ForceManaged = false;

    /// <summary>
    /// Receives the out value of NativeInterop.Startup. Like the token, it is shared by all
    /// instances.
    /// </summary>
    private static NativePair startupOutput;

    /// <summary>
    /// Zero means the native layer is not started. It is shared by all instances and is set back to
    /// zero after each Shutdown, so the next constructor starts the layer again.
    /// </summary>
    private static IntPtr nativeToken = IntPtr.Zero;

    /// <summary>
    /// Counts constructed instances that have not yet been disposed. Dispose shuts the native layer
    /// down only when this reaches zero.
    /// </summary>
    private static int instanceCount;

    /// <summary>
    /// Per-instance mode passed to most native draw calls. SmoothEllipse_rtf forces anti-aliasing
    /// instead. RawEllipse, SmoothFilledEllipse_rtf and SmoothLines_rtf never apply it.
    /// </summary>
    private SmoothingMode smoothingMode;

    private bool disposed;

    public ShapeRenderer()
    {
        // The count is raised before the ForceManaged check, so the decrement in Dispose stays
        // balanced even for instances that never touch the native layer.
        instanceCount++;
        if (ForceManaged)
        {
            return;
        }
        // Only the first instance to find the token zero starts the layer. Later instances reuse
        // the shared token.
        if (nativeToken == IntPtr.Zero)
        {
            NativeInterop.Startup(out nativeToken, new RenderOptions(), out startupOutput);
        }
    }

    /// <summary>
    /// Shuts the shared layer down for every instance, not just this one. instanceCount is not
    /// changed, so a later Dispose that reaches zero finds the token already zero and skips
    /// Shutdown.
    /// </summary>
    public void ReleaseNativeHandle()
    {
        if (ForceManaged)
        {
            return;
        }
        if (nativeToken != IntPtr.Zero)
        {
            NativeInterop.Shutdown(nativeToken);
            nativeToken = IntPtr.Zero;
        }
    }

    public void Dispose()
    {
        Dispose(disposing: true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Both paths draw a circle whose size is the smaller side of rect, anchored at rect's top-left
    /// corner. For a 30x20 rect, the size is 20.
    /// </summary>
    public void DrawCircle(Graphics graph, Color color, Rectangle rect, float thickness)
    {
        if (ForceManaged || NativeInterop.ManagedOnly)
        {
            SmoothEllipse(graph, color, rect, thickness);
        }
        else
        {
            SmoothEllipse_rtf(graph, color, rect, thickness);
        }
    }

    public void DrawEllipse(Graphics graph, Color color, Rectangle rect, float thickness)
    {
        if (ForceManaged || NativeInterop.ManagedOnly)
        {
            using (Pen pen = new Pen(color, thickness))
            {
                graph.DrawEllipse(pen, rect);
            }
            return;
        }
        // This native path draws without applying smoothingMode.
        RawEllipse(graph, color, rect, thickness);
    }

    /// <summary>
    /// Both paths truncate the float coordinates toward zero before drawing. For example, 10.7
    /// becomes 10 and -0.5 becomes 0.
    /// </summary>
    public void DrawLine(Graphics graph, Color color, float x1, float y1, float x2, float y2, float thk)
    {
        if (ForceManaged || NativeInterop.ManagedOnly)
        {
            using (Pen pen = new Pen(color, thk))
            {
                graph.DrawLine(pen, (int)x1, (int)y1, (int)x2, (int)y2);
            }
        }
        else
        {
            SmoothLine_rtf(graph, color, x1, y1, x2, y2, thk);
        }
    }

    public void DrawPolyline(Graphics graph, Point[] points, Color color, float thickness)
    {
        if (ForceManaged || NativeInterop.ManagedOnly)
        {
            SmoothLines(graph, points, color, thickness);
        }
        else
        {
            // The native path converts the points to floats and draws without applying
            // smoothingMode.
            SmoothLines_rtf(graph, points, color, thickness);
        }
    }

    /// <summary>
    /// The managed path truncates radius to an int inside SmoothRectangle, so 4.8 becomes 4. The
    /// native path keeps the float.
    /// </summary>
    public void DrawRoundedRectangle(Graphics graph, Rectangle rect, float radius, Color color, float thickness)
    {
        if (ForceManaged || NativeInterop.ManagedOnly)
        {
            SmoothRectangle(graph, rect, radius, color, thickness);
        }
        else
        {
            SmoothRectangle_rtf(graph, rect, radius, color, thickness);
        }
    }

    /// <summary>
    /// On the native path, rect is reduced to a square of its smaller side with a corner radius of
    /// half that side, which fills a circle. For a 30x20 rect this gives a 20x20 square with radius
    /// 10.
    /// </summary>
    public void FillGradientSquare(Graphics graph, Rectangle rect, InkColor inkColor, Color borderColor, float borderWidth, GradientFillDirection fillDir)
    {
        if (ForceManaged || NativeInterop.ManagedOnly)
        {
            DrawingHelper.FillCircle(graph, rect, inkColor, borderColor, borderWidth, fillDir);
        }
        else
        {
            FillSmoothCircle_rtf(graph, rect, inkColor, borderColor, borderWidth, fillDir);
        }
    }

    public void FillEllipse(Graphics graph, Color color, Rectangle rect)
    {
        if (ForceManaged || NativeInterop.ManagedOnly)
        {
            using (SolidBrush solidBrush = new SolidBrush(color))
            {
                graph.FillEllipse(solidBrush, rect);
            }
            return;
        }
        // The native fill does not apply smoothingMode.
        SmoothFilledEllipse_rtf(graph, color, rect);
    }

    public void FillPolygon(Graphics graph, Color color, Point[] points)
    {
        if (ForceManaged || NativeInterop.ManagedOnly)
        {
            using (SolidBrush solidBrush = new SolidBrush(color))
            {
                graph.FillPolygon(solidBrush, points);
            }
            return;
        }
        // Between GetHdc and ReleaseHdc the Graphics object cannot be drawn on, so all drawing
        // here goes through gdi.
        IntPtr hdc = graph.GetHdc();
        using (GdiPlusGraphics gdi = GdiPlusGraphics.FromHdc((GraphicsHandle)hdc))
        {
            FloatPoint[] floatPoints = new FloatPoint[points.Length];
            for (int i = 0; i < points.Length; i++)
            {
                // The ref writes straight into the array slot, so no temporary copy is made.
                ref FloatPoint reference = ref floatPoints[i];
                reference = new FloatPoint(points[i].X, points[i].Y);
            }
            gdi.SetSmoothingMode(smoothingMode);
            using (SolidBrushHandle brush = new SolidBrushHandle(color))
            {
                gdi.FillPolygon(brush, floatPoints);
            }
        }
        // This runs after the using block, so gdi is disposed before the HDC is handed back to
        // graph.
        graph.ReleaseHdc(hdc);
    }

    /// <summary>
    /// Draws the ShapeKind.Top shape natively, or DrawingHelper.FillRoundedRectangleUpper on the
    /// managed path, with radius truncated to an int there.
    /// </summary>
    public void FillGradientCap(Graphics graph, Rectangle rect, float radius, InkColor inkColor, Color borderColor, float borderWidth, GradientFillDirection fillDir)
    {
        if (ForceManaged || NativeInterop.ManagedOnly)
        {
            RawTopRoundRect(graph, rect, radius, inkColor, borderColor, borderWidth, fillDir);
        }
        else
        {
            FillSmoothRoundRect_Top(graph, rect, radius, inkColor, borderColor, borderWidth, fillDir);
        }
    }

    /// <summary>
    /// Draws the ShapeKind.Bottom shape natively, or DrawingHelper.FillRoundedRectangleLower on the
    /// managed path.
    /// </summary>
    public void FillGradientBox(Graphics graph, Rectangle rect, float radius, InkColor inkColor, Color borderColor, float borderWidth, GradientFillDirection fillDir)
    {
        if (ForceManaged || NativeInterop.ManagedOnly)
        {
            RawBottomRoundRect(graph, rect, radius, inkColor, borderColor, borderWidth, fillDir);
        }
        else
        {
            FillSmoothRoundRect_Bottom(graph, rect, radius, inkColor, borderColor, borderWidth, fillDir);
        }
    }

    /// <summary>
    /// Draws the ShapeKind.Left shape natively, or DrawingHelper.FillRoundedRectangleLeft on the
    /// managed path.
    /// </summary>
    public void FillGradientRound(Graphics graph, Rectangle rect, float radius, InkColor inkColor, Color borderColor, float borderWidth, GradientFillDirection fillDir)
    {
        if (ForceManaged || NativeInterop.ManagedOnly)
        {
            RawLeftRoundRect(graph, rect, radius, inkColor, borderColor, borderWidth, fillDir);
        }
        else
        {
            FillSmoothRoundRect_Left(graph, rect, radius, inkColor, borderColor, borderWidth, fillDir);
        }
    }

    public void FillGradientRoundTopDown(Graphics graph, Rectangle rect, float radius, InkColor inkColor, Color borderColor)
    {
        // Uses a border width of 1 and a top-to-bottom gradient.
        FillGradientRound(graph, rect, radius, inkColor, borderColor, 1f, GradientFillDirection.TopToBottom);
    }

    /// <summary>
    /// Draws the ShapeKind.Right shape natively, or DrawingHelper.FillRoundedRectangleRight on the
    /// managed path.
    /// </summary>
    public void FillGradientBand(Graphics graph, Rectangle rect, float radius, InkColor inkColor, Color borderColor, float borderWidth, GradientFillDirection fillDir)
    {
        if (ForceManaged || NativeInterop.ManagedOnly)
        {
            RawRightRoundRect(graph, rect, radius, inkColor, borderColor, borderWidth, fillDir);
        }
        else
        {
            FillSmoothRoundRect_Right(graph, rect, radius, inkColor, borderColor, borderWidth, fillDir);
        }
    }

    public void FillGradientBandDefault(Graphics graph, Rectangle rect, float radius, InkColor inkColor, Color borderColor)
    {
        // Uses a border width of 1 and a top-to-bottom gradient, matching FillGradientRoundTopDown
        // but for the right-hand shape.
        FillGradientBand(graph, rect, radius, inkColor, borderColor, 1f, GradientFillDirection.TopToBottom);
    }

    /// <summary>
    /// Fills a rectangle with all corners rounded. On the native path, radius is passed through
    /// without any cap.
    /// </summary>
    public void FillGradientRect(Graphics graph, Rectangle rect, float radius, InkColor inkColor, Color borderColor, float borderWidth, GradientFillDirection fillDir)
    {
        if (ForceManaged || NativeInterop.ManagedOnly)
        {
            RawRectangle(graph, rect, radius, inkColor, borderColor, borderWidth, fillDir);
        }
        else
        {
            FillSmoothRectangle_rtf(graph, rect, radius, inkColor, borderColor, borderWidth, fillDir);
        }
    }

    /// <summary>
    /// When NativeInterop.ManagedOnly is true the stored mode is left unchanged. The native draw calls keep
    /// using whatever mode was last stored, which is the enum's default until one is set.
    /// </summary>
    public void SetSmoothingMode(SmoothingMode mode)
    {
        if (NativeInterop.ManagedOnly)
        {
            return;
        }
        smoothingMode = mode;
    }

    /// <summary>
    /// Builds stops at positions 0, 49, 50 and 100. Color1 and Color4 are always the end stops. The
    /// two middle stops are added only when they are set, so an InkColor with just Color1 and
    /// Color4 gives a plain two-stop blend.
    /// </summary>
    private GradientDefinition BuildGradient(InkColor inkColor, GradientFillDirection fillDir)
    {
        GradientDefinition gradient = new GradientDefinition();
        gradient.Direction = fillDir;
        gradient.AddStop(new GradientStop(0, inkColor.Color1));
        if (!inkColor.Color2.Equals(Color.Empty))
        {
            // Stops at 49 and 50 sit next to each other, so setting both Color2 and Color3 makes a
            // near-hard change of colour at the midpoint.
            gradient.AddStop(new GradientStop(49, inkColor.Color2));
        }
        if (!inkColor.Color3.Equals(Color.Empty))
        {
            gradient.AddStop(new GradientStop(50, inkColor.Color3));
        }
        gradient.AddStop(new GradientStop(100, inkColor.Color4));
        return gradient;
    }

    /// <summary>
    /// Coordinates are truncated to int before the native DrawLine, the same as on the managed
    /// path.
    /// </summary>
    private void SmoothLine_rtf(Graphics graph, Color color, float x1, float y1, float x2, float y2, float thickness)
    {
        IntPtr hdc = graph.GetHdc();
        GdiPlusGraphics gdi = GdiPlusGraphics.FromHdc((GraphicsHandle)hdc);
        gdi.SetSmoothingMode(smoothingMode);
        using (PenHandle pen = new PenHandle(color, thickness))
        {
            gdi.DrawLine(pen, new IntPoint((int)x1, (int)y1), new IntPoint((int)x2, (int)y2));
        }
        graph.ReleaseHdc(hdc);
    }

    private void SmoothLines_rtf(Graphics graph, Point[] points, Color color, float thickness)
    {
        // The points are converted before GetHdc, so the device context is held only while
        // drawing.
        FloatPoint[] floatPoints = new FloatPoint[points.Length];
        for (int i = 0; i < points.Length; i++)
        {
            ref FloatPoint reference = ref floatPoints[i];
            reference.X = points[i].X;
            reference.Y = points[i].Y;
        }
        IntPtr hdc = graph.GetHdc();
        using (GdiPlusGraphics gdi = GdiPlusGraphics.FromHdc((GraphicsHandle)hdc))
        {
            using (PenHandle pen = new PenHandle(color, thickness))
            {
                gdi.DrawLines(pen, floatPoints);
            }
        }
        graph.ReleaseHdc(hdc);
    }

    private void SmoothLines(Graphics graph, Point[] points, Color color, float thickness)
    {
        using (Pen pen = new Pen(color, thickness))
        {
            graph.DrawLines(pen, points);
        }
    }

    private void FillSmoothRoundRect_Left(Graphics graph, Rectangle rect, float radius, InkColor inkColor, Color borderColor, float borderWidth, GradientFillDirection fillDir)
    {
        // rect and rectF hold the same values. The fill reads the int fields and the border reads
        // the float fields.
        RectangleF rectF = rect;
        IntPtr hdc = graph.GetHdc();
        using (GdiPlusGraphics gdi = new GdiPlusGraphics((GraphicsHandle)hdc))
        {
            gdi.SetSmoothingMode(smoothingMode);
            GradientDefinition gradient = BuildGradient(inkColor, fillDir);
            float cappedRadius = radius;
            // The radius is capped at half the width using integer division. For a width of 15 the
            // cap is 7, so a radius of 10 becomes 7 and a radius of 5 stays 5.
            if (radius > rect.Width / 2)
            {
                cappedRadius = rect.Width / 2;
            }
            // The fill is drawn before the border so the border stays on top. Both use the same
            // capped radius so their outlines match.
            gdi.FillGradientShape(gradient, rect.X, rect.Y, rect.Width, rect.Height, ShapeKind.Left, cappedRadius);
            // The border is skipped only when borderColor equals Color.Transparent. Color.Equals
            // also compares the known-colour identity, so a colour built with FromArgb and alpha 0
            // does not match and a border is still drawn.
            if (!Color.Transparent.Equals(borderColor))
            {
                using (PenHandle pen = new PenHandle(borderColor, borderWidth))
                {
                    gdi.DrawShape(pen, rectF.X, rectF.Y, rectF.Width, rectF.Height, ShapeKind.Left, cappedRadius);
                }
            }
        }
        graph.ReleaseHdc(hdc);
    }

    private void RawLeftRoundRect(Graphics graph, Rectangle rect, float radius, InkColor inkColor, Color borderColor, float borderWidth, GradientFillDirection fillDir)
    {
        DrawingHelper.FillRoundedRectangleLeft(graph, rect, (int)radius, inkColor, borderColor, borderWidth, fillDir);
    }

    private void FillSmoothRoundRect_Right(Graphics graph, Rectangle rect, float radius, InkColor inkColor, Color borderColor, float borderWidth, GradientFillDirection fillDir)
    {
        RectangleF rectF = rect;
        IntPtr hdc = graph.GetHdc();
        using (GdiPlusGraphics gdi = new GdiPlusGraphics((GraphicsHandle)hdc))
        {
            gdi.SetSmoothingMode(smoothingMode);
            GradientDefinition gradient = BuildGradient(inkColor, fillDir);
            float cappedRadius = radius;
            // The same half-width cap as the left variant, with integer division. For example,
            // width 20 caps the radius at 10.
            if (radius > rect.Width / 2)
            {
                cappedRadius = rect.Width / 2;
            }
            gdi.FillGradientShape(gradient, rect.X, rect.Y, rect.Width, rect.Height, ShapeKind.Right, cappedRadius);
            if (!Color.Transparent.Equals(borderColor))
            {
                using (PenHandle pen = new PenHandle(borderColor, borderWidth))
                {
                    gdi.DrawShape(pen, rectF.X, rectF.Y, rectF.Width, rectF.Height, ShapeKind.Right, cappedRadius);
                }
            }
        }
        graph.ReleaseHdc(hdc);
    }

    private void RawRightRoundRect(Graphics graph, Rectangle rect, float radius, InkColor inkColor, Color borderColor, float borderWidth, GradientFillDirection fillDir)
    {
        DrawingHelper.FillRoundedRectangleRight(graph, rect, (int)radius, inkColor, borderColor, borderWidth, fillDir);
    }

    private void FillSmoothRoundRect_Bottom(Graphics graph, Rectangle rect, float radius, InkColor inkColor, Color borderColor, float borderWidth, GradientFillDirection fillDir)
    {
        RectangleF rectF = rect;
        IntPtr hdc = graph.GetHdc();
        using (GdiPlusGraphics gdi = new GdiPlusGraphics((GraphicsHandle)hdc))
        {
            gdi.SetSmoothingMode(smoothingMode);
            GradientDefinition gradient = BuildGradient(inkColor, fillDir);
            // Unlike the other one-sided variants, radius is passed uncapped to both the fill and
            // the border.
            gdi.FillGradientShape(gradient, rect.X, rect.Y, rect.Width, rect.Height, ShapeKind.Bottom, radius);
            if (!Color.Transparent.Equals(borderColor))
            {
                using (PenHandle pen = new PenHandle(borderColor, borderWidth))
                {
                    gdi.DrawShape(pen, rectF.X, rectF.Y, rectF.Width, rectF.Height, ShapeKind.Bottom, radius);
                }
            }
        }
        graph.ReleaseHdc(hdc);
    }

    private void RawBottomRoundRect(Graphics graph, Rectangle rect, float radius, InkColor inkColor, Color borderColor, float borderWidth, GradientFillDirection fillDir)
    {
        DrawingHelper.FillRoundedRectangleLower(graph, rect, (int)radius, inkColor, borderColor, 1f, fillDir);
    }

    private void FillSmoothRoundRect_Top(Graphics graph, Rectangle rect, float radius, InkColor inkColor, Color borderColor, float borderWidth, GradientFillDirection fillDir)
    {
        RectangleF rectF = rect;
        IntPtr hdc = graph.GetHdc();
        using (GdiPlusGraphics gdi = new GdiPlusGraphics((GraphicsHandle)hdc))
        {
            gdi.SetSmoothingMode(smoothingMode);
            GradientDefinition gradient = BuildGradient(inkColor, fillDir);
            float cappedRadius = radius;
            // The top variant caps the radius by half the height, not the width. For a height of
            // 21 the cap is 10.
            if (radius > rect.Height / 2)
            {
                cappedRadius = rect.Height / 2;
            }
            gdi.FillGradientShape(gradient, rect.X, rect.Y, rect.Width, rect.Height, ShapeKind.Top, cappedRadius);
            if (!Color.Transparent.Equals(borderColor))
            {
                using (PenHandle pen = new PenHandle(borderColor, borderWidth))
                {
                    gdi.DrawShape(pen, rectF.X, rectF.Y, rectF.Width, rectF.Height, ShapeKind.Top, cappedRadius);
                }
            }
        }
        graph.ReleaseHdc(hdc);
    }

    private void RawTopRoundRect(Graphics graph, Rectangle rect, float radius, InkColor inkColor, Color borderColor, float borderWidth, GradientFillDirection fillDir)
    {
        DrawingHelper.FillRoundedRectangleUpper(graph, rect, (int)radius, inkColor, borderColor, 1f, fillDir);
    }

    /// <summary>
    /// Also used by FillSmoothCircle_rtf, which passes a square rect with a radius of half its
    /// side.
    /// </summary>
    private void FillSmoothRectangle_rtf(Graphics graph, Rectangle rect, float radius, InkColor inkColor, Color borderColor, float borderWidth, GradientFillDirection fillDir)
    {
        RectangleF rectangleF = rect;
        IntPtr hdc = graph.GetHdc();
        using (GdiPlusGraphics gdi = new GdiPlusGraphics((GraphicsHandle)hdc))
        {
            gdi.SetSmoothingMode(smoothingMode);
            GradientDefinition gradient = BuildGradient(inkColor, fillDir);
            // The fill is drawn first and the border over it, both with the same radius.
            gdi.FillGradientRoundRect(gradient, rectangleF, radius);
            if (!Color.Transparent.Equals(borderColor))
            {
                using (PenHandle pen = new PenHandle(borderColor, borderWidth))
                {
                    gdi.DrawRoundRect(pen, rectangleF.X, rectangleF.Y, rectangleF.Width, rectangleF.Height, radius);
                }
            }
        }
        graph.ReleaseHdc(hdc);
    }

    private void RawRectangle(Graphics graph, Rectangle rect, float radius, InkColor inkColor, Color borderColor, float borderWidth, GradientFillDirection fillDir)
    {
        DrawingHelper.FillRoundedRect(graph, rect, (int)radius, inkColor, borderColor, borderWidth, fillDir);
    }

    /// <summary>
    /// Draws only the outline of a rounded rectangle, using the stored smoothing mode.
    /// </summary>
    private void SmoothRectangle_rtf(Graphics graph, Rectangle rect, float rx, Color color, float thickness)
    {
        RectangleF rectF = rect;
        IntPtr hdc = graph.GetHdc();
        using (GdiPlusGraphics gdi = new GdiPlusGraphics((GraphicsHandle)hdc))
        {
            gdi.SetSmoothingMode(smoothingMode);
            using (PenHandle pen = new PenHandle(color, thickness))
            {
                gdi.DrawRoundRect(pen, rectF.X, rectF.Y, rectF.Width, rectF.Height, rx);
            }
        }
        graph.ReleaseHdc(hdc);
    }

    private void SmoothRectangle(Graphics graph, Rectangle rect, float rx, Color color, float thickness)
    {
        // rx is truncated to an int for DrawingHelper.
        DrawingHelper.DrawRoundedRect(graph, rect, (int)rx, color, thickness);
    }

    /// <summary>
    /// Draws the full ellipse of rect, not a circle, with the native pen.
    /// </summary>
    private void RawEllipse(Graphics graph, Color color, Rectangle rect, float thickness)
    {
        IntPtr hdc = graph.GetHdc();
        GdiPlusGraphics gdi = GdiPlusGraphics.FromHdc((GraphicsHandle)hdc);
        using (PenHandle pen = new PenHandle(color, thickness))
        {
            gdi.DrawEllipse(pen, rect.X, rect.Y, rect.Width, rect.Height);
        }
        graph.ReleaseHdc(hdc);
    }

    private void SmoothFilledEllipse_rtf(Graphics graph, Color color, Rectangle rect)
    {
        IntPtr hdc = graph.GetHdc();
        GdiPlusGraphics gdi = GdiPlusGraphics.FromHdc((GraphicsHandle)hdc);
        using (SolidBrushHandle brush = new SolidBrushHandle(color))
        {
            gdi.FillEllipse(brush, rect.X, rect.Y, rect.Width, rect.Height);
        }
        graph.ReleaseHdc(hdc);
    }

    /// <summary>
    /// Native counterpart of SmoothEllipse. It passes the smaller side of rect to DrawCircle.
    /// </summary>
    private void SmoothEllipse_rtf(Graphics graph, Color color, Rectangle rect, float thickness)
    {
        IntPtr hdc = graph.GetHdc();
        GdiPlusGraphics gdi = GdiPlusGraphics.FromHdc((GraphicsHandle)hdc);
        // Anti-aliasing is forced here regardless of smoothingMode.
        gdi.SetSmoothingMode(SmoothingMode.SmoothingModeAntiAlias);
        using (PenHandle pen = new PenHandle(color, thickness))
        {
            // For a 30x20 rect, Height is 20 and the smaller side is used.
            if (rect.Height <= rect.Width)
            {
                gdi.DrawCircle(pen, rect.X, rect.Y, rect.Height);
            }
            else
            {
                gdi.DrawCircle(pen, rect.X, rect.Y, rect.Width);
            }
        }
        graph.ReleaseHdc(hdc);
    }

    private void SmoothEllipse(Graphics graph, Color color, Rectangle rect, float thickness)
    {
        // The square keeps rect's top-left corner and shrinks the larger side to match the
        // smaller. For example, 30x20 becomes 20x20.
        Rectangle rectangle = new Rectangle(rect.X, rect.Y, rect.Width, rect.Height);
        if (rect.Height <= rect.Width)
        {
            rectangle.Width = rectangle.Height;
        }
        else
        {
            rectangle.Height = rectangle.Width;
        }
        using (Pen pen = new Pen(color, thickness))
        {
            graph.DrawEllipse(pen, rectangle);
        }
    }

    private void FillSmoothCircle_rtf(Graphics graph, Rectangle rect, InkColor inkColor, Color borderColor, float borderWidth, GradientFillDirection fillDir)
    {
        // The radius uses integer division, so a side of 21 gives a radius of 10.
        if (rect.Height <= rect.Width)
        {
            FillSmoothRectangle_rtf(graph, new Rectangle(rect.X, rect.Y, rect.Height, rect.Height), rect.Height / 2, inkColor, borderColor, borderWidth, fillDir);
        }
        else
        {
            FillSmoothRectangle_rtf(graph, new Rectangle(rect.X, rect.Y, rect.Width, rect.Width), rect.Width / 2, inkColor, borderColor, borderWidth, fillDir);
        }
    }

    /// <summary>
    /// The native token is released when the last live instance is disposed. disposed is set on
    /// every call, so a repeated Dispose does nothing.
    /// </summary>
    protected void Dispose(bool disposing)
    {
        // The && checks short-circuit, so instanceCount is decremented only on an instance's first
        // Dispose. If ForceManaged is true at that moment, the count still drops but Shutdown is
        // skipped.
        if (!disposed && --instanceCount == 0 && !ForceManaged && nativeToken != IntPtr.Zero)
        {
            NativeInterop.Shutdown(nativeToken);
            nativeToken = IntPtr.Zero;
        }
        disposed = true;
    }
}
