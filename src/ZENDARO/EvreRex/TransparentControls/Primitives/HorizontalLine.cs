/*
 * Draws a one-pixel line in the primitive's color across the full width of the given bounds, at
 * their vertical middle.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;

namespace EvreRex.TransparentControls.Primitives
{
  public class HorizontalLine : PrimitiveBase 
  {
    #region Constructors

    public HorizontalLine()
      : base()
    {
    }

    #endregion


    #region Drawing

    protected override void DrawContent(Graphics graphics, Color color, Rectangle actualGfxBounds)
    {
      // Height / 2 is integer division, so with Y 10 and Height 7 the line runs at y = 10 + 3 =
      // 13.
      using(Pen pen = new Pen(color))
        graphics.DrawLine(pen, actualGfxBounds.Left, 
        actualGfxBounds.Y + actualGfxBounds.Height / 2, actualGfxBounds.Right, actualGfxBounds.Y + actualGfxBounds.Height / 2);
    }

    #endregion

  } // of class HorizontalLine
} // namespace
