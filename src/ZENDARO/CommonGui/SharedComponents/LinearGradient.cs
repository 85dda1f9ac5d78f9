/*
 * Three UI pieces. LinearGradient is a gradient with two colours, a mode and a colour list.
 * TextBlock draws text, and TitleBar takes a LinearGradient fill and text. TextBlock's OnRender
 * builds a layout box, a StringFormat, a Font and a SolidBrush from its own properties and draws
 * its Text with them.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ZENDARO.CommonGui.SharedComponents
{
    public class LinearGradient
    {
        public LinearGradient() { }
        public LinearGradient(Color colorOne, Color colorTwo) { }
        public LinearGradientMode GradientMode { set { } }
        public List<Color> LinearColors { set { } }
    }

    public class TextBlock : UIElement
    {
        /// <summary>
        /// Starts as Arial at size 10, and FontStyle stays Regular, its zero value, until it is
        /// set.
        /// </summary>
        public TextBlock() { FontFamily = "Arial"; FontSize = 10f; }
        /// <summary>
        /// Chains to the parameterless constructor, so the font defaults are in place before Text
        /// is set.
        /// </summary>
        public TextBlock(string txt) : this() { Text = txt; }
        public string FontFamily { get; set; }
        public float FontSize { get; set; }
        public FontStyle FontStyle { get; set; }
        public string Text { get; set; }
        public TextAlignment TextAlignment { get; set; }

        /// <summary>
        /// Draws the text in the Foreground colour, in a box of Width by Height at Top, centred
        /// across Rectangle, aligned in the box by TextAlignment.
        /// </summary>
        protected override void OnRender(Graphics g)
        {
            // Width wide and centred across Rectangle: with Rectangle.X 10, Rectangle.Width 200
            // and Width 100, X is 10 + (200 - 100) / 2 = 60. Integer division drops the half pixel
            // when the difference is odd. Y comes from Top, not from Rectangle.Y.
            var box = new Rectangle(Rectangle.X + (Rectangle.Width - Width) / 2, Top, Width, Height);
            // Center maps to Center, Right to Far, and any other value to Near.
            var format = new StringFormat
            {
                Alignment = TextAlignment == TextAlignment.Center ? StringAlignment.Center
                          : TextAlignment == TextAlignment.Right ? StringAlignment.Far : StringAlignment.Near
            };
            // A new Font and brush are made on each call, and the using blocks dispose of both
            // once drawing is done.
            using (var font = new Font(FontFamily, FontSize, FontStyle))
            using (var brush = new SolidBrush(Foreground))
            {
                // Because the text is drawn into a rectangle, GDI+ wraps it at the box's width.
                g.DrawString(Text, font, brush, box, format);
            }
        }
    }

    public class TitleBar : UIElement
    {
        public TitleBar() { }
        public LinearGradient Fill { set { } }
        public string Text { set { } }
        protected override void OnRender(Graphics g) { }
    }
}
