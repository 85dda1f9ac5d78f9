using System.Drawing;

namespace ZENDARO.CommonGui.DisplayControl
{
    /// <summary>
    /// Styling for a marker text element. It holds font and string format, plus a brush and a color
    /// for both background and foreground; nothing in the interface ties each brush to its color.
    /// </summary>
    public interface IMarkerUIElement
    {
        Brush BackgroundBrush {get; set;}
        Color BackgroundColor {get; set;}
        Font Font {get; set;}
        Brush ForegroundBrush {get; set;}
        Color ForegroundColor {get; set;}
        StringFormat StringFormat {get; set;}
    }
}
