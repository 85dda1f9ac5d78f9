/*
 * Contract for a drawable, clickable element. It holds a colour scheme, colours, font, pen width,
 * a byte opacity, visibility, a name, and its position and size both as Left, Top, Width, Height
 * and as a Rectangle. For click, mouse down, move, up and double-click it has an event and a
 * matching On method. It also offers a point hit test, invalidation, knob input, rendering and
 * resizing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ZENDARO.VnaGui.View;

namespace ZENDARO.CommonGui.SharedComponents
{
    public interface IUIElement
    {
        IColorScheme ColorScheme { get; set; }
        Color Background { get; set; }
        Font Font { get; set; }
        Color Foreground { get; set; }
        int PenWidth { get; set; }
        int Height { get; set; }
        int Left { get; set; }
        string Name { get; set; }
        byte Opacity { get; set; }
        Rectangle Rectangle { get; set; }
        int Top { get; set; }
        bool Visible { get; set; }
        int Width { get; set; }
        void OnClick(EventArgs e);
        event EventHandler Click;
        event EventHandler Invalidate;
        void OnMouseDoubleClicked(MouseEventArgs e);
        event MouseEventHandler MouseDoubleClicked;
        void OnMouseDown(MouseEventArgs e);
        event MouseEventHandler MouseDown;
        void OnMouseMove(MouseEventArgs e);
        event MouseEventHandler MouseMove;
        void OnMouseUp(MouseEventArgs e);
        event MouseEventHandler MouseUp;
        bool IsTouched(Point p);
        /// <summary>
        /// One overload names the UIElement that set off the invalidation and the other names none;
        /// an Invalidate event is declared as well.
        /// </summary>
        void OnInvalidate(UIElement source);
        void OnInvalidate();
        /// <summary>
        /// Knob input comes as a pulse count plus a direction flag rather than as one signed
        /// number.
        /// </summary>
        void OnKnobTurn(int pulses, bool clockWise);
        void Render(Graphics g);
        void Resize(Size size);
    }
}
