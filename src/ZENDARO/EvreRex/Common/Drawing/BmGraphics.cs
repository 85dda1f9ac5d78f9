using System.Drawing;
using System.Drawing.Imaging;

namespace EvreRex.Common.Drawing
{
    /// <summary>
    /// Static class, with supportive features for dealing with bitmaps.
    /// </summary>
    public static class BmGraphics
    {
        /// <summary>
        /// Resizes bitmap to desired size, image is stretched.
        /// </summary>
        public static Bitmap ResizeBitmap(Bitmap bitmap, Size size)
        {
            // When no resize is needed the same instance is returned, so a caller that disposes
            // the result also disposes its input.
            if ((bitmap.Width == size.Width && bitmap.Height == size.Height)) return bitmap;

            // Accumulation canvas                    
            Bitmap resizeAccumCanvas = new Bitmap(size.Width, size.Height);
            Graphics resizeAccumGraphics = Graphics.FromImage(resizeAccumCanvas);

            // Paint resized shrinked kernel
            resizeAccumGraphics.DrawImage(bitmap, new Rectangle(0, 0, size.Width, size.Height), new Rectangle(0, 0, bitmap.Width, bitmap.Height), GraphicsUnit.Pixel);

            resizeAccumGraphics.Dispose();
            return resizeAccumCanvas;
        }

        /// <summary>
        /// Draws semitransparent image to graphics.
        /// </summary>
        /// <param name="graphics">Graphics to draw the image to.</param>
        /// <param name="image">Image to be drawn.</param>
        /// <param name="transparency">Transparency of the image. 0 means transparent, 255 means fully opaque.</param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public static void DrawAlpha(Graphics graphics, Bitmap image, byte transparency, int x, int y)
        {
            ImageAttributes attributes = new ImageAttributes();
            try
            {
                ColorMatrix matrix = new ColorMatrix();

                // Matrix33 scales the alpha channel, so 255 leaves the image as it is and 127
                // draws it at about half strength; the other channels keep the identity values.
                matrix.Matrix33 = (float)transparency / 255;
                attributes.SetColorMatrix(matrix);

                graphics.DrawImage(image, new Rectangle(x, y, image.Width, image.Height), 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, attributes);
            }
            finally
            {
                // ImageAttributes holds an unmanaged handle, so it is released even when DrawImage
                // throws.
                attributes.Dispose();
            }
        }
    }
}
