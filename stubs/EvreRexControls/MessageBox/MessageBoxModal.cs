// Replaces the missing vendor control library EvreRex.MessageBox with the members the GUI calls:
// the modal window the message boxes are shown in.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using EvreRex.Common.Drawing;
using EvreRex.Common.Layout;
using EvreRex.Common.TextRenderer;

namespace EvreRex.MessageBox
{
    /// <summary>
    /// The modal window of the message boxes. Init creates it ahead of the first box, on the
    /// calling (GUI) thread; a box shown while it is in use, or from another thread, gets a window
    /// of its own.
    /// </summary>
    public static class MessageBoxModal
    {
        private static MessageBoxWindow _window;

        public static void Init()
        {
            if (_window == null || _window.IsDisposed)
            {
                _window = new MessageBoxWindow();
                _window.CreateControl();
            }
        }

        internal static DialogResult Show(MessageBox box, Control owner)
        {
            MessageBoxWindow window = _window;
            bool shared = window != null && !window.IsDisposed && !window.Visible && !window.InvokeRequired;
            if (!shared)
                window = new MessageBoxWindow();
            try
            {
                return window.ShowBox(box, owner);
            }
            finally
            {
                if (!shared)
                    window.Dispose();
            }
        }
    }

    /// <summary>
    /// The box itself: a borderless window with the title and text on the body gradient and one
    /// touch button per caption along the bottom.
    /// </summary>
    internal class MessageBoxWindow : Form
    {
        private const int DefaultWidth = 420;
        private const int FixedHeight = 200;
        private const int FrameWidth = 3;
        private const int Gap = 10;
        private const int ButtonHeight = 44;
        private const int ButtonGap = 8;

        private readonly Timer _autoCloseTimer = new Timer();
        private MessageBox _box;
        private Rectangle _titleBounds;
        private Rectangle _textBounds;

        public MessageBoxWindow()
        {
            FormBorderStyle = FormBorderStyle.None;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint, true);
            _autoCloseTimer.Tick += (sender, e) =>
            {
                _autoCloseTimer.Stop();
                Finish(_box.DefaultButton, DialogResult.Cancel);
            };
        }

        internal MessageBox Box
        {
            get { return _box; }
        }

        /// <summary>
        /// Lays the box out for its current settings, shows it modal over owner's form and
        /// returns when it closes.
        /// </summary>
        internal DialogResult ShowBox(MessageBox box, Control owner)
        {
            _box = box;
            box.ClickedButtonIndex = -1;
            Form ownerForm = owner != null ? owner.FindForm() : null;
            Rectangle area = ownerForm != null && ownerForm.Visible ? ownerForm.Bounds : Screen.PrimaryScreen.WorkingArea;
            LayOut(area);
            Opacity = Math.Max(0, Math.Min(100, box.Opacity)) / 100.0;
            if (box.AutoCloseDelay > 0)
            {
                _autoCloseTimer.Interval = box.AutoCloseDelay * 1000;
                _autoCloseTimer.Start();
            }
            try
            {
                return ownerForm != null && ownerForm.Visible ? ShowDialog(ownerForm) : ShowDialog();
            }
            finally
            {
                _autoCloseTimer.Stop();
                // The owner gets the keyboard back, as Windows hands it to the form below a closed
                // one (Mono without a window manager activates none).
                if (ownerForm != null && ownerForm.Visible)
                    ownerForm.Focus();
            }
        }

        /// <summary>
        /// Ends the box with the button at index as the one chosen.
        /// </summary>
        internal void Finish(int index, DialogResult result)
        {
            if (!Visible)
                return;
            _box.ClickedButtonIndex = index;
            DialogResult = result;
        }

