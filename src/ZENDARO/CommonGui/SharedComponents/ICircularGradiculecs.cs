/*
 * Declares repainting the graph and drawing its background onto a given Graphics.
 */
using System.Drawing;

namespace ZENDARO.CommonGui.SharedComponents
{
	public interface ICircularGradiculecs
	{
        void RepaintGraph();
        void RenderBackground(Graphics graphics);
    }
}
