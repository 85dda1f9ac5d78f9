/*
 * Renders a panel off-screen and copies it to the screen in one step. It clears to BackColor,
 * draws an optional one-pixel border, fills a dark vertical gradient and then alpha-blends the
 * parent's background image at this control's Location. The parent supplies that image only if it
 * implements IControlBackground. Setting BorderColor or Opacity requests a repaint.
 * PaintStartedEvent and PaintCompletedEvent are raised at the start and end of every OnPaint.
 */
#region Using Directives

using System;
using System.Drawing;
using System.Windows.Forms;
using ZENDARO.Gui.Common.Utilities;
using EvreRex.TransparentControls;
using Point = System.Drawing.Point;

#endregion Using Directives

namespace ZENDARO.Gui.Common.Components
{
    public class TransparentBackground : Control
    {
        private bool _hasBorder = true;
        private Color _borderColor;
        private byte _opacity;
        /// <summary>
        /// Alpha value handed to AlphaBlend, 0 to 255, derived from Opacity by its setter.
        /// </summary>
        private byte _transparency;

        public TransparentBackground()
        {
            _borderColor = Color.FromArgb(90, 90, 90);
            // Assigned directly rather than through the Opacity setter, so construction requests
            // no repaint.
            _transparency = 180;
            _opacity = 70;
        }

        public Color BorderColor
        {
            set
            {
                _borderColor = value;
                Invalidate();
            }
            get { return _borderColor; }
        }

        public bool HasBorder
        {
            get { return _hasBorder; }
            set { _hasBorder = value; }
        }

        public byte Opacity
        {
            get { return _opacity; }
            set
            {
                var checkOpacity = value;
                if (checkOpacity < 0)
                {
                    checkOpacity = 0;
                }
                else if (checkOpacity > 255)
                {
                    checkOpacity = 255;
                }
                _opacity = checkOpacity;
                // Opacity is treated as a percentage, and the integer product is formed before the
                // byte cast: 70 gives 17850 / 100 = 178, and 100 gives 255.
                _transparency = (byte) (checkOpacity*255/100);
                Invalidate();
            }
        }

        public event EventHandler PaintStartedEvent;

        public event EventHandler PaintCompletedEvent;

        protected override void OnPaint(PaintEventArgs e)
        {
            if (PaintStartedEvent != null)
            {
                PaintStartedEvent(this, e);
            }
            // Everything is composed on this bitmap and drawn once, so the intermediate layers
            // never appear on screen.
            using (var surface = new Bitmap(Width, Height))
            {
                using (var g = Graphics.FromImage(surface))
                {
                    g.Clear(BackColor);
                    if (_hasBorder)
                    {
                        using (var pen = new Pen(BorderColor))
                        {
                            // Width and height minus one keep the right and bottom edges inside
                            // the client area, because DrawRectangle's outline reaches one pixel
                            // past the given size.
                            g.DrawRectangle(pen, 0, 0, ClientSize.Width - 1, ClientSize.Height - 1);
                        }
                    }

                    g.GradientFill(ClientRectangle, Color.FromArgb(0, 0, 11), Color.FromArgb(32, 32, 32),
                           GraphicsExtension.GradientFillDirection.Vertical);
                    try
                    {
                        var background = Parent as IControlBackground;
                        if (background != null && background.BackgroundImage != null)
                        {
                            // Location is this control's position in its parent's coordinates.
                            g.AlphaBlend(background.BackgroundImage, _transparency, Location);
                        }
                    }
                    catch (MissingMethodException ex)
                    {
                        // A MissingMethodException means the native call behind AlphaBlend is
                        // absent on the device; the original is kept as the inner exception.
                        throw new PlatformNotSupportedException("AlphaBlend is not a supported GDI feature on this device", ex);
                    }
                }
                e.Graphics.DrawImage(surface, 0, 0);
            }
            if (PaintCompletedEvent != null)
            {
                PaintCompletedEvent(this, e);
            }
        }

        /// <summary>
        /// Left empty so no default background erase happens before OnPaint, which covers the whole
        /// client area itself.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // TransparentBackground
            // 
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(201)))), ((int)(((byte)(201)))));
            this.Size = new System.Drawing.Size(800, 490);
            this.ResumeLayout(false);

        }
    }
}
