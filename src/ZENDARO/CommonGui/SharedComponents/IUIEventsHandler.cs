/*
 * Contract for click, knob, mouse down, move and up, render and resize, which are the same
 * signatures IUIElement declares.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZENDARO.CommonGui.SharedComponents
{
    public interface IUIEventsHandler
    {
        void OnClick(EventArgs e);
        void OnKnobTurn(int pulses, bool clockWise);
        void OnMouseDown(MouseEventArgs e);
        void OnMouseMove(MouseEventArgs e);
        void OnMouseUp(MouseEventArgs e);
        void Render(Graphics g);
        void Resize(Size size);
    }
}
