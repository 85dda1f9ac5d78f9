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
    /// Takes the element whose drawing offset is adjusted; the parameterless constructor binds no
    /// element.
    /// </summary>
    public class PlatformSpecificOffset
    {
        public PlatformSpecificOffset(UIElement element)
        {
            ApplyPlatformSpec(element);
        }

        public PlatformSpecificOffset()
        {
        }

        /// <summary>
        /// Margins around the client area, in pixels of the element.
        /// </summary>
        public float TopMargin { get; set; }
        public float BottomMargin { get; set; }
        public float LeftMargin { get; set; }
        public float RightMargin { get; set; }

        /// <summary>
        /// Size of the client area, inside the margins.
        /// </summary>
        public int Width { get; set; }
        public int Height { get; set; }

        /// <summary>
        /// The client area in the element's coordinates: the part the graph is drawn in.
        /// </summary>
        public Rectangle ClientRect { get; set; }

        public PlatformSpecificOffset Clone()
        {
            return (PlatformSpecificOffset)MemberwiseClone();
        }

        /// <summary>
        /// Virtual so each platform can supply its own offset rule. Without one the whole element,
        /// from its own origin, is the client area.
        /// </summary>
        protected virtual void ApplyPlatformSpec(UIElement element)
        {
            Width = element.Width;
            Height = element.Height;
            ClientRect = new Rectangle(0, 0, Width, Height);
        }
    }
}
