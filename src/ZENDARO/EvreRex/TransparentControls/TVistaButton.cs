/*
 * Draws a rounded, semi-transparent push button whose face is one of four cached bitmaps: normal,
 * focused, pressed and disabled. The CurrentImage getter picks a bitmap from Enabled, the pressed
 * and hover flags and focus, and renders it through RenderButtonBitmap only when that cache slot
 * is empty. Appearance setters and the PropertyChanged handler shared by the four InkColor
 * templates discard the affected bitmaps and call RedrawBackground, so the next paint rebuilds
 * them. Mouse handlers, and the Simulate methods used by PerformClick, set the flags that drive
 * the choice. ShouldSerialize and Reset pairs let the Windows Forms designer compare values with
 * the constructor's defaults.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Threading;
using System.Windows.Forms;
using EvreRex.Common.Drawing;

namespace EvreRex.TransparentControls
{
    /// <summary>
    /// Represents a semi-transparent button with various color options.
    /// </summary>
    public class TVistaButton : TButtonBase
    {
        #region Fields

        /// <summary>
        /// Gradient templates for the normal, pressed, disabled and focused faces. Each is created
        /// in SetDefaultValues and subscribed to GradientBackground_Changed, so editing any of its
        /// colors discards every cached face bitmap.
        /// </summary>
        private InkColor gradientBackground;
        private InkColor gradientBackgroundPressed;
        private InkColor gradientBackgroundDisabled;
        private InkColor gradientBackgroundFocused;
        /// <summary>
        /// Set by OnGotFocus and cleared by OnLostFocus; CurrentImage treats the button as focused
        /// when either this flag or the Focused property is true.
        /// </summary>
        private bool focused;
        /// <summary>
        /// Default of 8 matches the value ShouldSerializeRadius and ResetRadius compare against and
        /// restore.
        /// </summary>
        private float radius = 8f;
        /// <summary>
        /// These four initial colors last only until the constructor runs, because InitBorderColors
        /// overwrites them with the ...Default fields below.
        /// </summary>
        private Color borderColor = Color.DarkSlateGray;
        private Color borderColorFocused = Color.White;
        private Color borderColorPressed = Color.DarkSlateGray;
        private Color borderColorDisabled = Color.DimGray;
        private float borderWidth = 1f;
        /// <summary>
        /// The four per-state defaults all hold the same color; ShouldSerialize and Reset for each
        /// border color compare against and restore its own field.
        /// </summary>
        private Color borderColorDefault = Color.FromArgb(28, 81, 157);
        private Color borderColorFocusedDefault = Color.FromArgb(28, 81, 157);
        private Color borderColorPressedDefault = Color.FromArgb(28, 81, 157);
        private Color borderColorDisabledDefault = Color.FromArgb(28, 81, 157);
        /// <summary>
        /// When false, CurrentImage never uses the focused template or BorderColorFocused, even
        /// while the control has focus.
        /// </summary>
        private bool focusIndicationEnabled = true;

        #endregion

        public TVistaButton()
        {
            // The defaults set here (120 by 30, 85 percent opacity, centered text) match what
            // ShouldSerializeOpacityPercent compares against.
            Size = new Size(120, 30);
            OpacityPercent = 85;
            TextAlignHorizontal = StringAlignment.Center;

            // Must run in the constructor: the gradient getters, ShouldSerialize methods and
            // CurrentImage all dereference the InkColor fields, which stay null until
            // SetDefaultValues creates them.
            SetDefaultValues();
        }
        #region Button simulation

        /// <summary>
        /// Raised, when the TVistaButton has been pressed.
        /// </summary>
        [Category("Action")]
        [Browsable(true)]
        [Description("Raised, when the TVistaButton has been pressed.")]
        public event EventHandler Pressed;

        /// <summary>
        /// Raised from mouse-down handling, not from click, so subscribers hear about a press even
        /// if the user releases outside the button.
        /// </summary>
        private void OnPressed()
        {
            // Checks for subscribers before invoking, so a button with no handlers raises nothing.
            if (Pressed != null)
                Pressed(this, EventArgs.Empty);
        }

        /// <summary>
        /// Enables or disables using of GradientBackgroundFocused when the button got focus.
        /// </summary>
        [Category("Gradient")]
        [Browsable(true)]
        [Description("Enables or disables using of GradientBackgroundFocused when the button got focus.")]
        public bool FocusIndicationEnabled
        {
            get { return focusIndicationEnabled; }
            set { focusIndicationEnabled = value; }
        }

        protected virtual bool ShouldSerializeFocusIndicationEnabled()
        {
            // True only when indication is off, since true is the default; the designer then
            // writes just the non-default value.
            return !FocusIndicationEnabled;
        }

        protected virtual void ResetFocusIndicationEnabled()
        {
            FocusIndicationEnabled = true;
        }

        /// <summary>
        /// Simulates the button click.
        /// </summary>
        /// <param name="pressedTimeout">The delay between button press and button release.</param>
        public void PerformClick(int pressedTimeout)
        {
            // A disabled button ignores the call entirely, with no press, no Click and no Pressed
            // event.
            if (Enabled == true)
            {
                // Sets the pressed and hover flags, raises Pressed and redraws, so the pressed
                // face is what stays on screen during the wait.
                OnMouseDownSimulate();
                // Blocks the calling thread for pressedTimeout milliseconds; 0 just yields, -1
                // waits forever, and other negative values make Thread.Sleep throw
                // ArgumentOutOfRangeException.
                Thread.Sleep(pressedTimeout);
                // Click is raised while the button still shows as pressed, and the release only
                // follows it.
                OnClick(EventArgs.Empty);
                OnMouseUpSimulate();
            }
        }
        
        #endregion

        #region Background Drawing properties

        /// <summary>
        /// Specifies the rounded rectangle's radius.
        /// </summary>  
        [Category("Appearance")]
        [Browsable(true)]
        [Description("Specifies the rounded rectangle's radius.")]
        public float Radius
        {
            get { return radius; }
            set
            {
                // Only a real change discards the cached faces, since rebuilding them means
                // rendering each state again.
                if (radius != value)
                {
                    radius = value;
                    // All four faces use the radius for their rounded outline, so every cached
                    // bitmap is discarded, not just the normal one.
                    DisposeImage();
                    DisposeImageDisabled();
                    DisposeImageFocused();
                    DisposeImagePressed();
                    RedrawBackground();
                }
            }
        }

        protected virtual bool ShouldSerializeRadius()
        {
            // Exact float comparison with the default; any other radius, even 8.0001, is written
            // by the designer.
            return (Radius != 8);
        }

        protected virtual void ResetRadius()
        {
            Radius = 8;
        }

        /// <summary>
        /// Specifies the border's color.
        /// </summary>
        [Category("Border")]
        [Browsable(true)]
        [Description("Specifies the border's color.")]
        public Color BorderColor
        {
            get { return borderColor; }
            set
            {
                // No equality check: assigning the same color still discards the normal face and
                // redraws.
                borderColor = value;
                // Only the normal face is built with BorderColor, so the focused, pressed and
                // disabled bitmaps stay cached.
                DisposeImage();
                RedrawBackground();
            }
        }

        protected virtual bool ShouldSerializeBorderColor()
        {
            return !borderColorDefault.Equals(BorderColor);
        }

        protected virtual void ResetBorderColor()
        {
            BorderColor = borderColorDefault;
        }

        /// <summary>
        /// Specifies the border's color for focused button.
        /// </summary>
        [Category("Border")]
        [Browsable(true)]
        [Description("Specifies the border's color for focused button.")]
        public Color BorderColorFocused
        {
            get { return borderColorFocused; }
            set
            {
                borderColorFocused = value;
                // Only the focused face uses this color; the others are kept.
                DisposeImageFocused();
                RedrawBackground();
            }
        }

        protected virtual bool ShouldSerializeBorderColorFocused()
        {
            return !borderColorFocusedDefault.Equals(BorderColorFocused);
        }

        protected virtual void ResetBorderColorFocused()
        {
            BorderColorFocused = borderColorFocusedDefault;
        }

        /// <summary>
        /// Specifies the border color for pressed button.
        /// </summary>
        [Category("Border")]
        [Browsable(true)]
        [Description("Specifies the border color for pressed button.")]
        public Color BorderColorPressed
        {
            get { return borderColorPressed; }
            set
            {
                borderColorPressed = value;
                // Discards just the pressed bitmap, which is the only face drawn with this border
                // color.
                DisposeImagePressed();
                RedrawBackground();
            }
        }
        protected virtual bool ShouldSerializeBorderColorPressed()
        {
            return !borderColorPressedDefault.Equals(BorderColorPressed);
        }

        protected virtual void ResetBorderColorPressed()
        {
            BorderColorPressed = borderColorPressedDefault;
        }

        /// <summary>
        /// Specifies the border's color for disabled button.
        /// </summary>
        [Category("Border")]
        [Browsable(true)]
        [Description("Specifies the border's color for disabled button.")]
        public Color BorderColorDisabled
        {
            get { return borderColorDisabled; }
            set
            {
                borderColorDisabled = value;
                // Discards just the disabled bitmap, the only face drawn with this border color.
                DisposeImageDisabled();
                RedrawBackground();
            }
        }

        protected virtual bool ShouldSerializeBorderColorDisabled()
        {
            return !borderColorDisabledDefault.Equals(BorderColorDisabled);
        }

        protected virtual void ResetBorderColorDisabled()
        {
            BorderColorDisabled = borderColorDisabledDefault;
        }

        /// <summary>
        /// Specifies the border's width.
        /// </summary>
        [Category("Border")]
        [Browsable(true)]
        [Description("Specifies the border's width.")]
        public float BorderWidth
        {
            get { return borderWidth; }
            set
            {
                // The stroke width shapes every face, so all four cached bitmaps are discarded on
                // each assignment, changed or not.
                borderWidth = value;
                DisposeImage();
                DisposeImageDisabled();
                DisposeImageFocused();
                DisposeImagePressed();
                RedrawBackground();
            }
        }

        protected virtual bool ShouldSerializeBorderWidth()
        {
            // Any width other than exactly 1 is reported to the designer as worth writing.
            return (BorderWidth != 1.0F);
        }

        protected virtual void ResetBorderWidth()
        {
            BorderWidth = 1.0F;
        }

        /// <summary>
        /// Gets or sets the gradient background template.
        /// </summary>
        [Category("Gradient")]
        [Browsable(true)]
        [Description("Gets or sets the gradient background template.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public InkColor GradientBackground
        {
            // Content serialization makes the designer write the template's own color properties
            // instead of replacing the object.
            get { return gradientBackground; }
            set
            {
            }
        }

        protected virtual bool ShouldSerializeGradientBackground()
        {
            // Written by the designer when any one of the four stops differs from the normal-face
            // defaults also used in InitGradientBackground.
            return (GradientBackground.Color1 != Color.FromArgb(177, 216, 233) || GradientBackground.Color2 != Color.FromArgb(57, 99, 175) ||
                   GradientBackground.Color3 != Color.FromArgb(0, 64, 128) || GradientBackground.Color4 != Color.FromArgb(57, 99, 175));
        }

        protected virtual void ResetGradientBackground()
        {
            // Assigning each color on the existing template raises its PropertyChanged, which
            // reaches GradientBackground_Changed and discards the cached faces.
            GradientBackground.Color1 = Color.FromArgb(177, 216, 233);
            GradientBackground.Color2 = Color.FromArgb(57, 99, 175);
            GradientBackground.Color3 = Color.FromArgb(0, 64, 128);
            GradientBackground.Color4 = Color.FromArgb(57, 99, 175);
        }

        /// <summary>
        /// Gets or sets the gradient background template for pressed button.
        /// </summary>
        [Category("Gradient")]
        [Browsable(true)]
        [Description("Gets or sets the gradient background template for pressed button.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public InkColor GradientBackgroundPressed
        {
            get { return gradientBackgroundPressed; }
            set
            {
            }
        }

        protected virtual bool ShouldSerializeGradientBackgroundPressed()
        {
            // The pressed defaults reverse the normal ones, starting dark and ending with the
            // light stop, which keeps ShouldSerialize, Reset and InitGradientBackgroundPressed in
            // step.
            return (GradientBackgroundPressed.Color1 != Color.FromArgb(57, 99, 175) || GradientBackgroundPressed.Color2 != Color.FromArgb(0, 64, 128) ||
                   GradientBackgroundPressed.Color3 != Color.FromArgb(57, 99, 175) || GradientBackgroundPressed.Color4 != Color.FromArgb(177, 216, 233));
        }

        protected virtual void ResetGradientBackgroundPressed()
        {
            GradientBackgroundPressed.Color1 = Color.FromArgb(57, 99, 175);
            GradientBackgroundPressed.Color2 = Color.FromArgb(0, 64, 128);
            GradientBackgroundPressed.Color3 = Color.FromArgb(57, 99, 175);
            GradientBackgroundPressed.Color4 = Color.FromArgb(177, 216, 233);
        }

        /// <summary>
        /// Gets or sets the gradient background template for disabled button.
        /// </summary>
        [Category("Gradient")]
        [Browsable(true)]
        [Description("Gets or sets the gradient background template for disabled button.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public InkColor GradientBackgroundDisabled
        {
            get { return gradientBackgroundDisabled; }
            set
            {
            }
        }

        protected virtual bool ShouldSerializeGradientBackgroundDisabled()
        {
            // Compared with the gray defaults also used in InitGradientBackgroundDisabled.
            return (GradientBackgroundDisabled.Color1 != Color.FromArgb(200, 200, 200) || GradientBackgroundDisabled.Color2 != Color.FromArgb(150, 150, 150) ||
                   GradientBackgroundDisabled.Color3 != Color.FromArgb(100, 100, 100) || GradientBackgroundDisabled.Color4 != Color.FromArgb(150, 150, 150));
        }

        protected virtual void ResetGradientBackgroundDisabled()
        {
            GradientBackgroundDisabled.Color1 = Color.FromArgb(200, 200, 200);
            GradientBackgroundDisabled.Color2 = Color.FromArgb(150, 150, 150);
            GradientBackgroundDisabled.Color3 = Color.FromArgb(100, 100, 100);
            GradientBackgroundDisabled.Color4 = Color.FromArgb(150, 150, 150);
        }

        /// <summary>
        /// Gets or sets the gradient background template for focused button.
        /// </summary>
        [Category("Gradient")]
        [Browsable(true)]
        [Description("Gets or sets the gradient background template for focused button.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public InkColor GradientBackgroundFocused
        {
            get { return gradientBackgroundFocused; }
            set
            {
            }
        }

        protected virtual bool ShouldSerializeGradientBackgroundFocused()
        {
            // The focused defaults equal the normal-face ones, so an untouched focused face looks
            // the same as the normal face.
            return (GradientBackgroundFocused.Color1 != Color.FromArgb(177, 216, 233) || GradientBackgroundFocused.Color2 != Color.FromArgb(57, 99, 175) ||
                   GradientBackgroundFocused.Color3 != Color.FromArgb(0, 64, 128) || GradientBackgroundFocused.Color4 != Color.FromArgb(57, 99, 175));
        }

        protected virtual void ResetGradientBackgroundFocused()
        {
            GradientBackgroundFocused.Color1 = Color.FromArgb(177, 216, 233);
            GradientBackgroundFocused.Color2 = Color.FromArgb(57, 99, 175);
            GradientBackgroundFocused.Color3 = Color.FromArgb(0, 64, 128);
            GradientBackgroundFocused.Color4 = Color.FromArgb(57, 99, 175);
        }

        /// <summary>
        /// Specifies the Top and Bottom margin for the text.
        /// </summary>
        [Category("Appearance")]
        [Browsable(false)]
        [Description("Specifies the Top and Bottom margin for the text.")]
        [Obsolete("Please use TextMarginTop and TextMarginBottom property instead.")]
        public int TextMarginTopBottom
        {
            // Reads only TextMarginTop, assuming top and bottom are kept equal through this
            // property.
            get { return TextMarginTop; }
            set
            {
                // The change check looks only at TextMarginTop before writing both margins.
                if (TextMarginTop != value)
                {
                    TextMarginTop = value;
                    TextMarginBottom = value;
                    RedrawBackground();
                }
            }
        }

        protected virtual bool ShouldSerializeTextMarginTopBottom()
        {
            // Never written by the designer; the separate TextMarginTop and TextMarginBottom
            // properties carry the values.
            return false;
        }

        protected virtual void ResetTextMarginTopBottom()
        {
            TextMarginTopBottom = 0;
        }

        /// <summary>
        /// Specifies the Left and Right margin for the text.
        /// </summary>
        [Category("Appearance")]
        [Browsable(false)]
        [Description("Specifies the Left and Right margin for the text.")]
        [Obsolete("Please use TextMarginLeft and TextMarginRight property instead.")]
        public int TextMarginLeftRight
        {
            get { return TextMarginLeft; }
            set
            {
                if (TextMarginLeft != value)
                {
                    TextMarginLeft = value;
                    TextMarginRight = value;
                    RedrawBackground();
                }
            }
        }

        protected virtual bool ShouldSerializeTextMarginLeftRight()
        {
            // Never serialized; TextMarginLeft and TextMarginRight hold the stored values.
            return false;
        }

        protected virtual void ResetTextMarginLeftRight()
        {
            TextMarginTopBottom = 0;
        }

        /// <summary>
        /// Specifies the drawing text for the TVistaButton.
        /// </summary>
        protected override string ControlText
        {
            get { return "Transparent Vista Button"; }
        }

        protected virtual bool ShouldSerializeForeColor()
        {
            // White is this control's default text color, set in InitGradientBackground, so only
            // another color is written.
            return !Color.White.Equals(ForeColor);
        }

        protected virtual void ResetForeColor()
        {
            ForeColor = Color.White;
        }

        #endregion

        #region Non public properties
        /// <summary>
        /// Initializes the gradientBackground field.
        /// </summary>
        private void InitGradientBackground()
        {
            // Each template gets its defaults before the change handler is attached, so setting
            // them does not discard bitmaps or redraw during construction.
            gradientBackground = new InkColor();
            gradientBackground.SetDefaultValues(Color.FromArgb(177, 216, 233), Color.FromArgb(57, 99, 175),
                             Color.FromArgb(0, 64, 128), Color.FromArgb(57, 99, 175));
            gradientBackground.PropertyChanged += new PropertyChangedEventHandler(GradientBackground_Changed);
            // Text default is white to contrast with the dark blue gradient;
            // ShouldSerializeForeColor and ResetForeColor use the same value.
            ForeColor = Color.White;
        }

        /// <summary>
        /// Initializes the gradientBackgroundPressed field.
        /// </summary>
        private void InitGradientBackgroundPressed()
        {
            gradientBackgroundPressed = new InkColor();
            gradientBackgroundPressed.SetDefaultValues(Color.FromArgb(57, 99, 175), Color.FromArgb(0, 64, 128),
                             Color.FromArgb(57, 99, 175), Color.FromArgb(177, 216, 233));
            gradientBackgroundPressed.PropertyChanged += new PropertyChangedEventHandler(GradientBackground_Changed);
        }

        /// <summary>
        /// Initializes the gradientBackgroundDisabled field.
        /// </summary>
        private void InitGradientBackgroundDisabled()
        {
            gradientBackgroundDisabled = new InkColor();
            gradientBackgroundDisabled.SetDefaultValues(Color.FromArgb(200, 200, 200), Color.FromArgb(150, 150, 150),
                             Color.FromArgb(100, 100, 100), Color.FromArgb(150, 150, 150));
            gradientBackgroundDisabled.PropertyChanged += new PropertyChangedEventHandler(GradientBackground_Changed);
        }

        /// <summary>
        /// Initializes the gradientBackgroundFocused field.
        /// </summary>
        private void InitGradientBackgroundFocused()
        {
            gradientBackgroundFocused = new InkColor();
            gradientBackgroundFocused.SetDefaultValues(Color.FromArgb(177, 216, 233), Color.FromArgb(57, 99, 175),
                             Color.FromArgb(0, 64, 128), Color.FromArgb(57, 99, 175));
            gradientBackgroundFocused.PropertyChanged += new PropertyChangedEventHandler(GradientBackground_Changed);
        }

        /// <summary>
        /// Initializes the border colors.
        /// </summary>
        private void InitBorderColors()
        {
            // Replaces the field initializers, so the effective defaults for all four states are
            // the ...Default colors.
            borderColor = borderColorDefault;
            borderColorFocused = borderColorFocusedDefault;
            borderColorPressed = borderColorPressedDefault;
            borderColorDisabled = borderColorDisabledDefault;
        }

        /// <summary>
        /// Sets default values for the background rendering.
        /// </summary>
        private void SetDefaultValues()
        {
            // Border colors are set first; the order among the four gradient initializers does not
            // matter because none reads another.
            InitBorderColors();
            InitGradientBackground();
            InitGradientBackgroundDisabled();
            InitGradientBackgroundFocused();
            InitGradientBackgroundPressed();
        }

        /// <summary>
        /// Action done when one of gradientBackground features were changed.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Event arguments.</param>
        private void GradientBackground_Changed(object sender, EventArgs e)
        {
            // Changes arriving while a paint is in progress are ignored, so cached faces are not
            // discarded mid-paint.
            if (m_IsPainting)
                return;

            // Any template change may affect any face, so all four bitmaps are dropped rather than
            // working out which state the sender belongs to.
            DisposeImage();
            DisposeImageDisabled();
            DisposeImageFocused();
            DisposeImagePressed();
            // A hidden button only loses its bitmaps; they are rebuilt when it is next painted.
            if (Visible == true)
                RedrawBackground();
        }

        #endregion

        #region Mouse Actions

        /// <summary>
        /// Presses the button and raises the Pressed event.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // The base handler runs first for every button, then only the left button goes on to
            // press the control.
            base.OnMouseDown(e);

            if (e.Button != MouseButtons.Left)
                return;

            // Focus is taken before the pressed face is drawn, so OnGotFocus may already redraw
            // once in the focused style.
            if (PreventFocus == false)
                Focus();

            // Pressed and hover both true is what makes CurrentImage choose the pressed face.
            m_Pressed = true;

            OnPressed();

            m_Hover = true;

            RedrawBackground();

            Refresh(false);
        }

        /// <summary>
        /// Simulation of mouse down
        /// </summary>
        protected void OnMouseDownSimulate()
        {
            // Same state changes as OnMouseDown but with no button check and focus taken after
            // Pressed is raised.
            m_Pressed = true;

            OnPressed();

            m_Hover = true;

            if (PreventFocus == false)
                Focus();

            RedrawBackground();

            Refresh(false);
        }

        /// <summary>
        /// Updates the hover state while the button is pressed.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            // Hover is tracked only while the left button is held after a press on this control.
            if (e.Button != MouseButtons.Left)
                return;

            if (m_Pressed == false)
                return;

            // Dragging outside turns hover off, so CurrentImage falls back to the normal or
            // focused face; dragging back in restores the pressed face.
            bool contains = this.Contains(e.X, e.Y);
            // Redraws only when the pointer crosses the edge, not on every move inside or outside.
            if (contains == m_Hover)
                return;

            m_Hover = contains;
            RedrawBackground();
        }

        /// <summary>
        /// Releases the button.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            if (e.Button != MouseButtons.Left)
                return;

            // Both flags are cleared on release wherever the pointer is; no Pressed or other event
            // is raised here.
            m_Pressed = false;
            m_Hover = false;
            RedrawBackground();
            Refresh(false);
        }

        /// <summary>
        /// Simulation of mouse up
        /// </summary>
        protected void OnMouseUpSimulate()
        {
            // Mirrors OnMouseUp without the button check, ending the press started by
            // OnMouseDownSimulate.
            m_Pressed = false;
            m_Hover = false;
            RedrawBackground();
            Refresh(false);
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
        }

        /// <summary>
        /// Frees the allocated memory.
        /// </summary>
        /// <param name="disposing">Managed disposing flag.</param>
        protected override void Dispose(bool disposing)
        {
            // Handlers are removed only on explicit disposal; during finalization the templates
            // are not touched.
            if (disposing)
                UnsubscribePropertyChangedEvent();

            base.Dispose(disposing);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            // The flag is set before redrawing so CurrentImage already sees the focused state.
            focused = true;
            RedrawBackground();

            base.OnGotFocus(e);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            // Cleared before redrawing so the normal face replaces the focused one.
            focused = false;
            RedrawBackground();

            base.OnLostFocus(e);
        }

        /// <summary>
        /// Checks if the OpacityPercent differs from its default value.
        /// </summary>
        /// <returns></returns>
        protected override bool ShouldSerializeOpacityPercent()
        {
            // Matches the 85 percent set in the constructor.
            return (OpacityPercent != 85);
        }

        /// <summary>
        /// Reset the property back to standard value.
        /// </summary>
        protected override void ResetOpacityPercent()
        {
            OpacityPercent = 85;
        }

        #endregion

        #region Rendering members

        /// <summary>
        /// Specifies the current image displayed on the control.
        /// </summary>
        protected override Bitmap CurrentImage
        {
            get
            {
                Bitmap img;

                // Disabled wins over every other state, including a press still in progress.
                if (Enabled == false)
                {
                    if (ImageDisabled == null)
                        RenderButtonBitmap(out m_ImageDisabled, GradientBackgroundDisabled, BorderColorDisabled);
                    img = ImageDisabled;
                }
                else if (m_Pressed == true && m_Hover == true)
                {
                    if (ImagePressed == null)
                        RenderButtonBitmap(out m_ImagePressed, GradientBackgroundPressed, BorderColorPressed);
                    img = ImagePressed;
                }
                else
                {
                    if (focusIndicationEnabled == true)
                    {
                        if (focused == true || this.Focused == true)
                        {
                            // A focused template whose first and last colors are both Color.Empty
                            // means no focused style: the normal face and BorderColor are used,
                            // for example after both stops are set to Color.Empty.
                            if ((GradientBackgroundFocused != null) && 
                                (GradientBackgroundFocused.Color1 == Color.Empty) &&
                                (GradientBackgroundFocused.Color4 == Color.Empty))
                            {
                                if (Image == null)
                                    RenderButtonBitmap(out m_Image, GradientBackground, BorderColor);
                                img = Image;
                            }
                            else
                            {
                                // Rendered only on first use after being discarded, then reused
                                // for every paint while focused.
                                if (ImageFocused == null)
                                    RenderButtonBitmap(out m_ImageFocused, GradientBackgroundFocused, BorderColorFocused);
                                img = ImageFocused;
                            }
                        }
                        else
                        {
                            if (Image == null)
                                RenderButtonBitmap(out m_Image, GradientBackground, BorderColor);
                            img = Image;
                        }
                    }
                    else
                    {
                        // With focus indication off, focused and unfocused buttons share the
                        // normal face.
                        if (Image == null)
                            RenderButtonBitmap(out m_Image, GradientBackground, BorderColor);
                        img = Image;
                    }
                }
                return img;
            }
        }

        /// <summary>
        /// Renders the button Bitmap.
        /// </summary>
        /// <param name="renderBitmap">A Bitmap where the rendered hole of the control will be steored.</param>
        /// <param name="buttonBackground">An InkColor structure used to create gradient background.</param>
        /// <param name="borderColor">Color of border to be used.</param>
        protected virtual void RenderButtonBitmap(out Bitmap renderBitmap, InkColor buttonBackground, Color borderColor)
        {
            // Each render clears this flag.
            m_Initialization = false;

            // One pixel smaller than the bitmap so the rounded outline's right and bottom edges
            // land inside it; a 120 by 30 button gives a rectangle from 0,0 sized 119 by 29.
            Rectangle rect = new Rectangle(0, 0, Width - 1, Height - 1);

            // The new bitmap goes into the cache slot passed by the caller, such as
            // m_ImagePressed.
            renderBitmap = new Bitmap(Width, Height);
            using (Graphics renderGraphics = Graphics.FromImage(renderBitmap))
            {
                // Layers are drawn in order, each over the previous: background, optional back
                // color, gradient shape, icon, then text.
                GetBg(renderGraphics);

                // Blending the background color over the parent's background
                if (BackColor != Color.Transparent)
                {
                    // The back color is drawn into its own bitmap so it can be blended at
                    // BackgroundOpacity instead of covering what is beneath.
                    using (Bitmap colorBack = new Bitmap(Width, Height))
                    using (Graphics colorGraphics = Graphics.FromImage(colorBack))
                    {
                        DrawBackGround(colorGraphics);

                        BmGraphics.DrawAlpha(renderGraphics, colorBack, BackgroundOpacity, 0, 0);
                    }
                }
                
                // The gradient runs top to bottom through the template's stops, with the border
                // drawn at BorderWidth.
                DrawingHelper.FillRoundedRect(renderGraphics, rect, Radius, buttonBackground, borderColor,
                    BorderWidth, GradientFillDirection.FillVertical);

                DrawIcon(renderGraphics);
                
                DrawText(renderGraphics);
                
            }
        }

        /// <summary>
        /// Frees the event handler linked to GradientBackground property.
        /// </summary>
        private void UnsubscribePropertyChangedEvent()
        {
            // Removes the handlers attached in the four Init methods, so the templates no longer
            // call into this disposed control.
            gradientBackground.PropertyChanged -= new PropertyChangedEventHandler(GradientBackground_Changed);
            gradientBackgroundPressed.PropertyChanged -= new PropertyChangedEventHandler(GradientBackground_Changed);
            gradientBackgroundDisabled.PropertyChanged -= new PropertyChangedEventHandler(GradientBackground_Changed);
            gradientBackgroundFocused.PropertyChanged -= new PropertyChangedEventHandler(GradientBackground_Changed);
        }

        /// <summary>
        /// Defines the icon position, if it was not defined yet.
        /// </summary>
        protected override Point IconDrawingPosition
        {
            get
            {
                // An explicit IconPosition always wins; without an icon the position is returned
                // as is, even when empty. Otherwise the position comes from ImageAlignment and the
                // icon's size.
                if (IconPosition.IsEmpty == false || ImageIcon == null)
                    return IconPosition;
                else
                    return GetImageDestBounds(ImageAlignment, false, ImageIcon.Size.Width, ImageIcon.Size.Height).Location;
            }
        }

        #endregion
    }
}
