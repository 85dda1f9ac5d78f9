/*
 * Extension methods on System.Drawing.Graphics that draw lines, filled triangles, polygons and
 * opaque text, most of them first mapping logical coordinates to integer screen pixels through an
 * IScaling. PointF here is the support library's type, not System.Drawing.PointF. None of the
 * helpers keeps state between calls: the caller supplies the scaling, pen or colour on every call.
 * FillLeftTriangle, FillRightTriangle and FillPolygon build their SolidBrush from a colour and
 * dispose of it once the fill is done.
 */
using System.Collections.Generic;
using System.Drawing;
using ZENDARO.CommonGui.SharedComponents.SupportLibrary;
using PointF = ZENDARO.CommonGui.SharedComponents.SupportLibrary.PointF;

namespace ZENDARO.CommonGui.SharedComponents
{
    public static class GraphicsExtension
    {
        public static void DrawLine(this Graphics graphics, IScaling scaling,
                                    Pen pen, Line line)
        {
            // Both logical endpoints are converted to screen points before the integer DrawLine
            // overload is called.
            var p1 = scaling.ToScreenPosition(line.p1);
            var p2 = scaling.ToScreenPosition(line.p2);
            graphics.DrawLine(pen, p1.X, p1.Y, p2.X, p2.Y);
        }

        public static void DrawLine(this Graphics graphics, Pen pen, Point p1, Point p2)
        {
            graphics.DrawLine(pen, p1.X, p1.Y, p2.X, p2.Y);
        }

        /// <summary>
        /// Fills a triangle whose tip is at the screen position of point and whose vertical base
        /// lies width pixels to the right, so it points left; for example, tip (100,50) with width
        /// 6 and halfHeight 4 gives vertices (100,50), (106,46) and (106,54).
        /// </summary>
        public static void FillLeftTriangle(this Graphics graphics, IScaling scaling, Color penColor, PointF point, int width, int halfHeight)
        {
            var sp = scaling.ToScreenPosition(point);
            var right = new Point(sp.X + width, sp.Y - halfHeight);
            var left = new Point(sp.X + width, sp.Y + halfHeight);
            using (var brush = new SolidBrush(penColor))
            {
                graphics.FillPolygon(brush, new[] { 
                    sp, 
                    right, 
                    left });
            }
        }

        /// <summary>
        /// Mirror of FillLeftTriangle: the base sits width pixels to the left of the tip, so the
        /// triangle points right.
        /// </summary>
        public static void FillRightTriangle(this Graphics graphics, IScaling scaling, Color penColor, PointF point, int width, int halfHeight)
        {
            var sp = scaling.ToScreenPosition(point);
            var left = new Point(sp.X - width, sp.Y - halfHeight);
            var right = new Point(sp.X - width, sp.Y + halfHeight);
            using (var brush = new SolidBrush(penColor))
            {
                graphics.FillPolygon(brush, new[] { 
                    sp, 
                    left, 
                    right });
            }
        }

        /// <summary>
        /// Screen points are produced in the same order as the logical points, so the polygon keeps
        /// the caller's vertex order.
        /// </summary>
        public static void FillPolygon(this Graphics graphics, IScaling scaling, Color penColor, PointF[] points)
        {
            var polyPoitns = new Point[points.Length];

            for (var i = 0; i < points.Length; i++)
            {
                polyPoitns[i] = scaling.ToScreenPosition(points[i]);
            }
            using (var brush = new SolidBrush(penColor))
            {
                graphics.FillPolygon(brush, polyPoitns);
            }
        }

        /// <summary>
        /// The background box is the measured text size truncated to whole pixels, placed at point
        /// plus the offsets. It is filled before the text is drawn at that same corner, so the text
        /// appears on top of the box.
        /// </summary>
        public static void DrawStringOpaque(this Graphics graphics, IScaling scaling, string s,
                                            Font font, Brush brush, Point point, StringFormat format, int xOffset,
                                            int yOffset, Brush fillBrush)
        {
            var sizef = graphics.MeasureString(s, font);
            graphics.FillRectangle(fillBrush,
                                   new Rectangle(point.X + xOffset, point.Y + yOffset, (int) sizef.Width,
                                                 (int) sizef.Height));
            graphics.DrawString(s, font, brush, point.X + xOffset, point.Y + yOffset, format);
        }

        /// <summary>
        /// Draws a red triangle 8 pixels wide whose tip is at p and whose base lies 8 pixels above
        /// it, so it points down; the outline and the fill use the same colour.
        /// </summary>
        public static void DrawTriangle(this Graphics graphics, Point p)
        {
            Point p2 = p;
            Point p1 = new Point(p2.X - 4, p2.Y - 8);
            Point p3 = new Point(p2.X + 4, p2.Y - 8);
            Point[] ps = { p1, p2, p3 };
            graphics.DrawPolygon(new Pen(Color.Red, 1), ps);
            graphics.FillPolygon(new SolidBrush(Color.Red), ps);
        }

        /// <summary>
        /// Copies the integer X and Y into the support library's PointF.
        /// </summary>
        public static PointF ToPoinF(this Point source)
        {
            return new PointF(source.X, source.Y);
        }

        /// <summary>
        /// Same shape as DrawTriangle but yellow, with its tip at points2[position]; position must
        /// be a valid index into points2.
        /// </summary>
        private static void DrawMarker(Graphics graphics, List<Point> points2, int position)
        {
            Point p2 = new Point(points2[position].X, points2[position].Y);
            Point p1 = new Point(p2.X - 4, p2.Y - 8);
            Point p3 = new Point(p2.X + 4, p2.Y - 8);
            Point[] ps = { p1, p2, p3 };
            graphics.DrawPolygon(new Pen(Color.Yellow, 1), ps);
            graphics.FillPolygon(new SolidBrush(Color.Yellow), ps);
        }
    }
}
