/*
 * Static drawing helpers on a System.Drawing Graphics. Five of them take an IScaling beside the
 * Graphics. The Point overload of DrawLine and DrawTriangle take screen Points only.
 */
using System.Drawing;
using System.Drawing.Drawing2D;


namespace ZENDARO.CommonGui.SharedComponents
{
    public abstract class GraphicsExtension
    {
        #region Public Methods - 7 Items

        public static void DrawLine(Graphics g, IScaling scaling, System.Drawing.Pen pen, Line line)
        {
        }
        public static void DrawLine(Graphics g, Pen pen, Point start, Point end)
        {
        }

        /// <summary>
        /// The point is the SupportLibrary.PointF class, not the System.Drawing struct, so it is a
        /// reference and the argument can be null.
        /// </summary>
        public static void FillLeftTriangle(Graphics g, IScaling scaling, Color color, SupportLibrary.PointF point,
                                            int width,
                                            int height)
        {
        }

        public static void FillRightTriangle(Graphics g, IScaling scaling, Color color, SupportLibrary.PointF point,
                                             int width,
                                             int height)
        {
        }

        /// <summary>
        /// The array holds the reference-type SupportLibrary.PointF, so any element can be null,
        /// not only the array itself.
        /// </summary>
        public static void FillPolygon(Graphics g, IScaling scaling, Color color, SupportLibrary.PointF[] points)
        {
        }

        public static void DrawStringOpaque(Graphics g, IScaling scaling, string text, Font font, Brush brush, Point location, StringFormat format, int width,
                                int height, Brush backgroundBrush)
        {
        }

        public static void DrawTriangle(Graphics g, Point point)
        {

        }
        #endregion
    }
}
