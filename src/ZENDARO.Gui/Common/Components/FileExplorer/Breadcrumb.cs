/*
 * Draws a breadcrumb trail for a Pathnode and its chain of Parent links, painted as clickable
 * underlined text with separators between items. Every paint rebuilds the trail from scratch. The
 * drawing goes into a cached offscreen bitmap, the old hit regions are thrown away, and the items
 * are laid out left to right by passing one Point by reference through DrawText, DrawDelim and
 * DrawItem. A hit region is recorded for each ancestor. If the full trail is too wide and has more
 * than two nodes, it is shortened to the first node, an optional "...", the parent and the current
 * node. A double-click hit-tests the recorded regions, and MoveNextNodeUp uses the last recorded
 * one; both raise ClickAreaClicked with the node's full path.
 */
using System;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Timers;
using System.Reflection;
using System.Resources;
using ZENDARO.Gui.Common.Forms;
using ZENDARO.Gui.Properties;
using System.Linq;

namespace ZENDARO.Gui.Common.Components.FileExplorer
{
    public class Breadcrumb : Control, IDisposable
    {
        /// <summary>
        /// Raised with the node's FullPath after each double backslash in it is replaced by a
        /// single one.
        /// </summary>
        public event ClickAreaEventHandler ClickAreaClicked;
        private string _imageResxNormal;
        private string _delim = ">>";
        /// <summary>
        /// Back buffer, created at the client size on the first paint after a resize, and disposed
        /// by OnResize so it is rebuilt at the new size.
        /// </summary>
        private Bitmap _mBmpOffscreen;
        private Image _buttonImage;
        /// <summary>
        /// Grows while items are drawn and is reset to _originalBounds at the start of each paint;
        /// the AutoSize logic reads it.
        /// </summary>
        private Rectangle _textBounds = new Rectangle(0, 0, 0, 0);
        /// <summary>
        /// Set to the client rectangle at the first paint whose stored height is still zero, then
        /// kept as the lower limit when AutoSize shrinks the control.
        /// </summary>
        private Rectangle _originalBounds = new Rectangle(0, 0, 0, 0);
        private bool _autoSize;
        /// <summary>
        /// Holds one ClickArea per clickable node, in drawing order; OnPaint refills it on every
        /// paint.
        /// </summary>
        private ClickAreaCollection _clickAreaCollection;
        private Pathnode _node;

        public Breadcrumb()
        {
            InitializeComponent();
            this._buttonImage = Resources.Breadcrumb;
            this._clickAreaCollection = new ClickAreaCollection();
            this.AutoSize = false;
            // Extra pixels added to each measured item's width and height, and used again as
            // padding in CheckTextFit.
            this.Spacer = 6;  //potential module setting
        }

        #region properties

        public string ImageResxNormal
        {
            get { return _imageResxNormal; }
            set
            {
                _imageResxNormal = value;

                if (_buttonImage != null)
                {
                    _buttonImage.Dispose();
                    _buttonImage = null;
                }
                // The value must name an embedded manifest resource in this assembly; the previous
                // image is disposed before the new one replaces it.
                _buttonImage = new Bitmap(GetType().Assembly.GetManifestResourceStream(value));
            }
        }

        public int Spacer { get; set; }

        public string Delim
        {
            get { return this._delim; }
            set { this._delim = value; }
        }

        /// <summary>
        /// Only stores a flag; OnPaint reads it to decide whether to resize the control's height.
        /// </summary>
        public bool AutoSize
        {
            get { return this._autoSize; }
            set { this._autoSize = value; }
        }

        /// <summary>
        /// Write-only; setting it triggers a repaint, and that repaint builds the trail and the
        /// click areas.
        /// </summary>
        public Pathnode Node
        {
            set
            {
                _node = value;
                Invalidate();
            }
        }

        #endregion

