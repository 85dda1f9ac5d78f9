using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;
using System.Windows.Forms;
using EvreRex.Common;
using EvreRex.Common.TextRenderer;
using EvreRex.Common.Drawing;
using EvreRex.Common.Layout;
using HardwareParameters = EvreRex.Common.HardwareParameters;


namespace EvreRex.TransparentControls
{
    /// <summary>
    /// The TButtonBase class
    /// </summary>
    public abstract class TButtonBase : DoubleBufferingControl
    {
        private PaintEventHandler m_Painted;
        /// <summary>
        /// Normal state
        /// </summary>
        protected Bitmap m_Image;
        /// <summary>
        /// Pressed state
        /// </summary>
        protected Bitmap m_ImagePressed;
        /// <summary>
        /// Disabled
        /// </summary>
        protected Bitmap m_ImageDisabled;
        /// <summary>
        /// Disabled pressed
        /// </summary>
        protected Bitmap m_ImageDisabledPressed;
        /// <summary>
        /// Focused state
        /// </summary>
        protected Bitmap m_ImageFocused;
        /// <summary>
        /// Focused pressed
        /// </summary>
        protected Bitmap m_ImageFocusedPressed;
        protected bool m_Pressed = false;
        protected bool m_Hover = false;
        private bool m_PreventFocus = false;
        private TextWrappingModes m_WrapperMode;
        private bool m_StretchImage = false;
        private Alignment m_ImageAlignment = Alignment.TopLeft;
        /// <summary>
        /// Indicates whether the control is painting.
        /// </summary>
        protected bool m_IsPainting;
        protected bool m_Initialization = true;
        /// <summary>
        /// Initializes a new instance of the <see cref="TButtonBase" /> class.
        /// </summary>
        public TButtonBase()
        {
            InitializeComponent();

            // The screen scale factor is detected before any margin or dimension is read. The
            // scaling helpers all depend on it.
            HardwareParameters.ScaleFactor.DetectResolutionSize(this.AutoScaleDimensions);

            // Transparent is the default checked by ShouldSerializeBackColor. Setting it goes
            // through the override, which disposes the still-empty caches.
            this.BackColor = Color.Transparent;
            this.Text = this.ControlText;
        }

        /// <summary>
        /// Raises the <see cref="E:EvreRex.TransparentControls.TButtonBase.Painted" />
        /// event.
        /// </summary>
        /// <param name="gr">The gr.</param>
        /// <param name="aLocation">the location of the control.</param>
        protected virtual void OnPainted(Graphics gr, Point aLocation)
        {
            if (m_Painted != null)
            {
                // The rectangle is the control's area in the coordinates given by aLocation, and
                // handlers receive it as the PaintEventArgs clip.
                Rectangle ClipRect = new Rectangle(aLocation.X, aLocation.Y, this.Width, this.Height);
                Region ClipRegion = new Region(ClipRect);
                try
                {
                    // Graphics.Clip stores its own copy of the region, so disposing ClipRegion in
                    // the finally block does not affect clipping for the handlers.
                    gr.Clip = ClipRegion;
                    m_Painted(this, new PaintEventArgs(gr, ClipRect));
                    // ResetClip is skipped when a handler throws. The region is still disposed,
                    // but the Graphics object keeps the clip for any later drawing.
                    gr.ResetClip();
                }
                finally
                {
                    ClipRegion.Dispose();
                }

            }
        }

        #region Textwrapping proterties and methods
        /// <summary>
        /// Gets or sets the wrapper mode.
        /// </summary>
        /// <value>The wrapper mode.</value>
        [Browsable(true), Category("Behavior"),
        Description("Specifies the mode how to wrap the text.")]
        public TextWrappingModes WrapperMode
        {
            get { return m_WrapperMode; }
            set
            {
                // Assigning the current value does nothing, which avoids needless rebuilds when
                // the designer replays properties.
                if (value != m_WrapperMode)
                {
                    m_WrapperMode = value;

                    // The wrap mode is baked into the cached bitmaps with the text. Each
                    // appearance setter follows the same rule: dispose the caches first, then
                    // redraw, so the redraw renders with the new value.
                    DisposeBitmaps();

                    RedrawBackground();
                }
            }
        }

        /// <summary>
        /// Determines whether [should serialize wrapper mode].
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if [should serialize wrapper mode]; otherwise, <c>false</c>.
        /// </returns>
        protected virtual bool ShouldSerializeWrapperMode()
        {
            return WrapperMode != TextWrappingModes.NoWrap;
        }

        /// <summary>
        /// Resets the wrapper mode.
        /// </summary>
        protected virtual void ResetWrapperMode()
        {
            this.WrapperMode = TextWrappingModes.NoWrap;
        }
        #endregion
        #region BackgroundOpacity propery

        /// <summary>
        /// Gets or sets the background opacity percent.
        /// </summary>
        /// <value>The background opacity percent.</value>
        public override byte BackgroundOpacityPercent
        {
            get { return base.BackgroundOpacityPercent; }
            set
            {
                // Background opacity is applied while rendering the cached bitmaps, so they must
                // be rebuilt.
                if (value != base.BackgroundOpacityPercent)
                {
                    base.BackgroundOpacityPercent = value;

                    DisposeBitmaps();

                    RedrawBackground();
                }
            }
        }
        #endregion
        #region Opacity property


        /// <summary>
        /// Specifies the opacity level of the control.
        /// </summary>
        /// <value>The opacity.</value>
        [Browsable(true), Category("Appearance"),
        Description("Specifies the opacity level.")]
        [Obsolete("Please use OpacityPercent instead.")]
        public byte Opacity
        {
            get { return OpacityPercent; }
            set { OpacityPercent = value; }
        }

        /// <summary>
        /// Determines whether [should serialize opacity].
        /// </summary>
        /// <returns>
        /// 	<c>false</c> if [should serialize opacity] obsolete and not used; otherwise, <c>false</c>.
        /// </returns>
        protected virtual bool ShouldSerializeOpacity()
        {
            // The obsolete property forwards to OpacityPercent and is never written out, so only
            // the new name persists.
            return false;
        }

        /// <summary>
        /// Resets the opacity percent.
        /// </summary>
        protected virtual void ResetOpacity()
        {
            this.Opacity = 100;
        }
        #endregion
        #region Image propery
        /// <summary>
        /// Specifies the bitmap of the control which is displayed in normal state
        /// </summary>
        /// <value>The image.</value>
        protected virtual Bitmap Image
        {
            get { return m_Image; }
            set
            {
                // Assigning a bitmap disposes the previous one, so the caller must not go on using
                // the old bitmap. Assigning the same instance again disposes it before storing it.
                DisposeImage();
                m_Image = value;
                RedrawBackground();
            }
        }

        /// <summary>
        /// Disposes the image.
        /// </summary>
        protected void DisposeImage()
        {
            DisposeObject(ref m_Image);
        }

        /// <summary>
        /// Disposes the image disabled.
        /// </summary>
        protected void DisposeImageDisabled()
        {
            DisposeObject(ref m_ImageDisabled);
        }

        /// <summary>
        /// Disposes the image disabled pressed.
        /// </summary>
        protected void DisposeImageDisabledPressed()
        {
            DisposeObject(ref m_ImageDisabledPressed);
        }

        /// <summary>
        /// Disposes the image focused.
        /// </summary>
        protected void DisposeImageFocused()
        {
            DisposeObject(ref m_ImageFocused);
        }

        /// <summary>
        /// Disposes the image focused pressed.
        /// </summary>
        protected void DisposeImageFocusedPressed()
        {
            DisposeObject(ref m_ImageFocusedPressed);
        }

        /// <summary>
        /// Disposes the image pressed.
        /// </summary>
        protected void DisposeImagePressed()
        {
            DisposeObject(ref m_ImagePressed);
        }

