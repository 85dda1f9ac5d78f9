/*
 * Fills an ellipse inscribed in the bounds that PrimitiveBase.Draw passes in, using the
 * primitive's color, while the base class handles clipping and children.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;

namespace EvreRex.TransparentControls.Primitives
{
  public class FilledEllipse : PrimitiveBase 
  {
    #region Constructors

    public FilledEllipse()
      : base()
    {
    }

    #endregion


    #region Drawing

    protected override void DrawContent(Graphics graphics, Color color, Rectangle myGfxBounds)
    {
      // A new brush is made for each draw and disposed right after the fill.
      using (SolidBrush brush = new SolidBrush(color)) graphics.FillEllipse(brush, myGfxBounds);
    }

    #endregion

  } // of class FilledEllipse
} // namespace
