using System.Drawing;

namespace ZENDARO.CommonGui.SharedComponents
{
    /// <summary>
    /// This manages the painting of the rendering surface
    /// </summary>
    public interface ICircularGradiculecs
    {
        void RepaintGraph();
        void RenderBackground(System.Drawing.Graphics g);
    }
}
