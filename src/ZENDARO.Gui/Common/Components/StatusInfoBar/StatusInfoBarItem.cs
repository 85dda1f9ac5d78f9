/*
 * A black panel that paints a title line and a content line in its font color, draws a thin line
 * along its bottom edge, and raises ItemClickedEvent with itself in the event argument when
 * clicked. Every appearance setter stores its value and calls Invalidate, so the change shows on
 * the next paint. KeyId is fixed by the constructor, and HardKeyId starts at -1.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZENDARO.Gui.Common.Components.StatusInfoBar
{
    public class StatusInfoBarItem: Panel , IStatusInfoBarItem, IStatusItem
    {
        #region Private Members
        private Font _fontItem;
        private Font _fontTitle;
        private Color _fontColor;
        private Color _borderColor;
        #endregion

        #region Events
        public event EventHandler<StatusBarInfoItemEventArg> ItemClickedEvent;
        #endregion

        #region Public Properties

        private string _title = "";

        private string _itemContent = "";

        public StatusInfoBarItem(int itemIndex)
        {
            InitializeComponent();
            KeyId = itemIndex;
            HardKeyId = -1;
            _fontItem = new Font("Arial", 9f, FontStyle.Regular);
            // The title starts out sharing the same Font instance as the item text. Assigning
            // FontTitle later replaces only the title font.
            _fontTitle = _fontItem;
            _fontColor = Color.White;
            _borderColor = Color.FromArgb(90, 90, 90);
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            BackColor = Color.Black;
            Size = new Size(79, 60);
            Paint += StatusInfoItemPaint;
            Click += StatusInfoItemClick;
            ResumeLayout(false);
        }

        #endregion

        #region Private Methods

        private void StatusInfoItemPaint(object sender, PaintEventArgs e) 
        {
            var pen = new Pen(Color.Black, 4.0f);
            var gr = e.Graphics;
            // The whole surface is repainted on each paint, so the text never draws over the
            // previous frame.
            gr.Clear(BackColor);
            var x = 6f;
            var y = 10f;

            var stringFormat = new StringFormat
                              {
                                  Alignment = StringAlignment.Near,
                                  LineAlignment = StringAlignment.Near
                              };
            
            gr.DrawString(_title,FontTitle, new SolidBrush(_fontColor),x, y, stringFormat);
            // The content row's top depends on the title font size. With the default 9pt font, y =
            // 9 * 2 + 15 = 33.
            y = FontTitle.Size*2 + 15;
            
            // The content box is one line high, measured from the title font. It starts at x = 6
            // and is as wide as the whole control.
            var r = new Rectangle((int)x, (int)y, Width, (int)gr.MeasureString("A", FontTitle).Height);
 
            gr.DrawString(_itemContent, FontItem, new SolidBrush(_fontColor), r, stringFormat);
            
            // The pen is created black and 4px wide, then changed to the border color and 1px
            // before its only use.
            pen.Color = _borderColor;
            pen.Width = 1.0f;
            
            // The border line sits 2px above the bottom edge and is inset 4px on each side, so it
            // follows the control's current size.
            gr.DrawLine(pen, 4, Height - 2, Width - 4, Height - 2);
            pen.Dispose();
        }

        private void StatusInfoItemClick(object sender, EventArgs e)
        {
            if (ItemClickedEvent != null)
            {
                // For a Click event, sender is this panel. The argument also carries the item
                // itself.
                ItemClickedEvent(sender, new StatusBarInfoItemEventArg(this));
            }
        }

        #endregion

        #region Public Property

        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                Invalidate();
            }
        }

        public Color FontColor
        {
            get { return _fontColor; }
            set
            {
                _fontColor = value;
                Invalidate();
            }
        }

        public Color BorderColor
        {
            get { return _borderColor; }
            set
            {
                _borderColor = value;
                Invalidate();
            }
        }

        /// <summary>
        /// This override makes background changes repaint immediately, like the other appearance
        /// properties.
        /// </summary>
        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                base.BackColor = value;
                Invalidate();
            }
        }

        public Font FontItem
        {
            get { return _fontItem; }
            set
            {
                _fontItem = value;
                Invalidate();
            }
        }

        public Font FontTitle
        {
            get { return _fontTitle; }
            set
            {
                _fontTitle = value;
                Invalidate();
            }
        }

        public string MenuKeyName { get; set; }

        public int HardKeyId { get; set; }

        public int KeyId { get; private set; }

        public string Content
        {
            get { return _itemContent; }
            set
            {
                _itemContent = value;
                Invalidate();
            }
        }
        #endregion
    }
}
