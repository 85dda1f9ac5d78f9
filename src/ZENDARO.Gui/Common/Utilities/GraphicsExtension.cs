using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace ZENDARO.Gui.Common.Utilities
{
    /// <summary>
    /// The gradient fill and alpha blend drawing extensions the GUI's transparent background calls
    /// (on Windows CE they went to the GDI GradientFill and AlphaBlend functions), drawn with
    /// System.Drawing.
    /// </summary>
    public static class GraphicsExtension
    {
        public enum GradientFillDirection
        {
            Horizontal,
            Vertical
        }

        /// <summary>
        /// Fills the rectangle with a gradient from startColor to endColor, left to right or top
        /// to bottom.
        /// </summary>
        public static void GradientFill(this Graphics graphics, Rectangle rectangle, Color startColor, Color endColor,
                                        GradientFillDirection direction)
        {
            if (rectangle.Width <= 0 || rectangle.Height <= 0)
            {
                return;
            }

            var mode = direction == GradientFillDirection.Vertical
                           ? LinearGradientMode.Vertical
                           : LinearGradientMode.Horizontal;
            using (var brush = new LinearGradientBrush(rectangle, startColor, endColor, mode))
            {
                graphics.FillRectangle(brush, rectangle);
            }
        }

        /// <summary>
        /// Blends the part of the image that starts at location over the whole drawing surface,
        /// with the given alpha (0 transparent, 255 opaque).
        /// </summary>
        public static void AlphaBlend(this Graphics graphics, Image image, byte alpha, Point location)
        {
            var bounds = graphics.VisibleClipBounds;
            var destination = new Rectangle(0, 0, (int)bounds.Width, (int)bounds.Height);
            using (var attributes = new ImageAttributes())
            {
                attributes.SetColorMatrix(new ColorMatrix { Matrix33 = alpha / 255f });
                graphics.DrawImage(image, destination, location.X, location.Y, destination.Width, destination.Height,
                                   GraphicsUnit.Pixel, attributes);
            }
        }
    }
}
