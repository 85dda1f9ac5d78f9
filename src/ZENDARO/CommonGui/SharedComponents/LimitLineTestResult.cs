/*
 * Draws a boxed text label showing Name, in one of two layouts: a large box around the middle of
 * Frame, or a small box in Frame's bottom-right corner. Maximize chooses the font. The Font setter
 * then derives TextHeight and TextWidth, and these two values size the box. A small toggle icon
 * sits inside the box, and the Rectangle override exposes a padded area around that icon. OnRender
 * recomputes the width, draws the text and border, and then draws the optional icon.
 */
using System.Linq;
using System.Drawing;

namespace ZENDARO.CommonGui.SharedComponents
{
    class LimitLineTestResult : UIElement, ILimitLineTestResult
    {
        /// <summary>
        /// The size that FontSizeToPointSize looks for; any other font size maps to the small
        /// layout height.
        /// </summary>
        private const float LargeFontSize = 36;
        private const float SmallFontSize = 16;
        private bool _maximize;
        private int _iconMargin = 30;
        private int _iconSize = 20;
        /// <summary>
        /// Centers the label text both ways inside the box drawn in OnRender.
        /// </summary>
        private readonly StringFormat _stringFormatCenter = new StringFormat() { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };

        /// <summary>
        /// Maximize is set last, so the object starts in the large layout; its setter replaces the
        /// font assigned just above.
        /// </summary>
        internal LimitLineTestResult()
        {
            PenWidth = 2;
            Font = new Font("Arial", LargeFontSize, FontStyle.Regular);
            Maximize = true;
        }

        public override string Name
        {
            get
            {
                return base.Name;
            }
            set
            {
                base.Name = value;
                TextWidth = Name.Length * TextHeight;
            }
        }

        public override Font Font
        {
            get
            {
                return base.Font;
            }
            set
            {
                base.Font = value;
                // Layout height comes from a fixed table, not from font metrics: size 36 gives 40
                // and any other size gives 20.
                TextHeight = FontSizeToPointSize(value.Size);
                // Width allows half the height per character plus the icon margin; a
                // four-character Name at size 36 gives 4 * 40 * 0.5 + 30 = 110.
                TextWidth = Name.Length * TextHeight * .5f  + _iconMargin;
            }
        }

        internal float TextHeight { get; set; }

        internal float TextWidth { get; set; }

        public Rectangle Frame { get; set; }

        public bool Maximize
        {
            get { return _maximize; }
            set
            {
                _maximize = value;
                // Every assignment replaces the font, which through the Font setter recomputes
                // TextHeight and TextWidth before the next layout.
                Font = _maximize ? new Font("Arial", LargeFontSize, FontStyle.Regular) : new Font("Arial", SmallFontSize, FontStyle.Regular);
            }
        }

        public bool DrawIcons { get; set; }

        /// <summary>
        /// Anything that reads Rectangle sees only the padded icon area, not the label box.
        /// </summary>
        public override Rectangle Rectangle
        {
            get
            {
                return IconHitRegion();
            }
        }

        private Rectangle IconHitRegion()
        {
            Rectangle iconRect = IconRectangle;
            // Inflate grows each side by 10, so the 20 by 20 icon becomes a 40 by 40 region around
            // the same center.
            iconRect.Inflate(10, 10);
            return iconRect;
        }

        private Rectangle TestResultRectangle
        {
            get
            {
                return Maximize ? GetMaximizedTestResultRectangle() : GetMinimizedTestResultRectangle();
            }
        }

        private Rectangle IconRectangle
        {
            get
            {
                // In the maximized layout the icon sits in the box's bottom-right corner; in the
                // minimized layout it sits in the top-left corner. Either way it is 2 pixels in
                // from the border.
                return Maximize ? GetMaximizingIconRectangle() : GetMinimizingIconRectangle();
            }
        }

        private Rectangle GetMinimizingIconRectangle()
        {
            Rectangle r = TestResultRectangle;
            return new Rectangle(r.Left + 2, r.Top + 2, _iconSize, _iconSize);
        }

        private Rectangle GetMaximizingIconRectangle()
        {
            Rectangle r = TestResultRectangle;
            return new Rectangle(r.Right - _iconSize - 2, r.Bottom - _iconSize - 2, _iconSize, _iconSize);
        }

