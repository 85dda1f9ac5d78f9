/*
 * Abstract base for drawn screen elements. It holds colors, font, pen, geometry and visibility.
 * The Background, Font and Foreground setters raise Invalidate only when the value actually
 * changes. Public Render and Resize call protected virtual hooks that subclasses override. The
 * virtual mouse methods raise the matching events unless a subclass overrides them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ZENDARO.VnaGui.View;

namespace ZENDARO.CommonGui.SharedComponents
{
    public abstract class UIElement : IUIElement
    {
        #region member variables

        private Rectangle _rectangle;
        private Color background;
        private Font font;
        private Color foreground;
        /// <summary>
        /// Position and size are protected so that subclasses can set them directly. They are kept
        /// separately from Rectangle.
        /// </summary>
        protected int height;
        protected int left;
        protected int top;
        private bool visible;
        protected int width;

        #endregion

        #region events

        public event EventHandler Click;
        public event EventHandler Invalidate;
        public event MouseEventHandler MouseDown;
        public event MouseEventHandler MouseMove;
        public event MouseEventHandler MouseUp;
        public event MouseEventHandler MouseDoubleClicked;

        #endregion

        protected UIElement()
        {
            // Defaults: visible, empty name, opacity 255 and pen width 1.
            visible = true;
            Name = "";
            Opacity = 255;
            PenWidth = 1;
        }

        protected UIElement(string name)
        {
            Name = name;
            visible = true;
            Opacity = 255;
            PenWidth = 1;
        }

        /// <summary>
        /// Gets or sets the color scheme.
        /// </summary>
        /// <value>The color scheme.</value>
        public virtual IColorScheme ColorScheme { get; set; }

        /// <summary>
        /// Gets or sets the background.
        /// </summary>
        /// <value>The background.</value>
        public virtual Color Background
        {
            get { return background; }
            set
            {
                // Assigning an equal color does not raise Invalidate, so no redraw is requested.
                if (background != value)
                {
                    background = value;
                    OnInvalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the font.
        /// </summary>
        /// <value>The font.</value>
        public virtual Font Font
        {
            get { return font; }
            set
            {
                if (font != value)
                {
                    font = value;
                    OnInvalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the foreground color.
        /// </summary>
        /// <value>The foreground.</value>
        public virtual Color Foreground
        {
            get { return foreground; }
            set
            {
                if (foreground != value)
                {
                    foreground = value;
                    // The old pen is disposed before it is replaced. PenWidth is read only here,
                    // so changing PenWidth alone does not rebuild the pen. ForegroundPen stays
                    // null until Foreground first changes.
                    if (ForegroundPen != null)
                        ForegroundPen.Dispose();
                    ForegroundPen = new Pen(Foreground, PenWidth);
                    OnInvalidate();
                }
            }
        }

        public int PenWidth { get; set; }

        public int Height
        {
            get { return height; }
            set { height = value; }
        }

        public int Left
        {
            get { return left; }
            set { left = value; }
        }

        public virtual string Name { get; set; }

        public byte Opacity { get; set; }

        public virtual Rectangle Rectangle
        {
            get { return _rectangle; }
            set { _rectangle = value; }
        }

        public int Top
        {
            get { return top; }
            set { top = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="UIElement"/> is visible.
        /// </summary>
        /// <value><c>true</c> if visible; otherwise, <c>false</c>.</value>
        public virtual bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }

        public int Width
        {
            get { return width; }
            set { width = value; }
        }

        #region methods

        public bool IsTouched(Point point)
        {
            // Hit testing uses Rectangle, not Left, Top, Width and Height.
            return Rectangle.Contains(point);
        }

        public void OnClick(EventArgs e)
        {
            if (Click != null)
                Click(this, e);
        }

        /// <summary>
        /// Reports the given element as the sender instead of this element, with null event
        /// arguments.
        /// </summary>
        public void OnInvalidate(UIElement element)
        {
            if (Invalidate != null)
                Invalidate(element, null);
        }

        public void OnInvalidate()
        {
            // Raises Invalidate through the null-safe Fire helper, so having no subscribers is
            // fine.
            Invalidate.Fire(this, null);
        }

        /// <summary>
        /// Does nothing by default; a subclass overrides it to react to knob steps.
        /// </summary>
        public virtual void OnKnobTurn(int step, bool isForward)
        {
        }

        public virtual void OnMouseDoubleClicked(MouseEventArgs e)
        {
            MouseDoubleClicked.Fire(this, e);
        }

        public virtual void OnMouseDown(MouseEventArgs e)
        {
            MouseDown.Fire(this, e);
        }

        public virtual void OnMouseMove(MouseEventArgs e)
        {
            MouseMove.Fire(this, e);
        }

        public virtual void OnMouseUp(MouseEventArgs e)
        {
            MouseUp.Fire(this, e);
        }

        public void Render(Graphics graphics)
        {
            // Does not check Visible; it always calls the hook.
            OnRender(graphics);
        }

        public void Resize(Size size)
        {
            OnResize(size);
        }

        /// <summary>
        /// Created by the Foreground setter and disposed there when replaced.
        /// </summary>
        protected Pen ForegroundPen { get; set; }

        #region Events

        protected virtual void OnRender(Graphics graphics)
        {
        }

        protected virtual void OnResize(Size size)
        {
        }

        #endregion

        #endregion

    }
}
