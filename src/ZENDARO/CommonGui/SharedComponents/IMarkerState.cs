/*
 * Contract for a marker state that handles mouse down, move, up and double-click, renders and
 * resizes under an IScaling, and has a touch-lock flag and a Touched event.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZENDARO.CommonGui.SharedComponents
{
    public interface IMarkerState
    {
        IScaling Scaling { get; set; }
        bool IsTouchLocked { get; set; }
        event EventHandler Touched;
        void OnMouseMove(MouseEventArgs e);
        void OnMouseUp(MouseEventArgs e);
        void OnMouseDoubleClicked(MouseEventArgs e);
        void Render(Graphics graphics);
        void Resize(Size s);
        void OnMouseDown(MouseEventArgs e);
    }
}
