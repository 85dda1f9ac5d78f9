#region using

using System;
using System.ComponentModel;
using System.Drawing;
using ZENDARO.VnaGui.View;
using System.Windows.Forms;

#endregion

namespace ZENDARO.CommonGui.SharedComponents
{
    /// <summary>
    /// Base for drawable screen parts. The setters in this class are write-only from outside, and
    /// each derived type chooses which of the virtual ones to override.
    /// </summary>
    public abstract class UIElement
    {
        #region Events
        public event EventHandler Invalidate;
        public event EventHandler Click;
        public event MouseEventHandler MouseMove;
        public event MouseEventHandler MouseDown;
        public event MouseEventHandler MouseUp;
        public event MouseEventHandler MouseDoubleClicked;
        #endregion

        /// <summary>
        /// Write-only and virtual, so a composite can override it to pass the scheme on to its
        /// children.
        /// </summary>
        public virtual IColorScheme ColorScheme { set { } }

        // Basics
        public virtual Color Background { set { } }
        public virtual Font Font { set { } }
        public virtual Color Foreground { set { } }
        /// <summary>
        /// Protected and write-only, so only derived elements can assign the foreground pen.
        /// </summary>
        protected Pen ForegroundPen { set { } }

        public int PenWidth { set { } }


        public int Height { set { } }
        public int Left { set { } }
        public virtual String Name { set { } }
        public Byte Opacity { set { } }
        public virtual Rectangle Rectangle { set { } }
        public int Top { set { } }
        public virtual bool Visible { set { } }
        public int Width { set { } }

        /// <summary>
        /// Not virtual, so derived classes cannot change click handling through this method.
        /// </summary>
        public void OnClick(EventArgs e)
        {
        }

        public virtual void OnMouseDown(MouseEventArgs e)
        {
        }

        public virtual void OnMouseMove(MouseEventArgs e)
        {
        }

        public virtual void OnMouseUp(MouseEventArgs e)
        {
        }

        public virtual void OnMouseDoubleClicked(MouseEventArgs e)
        {
        }

        /// <summary>
        /// Overload that takes the element being invalidated, so a child can report itself through
        /// its parent.
        /// </summary>
        public void OnInvalidate(UIElement element)
        {
        }

        public void OnInvalidate()
        {
        }

        public virtual void OnKnobTurn(int steps, bool pressed)
        {
        }

        /// <summary>
        /// Not virtual; derived classes change drawing through OnRender.
        /// </summary>
        public void Render(Graphics g)
        {
        }

        /// <summary>
        /// Not virtual; derived classes change resizing through OnResize.
        /// </summary>
        public void Resize(Size size)
        {
        }

        protected virtual void OnRender(Graphics g)
        {
        }

        protected virtual void OnResize(Size size)
        {
        }
    }


    /// <summary>
    /// Abstract with only static members, so these are called as ExtensionMethods.Fire(handler,
    /// ...) and are not C# extension methods.
    /// </summary>
    public abstract class ExtensionMethods
    {
        /// <summary>
        /// Overloads are chosen by the compile-time delegate type, so a handler declared as
        /// EventHandler&lt;EventArgs&gt; binds to its own overload, not the EventHandler one.
        /// </summary>
        public static void Fire(PropertyChangedEventHandler handler, object sender, string propertyName)
        {
        }

        public static void Fire(EventHandler handler, object sender, EventArgs e)
        {
        }

        public static void Fire(EventHandler<EventArgs> handler, object sender, EventArgs e)
        {
        }

        public static void Fire(MouseEventHandler handler, object sender, MouseEventArgs e)
        {
        }
    }


    /// <summary>
    /// Takes the element whose drawing offset is adjusted; the parameterless constructor binds no
    /// element.
    /// </summary>
    public class PlatformSpecificOffset
    {
        public PlatformSpecificOffset(UIElement element)
        {
        }

        public PlatformSpecificOffset()
        {
        }

        /// <summary>
        /// Virtual so each platform can supply its own offset rule.
        /// </summary>
        protected virtual void ApplyPlatformSpec(UIElement element)
        {
        }
    }
}