        private Rectangle GetMaximizedTestResultRectangle()
        {
            // from the center of the frame rectangle calculate width and height used
            //
            float w = (TextWidth + _iconMargin);
            // The box adds _iconMargin to both text dimensions; TextWidth 110 and TextHeight 40
            // give a box 140 by 70.
            float h = (TextHeight + _iconMargin);

            // The position is half of Frame.Right minus the box width (and likewise for Bottom),
            // which centers the box for a frame that starts at the origin. With Frame.Right 800
            // and width 140, x is 330.
            return new Rectangle((int)((Frame.Right - w) / 2f), (int)((Frame.Bottom - h) / 2) , (int)w, (int)h);
        }

        private Rectangle GetMinimizedTestResultRectangle()
        {
            // from the center of the frame rectangle calculate width and height used
            //
            float w = (TextWidth + _iconMargin);
            float h = (TextHeight + _iconMargin);

            // Anchors the box to Frame's bottom-right corner with a 3 pixel gap; with Frame.Right
            // 800 and width 140, x is 657.
            return new Rectangle((int)(Frame.Right - w) - 3, (int)(Frame.Bottom - h) - 3, (int)w, (int)h);
        }

        protected float FontSizeToPointSize(float fontSize)
        {
            // Matches the constant that Maximize assigns exactly: 36 maps to 40, and any other
            // size, including 16, maps to 20.
            return fontSize == LargeFontSize ? 40 : 20;
        }

        protected override void OnRender(Graphics graphics)
        {
            base.OnRender(graphics);

            // A fresh font matching the current mode is created and disposed on each render,
            // separately from the Font property.
            using (var font = _maximize ? new Font("Arial", LargeFontSize, FontStyle.Regular) : new Font("Arial", SmallFontSize, FontStyle.Regular))
            using (var brush = new SolidBrush(Foreground))
            using (var pen = new Pen(Foreground, PenWidth))
            using (var diagPen = new Pen(Color.Gray, 1))
            {
               
                // Recomputed on each render from the current Name and TextHeight, using the same
                // formula as the Font setter, before the box is laid out.
                TextWidth = Name.Length * TextHeight * .5f + _iconMargin;
                Rectangle rect = TestResultRectangle;
                graphics.DrawString(Name, font, brush, rect, _stringFormatCenter);
                graphics.DrawRectangle(pen, rect);

                // The maximized box shows an arrow pointing to its bottom-right corner, where the
                // minimized box goes; the minimized box shows an arrow pointing to the top-left.
                if (Maximize)
                    DrawMinimizeIcon(graphics, diagPen);
                else
                    DrawMaxmizeIcon(graphics, diagPen);
            }
        }

        private void DrawMaxmizeIcon(Graphics graphics, Pen pen)
        {
            // Icons are opt-in; with DrawIcons false, only the text and border are drawn.
            if (!DrawIcons)
                return;

            Rectangle iconRect = IconRectangle;
            graphics.DrawEllipse(pen, iconRect);
            int offset = 5;
            Point end = new Point(iconRect.Right - offset, iconRect.Bottom - offset);
            Point start = new Point(iconRect.Left + offset, iconRect.Top + offset);

            // The diagonal runs between corners inset 5 pixels and is drawn at the passed pen's
            // width of 1.
            GraphicsExtension.DrawLine(graphics, pen, end, start);
            // The pen is widened for the two arrowhead strokes meeting at the top-left point. The
            // pen belongs to the caller's using block, so the change lasts only for this render.
            pen.Width = 2;
            GraphicsExtension.DrawLine(graphics, pen, new Point(start.X + 7, start.Y + 4), start);
            GraphicsExtension.DrawLine(graphics, pen, new Point(start.X + 4, start.Y + 7), start);
        }

        private void DrawMinimizeIcon(Graphics graphics, Pen pen)
        {
            if (!DrawIcons)
                return;
            Rectangle iconRect = IconRectangle;
            graphics.DrawEllipse(pen, iconRect);
            int offset = 5;
            Point end = new Point(iconRect.Left + offset, iconRect.Top + offset);
            Point start = new Point(iconRect.Right - offset, iconRect.Bottom - offset);

            // Mirrors the other icon: the same diagonal, but the 2-pixel arrowhead strokes meet at
            // the bottom-right point.
            GraphicsExtension.DrawLine(graphics, pen, end, start);
            pen.Width = 2;
            GraphicsExtension.DrawLine(graphics, pen, new Point(start.X - 7, start.Y - 4), start);
            GraphicsExtension.DrawLine(graphics, pen, new Point(start.X - 4, start.Y - 7), start);
        }
    }
}
