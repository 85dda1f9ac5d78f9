/*
 * Contract that returns map images as bitmaps, either for a location or for a size.
 */
using System.Drawing;

namespace Sonic.PublicInterfaces.Gps
{
    public interface IGps
    {
        Bitmap GetMapImage(string location);
        Bitmap SetMapImageSize(Size size);
    }
}
