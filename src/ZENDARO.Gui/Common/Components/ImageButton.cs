/*
 * A control that paints a button from two embedded resource images, showing the pressed image
 * while a mouse button is held down, with optional centered text on top. Images are loaded by
 * manifest resource name when the ImageResx properties are set, or on the first paint if still
 * missing. All drawing goes to an offscreen bitmap sized to the client area, which is then copied
 * to the screen in one call; OnResize discards that bitmap so the next paint recreates it at the
 * new size, and OnPaintBackground does nothing so only the bitmap fills the control.
 */
using System.Drawing;
using System.Windows.Forms;
using System;
using System.Drawing.Imaging;
using ZENDARO.Gui.Common.Utilities;

namespace ZENDARO.Gui.Common.Components
{
    public class ImageButton : Control
    {
        private Image _imageNormal;
        private Image _imagePressed;
        private string _imageResxNormal;
        private string _imageResxPressed;
        /// <summary>
        /// True between OnMouseDown and OnMouseUp; OnPaint reads it to choose the pressed image.
        /// </summary>
        private bool _bPushed;
        private bool _multiline;
        /// <summary>
        /// Owned by this control; created lazily in OnPaint and disposed in OnResize.
        /// </summary>
        private Bitmap _mBmpOffscreen;
        private string _text;
        private bool _stretchImage = true;

        public ImageButton()
        {
            InitializeComponent();
            _bPushed = false;
        }

        public string ImageResxNormal
        {
            get { return _imageResxNormal; }
            set
            {
                _imageResxNormal = value;
                _imageNormal = GetImage(value);
            }
        }

        public string ImageResxPressed
        {
            get { return _imageResxPressed; }
            set
            {
                _imageResxPressed = value;
                _imagePressed = GetImage(value);
            }
        }

        /// <summary>
        /// Returns null for a null or empty name; otherwise the name must be a full manifest
        /// resource name in the assembly that declares the runtime type of this control.
        /// </summary>
        private Image GetImage(string imageName)
        {
            Image img = null;
            if (!string.IsNullOrEmpty(imageName))
            {
                img = new Bitmap(GetType().Assembly.GetManifestResourceStream(imageName));
            }
            return img;
        }

        /// <summary>
        /// Hides Control.Text and keeps the value in _text, so code must read it through an
        /// ImageButton reference (as StandardKeyboard does by casting) to get the caption drawn
        /// here.
        /// </summary>
        public string Text
        {
            get { return _text; }
            set
            {
                _text = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Neither this nor Multiline invalidates; a change shows up on the next paint.
        /// </summary>
        public bool StretchImage
        {
            get { return _stretchImage; }
            set { _stretchImage = value; }
        }

        public bool Multiline
        {
            get { return _multiline; }
            set { _multiline = value; }
        }

        /// <summary>
        /// Reads the top-left pixel of a temporary copy; OnPaint uses that colour as the
        /// transparency key, so every pixel of exactly that colour is left undrawn.
        /// </summary>
        private Color BackgroundImageColor(Image image)
        {
            using (var bmp = new Bitmap(image))
            {
                return bmp.GetPixel(0, 0);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            _bPushed = true;
            Invalidate();
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            _bPushed = false;
            Invalidate();
            base.OnMouseUp(e);
        }

        protected override void OnResize(EventArgs e)
        {
            if (_mBmpOffscreen != null)
            {
                _mBmpOffscreen.Dispose();
                _mBmpOffscreen = null;
            }
            base.OnResize(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Image image = null;
            if (_mBmpOffscreen == null)
            {
                _mBmpOffscreen = new Bitmap(ClientSize.Width, ClientSize.Height);
            }
            var gfx = Graphics.FromImage(_mBmpOffscreen);
            gfx.Clear(BackColor);


            if (_imageNormal == null)
            {
                _imageNormal = GetImage(ImageResxNormal);
            }
            if (_imagePressed == null)
            {
                _imagePressed = GetImage(ImageResxPressed);
            }
            // While pushed, the normal image stands in when no pressed image exists; when released
            // with no normal image, only the background and text are drawn.
            if (_bPushed)
            {
                if (_imagePressed != null)
                {
                    image = _imagePressed;
                }
                else if (_imageNormal != null)
                {
                    image = _imageNormal;
                }
            }
            else
            {
                if (_imageNormal != null)
                {
                    image = _imageNormal;
                }
            }
            //Draw Background First
            var clearBrush = new SolidBrush(Parent.BackColor);
            // This fill covers the earlier Clear(BackColor), so the area shows the parent's
            // background colour; a Parent must therefore exist when painting.
            gfx.FillRectangle(clearBrush, ClientRectangle);

            if (image != null)
            {
                Rectangle buttonRect;
                if (_stretchImage)
                {
                    buttonRect = new Rectangle(0, 0, Width, Height);
                }
                else
                {
                    // Unstretched images are centered: a 80 px wide control with a 60 px image
                    // gives x = (80 - 60) / 2 = 10.
                    var x = (Width - image.Width)/2;
                    var y = (Height - image.Height)/2;
                    buttonRect = new Rectangle(x, y, image.Width, image.Height);
                }

                using (var attr = new ImageAttributes())
                {
                    var transparent = BackgroundImageColor(image);
                    // Equal low and high keys make only that single colour transparent.
                    attr.SetColorKey(transparent, transparent);
                    gfx.DrawImage(image, buttonRect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, attr);
                }
            }

            if (!string.IsNullOrEmpty(Text))
            {
                // The text is fitted to the control width by BestFitText with "..." and measured
                // on the screen Graphics, then drawn onto the offscreen bitmap.
                var text = _text.BestFitText("...", Font, e.Graphics, Width);
                var stextSize = e.Graphics.MeasureString(text, Font);
                var maxSize = ClientRectangle;
                // Example: client width 100 and text width 40 give x = (int)(60) / 2 = 30; a
                // negative difference places the text left of the edge.
                var x = (int) (maxSize.Width - stextSize.Width)/2;
                var y = (int) (ClientRectangle.Height - stextSize.Height)/2;
                // Multiline text is centered horizontally but placed 10 px from the top, and
                // centered again inside its measured rectangle.
                if (_multiline)
                {
                    var rect = new Rectangle((int) (Width - stextSize.Width)/2, 10,
                                             (int) stextSize.Width, (int) stextSize.Height);
                    var format = new StringFormat {Alignment = StringAlignment.Center};
                    gfx.DrawString(text, Font, new SolidBrush(ForeColor), rect, format);
                }
                else
                {
                    gfx.DrawString(text, Font, new SolidBrush(ForeColor), x, y);
                }
            }
            gfx.Dispose();
            e.Graphics.DrawImage(_mBmpOffscreen, 0, 0);
            base.OnPaint(e);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

     
        private void InitializeComponent()
        {
            SuspendLayout();
            // 
            // ImageButton
            // 
            BackColor = Color.FromArgb(37, 37, 37);
            Font = new Font("Arial", 12F, FontStyle.Bold);
            ForeColor = Color.Black;
            ResumeLayout(false);
        }

       
    }
}
