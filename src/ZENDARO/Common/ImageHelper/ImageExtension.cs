/*
 * Image helpers: byte-wise color inversion through FastBitmap, three resizing schemes that each
 * draw into a fresh Bitmap, and conversions between Image, streams, byte arrays and Base64 text.
 * The Base64 helpers build on the byte-array ones, and each encoding method uses the ImageFormat
 * passed in.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;

namespace ZENDARO.Common.ImageHelper
{
    public static class ImageExtension
    {
        /// <summary>
        /// Inverts the image color
        /// </summary>
        /// <param name="image">The image to invert</param>
        public static void InvertImageColor(FastBitmap image)
        {
            // GetAllPixels and SetAllPixels are called only while Locked is true.
            image.Locked = true;
            var bitmap = image.GetAllPixels();

          for (int i = 0; i < bitmap.Length; i++)
          {
              // Each byte is flipped around 255, so 16 becomes 239 and 0 becomes 255; applying the
              // method twice restores the original bytes.
              bitmap[i] = (byte)(255 - bitmap[i]);
          }
            image.SetAllPixels(bitmap);
            image.Locked = false;
        }

        public static Image Resize(Image img, float percentage)
        {
            int iWidth = img.Width;
            int iHeight = img.Height;
            // percentage is a scale factor, not a number of percent: 0.5 turns 101 by 80 into 50
            // by 40, because the casts truncate.
            int newWidth = (int)(iWidth * percentage);
            int newHeight = (int)(iHeight * percentage);

            Rectangle srcRect = new Rectangle(0, 0, iWidth, iHeight);
            Rectangle destRect = new Rectangle(0, 0, newWidth, newHeight);

            Bitmap bitmap = new Bitmap(newWidth, newHeight);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.DrawImage(img, destRect, srcRect, GraphicsUnit.Pixel);
                g.Dispose();
            }
            return bitmap;
        }

        public static Image ResizeProportion(Image image, Size maxSize)
        {
            // The result is always exactly maxSize, filled white, with the image drawn at the
            // top-left corner.
            Image bitmap = new Bitmap(maxSize.Width, maxSize.Height);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                graphics.Clear(Color.White);
                int newWidth = maxSize.Width;
                int newHeight = maxSize.Height;
                // Only images that overflow are scaled down; smaller ones are drawn at their own
                // size.
                if (image.Width > newWidth || image.Height > newHeight)
                {
                    var widthZoomFactor = (float)maxSize.Width / (float)image.Width;
                    var heightZoomFactor = (float)maxSize.Height / (float)image.Height;
                    var zoomFactor = 0.0f;

                    // The smaller factor keeps the aspect ratio and fits both sides. For 400 by
                    // 300 into 200 by 200, the factors are 0.5 and 0.667, so 0.5 wins and gives a
                    // 200 by 150 image with 50 white rows below.
                    if (heightZoomFactor < widthZoomFactor)
                    {
                        zoomFactor = heightZoomFactor;
                    }
                    else
                        zoomFactor = widthZoomFactor;

                    newWidth = (int)(image.Width * zoomFactor);
                    newHeight = (int)(image.Height * zoomFactor);
                }
                graphics.DrawImage(image, new Rectangle(0, 0, newWidth, newHeight), new Rectangle(0, 0, image.Width, image.Height), GraphicsUnit.Pixel);
            }
            return bitmap;
        }

        public static Image Resize(this Image image, Size size)
        {
            Image bitmap = new Bitmap(size.Width, size.Height);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                // Stretches the image to the exact size, so the aspect ratio changes when the
                // proportions differ.
                graphics.DrawImage(image, new Rectangle(0, 0, size.Width, size.Height), new Rectangle(0, 0, image.Width, image.Height), GraphicsUnit.Pixel);
            }
            return bitmap;
        }


        /// <summary>
        /// Image to Memory Stream
        /// </summary>
        /// <param name="image">System Image</param>
        /// <param name="format">Image format: Jpeg, Bmp, Gif,etc.</param>
        /// <returns>A Memory Stream</returns>
        public static Stream ImageToStream(Image image, System.Drawing.Imaging.ImageFormat format)
        {
            // The stream is left at its end after Save, so a reader must set Position to 0 first;
            // the caller owns and disposes it.
            var stream = new MemoryStream();
            image.Save(stream, format);
            return stream;
        }

        /// <summary>
        /// Image to Byte Array
        /// </summary>
        /// <param name="image">System image</param>
        /// <param name="format">image format</param>
        /// <returns>A byte array</returns>
        public static byte[] ImageToByteArray(this Image image, System.Drawing.Imaging.ImageFormat format)
        {
            byte[] bitmapBytes;
            using (var stream = new MemoryStream())
            {
                image.Save(stream, format);
                stream.Close();
                // MemoryStream.ToArray still works after Close, which is why the bytes are read
                // here.
                bitmapBytes = stream.ToArray();
            }

            return bitmapBytes;
        }

        /// <summary>
        /// Byte Array to Image
        /// </summary>
        /// <param name="byteArray">Original Byte Array</param>
        /// <returns></returns>
        public static System.Drawing.Image ByteArrayToImage(this byte[] byteArray)
        {
            Bitmap bm;
            using (MemoryStream ms = new MemoryStream(byteArray))
            {
                using (var tmp = new Bitmap(ms))
                {
                    // A Bitmap built from a stream depends on that stream while it lives; copying
                    // into a new Bitmap frees the result from ms before ms is disposed.
                    bm = new Bitmap(tmp);
                }
                ms.Close();
                ms.Dispose();
            }
            return bm;
        }

        /// <summary>
        /// Image to Base64 string
        /// </summary>
        /// <param name="image">System Image</param>
        /// <param name="format">Image format</param>
        /// <returns> A base64 string</returns>
        public static string ImageToBase64(System.Drawing.Image image, System.Drawing.Imaging.ImageFormat format)
        {
            // Encodes through ImageToByteArray, so the Base64 text holds the file bytes of the
            // chosen format.
            var bitmapBytes = ImageToByteArray(image, format);
            return Convert.ToBase64String(bitmapBytes);
        }

        /// <summary>
        /// Base64 to Image
        /// </summary>
        /// <param name="base64String">Original Base64 String</param>
        /// <returns></returns>
        public static System.Drawing.Image Base64ToImage(string base64String)
        {
            // Convert Base64 String to byte[]
            byte[] imageBytes = Convert.FromBase64String(base64String);
            Bitmap bm;
            using (MemoryStream ms = new MemoryStream())
            {
                // The stream is rewound after the write, so the Bitmap is read from the start.
                ms.Write(imageBytes, 0, imageBytes.Length);
                ms.Position = 0;
                bm = new Bitmap(ms);
                ms.Close();
                ms.Dispose();
            }

            return bm;
        }
    }
}