        /// <summary>
        /// Disposes the image icon.
        /// </summary>
        protected void DisposeImageIcon()
        {
            DisposeObject(ref m_ImageIcon);
        }

        /// <summary>
        /// Specifies the bitmap component of the control when the control is pressed
        /// </summary>
        /// <value>The image pressed.</value>
        protected virtual Bitmap ImagePressed
        {
            get { return m_ImagePressed; }
            set
            {
                DisposeImagePressed();
                m_ImagePressed = value;
                RedrawBackground();
            }
        }
        #endregion
        #region Icon properties
        private Point m_IconPosition = new Point(2, 2);
        /// <summary>
        /// Gets or sets the icon position.
        /// </summary>
        /// <value>The icon position.</value>
        [Browsable(true), Category("Icon"),
        Description("Specifies the Icon's position.")]
        public virtual Point IconPosition
        {
            get { return m_IconPosition; }
            set
            {
                // Point.Equals compares both coordinates, so the caches are discarded only when
                // the position really changes.
                if (!m_IconPosition.Equals(value))
                {
                    m_IconPosition = value;

                    DisposeBitmaps();

                    RedrawBackground();
                }
            }
        }

        /// <summary>
        /// Determines whether [should serialize icon position].
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if [should serialize icon position]; otherwise, <c>false</c>.
        /// </returns>
        protected virtual bool ShouldSerializeIconPosition()
        {
            // (2, 2) is the field's starting value, and only other positions are written to the
            // designer file.
            return (this.IconPosition.X != 2 || this.IconPosition.Y != 2);
        }

        /// <summary>
        /// Resets the icon position.
        /// </summary>
        protected virtual void ResetIconPosition()
        {
            this.IconPosition = new Point(2, 2);
        }

        /// <summary>
        /// Gets the dimension.
        /// </summary>
        /// <param name="rect"> The rect.</param>
        /// <returns>The dimension.</returns>
        private Rectangle GetDimension(Rectangle rect)
        {
            // Each coordinate is multiplied by the screen scale factor and truncated toward zero.
            // For example, with factor 1.5, (3, 5, 11, 21) becomes (4, 7, 16, 31).
            if (this.AutoScale)
            {
                return new Rectangle((int)(rect.X *
                                           HardwareParameters.ScaleFactor.ScaleDimensions.
                                                  Width),
                                     (int)(rect.Y *
                                           HardwareParameters.ScaleFactor.ScaleDimensions.
                                                  Height),
                                     (int)(rect.Width *
                                           HardwareParameters.ScaleFactor.ScaleDimensions.
                                                  Width),
                                     (int)(rect.Height *
                                           HardwareParameters.ScaleFactor.ScaleDimensions.
                                                  Height)
                    );
            }
            else
            {
                return rect;
            }
        }

        /// <summary>
        /// Gets the dimension2.
        /// </summary>
        /// <param name="rect"> The rect.</param>
        /// <returns>The dimension2.</returns>
        private Rectangle GetDimension2(Rectangle rect)
        {
            if (this.AutoScale)
            {
                // This is the inverse of GetDimension, dividing and truncating. A round trip can
                // lose a pixel. For example, 5 scaled by 1.5 gives 7, and 7 divided back gives 4.
                return new Rectangle((int)(rect.X /
                                           HardwareParameters.ScaleFactor.ScaleDimensions.
                                                  Width),
                                     (int)(rect.Y /
                                           HardwareParameters.ScaleFactor.ScaleDimensions.
                                                  Height),
                                     (int)(rect.Width /
                                           HardwareParameters.ScaleFactor.ScaleDimensions.
                                                  Width),
                                     (int)(rect.Height /
                                           HardwareParameters.ScaleFactor.ScaleDimensions.
                                                  Height)
                    );
            }
            else
            {
                return rect;
            }
        }

        /// <summary>
        /// Gets or sets the image icon.
        /// </summary>
        /// <value>The image icon.</value>
        protected PngImage ImageIcon
        {
            get { return m_ImageIcon; }
            set
            {
                // DisposeImageIcon disposes the current icon. Unlike the file and resx setters,
                // this one does not call RedrawBackground, so the new icon appears only on the
                // next redraw.
                DisposeImageIcon();
                DisposeBitmaps();
                m_ImageIcon = value;
            }
        }

        /// <summary>
        /// The icon image.
        /// </summary>
        protected PngImage m_ImageIcon;
        /// <summary>
        /// Specifies the bitmap of the Icon if it has one or another. This value is only used if control has an Icon.
        /// </summary>
        /// <value>The icon drawing position.</value>
        protected virtual Point IconDrawingPosition
        {
            get { return this.IconPosition; }
        }

        /// <summary>
        /// Gets or sets the image resx icon.
        /// </summary>
        /// <value>The image resx icon.</value>
        [Browsable(true), Category("Icon"),
        Editor("EvreRex.Common.FileResxEditor, EvreRex.Common.Designer.NET35, Version=3.5.0.1, Culture=neutral, PublicKeyToken=d07520d8a3e7b282", "System.Drawing.Design.UITypeEditor, System.Drawing, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a"),
        Description("Sets the Icon image to a resource stored in the currently executing assembly. The string is the resource name that is used to identify the image in the resource manifest.")]
        public string ImageResxIcon
        {
            get
            {
                if (this.ImageIcon != null)
                {
                    return this.ImageIcon.ImageFromResx;
                }
                else
                {
                    return string.Empty;
                }
            }
            set
            {
                // The old icon is disposed first, so setting null or an empty string leaves no
                // icon at all.
                this.DisposeImageIcon();

                // Null and empty strings are treated alike: both clear the icon.
                if ((value != null) && (value.Length > 0))
                {
                    this.ImageIcon = new PngImage();
                    // GetCallingAssembly is evaluated inside this setter. The assembly it returns
                    // depends on who invoked the property setter, such as the designer or
                    // serialised form code, and inlining can also affect it.
                    this.ImageIcon.SetImageFromResx(Assembly.GetCallingAssembly(), value);
                }

                this.RedrawBackground();
            }
        }

        /// <summary>
        /// Determines whether [should serialize image resx icon].
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if [should serialize image resx icon]; otherwise, <c>false</c>.
        /// </returns>
        protected virtual bool ShouldSerializeImageResxIcon()
        {
            return !string.IsNullOrEmpty(this.ImageResxIcon);
        }

        /// <summary>
        /// Resets the image resx icon.
        /// </summary>
        protected virtual void ResetImageResxIcon()
        {
            this.ImageResxIcon = string.Empty;
        }

        /// <summary>
        /// Gets or sets the image file icon.
        /// </summary>
        /// <value>The image file icon.</value>
        [Browsable(true), Category("Icon"),
        Editor("EvreRex.Common.FileEditor, EvreRex.Common.Designer.NET35, Version=3.5.0.1, Culture=neutral, PublicKeyToken=d07520d8a3e7b282", "System.Drawing.Design.UITypeEditor, System.Drawing, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a"),
        Description("Sets the Icon image to a file, specified by a path relative to the currently executing assembly's codebase (build output directory).")]
        public string ImageFileIcon
        {
            get
            {
                if (this.ImageIcon != null)
                {
                    return this.ImageIcon.ImageFromFile;
                }
                else
                {
                    return string.Empty;
                }
            }
            set
            {
                DisposeImageIcon();

                if ((value != null) && (value.Length > 0))
                {
                    this.ImageIcon = new PngImage();
                    // The path is passed as given to PngImage.ImageFromFile, and how it is
                    // resolved is decided there.
                    this.ImageIcon.ImageFromFile = value;
                }

                RedrawBackground();
            }
        }

        /// <summary>
        /// Determines whether [should serialize image file icon].
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if [should serialize image file icon]; otherwise, <c>false</c>.
        /// </returns>
        protected virtual bool ShouldSerializeImageFileIcon()
        {
            return !string.IsNullOrEmpty(this.ImageFileIcon);
        }

