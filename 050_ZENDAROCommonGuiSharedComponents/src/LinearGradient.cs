using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ZENDARO.CommonGui.SharedComponents
{
    /// <summary>
    /// Gradient description: two colours, or a colour list, plus a mode.
    /// </summary>
    public class LinearGradient
    {
        public LinearGradient() { }
        public LinearGradient(Color colorOne, Color colorTwo) { }
        public LinearGradientMode GradientMode { set { } }
        public List<Color> LinearColors { set { } }
    }

    public class TextBlock : UIElement
    {
        public TextBlock() { }
        public TextBlock(string txt) { }
        public string FontFamily { set { } }
        public float FontSize { set { } }
        public FontStyle FontStyle { set { } }
        public string Text { set { } }
        public TextAlignment TextAlignment { set { } }
        protected override void OnRender(Graphics g) { }
    }

    public class TitleBar : UIElement
    {
        public TitleBar() { }
        public LinearGradient Fill { set { } }
        public string Text { set { } }
        protected override void OnRender(Graphics g) { }
    }
}
