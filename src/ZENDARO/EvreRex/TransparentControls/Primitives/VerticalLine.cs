/*
 * Draws a one-pixel line in the primitive's color down the full height of the given bounds, at
 * their horizontal middle.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;

namespace EvreRex.TransparentControls.Primitives
{
  public class VerticalLine : PrimitiveBase 
  {
    #region Constructors

    public VerticalLine()
      : base()
    {
    }

    #endregion


    #region Drawing

    protected override void DrawContent(Graphics graphics, Color color, Rectangle actualGfxBounds)
    {
      // Width / 2 is integer division, so with X 20 and Width 9 the line runs at x = 20 + 4 = 24.
      using (Pen pen = new Pen(color))
        graphics.DrawLine(pen, actualGfxBounds.X + actualGfxBounds.Width / 2, actualGfxBounds.Top, actualGfxBounds.X + actualGfxBounds.Width / 2, actualGfxBounds.Bottom);
    }

    #endregion

  } // of class VerticalLine
} // namespace