        internal void MoveNextNodeUp()
        {
            // The current node never gets a click area, so the last area added is its parent. With
            // three areas, index 2 is used; with none, nothing is raised.
            int lastAdded = _clickAreaCollection.Count - 1;
            if (lastAdded < 0) return;

            var clickedCA = _clickAreaCollection.Item(lastAdded);
            OnClickAreaClicked(clickedCA.Node.FullPath.Replace(@"\\", @"\"));
        }

        /// <summary>
        /// The colour of the top-left pixel is treated as the image's background and used as the
        /// transparent colour key in OnPaint.
        /// </summary>
        private Color BackgroundImageColor(Image image)
        {
            using (Bitmap bmp = new Bitmap(image))
            {
                return bmp.GetPixel(0, 0);
            }
        }

        /// <summary>
        /// Draws one item at startingPos, moves startingPos.X past it, widens _textBounds, and
        /// returns a hit rectangle that spans the control's full height.
        /// </summary>
        private Rectangle DrawItem(string p, Font f, Brush b, ref Point startingPos, Graphics g)
        {
            Rectangle myRect = ClientRectangle;
        
            //Truncate the text, if too large.
            string shownText = p;
            // Text over 25 characters becomes its first 20 plus "...". For example, 30 characters
            // give 23 shown, while 21 to 25 characters are drawn unchanged.
            if (p.Length > 25)
            {
                shownText = p.Substring(0, 20) + "...";
            }

            SizeF textSize = g.MeasureString(shownText, f);
            textSize.Width += Spacer;
            textSize.Height += Spacer;

            // The drawing area reaches the right edge of the control; NoWrap and NoClip keep the
            // text on one line.
            Rectangle drawRect = new Rectangle(startingPos.X, startingPos.Y, myRect.Width - startingPos.X, (int)textSize.Height);

            StringFormat strFmt = new StringFormat(StringFormatFlags.NoWrap | StringFormatFlags.NoClip);
            g.DrawString(shownText, f, b, drawRect, strFmt);

            //adjust label text region
            if (myRect.Width - startingPos.X < textSize.Width)
            {
                // Clamps the hit width to the space that is left. For example, with a width of
                // 200, X at 180 and text 50 wide, the hit zone is 20 wide.
                textSize.Width = myRect.Width - startingPos.X;
            }

            Rectangle hitZone = new Rectangle(startingPos.X, 0, (int)textSize.Width, Height);
            // Moving the shared cursor here is what makes the next item start where this one ends.
            startingPos.X += Convert.ToInt32(textSize.Width);

            int boundWidth = Convert.ToInt32(startingPos.X + textSize.Width);
            int boundHeight = Convert.ToInt32(startingPos.Y + textSize.Height);

            if (_textBounds.Width < boundWidth)
            {
                _textBounds.Width = boundWidth;
            }

            if (_textBounds.Height < boundHeight)
            {
                _textBounds.Height = boundHeight;
            }

            return hitZone;
        }

        private void DrawDelim(string delimText, ref Point startingPos, Graphics g)
        {
            // Separators and the current node use ForeColor with the control font and get no hit
            // region.
            Brush b = new SolidBrush(ForeColor);
            this.DrawItem(delimText, Font, b, ref startingPos, g);
        }

        private Region DrawText(string p, ref Point startingPos, Graphics g)
        {
            if (Font != null)
            {
                // Clickable items are drawn underlined in blue; the method returns null when the
                // control has no Font.
                Font underlineFont = new Font(Font.Name, Font.Size, FontStyle.Underline);
                Brush b = new SolidBrush(Color.Blue);
                Rectangle rect = this.DrawItem(p, underlineFont, b, ref startingPos, g);
                return new Region(rect);
            }
            return null;
        }

        private object FindNode(Point pos)
        {
            // Returns the node of the first click area whose region contains the point, or null
            // when none does.
            return _clickAreaCollection.Cast<ClickArea>().Where(ca => ca.Region.IsVisible(pos)).Select(ca => ca.Node).FirstOrDefault();
        }       
        
        private void OnClickAreaClicked(string fullpath)
        {
            if (ClickAreaClicked != null)
            {
                ClickAreaClicked(fullpath);
            }
        }

        /// <summary>
        /// Adds Spacer to the measured width twice and compares the total with width minus 35. For
        /// example, with Spacer 6, text 300 wide and width 326, the total is 312, which is more
        /// than 291, so the text does not fit.
        /// </summary>
        private bool CheckTextFit(string oldText, Graphics gObj, int width)
        {
            bool fits = true;

            SizeF textSize = gObj.MeasureString(oldText, Font);
            textSize.Width += Spacer;

            int textWidth = (int)textSize.Width;

            //include extra space
            int totalWidth = textWidth + Spacer;

            //padding width
            float breadCrumbWidth = width - 35;

            if (totalWidth > breadCrumbWidth)
            {
                fits = false;
            }

            return fits;
        }

        #region overrides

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
            // A null buffer, whether it is the first paint or it was dropped on resize, is
            // recreated at the current client size.
            if (_mBmpOffscreen == null)
                _mBmpOffscreen = new Bitmap(ClientSize.Width, ClientSize.Height);

            Graphics offScreenGraphics = Graphics.FromImage(_mBmpOffscreen);

            offScreenGraphics.Clear(this.BackColor);

            Brush backgroundBrush = new SolidBrush(this.BackColor);
            offScreenGraphics.FillRectangle(backgroundBrush, base.ClientRectangle);

            if (_buttonImage != null)
            {
                Rectangle SourceSqaure = new Rectangle(0, 0, base.Width, base.Height);
                //have to fill gradient image into square to avoid transparency issues

                ImageAttributes imgAtt = new ImageAttributes();
                // Pixels matching the image's top-left colour are made transparent when the image
                // is stretched over the whole control.
                Color keyWhite = BackgroundImageColor(_buttonImage);
                imgAtt.SetColorKey(keyWhite, keyWhite);

                offScreenGraphics.DrawImage(_buttonImage, SourceSqaure, 0, 0, _buttonImage.Width, _buttonImage.Height, GraphicsUnit.Pixel, imgAtt);
            }

            if (_originalBounds.Height == 0)
                _originalBounds = base.ClientRectangle;
            _textBounds = _originalBounds;
            Rectangle clientRect = base.ClientRectangle;

            // Old hit regions are disposed before the new layout adds fresh ones, so clicks only
            // match what was just drawn.
            if (_clickAreaCollection != null)
            {
                foreach (ClickArea ca in _clickAreaCollection)
                {
                    ca.Dispose();
                }
                _clickAreaCollection.Clear();
            }
            else
            {
                _clickAreaCollection = new ClickAreaCollection();
            }

            var pList = new PathnodeCollection();
            // Walks up the Parent links, inserting each node at the front, so the list runs from
            // root to current. A null Node gives an empty list and only the background is drawn.
            for (var pn = _node; pn != null; pn = pn.Parent)
            {
                pList.Insert(0, pn);
            }

            Point location = clientRect.Location;
            // Text starts 3 pixels from the left and 5 from the top.
            location.X += 3;
            location.Y += 5;

            StringBuilder sb = new StringBuilder();

            foreach (Pathnode pc in pList)
            {
                // Built only to measure the full trail; it uses the same text and separator
                // pattern as the full layout.
                sb.Append(pc.Text + " "+ _delim +" ");
            }
           
            bool textFit = this.CheckTextFit(sb.ToString(),offScreenGraphics, clientRect.Width +this.Spacer);

            // Shortened layout. Three nodes give "first : parent >> current", and more give "first
            // : ... >> parent >> current". Two or fewer nodes are always drawn in full, even when
            // they do not fit.
            if (!textFit && pList.Count > 2)
            {
                Pathnode firstPath = pList.Item(0);
                int pListCount = pList.Count;

                String nodeText = firstPath.Text;
                Region region = DrawText(nodeText, ref location, offScreenGraphics);

                ClickArea newCA = new ClickArea{Region = region, Node = firstPath};
                _clickAreaCollection.Add(newCA);

                DrawDelim(":", ref location, offScreenGraphics);

                if (pListCount > 3)
                {
                    nodeText = "...";
                    DrawDelim(nodeText, ref location, offScreenGraphics);

                    DrawDelim(this._delim, ref location, offScreenGraphics);

                }

                firstPath = pList.Item(pListCount - 2);
                nodeText = firstPath.Text;
                region = DrawText(nodeText, ref location, offScreenGraphics);
                newCA = new ClickArea { Region = region, Node = firstPath };
                _clickAreaCollection.Add(newCA);

                DrawDelim(this._delim, ref location, offScreenGraphics);

                firstPath = pList.Item(pListCount - 1);
                nodeText = firstPath.Text;
                // The current node is drawn as plain text and is not clickable.
                DrawDelim(nodeText, ref location, offScreenGraphics);
            }
            else
            {
                //draw fulltext
                int ix = 0;
                foreach (Pathnode p in pList)
                {
                    string nodeText;
                    string delimText;

                    nodeText = p.Text;
                    delimText = this._delim;

                    // The first node is followed by a colon rather than the delimiter.
                    if (ix == 0)
                        delimText = ":";

                    // A reference check, so only the object set through Node is drawn as plain
                    // text with no trailing separator; every other node becomes a link.
                    if (!object.ReferenceEquals(p, _node))
                    {
                       Region region = DrawText(nodeText, ref location, offScreenGraphics);
                       ClickArea newCA = new ClickArea { Region = region, Node = p };
                       _clickAreaCollection.Add(newCA);
                       DrawDelim(delimText, ref location, offScreenGraphics);
                    }
                    else
                    {
                       DrawDelim(nodeText, ref location, offScreenGraphics);
                       
                    }
                    ix++;
                }
            }

            // The control grows to fit taller text, or shrinks toward it but never below the
            // original height; Invalidate repaints at the new size.
            if (_autoSize)
            {
                if (_textBounds.Height > clientRect.Height)
                {
                    this.Height = _textBounds.Height;
                    Invalidate();
                }
                else if (_textBounds.Height < clientRect.Height)
                {
                    this.Height = (_textBounds.Height >= _originalBounds.Height) ? _textBounds.Height : _originalBounds.Height;
                    Invalidate();
                }
            }

            // The finished frame is copied to the screen in a single draw.
            e.Graphics.DrawImage(_mBmpOffscreen, 0, 0);

            base.OnPaint(e);
        }

        /// <summary>
        /// Left empty because OnPaint clears and fills the whole buffer itself.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            // The click point comes from the current cursor position, converted to client
            // coordinates.
            Point clickPoint = PointToClient(MousePosition);
            Pathnode pn = (Pathnode)this.FindNode(clickPoint);
            if (pn != null)
            {
                OnClickAreaClicked(pn.FullPath.Replace(@"\\", @"\"));
            }
            base.OnDoubleClick(e);
        }

        #endregion
       
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.BackColor = Color.White;
            this.Font = new Font("Arial", 10f, FontStyle.Bold);
            this.ResumeLayout(false);
        }

        public delegate void ClickAreaEventHandler(string fullPath);

        //Dispose object
        void IDisposable.Dispose()
        {
            // Forwards to Component.Dispose(), which calls Dispose(true).
            Dispose();
        }

        /// <summary>
        /// Releases both bitmaps and every click area when disposing, then defers to the base
        /// class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && _buttonImage != null)
            {
                _buttonImage.Dispose();
                _buttonImage = null;
            }

            if (disposing && _mBmpOffscreen != null)
            {
                _mBmpOffscreen.Dispose();
                _mBmpOffscreen = null;
            }

            if (disposing && _clickAreaCollection != null)
            {
                foreach (ClickArea ca in _clickAreaCollection)
                {
                    ca.Dispose();
                }
                _clickAreaCollection.Clear();
            }
            base.Dispose(disposing);
        }
    }
}