        private void LayOut(Rectangle area)
        {
            SuspendLayout();
            foreach (Control button in Controls)
                button.Dispose();
            Controls.Clear();

            int width = Math.Min(DefaultWidth, area.Width - 2 * Gap);
            int inner = width - 2 * (FrameWidth + Gap);
            int titleHeight = 0;
            int textHeight;
            using (Bitmap bmp = new Bitmap(1, 1))
            using (Graphics gr = Graphics.FromImage(bmp))
            {
                if (!string.IsNullOrEmpty(_box.Title))
                    titleHeight = WrappedHeight(gr, _box.Title.Trim(), _box.TitleFont, inner) + Gap;
                textHeight = WrappedHeight(gr, _box.Text, _box.Font, inner);
            }
            int height = 2 * (FrameWidth + Gap) + titleHeight + textHeight + Gap + ButtonHeight;
            if (!_box.AutoSize)
                height = FixedHeight;
            height = Math.Min(height, area.Height - 2 * Gap);

            Bounds = new Rectangle(area.X + (area.Width - width) / 2, area.Y + (area.Height - height) / 2, width, height);
            int top = FrameWidth + Gap;
            _titleBounds = new Rectangle(top, top, inner, titleHeight);
            int buttonTop = height - FrameWidth - Gap - ButtonHeight;
            _textBounds = new Rectangle(top, top + titleHeight, inner, Math.Max(0, buttonTop - Gap - top - titleHeight));

            string[] captions = _box.Buttons ?? new string[0];
            if (captions.Length > 0)
            {
                int buttonWidth = (inner - (captions.Length - 1) * ButtonGap) / captions.Length;
                for (int i = 0; i < captions.Length; i++)
                {
                    MessageBoxButton button = new MessageBoxButton(this, i, captions[i]);
                    button.Bounds = new Rectangle(top + i * (buttonWidth + ButtonGap), buttonTop, buttonWidth, ButtonHeight);
                    Controls.Add(button);
                    // Enter taps the default button.
                    if (i == _box.DefaultButton)
                        AcceptButton = button;
                }
            }
            ResumeLayout(false);
            Invalidate(true);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            ThemeColors colors = _box.ThemeColors;
            g.Clear(colors.BackColor);
            Rectangle body = new Rectangle(FrameWidth, FrameWidth, Width - 2 * FrameWidth, Height - 2 * FrameWidth);
            if (body.Width > 0 && body.Height > 0)
            {
                using (Brush brush = new LinearGradientBrush(body, colors.GradientFillFromColor, colors.GradientFillToColor, LinearGradientMode.Vertical))
                    g.FillRectangle(brush, body);
            }
            Color textColor = ContrastColor(colors.GradientFillFromColor, colors.GradientFillToColor);
            if (_titleBounds.Height > 0)
                TextWrapper.DrawText(g, _titleBounds, _box.Title.Trim(), _box.TitleFont, textColor, Alignment.TopCenter);
            g.SetClip(_textBounds);
            TextWrapper.DrawText(g, _textBounds, _box.Text, _box.Font, textColor, TextAlignmentOf(_box.TextAlignment));
            g.ResetClip();
        }

        /// <summary>
        /// Height of text wrapped to width as TextWrapper.DrawText lays it out: the tallest line's
        /// height for each line, empty lines included.
        /// </summary>
        private static int WrappedHeight(Graphics gr, string text, Font font, int width)
        {
            if (string.IsNullOrEmpty(text) || width <= 0)
                return 0;
            string[] lines = TextWrapper.WrapText(gr, font, text, width, TextWrapper.GeneralBreakingStrings);
            float lineHeight = 0;
            foreach (string line in lines)
                lineHeight = Math.Max(lineHeight, gr.MeasureString(line, font).Height);
            return lines.Length * (int)lineHeight;
        }

        private static Alignment TextAlignmentOf(StringAlignment alignment)
        {
            switch (alignment)
            {
                case StringAlignment.Near:
                    return Alignment.MiddleLeft;
                case StringAlignment.Far:
                    return Alignment.MiddleRight;
                default:
                    return Alignment.MiddleCenter;
            }
        }

        /// <summary>
        /// White on dark colours, black on light ones.
        /// </summary>
        internal static Color ContrastColor(params Color[] background)
        {
            float brightness = 0;
            foreach (Color color in background)
                brightness += color.GetBrightness();
            return brightness / background.Length < 0.5f ? Color.White : Color.Black;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _autoCloseTimer.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// One button of the box: drawn in the normal button colours, or the selected ones while it
    /// is the default button or pressed; a tap (press and release on it) closes the box with its
    /// index.
    /// </summary>
    internal class MessageBoxButton : Control, IButtonControl
    {
        private const int Radius = 8;

        private readonly MessageBoxWindow _window;
        private readonly int _index;
        private bool _pressed;

        public MessageBoxButton(MessageBoxWindow window, int index, string caption)
        {
            _window = window;
            _index = index;
            Text = caption;
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint, true);
        }

        public DialogResult DialogResult { get; set; }

        public void NotifyDefault(bool value)
        {
            Invalidate();
        }

        public void PerformClick()
        {
            _window.Finish(_index, DialogResult.OK);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            _pressed = true;
            Invalidate();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            bool tapped = _pressed && ClientRectangle.Contains(e.Location);
            _pressed = false;
            Invalidate();
            if (tapped)
                PerformClick();
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            MessageBox box = _window.Box;
            ThemeColors colors = box.ThemeColors;
            // The corners show the body gradient around the rounded button.
            Rectangle body = new Rectangle(-Left, -Top, _window.Width, _window.Height);
            using (Brush brush = new LinearGradientBrush(body, colors.GradientFillFromColor, colors.GradientFillToColor, LinearGradientMode.Vertical))
                g.FillRectangle(brush, ClientRectangle);
            bool selected = _pressed || _index == box.DefaultButton;
            InkColor ink = selected ? colors.ButtonColorSelected : colors.ButtonColorNormal;
            Rectangle rect = new Rectangle(0, 0, Width - 1, Height - 1);
            DrawingHelper.FillRoundedRect(g, rect, Radius, ink, colors.BackColor, 1, GradientFillDirection.TopToBottom);
            Color textColor = MessageBoxWindow.ContrastColor(ink.Color1, ink.Color2, ink.Color3, ink.Color4);
            TextWrapper.DrawText(g, rect, Text, box.FontButtons, textColor, Alignment.MiddleCenter);
        }
    }
}
