/*
 * Declares text style for display annotations: colour, font, layout format and a flag for drawing
 * outside the gradicule frame.
 */
using System.Drawing;

namespace ZENDARO.VnaGui.View
{
    public interface IDisplayAnnotation
    {
        bool IsOutsideGradiculeFrame { get; set; }

        Color Foreground { get; set; }

        Font Font { get; set; }

        StringFormat StringFormat { get; set; }
    }
}
