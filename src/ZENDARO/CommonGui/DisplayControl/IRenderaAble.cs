using System.Drawing;

namespace ZENDARO.CommonGui.DisplayControl
{
    /// <summary>
    /// Drawing contract with two overloads, one taking only a Graphics and one also taking a target
    /// rectangle.
    /// </summary>
    public interface IRenderaAble
    {
        void Render(Graphics graphics);
        void Render(Graphics graphics, Rectangle rect);
    }
}
