/*
 * Draws a clickable column header: a bordered, highlighted box with the header text and, while a
 * sort order is set, an up or down arrow image. Each paint is composed in an offscreen bitmap and
 * copied to the screen in one call; OnResize discards that bitmap so the next paint rebuilds it at
 * the new size. Mouse down tints the header and hides the arrow. Mouse up restores a gray
 * background and raises ColumnClick with the header as argument; the click itself leaves SortOrder
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using ZENDARO.Gui.Properties;

namespace ZENDARO.Gui.Common.Components.FileExplorer
{
    public class ColumnHeader : Control
    {
        #region Variables

        private Bitmap _mBmpOffscreen;
        /// <summary>
        /// Static, so every header shares the two arrow images; the first constructor fills the
        /// dictionary and later ones reuse it.
        /// </summary>
        private static Dictionary<string, Image> _imageDict;
        private string _name;
        /// <summary>
        /// True between mouse down and mouse up; OnPaint leaves out the sort arrow while it is set.
        /// </summary>
        private bool _isPressed;
        private bool _isCorner;

        #endregion

        #region Constructor

        public ColumnHeader()
        {
            InitializeComponent();
            if (_imageDict == null)
            {
                _imageDict = new Dictionary<string, Image> {
                    {"up", Resources.ArrowUp},
                    {"down", Resources.ArrowDown}
                };
            }
            // SortAllowed is set first because the SortOrder setter ignores assignments while
            // sorting is not allowed.
            SortAllowed = true;
            SortOrder = SortOrder.None;
        }

        #endregion

        #region Event

        public event ColumnClickedEventHandler ColumnClick;
        #endregion

        #region Accessor

        public bool SortAllowed { get; set; }

        public string HeaderName
        {
            get { return _name; }
            set
            {
                _name = value;
                Invalidate();
            }

        }
        public int ColumnNumber { get; set; }

        public SortOrder SortOrder
        {
            get { return _sortOrder; }
            set
            {
                // With SortAllowed false the assignment is dropped without error and the previous
                // order stays.
                if (SortAllowed)
                {
                    _sortOrder = value;
                    Invalidate();
                }
            }
        }

        public int Spacer { get; set; }

        public bool CenterText { get; set; }

        public bool IsCorner
        {
            get { return _isCorner; }
            set
            {
                _isCorner = value;
                Invalidate();
            }
        }

        private SortOrder _sortOrder = SortOrder.None;

        #endregion

        #region Override Method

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
            if (_mBmpOffscreen == null)
            {
                _mBmpOffscreen = new Bitmap(ClientSize.Width, ClientSize.Height);
            }

            var graphics = Graphics.FromImage(_mBmpOffscreen);

            try
            {
                graphics.Clear(BackColor);

                // draw background
                using (var brush = new SolidBrush(BackColor))
                {
                    graphics.FillRectangle(brush, ClientRectangle);

                    //Draw outer Border
                    brush.Color = Color.FromArgb(96, 96, 96);
                    // Dark outline: top row, left and right columns, and a row one pixel above the
                    // bottom, leaving the last row for the white highlight.
                    graphics.FillRectangle(brush, 0, 0, Width, 1);
                    graphics.FillRectangle(brush, 0, 0, 1, Height - 1);
                    graphics.FillRectangle(brush, Width - 1, 0, 1, Height - 1);
                    graphics.FillRectangle(brush, 0, Height - 2, Width, 1);

                    //Highlight
                    brush.Color = Color.FromArgb(255, 255, 255);
                    // Offset 1 keeps the dark left border visible; with IsCorner it is 0 and the
                    // white line covers that column.
                    var offset = 1;
                    if (_isCorner) offset = 0;
                    graphics.FillRectangle(brush, offset, 1, Width - 2, 1);
                    graphics.FillRectangle(brush, offset, 1, 1, Height - 3);
                    graphics.FillRectangle(brush, 0, Height - 1, Width, 1);
                }

                // Calculate text size
                var textSize = e.Graphics.MeasureString(_name, Font);
                // Default left margin of 3 pixels, and also the base x from which the arrow
                // position is computed.
                var xVal = 3;

                //Draw column text
                if (!string.IsNullOrEmpty(_name))
                {
                    //Center the text vertically
                    var rect = ClientRectangle;
                    // Example: Height 38 and a text height of 16 give yPos (38 - 16) / 2 = 11.
                    var yPos = ((int)(rect.Height - textSize.Height) / 2);

                    // Center the text horizontally
                    if (CenterText)
                    {
                        // Example: a width of 150 and a text width of 60 give xVal 45; text wider
                        // than the control gives a negative x.
                        xVal = (int)(ClientRectangle.Width - textSize.Width) / 2;
                    }

                    graphics.DrawString(
                        _name,
                        Font,
                        new SolidBrush(ForeColor),
                        xVal,
                        yPos
                        );
                }

                // Draw Sort Indicator
                if (_sortOrder != SortOrder.None && !_isPressed)
                {
                    var image = _imageDict["down"];

                    if (_sortOrder == SortOrder.Ascending)
                    {
                        image = _imageDict["up"];
                    }

                    // The arrow is placed past the text by its own width plus 5 pixels. Example:
                    // xVal 3, text width 60 and image width 10 give xPos 78; if that exceeds Width
                    // - 10, it moves 6 pixels left.
                    var xPos = (int)(textSize.Width + image.Width + 5 + xVal);

                    if (xPos > Width - image.Width)
                    {
                        xPos = xPos - 6;
                    }

                    var yPos = (Height - image.Height) / 2;

                    var destinationRectangle = new Rectangle(xPos, yPos, image.Width, image.Height);

                    var attr = new ImageAttributes();

                    // The top-left pixel of the arrow image is taken as its background color and
                    // keyed out, so that color becomes transparent over the header.
                    var transparentColor = BackgroundImageColor(image);

                    attr.SetColorKey(transparentColor, transparentColor);

                    graphics.DrawImage(image, destinationRectangle, 0, 0, image.Width,
                        image.Height, GraphicsUnit.Pixel, attr);
                }
            }
            finally
            {
                if (graphics != null)
                {
                    graphics.Dispose();
                }
            }

            e.Graphics.DrawImage(_mBmpOffscreen, 0, 0);

            base.OnPaint(e);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // Ignore the paintbackground event - this can help limit flicker
        }

        #endregion

        #region InitializeComponent

        private void InitializeComponent()
        {
            SuspendLayout();
            Font = new Font("Arial", 10.0f, FontStyle.Bold);
            Size = new Size(150, 38);
            MouseDown += ColumnHeaderMouseDown;
            MouseUp += ColumnHeaderMouseUp;
            ResumeLayout(false);
        }

        #endregion

        #region Private Method

        /// <summary>
        /// Copies the image into a new Bitmap to read pixel (0, 0); this runs on every paint that
        /// shows an arrow.
        /// </summary>
        private Color BackgroundImageColor(Image image)
        {
            using (var bm = new Bitmap(image))
            {
                return bm.GetPixel(0, 0);
            }
        }

        private void OnColumnClick(ColumnHeaderClickEventArgs args)
        {
            // Copying the delegate first means a handler removed after the null check cannot turn
            // the call into a null invocation.
            ColumnClickedEventHandler handler = ColumnClick;
            if (handler != null) handler(this, args);
        }

        private void ColumnHeaderMouseDown(object sender, MouseEventArgs e)
        {
            _isPressed = true;
            BackColor = Color.FromArgb(202, 226, 176);
        }

        private void ColumnHeaderMouseUp(object sender, MouseEventArgs e)
        {
            _isPressed = false;

            // The background returns to a fixed gray, not to whatever color it had before the
            // press.
            BackColor = Color.FromArgb(201,201,201);
            // Handlers receive the header itself and must set its SortOrder to change the arrow.
            OnColumnClick(new ColumnHeaderClickEventArgs(this));
        }
        #endregion

        #region Delegate

        public delegate void ColumnClickedEventHandler(object sender, ColumnHeaderClickEventArgs args);

        #endregion
    }

    #region Args Class

    /// <summary>
    /// Carries the clicked header. SortOrder and ColumnNumber are read from it on each access, so
    /// they reflect the header's state at that moment rather than at click time.
    /// </summary>
    public class ColumnHeaderClickEventArgs : EventArgs
    {
        private readonly ColumnHeader _columnHeader;

        public ColumnHeaderClickEventArgs(ColumnHeader sender)
        {
            _columnHeader = sender;
        }

        public ColumnHeader ColumnHeader
        {
            get { return _columnHeader; }
        }

        public SortOrder SortOrder
        {
            get { return _columnHeader.SortOrder; }
        }

        public int ColumnNumber
        {
            get { return _columnHeader.ColumnNumber; }
        }
    }
    #endregion
}
