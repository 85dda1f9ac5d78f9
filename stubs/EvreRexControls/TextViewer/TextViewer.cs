// Replaces the missing vendor control library EvreRex.TextViewer with the members the GUI calls:
// the touch text viewer that shows a long text and scrolls it by dragging.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using EvreRex.Common.Drawing;
using EvreRex.Common.Layout;
using EvreRex.Common.TextRenderer;

namespace EvreRex.TextViewer
{
    /// <summary>
    /// Shows Text wrapped to its width on a four-colour gradient (GradientBackground). When the
    /// text is higher than the control, dragging a finger up or down scrolls it, and a rounded
    /// scroll bar (ScrollBarColor, ScrollBarWidth, ScrollBarRadius) at the right edge shows which
    /// part is in view.
    /// </summary>
    public class TextViewer : Control
    {
        private const int TextMargin = 4;

        private readonly InkColor _gradientBackground = new InkColor(Color.White, Color.White, Color.White, Color.White);
        private Color _scrollBarColor = Color.Gray;
        private int _scrollBarRadius;
        private int _scrollBarWidth = 10;
        private string[] _lines = new string[0];
        private int _lineHeight;
        private int _offset;
        private int _dragStartY;
        private int _dragStartOffset;
        private bool _dragging;
        private bool _layoutDirty = true;

        public TextViewer()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            _gradientBackground.PropertyChanged += (sender, e) => Invalidate();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public InkColor GradientBackground
        {
            get { return _gradientBackground; }
        }

        public Color ScrollBarColor
        {
            get { return _scrollBarColor; }
            set { _scrollBarColor = value; Invalidate(); }
        }

        public int ScrollBarRadius
        {
            get { return _scrollBarRadius; }
            set { _scrollBarRadius = value; Invalidate(); }
        }

        public int ScrollBarWidth
        {
            get { return _scrollBarWidth; }
            set { _scrollBarWidth = value; Relayout(); }
        }

        public override string Text
        {
            get { return base.Text; }
            set
            {
                base.Text = value;
                _offset = 0;
                Relayout();
            }
        }

        public override Font Font
        {
            get { return base.Font; }
            set
            {
                base.Font = value;
                Relayout();
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            Relayout();
        }

        private void Relayout()
        {
            _layoutDirty = true;
            Invalidate();
        }

        /// <summary>
        /// The area the text is wrapped into: the control less its margin and the scroll bar.
        /// </summary>
        private Rectangle TextBounds
        {
            get
            {
                return new Rectangle(TextMargin, TextMargin, Width - 3 * TextMargin - _scrollBarWidth, Height - 2 * TextMargin);
            }
        }

        /// <summary>
        /// Wraps the text into lines for the current width and font.
        /// </summary>
        private void LayOutText(Graphics gr)
        {
            _layoutDirty = false;
            Rectangle bounds = TextBounds;
            if (string.IsNullOrEmpty(Text) || bounds.Width <= 0)
            {
                _lines = new string[0];
                _lineHeight = 0;
            }
            else
            {
                _lines = TextWrapper.WrapText(gr, Font, Text, bounds.Width, TextWrapper.GeneralBreakingStrings);
                _lineHeight = (int)Math.Ceiling(gr.MeasureString("Ag", Font).Height);
            }
            _offset = Math.Max(0, Math.Min(_offset, MaxOffset));
        }

        /// <summary>
        /// How far the text can scroll: its height less the height in view.
        /// </summary>
        private int MaxOffset
        {
            get { return Math.Max(0, _lines.Length * _lineHeight - TextBounds.Height); }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            _dragging = true;
            _dragStartY = e.Y;
            _dragStartOffset = _offset;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (!_dragging)
                return;
            // The text follows the finger: dragging up shows the lines further down.
            int offset = Math.Max(0, Math.Min(MaxOffset, _dragStartOffset + _dragStartY - e.Y));
            if (offset != _offset)
            {
                _offset = offset;
                Invalidate();
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            _dragging = false;
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            if (_layoutDirty)
                LayOutText(g);
            g.Clear(_gradientBackground.Color1);
            DrawingHelper.FillRoundedRect(g, new Rectangle(0, 0, Width, Height), 0, _gradientBackground, Color.Transparent, 0, GradientFillDirection.TopToBottom);

            Rectangle bounds = TextBounds;
            if (_lines.Length > 0)
            {
                g.SetClip(bounds);
                int first = _offset / _lineHeight;
                Rectangle line = new Rectangle(bounds.X, bounds.Y + first * _lineHeight - _offset, bounds.Width, _lineHeight);
                for (int i = first; i < _lines.Length && line.Top < bounds.Bottom; i++)
                {
                    TextWrapper.DrawText(g, line, new[] { _lines[i] }, Font, ForeColor, Alignment.TopLeft);
                    line.Y += _lineHeight;
                }
                g.ResetClip();
            }

            int textHeight = _lines.Length * _lineHeight;
            if (textHeight > bounds.Height && bounds.Height > 0 && _scrollBarWidth > 0)
            {
                int barHeight = Math.Max(_scrollBarWidth, bounds.Height * bounds.Height / textHeight);
                int barTop = bounds.Top + (bounds.Height - barHeight) * _offset / MaxOffset;
                Rectangle bar = new Rectangle(Width - TextMargin - _scrollBarWidth, barTop, _scrollBarWidth, barHeight);
                DrawingHelper.FillRoundedRect(g, bar, _scrollBarRadius, new InkColor(_scrollBarColor, _scrollBarColor, _scrollBarColor, _scrollBarColor),
                                              _scrollBarColor, 1, GradientFillDirection.TopToBottom);
            }
        }
    }
}