        /// <summary>
        /// Resets the image file icon.
        /// </summary>
        protected virtual void ResetImageFileIcon()
        {
            this.ImageFileIcon = string.Empty;
        }

        /// <summary>
        /// Gets or sets the image designer icon.
        /// </summary>
        /// <value>The image designer icon.</value>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        Browsable(false)]
        [Obsolete("Please remove this line, the control will use the ImageDesignerOnlyIcon property automatically. That is not serialized in e.g. From1.Designer.cs")]
        public virtual Bitmap ImageDesignerIcon
        {
            // This getter only reads the icon's designer picture, and the setter discards what it
            // is given, so old designer files still load.
            get { return this.ImageDesignerOnlyIcon; }
            set { }
        }

        /// <summary>
        /// Determines whether [should serialize image designer icon].
        /// </summary>
        /// <returns>
        /// 	<c>false</c> if [should serialize image designer icon] obsolete and not used; otherwise, <c>false</c>.
        /// </returns>
        protected virtual bool ShouldSerializeImageDesignerIcon()
        {
            return false;
        }

        /// <summary>
        /// Gets or sets the image designer only icon.
        /// </summary>
        /// <value>The image designer only icon.</value>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        Browsable(false)]
        [Obsolete("Please remove this line, the control will use the ImageIcon automatically. That is not serialized in e.g. From1.Designer.cs")]
        public virtual Bitmap ImageDesignerOnlyIcon
        {
            get
            {
                if (this.ImageIcon != null)
                {
                    return this.ImageIcon.ImageInDesignerOnly;
                }

                return null;
            }
            set { }
        }

        /// <summary>
        /// Determines whether [should serialize image designer only icon].
        /// </summary>
        /// <returns>
        /// 	<c>false</c> if [should serialize image designer only icon] obsolete and not used; otherwise, <c>false</c>.
        /// </returns>
        protected virtual bool ShouldSerializeImageDesignerOnlyIcon()
        {
            return false;
        }
        #endregion
        #region ImagesDisabled
        /// <summary>
        /// Specifies the bitmap component of the control when the control is disabled
        /// </summary>
        /// <value>The image disabled.</value>
        protected virtual Bitmap ImageDisabled
        {
            get { return m_ImageDisabled; }
            set
            {
                DisposeImageDisabled();
                m_ImageDisabled = value;
                RedrawBackground();
            }
        }
        /// <summary>
        /// Specifies the bitmap of the control when the control is disabled but it has been pressed
        /// </summary>
        /// <value>The image disabled pressed.</value>
        protected virtual Bitmap ImageDisabledPressed
        {
            get { return m_ImageDisabledPressed; }
            set
            {
                DisposeImageDisabledPressed();
                m_ImageDisabledPressed = value;
                RedrawBackground();
            }
        }
        #endregion
        #region Images focused
        /// <summary>
        /// Specifies the bitmap of the control when the control is focused
        /// </summary>
        /// <value>The image focused.</value>
        protected virtual Bitmap ImageFocused
        {
            get { return m_ImageFocused; }
            set
            {
                DisposeImageFocused();
                m_ImageFocused = value;
                RedrawBackground();
            }
        }
        /// <summary>
        /// Specifies the bitmap of the control when the control is focused and disabled
        /// </summary>
        /// <value>The image focused pressed.</value>
        protected virtual Bitmap ImageFocusedPressed
        {
            get { return m_ImageFocusedPressed; }
            set
            {
                DisposeImageFocusedPressed();
                m_ImageFocusedPressed = value;
                RedrawBackground();
            }
        }
        #endregion
        /// <summary>
        /// Gets a value indicating whether this instance is design mode.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is design mode; otherwise, <c>false</c>.
        /// </value>
        protected bool IsDesignMode
        {
            get
            {
                // This returns true whenever the process does not run on Windows CE, whether or
                // not a designer is hosting the control.
                return !(Environment.OSVersion.Platform == PlatformID.WinCE);
            }
        }

        #region Text Margin properties
        private int m_TextMarginLeft = 2;
        private int m_TextMarginRight = 2;
        private int m_TextMarginTop = 2;
        private int m_TextMarginBottom = 2;

        /// <summary>
        /// Gets or sets the left text margin.
        /// </summary>
        /// <value>The left text margin.</value>
        [Browsable(true), Category("Appearance"),
        Description("Specifies the left margin.")]
        public int TextMarginLeft
        {
            // The getter returns the scaled value from the unscaled field, so the value read can
            // differ from the value just set because of truncation.
            get { return getScalableDimension(this.m_TextMarginLeft); }
            set
            {
                int actSize = getUnScalableDimension(value);
                // The comparison is made on the unscaled value, so two inputs that truncate to the
                // same stored number cause no redraw.
                if (actSize != this.m_TextMarginLeft)
                {
                    this.m_TextMarginLeft = actSize;

                    this.DisposeBitmaps();

                    this.RedrawBackground();
                }
            }
        }

        /// <summary>
        /// Determines whether [should serialize text margin left].
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if [should serialize text margin left]; otherwise, <c>false</c>.
        /// </returns>
        protected virtual bool ShouldSerializeTextMarginLeft()
        {
            // This compares the raw field with the default of 2 in unscaled units, not the scaled
            // value the property returns.
            return this.m_TextMarginLeft != 2;
        }

        /// <summary>
        /// Resets the left text margin.
        /// </summary>
        protected virtual void ResetTextMarginLeft()
        {
            // Scaling 2 here is undone by the setter, which stores roughly 2. With fractional
            // factors, truncation can leave the field at 1, and then ShouldSerializeTextMarginLeft
            // still reports a change.
            this.TextMarginLeft = getScalableDimension(2);
        }

        /// <summary>
        /// Gets or sets the right text margin.
        /// </summary>
        /// <value>The right text margin.</value>
        [Browsable(true), Category("Appearance"),
        Description("Specifies the right margin.")]
        public int TextMarginRight
        {
            get { return getScalableDimension(this.m_TextMarginRight); }
            set
            {
                int actSize = getUnScalableDimension(value);
                if (actSize != this.m_TextMarginRight)
                {
                    this.m_TextMarginRight = actSize;

                    this.DisposeBitmaps();

                    this.RedrawBackground();
                }
            }
        }

        /// <summary>
        /// Determines whether [should serialize text margin right].
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if [should serialize text margin right]; otherwise, <c>false</c>.
        /// </returns>
        protected virtual bool ShouldSerializeTextMarginRight()
        {
            return this.m_TextMarginRight != 2;
        }

        /// <summary>
        /// Resets the right text margin.
        /// </summary>
        protected virtual void ResetTextMarginRight()
        {
            this.TextMarginRight = getScalableDimension(2);
        }

        /// <summary>
        /// Gets or sets the top text margin.
        /// </summary>
        /// <value>The top text margin.</value>
        [Browsable(true), Category("Appearance"),
        Description("Specifies the top margin.")]
        public int TextMarginTop
        {
            // Top and bottom margins use the height factor, while left and right use the width
            // factor.
            get { return getScalableDimension2(this.m_TextMarginTop); }
            set
            {
                int actSize = getUnScalableDimension2(value);
                if (actSize != this.m_TextMarginTop)
                {
                    this.m_TextMarginTop = actSize;

                    this.DisposeBitmaps();

                    this.RedrawBackground();
                }
            }
        }

        /// <summary>
        /// Determines whether [should serialize text margin top].
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if [should serialize text margin top]; otherwise, <c>false</c>.
        /// </returns>
        protected virtual bool ShouldSerializeTextMarginTop()
        {
            return this.m_TextMarginTop != 2;
        }

        /// <summary>
        /// Resets the top text margin.
        /// </summary>
        protected virtual void ResetTextMarginTop()
        {
            this.TextMarginTop = getScalableDimension2(2);
        }

