/*
 * Static GDI+ helpers that draw or fill circles, ellipses, lines, polygons and rectangles with any
 * mix of rounded corners on a Graphics supplied by the caller. Each drawing method first copies
 * the shared smoothing mode, set through SetSmoothingMode, onto that Graphics. The
 * rounded-rectangle methods all lead into FillRoundedRectangle and DrawRoundedRectangle, which
 * both get their outline from GetRoundedRectPath. The combined methods fill first and stroke
 * second, so the border lies over the edge of the fill. Fills take an InkColor and use its flags
 * to choose a solid brush, a two-color linear gradient or a four-stop blend.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace EvreRex.Common.Drawing
{
    /// <summary>
    /// Draw directly within GDI+. Be careful - in some places we use the lowest common denominator in the specifications of GDI+(.NET CF)
    /// </summary>
    public static class DrawingHelper
    {
        /// <summary>
        /// Shared by every caller and applied to each Graphics before drawing. It holds the enum's
        /// default value until SetSmoothingMode assigns one, and a later assignment changes the
        /// mode for all subsequent draws.
        /// </summary>
        private static SmoothingMode mySmoothingMode;


        public static void DrawCircle(Graphics gr, Color aColor, Rectangle aRect, float lineWidth)
        {
            // The shared mode is written onto the caller's Graphics and stays set there after this
            // method returns.
            gr.SmoothingMode = mySmoothingMode;
            // The circle fits the shorter side and is anchored at the rectangle's top-left corner,
            // not centred. A 100x60 rectangle at (10,20) gives a 60x60 circle at (10,20).
            int minDimesion = Math.Min(aRect.Width, aRect.Height);
            Rectangle rect = new Rectangle(aRect.X, aRect.Y, minDimesion, minDimesion);
            // The using block disposes the pen straight after the single draw call; the other
            // simple draw and fill helpers follow the same pattern with their pen or brush.
            using (Pen aPen = new Pen(aColor, lineWidth))
            {
                gr.DrawEllipse(aPen, rect);
            }
        }

        public static void DrawEllipse(Graphics gr, Color aColor, Rectangle aRect, float lineWidth)
        {
            gr.SmoothingMode = mySmoothingMode;
            using (Pen aPen = new Pen(aColor, lineWidth))
            {
                gr.DrawEllipse(aPen, aRect);
            }
        }

        public static void DrawLine(Graphics gr, Color aColor, float x1, float y1, float x2, float y2, float lineWidth)
        {
            gr.SmoothingMode = mySmoothingMode;
            using (Pen aPen = new Pen(aColor, lineWidth))
            {
                gr.DrawLine(aPen, x1, y1, x2, y2);
            }
        }

        public static void DrawLines(Graphics gr, Point[] aPoints, Color aColor, float aPenWidth)
        {
            gr.SmoothingMode = mySmoothingMode;
            using (Pen aPen = new Pen(aColor, aPenWidth))
            {
                gr.DrawLines(aPen, aPoints);
            }
        }

        public static void DrawRoundedRect(Graphics gr, Rectangle aRect, float aRadius, Color aBorderColor, float aPenWidth)
        {
            // The same radius goes to all four corners, passed in the order upper-left,
            // upper-right, bottom-right, bottom-left. Only the outline is drawn, with no fill.
            DrawRoundedRectangle(gr, aRect, aRadius, aRadius, aRadius, aRadius, aBorderColor, aPenWidth);
        }

        /// <summary>
        /// Fills a circle in the specified rectangle 
        /// </summary>
        /// <param name="gr">Graphics instance</param>
        /// <param name="aRect">Size and position of rectangle</param>
        /// <param name="aGradientTemplate">Linear gradient fill colors</param>
        public static void FillCircle(Graphics gr, Rectangle aRect, InkColor aGradientTemplate, Color aBorderColor, float aPenWidth, GradientFillDirection aFillDirection)
        {
            // Nothing is drawn when the width or height is zero or negative, or when the ink is
            // transparent. IsTransparentGradient is also true when Color1 or Color4 is empty, so
            // such inks are skipped, and this early return skips the border as well.
            if (!IsNotEmptyRectangle(aRect) || aGradientTemplate.IsTransparentGradient)
                return;

            gr.SmoothingMode = mySmoothingMode;
            
            // As in DrawCircle, the square is anchored at the top-left corner. The gradient brush
            // below spans this square rather than the original rectangle, so the colors run across
            // the circle itself.
            int minDimesion = Math.Min(aRect.Width, aRect.Height);
            Rectangle rect = new Rectangle(aRect.X, aRect.Y, minDimesion, minDimesion);

            Brush aBrush;
            LinearGradientMode gradientMode;
            // A solid brush is chosen when all four colors match by ARGB, or when both middle
            // colors are empty and the two ends match; only Color1 is used in that case.
            if (aGradientTemplate.IsSolidGradient)
            {
                aBrush = new SolidBrush(aGradientTemplate.Color1);
            }
            else
            {
                // Only TopToBottom gives a vertical gradient; every other direction value gives a
                // horizontal one.
                gradientMode = aFillDirection != GradientFillDirection.TopToBottom ? LinearGradientMode.Horizontal : LinearGradientMode.Vertical;

                if (aGradientTemplate.IsSimpleGradient)
                {
                    // With both middle colors empty, the gradient runs straight from Color1 to
                    // Color4.
                    aBrush = new LinearGradientBrush(rect, aGradientTemplate.Color1, aGradientTemplate.Color4, gradientMode);
                }
                else
                {
                    // The black pair is only a placeholder for the constructor, because setting
                    // InterpolationColors below replaces the brush's colors.
                    aBrush = new LinearGradientBrush(rect, Color.Black, Color.Black, gradientMode);
                    ColorBlend cblend = new ColorBlend();
                    // The two stops at 0.5 make a hard edge in the middle: Color1 fades to Color2
                    // over the first half, then the color jumps to Color3 and fades to Color4.
                    // When only one middle color is set, InkColor returns it for both Color2 and
                    // Color3, so the middle join is seamless.
                    cblend.Positions = new float[] { 0.0f, 0.5f, 0.5f, 1.0f };
                    cblend.Colors = new Color[] { aGradientTemplate.Color1, aGradientTemplate.Color2, aGradientTemplate.Color3, aGradientTemplate.Color4 };
                    (aBrush as LinearGradientBrush).InterpolationColors = cblend;
                }
            }

            // The fill comes first so that the border drawn next covers the fill's edge.
            gr.FillEllipse(aBrush, rect);

            // A border is drawn only with a positive width and a color that is not empty, not
            // Color.Transparent and has non-zero alpha.
            if (IsDefined(aBorderColor) && aPenWidth > 0)
            {
                using (Pen aBorderPen = new Pen(aBorderColor, aPenWidth))
                {
                    gr.DrawEllipse(aBorderPen, rect);
                }
            }
        }

        public static void FillEllipse(Graphics gr, Color aColor, Rectangle aRect)
        {
            gr.SmoothingMode = mySmoothingMode;
            using (Brush aBrush = new SolidBrush(aColor))
            {
                gr.FillEllipse(aBrush, aRect);
            }
        }

        public static void FillPolygon(Graphics gr, Color aColor, Point[] aPoints)
        {
            gr.SmoothingMode = mySmoothingMode;
            using (Brush aBrush = new SolidBrush(aColor))
            {
                gr.FillPolygon(aBrush, aPoints);
            }
        }

        /// <summary>
        /// Draws a rectangle with rounded top-edge corners.
        /// </summary>
        /// <param name="gr">Graphics instance</param>
        /// <param name="aRect">Size and position of rectangle</param>
        /// <param name="aRadius">Rounded corners are all identical</param>
        /// <param name="aGradientTemplate">Linear gradient fill colors</param>
        /// <param name="aBorderColor">Border color</param>
        /// <param name="aPenWidth">Border width</param>
        public static void FillRoundedRectangleUpper(Graphics gr, Rectangle aRect, float aRadius, InkColor aGradientTemplate, Color aBorderColor, float aPenWidth, GradientFillDirection aFillDirection)
        {
            // Upper-left and upper-right corners are rounded and the bottom corners stay square.
            // The outline is stroked over the fill.
            FillRoundedRectangle(gr, aRect, aRadius, aRadius, 0, 0, aGradientTemplate, aFillDirection);
            DrawRoundedRectangle(gr, aRect, aRadius, aRadius, 0, 0, aBorderColor, aPenWidth);
        }


        /// <summary>
        /// Draws a rectangle with rounded bottom-edge corners.
        /// </summary>
        /// <param name="gr">Graphics instance</param>
        /// <param name="aRect">Size and position of rectangle</param>
        /// <param name="aRadius">Rounded corners are all identical</param>
        /// <param name="aGradientTemplate">Linear gradient fill colors</param>
        /// <param name="aBorderColor">Border color</param>
        /// <param name="aPenWidth">Border width</param>
        public static void FillRoundedRectangleLower(Graphics gr, Rectangle aRect, float aRadius, InkColor aGradientTemplate, Color aBorderColor, float aPenWidth, GradientFillDirection aFillDirection)
        {
            // Bottom-right and bottom-left corners are rounded and the top corners stay square.
            FillRoundedRectangle(gr, aRect, 0, 0, aRadius, aRadius, aGradientTemplate, aFillDirection);
            DrawRoundedRectangle(gr, aRect, 0, 0, aRadius, aRadius, aBorderColor, aPenWidth);
        }


        /// <summary>
        /// Draws a rectangle with rounded left-side corners.
        /// </summary>
        /// <param name="gr">Graphics instance</param>
        /// <param name="aRect">Size and position of rectangle</param>
        /// <param name="aRadius">Rounded corners are all identical</param>
        /// <param name="aGradientTemplate">Linear gradient fill colors</param>
        /// <param name="aBorderColor">Border color</param>
        /// <param name="aPenWidth">Border width</param>
        public static void FillRoundedRectangleLeft(Graphics gr, Rectangle aRect, float aRadius, InkColor aGradientTemplate, Color aBorderColor, float aPenWidth, GradientFillDirection aFillDirection)
        {
            // Upper-left and bottom-left corners are rounded and the right side stays square.
            FillRoundedRectangle(gr, aRect, aRadius, 0, 0, aRadius, aGradientTemplate, aFillDirection);
            DrawRoundedRectangle(gr, aRect, aRadius, 0, 0, aRadius, aBorderColor, aPenWidth);
        }

        [Obsolete("Please use FillRoundedRectangleLeft")]
        public static void FillRoundedRectLeftTB(Graphics gr, Rectangle aRect, float aRadius, InkColor aGradientTemplate, Color aBorderColor)
        {
            // Fixed border width of 1 and a top-to-bottom gradient.
            FillRoundedRectangleLeft(gr, aRect, aRadius, aGradientTemplate, aBorderColor, 1, GradientFillDirection.TopToBottom);
        }

        /// <summary>
        /// Draws a rectangle with rounded righ-side corners.
        /// </summary>
        /// <param name="gr">Graphics instance</param>
        /// <param name="aRect">Size and position of rectangle</param>
        /// <param name="aRadius">Rounded corners are all identical</param>
        /// <param name="aGradientTemplate">Linear gradient fill colors</param>
        /// <param name="aBorderColor">Border color</param>
        /// <param name="aPenWidth">Border width</param>
        public static void FillRoundedRectangleRight(Graphics gr, Rectangle aRect, float aRadius, InkColor aGradientTemplate, Color aBorderColor, float aPenWidth, GradientFillDirection aFillDirection)
        {
            // Upper-right and bottom-right corners are rounded and the left side stays square.
            FillRoundedRectangle(gr, aRect, 0, aRadius, aRadius, 0, aGradientTemplate, aFillDirection);
            DrawRoundedRectangle(gr, aRect, 0, aRadius, aRadius, 0, aBorderColor, aPenWidth);
        }

        [Obsolete("Please use FillRoundedRectangleRight")]
        public static void FillRoundedRectRightTB(Graphics gr, Rectangle aRect, float aRadius, InkColor aGradientTemplate, Color aBorderColor)
        {
            FillRoundedRectangleRight(gr, aRect, aRadius, aGradientTemplate, aBorderColor, 1, GradientFillDirection.TopToBottom);
        }

        /// <summary>
        /// Draws a gradient filled rectangle three-dimensional border with rounded corners using brush.
        /// </summary>
        /// <param name="gr">Graphics instance</param>
        /// <param name="aRect">Size and position of rectangle</param>
        /// <param name="upperLeftRadius">UL corner radius</param>
        /// <param name="upperRightRadius">UR corner radius</param>
        /// <param name="bottonRightRadius">LR corner radius</param>
        /// <param name="bottomLeftRadius">LL corner radius</param>
        /// <param name="inkColor">Values for pseudo three-dimensional border in four different InkColors (Start-, mid- and endcolor)</param>
        /// <param name="fillDirection">Style of Linear Gradient Fill (vertical/horizontal)</param>
        public static void FillRoundedRectangle(Graphics gr, Rectangle aRect, float upperLeftRadius, float upperRightRadius, float bottonRightRadius, float bottomLeftRadius, InkColor inkColor, GradientFillDirection fillDirection)
        {
            // Same guard as FillCircle. This method draws no border; callers pair it with
            // DrawRoundedRectangle.
            if (!IsNotEmptyRectangle(aRect) || inkColor.IsTransparentGradient)
                return;

            gr.SmoothingMode = mySmoothingMode;

            Brush brs;
            if (inkColor.IsSolidGradient == true)
            {
                brs = new SolidBrush(inkColor.Color1);
            }
            else
            {
                LinearGradientMode gradientMode = fillDirection != GradientFillDirection.TopToBottom ? LinearGradientMode.Horizontal : LinearGradientMode.Vertical;

                if (inkColor.IsSimpleGradient == true)
                {
                    brs = new LinearGradientBrush(aRect, inkColor.Color1, inkColor.Color4, gradientMode);
                }
                else
                {
                    brs = new LinearGradientBrush(aRect, Color.Black, Color.Black, gradientMode);
                    ColorBlend cblend = new ColorBlend();
                    // Same split blend as FillCircle. Here the gradient spans aRect, so the hard
                    // edge falls on the rectangle's midline.
                    cblend.Positions = new float[] { 0.0f, 0.5f, 0.5f, 1.0f };
                    cblend.Colors = new Color[] { inkColor.Color1, inkColor.Color2, inkColor.Color3, inkColor.Color4 };
                    (brs as LinearGradientBrush).InterpolationColors = cblend;
                }
            }

            // The path uses the radii after GetRoundedRectPath has clamped them, so oversized
            // radii still give a closed outline within aRect.
            GraphicsPath fillPath = GetRoundedRectPath(aRect, upperLeftRadius, upperRightRadius, bottonRightRadius, bottomLeftRadius);
            gr.FillPath(brs, fillPath);
        }

        public static void DrawRoundedRectangle(Graphics gr, Rectangle aRect, float upperLeftRadius, float upperRightRadius, float bottonRightRadius, float bottomLeftRadius, Color borderColor, float borderWidth)
        {
            // Returns without drawing for an empty rectangle, a width of zero or less, or an
            // undefined color. Passing Color.Empty or a zero-alpha color is therefore how a caller
            // gets a fill with no border.
            if (!IsNotEmptyRectangle(aRect) || borderWidth <= 0 || !IsDefined(borderColor))
                return;

            gr.SmoothingMode = mySmoothingMode;

            using(Pen aBorderPen = new Pen(borderColor, borderWidth))
            {
                // GDI+ centres the pen on the path by default, so about half of the stroke width
                // lies outside aRect.
                GraphicsPath aPath = GetRoundedRectPath(aRect, upperLeftRadius, upperRightRadius, bottonRightRadius, bottomLeftRadius);
                gr.DrawPath(aBorderPen, aPath);
            }
        }

        /// <summary>
        /// Draws a rectangle with rounded corners.
        /// </summary>
        /// <param name="gr">Graphics instance</param>
        /// <param name="aRect">Size and position of rectangle</param>
        /// <param name="aRadius">Rounded corners are all identical</param>
        /// <param name="aGradientTemplate">Linear gradient fill colors</param>
        /// <param name="aBorderColor">Border color</param>
        /// <param name="aPenWidth">Border width</param>
        /// <param name="aFillDirection">Style of Linear Gradient Fill (vertical/horizontal)</param>
        public static void FillRoundedRect(Graphics gr, Rectangle aRect, float aRadius, InkColor aGradientTemplate, Color aBorderColor, float aPenWidth, GradientFillDirection aFillDirection)
        {
            // The fill and border helpers repeat this check and set the smoothing mode themselves,
            // so these lines only return early before either call.
            if (!IsNotEmptyRectangle(aRect))
                return;

            gr.SmoothingMode = mySmoothingMode;
            FillRoundedRectangle(gr, aRect, aRadius, aRadius, aRadius, aRadius, aGradientTemplate, aFillDirection);
            DrawRoundedRectangle(gr, aRect, aRadius, aRadius, aRadius, aRadius, aBorderColor, aPenWidth);
        }

        /// <summary>
        /// Draws a rectangle with rounded corners.
        /// </summary>
        /// <param name="gr">Graphics instance</param>
        /// <param name="aRect">Size and position of rectangle</param>
        /// <param name="topLeftRadius">TL corner radius</param>
        /// <param name="topRightRadius">TR corner radius</param>
        /// <param name="bottomRightRadius">BR corner radius</param>
        /// <param name="bottomLeftRadius">BL corner radius</param>
        /// <param name="aGradientTemplate">Values for pseudo three-dimensional border in four different InkColors (Start-, mid- and endcolor)</param>
        /// <param name="aBorderColor">Border color</param>
        /// <param name="aPenWidth">Border width</param>
        /// <param name="aFillDirection">Style of Linear Gradient Fill (vertical/horizontal)</param>
        public static void FillRoundedRect(Graphics gr, Rectangle aRect, float topLeftRadius, float topRightRadius, float bottomRightRadius, float bottomLeftRadius, InkColor aGradientTemplate, Color aBorderColor, float aPenWidth, GradientFillDirection aFillDirection)
        {
            if (!IsNotEmptyRectangle(aRect))
                return;

            gr.SmoothingMode = mySmoothingMode;
            FillRoundedRectangle(gr, aRect, topLeftRadius, topRightRadius, bottomRightRadius, bottomLeftRadius, aGradientTemplate, aFillDirection);
            DrawRoundedRectangle(gr, aRect, topLeftRadius, topRightRadius, bottomRightRadius, bottomLeftRadius, aBorderColor, aPenWidth);
        }

        /// <summary>
        /// Builds one closed figure for a rectangle whose four corners each have their own radius.
        /// The radii are first raised to at least zero, then clamped so each side's two radii fit
        /// along it, and then arcs and straight edges are added clockwise, starting at the top-left
        /// corner.
        /// </summary>
        private static GraphicsPath GetRoundedRectPath(Rectangle aRect, float topLeftRadius, float topRightRadius, float bottomRightRadius, float bottomLeftRadius)
        {
            GraphicsPath aPath = new GraphicsPath();

            // Integer division happens before the conversion to float, so a width of 7 gives 3,
            // not 3.5.
            float xMidVal = aRect.Width / 2;
            float yMidVal = aRect.Height / 2;

            // A negative radius becomes 0, which gives a square corner.
            if (topLeftRadius < (float)0) 
                topLeftRadius = (float)0;
             
            if (topRightRadius < (float)0) 
                topRightRadius = (float)0;
             
            if (bottomRightRadius < (float)0)
                bottomRightRadius = (float)0;
             
            if (bottomLeftRadius < (float)0) 
                bottomLeftRadius = (float)0;
             
            // Top edge: when the two radii add up to more than the width and both exceed half of
            // it, both become half. Otherwise the larger one shrinks to leave room for the other.
            // For example, width 100 with TL 80 and TR 30 sums to 110, not both exceed 50, and TL
            // is larger, so TL becomes 70.
            if (topLeftRadius + topRightRadius > aRect.Width)
            {
                if (topLeftRadius > xMidVal && topRightRadius > xMidVal)
                {
                    topLeftRadius = xMidVal;
                    topRightRadius = xMidVal;
                }
                else if (topLeftRadius > topRightRadius)
                {
                    topLeftRadius = aRect.Width - topRightRadius;
                }
                else if (topRightRadius > topLeftRadius)
                {
                    topRightRadius = aRect.Width - topLeftRadius;
                }
            }

            // The sides are checked in the order top, right, bottom, left, and a later check may
            // shrink a radius that an earlier side already checked. Each branch only lowers
            // values, so a side that already fit still fits.
            if (topRightRadius + bottomRightRadius > aRect.Height)
            {
                if (topRightRadius > yMidVal && bottomRightRadius > yMidVal)
                {
                    topRightRadius = yMidVal;
                    bottomRightRadius = yMidVal;
                }
                else if (topRightRadius > bottomRightRadius)
                {
                    topRightRadius = aRect.Height - bottomRightRadius;
                }
                else if (bottomRightRadius > topRightRadius)
                {
                    bottomRightRadius = aRect.Height - topRightRadius;
                }
            }
            
            if (bottomRightRadius + bottomLeftRadius > aRect.Width)
            {
                if (bottomRightRadius > xMidVal && bottomLeftRadius > xMidVal)
                {
                    bottomRightRadius = xMidVal;
                    bottomLeftRadius = xMidVal;
                }
                else if (bottomRightRadius > bottomLeftRadius)
                {
                    bottomRightRadius = aRect.Width - bottomLeftRadius;
                }
                else if (bottomLeftRadius > bottomRightRadius)
                {
                    bottomLeftRadius = aRect.Width - bottomRightRadius;
                }
            }

            if (bottomLeftRadius + topLeftRadius > aRect.Height)
            {
                if (bottomLeftRadius > yMidVal && topLeftRadius > yMidVal)
                {
                    bottomLeftRadius = yMidVal;
                    topLeftRadius = yMidVal;
                }
                else if (bottomLeftRadius > topLeftRadius)
                {
                    bottomLeftRadius = aRect.Height - topLeftRadius;
                }
                else if (topLeftRadius > bottomLeftRadius)
                {
                    topLeftRadius = aRect.Height - bottomLeftRadius;
                }
            }
     
            // Each arc lies in a square of side 2r at its corner. Angles are in degrees, clockwise
            // from the x-axis, so start 180 with sweep 90 runs from the left edge up to the top
            // edge.
            if(topLeftRadius > 0)
            {
                aPath.AddArc(aRect.X, aRect.Y, topLeftRadius * 2, topLeftRadius * 2, 180, 90);
            }

            // An explicit edge is added only when at least one adjoining corner is square, and its
            // start supplies that sharp corner's point. Between two arcs, GDI+ joins consecutive
            // segments of an open figure with a straight line, which forms the edge. The length
            // check skips a zero-length line when the radii fill the whole side.
            if (topLeftRadius <= 0 || topRightRadius <= 0)
            {
                if(topLeftRadius + topRightRadius < aRect.Width)
                {
                    aPath.AddLine(aRect.X + topLeftRadius, aRect.Y, aRect.Right - topRightRadius, aRect.Y);
                }
            }

            if(topRightRadius > 0)
            {
                // Start 270 with sweep 90 runs from the top edge down to the right edge.
                aPath.AddArc(aRect.Right - topRightRadius * 2, aRect.Y, topRightRadius * 2, topRightRadius * 2, 270, 90);
            }

            if (topRightRadius <= 0 || bottomRightRadius <= 0)
            {
                if(topRightRadius + bottomRightRadius < aRect.Height)
                {
                    aPath.AddLine(aRect.Right, aRect.Y + topRightRadius, aRect.Right, aRect.Bottom - bottomRightRadius);
                }
            }

            if(bottomRightRadius > 0)
            {
                // Start 0 with sweep 90 runs from the right edge to the bottom edge.
                aPath.AddArc(aRect.Right - bottomRightRadius * 2, aRect.Bottom - bottomRightRadius * 2, bottomRightRadius * 2, bottomRightRadius * 2, 0, 90);
            }

            if(bottomLeftRadius <= 0 || bottomRightRadius <= 0)
            {
                if(bottomLeftRadius + bottomRightRadius < aRect.Width)
                {
                    // The line runs from right to left to keep the outline in clockwise order.
                    aPath.AddLine(aRect.Right - bottomRightRadius, aRect.Bottom, aRect.X + bottomLeftRadius, aRect.Bottom);
                }
            }

            if(bottomLeftRadius > 0)
            {
                // Start 90 with sweep 90 runs from the bottom edge to the left edge.
                aPath.AddArc(aRect.X, aRect.Bottom - bottomLeftRadius * 2, bottomLeftRadius * 2, bottomLeftRadius * 2, 90, 90);
            }

            if(topLeftRadius <= 0 || bottomLeftRadius <= 0)
            {
                if(bottomLeftRadius + topLeftRadius < aRect.Height)
                {
                    aPath.AddLine(aRect.X, aRect.Bottom - bottomLeftRadius, aRect.X, aRect.Y + topLeftRadius);
                }
            }


            // Joins the last point back to the first. When both left corners are rounded, this
            // closing line forms the left edge.
            aPath.CloseFigure();

            return aPath;
        }

        /// <summary>
        /// Sets the mode that every helper applies from then on, for all callers in the process.
        /// </summary>
        public static void SetSmoothingMode(SmoothingMode aSmoothingMode)
        {
            mySmoothingMode = aSmoothingMode;
        }

        private static bool IsNotEmptyRectangle(Rectangle aRect)
        {
            // A zero or negative width or height counts as empty.
            return aRect.Width > 0 && aRect.Height > 0;
        }

        private static bool IsDefined(Color aColor)
        {
            // Color.Empty, Color.Transparent and any other color with zero alpha all count as
            // undefined. The alpha test also catches transparent colors that Color equality would
            // not match to Color.Transparent.
            return !aColor.IsEmpty && aColor != Color.Transparent && aColor.A > 0;
        }
    }
}
