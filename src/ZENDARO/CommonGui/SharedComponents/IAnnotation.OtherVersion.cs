/*
 * Contract for an annotation that holds a Brush and a fill Color and draws itself onto a Graphics
 * in OnRender.
 */
using System.Drawing;

namespace ZENDARO.CommonGui.SharedComponents
{
    public interface IAnnotation
    {
        Brush Brush { get; set; }
        Color FillColor { get; set; }
        void OnRender(System.Drawing.Graphics g);
    }
}
