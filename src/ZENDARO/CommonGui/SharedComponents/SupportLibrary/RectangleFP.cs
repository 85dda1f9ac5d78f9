/*
 * A rectangle type that can be built empty, copied, or from x, y, width and height. It has
 * read-only Left, Top, Right and Bottom, write-only X, Y, Width and Height, and an Offset that
 * shifts by x and y. Every property and Offset is virtual, so a subclass can override any of them.
 */
using System.Windows.Forms;

namespace ZENDARO.CommonGui.SharedComponents.SupportLibrary
{
    public class RectangleFP
    {
        public RectangleFP()
        {
        }
        public RectangleFP(RectangleFP rect)
        {
        }
        public RectangleFP(int x, int y, int width, int height)
        {
        }
        public virtual int Bottom { get; }
        public virtual int Height { set { } }
        public virtual int Left { get; }
        public virtual int Right { get; }
        public virtual int Top { get; }
        public virtual int Width { set { } }
        public virtual int X { set { } }
        public virtual int Y { set { } }
        public virtual void Offset(int xOffset, int yOffset) { }
    }
}
