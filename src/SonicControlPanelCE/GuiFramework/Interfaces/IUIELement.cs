/*
 * A drawable, clickable element with colours, visibility, an active flag, position, size and
 * opacity. It belongs to a parent element and renders into a host window.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


namespace GuiFramework.Interfaces
{
    public interface IUIElement
    {
        event EventHandler Click;
        event EventHandler Invalidate;
        event MouseEventHandler MouseDown;
        event MouseEventHandler MouseMove;
        event MouseEventHandler MouseUp;

        Color Background { get; set; }
        Color Foreground { get; set; }
        string Name { get; set; }
        bool Visible { get; set; }
        bool Active { get; set; }
        int Left { get; set; }
        int Top { get; set; }
        int Width { get; set; }
        int Height { get; set; }

        /// <summary>
        /// Checks whether a point falls on this element.
        /// </summary>
        bool HitTest(Point point);

        
        void OnClick(object sender, EventArgs e);
        void OnInvalidate();
        /// <summary>
        /// Overload that takes the element to redraw.
        /// </summary>
        void OnInvalidate(IUIElement element);

        /// <summary>
        /// Mouse and double-click handlers return a bool, unlike OnClick, which returns nothing.
        /// </summary>
        bool OnMouseDown(object sender, MouseEventArgs e);
        bool OnMouseMove(object sender, MouseEventArgs e);
        bool OnMouseUp(object sender, MouseEventArgs e);
        bool OnDoubleClick(object sender, MouseEventArgs e);

        byte Opacity { get; set; }
        IUIElement Parent { get; set; }
        Rectangle Rectangle { get; }

        /// <summary>
        /// Draws the element using the host window's graphics and size.
        /// </summary>
        void Render(IHostWindow hostWindow);
        void Resize(Size size);
    }
}