        /// <summary>
        /// Gets or sets the bottom text margin.
        /// </summary>
        /// <value>The bottom text margin.</value>
        [Browsable(true), Category("Appearance"),
        Description("Specifies the bottom margin.")]
        public int TextMarginBottom
        {
            get { return getScalableDimension2(this.m_TextMarginBottom); }
            set
            {
                int actSize = getUnScalableDimension2(value);
                if (actSize != this.m_TextMarginBottom)
                {
                    this.m_TextMarginBottom = actSize;
                    this.DisposeBitmaps();

                    this.RedrawBackground();
                }
            }
        }

        /// <summary>
        /// Determines whether [should serialize text margin bottom].
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if [should serialize text margin bottom]; otherwise, <c>false</c>.
        /// </returns>
        protected virtual bool ShouldSerializeTextMarginBottom()
        {
            return this.m_TextMarginBottom != 2;
        }

        /// <summary>
        /// Resets the bottom text margin.
        /// </summary>
        protected virtual void ResetTextMarginBottom()
        {
            this.TextMarginBottom = getScalableDimension2(2);
        }

        #endregion
        #region Other properties
        /// <summary>
        /// Gets or sets the image-alignment.
        /// </summary>
        /// <value>The image alignment.</value>
        [Browsable(true), Category("Image"), Description("Gets or sets the image's position.")]
        public Alignment ImageAlignment
        {
            get { return m_ImageAlignment; }
            set
            {
                if (m_ImageAlignment != value)
                {
                    m_ImageAlignment = value;
                    this.DisposeBitmaps();
                    RedrawBackground();
                }

            }
        }

        /// <summary>
        /// Determines whether [should serialize image alignment].
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if [should serialize image alignment]; otherwise, <c>false</c>.
        /// </returns>
        protected virtual bool ShouldSerializeImageAlignment()
        {
            return this.ImageAlignment != Alignment.TopLeft;
        }

        /// <summary>
        /// Resets the image alignment.
        /// </summary>
        protected virtual void ResetImageAlignment()
        {
            this.ImageAlignment = Alignment.TopLeft;
        }

        /// <summary>
        /// Gets or sets a value indicating whether prevent focus is set
        /// If this is true, the control does not get focus with the first click,
        /// only when the control already has focus.
        /// </summary>
        /// <value><c>true</c> if [prevent focus]; otherwise, <c>false</c>.</value>
        [Browsable(true), Category("Behavior"),
        Description("Specifies whether the control should get focus on click. If it is true the control does not get focus.")]
        public bool PreventFocus
        {
            get { return m_PreventFocus; }
            set { m_PreventFocus = value; }
        }

        /// <summary>
        /// Determines whether [should serialize prevent focus].
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if [should serialize prevent focus]; otherwise, <c>false</c>.
        /// </returns>
        protected virtual bool ShouldSerializePreventFocus()
        {
            return this.PreventFocus;
        }

        /// <summary>
        /// Resets the prevent focus.
        /// </summary>
        protected virtual void ResetPreventFocus()
        {
            this.PreventFocus = false;
        }

        private bool m_AutoScale = true;

        /// <summary>
        /// Gets or sets a value indicating whether [auto scale].
        /// </summary>
        /// <value><c>true</c> if [auto scale]; otherwise, <c>false</c>.</value>
        [Browsable(true), Category("Appearance"),
        Description("Enables or disables auto-scaling.")]
        public bool AutoScale
        {
            get { return m_AutoScale; }
            set { m_AutoScale = value; }
        }

        /// <summary>
        /// Determines whether [should serialize auto scale].
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if [should serialize auto scale]; otherwise, <c>false</c>.
        /// </returns>
        protected virtual bool ShouldSerializeAutoScale()
        {
            return !AutoScale;
        }

        /// <summary>
        /// Resets the auto scale.
        /// </summary>
        protected virtual void ResetAutoScale()
        {
            this.AutoScale = true;
        }

        /// <summary>
        /// Gets or sets a value indicating whether [stretch image].
        /// </summary>
        /// <value><c>true</c> if [stretch image]; otherwise, <c>false</c>.</value>
        [Browsable(true), Category("Appearance"),
        Description("Enables or disables stretching image.")]
        public bool StretchImage
        {
            get { return m_StretchImage; }
            set
            {
                // Unlike most setters, there is no equality check, so setting the same value still
                // discards and rebuilds every cached bitmap.
                m_StretchImage = value;
                this.DisposeBitmaps();
                this.RedrawBackground();
            }
        }

        /// <summary>
        /// Determines whether [should serialize stretch image].
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if [should serialize stretch image]; otherwise, <c>false</c>.
        /// </returns>
        protected virtual bool ShouldSerializeStretchImage()
        {
            return this.StretchImage;
        }

        /// <summary>
        /// Resets the stretch image.
        /// </summary>
        protected virtual void ResetStretchImage()
        {
            this.StretchImage = false;
        }

        #endregion
        #region Control Properties
        /// <summary>
        /// Gets or sets the foreground color.
        /// </summary>
        /// <value>The color of the foreground.</value>
        public override Color ForeColor
        {
            get { return base.ForeColor; }
            set
            {
                if (value != base.ForeColor)
                {
                    base.ForeColor = value;
                    DisposeBitmaps();
                    RedrawBackground();
                }
            }
        }

        /// <summary>
        /// Gets or sets the text associated with the control.
        /// </summary>
        /// <returns>The text associated with this control.</returns>
        [BrowsableAttribute(true),
        DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Visible),
        EditorBrowsableAttribute(EditorBrowsableState.Always)
        ]
        public override string Text
        {
            get { return base.Text; }
            set { base.Text = value; }
        }

        /// <summary>
        /// Determines whether [should serialize text].
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if [should serialize text]; otherwise, <c>false</c>.
        /// </returns>
        protected virtual bool ShouldSerializeText()
        {
            // Text is always written to the designer file, even when it equals the default
            // class-name text.
            return true;
        }
        /// <summary>
        /// Resets the text.
        /// </summary>
        protected virtual void ResetText()
        {
            this.Text = this.ControlText;
        }

        /// <summary>
        /// Gets or sets the font of the text displayed by the control.
        /// </summary>
        /// <returns>The <see cref="T:System.Drawing.Font"/> to apply to the text displayed by the control.</returns>
        public override Font Font
        {
            get { return base.Font; }
            set
            {
                // Use .NET CF version of Font.Equals
                if (!base.Font.Equals(value))
                {
                    base.Font = value;
                    DisposeBitmaps();
                    RedrawBackground();
                }
            }
        }

