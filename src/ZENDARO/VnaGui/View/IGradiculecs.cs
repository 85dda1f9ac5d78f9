/*
 * Three colours: background, outer frame and grid lines.
 */
using System.Drawing;

namespace ZENDARO.VnaGui.View
{
    public interface IGradiculecs
    {
        Color Background { get; set; }

        Color OuterFrameColor { get; set; }

        Color GridLineColor { get; set; }
    }
}
