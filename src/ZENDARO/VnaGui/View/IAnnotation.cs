/*
 * Declares on-screen text drawn with System.Drawing: colour, font, layout format, brush and a
 * left-side flag. One render call is limited by a maximum width and the other by a rectangle.
 */
using System.Drawing;

namespace ZENDARO.VnaGui.View
{
    public interface IAnnotation
    {
        bool IsAnnotationAtLeft { get; set; }

        Color Foreground { get; set; }

        Font Font { get; set; }

        StringFormat StringFormat { get; set; }

        Brush Brush { get; set; }

        void OnRender(Graphics graphics, float maxWidth);

        void Render(Graphics graphics, Rectangle rect);
    }
}
