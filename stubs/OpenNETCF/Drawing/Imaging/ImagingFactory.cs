// Stand-in for OpenNETCF.Drawing.Imaging (Smart Device Framework), the wrapper of Windows CE's
// Imaging COM factory: here an image is loaded from its stream by System.Drawing, with no COM, and
// IImage.Draw paints it through the Graphics behind the device context handle.
using System;
using System.Drawing;
using System.IO;

namespace OpenNETCF.Drawing.Imaging
{
    public class StreamOnFile
    {
        public StreamOnFile(Stream stream)
        {
            Stream = stream;
        }

        internal Stream Stream { get; private set; }
    }

    public struct ImageInfo
    {
        public uint Width;
        public uint Height;
    }

    public class RECT
    {
        public RECT(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public int Left { get; private set; }
        public int Top { get; private set; }
        public int Right { get; private set; }
        public int Bottom { get; private set; }

        internal Rectangle ToRectangle()
        {
            return Rectangle.FromLTRB(Left, Top, Right, Bottom);
        }
    }

    public interface IImage
    {
        void GetImageInfo(out ImageInfo info);
        void Draw(IntPtr hdc, RECT dstRect, RECT srcRect);
    }

    public class ImagingFactoryClass
    {
        public void CreateImageFromStream(StreamOnFile stream, out IImage image)
        {
            image = new BitmapImage(new Bitmap(stream.Stream));
        }

        private sealed class BitmapImage : IImage
        {
            private readonly Bitmap _bitmap;

            public BitmapImage(Bitmap bitmap)
            {
                _bitmap = bitmap;
            }

            public void GetImageInfo(out ImageInfo info)
            {
                info = new ImageInfo { Width = (uint)_bitmap.Width, Height = (uint)_bitmap.Height };
            }

            // Without a source rectangle the whole image is drawn.
            public void Draw(IntPtr hdc, RECT dstRect, RECT srcRect)
            {
                var source = srcRect == null ? new Rectangle(Point.Empty, _bitmap.Size) : srcRect.ToRectangle();
                using (var graphics = Graphics.FromHdc(hdc))
                    graphics.DrawImage(_bitmap, dstRect.ToRectangle(), source, GraphicsUnit.Pixel);
            }
        }
    }
}
