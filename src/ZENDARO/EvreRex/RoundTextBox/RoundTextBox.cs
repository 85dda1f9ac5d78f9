/*
 * Implements a single-line text editor with a rounded border that holds its own text, selection
 * and caret and paints them itself. Keyboard, mouse and clipboard input change the selection
 * through SelecctText and the text through the private OnKeyPress(start, length, value), which
 * first checks the result against validatingRegex and MaxLength. ComputeTextWidth then updates
 * textWidth, the pixel offset that scrolls the text to keep the active character visible.
 * ComputeCaretInfo converts the caret index into pixel coordinates in caretInfo. Draw paints from
 * that state, and two timers drive caret blinking and drag auto-scroll.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using EvreRex.Common.Drawing;
using System.Text.RegularExpressions;
using EvreRex.Common;
using EvreRex.Common.Layout;
using System.Runtime.CompilerServices;

namespace EvreRex.RoundTextBox
{
    /// <summary>
    /// This is a text box with rounded corners.
    /// </summary>
    [DesignTimeVisible(true)]
    public class RoundTextBox : DoubleBufferingControl
    {

		/// <summary>
		/// These static defaults seed both the constructor and the ShouldSerializeX/ResetX pairs
		/// below, so the designer writes a property only when it differs from the value here.
		/// Changing a default therefore changes what forms that omitted the property read back.
		/// </summary>
		private static Color defaultBorderColor = Color.FromArgb(140, 134, 132);
		private static Color defaultBorderColorFocused = Color.FromArgb(140, 134, 132);
		private static Color defaultShadowTextColor = Color.Gray;
		private static string defaultText = string.Empty;
		private static Color defaultBackColor = Color.White;
		private static Color defaultTextColor = Color.Black;
		private static int defaultBorderRadius = 8;
		private static bool defaultClearButtonEnabled = false;
		private static Color defaultClearButtonColor = Color.FromArgb(175, 177, 179);
		private static int defaultClearButtonImageIndexNormal = 0;
		private static int defaultClearButtonImageIndexPressed = 0;
		private static TextAlignment defaultTextAlignment = TextAlignment.Left;

		private const int defaultMaxLength = 32767;
		private const int defaultHorizontalTextMargin = 6;
		private const int defaultVerticalTextMargin = 2;
		private const InputType defaultInputType = InputType.All;
		private const char defaultPasswordChar = '\0';
		/// <summary>
		/// Default size in logical 96-DPI pixels; the constructor and ResetSize multiply it by
		/// dpiScaleFactor.
		/// </summary>
		private const int defaultWidth = 160;
		private const int defaultHeight = 23;

		public static bool UseManagedGradient = false;

		/// <summary>
		/// Kept per instance rather than static, so ShouldSerializeShadowText and ResetShadowText
		/// compare against this instance's value.
		/// </summary>
		private string defaultShadowText = StringLookup.bv(-1354062439);
		private Color defaultSelectionColor = Color.FromArgb(136, 195, 255);
		private Color defaultCursorColor = Color.Black;

		/// <summary>
		/// Not used as a rectangle: Bottom holds the caret's character index (0 to Text.Length),
		/// Left and Top its pixel position, and Right the caret height in pixels. ComputeCaretInfo
		/// writes all four and DrawCaret reads them.
		/// </summary>
		private RectBounds caretInfo;
		private SizeF dpiScaleFactor;
		/// <summary>
		/// One extra pixel added to the clip width in Draw and to the left-aligned layout box in
		/// DrawText, so a caret one pixel past the last glyph stays visible.
		/// </summary>
		private int textCaretShift = 1;
		private Color borderColor;
		private Color borderColorFocused;
		private Color cursorColor;
		// Empty from the start: sizing in the constructor creates the window, whose caption is Text.
		private string text = RoundTextBox.defaultText;
		private string shadowText;
		private bool blink;
		private bool readOnly;
		private bool numericInputOnly = false;
		private char passwordChar;
		private InputType inputType;
		private int selectionStart;
		private int selectionLength;
		private Color selectionColor;
		private Color shadowTextColor;
		private bool isDragging;
		private Regex validatingRegex;
		/// <summary>
		/// Holds a key code only while OnKeyDown runs and is set back to None at its end, so
		/// ComputeTextWidth's Backspace branch fires only for edits made during that key press.
		/// </summary>
		private Keys prcssCmdKeyKeys;
		private int radius;
		/// <summary>
		/// Area inside Margins, and left of the clear button when it is visible, where text is
		/// drawn and clipped. GetDisplayedTextBounds recomputes it on resize, on margin changes and
		/// whenever clear button visibility changes.
		/// </summary>
		private Rectangle displayedTextBounds;
		/// <summary>
		/// Hit zone around the caret's character boundary, from GetCharRectangle. OnMouseMove
		/// compares the pointer with it to decide when a drag selection grows or shrinks by one
		/// character.
		/// </summary>
		private Rectangle oldCharRectangle;

		private Timer blinkTimer;
		/// <summary>
		/// While a drag leaves the text area, this 50 ms timer extends the selection one character
		/// per tick in the direction stored in mouseDirection.
		/// </summary>
		private Timer correctMouseTimer;
		private ScrollDirection mouseDirection = ScrollDirection.None;
		/// <summary>
		/// Horizontal scroll offset in pixels: text is drawn from displayedTextBounds.Left -
		/// textWidth, so positive values move it left and negative values push it right for right
		/// or center alignment. oldTextWidth keeps the whole-text width from the previous
		/// ComputeTextWidth call.
		/// </summary>
		private int textWidth;
		private int oldTextWidth;
		private int lastLengthFromStart;
		private int maxLength = RoundTextBox.defaultMaxLength;

		private bool clearButtonPressed;

		private bool clearButtonEnabled = RoundTextBox.defaultClearButtonEnabled;
		/// <summary>
		/// Remembers ClearButtonEnabled while the control is disabled; RoundTextBox_EnabledChanged
		/// turns the button off on disable and restores this value on enable.
		/// </summary>
		private bool tmpClearButtonEnabled = RoundTextBox.defaultClearButtonEnabled;
		/// <summary>
		/// True only while the button is enabled and Text is non-empty (set by InitClearButton). It
		/// reserves room in GetDisplayedTextBounds and gates hit-testing and drawing.
		/// </summary>
		private bool clearButtonVisible;
		private Color clearButtonColor = RoundTextBox.defaultClearButtonColor;
		private int clearButtonImageIndexNormal = RoundTextBox.defaultClearButtonImageIndexNormal;
		private int clearButtonImageIndexPressed = RoundTextBox.defaultClearButtonImageIndexPressed;
		private Color backColorFocused = RoundTextBox.defaultBackColor;

		private PngImageList pngImageList;
		private TextAlignment textAlign = RoundTextBox.defaultTextAlignment;
		/// <summary>
		/// The constructor subscribes to this object's PropertyChanged, so changing a single side
		/// also recomputes the text area and caret.
		/// </summary>
		private Margins margins = new Margins(
			RoundTextBox.defaultHorizontalTextMargin,
			RoundTextBox.defaultVerticalTextMargin,
			RoundTextBox.defaultHorizontalTextMargin,
			RoundTextBox.defaultVerticalTextMargin
		);

		public RoundTextBox()
		{
			this.PasswordChar = RoundTextBox.defaultPasswordChar;
			// Taken before the Margins scale and default size are set, because both depend on it.
			// ScaleControl later overwrites it with the factor the layout applies.
			this.dpiScaleFactor = this.GetScaleFactor();
			this.radius = RoundTextBox.defaultBorderRadius;
			this.borderColor = RoundTextBox.defaultBorderColor;
			this.borderColorFocused = RoundTextBox.defaultBorderColorFocused;
			this.shadowText = this.defaultShadowText;
			this.shadowTextColor = RoundTextBox.defaultShadowTextColor;
			this.margins.PropertyChanged += this.Margins_PropertyChanged;
			// Margins.ScaleFactor is reached through the type, so it is shared by all Margins
			// instances and the most recently constructed box sets it.
			EvreRex.Common.Layout.Margins.ScaleFactor = this.dpiScaleFactor;
			this.ReadOnly = false;
			this.BackColor = RoundTextBox.defaultBackColor;
			this.cursorColor = this.defaultCursorColor;
			this.selectionColor = this.defaultSelectionColor;
			// At 96 DPI the factor is 1 and the size is 160 by 23. At 144 DPI it is 1.5, giving
			// 240 by 34, because 34.5 is truncated.
			base.Size = new Size(
				(int)(RoundTextBox.defaultWidth * this.dpiScaleFactor.Width),
				(int)(RoundTextBox.defaultHeight * this.dpiScaleFactor.Height)
			);
			this.Text = string.Empty;
			this.displayedTextBounds = this.GetDisplayedTextBounds();
			this.inputType = InputType.All;
			this.blink = false;

			// Runs only while focused: OnGotFocus enables it and OnLostFocus stops it and hides
			// the caret.
			this.blinkTimer = new Timer();
			this.blinkTimer.Tick += this.BlinkTimer_Tick;
			this.blinkTimer.Interval = 500;
			this.blinkTimer.Enabled = false;

			this.correctMouseTimer = new Timer();
			this.correctMouseTimer.Tick += this.CorrectMouseTimer_Tick;
			this.correctMouseTimer.Interval = 50;
			this.correctMouseTimer.Enabled = false;

			this.EnabledChanged += this.RoundTextBox_EnabledChanged;
			// InputType.All reaches the default branch of the InputType setter, which installs
			// this same pattern, so a fresh control and one reset to All behave alike.
			this.validatingRegex = new Regex(string.Empty);
		}

		#region public members

		/// <summary>
		/// The accessors are Synchronized, so add and remove lock on the control instance.
		/// OnEnterPressed raises the event; OnKeyDown calls it for Return pressed without Control
		/// or Shift.
		/// </summary>
		private EventHandler EnterPressedEvent;
		/// <summary>
		/// Occurs if the user presses the Enter key.
		/// </summary>
		[Browsable(true)]
		[Category("Behavior")]
		[Description("Occurs if the user presses the Enter key.")]
		public event EventHandler EnterPressed {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { EnterPressedEvent = (EventHandler)Delegate.Combine(EnterPressedEvent, value); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { EnterPressedEvent = (EventHandler)Delegate.Remove(EnterPressedEvent, value); }
		}

		/// <summary>
		/// Raised by OnMouseUp through OnClearClick with a CancelEventArgs; if any handler sets
		/// Cancel, the text is left unchanged.
		/// </summary>
		private CancelEventHandler ClearClickEvent;
		/// <summary>
		/// This event occurs whenever the user clicks the clear button. The clearing can be canceled.
		/// </summary>
		[Browsable(true)]
		[Category("Behavior")]
		[Description("This event occurs whenever the user clicks the clear button. The clearing can be canceled.")]
		public event CancelEventHandler ClearClick {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { ClearClickEvent = (CancelEventHandler)Delegate.Combine(ClearClickEvent, value); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { ClearClickEvent = (CancelEventHandler)Delegate.Remove(ClearClickEvent, value); }
		}

		/// <summary>
		///  Occurs when the <see cref="RoundTextBox.Text" /> property value has changed.
		/// </summary>
		[Browsable(true)]
		[EditorBrowsable(EditorBrowsableState.Always)]
		public new event EventHandler TextChanged {
			add { base.TextChanged += value; }
			remove { base.TextChanged -= value; }
		}

		/// <summary>
		/// Maximum length of text which can be put into RoundTextBox.
		/// </summary>
		[Category("Behavior")]
		[Description("Maximum length of text which can be put into RoundTextBox.")]
		public virtual int MaxLength {
			get {
                return this.maxLength;
			}
			// Lowering the limit below the current length truncates through the Text setter, which
			// raises TextChanged; for example "abcdef" with MaxLength 4 becomes "abcd". Otherwise
			// the limit applies only to edits checked in OnKeyPress, since the Text setter itself
			// doesn't compare against it.
			set {
				if (value != this.maxLength) {
                    this.maxLength = value;
					if (this.Text.Length > this.maxLength) {
						this.Text = this.Text.Substring(0, this.maxLength);
					}
				}
			}
		}

		/// <summary>
		/// WinForms finds ShouldSerializeX and ResetX by name. The designer persists a property
		/// only when ShouldSerializeX returns true and uses ResetX for the property grid's Reset
		/// command. Each pair in this class compares against, or restores, the matching default
		/// above.
		/// </summary>
		protected virtual bool ShouldSerializeMaxLength()
		{
			return this.MaxLength != RoundTextBox.defaultMaxLength;
		}

		protected virtual void ResetMaxLength()
		{
			this.MaxLength = RoundTextBox.defaultMaxLength;
		}

        private int GetActualRadius()
        {
            return (int)(this.dpiScaleFactor.Width * this.Radius);
        }

		/// <summary>
		/// Specifies the PngImageList associated with this control.
		/// </summary>
		[Category("Clear Button")]
		[Description("Specifies the PngImageList associated with this control.")]
		public virtual PngImageList PngImageList {
			get {
				return this.pngImageList;
			}
			// Always redraws because the clear button reads this list on every paint; the index
			// setters below redraw only while the button is enabled.
			set {
				if (this.pngImageList != value) {
					this.pngImageList = value;
					this.RedrawForeground();
				}
			}
		}

		protected virtual bool ShouldSerializePngImageList()
		{
			// An assigned but empty list is treated as unset and not persisted.
			return (this.pngImageList != null && this.pngImageList.Images.Count > 0);
		}

		protected virtual void ResetPngImageList()
		{
			this.PngImageList = null;
		}


		/// <summary>
		/// Gets or sets the clear button's image index for normal (not pressed) state.
		/// </summary>
		[Category("Clear Button")]
		[Description("Gets or sets the clear button's image index for normal (not pressed) state.")]
		public virtual int ImageIndexNormal {
			get {
				return this.clearButtonImageIndexNormal;
			}
			set {
				if (this.clearButtonImageIndexNormal != value) {
					this.clearButtonImageIndexNormal = value;
					if (this.clearButtonEnabled)
						this.RedrawForeground();
				}
			}
		}

		protected virtual bool ShouldSerializeImageIndexNormal()
		{
			return this.ImageIndexNormal != RoundTextBox.defaultClearButtonImageIndexNormal;
		}

		protected virtual void ResetImageIndexNormal()
		{
			this.ImageIndexNormal = RoundTextBox.defaultClearButtonImageIndexNormal;
		}

		/// <summary>
		/// Gets or sets the clear button's image index for pressed state.
		/// </summary>
		[Category("Clear Button")]
		[Description("Gets or sets the clear button's image index for pressed state.")]
		public virtual int ImageIndexPressed {
			get {
				return this.clearButtonImageIndexPressed;
			}
			set {
				if (this.clearButtonImageIndexPressed != value) {
					this.clearButtonImageIndexPressed = value;
					if (this.clearButtonEnabled) {
						this.RedrawForeground();
					}
				}
			}
		}

		protected virtual bool ShouldSerializeImageIndexPressed()
		{
			return this.ImageIndexPressed != RoundTextBox.defaultClearButtonImageIndexPressed;
		}

		protected virtual void ResetImageIndexPressed()
		{
			this.ImageIndexPressed = RoundTextBox.defaultClearButtonImageIndexPressed;
		}

		/// <summary>
		/// Gets or sets the background color of the clear button.
		/// </summary>
		[Category("Clear Button")]
		[Description("Gets or sets the background color of the clear button.")]
		public Color ClearButtonColor {
			get {
				return this.clearButtonColor;
			}
			set {
				if (this.clearButtonColor != value) {
					this.clearButtonColor = value;
					this.RedrawForeground();
				}
			}
		}

		protected virtual bool ShouldSerializeClearButtonColor()
		{
			return this.ClearButtonColor != RoundTextBox.defaultClearButtonColor;
		}

		protected virtual void ResetClearButtonColor()
		{
			this.ClearButtonColor = RoundTextBox.defaultClearButtonColor;
		}

		/// <summary>
		/// Enables or disables using of the clear button.
		/// </summary>
		[Category("Clear Button")]
		[Description("Enables or disables using of the clear button.")]
		public virtual bool ClearButtonEnabled {
			get {
				return this.clearButtonEnabled;
			}
			set {
				// InitClearButton runs first because it updates clearButtonVisible and shrinks or
				// widens displayedTextBounds; the scroll offset and caret are then measured
				// against the new text area.
				if (this.clearButtonEnabled != value) {
					this.clearButtonEnabled = value;
					this.InitClearButton();
					this.ComputeTextWidth(this.SelectionStart + this.SelectionLength - 1);
					this.ComputeCaretInfo(this.caretInfo.Bottom);
					this.RedrawForeground();
				}
			}
		}

		protected virtual bool ShouldSerializeClearButtonEnabled()
		{
			return this.ClearButtonEnabled != RoundTextBox.defaultClearButtonEnabled;
		}

		protected virtual void ResetClearButtonEnabled()
		{
			this.ClearButtonEnabled = RoundTextBox.defaultClearButtonEnabled;
		}

		/// <summary>
		/// Specifies the Text's alignment.
		/// </summary>
		[Browsable(true)]
		[Category("Appearance")]
		[Description("Specifies the Text's alignment.")]
		public virtual TextAlignment TextAlign {
			get {
				return this.textAlign;
			}
			set {
				// Select(0, 0) moves the caret to the start and recomputes textWidth, which has a
				// different meaning for each alignment (negative offsets place short right or
				// center text).
				if (this.textAlign != value) {
					this.textAlign = value;
					this.Select(0, 0);
				}
			}
		}

		protected virtual bool ShouldSerializeTextAlign()
		{
			return this.TextAlign != RoundTextBox.defaultTextAlignment;
		}

		protected virtual void ResetTextAlign()
		{
			this.TextAlign = RoundTextBox.defaultTextAlignment;
		}

		/// <summary>
		/// Gets or sets the text's margins.
		/// </summary>
		[Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Description("Gets or sets the text's margins.")]
		public Margins Margins
		{
			get {
				return this.margins;
			}
			set {
				// The handler is moved from the old object to the new one, so edits to a replaced
				// Margins instance no longer touch this control.
				if (this.margins != value)
				{
					this.margins.PropertyChanged -= this.Margins_PropertyChanged;
					this.margins = value;
					this.margins.PropertyChanged += this.Margins_PropertyChanged;
					this.displayedTextBounds = this.GetDisplayedTextBounds();
					this.ComputeCaretInfo(this.caretInfo.Bottom);
					this.RedrawForeground();
				}
			}
		}

		private void Margins_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			this.displayedTextBounds = this.GetDisplayedTextBounds();
			this.ComputeCaretInfo(this.caretInfo.Bottom);
			this.RedrawForeground();
		}

		protected virtual bool ShouldSerializeMargins()
		{
			// Each side is compared separately, so a change to any single side is enough to
			// persist the whole object.
			return this.Margins.Left != RoundTextBox.defaultHorizontalTextMargin
				|| this.Margins.Right != RoundTextBox.defaultHorizontalTextMargin
				|| this.Margins.Top != RoundTextBox.defaultVerticalTextMargin
				|| this.Margins.Bottom != RoundTextBox.defaultVerticalTextMargin;
		}

		protected virtual void ResetMargins()
		{
			this.Margins = new Margins(
				RoundTextBox.defaultHorizontalTextMargin,
				RoundTextBox.defaultVerticalTextMargin,
				RoundTextBox.defaultHorizontalTextMargin,
				RoundTextBox.defaultVerticalTextMargin
			);
		}

		/// <summary>
		/// Sets whether the text in the edit control can be changed or not.
		/// </summary>
		[Browsable(true)]
		[Category("Behavior")]
		[Description("Sets whether the text in the edit control can be changed or not.")]
		public bool ReadOnly {
			get {
				return readOnly;
			}
			// Checked only in OnKeyDown and OnKeyPress, so typing, Backspace, Delete and keyboard
			// clipboard commands stop, while the Text setter and the public Paste, Cut and Clear
			// methods don't consult it. Arrow keys still move the caret because ProcessCmdKey
			// handles them before OnKeyDown.
			set {
				if (readOnly != value) {
					readOnly = value;
				}
			}
		}

		protected virtual bool ShouldSerializeReadOnly()
		{
			return this.ReadOnly;
		}

		protected virtual void ResetReadOnly()
		{
			this.ReadOnly = false;
		}

		public bool NumericInputOnly {
			get {
				return numericInputOnly;
			}
			// Applies only to typed characters in OnKeyPress and works alongside InputType: a
			// digit that passes this filter must still match validatingRegex.
			set {
				if (numericInputOnly != value) {
					numericInputOnly = value;
				}
			}
		}

		/// <summary>
		/// serialize the NumericInputOnly only if NumericInputOnly equal true
		/// </summary>
		protected virtual bool ShouldSerializeNumericInputOnly()
		{
			return this.numericInputOnly;
		}

		/// <summary>
		/// Specifies what type of input RoundTextBox should accept.
		/// </summary>
		[Browsable(true)]
		[Category("Behavior")]
		[Description("Specifies what type of input RoundTextBox should accept.")]
		public InputType InputType {
			get {
				return this.inputType;
			}
			// Setting a type doesn't revalidate the existing Text; only later edits through
			// OnKeyPress are checked. Custom keeps whatever regex InputRegexString installed. With
			// NegativeWholeNumbers the result must start with '-', so "-" is accepted but "5" is
			// not, and an edit that would leave the text empty is refused too.
			set {
				if (this.inputType != value) {
					this.inputType = value;
					switch (this.inputType) {
						case InputType.Custom:
							break;
						case InputType.PositiveWholeNumbers:
							this.validatingRegex = new Regex(@"^[0-9]*$");
							break;
						case InputType.NegativeWholeNumbers:
							this.validatingRegex = new Regex(@"^\-[0-9]*$");
							break;
						case InputType.WholeNumbers:
							this.validatingRegex = new Regex(@"^\-?[0-9]*$");
							break;
						case InputType.DecimalOnly:
							// The separator is read from the current culture when the type is set
							// and escaped. With '.' as separator, "-12.5" and "." match but
							// "1.2.3" does not.
							this.validatingRegex = new Regex(@"^\-?[0-9]*" + Regex.Escape(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator) + "?[0-9]*$");
							break;
						default:
							this.validatingRegex = new Regex(string.Empty);
							break;
					}
				}
			}
		}

		protected virtual bool ShouldSerializeInputType()
		{
			return this.InputType != RoundTextBox.defaultInputType;
		}

		protected virtual void ResetInputType()
		{
			this.InputType = RoundTextBox.defaultInputType;
		}

		/// <summary>
		/// Specifies a regex string, what input RoundTextBox should accept.
		/// </summary>
		[Browsable(true)]
		[Category("Behavior")]
		[Description("Specifies a regex string, what input RoundTextBox should accept.")]
		public string InputRegexString {
			get {
				return this.validatingRegex.ToString();
			}
			set {
				// The Regex constructor throws ArgumentException for an invalid pattern before any
				// field changes. The regex is stored before InputType is set to Custom, and the
				// Custom branch leaves it in place; the reverse order would let a previous type's
				// pattern win.
				if (this.validatingRegex.ToString() != value) {
					this.validatingRegex = new Regex(value);
					this.InputType = InputType.Custom;
				}
			}
		}

		protected virtual bool ShouldSerializeInputRegexString()
		{
			return this.InputType == InputType.Custom;
		}

		protected virtual void ResetInputRegexString()
		{
			// Resetting to All goes through the InputType setter's default branch, which replaces
			// the custom pattern.
			this.InputType = RoundTextBox.defaultInputType;
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int SelectionStart {
			get {
				return this.selectionStart;
			}
			// Goes through Select, so the value is clamped and the scroll offset, caret and
			// repaint are updated as well.
			set {
				this.Select(value, this.SelectionLength);
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int SelectionLength {
			get {
				return this.selectionLength;
			}
			set {
				this.Select(this.SelectionStart, value);
			}
		}

		/// <summary>
		/// Specifies the radius of the arcs which make up the round rectangle inside RoundTextBox.
		/// </summary>
		[Browsable(true)]
		[Category("Appearance")]
		[Description("Specifies the radius of the arcs which make up the round rectangle inside RoundTextBox.")]
		public int Radius {
			get {
				return this.radius;
			}
			set {
				// Negative values become 0 after the change check; for example, -5 is stored as 0.
				if (this.radius != value) {
					this.radius = value;
					if (this.radius < 0) {
						this.radius = 0;
					}
					this.RedrawBackground();
				}
			}
		}

		protected virtual bool ShouldSerializeRadius()
		{
			return this.Radius != RoundTextBox.defaultBorderRadius;
		}

		protected virtual void ResetRadius()
		{
			this.Radius = RoundTextBox.defaultBorderRadius;
		}

		/// <summary>
		/// Specifies the color of border.
		/// </summary>
		[Browsable(true)]
		[Category("Appearance")]
		[Description("Specifies the color of border.")]
		public Color BorderColor {
			get {
				return this.borderColor;
			}
			set {
				if (this.borderColor != value) {
					this.borderColor = value;
					this.RedrawBackground();
				}
			}
		}

		protected virtual bool ShouldSerializeBorderColor()
		{
			return this.BorderColor != RoundTextBox.defaultBorderColor;
		}

		protected virtual void ResetBorderColor()
		{
			this.BorderColor = RoundTextBox.defaultBorderColor;
		}

		/// <summary>
		/// Specifies the color of border when the control has focus.
		/// </summary>
		[Browsable(true)]
		[Category("Appearance")]
		[Description("Specifies the color of border when the control has focus.")]
		public Color BorderColorFocused {
			get {
				return this.borderColorFocused;
			}
			set {
				if (this.borderColorFocused != value) {
					this.borderColorFocused = value;
					this.RedrawBackground();
				}
			}
		}

		protected virtual bool ShouldSerializeBorderColorFocused()
		{
			return this.BorderColorFocused != RoundTextBox.defaultBorderColorFocused;
		}

		protected virtual void ResetBorderColorFocused()
		{
			this.BorderColorFocused = RoundTextBox.defaultBorderColorFocused;
		}

		public override Color ForeColor {
			get {
				return base.ForeColor;
			}
			set {
				if (base.ForeColor != value) {
					base.ForeColor = value;
					this.RedrawForeground();
				}
			}
		}

		protected virtual bool ShouldSerializeForeColor()
		{
			return this.ForeColor != RoundTextBox.defaultTextColor;
		}

		protected virtual void ResetForeColor()
		{
			this.ForeColor = RoundTextBox.defaultTextColor;
		}

		/// <summary>
		/// Specifies the background color for RoundTextBox.
		/// </summary>
		[Browsable(true)]
		[Category("Appearance")]
		[Description("Specifies the background color for RoundTextBox.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public override Color BackColor {
			get {
				return base.BackColor;
			}
			set {
				if (base.BackColor != value) {
					base.BackColor = value;
					this.RedrawBackground();
				}
			}
		}

		protected virtual bool ShouldSerializeBackColor()
		{
			return this.BackColor != RoundTextBox.defaultBackColor;
		}

		protected virtual void ResetBackColor()
		{
			this.BackColor = RoundTextBox.defaultBackColor;
		}


		/// <summary>
		/// The opacity in percent under its older name: OpacityPercent.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new byte Opacity {
			get {
				return this.OpacityPercent;
			}
			set {
				this.OpacityPercent = value;
			}
		}

		/// <summary>
		/// Specifies the background color for RoundTextBox when focused.
		/// </summary>
		[Browsable(true)]
		[Category("Appearance")]
		[Description("Specifies the background color for RoundTextBox when focused.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color BackColorFocused {
			get {
				return this.backColorFocused;
			}
			set {
				if (this.backColorFocused != value) {
					this.backColorFocused = value;
					this.RedrawBackground();
				}
			}
		}

		protected virtual bool ShouldSerializeBackColorFocused()
		{
			return this.BackColorFocused != RoundTextBox.defaultBackColor;
		}

		protected virtual void ResetBackColorFocused()
		{
			this.BackColorFocused = RoundTextBox.defaultBackColor;
		}

		/// <summary>
		/// Sets the editable text displayed in RoundTextBox.
		/// </summary>
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Category("Data")]
		[Description("Sets the editable text displayed in RoundTextBox.")]
		public override string Text {
			get {
				return this.text;
			}
			// Clamps the selection to the new length: with "hello" and selection (3, 2), setting
			// "hi" gives Select(2, 0) and setting "hell" gives Select(3, 1). Null or empty yields
			// an empty selection at 0. The value isn't checked against validatingRegex or
			// MaxLength, and TextChanged is raised only after selection and clear button state are
			// consistent.
			set {
				if (value != this.text) {
					this.text = value;
					if (this.clearButtonEnabled) {
						this.InitClearButton();
					}
					if (this.Text == null || this.Text == string.Empty) {
						this.Select(0, 0);
					} else if (this.SelectionStart >= this.Text.Length) {
						this.Select(this.Text.Length, 0);
					} else if (this.SelectionStart + this.SelectionLength > this.Text.Length) {
						this.Select(this.SelectionStart, this.Text.Length - this.SelectionStart);
					} else {
						this.ComputeTextWidth(this.SelectionStart + this.SelectionLength - 1);
					}
					this.OnTextChanged(EventArgs.Empty);
					this.RedrawForeground();
				}
			}
		}

		protected virtual bool ShouldSerializeText()
		{
			return this.Text != RoundTextBox.defaultText;
		}

		protected virtual void ResetText()
		{
			this.Text = RoundTextBox.defaultText;
		}

		/// <summary>
		/// Gets or sets a string which appears inside the RoundTextBox when it is empty and when it has no focus.
		/// </summary>
		[Browsable(true)]
		[Category("Data")]
		[Description("Gets or sets a string which appears inside the RoundTextBox when it is empty and when it has no focus.")]
		public string ShadowText {
			get {
				return this.shadowText;
			}
			set {
				if (value != this.shadowText) {
					// Null is stored as empty, so Draw and MeasureString never receive a null
					// shadow string. A repaint happens only while Text is empty, because only then
					// is the shadow text shown.
					if (value == null) {
						this.shadowText = String.Empty;
					} else {
						this.shadowText = value;
					}
					if (string.IsNullOrEmpty(this.Text)) {
						this.RedrawForeground();
					}
				}
			}
		}

		protected virtual bool ShouldSerializeShadowText()
		{
			return this.shadowText != this.defaultShadowText;
		}

		protected virtual void ResetShadowText()
		{
			this.ShadowText = this.defaultShadowText;
		}

		/// <summary>
		/// Specifies the color of shadow text.
		/// </summary>
		[Browsable(true)]
		[Category("Appearance")]
		[Description("Specifies the color of shadow text.")]
		public Color ShadowTextColor {
			get {
				return this.shadowTextColor;
			}
			set {
				if (!this.shadowTextColor.Equals(value)) {
					this.shadowTextColor = value;
					if (this.Text == null || this.Text == string.Empty) {
						this.RedrawForeground();
					}
				}
			}
		}

		protected virtual bool ShouldSerializeShadowTextColor()
		{
			return this.ShadowTextColor != RoundTextBox.defaultShadowTextColor;
		}

		protected virtual void ResetShadowTextColor()
		{
			this.ShadowTextColor = RoundTextBox.defaultShadowTextColor;
		}

		/// <summary>
		/// Specifies the cursor's (caret's) color.
		/// </summary>
		[Browsable(true)]
		[Category("Appearance")]
		[Description("Specifies the cursor's (caret's) color.")]
		public Color CursorColor {
			get {
				return this.cursorColor;
			}
			set {
				if (!this.cursorColor.Equals(value)) {
					this.cursorColor = value;
					this.RedrawForeground();
				}
			}
		}

		protected virtual bool ShouldSerializeCursorColor()
		{
			return this.CursorColor != this.defaultCursorColor;
		}

		protected virtual void ResetCursorColor()
		{
			this.CursorColor = this.defaultCursorColor;
		}

		/// <summary>
		/// Specifies the selected area's color.
		/// </summary>
		[Browsable(true)]
		[Category("Appearance")]
		[Description("Specifies the selected area's color.")]
		public Color SelectionColor {
			get {
				return this.selectionColor;
			}
			set {
				if (!this.selectionColor.Equals(value)) {
					this.selectionColor = value;
					this.RedrawForeground();
				}
			}
		}

		protected virtual bool ShouldSerializeSelectionColor()
		{
			return this.SelectionColor != this.defaultSelectionColor;
		}

		protected virtual void ResetSelectionColor()
		{
			this.SelectionColor = this.defaultSelectionColor;
		}

		/// <summary>
		/// Gets or sets a password character that will be used to display the actual characters contained in RoundTextBox.
		/// </summary>
		[Browsable(true)]
		[Category("Behavior")]
		[Description(
			"Gets or sets a password character that will be used to display the actual characters contained in RoundTextBox."
			)]
		public char PasswordChar {
			get {
				return this.passwordChar;
			}
			set {
				// Masked glyphs have different widths from the real characters, so the scroll
				// offset is recomputed around the caret index before repainting.
				if (this.passwordChar != value) {
					this.passwordChar = value;
					this.ComputeTextWidth(this.caretInfo.Bottom);
					this.RedrawForeground();
				}
			}
		}

		protected virtual bool ShouldSerializePasswordChar()
		{
			return this.PasswordChar != RoundTextBox.defaultPasswordChar;
		}

		protected virtual void ResetPasswordChar()
		{
			this.PasswordChar = RoundTextBox.defaultPasswordChar;
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string SelectedText {
			// Substring relies on SelecctText keeping SelectionStart + SelectionLength within
			// Text.Length.
			get {
				if (this.Text == null) {
					return string.Empty;
				} else {
					return this.Text.Substring(this.SelectionStart, this.SelectionLength);
				}
			}
		}

		/// <summary>
		/// Applies the same DPI scaling as the constructor, so Reset in the designer restores the
		/// scaled default rather than 160 by 23.
		/// </summary>
		protected virtual void ResetSize()
		{
			this.Size = new Size(
				(int)(RoundTextBox.defaultWidth * this.dpiScaleFactor.Width),
				(int)(RoundTextBox.defaultHeight * this.dpiScaleFactor.Height)
			);
		}

		#endregion

		#region public method

		/// <summary>
		/// SelecctText clamps the range first. The offset is then computed for the last selected
		/// character and the caret is placed after it; for example, Select(2, 3) on "abcdefg"
		/// scrolls to keep index 4 visible and puts the caret at index 5.
		/// </summary>
		public void Select(int aStart, int aLength)
		{
			this.SelecctText(aStart, aLength);
			this.ComputeTextWidth(this.SelectionStart + this.SelectionLength - 1);
			this.ComputeCaretInfo(this.SelectionStart + this.SelectionLength);
			this.RedrawForeground();
		}

		public void SelectAll()
		{
			if (this.Text == null) {
				this.SelecctText(0, 0);
			} else {
				// The offset is computed at the first character and then at the last, so for left
				// alignment the final value starts from the leftmost scroll position and leaves
				// the end of the text in view.
				this.ComputeTextWidth(0);
				this.ComputeTextWidth(this.Text.Length - 1);
				this.SelecctText(0, this.Text.Length);
				this.ComputeCaretInfo(this.Text.Length);
			}
			this.RedrawForeground();
		}

		#endregion


		protected virtual Rectangle GetDisplayedTextBounds()
		{
			// With size 160 by 23 and default margins 6 and 2, the result is (6, 2, 148, 19). With
			// the clear button visible it is 15 px wide (0.67 × 23 rounded), the right reserve
			// becomes 6 + 15 + 6 = 27, and the width drops to 127.
			int margins = this.Margins.Right;
			if (this.clearButtonVisible) {
				Rectangle buttonBounds = this.GetClearButtonBounds();
				margins += buttonBounds.Width + this.Margins.Right;
			}
			return new Rectangle(this.Margins.Left, this.Margins.Top, base.Width - this.Margins.Left - margins, base.Height - this.Margins.Top - this.Margins.Bottom);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			// Capture keeps MouseMove and MouseUp coming while the pointer is dragged outside the
			// control, and Focus starts the blink timer. A press inside the text area places the
			// caret; a press elsewhere can only arm the clear button.
			base.OnMouseDown(e);
			this.isDragging = true;
			this.Capture = true;
			this.Focus();
			Point point = new Point(e.X, e.Y);
			if (this.displayedTextBounds.Contains(point)) {
				int currentMouseSelectPosX = this.GetNearestCharIndexByPosX(point);
				// By convention, when a character is selected the caret will be shown after it.
				if (currentMouseSelectPosX <= this.caretInfo.Bottom) {
					this.ComputeTextWidth(currentMouseSelectPosX);
				} else {
					this.ComputeTextWidth(currentMouseSelectPosX - 1);
				}
				this.oldCharRectangle = this.GetCharRectangle(currentMouseSelectPosX);
				// Shows the caret at once instead of waiting up to 500 ms for the next blink tick.
				this.blink = true;
				this.Select(currentMouseSelectPosX, 0);
			} else if (this.clearButtonVisible) {
				Rectangle clearButtonRectangle = this.GetClearButtonBounds();
				if (clearButtonRectangle.Contains(e.X, e.Y)) {
					this.clearButtonPressed = true;
					this.RedrawForeground();
				}
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (!this.isDragging || this.text == null) {
				return;
			}

			// Outside the text area the pointer position isn't mapped to characters;
			// correctMouseTimer extends the selection one character per tick instead.
			if (e.X >= this.displayedTextBounds.Right) {
				this.mouseDirection = ScrollDirection.Right;
				this.correctMouseTimer.Enabled = true;
				return;
			} else if (e.X < this.displayedTextBounds.Left) {
				this.mouseDirection = ScrollDirection.Left;
				this.correctMouseTimer.Enabled = true;
				return;
			} else {
				this.mouseDirection = ScrollDirection.None;
				this.correctMouseTimer.Enabled = false;
				// Make sure the mouse is actually over a character
				Point point = new Point(e.X, e.Y);
				if (point.X < oldCharRectangle.X || point.X > oldCharRectangle.Right) {
					// Going to the right => selecting
					if (point.X > oldCharRectangle.Right) {
						// Each iteration moves one boundary by a single character. If the caret
						// sits at the selection end the selection grows; if it sits at the start
						// (after a leftward drag) the start moves right and the selection shrinks.
						// The loop stops once the pointer falls inside the new oldCharRectangle or
						// the caret reaches the text end.
						while (point.X > oldCharRectangle.Right
							&& point.X > displayedTextBounds.X
							&& point.X < displayedTextBounds.Right
							&& this.caretInfo.Bottom < this.Text.Length
							&& this.caretInfo.Bottom >= 0
						)
						{
							if (this.caretInfo.Bottom == this.SelectionStart + this.SelectionLength) {
								this.ComputeCaretInfo(this.SelectionStart + this.SelectionLength + 1);
								this.SelecctText(this.SelectionStart, this.SelectionLength + 1);
							} else {
								this.ComputeCaretInfo(this.SelectionStart + 1);
								this.SelecctText(this.SelectionStart + 1, this.SelectionLength - 1);
							}
							oldCharRectangle = GetCharRectangle(this.caretInfo.Bottom);
						}
					}
					// Going to the left => deselecting
					if (point.X < oldCharRectangle.Left) {
						while (point.X < oldCharRectangle.Left
							&& point.X > displayedTextBounds.X
							&& point.X < displayedTextBounds.Right
							&& this.caretInfo.Bottom <= this.Text.Length
							&& this.caretInfo.Bottom > 0
						)
						{
							// Mirror of the rightward loop: with the caret at the selection start
							// the selection grows to the left; otherwise its end moves back and it
							// shrinks.
							if (this.caretInfo.Bottom == this.SelectionStart) {
								this.ComputeCaretInfo(this.SelectionStart - 1);
								this.SelecctText(this.SelectionStart - 1, this.SelectionLength + 1);
							} else {
								this.ComputeCaretInfo(this.SelectionStart + this.SelectionLength - 1);
								this.SelecctText(this.SelectionStart, this.SelectionLength - 1);
							}
							oldCharRectangle = GetCharRectangle(this.caretInfo.Bottom);
						}
					}
				}
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			// The button clears only when it was pressed on the button and released over it while
			// still visible; releasing elsewhere cancels the click. Assigning through Text raises
			// TextChanged and hides the button through InitClearButton.
			if (this.clearButtonPressed) {
				Rectangle buttonRectangle = this.GetClearButtonBounds();
				if (buttonRectangle.Contains(e.X, e.Y) && this.clearButtonVisible) {
					CancelEventArgs cancelArgs = new CancelEventArgs();
					this.OnClearClick(cancelArgs);
					if (!cancelArgs.Cancel && this.Text != string.Empty) {
						this.Text = string.Empty;
					}
				}
			}
			// Reset on every release, so a drag or button press never outlives the mouse button.
			this.clearButtonPressed = false;
			this.Capture = false;
			this.correctMouseTimer.Enabled = false;
			this.isDragging = false;
		}

		protected override void DrawBackGround(Graphics gxBack)
		{
			// One scaled pixel is taken off the width and height so the one-pixel border drawn
			// around recSrc stays inside the client area.
			Rectangle recSrc = new Rectangle(0, 0, base.Width - (int)(1 * dpiScaleFactor.Height), base.Height - (int)(1 * dpiScaleFactor.Height));
			InkColor color = new InkColor();
			if (this.Focused) {
                color.Color1 = this.BackColorFocused;
			} else {
				color.Color1 = this.BackColor;
			}
            color.Color2 = Color.Empty;
            color.Color3 = Color.Empty;
            color.Color4 = color.Color1;
			// Background and border both follow Focused; OnGotFocus and OnLostFocus trigger this
			// redraw only when the focused colors differ.
			Color borderColor = this.Focused ? this.BorderColorFocused : this.BorderColor;
			DrawingHelper.FillRoundedRect(gxBack, recSrc, this.Radius, color, borderColor, 1 * dpiScaleFactor.Height, GradientFillDirection.Horizontal);
		}

		protected override void Draw(Graphics gxOff)
		{
			// The button is drawn before the clip is set, because it lies outside
			// displayedTextBounds.
			if (this.clearButtonVisible) {
				Rectangle clearButtonRectangle = this.GetClearButtonBounds();
				this.DrawClearButton(gxOff, clearButtonRectangle);
				this.clearButtonVisible = true;
			}

			// Clip the drawing inside the rectangle of the text
			Rectangle clipRectangle = new Rectangle(
				this.displayedTextBounds.X,
				this.displayedTextBounds.Y,
				this.displayedTextBounds.Width,
				this.displayedTextBounds.Height
			);
			clipRectangle.Width += textCaretShift; // Correction for overflowing caret
			Region clipRegion = new Region(clipRectangle);
			try
			{
				gxOff.Clip = clipRegion;
				// The shadow text shows only when the box is empty and unfocused, so a focused
				// empty box shows just the caret.
				if ((this.Text == null || this.Text == string.Empty) && !this.Focused) {
					int correction = 0;
					if (this.textAlign == TextAlignment.Right) {
						// A negative correction moves the text right inside DrawText. With an area
						// width of 148 and shadow text 60 px wide, right alignment gives -88, so
						// the text ends at the right edge; center halves this to -44.
						correction = -1 * this.displayedTextBounds.Width + (int)Math.Ceiling(gxOff.MeasureString(this.ShadowText, this.Font).Width);
					} else if (this.textAlign == TextAlignment.Center) {
						correction = -1 * this.displayedTextBounds.Width + (int)Math.Ceiling(gxOff.MeasureString(this.ShadowText, this.Font).Width);
						correction /= 2;
					}
					this.DrawText(
						gxOff,
						this.ShadowText,
						correction,
						this.displayedTextBounds,
						this.ShadowTextColor,
						this.Font
					);
				} else {
					// The selection is filled before the text so the glyphs are drawn on top of
					// it.
					if (this.SelectionLength != 0 && this.Focused) {
						this.DrawSelection(gxOff, this.textWidth, this.displayedTextBounds);
					}
					string workableText = this.GetWorkableText();
					this.DrawText(
						gxOff,
						workableText,
						this.textWidth,
						this.displayedTextBounds,
						this.ForeColor,
						this.Font
					);
				}
				gxOff.ResetClip();
			} finally
			{
				clipRegion.Dispose();
			}
			// Drawn after ResetClip, so the caret isn't cut off at the text area edges.
			this.DrawCaret(gxOff);
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
            if (!this.BorderColor.Equals(this.BorderColorFocused) || !this.BackColor.Equals(this.BackColorFocused)) {
				this.RedrawBackground();
			}
			// The null check covers calls after Dispose, which disposes the timers and sets them
			// to null.
			if (this.blinkTimer != null) {
				this.blinkTimer.Enabled = true;
			}
		}

		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
            if (!this.BorderColor.Equals(this.BorderColorFocused) || !this.BackColor.Equals(this.BackColorFocused)) {
				this.RedrawBackground();
			}
			if (this.blinkTimer != null) {
				this.blinkTimer.Enabled = false;
				// Clearing blink before the repaint hides the caret while unfocused, since
				// BlinkTimer_Tick no longer toggles it.
				this.blink = false;
				this.RedrawForeground();
			}
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			// The text area is recomputed first because the caret position and the scroll offset
			// are both measured against it.
			this.displayedTextBounds = this.GetDisplayedTextBounds();
			this.ComputeCaretInfo(this.caretInfo.Bottom);
			this.ComputeTextWidth(this.SelectionStart + this.SelectionLength - 1);
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// Caret keys are handled here and true is returned, so they skip further processing,
			// including OnKeyDown. Because the ReadOnly check lives in OnKeyDown, caret movement
			// and Shift selection still work on a read-only box. Bare Shift and Control are
			// swallowed.
			switch (keyData) {
				case Keys.Left:
					this.ShiftSelectionEndIndexToLeft();
					break;
				case Keys.Right:
					this.ShiftSelectionEndIndexToRight();
					break;
				case Keys.Shift:
					break;
				case Keys.Shift | Keys.Left:
					this.ShiftSelecionStartLeft();
					break;
				case Keys.Shift | Keys.Right:
					this.ShiftSelecionStartRight();
					break;
				case Keys.Control:
					break;
				default:
					return base.ProcessCmdKey(ref msg, keyData);
			}
			return true;
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			// ReadOnly returns before the Control branch, so Ctrl+C does nothing on a read-only
			// box either.
			if (e.Handled || readOnly) {
				return;
			}

			// Remembered for the text width computation
			this.prcssCmdKeyKeys = e.KeyCode;

			// Home, End, PageUp and PageDown run before the modifier branches, so with Shift they
			// extend the selection through the handlers' own e.Shift checks.
			switch (e.KeyCode) {
				case Keys.Home:
					this.OnHomeKeyDown(e);
					break;
				case Keys.End:
					this.OnEndKeyDown(e);
					break;
				case Keys.PageUp:
					this.OnPageUpKeyDown(e);
					break;
				case Keys.PageDown:
					this.OnPageDownKeyDown(e);
					break;
			}
			if (e.Control) {
				switch (e.KeyCode) {
					// Ctrl+W is matched only so it does nothing.
					case Keys.W:
						break;
					case Keys.V:
						// Paste
						this.Paste();
						e.Handled = true;
						break;
					case Keys.C:
						// Copy
						this.Copy();
						e.Handled = true;
						break;
					case Keys.X:
						// Cut
						this.Cut();
						e.Handled = true;
						break;
				}
			} else if (e.Shift) {
				switch (e.KeyCode) {
					case Keys.Left:
						this.ShiftSelecionStartLeft();
						e.Handled = true;
						break;
					case Keys.Right:
						this.ShiftSelecionStartRight();
						e.Handled = true;
						break;
				}
			} else {
				switch (e.KeyCode) {
					// Backspace and Delete are handled here rather than in OnKeyPress, which
					// rejects control characters through IsCharOk.
					case Keys.Back:
						this.OnBackKeyDown(e);
						e.Handled = true;
						break;
					case Keys.Return:
						this.OnEnterPressed(EventArgs.Empty);
						break;
					case Keys.Left:
						this.ShiftSelectionEndIndexToLeft();
						e.Handled = true;
						break;
					case Keys.Right:
						this.ShiftSelectionEndIndexToRight();
						e.Handled = true;
						break;
					case Keys.Delete:
						this.OnDeleteKeyDown(e);
						e.Handled = true;
						break;
					default:
						e.Handled = true;
						break;
				}
			}
			this.prcssCmdKeyKeys = Keys.None;
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
			// Control characters are rejected here because Backspace, Delete and Enter are handled
			// in OnKeyDown.
			// In numeric mode, anything that is not a decimal digit is dropped silently.
			if (this.NumericInputOnly && !char.IsDigit(e.KeyChar)) {
				return;
			}
			// A typed character replaces the current selection, or is inserted at the caret when
			// nothing is selected, through the same validated splice used for deletions.
			if (!e.Handled && this.IsCharOk(e.KeyChar) && !this.ReadOnly) {
				this.OnKeyPress(this.SelectionStart, this.SelectionLength, e.KeyChar.ToString());
			}
		}

		protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
		{
			base.ScaleControl(factor, specified);
			// Keeps caret width, border width and default size in step with the scaling the layout
			// applies after construction.
			this.dpiScaleFactor = factor;
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			// The timers are disposed and nulled so later focus events, which check for null,
			// don't touch disposed timers.
			if (this.blinkTimer != null) {
				this.blinkTimer.Dispose();
				this.blinkTimer = null;
			}
			if (this.correctMouseTimer != null) {
				this.correctMouseTimer.Dispose();
				this.correctMouseTimer = null;
			}
		}

		/// <summary>
		/// The event raisers are protected virtual, so a subclass can react before or instead of
		/// the subscribers.
		/// </summary>
		protected virtual void OnEnterPressed(EventArgs e)
		{
			if (this.EnterPressedEvent != null) {
				this.EnterPressedEvent(this, e);
			}
		}

		protected virtual void OnClearClick(CancelEventArgs e)
		{
			if (this.ClearClickEvent != null) {
				this.ClearClickEvent(this, e);
			}
		}

		private void InitClearButton()
		{
			// Visibility depends on both the enabled flag and non-empty text, and the text area is
			// recomputed every time because the button takes horizontal room from it.
			if (this.clearButtonEnabled && this.Text != null && this.Text != string.Empty) {
				this.clearButtonVisible = true;
			} else {
				this.clearButtonVisible = false;
			}
			this.displayedTextBounds = this.GetDisplayedTextBounds();
		}

		private SizeF GetScaleFactor()
		{
			SizeF autoScaleDim = this.CurrentAutoScaleDimensions;
            // Auto-scale dimensions are divided by 96, so 144 by 144 gives a factor of 1.5 in each
            // direction and 96 gives 1.
            return new SizeF(autoScaleDim.Width / (float)(96), base.CurrentAutoScaleDimensions.Height / (float)(96));
		}

		// Method used to show/hide the characters at the beginning/end of the text if they are not visible
		private void ComputeTextWidth(int position)
		{
			// Empty text has no character to measure. Left alignment resets the offset to 0; the
			// other alignments use minus the area width, which places the text origin at the right
			// edge.
			if (this.Text == null || this.Text == string.Empty) {
                if (this.textAlign == TextAlignment.Left) {
                    this.textWidth = 0;
				} else {
					this.textWidth = -this.displayedTextBounds.Width;
				}
				return;
			}
			int selectionEnd;
			// The position is clamped to a valid character index: -1 becomes 0, and 10 on "abc"
			// becomes 2.
			if (position <= 0) {
				selectionEnd = 0;
			} else if (position > this.Text.Length - 1) {
				selectionEnd = this.Text.Length - 1;
			} else {
				selectionEnd = position;
			}
			// Get the correct widths
			int lengthFromStart, charWidth, lengthWhole;
			string workableText = this.GetWorkableText();
			// Measures, in rounded-up pixels, the prefix before the target character, the
			// character itself and the whole text, all on the masked string so widths match what
			// is drawn.
			using (Graphics gr = CreateGraphics())
			{
				SizeF fromStartBoundSize = gr.MeasureString(workableText.Substring(0, selectionEnd), this.Font);
				lengthFromStart = (int)Math.Ceiling(fromStartBoundSize.Width);
				SizeF charBoundSize = gr.MeasureString(workableText[selectionEnd].ToString(), this.Font);
				charWidth = (int)Math.Ceiling(charBoundSize.Width);
                lengthWhole = (int)Math.Ceiling((gr.MeasureString(workableText, Font)).Width);
			}

			// Determine what has to be updated and update the variables
			if (selectionEnd == 0 && lengthWhole > displayedTextBounds.Width) {
				textWidth = 0;
			} else if (lengthFromStart < this.textWidth) {
				if (this.textAlign == TextAlignment.Right) {
					if (lengthFromStart + charWidth < this.textWidth + this.displayedTextBounds.Width) {
						this.textWidth = lengthFromStart;
					} else {
						this.textWidth = -this.displayedTextBounds.Width + lengthWhole;
					}
				} else if (this.textAlign == TextAlignment.Center) {
					this.textWidth = lengthFromStart;
				} else {
					this.textWidth = lengthFromStart;
				}
			} else {
				if (this.textAlign == TextAlignment.Right) {
					// Text shorter than the area is right-justified with a negative offset: area
					// 148 and text 100 give -48, so the text starts at Left + 48 and ends at the
					// right edge.
					if (lengthWhole < this.displayedTextBounds.Width) {
						this.textWidth = -this.displayedTextBounds.Width + lengthWhole;
					} else if (lengthFromStart + charWidth > this.textWidth + this.displayedTextBounds.Width) {
						// The character's right edge passes the area's right edge, so the view
						// scrolls just enough to show it: prefix 200, character 8 and area 148
						// give 60.
						this.textWidth = lengthFromStart + charWidth - this.displayedTextBounds.Width;
					} else if (this.textWidth < 0 && lengthWhole >= this.displayedTextBounds.Width) {
						this.textWidth = 0;
					} else if (lengthWhole - this.textWidth < this.displayedTextBounds.Width) {
						this.textWidth = lengthWhole - this.displayedTextBounds.Width;
					} else if (this.prcssCmdKeyKeys == Keys.Back && lengthWhole - this.textWidth <= this.displayedTextBounds.Width) {
						this.textWidth += -this.oldTextWidth + lengthWhole;
					}
				} else if (this.textAlign == TextAlignment.Center) {
					// Short text is centered: area 148 and text 100 give (-148 + 100) / 2 = -24.
					if (lengthWhole < this.displayedTextBounds.Width) {
						this.textWidth = -this.displayedTextBounds.Width + lengthWhole;
						this.textWidth /= 2;
					} else if (lengthFromStart + charWidth > this.textWidth + this.displayedTextBounds.Width) {
						this.textWidth = lengthFromStart + charWidth - this.displayedTextBounds.Width;
					} else if (this.textWidth < 0 && lengthWhole >= this.displayedTextBounds.Width) {
						this.textWidth = 0;
					} else if (lengthWhole - this.textWidth < this.displayedTextBounds.Width) {
						this.textWidth = lengthWhole - this.displayedTextBounds.Width;
					} else if (this.prcssCmdKeyKeys == Keys.Back && lengthWhole - this.textWidth <= this.displayedTextBounds.Width) {
						this.textWidth += -this.oldTextWidth + lengthWhole;
					}
				} else {
					// Left alignment only scrolls to reveal a character past the right edge. A
					// negative offset left over from another alignment is replaced by the prefix
					// width.
					if (lengthFromStart + charWidth > this.textWidth + this.displayedTextBounds.Width) {
						this.textWidth = lengthFromStart + charWidth - this.displayedTextBounds.Width;
					} else if (this.textWidth < 0) {
						this.textWidth = lengthFromStart;
					}
				}
			}
			// Saved for the next call, whose Backspace branch adjusts the offset by the change in
			// whole-text width.
			this.oldTextWidth = lengthWhole;
			this.lastLengthFromStart = lengthFromStart;
		}

		// Method updating the variables and starting and stopping text selection
        private void SelecctText(int selectionStart, int selectionLength)
        {
            // Clamps the start to 0 to Text.Length and trims the length so the range ends at or
            // before Text.Length. On "abc", (5, 2) becomes (3, 0) and (1, 10) becomes (1, 2). The
            // scroll offset and caret aren't touched, so callers follow up with ComputeTextWidth
            // and ComputeCaretInfo.
            if (this.Text == null) {
                this.selectionStart = 0;
                this.selectionLength = 0;
			} else {
				if (selectionStart > this.Text.Length) {
					this.selectionStart = this.Text.Length;
				} else if (selectionStart < 0) {
					this.selectionStart = 0;
                } else {
                    this.selectionStart = selectionStart;
				}
				if (this.SelectionStart + selectionLength >= this.Text.Length) {
					this.selectionLength = this.Text.Length - this.SelectionStart;
                } else {
                    this.selectionLength = selectionLength;
				}
			}
			this.RedrawForeground();
		}

		private void DrawText(
			Graphics graphics, 
			string text, 
			int textWidth, 
			Rectangle containerRectangle, 
			Color foreColor, 
			System.Drawing.Font font
		)
		{
			StringFormat sf = new StringFormat();
			sf.Alignment = StringAlignment.Near;
			sf.LineAlignment = StringAlignment.Center;
			graphics.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
			sf.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
			// The text is measured with trailing spaces counted, so a trailing space moves the
			// text and caret the same way it moves the measured width.
			int textMeasuredWidth = 
				(int)Math.Ceiling(
				graphics.MeasureString(
					text,
					this.Font, 
					containerRectangle.Width, 
					sf
				).Width);
			int boxWidth = textMeasuredWidth;
			// Left-aligned text is placed in a box widened by the scroll offset, so the visible
			// part isn't wrapped or trimmed. For other alignments the box is exactly the text
			// width, placed at Left - textWidth; with an offset of -48 and text 100 wide it spans
			// Left + 48 to the right edge.
			if (this.textAlign == TextAlignment.Left) {
				boxWidth = textWidth + textMeasuredWidth + this.textCaretShift;
			}
			Rectangle newRectangle = new Rectangle(containerRectangle.Left - textWidth, containerRectangle.Top, boxWidth, containerRectangle.Height);
			SolidBrush brush = new SolidBrush(foreColor);
			try {
				graphics.DrawString(text, font, brush, newRectangle, sf);
			} finally {
				brush.Dispose();
			}
			if (sf != null) {
				sf.Dispose();
				sf = null;
			}
		}

		/// <summary>
		/// Returns a string of the same length as the input, so indices into Text stay valid for
		/// measuring the masked display.
		/// </summary>
		private string GetRepeatedPasswordChars(string originalText, char symbol)
		{
			char[] asterisks = new char[originalText.Length];
			for (int i = 0; i <= asterisks.Length - 1; i++) {
				asterisks[i] = symbol;
			}
			return new string(asterisks);
		}

		private void DrawSelection(Graphics graphics, int textWidth, Rectangle containerRectangle)
		{
			//Don't draw the selection if it's transparent
			if (Color.Transparent.Equals(this.selectionColor)) {
				return;
			}

			int lengthToStartOfSelection;
			SizeF selectedTextBounds;
			string workableText = this.GetWorkableText();
			// The fill starts at the scrolled prefix width minus one pixel and is one pixel wider
			// than the selected text, vertically centered in the text area.
			lengthToStartOfSelection = (int)graphics.MeasureString(workableText.Substring(0, this.SelectionStart), this.Font).Width;
			selectedTextBounds = graphics.MeasureString(workableText.Substring(this.SelectionStart, this.SelectionLength), this.Font);

			Rectangle selectedBounds = new Rectangle(
				containerRectangle.Left - textWidth + lengthToStartOfSelection - 1,
				containerRectangle.Top + containerRectangle.Height / 2 - (int)(selectedTextBounds.Height / 2),
				(int)selectedTextBounds.Width + 1,
                (int)Math.Ceiling((double)selectedTextBounds.Height)
			);
			SolidBrush selectedBrush = new SolidBrush(this.SelectionColor);
			try
			{
				graphics.FillRectangle(selectedBrush, selectedBounds);
			} finally
			{
				selectedBrush.Dispose();
			}
		}

		// Draws the blinking caret
		private void DrawCaret(Graphics graphics)
		{
			if (Color.Transparent.Equals(this.cursorColor)) {
				return;
			}
			if (blink) {
				// Draws a vertical line of height caretInfo.Right from caretInfo.Top; blink is
				// toggled by the timer and cleared on focus loss.
				DrawingHelper.DrawLine(graphics, this.cursorColor, this.caretInfo.Left, this.caretInfo.Top, this.caretInfo.Left, this.caretInfo.Top + this.caretInfo.Right, 1 * this.dpiScaleFactor.Width);
			}
		}

		private void ComputeCaretInfo(int index)
		{
			// An index outside 0 to Text.Length is clamped into Bottom and the method returns at
			// once, leaving Left, Top and Right as they were.
			if (index < 0) {
				this.caretInfo.Bottom = 0;
				return;
			} else if (this.Text != null && index > Text.Length) {
				this.caretInfo.Bottom = this.Text.Length;
				return;
			} else {
				this.caretInfo.Bottom = index;
			}

			SizeF sf;
			Graphics grForm = CreateGraphics();
			try {
				// The caret height is the line height of "W" in the current font.
				this.caretInfo.Right = (int)grForm.MeasureString("W", this.Font).Height;
				// The caret is vertically centered: area top 2, height 19 and caret 15 give 2 + 9
				// - 7 = 4.
				this.caretInfo.Top = displayedTextBounds.Top + this.displayedTextBounds.Height / 2 - caretInfo.Right / 2;
				if (this.Text != string.Empty && this.Text != null && index != 0) {
					string workableText = this.GetWorkableText();
					sf = grForm.MeasureString(workableText.Substring(0, index), this.Font);
					// The caret x position is the prefix width minus the scroll offset, one pixel
					// left of the boundary so it sits between glyphs.
					this.caretInfo.Left = this.displayedTextBounds.Left + (int)sf.Width - this.textWidth - 1;
				} else if (this.Text != string.Empty && this.Text != null && index == 0 && this.textAlign == TextAlignment.Right) {
					string workableText = this.GetWorkableText();
					sf = grForm.MeasureString(workableText, this.Font);
					if ((int)sf.Width > this.displayedTextBounds.Width) {
						this.caretInfo.Left = this.displayedTextBounds.Left - 1;
					} else {
						this.caretInfo.Left = this.displayedTextBounds.Left + this.displayedTextBounds.Width - (int)sf.Width - 1;
					}
				} else if (this.Text != string.Empty && this.Text != null && index == 0 && this.textAlign == TextAlignment.Center) {
					string workableText = this.GetWorkableText();
					sf = grForm.MeasureString(workableText, this.Font);
					if ((int)sf.Width > this.displayedTextBounds.Width) {
						this.caretInfo.Left = this.displayedTextBounds.Left - 1;
					} else {
						this.caretInfo.Left = this.displayedTextBounds.Left + (int)Math.Round((double)((this.displayedTextBounds.Width - sf.Width) / 2)) - 1;
					}
				} else if (this.textAlign == TextAlignment.Left) {
					this.caretInfo.Left = this.displayedTextBounds.Left - 1;
				} else if (this.textAlign == TextAlignment.Center) {
					this.caretInfo.Left = this.displayedTextBounds.Left - 1 + this.displayedTextBounds.Width / 2;
				} else {
					this.caretInfo.Left = this.displayedTextBounds.Right;
				}
				// A caret scrolled off to the left is pinned just inside the left edge.
				if (this.caretInfo.Left < this.displayedTextBounds.Left - 1) {
					this.caretInfo.Left = this.displayedTextBounds.Left - 1;
				}
			} finally {
				if (grForm != null) {
					grForm.Dispose();
				}
			}
		}

		private void BlinkTimer_Tick(object sender, EventArgs e)
		{
			// With a transparent cursor color the caret never toggles, so no blink repaints are
			// triggered.
			if (Color.Transparent.Equals(this.cursorColor)) {
				return;
			}
			this.blink = !this.blink;
			this.RedrawForeground();
		}

		private void CorrectMouseTimer_Tick(object sender, EventArgs e)
		{
			switch (this.mouseDirection) {
				case ScrollDirection.Left:
					this.CorrectSelectionToTheLeft();
					break;
				case ScrollDirection.Right:
					this.CorrectSelectionToTheRight();
					break;
				case ScrollDirection.None:
					break;
			}
		}

		private void CorrectSelectionToTheRight()
		{
			// Extends the selection by one character at its end each tick; ComputeCaretInfo and
			// SelecctText clamp at the text end, so ticks past the end change nothing.
			if (this.caretInfo.Bottom > 0) {
				this.ComputeTextWidth(this.caretInfo.Bottom);
				this.ComputeCaretInfo(this.caretInfo.Bottom + 1);
				this.SelecctText(this.SelectionStart, this.SelectionLength + 1);
				oldCharRectangle = GetCharRectangle(this.caretInfo.Bottom);
				this.RedrawForeground();
			}
		}

		private void CorrectSelectionToTheLeft()
		{
			// Moves the caret one character left and extends the selection start with it each
			// tick, scrolling the text so the new boundary is visible.
			if (this.caretInfo.Bottom > 0) {
				this.ComputeTextWidth(this.caretInfo.Bottom - 1);
				this.ComputeCaretInfo(this.caretInfo.Bottom - 1);
				this.SelecctText(this.SelectionStart - 1, this.SelectionLength + 1);
				oldCharRectangle = GetCharRectangle(this.caretInfo.Bottom);
				this.RedrawForeground();
			}
		}

		private void ShiftSelectionEndIndexToRight()
		{
			// With a selection, Right collapses it to its end; otherwise the caret moves one
			// character right. On "abcd", selection (1, 2) becomes caret 3; a caret at 4 stays at
			// 4 because ComputeCaretInfo clamps.
			if (this.SelectionLength > 0) {
				this.ComputeTextWidth(this.SelectionStart + this.SelectionLength - 1);
				this.ComputeCaretInfo(this.SelectionStart + this.SelectionLength);
			} else {
				this.ComputeTextWidth(this.caretInfo.Bottom);
				this.ComputeCaretInfo(this.caretInfo.Bottom + 1);
			}
			this.SelecctText(this.caretInfo.Bottom, 0);
		}

		private void ShiftSelecionStartRight()
		{
			// Scenario: "Ctrl + Right {* shift was pressed first}"
			if (this.caretInfo.Bottom == this.SelectionStart && this.SelectionLength > 0) {
				this.SelecctText(this.SelectionStart + 1, this.SelectionLength - 1);
				this.ComputeTextWidth(this.SelectionStart);
				this.ComputeCaretInfo(this.SelectionStart);
			} else {
				this.SelecctText(this.SelectionStart, this.SelectionLength + 1);
				this.ComputeTextWidth(this.SelectionStart + this.SelectionLength - 1);
				this.ComputeCaretInfo(this.SelectionStart + this.SelectionLength);
			}
		}

		private void ShiftSelectionEndIndexToLeft()
		{
			// With a selection, Left collapses it to its start; otherwise the caret moves one
			// character left, clamped at 0.
			if (this.SelectionLength > 0) {
				this.ComputeTextWidth(this.SelectionStart);
				this.ComputeCaretInfo(this.SelectionStart);
			} else {
				this.ComputeTextWidth(this.caretInfo.Bottom - 1);
				this.ComputeCaretInfo(this.caretInfo.Bottom - 1);
			}
			this.SelecctText(this.caretInfo.Bottom, 0);
		}

		private void ShiftSelecionStartLeft()
		{
			// Scenario: Ctrl + left {* shift was pressed first *}
			if (this.caretInfo.Bottom == this.SelectionStart) {
				this.SelecctText(this.SelectionStart - 1, this.SelectionLength + 1);
				this.ComputeTextWidth(this.SelectionStart);
				this.ComputeCaretInfo(this.SelectionStart);
			} else {
				this.SelecctText(this.SelectionStart, this.SelectionLength - 1);
				this.ComputeTextWidth(this.SelectionStart + this.SelectionLength - 1);
				this.ComputeCaretInfo(this.SelectionStart + this.SelectionLength);
			}
		}

		private void OnHomeKeyDown(KeyEventArgs e)
		{
			if (e.Shift) {
				// Shift+Home keeps the selection's far end as the anchor: selection (3, 2) with
				// the caret at 3 becomes (0, 5); with the caret at 5 it becomes (0, 3). The caret
				// ends at 0 in both cases.
				if (this.caretInfo.Bottom == this.SelectionStart) {
					this.SelecctText(0, this.SelectionStart + this.SelectionLength);
				} else {
					this.SelecctText(0, this.SelectionStart);
				}
				this.ComputeTextWidth(this.SelectionStart);
				this.ComputeCaretInfo(this.SelectionStart);
			} else {
				this.ComputeTextWidth(0);
				this.ComputeCaretInfo(0);
				this.SelecctText(this.caretInfo.Bottom, 0);
			}
			this.RedrawForeground();
		}

		private void OnEndKeyDown(KeyEventArgs e)
		{
			if (this.Text != null) {
				if (e.Shift) {
					// Shift+End with the caret at the selection start selects from the old
					// selection end to the text end; on "abcdefg", selection (2, 2) becomes (4, 3)
					// after SelecctText clamps the length. Otherwise the selection runs from its
					// start to the end. The caret always ends at Text.Length.
					if (this.caretInfo.Bottom == this.SelectionStart) {
						this.SelecctText(this.SelectionStart + this.SelectionLength, this.Text.Length);
					} else {
						this.SelecctText(this.SelectionStart, this.Text.Length - this.SelectionStart);
					}
					this.ComputeTextWidth(this.Text.Length - 1);
					this.ComputeCaretInfo(this.Text.Length);
				} else {
					this.ComputeTextWidth(this.Text.Length - 1);
					this.ComputeCaretInfo(this.Text.Length);
					this.SelecctText(this.caretInfo.Bottom, 0);
				}
			}
			this.RedrawForeground();
		}

		/// <summary>
		/// A single-line box has no pages, so PageUp and PageDown behave like Home and End,
		/// including Shift selection.
		/// </summary>
		private void OnPageUpKeyDown(KeyEventArgs e)
		{
			this.OnHomeKeyDown(e);
		}

		private void OnPageDownKeyDown(KeyEventArgs e)
		{
			this.OnEndKeyDown(e);
		}

		private void OnDeleteKeyDown(KeyEventArgs e)
		{
			// Delete removes the selection if there is one, otherwise the character after the
			// caret. At the end of the text nothing is removed.
			if (this.Text == null) {
				return;
			} else {
				if (this.SelectionLength > 0) {
					this.OnKeyPress(SelectionStart, SelectionLength, string.Empty);
				} else if (this.SelectionStart < this.Text.Length) {
					this.OnKeyPress(SelectionStart, 1, string.Empty);
				}
			}
			this.RedrawForeground();
		}

		private void OnBackKeyDown(KeyEventArgs e)
		{
			// Backspace removes the selection, or else the character before SelectionStart; with
			// the caret at 3 that is index 2. Like every edit, the removal can be refused when the
			// shorter text fails validatingRegex.
			if (this.SelectionLength > 0) {
				this.OnKeyPress(SelectionStart, SelectionLength, string.Empty);
			} else if (this.caretInfo.Bottom > 0) {
				this.OnKeyPress(SelectionStart - 1, 1, string.Empty);
			}
			this.RedrawForeground();
		}

		private string OnTextChanging(int start, int length, string newValue)
		{
			// Builds the text that would result without changing anything: "hello" with start 1,
			// length 3 and "a" gives "h" + "a" + "o" = "hao".
			string before = this.Text.Substring(0, start);
			string after = this.Text.Substring(start + length);
			return before + newValue + after;
		}

		private void OnKeyPress(int start, int length, string newValue)
		{
			string resultingText = this.OnTextChanging(start, length, newValue);
			// Used to check if the MaxLength value is consistent with the resulting text.
			if (!this.validatingRegex.IsMatch(resultingText) || resultingText.Length > this.MaxLength) {
				return;
			}
			// Writes the field rather than Text, so this method must itself update the clear
			// button, selection, scroll offset and caret, and raise TextChanged.
			this.text = resultingText;
            
			// If clear button is enabled we change it's visibility
			if (this.clearButtonEnabled) {
				this.InitClearButton();
			}

			// The caret lands after the inserted text, or at the start of the removed range for
			// deletions.
			this.SelecctText(start + newValue.Length, 0);
			this.ComputeTextWidth(this.SelectionStart + newValue.Length);
			this.ComputeCaretInfo(this.SelectionStart + this.SelectionLength);
			this.RedrawForeground();
			// TextChanged is raised last, so handlers see the caret and selection already moved.
			this.OnTextChanged(EventArgs.Empty);
		}

		private bool IsCharOk(char keyChar)
		{
			// Check if the character is control (to allow for backspace, enter, delete, etc.)
			if (char.IsControl(keyChar)) {
				return false;
			} else {
				return true;
			}
		}

		private char TranslateKeyCodeToChar(KeyEventArgs e)
		{
			char keyChar = (char)e.KeyValue;
			if (Char.IsLetter(keyChar) && !e.Shift) {
				keyChar = Char.ToLower(keyChar);
			}
			return keyChar;
		}

		private void RoundTextBox_EnabledChanged(object sender, EventArgs e)
		{
			// Disabling stores the current ClearButtonEnabled and switches the button off;
			// enabling restores the stored value. Setting ClearButtonEnabled while disabled is
			// overwritten on the next enable.
			if (base.Enabled) {
				this.ClearButtonEnabled = this.tmpClearButtonEnabled;
			} else {
				this.tmpClearButtonEnabled = this.ClearButtonEnabled;
				this.ClearButtonEnabled = false;
			}
		}

		private Rectangle GetCharRectangle(int charIndex)
		{
			Rectangle retVal = new Rectangle();
			if (this.Text == null) {
				return retVal;
			}
			string workableText = this.GetWorkableText();
			int posXCharRight;
			using (Graphics grForm = CreateGraphics())
            {
				// The returned zone is centered on the boundary before charIndex and spans from
				// the middle of the previous character to the middle of the next. With prefix "ab"
				// 14 px wide, Left 6, no scroll and 6 px glyphs, the boundary is at 20 and the
				// zone runs from 17 to 23.
				SizeF sf = grForm.MeasureString(workableText.Substring(0, charIndex), this.Font);
				posXCharRight = (int)sf.Width - this.textWidth + this.displayedTextBounds.Left;
				if (charIndex <= 0) {
					retVal.X = posXCharRight;
				} else {
					retVal.X = posXCharRight - (int)(grForm.MeasureString(workableText.Substring(charIndex - 1, 1), this.Font).Width / 2);
				}
				// At the end of the text there is no following character, so the zone stops at the
				// boundary.
				if (charIndex >= this.Text.Length) {
					retVal.Width = posXCharRight - retVal.X;
				} else {
					retVal.Width = posXCharRight + (int)(grForm.MeasureString(workableText.Substring(charIndex, 1), this.Font).Width / 2) - retVal.X;
				}
				retVal.Height = displayedTextBounds.Height;
				retVal.Y = displayedTextBounds.Y;
			}
			return retVal;
		}

		private string GetWorkableText()
		{
			// Every measurement in this class goes through this method, so caret and selection
			// positions match the masked glyphs when PasswordChar is set.
			if (this.PasswordChar != 0) {
				return this.GetRepeatedPasswordChars(this.Text, this.PasswordChar);
			} else {
				return this.Text;
			}
		}

		private int GetNearestCharIndexByPosX(Point point)
		{
			if (this.Text == null) {
				return 0;
			}
			Rectangle charRectangle;
			int charIndex;
			// The search starts from the caret index and walks toward the pointer one boundary at
			// a time, returning 0 or Text.Length when it runs off either end. Leftward it stops
			// when a zone contains the point or lies at or left of it; rightward it stops when a
			// zone contains the point or starts at or past it.
			if (point.X <= this.caretInfo.Left) {
				charIndex = this.caretInfo.Bottom + 1;
				do {
					charIndex--;
					if (charIndex <= 0) {
						return 0;
					}
					charRectangle = this.GetCharRectangle(charIndex);
					if (charRectangle.Contains(point)) {
						break;
					}
				} while (charRectangle.Right > point.X);
			} else {
				charIndex = this.caretInfo.Bottom - 1;
				do {
					charIndex++;
					if (charIndex >= this.Text.Length) {
						return this.Text.Length;
					}
					charRectangle = this.GetCharRectangle(charIndex);
				} while (!charRectangle.Contains(point) && charRectangle.X < point.X);
			}
			return charIndex;
		}

		private void DrawClearButton(Graphics graphics, Rectangle clearButtonRectangle)
		{
			// An image is used only when the normal index points to a loaded image; otherwise a
			// filled circle with a cross in BackColor is drawn.
			if (this.pngImageList != null
				&& this.clearButtonImageIndexNormal >= 0
				&& this.clearButtonImageIndexNormal < this.pngImageList.Images.Count
				&& this.pngImageList.Images[this.clearButtonImageIndexNormal] != null
			) {
				this.DrawClearButtonImage(graphics, clearButtonRectangle);
			} else {
				// The cross ends sit at 0.296 and 0.704 of the button size: for a 15 px button,
				// 4.45 and 10.55, symmetric about the center at 7.5. The two lines join (A.X, A.Y)
				// to (B.X, B.Y) and (B.X, A.Y) to (A.X, B.Y).
				PointF pointA = new PointF(
					clearButtonRectangle.X + (1.3F - (float)Math.Sqrt(2) / 2) * clearButtonRectangle.Width / 2,
					clearButtonRectangle.Y + (1.3F - (float)Math.Sqrt(2) / 2) * clearButtonRectangle.Height / 2
				);
				PointF pointB = new PointF(
					clearButtonRectangle.X + (0.7F + (float)Math.Sqrt(2) / 2) * clearButtonRectangle.Width / 2,
					clearButtonRectangle.Y + (0.7F + (float)Math.Sqrt(2) / 2) * clearButtonRectangle.Height / 2
				);

				Rectangle buttonRegion = new Rectangle(clearButtonRectangle.X, clearButtonRectangle.Y, clearButtonRectangle.Width - 1, clearButtonRectangle.Height - 1);
				DrawingHelper.SetSmoothingMode(SmoothingMode.AntiAlias);
				DrawingHelper.FillEllipse(graphics, this.clearButtonColor, buttonRegion);
				DrawingHelper.DrawCircle(graphics, this.clearButtonColor, buttonRegion, 1);
				DrawingHelper.DrawLine(graphics, this.BackColor, pointA.X, pointA.Y, pointB.X, pointB.Y, 2 * this.dpiScaleFactor.Height);
				DrawingHelper.DrawLine(graphics, this.BackColor, pointB.X, pointA.Y, pointA.X, pointB.Y, 2 * this.dpiScaleFactor.Height);
			}
		}

		private void DrawClearButtonImage(Graphics graphics, Rectangle clearButtonRectangle)
		{
			int imageIndex = -1;
			// The pressed image is used while the button is held and its index is valid; otherwise
			// the normal image is used. Nothing is drawn if neither index is valid.
			if (this.clearButtonPressed && this.pngImageList != null && this.clearButtonImageIndexPressed >= 0 && this.clearButtonImageIndexPressed < this.pngImageList.Images.Count && this.pngImageList.Images[this.clearButtonImageIndexPressed] != null) {
				imageIndex = this.clearButtonImageIndexPressed;
			} else if (this.pngImageList != null && this.clearButtonImageIndexNormal >= 0 && this.clearButtonImageIndexNormal < this.pngImageList.Images.Count && this.pngImageList.Images[this.clearButtonImageIndexNormal] != null) {
				imageIndex = this.clearButtonImageIndexNormal;
			}

			if (this.pngImageList != null && imageIndex >= 0 && imageIndex < this.pngImageList.Images.Count && this.pngImageList.Images[imageIndex] != null) {
				EvreRex.Common.PngImage image = this.pngImageList.Images[imageIndex];
				// The image is centered with integer division: a 12 px image in a 15 px button is
				// offset by 1.
				int x = clearButtonRectangle.X + (clearButtonRectangle.Width - image.Size.Width) / 2;
				int y = clearButtonRectangle.Y + (clearButtonRectangle.Height - image.Size.Height) / 2;
				Rectangle buttonRectangle = new Rectangle(x, y, image.Size.Width, image.Size.Height);
				image.Draw(graphics, buttonRectangle);
			}
		}

		private Rectangle GetClearButtonBounds()
		{
			// The button is a square 0.67 times the control height, inset by the right margin and
			// vertically centered. With 160 by 23 and margin 6 this gives (139, 4, 15, 15).
			int buttonSize = (int)Math.Round(0.67F * base.Height);
			int buttonWidth = buttonSize;
			int buttonLeft = base.Width - this.Margins.Right - buttonWidth;
			int buttonTop = (int)(((float)base.Height - (float)buttonSize) / 2);
			return new Rectangle(buttonLeft, buttonTop, buttonWidth, buttonSize);
		}

		public void Paste()
		{
			// Clipboard text replaces the selection through the same validated splice as typing,
			// so text that breaks the pattern or MaxLength is discarded whole. The following
			// Select collapses the selection at the caret.
			if (this.Text == null || this.Text == String.Empty) {
				this.OnKeyPress(this.SelectionStart, 0, Clipboard.GetText());
				this.Select(this.caretInfo.Bottom, 0);
			} else {
				this.OnKeyPress(this.SelectionStart, this.SelectionLength, Clipboard.GetText());
				this.Select(this.caretInfo.Bottom, 0);
			}
		}

		public void Copy()
		{
			// Only a non-empty selection is copied; otherwise the clipboard is left unchanged.
			if (this.SelectionLength > 0) {
				Clipboard.SetText(this.Text.Substring(this.SelectionStart, this.SelectionLength));
			}
		}

		public void Cut()
		{
			// The selection is copied before the removal, and the removal can still be refused by
			// validatingRegex, in which case the text stays but the clipboard already holds the
			// copy.
			this.Copy();
			this.OnKeyPress(this.SelectionStart, this.SelectionLength, string.Empty);
			this.Select(this.SelectionStart, 0);
			this.ComputeCaretInfo(this.SelectionStart);
		}

		public void Clear()
		{
			// Goes through the Text setter, so TextChanged is raised only when the text was
			// non-empty, and ClearClick is not raised.
			this.Text = string.Empty;
		}

	}
}
