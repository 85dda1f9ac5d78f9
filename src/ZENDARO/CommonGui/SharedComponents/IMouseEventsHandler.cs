/*
 * Contract for mouse down, move and up, each taking MouseEventArgs; IUIEventsHandler, IMarkerState
 * and IUIElement declare the same three methods.
 */
using System.Windows.Forms;

namespace ZENDARO.CommonGui.SharedComponents
{
    public interface IMouseEventsHandler
    {
        void OnMouseDown(MouseEventArgs e);
        void OnMouseMove(MouseEventArgs e);
        void OnMouseUp(MouseEventArgs e);
    }
}
