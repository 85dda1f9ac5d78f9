/*
 * Implements a single-line text box that draws everything itself on a double-buffered surface: a
 * rounded, optionally semi-transparent border background, then the text or placeholder, the
 * selection highlight and a blinking caret. The edit state is text,
 * selectionStart/selectionLength, caretPosition and displayOffset, the pixel amount by which the
 * text is scrolled left. Keyboard, mouse and timer handlers change this state through
 * SetSelectionBounds, EnsureVisible and SetCaretPosition. Caret X is computed from displayOffset,
 * so a handler that scrolls with EnsureVisible before placing the caret gets a caret that matches
 * the new scroll. One timer blinks the caret while focused and another extends a drag selection
 * while the mouse is outside the text area. A small static settings class forwards a renderer
 * flag, and a GDI+ status enum and a pointer struct complete the file.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace EvreRex.RoundTextBox
{
    public class RoundTextBox : DoubleBufferingControl
    {
        /// <summary>
        /// Opacity as a percentage; the setter caps it at 100 and DrawBackground turns it into an
        /// alpha value by multiplying by 2.55.
        /// </summary>
        private byte opacity;
        /// <summary>
        /// Default placeholder text; ShouldSerializeShadowText compares against it so the designer
        /// only persists a changed value.
        /// </summary>
        private string defaultShadowText = ResourceStrings.iv(-1121585104);
        /// <summary>
        /// Default highlight color, shared by ShouldSerializeSelectionColor and ResetSelectionColor
        /// so reset and persistence agree.
        /// </summary>
        private Color defaultSelectionColor = Color.FromArgb(136, 195, 255);
        private Color defaultCursorColor = Color.Black;
        /// <summary>
        /// Extra pixels added to the clip width in Draw and to the draw width in DrawString so that
        /// the last glyph's right edge is not cut off.
        /// </summary>
        private int textPadding = 1;
        /// <summary>
        /// Written by OnMouseMove when a drag leaves the text area and read on every sliding timer
        /// tick to pick the direction.
        /// </summary>
        private ScrollDirection slideDirection = ScrollDirection.None;
        /// <summary>
        /// Both border defaults hold the same color, so the focus handlers skip the background
        /// redraw unless one of the border properties has been changed.
        /// </summary>
        private static Color DefaultBorderNormalColor = Color.FromArgb(140, 134, 132);
        private static Color DefaultBorderFocusedColor = Color.FromArgb(140, 134, 132);
        private static Color DefaultShadowTextColor = Color.Gray;
        private static Color DefaultBackColor = Color.White;
        /// <summary>
        /// Scale factor relative to 96 DPI, used for the initial size, border stroke and caret
        /// width; ScaleControl replaces it.
        /// </summary>
        SizeF scale;
        int radius;
        Color borderColor;
        Color borderColorFocused;
        Color shadowColor;
        /// <summary>
        /// Renderer for both the rounded border and the caret line; it is disposed and nulled in
        /// Dispose.
        /// </summary>
        RoundBorderRenderer brush;
        string shadowText;
        string text;
        Margins margins;
        bool readOnly = false;
        char passwordChar;
        bool numericInputOnly = false;
        /// <summary>
        /// Selection range in characters; SetSelectionBounds keeps start within 0..Length and
        /// start+length at most Length.
        /// </summary>
        int selectionStart;
        int selectionLength;
        /// <summary>
        /// Caret index sits at either end of the selection; the shift-key and drag code decides
        /// whether to grow or shrink by checking which end it equals.
        /// </summary>
        int caretPosition;
        /// <summary>
        /// Pixels the text is shifted left when it is wider than the text area; changed only by
        /// EnsureVisible.
        /// </summary>
        int displayOffset;
        Color caretColor;
        Color selectionColor;
        Timer inputTimer;
        Timer slidingTimer;
        /// <summary>
        /// Client area minus margins; text is drawn, clipped and hit-tested inside it, and it is
        /// recomputed on resize and margin changes.
        /// </summary>
        Rectangle displayedTextBounds;
        /// <summary>
        /// Only X, Y and Height are set, by SetCaretPosition; DrawCursor draws a vertical line at
        /// X.
        /// </summary>
        Rectangle caretBounds;
        /// <summary>
        /// Flipped by the blink timer and forced true on mouse down so the caret appears right
        /// away.
        /// </summary>
        bool caretVisible;
        bool mouseDown = false;
        Rectangle lastCaretBounds; // used when the mouse moves to find the next caret position
        EventHandler enterPressed;

        public static bool UseManagedGradient = false;

        public RoundTextBox()
        {
            // 75 percent becomes alpha 191 in DrawBackground (75 × 2.55 = 191.25, truncated).
            Opacity = 75;
            PasswordChar = '\0';
            this.scale = this.GetScale();
            this.radius = 8;
            this.borderColor = DefaultBorderNormalColor;
            this.borderColorFocused = DefaultBorderFocusedColor;
            this.shadowText = defaultShadowText;
            this.shadowColor = DefaultShadowTextColor;
            this.scale = GetScale();
            this.margins = new Margins(6, 2, 6, 2);
            // Subscribing means a change to a member of the existing Margins object also
            // recomputes the text area and caret, not just a replacement of the whole object.
            this.margins.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(MarginsPropertyChangedHandler);
            Margins.whateverparam(scale);
            ReadOnly = false;

            this.BackColor = DefaultBackColor;
            this.caretColor = defaultCursorColor;
            this.selectionColor = defaultSelectionColor;

            // At 96 DPI the scale is 1 and the box is 160 × 23; at 144 DPI the scale is 1.5 and it
            // becomes 240 × 34 (34.5 truncated).
            this.Width = (int)(160 * scale.Width);
            this.Height  = (int)(23 * scale.Height);

            this.Text = String.Empty;

            this.displayedTextBounds = GetDisplayedTextBounds();
            brush = new RoundBorderRenderer();

            this.numericInputOnly = false;
            this.caretVisible = false;
            
            // Blink timer: every 500 ms tick toggles the caret, giving a one-second on/off cycle;
            // focus events enable and disable it.
            this.inputTimer = new Timer();
            this.inputTimer.Tick += new EventHandler(OnInputTimer_Tick);
            this.inputTimer.Interval = 500;
            this.inputTimer.Enabled = false;

            // Every 50 ms tick during an out-of-area drag moves the caret by one character, so the
            // selection grows by about 20 characters per second.
            this.slidingTimer = new Timer();
            this.slidingTimer.Tick += new EventHandler(OnSlidingTimer_Tick);
            this.slidingTimer.Interval = 50;
            this.slidingTimer.Enabled = false;
        }

        public event EventHandler EnterPressed
        {
            // Synchronized locks the instance while a handler is added or removed.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { enterPressed += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { enterPressed -= value; }
        }
        int GetFocusedBorderWidth()
        {
            return (int)(this.scale.Width * this.Radius);
        }

        /// <summary>
        /// Replacing the Margins object recomputes the text area, re-places the caret against it
        /// and repaints.
        /// </summary>
        public Margins Margins
        {
            get
            {
                return margins;
            }
            set
            {
                if (this.margins != value)
                {
                    this.margins = value;
                    this.displayedTextBounds = GetDisplayedTextBounds();
                    this.SetCaretPosition(caretPosition);
                    this.ReDrawForeground();
                }
            }
        }

        /// <summary>
        /// ReadOnly only gates the key handlers; assigning Text in code still changes the content.
        /// </summary>
        public bool ReadOnly
        {
            get { return readOnly; }
            set
            {
                if (readOnly != value)
                {
                    readOnly = value;
                }
            }
        }

        /// <summary>
        /// Checked in InputText with char.IsDigit, so only typed characters are filtered; Text
        /// assignments are not.
        /// </summary>
        public bool NumericInputOnly
        {
            get { return numericInputOnly; }
            set
            {
                if (numericInputOnly != value)
                {
                    numericInputOnly = value;
                }
            }
        }

        /// <summary>
        /// Both selection setters go through Select, which clamps the range, moves the caret to its
        /// end, scrolls and repaints.
        /// </summary>
        public int SelectionStart
        {
            get
            {
                return selectionStart;
            }
            set
            {
                this.Select(value, this.SelectionLength);
            }
        }

        public int SelectionLength
        {
            get
            {
                return selectionLength;
            }
            set
            {
                this.Select(this.SelectionStart, value);
            }
        }
        /// <summary>
        /// Negative radii are stored as 0; any change repaints the border background.
        /// </summary>
        public int Radius
        {
            get { return radius; }
            set
            {
                if (radius != value)
                {
                    radius = value;
                    if (radius < 0)
                    {
                        radius = 0;
                    }
                    ReDrawBackground();
                }
            }

        }



        public Color BorderColor
        {
            get { return borderColor; }
            set
            {
                if (borderColor != value)
                {
                    borderColor = value;
                    ReDrawBackground();
                }
            }
        }

        public Color BorderColorFocused
        {
            get { return borderColorFocused; }
            set
            {
                if (borderColorFocused != value)
                {
                    borderColorFocused = value;
                    ReDrawBackground();
                }
            }
        }

        public override Color ForeColor
        {
            get
            {
                return base.ForeColor;
            }
            set
            {
                if (base.ForeColor != value)
                {
                    base.ForeColor = value;
                    this.ReDrawForeground();
                }
            }
        }

        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                if (base.BackColor != value)
                {
                    base.BackColor = value;
                    this.ReDrawBackground();
                }
            }
        }

        /// <summary>
        /// Assigning a new value resets the selection to (0, 0), which puts the caret at the start,
        /// and raises TextChanged; null is accepted, and the other members check for it.
        /// </summary>
        public override String Text
        {
            get { return text; }
            set
            {
                // Except on Windows CE, a value that begins with the four-character prefix below
                // is ignored and the current text is kept.
                if (Environment.OSVersion.Platform != PlatformID.WinCE)
                    if (!String.IsNullOrEmpty(value) && value.StartsWith("^&NO"))
                        return;
                if (value != text)
                {
                    text = value;

                    this.Select(0, 0);
                    this.OnTextChanged(new EventArgs());
                }
            }
        }

        /// <summary>
        /// The placeholder is only painted when the text is empty, so the foreground is redrawn
        /// only in that case.
        /// </summary>
        public string ShadowText
        {
            get { return this.shadowText; }
            set
            {
                if (!shadowText.Equals(value))
                {
                    shadowText = value;
                    if (this.Text == null || this.Text == String.Empty)
                    {
                        this.ReDrawForeground();
                    }
                }
            }
        }

        public Color ShadowTextColor
        {
            get { return this.shadowColor; }
            set
            {
                if (!shadowColor.Equals(value))
                {
                    shadowColor = value;
                    if (this.Text == null || this.Text == String.Empty)
                    {
                        this.ReDrawForeground();
                    }
                }
            }
        }

        /// <summary>
        /// Setting Color.Transparent turns the caret off, because DrawCursor and the blink tick
        /// both return early for that color.
        /// </summary>
        public Color CursorColor
        {
            get { return caretColor; }
            set
            {
                if (!caretColor.Equals(value))
                {
                    caretColor = value;
                    this.ReDrawForeground();
                }
            }
        }

        public Color SelectionColor
        {
            get { return selectionColor; }
            set
            {
                if (!selectionColor.Equals(value))
                {
                    selectionColor = value;
                    this.ReDrawForeground();
                }
            }
        }

        /// <summary>
        /// serialize the SelectionColor only if it differs from the default selection color
        /// </summary>
        protected virtual bool ShouldSerializeSelectionColor()
        {
            // The designer looks up ShouldSerialize and Reset methods by property name, which is
            // how this method and the ones below control persistence.
            return this.SelectionColor != this.defaultSelectionColor;
        }
        /// <summary>
        /// reset the SelectionColor to the default selection color
        /// </summary>
        protected virtual void ResetSelectionColor()
        {
            this.SelectionColor = this.defaultSelectionColor;
        }


        /// <summary>
        /// '\0' means plain text; any other char masks every character. Widths change with masking,
        /// so the text is scrolled again to keep the caret visible.
        /// </summary>
        public char PasswordChar
        {
            get { return passwordChar; }
            set
            {
                if (passwordChar != value)
                {
                    passwordChar = value;
                    this.EnsureVisible(this.caretPosition);
                    this.ReDrawForeground();
                }
            }
        }

        /// <summary>
        /// Returns the selected slice of the unmasked text, even when a password char is set.
        /// </summary>
        public string SelectedText
        {
            get
            {
                if (this.Text == null)
                {
                    return String.Empty;
                }
                return this.Text.Substring(this.SelectionStart, this.SelectionLength);
            }
        }

        /// <summary>
        /// 0 skips the custom background, 100 draws it directly, and values in between blend it
        /// through a temporary bitmap.
        /// </summary>
        public byte Opacity
        {
            get { return opacity; }
            set
            {
                if (value != opacity)
                {
                    if (value > 100)
                    {
                        opacity = 100;
                    }
                    else if (value < 0)
                    {
                        opacity = 0;
                    }
                    else
                    {
                        opacity = value;
                    }
                    ReDrawBackground();
                }
            }
        }

        /// <summary>
        /// Example on "abcdef": Select(2, 3) stores start 2 and length 3, puts the caret at 5 and
        /// scrolls so the last selected char, index 4, is visible. Select(4, 10) clamps the length
        /// to 2.
        /// </summary>
        public void Select(int aStart, int aLength)
        {
            this.SetSelectionBounds(aStart, aLength);
            this.SetCaretPosition(this.SelectionStart + this.SelectionLength);
            this.EnsureVisible(this.SelectionStart + this.SelectionLength - 1);
            this.ReDrawForeground();
        }

        /// <summary>
        /// With null text nothing is selected; otherwise the last char is scrolled into view and
        /// the caret goes to the end.
        /// </summary>
        public void SelectAll()
        {
            if (this.Text == null)
            {
                this.SetSelectionBounds(0, 0);
            }
            else
            {
                this.EnsureVisible(this.Text.Length - 1);
                this.SetSelectionBounds(0, this.Text.Length);
                this.SetCaretPosition(this.Text.Length);
            }

            this.ReDrawForeground();
        }

        /// <summary>
        /// Capturing the mouse keeps move and up events arriving after the pointer leaves the
        /// control, which drag selection depends on. Clicks outside the text area only focus the
        /// control.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            mouseDown = true;
            this.Capture = true;

            this.Focus();

            Point mousePosition = new Point(e.X, e.Y);

            if (this.displayedTextBounds.Contains(mousePosition))
            {
                int index = GetIndexFromMousePosition(mousePosition);

                // A click at or left of the caret scrolls to that char; a click to the right
                // scrolls to index-1, the char just before where the caret will sit.
                if (index <= this.caretPosition)
                {
                    this.EnsureVisible(index);
                }
                else
                {
                    this.EnsureVisible(index - 1);
                }
                // Seeds the hit region that OnMouseMove compares against, so the first drag step
                // is measured from the clicked position.
                this.lastCaretBounds = GetCaretBounds(index);
                caretVisible = true;
                this.Select(index, 0);
            }
        }

        /// <summary>
        /// Dragging past the right or left edge of the text area hands over to the sliding timer.
        /// Inside the area, the caret steps one char at a time until the pointer falls within the
        /// hit region of the caret position, which spans half of each neighbouring char.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (!mouseDown || this.Text == null)
                return;

            if (e.X >= this.displayedTextBounds.Right)
            {
                this.slideDirection = ScrollDirection.Right;
                this.slidingTimer.Enabled = true;

                return;
            }
            else if (e.X < this.displayedTextBounds.Left)
            {

                this.slideDirection = ScrollDirection.Left;
                this.slidingTimer.Enabled = true;

                return;
            }

            this.slideDirection = ScrollDirection.None;
            this.slidingTimer.Enabled = false;

            Point mousePosition = new Point(e.X, e.Y);

            if (mousePosition.X < this.lastCaretBounds.X || mousePosition.X > this.lastCaretBounds.Right)
            {
                if (mousePosition.X > this.lastCaretBounds.Right)
                {
                    // If the caret is at the selection end, the selection grows to the right;
                    // otherwise the caret is at the start and the selection shrinks from the left.
                    // Example: start 2, length 0, caret 2 gives caret 3 and length 1.
                    while (mousePosition.X > this.lastCaretBounds.Right && mousePosition.X > this.displayedTextBounds.X && mousePosition.X < this.displayedTextBounds.Right && caretPosition < this.Text.Length && caretPosition >= 0)
                    {
                        if (this.caretPosition == this.SelectionStart + this.SelectionLength)
                        {
                            this.SetCaretPosition(this.SelectionStart + this.SelectionLength + 1);
                            this.SetSelectionBounds(this.SelectionStart, this.SelectionLength + 1);
                        }
                        else
                        {
                            this.SetCaretPosition(this.SelectionStart + 1);
                            this.SetSelectionBounds(this.SelectionStart + 1, this.SelectionLength - 1);
                        }
                        this.lastCaretBounds = GetCaretBounds(caretPosition);
                    }
                }

                if (mousePosition.X < this.lastCaretBounds.Left)
                {
                    // Mirror of the rightward loop: if the caret is at the selection start, the
                    // selection grows left; otherwise it shrinks from the right end.
                    while (mousePosition.X < this.lastCaretBounds.Left && mousePosition.X > this.displayedTextBounds.X && mousePosition.X < this.displayedTextBounds.Right && caretPosition <= this.Text.Length && caretPosition > 0)
                    {
                        if (this.caretPosition == this.SelectionStart)
                        {
                            this.SetCaretPosition(this.SelectionStart - 1);
                            this.SetSelectionBounds(this.SelectionStart - 1, this.SelectionLength + 1);
                        }
                        else
                        {
                            this.SetCaretPosition(this.SelectionStart + this.SelectionLength - 1);
                            this.SetSelectionBounds(this.SelectionStart, this.SelectionLength - 1);
                        }
                        this.lastCaretBounds = GetCaretBounds(caretPosition);
                    }
                }
            }
        }

        /// <summary>
        /// Ends the drag: releases capture and stops the sliding timer so no further auto-extension
        /// happens.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            this.Capture = false;
            this.slidingTimer.Enabled = false;
            mouseDown = false;
        }

        /// <summary>
        /// Opacity 100 draws the border straight into the back buffer. Otherwise it renders into a
        /// temporary bitmap and blends that with alpha opacity × 2.55, so 40 percent gives alpha
        /// 102.
        /// </summary>
        protected override void DrawBackground(Graphics gxOff)
        {
            base.DrawBackground(gxOff);

            if (this.Opacity == 100)
            {
                this.DrawBackgroundImpl(gxOff);
                return;
            }

            if (this.Opacity == 0)
            {
                return;
            }

            Bitmap bmp;
            Graphics gx;
            bmp = new Bitmap(this.ClientSize.Width, this.ClientSize.Height);
            gx = Graphics.FromImage(bmp);
            try
            {
                // The bitmap also receives the base background, so the blended image is the
                // complete background and not only the border.
                base.DrawBackground(gx);
                this.DrawBackgroundImpl(gx);
            }
            finally
            {
                if (gx != null)
                {
                    gx.Dispose();
                }
            }

            OpacityCompositor.ChangeOpacity(gxOff, bmp, (byte)((float)this.Opacity * 2.55F), 0, 0);
            bmp.Dispose();
        }

        /// <summary>
        /// The clip is the text area widened by textPadding. The placeholder shows only when the
        /// text is empty and the control is unfocused, drawn with no scroll. Otherwise the
        /// selection fill is painted first so the text lands on top of it.
        /// </summary>
        protected override void Draw(Graphics gxOff)
        {
            base.Draw(gxOff);

            Rectangle clipRect = new Rectangle(displayedTextBounds.X, displayedTextBounds.Y, displayedTextBounds.Width, displayedTextBounds.Height);
            clipRect.Width = clipRect.Width + this.textPadding;
            using (Region wndRegion = new Region(clipRect))
            {
                gxOff.Clip = wndRegion;
                if ((this.Text == null || this.Text == String.Empty) && !this.Focused)
                {
                    this.DrawString(gxOff, this.ShadowText, 0, this.displayedTextBounds, ShadowTextColor, this.Font);
                }
                else
                {
                    if (this.SelectionLength != 0)
                    {
                        this.DrawSelectionBackground(gxOff, displayOffset, displayedTextBounds);
                    }

                    if (this.PasswordChar == '\0')
                    {
                        this.DrawString(gxOff, this.Text, displayOffset, this.displayedTextBounds, this.ForeColor, this.Font);
                    }
                    else
                    {
                        this.DrawString(gxOff, ConvertToPasswordString(this.Text, this.PasswordChar), displayOffset, this.displayedTextBounds, this.ForeColor, this.Font);
                    }
                }
                gxOff.ResetClip();
            }
            // Drawn after ResetClip, so a caret at Left - 1 just outside the text area is still
            // visible.
            this.DrawCursor(gxOff);
        }

        /// <summary>
        /// DrawBackgroundImpl picks the border color from Focused, so a repaint is needed only when
        /// the two border colors differ. Then the caret starts blinking.
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);

            if (!this.BorderColor.Equals(this.BorderColorFocused))
            {
                this.ReDrawBackground();
            }

            if (this.inputTimer != null)
            {
                inputTimer.Enabled = true;
            }
        }

        /// <summary>
        /// Stops the blink timer and hides the caret, repainting so no caret stays frozen on
        /// screen.
        /// </summary>
        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);

            if (!this.BorderColor.Equals(this.BorderColorFocused))
            {
                this.ReDrawBackground();
            }

            if (this.inputTimer != null)
            {
                this.inputTimer.Enabled = false;
                caretVisible = false;
                this.ReDrawForeground();
            }
        }

        /// <summary>
        /// The text area depends on the control size, so the bounds are recomputed and the caret's
        /// pixel position is derived again.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            this.displayedTextBounds = GetDisplayedTextBounds();
            this.SetCaretPosition(this.caretPosition);
        }

        /// <summary>
        /// Does nothing when ReadOnly. Editing and arrow keys are marked handled. Enter raises
        /// EnterPressed but stays unhandled. Home, End and page keys are not marked handled. Every
        /// other key is marked handled.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            if (e.Handled)
            {
                return;
            }
            if (!this.ReadOnly)
            {
                switch (e.KeyCode)
                {
                    case Keys.Back:
                        this.Backspace();
                        e.Handled = true;
                        break;
                    case Keys.Enter:
                        this.OnEnterPressed(new EventArgs());
                        break;
                    case Keys.Delete:
                        this.Delete();
                        e.Handled = true;
                        break;
                    case Keys.Left:
                        this.ArrowLeft(e);
                        e.Handled = true;
                        break;
                    case Keys.Right:
                        this.ArrowRight(e);
                        e.Handled = true;
                        break;
                    case Keys.Home:
                        this.Home(e);
                        break;
                    case Keys.End:
                        this.End(e);
                        break;
                    case Keys.PageUp:
                        this.PageUp(e);
                        break;
                    case Keys.PageDown:
                        this.PageDown(e);
                        break;
                    default:
                        e.Handled = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Control characters such as backspace and enter fail IsValidInput, so keys already
        /// handled in OnKeyDown are not inserted as text.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);

            if (e.Handled)
            {
                return;
            }

            if (this.IsValidInput(e.KeyChar) && !this.ReadOnly)
            {
                this.InputText(e.KeyChar);
            }
        }



        
        /// <summary>
        /// Keeps the latest factor for later stroke widths and caret width; the stored value is
        /// replaced, not multiplied.
        /// </summary>
        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            base.ScaleControl(factor, specified);
            scale = factor;
        }

        /// <summary>
        /// The renderer and timers are nulled after disposal so a repeated call skips them; the
        /// focus handlers check inputTimer for null for the same reason.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (brush != null)
            {
                brush.Dispose();
                brush = null;
            }

            if (this.inputTimer != null)
            {
                this.inputTimer.Dispose();
                this.inputTimer = null;
            }

            if (this.slidingTimer != null)
            {
                this.slidingTimer.Dispose();
                this.slidingTimer = null;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Raised only from OnKeyDown for Enter when the box is not ReadOnly.
        /// </summary>
        protected virtual void OnEnterPressed(EventArgs e)
        {
            if (enterPressed != null)
            {
                enterPressed(this, e);
            }
        }

        #region "UI Designer Methods"

        /// <summary>
        /// serialize the ReadOnly only if ReadOnly equal true
        /// </summary>
        protected virtual bool ShouldSerializeReadOnly()
        {
            return this.ReadOnly;
        }
        /// <summary>
        /// serialize the Radius only if Radius different default(8)
        /// </summary>
        protected virtual bool ShouldSerializeRadius()
        {
            return !(this.radius == 8);
        }
        /// <summary>
        /// serialize the PasswordChar only if PasswordChar different of '\0'
        /// </summary>
        protected virtual bool ShouldSerializePasswordChar()
        {
            return !(this.PasswordChar == '\0');
        }
        /// <summary>
        /// reset the PasswordChar
        /// </summary>
        protected virtual void ResetPasswordChar()
        {
            this.PasswordChar = '\0';
        }
        /// <summary>
        /// serialize the NumericInputOnly only if NumericInputOnly equal true
        /// </summary>
        protected virtual bool ShouldSerializeNumericInputOnly()
        {
            return this.numericInputOnly;
        }
        /// <summary>
        /// serialize the ShadowText only if ShadowText different from the default
        /// </summary>
        protected virtual bool ShouldSerializeShadowText()
        {
            return this.shadowText != defaultShadowText;
        }
        /// <summary>
        /// serialize the ShadowTextColor only if ShadowTextColor different from the default
        /// </summary>
        protected virtual bool ShouldSerializeShadowTextColor()
        {
            return this.shadowColor != DefaultShadowTextColor;
        }

        #endregion



        /// <summary>
        /// Fires when a member of the current Margins object changes, keeping the text area and
        /// caret in step with the new margins.
        /// </summary>
        void MarginsPropertyChangedHandler(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            this.displayedTextBounds = GetDisplayedTextBounds();
            this.SetCaretPosition(this.caretPosition);
            this.ReDrawForeground();
        }

        /// <summary>
        /// The rectangle is one scaled pixel smaller than the control so the right and bottom
        /// border strokes stay inside it; at scale 1.5 it shrinks by (int)1.5 = 1 pixel and the
        /// stroke is 1.5 wide.
        /// </summary>
        void DrawBackgroundImpl(Graphics gxOff)
        {
            Rectangle rectangle;

            rectangle = new Rectangle(0, 0, this.Width - (int)(1 * this.scale.Height), this.Height - (int)(1 * this.scale.Height));

            FillBrush fillBrush = new FillBrush();
            fillBrush.BackColor = this.BackColor;
            fillBrush.ForeHatch = fillBrush.BackHatch;

            // Windows CE gets the FullRoundRectangleGradient shape and other platforms get
            // RoundRectangleGradient; both are drawn with the same call below.
            if (Environment.OSVersion.Platform == PlatformID.WinCE)
            {
                this.brush.Shape = BorderState.FullRoundRectangleGradient;
            }
            else
            {
                this.brush.Shape = BorderState.RoundRectangleGradient;
            }

            Color borderColor = (this.Focused ? this.BorderColorFocused : this.BorderColor);
            this.brush.FillRoundRectangleGradient(gxOff, rectangle, this.Radius, fillBrush, borderColor, 1F * this.scale.Height, CornerStyle.Left);
        }

        /// <summary>
        /// Divides the current auto-scale dimensions by the 96 DPI baseline; 120 DPI gives 1.25 on
        /// each axis.
        /// </summary>
        SizeF GetScale()
        {
            SizeF factor = this.CurrentAutoScaleDimensions;
            return new SizeF(factor.Width / 96F, this.CurrentAutoScaleDimensions.Height / 96F);
        }
        /// <summary>
        /// Scrolls the displayed text so that the char at the specified position is visible
        /// </summary>
        void EnsureVisible(int position)
        {
            if (this.Text == null || this.Text == String.Empty)
            {
                this.displayOffset = 0;
                return;
            }

            int visiblePosition;
            // Positions below 0 map to the first char and positions at or past Length map to the
            // last, so callers may pass caret positions such as Length or -1.
            if (position <= 0)
            {
                visiblePosition = 0;
            }
            else if (position > this.Text.Length - 1)
            {
                visiblePosition = this.Text.Length - 1;
            }
            else
            {
                visiblePosition = position;
            }

            int beforeTextWidth;
            int caretWidth;
            string text;

            if (this.PasswordChar != '\0')
            {
                text = ConvertToPasswordString(this.Text, this.PasswordChar);
            }
            else
            {
                text = this.Text;
            }

            using (Graphics graphics = this.CreateGraphics())
            {
                SizeF beforeTextSize = graphics.MeasureString(text.Substring(0, visiblePosition), this.Font);

                beforeTextWidth = (int)Math.Ceiling(beforeTextSize.Width);

                SizeF caretSize = graphics.MeasureString((text[visiblePosition]).ToString(), this.Font);

                caretWidth = (int)Math.Ceiling(caretSize.Width);

                int textWidth = (int)Math.Ceiling(graphics.MeasureString(text, this.Font).Width);

            }

            // Example: text area width 148, offset 0, prefix 150 wide, char 8 wide: 158 > 148, so
            // the offset becomes 10 and the char's right edge meets the area's right edge.
            if (beforeTextWidth < this.displayOffset)
            {
                this.displayOffset = beforeTextWidth;

            }
            else if (beforeTextWidth + caretWidth > this.displayOffset + this.displayedTextBounds.Width)
            {
                this.displayOffset = beforeTextWidth + caretWidth - this.displayedTextBounds.Width;
            }
        }

        /// <summary>
        /// Start is clamped to 0..Length and length is cut so the selection ends no later than
        /// Length; with length 5, (3, 4) becomes (3, 2). Null text gives (0, 0). Every call
        /// repaints.
        /// </summary>
        void SetSelectionBounds(int newSelectionStart, int newSelectionLength)
        {
            if (this.Text == null)
            {
                this.selectionStart = 0;
                this.selectionLength = 0;
            }
            else
            {
                if (newSelectionStart > this.Text.Length)
                {
                    this.selectionStart = this.Text.Length;
                }
                else if (newSelectionStart < 0)
                {
                    this.selectionStart = 0;
                }
                else
                {
                    this.selectionStart = newSelectionStart;
                }

                if (this.selectionStart + newSelectionLength >= this.Text.Length)
                {
                    this.selectionLength = this.Text.Length - this.selectionStart;
                }
                else
                {
                    this.selectionLength = newSelectionLength;
                }
            }

            this.ReDrawForeground();
        }
        /// <summary>
        /// Will return the dimensions of the displayed text area 
        /// </summary>
        /// <returns>The rectangle surrounding the displayed text</returns>
        protected virtual Rectangle GetDisplayedTextBounds()
        {
            if (this.margins == null)
            {
                this.margins = new Margins(6, 2, 6, 2);
            }

            return new Rectangle(this.margins.Left, this.margins.Top, this.Width - this.margins.Left - this.margins.Right, this.Height - this.margins.Top - this.margins.Bottom);
        }
        /// <summary>
        /// Draws a string in the textbox with the specified bounds, using the specified color and font
        /// </summary>
        void DrawString(Graphics graphics, string text, int displayOffset, Rectangle bounds, Color color, Font font)
        {
            int textWidth;
            StringFormat stringFormat = new StringFormat();
            stringFormat.Alignment = StringAlignment.Near;
            stringFormat.LineAlignment = StringAlignment.Center;

            using (Graphics gr = this.CreateGraphics())
            {
                textWidth = (int)Math.Ceiling(gr.MeasureString(text, this.Font).Width);
            }

            // Example: offset 10, text width 200, padding 1 gives a 211-pixel box starting 10
            // pixels left of the text area.
            int drawWidth = displayOffset + textWidth + this.textPadding;
            Rectangle drawBounds = new Rectangle(bounds.Left - displayOffset, bounds.Top, drawWidth, bounds.Height);

            using (SolidBrush textBrush = new SolidBrush(color))
            {
                graphics.DrawString(text, font, textBrush, drawBounds, stringFormat);
            }
        }
        /// <summary>
        /// Converts a string to a password string displaying the specified PasswordChar
        /// </summary>
        /// <returns>The text made of PasswordChar only</returns>
        string ConvertToPasswordString(string passwordText, char passwordChar)
        {
            char[] chars = new char[passwordText.Length];

            for (int i = 0; i < chars.Length; i++)
            {
                chars[i] = passwordChar;
            }

            return new String(chars);
        }
        /// <summary>
        /// Draws the selection background
        /// </summary>
        void DrawSelectionBackground(Graphics graphics, int displayOffset, Rectangle textBounds)
        {
            if (Color.Transparent.Equals(this.selectionColor))
            {
                return;
            }

            int textWidth;
            SizeF selectedTextSize;
            string text;

            if (this.PasswordChar != '\0')
            {
                text = ConvertToPasswordString(this.Text, this.PasswordChar);
            }
            else
            {
                text = this.Text;
            }

            textWidth = (int)graphics.MeasureString(text.Substring(0, this.SelectionStart), this.Font).Width;
            selectedTextSize = graphics.MeasureString(text.Substring(this.SelectionStart, this.SelectionLength), this.Font);

            Rectangle selectionBounds = new Rectangle(textBounds.Left - displayOffset + textWidth - 1, textBounds.Top + textBounds.Height / 2 - (int)(selectedTextSize.Height / 2), (int)selectedTextSize.Width + 1, (int)Math.Ceiling(selectedTextSize.Height));

            using (SolidBrush selectionBrush = new SolidBrush(selectionColor))
            {
                graphics.FillRectangle(selectionBrush, selectionBounds);
            }
        }
        /// <summary>
        /// Draws the cursor
        /// </summary>
        void DrawCursor(Graphics graphics)
        {
            if (Color.Transparent.Equals(caretColor))
            {
                return;
            }

            if (caretVisible)
            {
                this.brush.Shape = BorderState.Line;
                this.brush.DrawLineGradient(graphics, caretColor, this.caretBounds.X, this.caretBounds.Y, this.caretBounds.X, this.caretBounds.Y + this.caretBounds.Height, this.scale.Width * 1);
            }
        }
        /// <summary>
        /// Sets the caret position and computes the caret bounds
        /// </summary>
        void SetCaretPosition(int textPosition)
        {
            if (textPosition < 0)
            {
                this.caretPosition = 0;
                return;
            }

            if (this.Text != null && textPosition > this.Text.Length)
            {
                this.caretPosition = this.Text.Length;
                return;
            }

            this.caretPosition = textPosition;

            using (Graphics graphics = this.CreateGraphics())
            {
                this.caretBounds.Height = (int)(graphics.MeasureString("{", this.Font).Height);
                // Example: text area top 2 and height 19 with caret height 15 gives Y = 2 + 9 - 7
                // = 4.
                this.caretBounds.Y = this.displayedTextBounds.Top + this.displayedTextBounds.Height / 2 - this.caretBounds.Height / 2;

                if (this.Text != String.Empty && this.Text != null && textPosition != 0)
                {
                    string text;
                    if (this.PasswordChar != '\0')
                    {
                        text = this.ConvertToPasswordString(this.Text, this.PasswordChar);
                    }
                    else
                    {
                        text = this.Text;
                    }
                    SizeF beforeCaretSize = graphics.MeasureString(text.Substring(0, textPosition), this.Font);

                    // Example: Left 6, prefix width 40, offset 10 gives X = 6 + 40 - 10 - 1 = 35;
                    // the -1 puts the line just left of the next glyph.
                    this.caretBounds.X = this.displayedTextBounds.Left + (int)beforeCaretSize.Width - displayOffset - 1;
                }
                else
                {
                    this.caretBounds.X = this.displayedTextBounds.Left - 1;
                }
            }
        }
        /// <summary>
        /// Toggles the caret visibility
        /// </summary>
        void OnInputTimer_Tick(object sender, EventArgs e)
        {
            if (Color.Transparent.Equals(caretColor))
            {
                return;
            }

            caretVisible = !caretVisible;
            this.ReDrawForeground();
        }
        /// <summary>
        /// Extends the selection while the mouse is outside the text area
        /// </summary>
        void OnSlidingTimer_Tick(object sender, EventArgs e)
        {
            switch (this.slideDirection)
            {
                case ScrollDirection.Left: // mouse out left of the text area
                    SlideLeft();

                    break;
                case ScrollDirection.Right: // mouse out right of the text area
                    SlideRight();

                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Extends the selection to the right if the mouse is out right of the textbox
        /// </summary>
        void SlideRight()
        {
            if (this.caretPosition > 0)
            {
                this.EnsureVisible(this.caretPosition);
                this.SetCaretPosition(this.caretPosition + 1);
                this.SetSelectionBounds(this.SelectionStart, this.SelectionLength + 1);

                this.lastCaretBounds = GetCaretBounds(caretPosition);

                this.ReDrawForeground();
            }
        }
        /// <summary>
        /// Extends the selection to the left if the mouse is out left of the textbox
        /// </summary>
        void SlideLeft()
        {
            if (this.caretPosition > 0)
            {
                this.EnsureVisible(this.caretPosition - 1);
                this.SetCaretPosition(this.caretPosition - 1);
                this.SetSelectionBounds(this.SelectionStart - 1, this.SelectionLength + 1);

                this.lastCaretBounds = GetCaretBounds(caretPosition);

                this.ReDrawForeground();
            }
        }
        /// <summary>
        /// handles the right arrow key
        /// </summary>
        void ArrowRight(KeyEventArgs e)
        {
            if (e.Shift)
            {
                ShiftArrowRight();
            }
            else
            {
                if (this.SelectionLength > 0)
                {
                    this.EnsureVisible(this.SelectionStart + this.SelectionLength - 1);
                    this.SetCaretPosition(this.SelectionStart + this.SelectionLength);
                }
                else
                {
                    this.EnsureVisible(this.caretPosition);
                    this.SetCaretPosition(this.caretPosition + 1);
                }

                this.SetSelectionBounds(this.caretPosition, 0);
            }

            this.ReDrawForeground();
        }
        ///	<summary>
        ///	 handles the right arrow key with shift
        ///	</summary>
        void ShiftArrowRight()
        {
            if (this.caretPosition == this.SelectionStart && this.SelectionLength > 0)
            {
                this.SetSelectionBounds(this.SelectionStart + 1, this.SelectionLength - 1);
                this.EnsureVisible(this.SelectionStart);
                this.SetCaretPosition(this.SelectionStart);
                return;
            }

            this.SetSelectionBounds(this.SelectionStart, this.SelectionLength + 1);
            this.EnsureVisible(this.SelectionStart + this.SelectionLength - 1);
            this.SetCaretPosition(this.SelectionStart + this.SelectionLength);
        }
        /// <summary>
        /// handles the left arrow key
        /// </summary>
        void ArrowLeft(KeyEventArgs e)
        {
            if (e.Shift)
            {
                ShiftArrowLeft();
            }
            else
            {

                if (this.SelectionLength > 0)
                {
                    this.EnsureVisible(this.SelectionStart);
                    this.SetCaretPosition(this.SelectionStart);
                }
                else
                {
                    this.EnsureVisible(this.caretPosition - 1);
                    this.SetCaretPosition(this.caretPosition - 1);
                }

                this.SetSelectionBounds(this.caretPosition, 0);
            }
            this.ReDrawForeground();
        }

        ///	<summary>
        ///	 handles the left arrow key with shift
        ///	</summary>
        void ShiftArrowLeft()
        {
            if (this.caretPosition == this.SelectionStart)
            {
                this.SetSelectionBounds(this.SelectionStart - 1, this.SelectionLength + 1);
                this.EnsureVisible(this.SelectionStart);
                this.SetCaretPosition(this.SelectionStart);
                return;
            }

            this.SetSelectionBounds(this.SelectionStart, this.SelectionLength - 1);
            this.EnsureVisible(this.SelectionStart + this.SelectionLength - 1);
            this.SetCaretPosition(this.SelectionStart + this.SelectionLength);
        }

        /// <summary>
        /// handles the Home key
        /// </summary>
        void Home(KeyEventArgs e)
        {
            if (e.Shift)
            {
                if (this.caretPosition == this.SelectionStart)
                {
                    this.SetSelectionBounds(0, this.SelectionStart + SelectionLength);
                }
                else
                {
                    this.SetSelectionBounds(0, this.SelectionStart);
                }
                this.EnsureVisible(this.SelectionStart);
                this.SetCaretPosition(SelectionStart);
            }
            else
            {
                this.EnsureVisible(0);
                this.SetCaretPosition(0);
                this.SetSelectionBounds(this.caretPosition, 0);
            }

            this.ReDrawForeground();

        }
        /// <summary>
        /// handles the End key
        /// </summary>
        void End(KeyEventArgs e)
        {
            if (this.Text != null)
            {
                if (e.Shift)
                {
                    if (this.caretPosition == this.SelectionStart)
                    {
                        this.SetSelectionBounds(this.SelectionStart + SelectionLength, this.Text.Length);
                    }
                    else
                    {
                        this.SetSelectionBounds(this.SelectionStart, this.Text.Length - this.SelectionStart);
                    }
                    this.EnsureVisible(this.Text.Length - 1);
                    this.SetCaretPosition(this.Text.Length);
                }
                else
                {
                    this.EnsureVisible(this.Text.Length - 1);
                    this.SetCaretPosition(this.Text.Length);
                    this.SetSelectionBounds(this.caretPosition, 0);
                }
            }

            this.ReDrawForeground();
        }
        /// <summary>
        /// handles the PageUp key
        /// </summary>
        void PageUp(KeyEventArgs e)
        {
            this.Home(e);
        }
        /// <summary>
        /// handles the PageDown key
        /// </summary>
        void PageDown(KeyEventArgs e)
        {
            this.End(e);
        }

        /// <summary>
        /// input text on a keypress
        /// </summary>
        void InputText(char keyChar)
        {
            if (this.NumericInputOnly && !char.IsDigit(keyChar))
            {
                return;
            }

            this.ModifyText(this.SelectionStart, this.SelectionLength, keyChar.ToString());
        }
        /// <summary>
        /// handles the Delete key
        /// </summary>
        void Delete()
        {
            if (this.Text == null)
            {
                return;
            }

            if (this.SelectionLength > 0)
            {
                this.ModifyText(this.SelectionStart, this.SelectionLength, String.Empty);
            }
            else
            {
                if (this.SelectionStart < this.Text.Length)
                {
                    this.ModifyText(this.SelectionStart, 1, String.Empty);
                }
            }
            this.ReDrawForeground();
        }
        /// <summary>
        /// handles the Backspace key
        /// </summary>
        void Backspace()
        {
            if (this.SelectionLength > 0)
            {
                this.ModifyText(this.SelectionStart, this.SelectionLength, String.Empty);
            }
            else
            {
                if (caretPosition > 0)
                {
                    this.ModifyText(this.SelectionStart - 1, 1, String.Empty);
                }
            }
            this.ReDrawForeground();
        }
        /// <summary>
        /// Replaces a part of the text and places the caret behind the replacement
        /// </summary>
        /// <param name="modificationStart">The text position to start the modification</param>
        /// <param name="modificationLength">The length of modification</param>
        /// <param name="replacementText">The text to replace the selection with</param>
        void ModifyText(int modificationStart, int modificationLength, string replacementText)
        {
            if (this.Text == null)
            {
                this.text = replacementText;
            }
            else
            {
                this.text = this.text.Substring(0, modificationStart) + replacementText + this.text.Substring(modificationStart + modificationLength);
            }

            this.SetSelectionBounds(modificationStart + replacementText.Length, 0);
            this.EnsureVisible(this.SelectionStart + replacementText.Length);
            this.SetCaretPosition(this.SelectionStart + this.SelectionLength);
            // Marking the foreground dirty and calling Refresh repaints before TextChanged is
            // raised, so handlers see the updated display.
            this.DirtyForeground = true;
            this.Refresh();
            this.OnTextChanged(new EventArgs());
        }
        /// <summary>
        /// Checks whether the received keypress char is a valid input char
        /// </summary>
        /// <param name="inputChar">The char to check</param>
        /// <returns>true if valid</returns>
        bool IsValidInput(char inputChar)
        {
            if (char.IsControl(inputChar))
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// Casts the key code to a char and lowercases letters when Shift is not held.
        /// </summary>
        char ConvertKeyValue(KeyEventArgs e)
        {
            char convertedChar = (char)e.KeyValue;

            if (Char.IsLetter(convertedChar) && !e.Shift)
            {
                convertedChar = Char.ToLower(convertedChar);
            }

            return convertedChar;
        }
        /// <summary>
        /// Returns the Caret bounds for the specified index
        /// </summary>
        /// <returns>The rectangle surrounding the Caret</returns>
        Rectangle GetCaretBounds(int index)
        {
            Rectangle caretBounds = new Rectangle();
            if (this.Text == null)
            {
                return caretBounds;
            }

            int xCaretTop;
            string text;
            Rectangle caretBounds2;

            if (this.PasswordChar != '\0')
            {
                text = ConvertToPasswordString(this.Text, this.PasswordChar);
            }
            else
            {
                text = this.Text;
            }

            using (Graphics graphics = this.CreateGraphics())
            {
                SizeF beforeTextSize = graphics.MeasureString(text.Substring(0, index), this.Font);

                xCaretTop = (int)beforeTextSize.Width - displayOffset + this.displayedTextBounds.Left;


                if (index <= 0)
                {
                    caretBounds.X = xCaretTop;
                }
                else
                {
                    caretBounds.X = xCaretTop - (int)(graphics.MeasureString(text.Substring(index - 1, 1), this.Font).Width / 2);
                }


                if (index >= this.Text.Length)
                {
                    caretBounds.Width = xCaretTop - caretBounds.X;
                }
                else
                {
                    caretBounds.Width = xCaretTop + (int)(graphics.MeasureString(text.Substring(index, 1), this.Font).Width / 2) - caretBounds.X;
                }

                caretBounds.Height = this.displayedTextBounds.Height;
                caretBounds.Y = this.displayedTextBounds.Y;

                caretBounds2 = caretBounds;
            }

            return caretBounds2;
        }
        /// <summary>
        /// Returns the text index that corresponds to the mouse position based on the current caret and offset
        /// </summary>
        /// <returns>The text index that corresponds to the mouse position</returns>
        int GetIndexFromMousePosition(Point mousePosition)
        {
            if (this.Text == null)
            {
                return 0;
            }

            Rectangle caretBounds;
            int index;

            if (mousePosition.X <= this.caretBounds.X)
            {
                // search from the current caret down to 0

                index = this.caretPosition + 1;
                do
                {
                    index--;
                    if (index <= 0)
                    {
                        return 0;
                    }
                    caretBounds = GetCaretBounds(index);
                    if (caretBounds.Contains(mousePosition))
                    {
                        break;
                    }
                }
                while (caretBounds.Right > mousePosition.X);
            }
            else
            {
                // search from the current caret up to text length

                index = this.caretPosition - 1;
                do
                {
                    index++;
                    if (index >= this.Text.Length)
                    {
                        return this.Text.Length;
                    }
                    caretBounds = GetCaretBounds(index);

                }
                while (!caretBounds.Contains(mousePosition) && caretBounds.X < mousePosition.X);
            }

            return index;
        }

    };

    #region WinCESettings
    /// <summary>
    /// The instance holds no state; the static property reads and writes
    /// RoundBorderRenderer.TurnOffGDI directly.
    /// </summary>
    public class WinCESettings
    {
        public WinCESettings()
        {
        }
        public static bool TurnOffGDI
        {
            get { return RoundBorderRenderer.TurnOffGDI; }
            set { RoundBorderRenderer.TurnOffGDI = value; }
        }
    }
    #endregion WinCESettings
}

#region GraphicsStatus
// GDI+ status codes, identical to their native declaration

internal enum GraphicsStatus
{
    /// <summary>
    /// The values are explicit, so an integer status from the native library casts directly to the
    /// matching member.
    /// </summary>
    Ok = 0,
    GenericError = 1,
    InvalidParameter = 2,
    OutOfMemory = 3,
    ObjectBusy = 4,
    InsufficientBuffer = 5,
    NotImplemented = 6,
    Win32Error = 7,
    WrongState = 8,
    Aborted = 9,
    FileNotFound = 10,
    ValueOverflow = 11,
    AccessDenied = 12,
    UnknownImageFormat = 13,
    FontFamilyNotFound = 14,
    FontStyleNotFound = 15,
    NotTrueTypeFont = 16,
    UnsupportedGdiplusVersion = 17,
    GdiplusNotInitialized = 18,
    PropertyNotFound = 19,
    PropertyNotSupported = 20
}
#endregion GraphicsStatus

/// <summary>
/// Holds a single native pointer field and exposes no members.
/// </summary>
internal struct NativeHandle
{
    private IntPtr handle;
}
