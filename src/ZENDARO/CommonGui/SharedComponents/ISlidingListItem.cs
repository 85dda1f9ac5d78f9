/*
 * Contract for an entry in a sliding list: image, location, name, pressed flag, size, read-only
 * Rectangle, Paint and a click action; TextContact has members of the same names.
 */
using System.Drawing;

namespace ZENDARO.CommonGui.SharedComponents
{
    public interface ISlidingListItem
    {
        Bitmap Image { get; set; }
        Point Location { get; set; }
        string Name { get; set; }
        bool Pressed { get; set; }
        Rectangle Rectangle { get; }
        Size Size { get; set; }
        void CallClickAction();
        void Paint(Graphics g);
    }
}