        /// <summary>
        /// Gets or sets the background color for the control
        /// </summary>
        /// <returns>The background <see cref="T:System.Drawing.Color"/> for
        /// the control.</returns>
        /// <PermissionSet>
        /// 	<IPermission class="System.Security.Permissions.EnvironmentPermission, mscorlib, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Read="USERNAME"/>
        /// 	<IPermission class="System.Security.Permissions.FileIOPermission, mscorlib, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Write="$(KnownModuleDir)\Microsoft.WindowsCE.Forms.dll"/>
        /// </PermissionSet>
        [BrowsableAttribute(true),
        DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Visible),
        EditorBrowsableAttribute(EditorBrowsableState.Always)
        ]
        public override Color BackColor
        {
            get { return base.BackColor; }
            set
            {
                if (value != base.BackColor)
                {
                    base.BackColor = value;
                    DisposeBitmaps();
                    RedrawBackground();
                }
            }
        }

        /// <summary>
        /// Determines whether [should serialize back color].
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if [should serialize back color]; otherwise, <c>false</c>.
        /// </returns>
        protected virtual bool ShouldSerializeBackColor()
        {
            return !Color.Transparent.Equals(this.BackColor);
        }

        /// <summary>
        /// Resets the back color.
        /// </summary>
        protected virtual void ResetBackColor()
        {
            this.BackColor = Color.Transparent;
        }

        /// <summary>
        /// Gets or sets text alignment on the horizontal plane.
        /// </summary>
        /// <value>One of the property values based on the <see cref="T:System.Drawing.StringAlignment"/>
        /// enumeration.</value>
        [Browsable(true), Category("Appearance"),
         Description("Gets or sets text alignment on the horizontal plane.")]
        [Obsolete("Please use TextAlignment property instead.")]
        public StringAlignment TextAlignHorizontal
        {
            get
            {
                // Each nine-way alignment maps to its column: left maps to Near, center to Center,
                // and anything else to Far.
                if (this.TextAlignment == Alignment.BottomLeft ||
                    this.TextAlignment == Alignment.CenterLeft ||
                    this.TextAlignment == Alignment.TopLeft)
                {
                    return StringAlignment.Near;
                }
                if (this.TextAlignment == Alignment.BottomCenter ||
                    this.TextAlignment == Alignment.CenterCenter ||
                    this.TextAlignment == Alignment.TopCenter)
                {
                    return StringAlignment.Center;
                }
                return StringAlignment.Far;
            }
            set
            {
                // The row of the current TextAlignment is kept and only the column changes. For
                // example, BottomCenter set to Near becomes BottomLeft.
                if (value == StringAlignment.Near)
                {
                    if (this.TextAlignment == Alignment.BottomCenter ||
                        this.TextAlignment == Alignment.BottomLeft ||
                        this.TextAlignment == Alignment.BottomRight)
                    {
                        this.TextAlignment = Alignment.BottomLeft;
                        return;
                    }
                    if (this.TextAlignment == Alignment.CenterCenter ||
                        this.TextAlignment == Alignment.CenterLeft ||
                        this.TextAlignment == Alignment.CenterRight)
                    {
                        this.TextAlignment = Alignment.CenterLeft;
                        return;
                    }

                    this.TextAlignment = Alignment.TopLeft;

                    return;
                }
                else
                {
                    if (value == StringAlignment.Center)
                    {
                        if (this.TextAlignment == Alignment.BottomCenter ||
                            this.TextAlignment == Alignment.BottomLeft ||
                            this.TextAlignment == Alignment.BottomRight)
                        {
                            this.TextAlignment = Alignment.BottomCenter;
                            return;
                        }
                        if (this.TextAlignment == Alignment.CenterCenter ||
                            this.TextAlignment == Alignment.CenterLeft ||
                            this.TextAlignment == Alignment.CenterRight)
                        {
                            this.TextAlignment = Alignment.CenterCenter;
                            return;
                        }

                        this.TextAlignment = Alignment.TopCenter;

                        return;
                    }
                    else
                    {
                        if (this.TextAlignment == Alignment.BottomCenter ||
                            this.TextAlignment == Alignment.BottomLeft ||
                            this.TextAlignment == Alignment.BottomRight)
                        {
                            this.TextAlignment = Alignment.BottomRight;
                            return;
                        }
                        if (this.TextAlignment == Alignment.CenterCenter ||
                            this.TextAlignment == Alignment.CenterLeft ||
                            this.TextAlignment == Alignment.CenterRight)
                        {
                            this.TextAlignment = Alignment.CenterRight;
                            return;
                        }

                        this.TextAlignment = Alignment.TopRight;

                        return;
                    }

                }

            }
        }
        /// <summary>
        /// Determines whether [should serialize text align horizontal].
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if [should serialize text align horizontal]; otherwise, <c>false</c>.
        /// </returns>
        protected virtual bool ShouldSerializeTextAlignHorizontal()
        {
            // Neither obsolete split property is ever serialised. TextAlignment alone carries the
            // value.
            return false;
        }

        /// <summary>
        /// Resets the text align horizontal.
        /// </summary>
        public virtual void ResetTextAlignHorizontal()
        {

            // Resetting keeps the row and moves the column to center.
            if (this.TextAlignment == Alignment.BottomCenter ||
                this.TextAlignment == Alignment.BottomLeft ||
                this.TextAlignment == Alignment.BottomRight)
            {
                this.TextAlignment = Alignment.BottomCenter;
                return;
            }
            if (this.TextAlignment == Alignment.CenterCenter ||
                this.TextAlignment == Alignment.CenterLeft ||
                this.TextAlignment == Alignment.CenterRight)
            {
                this.TextAlignment = Alignment.CenterCenter;
                return;
            }

            this.TextAlignment = Alignment.TopCenter;
            return;

        }

        /// <summary>
        /// Gets or sets text alignment on the vertical plane.
        /// </summary>
        /// <value>One of the property values based on the <see cref="T:System.Drawing.StringAlignment"/>
        /// enumeration.</value>
        [Browsable(true), Category("Appearance"),
        Description("Gets or sets text alignment on the vertical plane.")]
        [Obsolete("Please use TextAlignment property instead.")]
        public StringAlignment TextAlignVertical
        {

            get
            {
                if (this.TextAlignment == Alignment.TopCenter ||
                    this.TextAlignment == Alignment.TopLeft ||
                    this.TextAlignment == Alignment.TopRight)
                {
                    return StringAlignment.Near;
                }
                if (this.TextAlignment == Alignment.CenterCenter ||
                    this.TextAlignment == Alignment.CenterLeft ||
                    this.TextAlignment == Alignment.CenterRight)
                {
                    return StringAlignment.Center;
                }
                return StringAlignment.Far;
            }
            set
            {
                if (value == StringAlignment.Near)
                {
                    // The column of the current alignment is kept and only the row changes. For
                    // example, CenterLeft set to Near becomes TopLeft.
                    if (this.TextAlignment == Alignment.TopCenter ||
                        this.TextAlignment == Alignment.CenterCenter ||
                        this.TextAlignment == Alignment.BottomCenter)
                    {
                        this.TextAlignment = Alignment.TopCenter;
                        return;
                    }
                    if (this.TextAlignment == Alignment.TopLeft ||
                        this.TextAlignment == Alignment.CenterLeft ||
                        this.TextAlignment == Alignment.BottomLeft)
                    {
                        this.TextAlignment = Alignment.TopLeft;
                        return;
                    }
                    else
                    {
                        this.TextAlignment = Alignment.TopRight;
                        return;
                    }

                }
                else
                {
                    if (value == StringAlignment.Center)
                    {
                        if (this.TextAlignment == Alignment.TopCenter ||
                        this.TextAlignment == Alignment.CenterCenter ||
                        this.TextAlignment == Alignment.BottomCenter)
                        {
                            this.TextAlignment = Alignment.CenterCenter;
                            return;
                        }
                        if (this.TextAlignment == Alignment.TopLeft ||
                            this.TextAlignment == Alignment.CenterLeft ||
                            this.TextAlignment == Alignment.BottomLeft)
                        {
                            this.TextAlignment = Alignment.CenterLeft;
                            return;
                        }
                        else
                        {
                            this.TextAlignment = Alignment.CenterRight;
                            return;
                        }

                    }
                    else
                    {
                        if (this.TextAlignment == Alignment.TopCenter ||
                        this.TextAlignment == Alignment.CenterCenter ||
                        this.TextAlignment == Alignment.BottomCenter)
                        {
                            this.TextAlignment = Alignment.BottomCenter;
                            return;
                        }
                        if (this.TextAlignment == Alignment.TopLeft ||
                            this.TextAlignment == Alignment.CenterLeft ||
                            this.TextAlignment == Alignment.BottomLeft)
                        {
                            this.TextAlignment = Alignment.BottomLeft;
                            return;
                        }
                        else
                        {
                            this.TextAlignment = Alignment.BottomRight;
                            return;
                        }
                    }

                }

            }
        }
        /// <summary>
        /// Determines whether [should serialize text align vertical].
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if [should serialize text align vertical]; otherwise, <c>false</c>.
        /// </returns>
        protected virtual bool ShouldSerializeTextAlignVertical()
        {
            return false;
        }

        /// <summary>
        /// Resets the text align vertical.
        /// </summary>
        public virtual void ResetTextAlignVertical()
        {

            // Resetting keeps the column and moves the row to center.
            if (this.TextAlignment == Alignment.TopCenter ||
                    this.TextAlignment == Alignment.CenterCenter ||
                    this.TextAlignment == Alignment.BottomCenter)
            {
                this.TextAlignment = Alignment.CenterCenter;
                return;
            }
            if (this.TextAlignment == Alignment.TopLeft ||
                this.TextAlignment == Alignment.CenterLeft ||
                this.TextAlignment == Alignment.BottomLeft)
            {
                this.TextAlignment = Alignment.CenterLeft;
                return;
            }
            else
            {
                this.TextAlignment = Alignment.CenterRight;
                return;
            }
        }

        private Alignment m_TextAlignment = Alignment.CenterCenter;

        /// <summary>
        /// Gets or sets the alignment of text.
        /// </summary>
        /// <value>The text alignment.</value>
        [Browsable(true), Category("Appearance"),
        Description("Gets or sets the alignment of the text.")]
        public Alignment TextAlignment
        {
            get { return this.m_TextAlignment; }
            set
            {
                // Equal values are ignored. Otherwise the caches are rebuilt, since text placement
                // is baked into them.
                if (this.m_TextAlignment != value)
                {
                    this.m_TextAlignment = value;
                    this.DisposeBitmaps();
                    this.RedrawBackground();
                }
            }
        }

        /// <summary>
        /// Determines whether [should serialize text alignment].
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if [should serialize text alignment]; otherwise, <c>false</c>.
        /// </returns>
        protected virtual bool ShouldSerializeTextAlignment()
        {
            return this.TextAlignment != Alignment.CenterCenter;
        }

        /// <summary>
        /// Resets the text alignment.
        /// </summary>
        protected virtual void ResetTextAlignment()
        {
            this.TextAlignment = Alignment.CenterCenter;
        }

        /// <summary>
        /// Gets or sets the control text.
        /// </summary>
        /// <value>The control text.</value>
        protected virtual string ControlText
        {
            // The default text is the class name. The constructor assigns it, so a new button
            // shows its type name until the text is changed.
            get { return GetType().Name; }
        }
        #endregion Control Properties
        #region Draw methods
        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.EnabledChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
        protected override void OnEnabledChanged(EventArgs e)
        {
            // Enabled state changes only which cached bitmap is selected, so a redraw is enough
            // here. Nothing is disposed.
            base.OnEnabledChanged(e);
            RedrawBackground();
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.Resize"/> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
        protected override void OnResize(EventArgs e)
        {
            // The cached bitmaps include part of the parent background taken at the current
            // position and size. Any change to either makes them stale, so they are thrown away.
            if (this.m_OldSize != this.Size ||
                this.m_OldLocation != this.Location)
            {
                DisposeBitmaps();
            }
            base.OnResize(e);
        }
        /// <summary>
        /// Raises the <see cref="E:ParentGraphicsChanged"/> event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="args">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected override void OnParentGraphicsChanged(object sender, EventArgs args)
        {
            // A new parent surface invalidates the transparent background baked into every cached
            // bitmap.
            DisposeBitmaps();
            base.OnParentGraphicsChanged(sender, args);
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.TextChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
        protected override void OnTextChanged(EventArgs e)
        {
            // The text is baked into each cached bitmap, so every text change must drop and
            // rebuild them.
            base.OnTextChanged(e);
            this.DisposeBitmaps();
            this.RedrawBackground();
        }

        /// <summary>
        /// Disposes the bitmaps.
        /// </summary>
        protected virtual void DisposeBitmaps()
        {
            // Only the six state bitmaps are released. m_ImageIcon and any PngImage sources a
            // subclass holds survive, so the bitmaps can be rebuilt from them.
            DisposeObject(ref this.m_Image);
            DisposeObject(ref this.m_ImageDisabled);
            DisposeObject(ref this.m_ImagePressed);
            DisposeObject(ref this.m_ImageDisabledPressed);
            DisposeObject(ref this.m_ImageFocused);
            DisposeObject(ref this.m_ImageFocusedPressed);
        }

        /// <summary>
        /// Disposes the object.
        /// </summary>
        /// <typeparam name="T">The type of the object.</typeparam>
        /// <param name="disposableObject">The disposable object.</param>
        protected void DisposeObject<T>(ref T disposableObject) where T : class, IDisposable
        {
            // After the call the caller's variable is null, so a second call, or a call on an
            // already-empty slot, does nothing.
            if (disposableObject != null)
            {
                disposableObject.Dispose();
                disposableObject = null;
            }
        }

        /// <summary>
        /// Contains the specified x.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <returns>returns true if this point are within the client rectangle</returns>
        protected bool Contains(int x, int y)
        {
            // Any exception from reading ClientRectangle is swallowed and reported as outside the
            // control.
            bool contains = false;
            try
            {
                contains = ClientRectangle.Contains(x, y);
            }
            catch (Exception)
            {
            }
            return contains;
        }

        /// <summary>
        /// Raises the <see cref="E:Draw"/> event.
        /// </summary>
        /// <param name="gxBack">The Graphics object to draw on.</param>
        protected override void Draw(Graphics gxBack)
        {
            // Clearing m_Initialization on the first Draw marks that at least one paint has
            // happened. Subclasses can read this protected flag to tell construction from normal
            // operation.
            this.m_Initialization = false;
            // Draw the image first
            Bitmap Img = CurrentImage;
            if (Img != null)
            {
                gxBack.DrawImage(Img, 0, 0);
            }

            // Painted handlers run after the bitmap, so whatever they draw lands on top of it. The
            // clip rectangle uses this.Location rather than the origin, which matters whenever
            // gxBack is the parent's surface.
            OnPainted(gxBack, this.Location);

        }

        /// <summary>
        /// Draws the back ground.
        /// </summary>
        /// <param name="gxBack">The graphics object to draw on.</param>
        protected override void DrawBackGround(Graphics gxBack)
        {
            // With a transparent back colour nothing is cleared, so the parent background already
            // drawn shows through.
            if (this.BackColor != Color.Transparent)
            {
                gxBack.Clear(this.BackColor);
            }
        }

        /// <summary>
        /// Redraws the background.
        /// </summary>
        public override void RedrawParentBackground()
        {
            // The parent background is baked into every cached bitmap, so the caches must be
            // dropped before the base class repaints.
            this.DisposeBitmaps();
            base.RedrawParentBackground();
        }

        /// <summary>
        /// Draws the icon.
        /// </summary>
        /// <param name="g">The Graphics to draw on.</param>
        protected virtual void DrawIcon(Graphics g)
        {
            if (this.ImageIcon != null)
            {
                // The icon is drawn at its own size at IconDrawingPosition. Subclasses can
                // override that position, and the default is IconPosition.
                this.ImageIcon.Draw(g, new Rectangle(this.IconDrawingPosition.X, this.IconDrawingPosition.Y,
                                                     this.ImageIcon.Size.Width, this.ImageIcon.Size.Height));
            }
        }

        /// <summary>
        /// Gets the image of the control based on the current state of the control.
        /// </summary>
        /// <value>The image.</value>
        protected virtual Bitmap CurrentImage
        {
            // The state checks run in a fixed order, and each step falls back to the normal bitmap
            // when a state bitmap is missing. A disabled bitmap wins over everything else. Next
            // comes the pressed state, which counts only while the pointer is also over the
            // control. Focus is checked last. If only m_Image is set, it is returned in every
            // state, including null when nothing has been rendered yet.
            get
            {
                // When the control is disabled but no disabled bitmap is cached, this falls
                // through to the pressed and focused rules below. A disabled button can therefore
                // still show a pressed or focused picture.
                if ((Enabled == false) && (m_ImageDisabled != null))
                    return m_ImageDisabled;

                // Pressing alone is not enough here. m_Hover must also be true, so dragging off
                // the control while held shows the unpressed picture again.
                if (m_Pressed && m_Hover)
                {
                    if (Focused && m_ImageFocusedPressed != null)
                        return m_ImageFocusedPressed;
                    if (m_ImagePressed != null)
                        return m_ImagePressed;
                    return m_Image;
                }

                // This branch is entered only when a focused bitmap exists. That is why the null
                // check on m_ImageFocused inside it always succeeds, and the m_Image return below
                // it is never reached.
                if (Focused && m_ImageFocused != null)
                {
                    // This is reached when m_Pressed is true but m_Hover is false. The
                    // focused-pressed picture is still shown in that case, unlike the unfocused
                    // path above.
                    if (m_Pressed && m_ImageFocusedPressed != null)
                        return m_ImageFocusedPressed;
                    if (m_ImageFocused != null)
                        return m_ImageFocused;
                    return m_Image;
                }
                return m_Image;
            }
        }

        /// <summary>
        /// Draws the text.
        /// </summary>
        /// <param name="gr">The Graphics to draw on.</param>
        protected virtual void DrawText(Graphics gr)
        {
            // Empty text skips both the clip region and the wrapper call altogether.
            if (Text != null && Text.Length > 0)
            {
                Rectangle rtClip = GetTextBound();
                Region ClipRegion = new Region(rtClip);
                try
                {
                    // Clipping to the margin rectangle keeps wrapped lines that overflow it from
                    // painting over the margins.
                    gr.Clip = ClipRegion;
                    TextWrapper.DrawText(gr, rtClip, Text, Font, ForeColor, this.TextAlignment, m_WrapperMode);
                    // As in OnPainted, the clip is reset only when drawing succeeds. The region
                    // itself is always disposed.
                    gr.ResetClip();
                }
                finally
                {
                    ClipRegion.Dispose();
                }

            }
        }

        /// <summary>
        /// Gets the bound of the text. This bounds can be different from the full
        /// client area if the margins are set.
        /// </summary>
        /// <returns></returns>
        protected virtual Rectangle GetTextBound()
        {
            // The text area is the client area shrunk by the four scaled margins. For example, an
            // 80x40 control with all margins at 2 gives (2, 2, 76, 36). Margins larger than the
            // control give a zero or negative width or height.
            return new Rectangle(TextMarginLeft, TextMarginTop,
                                 Width - TextMarginLeft - TextMarginRight,
                                 Height - TextMarginTop - TextMarginBottom);
        }

        /// <summary>
        /// Gets the image destination bounds.
        /// </summary>
        /// <param name="imageAlignment">The image alignment.</param>
        /// <param name="stretchImage">if set to <c>true</c> [stretch image].</param>
        /// <param name="imageWidth">Width of the image.</param>
        /// <param name="imageHeight">Height of the image.</param>
        /// <returns></returns>
        protected virtual Rectangle GetImageDestBounds(Alignment imageAlignment, bool stretchImage, int imageWidth, int imageHeight)
        {
            // With stretching, the PNG's own size is ignored and the result is always the full
            // control rectangle.
            if (stretchImage)
            {
                return new Rectangle(0, 0, this.Width, this.Height);
            }
            // A horizontal or vertical "left" or "top" alignment leaves x or y at 0. Only center
            // and right/bottom values move the picture.
            int x = 0;
            int y = 0;
            if (imageAlignment == Alignment.TopCenter ||
                imageAlignment == Alignment.CenterCenter ||
                imageAlignment == Alignment.BottomCenter)
            {
                // Integer division rounds toward zero. For example, a control 100 wide with an
                // image 41 wide gives x = 29. An image wider than the control gives a negative x,
                // so the image is cut evenly on both sides.
                x = (this.Width - imageWidth) / 2;
            }

            if (imageAlignment == Alignment.TopRight ||
                imageAlignment == Alignment.CenterRight ||
                imageAlignment == Alignment.BottomRight)
            {
                // This gives a right-aligned image, for example x = 100 - 40 = 60. An image wider
                // than the control gives x below zero and is cut on the left.
                x = this.Width - imageWidth;
            }

            if (imageAlignment == Alignment.CenterLeft ||
                imageAlignment == Alignment.CenterCenter ||
                imageAlignment == Alignment.CenterRight)
            {
                y = (this.Height - imageHeight) / 2;
            }

            if (imageAlignment == Alignment.BottomLeft ||
                imageAlignment == Alignment.BottomCenter ||
                imageAlignment == Alignment.BottomRight)
            {
                y = this.Height - imageHeight;
            }

            return new Rectangle(x, y, imageWidth, imageHeight);

        }

        /// <summary>
        /// Scales the control.
        /// </summary>
        /// <param name="factor">The factor.</param>
        /// <param name="specified">The specified.</param>
        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            // With AutoScale off, form scaling is ignored entirely, so size and location keep
            // their designed values.
            if (m_AutoScale)
            {
                base.ScaleControl(factor, specified);
            }
        }

        /// <summary>
        /// Loads the PNG image resx from assembly.
        /// </summary>
        /// <param name="destinationPngImage">The destination PNG image.</param>
        /// <param name="sourceAssembly">The source assembly.</param>
        /// <param name="resourceName">Name of the resource.</param>
        protected void LoadPngImageResxFromAssembly(ref PngImage destinationPngImage,
            Assembly sourceAssembly, string resourceName)
        {
            // remove the previous picture
            this.DisposeObject(ref destinationPngImage);

            if (!string.IsNullOrEmpty(resourceName))
            {
                // Null or empty names leave the destination null after the old picture is
                // disposed.
                destinationPngImage = new PngImage();
                destinationPngImage.SetImageFromResx(sourceAssembly, resourceName);
            }
        }

        /// <summary>
        /// Loads the image from byte array.
        /// </summary>
        /// <param name="sourceArray">The source array.</param>
        /// <param name="destinationPngImage">The destination PNG image.</param>
        protected void LoadImageFromByteArray(byte[] sourceArray, ref PngImage destinationPngImage)
        {
            // A null or empty array returns before anything is disposed, and the previous picture
            // stays.
            if (sourceArray == null || sourceArray.Length < 1)
            {
                return;
            }

            // IsDesignMode is true on every platform except Windows CE, so the byte array is
            // loaded only when running on Windows CE. Elsewhere the destination keeps whatever it
            // held before.
            if (!IsDesignMode)
            {
                // remove the previous picture
                this.DisposeObject(ref destinationPngImage);

                // The new PngImage is assigned before loading. If loading throws, the message box
                // is shown and the caller still receives this instance.
                destinationPngImage = new PngImage();
                try
                {
                    destinationPngImage.LoadImageFromArray(sourceArray);
                }
                catch
                {
                    MessageBox.Show("The PNG format doesn't recognized!");
                }
            }
        }

        #endregion Draw methods

        /// <summary>
        /// Reinitializes the background, The cached bitmaps are discarded.
        /// </summary>
        public override void Refresh()
        {
            DisposeBitmaps();
            RedrawBackground();
            base.Refresh();
        }

        /// <summary>
        /// Forces the control to refresh itself; the parent is not renewed.
        /// </summary>
        /// <param name="aClearBackBuffer">If set to <c>true</c> [a clear back buffer].</param>
        public void Refresh(bool aClearBackBuffer)
        {
            if (aClearBackBuffer)
            {
                DisposeBitmaps();
                RedrawBackground();
            }
            base.Refresh();
        }

        /// <summary>
        /// Searches the resource in an assembly. In some cases the resources in the assemblies are compiled like
        /// e.g. TButtons.PLAY.png
        /// These resources are requested with PLAY.png only. This SearchResource method can be use to find the correct resource in the assembly.
        /// If more than one resource is found, the first found is used as a fallback. The method returns the original name if no resource matches.
        /// </summary>
        /// <param name="assembly">The assembly.</param>
        /// <param name="aResourceName">The resource name.</param>
        /// <returns></returns>
        protected string SearchResource(Assembly assembly, string aResourceName)
        {
            // GetManifestResourceNames returns names in assembly order, and the first name that
            // contains aResourceName as a substring is returned at once. If a longer name
            // containing it comes before an exact match, that longer name wins. For example,
            // "PLAY.png" could resolve to "TButtons.PLAY.png" ahead of a later "PLAY.png".
            foreach (var anItemInTheList in assembly.GetManifestResourceNames())
            {
                if (anItemInTheList.Equals(aResourceName))
                {
                    // actresource name found, is it the same - return
                    return aResourceName;
                }
                // e.g. TButtons.PLAY.png contains PLAY.png
                if (anItemInTheList.IndexOf(aResourceName) > -1)
                {
                    return anItemInTheList;
                }
            }
            // No match leaves the name unchanged, so the caller's later resource lookup decides
            // what happens when it is missing.
            return aResourceName;
        }

        /// <summary>
        /// Sets the image of a png from a file string -
        /// calls properties of the controls to set the images too.
        /// For Image properties the buffer is used.
        /// </summary>
        /// <param name="pngImageRef">The PNG image.</param>
        /// <param name="bufferImage">The buffer image.</param>
        /// <param name="fileName">Name of the file.</param>
        protected void SetPngImageFromFileString(ref PngImage pngImageRef, ref Bitmap bufferImage, string fileName)
        {
            // remove the previous picture
            this.DisposeObject(ref pngImageRef);

            // The PNG source and its cached buffer bitmap are both dropped, so the buffer is
            // rendered again from the new file on the next draw.
            if (!string.IsNullOrEmpty(fileName))
            {
                pngImageRef = new PngImage();
                pngImageRef.ImageFromFile = fileName;
            }
            // dispose the buffer for rebuild
            this.DisposeObject(ref bufferImage);
            RedrawBackground();
        }

        /// <summary>
        /// Sets the PNG image from resx string.
        /// </summary>
        /// <param name="pngImageRef">The PNG image.</param>
        /// <param name="bufferImage">The buffer image.</param>
        /// <param name="resxName">The resx name.</param>
        /// <param name="callingAssembly">The calling assembly.</param>
        protected void SetPngImageFromResxString(ref PngImage pngImageRef, ref Bitmap bufferImage, string resxName, Assembly callingAssembly)
        {
            // remove the previous picture
            this.DisposeObject(ref pngImageRef);

            // This is the same disposal and rebuild rule as the file variant. The assembly is
            // given explicitly instead of being taken from the call stack.
            if (resxName != null && resxName.Length > 0)
            {
                pngImageRef = new PngImage();
                pngImageRef.SetImageFromResx(callingAssembly, resxName);
            }
            // dispose the buffer for rebuild
            this.DisposeObject(ref bufferImage);

            this.RedrawBackground();
        }

        /// <summary>
        /// Gets the PNG image from file string.
        /// </summary>
        /// <param name="pngImage">The PNG image.</param>
        /// <returns></returns>
        protected string GetPngImageFromFileString(PngImage pngImage)
        {
            // A missing picture reads as an empty string, never null. The designer properties rely
            // on this so their ShouldSerialize checks stay simple.
            if (pngImage != null)
            {
                return pngImage.ImageFromFile;
            }
            return string.Empty;
        }
        /// <summary>
        /// Gets the PNG image from resx string.
        /// </summary>
        /// <param name="pngImage">The PNG image.</param>
        /// <returns></returns>
        protected string GetPngImageFromResxString(PngImage pngImage)
        {
            if (pngImage != null)
            {
                return pngImage.ImageFromResx;
            }
            return string.Empty;
        }

        /// <summary>
        /// Renders the image on bitmap.
        /// </summary>
        /// <param name="destinationBitmap">The destination bitmap.</param>
        /// <param name="sourcePng">The source PNG.</param>
        protected void RenderImageOnBitmap(out Bitmap destinationBitmap, PngImage sourcePng)
        {
            // create the new image and set the base
            destinationBitmap = new Bitmap(this.Width, this.Height);
            // The layers are painted in a fixed order: the parent background for transparency,
            // then the optional back colour blended at BackgroundOpacity, then the PNG, then the
            // icon, then the text. Reordering them changes which layer covers which.
            using (Graphics gr = Graphics.FromImage(destinationBitmap))
            {
                // set the background for transparency
                this.GetBg(gr);

                 //Background
                if (this.BackColor != Color.Transparent)
                {
                    // The back colour is painted into a separate bitmap first, because DrawAlpha
                    // blends a whole bitmap onto gr at the given opacity. Clearing gr directly
                    // would wipe out the parent background drawn just before.
                    Bitmap tmpBackBmp = new Bitmap(Width, Height);
                    try
                    {
                        using (Graphics gxBack = Graphics.FromImage(tmpBackBmp))
                        {
                            DrawBackGround(gxBack);
                            BmGraphics.DrawAlpha(gr, tmpBackBmp, this.BackgroundOpacity, 0, 0);
                        }
                    }
                    finally
                    {
                        tmpBackBmp.Dispose();
                    }
                }

                // instance of the image
                if (sourcePng != null)
                {
                    // StretchImage makes the PNG fill the whole control. Otherwise it keeps its
                    // own size and is placed according to ImageAlignment by GetImageDestBounds.
                    sourcePng.Draw(gr, this.GetImageDestBounds(this.ImageAlignment, this.StretchImage,
                                                               sourcePng.Size.Width,
                                                               sourcePng.Size.Height));
                }
                // draw the text and icon on the new image
                this.DrawIcon(gr);
                this.DrawText(gr);
            }
        }

        /// <summary>
        /// Horizontal values are scaled by the width factor and vertical values by the height
        /// factor, through the "2" variants. Which variant a property uses decides which axis
        /// factor applies to it.
        /// </summary>
        private int getScalableDimension(int unscalable)
        {
            if (this.AutoScale)
            {
                return (int)(unscalable * HardwareParameters.ScaleFactor.ScaleDimensions.Width);
            }
            return unscalable;
        }

        /// <summary>
        /// The margin fields hold unscaled values, and the public properties convert on every get
        /// and set. With factor 1.5, setting 5 stores 3, which then reads back as 4.
        /// </summary>
        private int getUnScalableDimension(int scalable)
        {
            if (this.AutoScale)
            {
                // This divides by the scale width, so it depends on that value never being zero
                // while AutoScale is on.
                return (int)(scalable / HardwareParameters.ScaleFactor.ScaleDimensions.Width);
            }
            return scalable;
        }

        private int getScalableDimension2(int unscalable)
        {
            if (this.AutoScale)
            {
                return (int)(unscalable * HardwareParameters.ScaleFactor.ScaleDimensions.Height);
            }
            return unscalable;
        }

        private int getUnScalableDimension2(int scalable)
        {
            if (this.AutoScale)
            {
                return (int)(scalable / HardwareParameters.ScaleFactor.ScaleDimensions.Height);
            }
            return scalable;
        }

        #region control events

        /// <summary>
        /// Raised when the control is painted.
        /// </summary>
        [Browsable(true), Description("Raises when the control is painted.")]
        public event PaintEventHandler Painted
        {
            add
            {
                this.m_Painted += value;
            }
            remove
            {
                this.m_Painted -= value;
            }
        }

        #endregion control events

        #region framwork code

        private IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Cached bitmaps are released only on explicit disposal. During finalisation, managed
            // bitmaps are left to their own finalisers.
            if (disposing)
            {
                DisposeBitmaps();
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
        }
        #endregion framework code
    }
}
