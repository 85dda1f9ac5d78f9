using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace ZENDARO.Common.ImageHelper
{
    /// <summary>
    /// Direct access to the pixel bytes of a bitmap (24 bits per pixel, rows padded to the
    /// stride). Set Locked to true before GetAllPixels/SetAllPixels and back to false to write the
    /// bytes into the image.
    /// </summary>
    public class FastBitmap
    {
        private readonly Bitmap _bitmap;
        private BitmapData _data;

        public FastBitmap(Image image)
        {
            _bitmap = (Bitmap)image;
        }

        public Image Image
        {
            get { return _bitmap; }
        }

        public bool Locked
        {
            get { return _data != null; }
            set
            {
                if (value == Locked)
                    return;
                if (value)
                    _data = _bitmap.LockBits(new Rectangle(0, 0, _bitmap.Width, _bitmap.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
                else
                {
                    _bitmap.UnlockBits(_data);
                    _data = null;
                }
            }
        }

        public byte[] GetAllPixels()
        {
            var pixels = new byte[Math.Abs(_data.Stride) * _data.Height];
            Marshal.Copy(_data.Scan0, pixels, 0, pixels.Length);
            return pixels;
        }

        public void SetAllPixels(byte[] pixels)
        {
            Marshal.Copy(pixels, 0, _data.Scan0, pixels.Length);
        }
    }
}
