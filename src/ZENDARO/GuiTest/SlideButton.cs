/*
 * A button tied to a parent Form at a given location, with Image and ImageDown bitmaps and a Paint
 * method.
 */
using System.Drawing;
using System.Windows.Forms;

namespace GuiTest
{
    public class SlideButton
    {
        public SlideButton(Form parent, Point location) { }
        public Bitmap Image { set { } }
        public Bitmap ImageDown { set { } }
        public void Paint(Graphics g) { }
    }
}
