// Stand-in for OpenNETCF.Windows.FormsPlus.DrawItemEventArgs (Smart Device Framework): what
// OwnerDrawnList hands to OnDrawItem for one row.
using System.Drawing;
using OpenNETCF.Windows.Forms;

namespace OpenNETCF.Windows.FormsPlus
{
    public class DrawItemEventArgs : System.EventArgs
    {
        public DrawItemEventArgs(Graphics graphics, Font font, Rectangle bounds, int index, DrawItemState state)
        {
            Graphics = graphics;
            Font = font;
            Bounds = bounds;
            Index = index;
            State = state;
        }

        public Graphics Graphics { get; private set; }
        public Font Font { get; private set; }
        public Rectangle Bounds { get; private set; }
        public int Index { get; private set; }
        public DrawItemState State { get; private set; }

        public void DrawBackground(Color color)
        {
            using (var brush = new SolidBrush(color))
                Graphics.FillRectangle(brush, Bounds);
        }
    }
}
