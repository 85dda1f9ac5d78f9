/*
 * Describes a drawable element with bounds and anchoring, drawn at a parent offset, that raises
 * Changed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace EvreRex.Common.Drawing
{
    public interface IGraphicsElement
    {
        Rectangle Bounds { get; set; }
        AnchorStyles Anchor { get; set; }
        void Draw(Graphics graphics, Point parentOffset);
        event EventHandler Changed;
    }
}
