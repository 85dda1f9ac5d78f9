/*
 * A list entry with an image, location, name, pressed flag, size and read-only Rectangle, plus
 * Paint and CallClickAction. Its members share their names and types with ISlidingListItem, the
 * item type that SlidingListControl keeps a list of.
 */
using ZENDARO.Common.PackedMarketplace;
using ZENDARO.ClientServices;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ZENDARO.CommonGui.SharedComponents
{
    public class TextContact
    {
        public TextContact() { }
        public Bitmap Image { set { } }
        public Point Location { set { } }
        public string Name { set { } }
        public bool Pressed { set { } }
        public Rectangle Rectangle { get; }
        public Size Size { set { } }
        public void CallClickAction() { }
        public void Paint(Graphics g) { }
    }
}
