/*
 * Wraps GDI+ flat-API objects in small handle types and draws lines, ellipses, polygons and
 * rounded or gradient-filled rectangles through them on a device context. NativePen, NativeBrush
 * and NativeGraphics create their native object in the constructor, keep it in the inherited
 * Pointer, and delete it in Dispose. Dispose then resets Pointer, so a second Dispose does
 * nothing. Rounded shapes share one route: GetRadii turns a RoundedCorners value into four radii,
 * CreatePath builds a temporary path from them, and DrawPath or FillPath draw that path and delete
 * it before returning. GradientPainter uses System.Drawing's managed brush instead of the native
 * calls.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using EvreRex.TextViewerInternals;
using SmoothingMode = EvreRex.MonthCalendar.SmoothingMode;

namespace EvreRex.TextViewer
{
    /// <summary>
    /// A device context handle as Graphics.GetHdc gives it.
    /// </summary>
    internal struct NativeHdc
    {
        /// <summary>
        /// A single IntPtr field, so the struct holds exactly the value it was converted from, and
        /// GdipCreateFromHDC receives it as that handle.
        /// </summary>
        private IntPtr hdc;

        public static explicit operator NativeHdc(IntPtr hdc)
        {
            NativeHdc result = default(NativeHdc);
            result.hdc = hdc;
            return result;
        }
    }

    /// <summary>
    /// Pointer to a native GDI+ object. Only a null string converts to it, which gives the null
    /// pointer.
    /// </summary>
    internal struct NativeObjectPointer
    {
        private IntPtr pointer;

        /// <summary>
        /// The Dispose methods rely on this implicit conversion to compare Pointer with
        /// IntPtr.Zero.
        /// </summary>
        public static implicit operator IntPtr(NativeObjectPointer value)
        {
            return value.pointer;
        }

        public static explicit operator NativeObjectPointer(string value)
        {
            if (value != null)
            {
                throw new ArgumentException();
            }
            return default(NativeObjectPointer);
        }
    }

    /// <summary>
    /// Handle of a native custom line cap.
    /// </summary>
    internal struct NativeObjectHandle
    {
        private IntPtr handle;
    }

    /// <summary>
    /// A native GDI+ object (graphics, path, pen, brush, matrix) held by its pointer.
    /// </summary>
    internal class NativeObject
    {
        /// <summary>
        /// A field rather than a property, because the P/Invoke calls fill it as an out argument,
        /// and C# cannot pass a property by out.
        /// </summary>
        internal NativeObjectPointer Pointer;
    }

    /// <summary>
    /// Selects the side whose two corners GetRadii rounds; the other two corners stay square.
    /// </summary>
    internal enum RoundedCorners
    {
        Left,
        Right,
        Top,
        Bottom
    }

    /// <summary>
    /// One colour of a gradient at a position from 0 (start) to 100 (end).
    /// </summary>
    internal sealed class GradientStop
    {
        /// <summary>
        /// FillPath divides this by 100 to get the 0–1 fraction that the native blend takes. For
        /// example, 50 becomes 0.5, the middle of the shape.
        /// </summary>
        public int Position;
        public Color Color;

        public GradientStop(int position, Color color)
        {
            Position = position;
            Color = color;
        }
    }

    /// <summary>
    /// A pen whose width is in world units, built from the colour's ARGB value. The native pen
    /// lives until Dispose is called.
    /// </summary>
    internal sealed class NativePen : NativeObject, IDisposable
    {
        public NativePen(Color color, float width)
        {
            NativeMethods.GdipCreatePen1(color.ToArgb(), width, GraphicsUnit.World, out Pointer);
        }

        public void Dispose()
        {
            // Clearing Pointer after the delete turns a repeated Dispose into a no-op instead of a
            // second delete of the same pen.
            if ((IntPtr)Pointer != IntPtr.Zero)
            {
                NativeMethods.GdipDeletePen(Pointer);
                Pointer = default(NativeObjectPointer);
            }
        }
    }

    /// <summary>
    /// A solid-fill brush with the same lifetime rule as NativePen. This is a different type from
    /// the NativeBrush handle struct in MonthCalendarInternals.
    /// </summary>
    internal sealed class NativeBrush : NativeObject, IDisposable
    {
        public NativeBrush(Color color)
        {
            NativeMethods.GdipCreateSolidFill(color.ToArgb(), out Pointer);
        }

        public void Dispose()
        {
            if ((IntPtr)Pointer != IntPtr.Zero)
            {
                NativeMethods.GdipDeleteBrush(Pointer);
                Pointer = default(NativeObjectPointer);
            }
        }
    }

    /// <summary>
    /// Draws through the GDI+ flat API on a device context, with the renderers' rounded and
    /// gradient shapes built as native paths.
    /// </summary>
    internal sealed class NativeGraphics : NativeObject, IDisposable
    {
        public NativeGraphics(NativeHdc hdc)
        {
            // Every drawing method below passes this Pointer as the target graphics.
            NativeMethods.GdipCreateFromHDC(hdc, out Pointer);
        }

        public static NativeGraphics FromHdc(NativeHdc hdc)
        {
            return new NativeGraphics(hdc);
        }

        public void Dispose()
        {
            if ((IntPtr)Pointer != IntPtr.Zero)
            {
                NativeMethods.GdipDeleteGraphics(Pointer);
                Pointer = default(NativeObjectPointer);
            }
        }

        /// <summary>
        /// The SmoothingMode here is EvreRex.MonthCalendar's enum, aliased at the top of the file.
        /// It is passed unchanged, so its numeric values are what GDI+ receives.
        /// </summary>
        public void SetSmoothingMode(SmoothingMode mode)
        {
            NativeMethods.GdipSetSmoothingMode(Pointer, mode);
        }

        public void DrawLine(NativePen pen, Point from, Point to)
        {
            // This is the integer-coordinate variant, matching Point.
            NativeMethods.GdipDrawLineI(Pointer, pen.Pointer, from.X, from.Y, to.X, to.Y);
        }

        public void DrawLines(NativePen pen, PointF[] points)
        {
            // Connects consecutive points into an open polyline. The whole array length is passed
            // as the count.
            NativeMethods.GdipDrawLines(Pointer, pen.Pointer, points, points.Length);
        }

        public void FillPolygon(NativeBrush brush, PointF[] points)
        {
            // Alternate fill leaves areas enclosed an even number of times unfilled when the
            // polygon crosses itself.
            NativeMethods.GdipFillPolygon(Pointer, brush.Pointer, points, points.Length, FillMode.Alternate);
        }

        public void DrawEllipse(NativePen pen, float x, float y, float width, float height)
        {
            NativeMethods.GdipDrawEllipse(Pointer, pen.Pointer, x, y, width, height);
        }

        public void FillEllipse(NativeBrush brush, float x, float y, float width, float height)
        {
            NativeMethods.GdipFillEllipse(Pointer, brush.Pointer, x, y, width, height);
        }

        /// <summary>
        /// x and y give the top-left corner of the bounding square, not the centre. For example,
        /// (10, 10, 20) draws a circle centred at (20, 20).
        /// </summary>
        public void DrawCircle(NativePen pen, float x, float y, float diameter)
        {
            DrawEllipse(pen, x, y, diameter, diameter);
        }

        public void DrawRoundRect(NativePen pen, float x, float y, float width, float height, float radius)
        {
            // All four corners get the same radius; CreatePath later caps it at half the shorter
            // side.
            DrawPath(pen, new RectangleF(x, y, width, height), radius, radius, radius, radius);
        }

        public void DrawShape(NativePen pen, float x, float y, float width, float height, RoundedCorners corners, float radius)
        {
            // For example, Top with radius 4 gives {4, 4, 0, 0}: the top corners are rounded and
            // the bottom corners are square.
            float[] r = GetRadii(corners, radius);
            DrawPath(pen, new RectangleF(x, y, width, height), r[0], r[1], r[2], r[3]);
        }

        public void FillGradientRoundRect(GradientStopCollection stops, RectangleF rect, float radius)
        {
            FillPath(stops, rect, radius, radius, radius, radius);
        }

        public void FillGradientShape(GradientStopCollection stops, float x, float y, float width, float height, RoundedCorners corners, float radius)
        {
            float[] r = GetRadii(corners, radius);
            FillPath(stops, new RectangleF(x, y, width, height), r[0], r[1], r[2], r[3]);
        }

        /// <summary>
        /// Radii in the order top-left, top-right, bottom-right, bottom-left; the named side's two
        /// corners are rounded.
        /// </summary>
        private static float[] GetRadii(RoundedCorners corners, float radius)
        {
            // Bottom, and any value not named above, takes the default case.
            switch (corners)
            {
                case RoundedCorners.Left:
                    return new float[] { radius, 0f, 0f, radius };
                case RoundedCorners.Right:
                    return new float[] { 0f, radius, radius, 0f };
                case RoundedCorners.Top:
                    return new float[] { radius, radius, 0f, 0f };
                default:
                    return new float[] { 0f, 0f, radius, radius };
            }
        }

        private void DrawPath(NativePen pen, RectangleF rect, float topLeft, float topRight, float bottomRight, float bottomLeft)
        {
            // The path is built and deleted on every call; nothing is cached between draws.
            NativeObjectPointer path = CreatePath(rect, topLeft, topRight, bottomRight, bottomLeft);
            NativeMethods.GdipDrawPath(Pointer, pen.Pointer, path);
            NativeMethods.GdipDeletePath(path);
        }

        /// <summary>
        /// The stops run along the collection's direction; Color1 at 0 to Color4 at 100.
        /// </summary>
        private void FillPath(GradientStopCollection stops, RectangleF rect, float topLeft, float topRight, float bottomRight, float bottomLeft)
        {
            // A blend needs at least two colours, and an empty rectangle has no area to fill, so
            // both cases draw nothing.
            if (rect.Width <= 0f || rect.Height <= 0f || stops.Count < 2)
            {
                return;
            }
            int[] colors = new int[stops.Count];
            float[] positions = new float[stops.Count];
            for (int i = 0; i < stops.Count; i++)
            {
                colors[i] = stops.GetStop(i).Color.ToArgb();
                positions[i] = stops.GetStop(i).Position / 100f;
            }
            // TopToBottom gives a vertical gradient; every other direction gives a horizontal one.
            LinearGradientMode mode = stops.Direction == EvreRex.Common.Drawing.GradientFillDirection.TopToBottom ? LinearGradientMode.Vertical : LinearGradientMode.Horizontal;
            NativeObjectPointer brush;
            // The first and last stops seed the two-colour brush. The preset blend on the next
            // line then replaces that interpolation with every stop. TileFlipXY mirrors the
            // gradient outside the rectangle.
            NativeMethods.GdipCreateLineBrushFromRect(ref rect, colors[0], colors[colors.Length - 1], mode, WrapMode.TileFlipXY, out brush);
            NativeMethods.GdipSetLinePresetBlend(brush, colors, positions, colors.Length);
            // The brush and the path use the same rectangle, so the gradient spans exactly the
            // shape.
            NativeObjectPointer path = CreatePath(rect, topLeft, topRight, bottomRight, bottomLeft);
            NativeMethods.GdipFillPath(Pointer, brush, path);
            // Both native objects are deleted before returning, so the method leaves nothing
            // allocated.
            NativeMethods.GdipDeletePath(path);
            NativeMethods.GdipDeleteBrush(brush);
        }

        /// <summary>
        /// A closed rectangle path with a quarter arc of the given radius at each corner; a radius
        /// is capped at half the shorter side, and 0 leaves the corner square.
        /// </summary>
        private static NativeObjectPointer CreatePath(RectangleF rect, float topLeft, float topRight, float bottomRight, float bottomLeft)
        {
            // For example, a 40×10 rectangle gives max 5: a radius of 8 becomes 5, and a radius of
            // −2 becomes 0.
            float max = Math.Min(rect.Width, rect.Height) / 2f;
            topLeft = Math.Max(0f, Math.Min(topLeft, max));
            topRight = Math.Max(0f, Math.Min(topRight, max));
            bottomRight = Math.Max(0f, Math.Min(bottomRight, max));
            bottomLeft = Math.Max(0f, Math.Min(bottomLeft, max));

            NativeObjectPointer path;
            NativeMethods.GdipCreatePath(FillMode.Alternate, out path);
            // Corners are added clockwise from the top-left. Each arc's bounding square sits
            // inside its corner, 2·radius in from the right or bottom edge. For example, topRight
            // 5 with Right 100 puts the square at x = 90.
            AddCorner(path, rect.X, rect.Y, topLeft, 180f);
            AddCorner(path, rect.Right - 2f * topRight, rect.Y, topRight, 270f);
            AddCorner(path, rect.Right - 2f * bottomRight, rect.Bottom - 2f * bottomRight, bottomRight, 0f);
            AddCorner(path, rect.X, rect.Bottom - 2f * bottomLeft, bottomLeft, 90f);
            // GDI+ joins consecutive segments of one figure with straight lines, which draws the
            // edges. Closing the figure adds the last edge, from the bottom-left corner back up to
            // the top-left.
            NativeMethods.GdipClosePathFigure(path);
            return path;
        }

        /// <summary>
        /// A square corner is added as a point-long line so the figure still passes through it.
        /// </summary>
        private static void AddCorner(NativeObjectPointer path, float x, float y, float radius, float startAngle)
        {
            if (radius > 0f)
            {
                // The arc's bounding square is 2·radius wide and sweeps 90°, starting at the given
                // angle.
                NativeMethods.GdipAddPathArc(path, x, y, 2f * radius, 2f * radius, startAngle, 90f);
            }
            else
            {
                NativeMethods.GdipAddPathLine(path, x, y, x, y);
            }
        }
    }

    /// <summary>
    /// Linear gradients from a start colour at the top to an end colour at the bottom.
    /// </summary>
    internal static class GradientPainter
    {
        /// <summary>
        /// The Graphics made on the bitmap is disposed once the fill is done. The bounds are in
        /// bitmap pixels.
        /// </summary>
        public static void FillBitmap(Bitmap bitmap, Rectangle bounds, Color startColor, Color endColor)
        {
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                FillGraphics(graphics, bounds, startColor, endColor);
            }
        }

        public static void FillGraphics(Graphics graphics, Rectangle bounds, Color startColor, Color endColor)
        {
            // An empty rectangle cannot define a gradient, so the method returns before building
            // the brush.
            if (bounds.Width <= 0 || bounds.Height <= 0)
            {
                return;
            }
            using (LinearGradientBrush brush = new LinearGradientBrush(bounds, startColor, endColor, LinearGradientMode.Vertical))
            {
                graphics.FillRectangle(brush, bounds);
            }
        }
    }
}
