/*
 * A WinForms user control draws itself from state-dependent images, an optional overlay and
 * word-wrapped text, all from OnPaintBackground. On WinCE, PaintContent renders once into a cached
 * off-screen bitmap. It draws the parent's background, then a theme picked by enabled, hover,
 * press and focus state, then the overlay, the text and the registered paint handlers. Elsewhere,
 * PaintBaseImage draws the active plain bitmap directly. Setters that change appearance call
 * InvalidateLayout to drop the cache and then Invalidate, so the next paint rebuilds it. The
 * factor recorded by ScaleControl scales paddings, theme sizes and overlay offsets, and
 * DisposeImages releases every image and the stream the control holds.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

internal abstract class ThemedControl : System.Windows.Forms.UserControl, IDisposable
{
    #region 默认设置

    /// <summary>
    /// Created only off WinCE by InitializeComponent, so it stays null on WinCE and Dispose checks
    /// for that.
    /// </summary>
    private IContainer components;
    private PaintEventHandler paintHandler;
    /// <summary>
    /// Count handed to the LED controller by StartCounter; zero or less makes StartCounter do
    /// nothing.
    /// </summary>
    internal int tickCount;
    /// <summary>
    /// Once assigned, the control owns this stream: DisposeImages disposes it and clears the field.
    /// </summary>
    internal System.IO.Stream resourceStream;
    /// <summary>
    /// Name of a manifest resource in the executing assembly, played by LoadManifestResource; an
    /// empty name plays nothing.
    /// </summary>
    internal string resourceName = string.Empty;
    private LedController ledController = new LedController();

    internal string label = string.Empty;
    internal string tooltip = string.Empty;
    internal string description = string.Empty;
    internal string hint = string.Empty;
    internal string prefix = string.Empty;
    internal string suffix = string.Empty;
    internal string subtitle = string.Empty;
    internal string footer = string.Empty;
    internal string header = string.Empty;
    internal string tag = string.Empty;
    internal string watermark = string.Empty;
    internal string alias = string.Empty;

    #endregion

    #region 私有属性

    /// <summary>
    /// Plain per-state bitmaps: GetActiveImage chooses among them on the desktop path, and
    /// PaintContent falls back to them on WinCE when the matching theme is null.
    /// </summary>
    internal Bitmap normalImage;
    internal Bitmap pressedImage;
    internal Bitmap overlayImage;
    internal Bitmap disabledImage;
    Bitmap backgroundImage;

    /// <summary>
    /// Per-state theme wrappers read only by PaintContent; each setter disposes the previous
    /// wrapper, so the control owns whatever wrapper it is given.
    /// </summary>
    private ImageWrapper normalTheme;
    private ImageWrapper pressedTheme;
    private ImageWrapper overlayTheme;
    private ImageWrapper disabledTheme;
    private ImageWrapper focusedTheme;
    private ImageWrapper focusedPressedTheme;

    /// <summary>
    /// The pressed look needs both flags to be true at once.
    /// </summary>
    internal bool isHovered = false;
    internal bool isPressed = false;
    internal bool pendingLayout = true;
    /// <summary>
    /// Shared text layout: DrawString applies Alignment per line, while LineAlignment also drives
    /// the manual vertical placement of the whole block in DrawWrappedText.
    /// </summary>
    internal StringFormat textFormat;

    /// <summary>
    /// When false, PaintContent resets scaleFactor to 1×1 and ScaleControl stops recording new
    /// factors.
    /// </summary>
    internal bool autoScale = true;
    internal bool stretchImage = false;
    /// <summary>
    /// Latest factor passed to ScaleControl; it multiplies paddings, theme sizes and overlay
    /// offsets, and every result is truncated to int.
    /// </summary>
    internal System.Drawing.SizeF scaleFactor = new SizeF(1, 1);
    internal ImageAlignment imageAlignment;
    /// <summary>
    /// Overlay offset from the paint origin before scaling; at a factor of 1.5 the default 2,2
    /// becomes 3,3.
    /// </summary>
    internal System.Drawing.Point overlayOffset = new System.Drawing.Point(2, 2);
    internal int spacingX;
    internal int spacingY;

    /// <summary>
    /// Unscaled padding values; the getters return them multiplied by scaleFactor.
    /// </summary>
    private int paddingLeft = 2;
    private int paddingRight = 2;
    private int paddingTop = 2;
    private int paddingBottom = 2;

    /// <summary>
    /// Off-screen cache used only on WinCE: EnsureBuffer creates it, PaintContent renders into it
    /// once, and InvalidateLayout drops it so the next paint rebuilds it.
    /// </summary>
    Bitmap bufferImage;
    Graphics bufferGraphics;

    /// <summary>
    /// Set when the enabled state or a parent property changes; only the WinCE branch of
    /// OnPaintBackground reads and clears it.
    /// </summary>
    private bool backgroundDirty = false;
    /// <summary>
    /// Guards Dispose(bool) so resources are released once even if both Dispose and the finalizer
    /// run.
    /// </summary>
    private bool disposed = false;

    #endregion

    public ThemedControl()
    {
        // Off WinCE only, this creates the components container and sets DPI auto scaling, which
        // leads to the ScaleControl calls that fill scaleFactor.
        if (System.Environment.OSVersion.Platform != PlatformID.WinCE)
        {
            InitializeComponent();
        }
        this.BackColor = Color.Transparent;
        this.Text = "";
        this.textFormat = new StringFormat();
        this.textFormat.Alignment = StringAlignment.Center;
        this.textFormat.LineAlignment = StringAlignment.Center;
        // When the new parent implements INotifyPropertyChanged, its property changes mark the
        // cached background dirty and repaint this control.
        this.ParentChanged += (sender, e) =>
        {
            if (this.Parent != null)
            {
                INotifyPropertyChanged notifier = this.Parent as INotifyPropertyChanged;
                if (notifier != null)
                {
                    notifier.PropertyChanged += new PropertyChangedEventHandler(HandleParentPropertyChanged);
                }
            }
        };
        this.EnabledChanged += new EventHandler(HandleEnabledChanged);
    }

    protected override void Dispose(bool disposing)
    {
        // Only the first call releases anything; disposed is set afterwards either way.
        if (!disposed)
        {
            // Images and the stream are released only on an explicit Dispose, not from the
            // finalizer.
            if (disposing)
            {
                DisposeImages();
            }

            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        disposed = true;
    }

    private void InitializeComponent()
    {
        this.components = new Container();
        this.AutoScaleMode = AutoScaleMode.Dpi;
    }

    /// <summary>
    /// Synchronized locks on this instance, so adds and removes from different threads do not lose
    /// updates to the delegate chain.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddPaintHandler(PaintEventHandler handler)
    {
        this.paintHandler += handler;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemovePaintHandler(PaintEventHandler handler)
    {
        this.paintHandler -= handler;
    }

    /// <summary>
    /// The canvas is clipped to a control-sized rectangle at p so handlers cannot draw outside the
    /// control's area, and the clip is cleared afterwards. With no handlers the canvas is left
    /// untouched.
    /// </summary>
    protected void RaisePaint(Graphics canvas, Point p)
    {
        if (this.paintHandler != null)
        {
            Rectangle bounds = new Rectangle(p.X, p.Y, this.Width, this.Height);
            using (Region clipRegion = new Region(bounds))
            {
                canvas.Clip = clipRegion;
                this.paintHandler(this, new PaintEventArgs(canvas, bounds));
                canvas.ResetClip();
            }
        }
    }

    /// <summary>
    /// The priority is disabled, then pressed while hovered, then normal. A null bitmap for the
    /// chosen state is returned as null, with no fallback to another state.
    /// </summary>
    internal virtual Bitmap GetActiveImage()
    {
        if (!this.Enabled)
        {
            return this.disabledImage;
        }
        if (this.isHovered && this.isPressed)
        {
            return this.pressedImage;
        }
        return this.normalImage;
    }

    #region 主题图片

    internal virtual ImageWrapper GetNormalTheme()
    {
        return this.normalTheme;
    }

    /// <summary>
    /// The old wrapper is disposed before the new one is stored. The cache is dropped so the next
    /// paint uses the new image.
    /// </summary>
    internal virtual void SetNormalTheme(ImageWrapper image)
    {
        if (this.normalTheme != null) { this.normalTheme.Dispose(); this.normalTheme = null; }
        this.normalTheme = image;
        InvalidateLayout();
        Invalidate();
    }

    internal virtual ImageWrapper GetPressedTheme()
    {
        return this.pressedTheme;
    }

    internal virtual void SetPressedTheme(ImageWrapper image)
    {
        if (this.pressedTheme != null) { this.pressedTheme.Dispose(); this.pressedTheme = null; }
        this.pressedTheme = image;
        InvalidateLayout();
        Invalidate();
    }

    internal virtual ImageWrapper GetOverlayTheme()
    {
        return this.overlayTheme;
    }

    internal virtual void SetOverlayTheme(ImageWrapper image)
    {
        if (this.overlayTheme != null) { this.overlayTheme.Dispose(); this.overlayTheme = null; }
        this.overlayTheme = image;
        InvalidateLayout();
        Invalidate();
    }

    internal virtual ImageWrapper GetDisabledTheme()
    {
        return this.disabledTheme;
    }

    internal virtual void SetDisabledTheme(ImageWrapper image)
    {
        if (this.disabledTheme != null) { this.disabledTheme.Dispose(); this.disabledTheme = null; }
        this.disabledTheme = image;
        InvalidateLayout();
        Invalidate();
    }

    internal virtual ImageWrapper GetFocusedTheme()
    {
        return this.focusedTheme;
    }

    internal virtual void SetFocusedTheme(ImageWrapper image)
    {
        if (this.focusedTheme != null) { this.focusedTheme.Dispose(); this.focusedTheme = null; }
        this.focusedTheme = image;
        InvalidateLayout();
        Invalidate();
    }

    internal virtual ImageWrapper GetFocusedPressedTheme()
    {
        return this.focusedPressedTheme;
    }

    internal virtual void SetFocusedPressedTheme(ImageWrapper image)
    {
        if (this.focusedPressedTheme != null) { this.focusedPressedTheme.Dispose(); this.focusedPressedTheme = null; }
        this.focusedPressedTheme = image;
        InvalidateLayout();
        Invalidate();
    }

    #endregion

    /// <summary>
    /// True on every platform except WinCE, the one platform that takes the buffered PaintContent
    /// path.
    /// </summary>
    protected bool IsDesktopPlatform()
    {
        return !(System.Environment.OSVersion.Platform == PlatformID.WinCE);
    }

    /// <summary>
    /// The padding is scaled and truncated: 2 at a factor of 1.5 gives 3, and at 1.25 gives 2.5,
    /// which becomes 2.
    /// </summary>
    public int GetPaddingLeft()
    {
        float real_width = this.paddingLeft * this.scaleFactor.Width;
        return (int)real_width;
    }

    /// <summary>
    /// Only a changed value drops the cache and repaints.
    /// </summary>
    public void SetPaddingLeft(int value)
    {
        if (this.paddingLeft != value)
        {
            this.paddingLeft = value;
            InvalidateLayout();
            Invalidate();
        }
    }

    public int GetPaddingRight()
    {
        float real_width = this.paddingRight * this.scaleFactor.Width;
        return (int)real_width;
    }

    public void SetPaddingRight(int value)
    {
        if (this.paddingRight != value)
        {
            this.paddingRight = value;
            InvalidateLayout();
            Invalidate();
        }
    }

    public int GetPaddingTop()
    {
        float real_height = this.paddingTop * this.scaleFactor.Height;
        return (int)real_height;
    }

    public void SetPaddingTop(int value)
    {
        if (this.paddingTop != value)
        {
            this.paddingTop = value;
            InvalidateLayout();
            Invalidate();
        }
    }

    public int GetPaddingBottom()
    {
        float real_height = this.paddingBottom * this.scaleFactor.Height;
        return (int)real_height;
    }

    /// <summary>
    /// This setter repaints without calling InvalidateLayout, so on WinCE the cached bitmap is kept
    /// until something else drops it.
    /// </summary>
    public void SetPaddingBottom(int value)
    {
        if (this.paddingBottom != value)
        {
            this.paddingBottom = value;
            this.Invalidate();
        }
    }

    internal ImageAlignment GetImageAlignment()
    {
        return this.imageAlignment;
    }

    internal void SetImageAlignment(ImageAlignment value)
    {
        if (this.imageAlignment != value)
        {
            this.imageAlignment = value;
            InvalidateLayout();
            Invalidate();
        }
    }

    /// <summary>
    /// Designer serialization hooks each return true only when the value differs from its default:
    /// TopLeft here, true for autoScale, false for stretchImage, and Center for both text
    /// alignments.
    /// </summary>
    protected virtual bool ShouldSerializeImageAlignment()
    {
        return this.GetImageAlignment() != ImageAlignment.TopLeft;
    }

    public bool GetAutoScale()
    {
        return this.autoScale;
    }

    public void SetAutoScale(bool value)
    {
        // This does not repaint; it takes effect at the next ScaleControl call or paint.
        this.autoScale = value;
    }

    protected virtual bool ShouldSerializeAutoScale()
    {
        return !this.autoScale;
    }

    public bool GetStretchImage()
    {
        return this.stretchImage;
    }

    public void SetStretchImage(bool value)
    {
        this.stretchImage = value;
        InvalidateLayout();
        Invalidate();
    }

    protected virtual bool ShouldSerializeStretchImage()
    {
        return this.stretchImage;
    }

    public override Color ForeColor
    {
        get
        {
            return base.ForeColor;
        }
        set
        {
            base.ForeColor = value;
            InvalidateLayout();
            Invalidate();
        }
    }

    public System.Drawing.Point GetPosition()
    {
        return this.Location;
    }

    public void SetPosition(System.Drawing.Point value)
    {
        // The parent is invalidated as well, so the area the control leaves behind is repainted.
        this.Location = value;
        if (this.Parent != null)
        {
            this.Parent.Invalidate();
        }
    }

    public override DockStyle Dock
    {
        get
        {
            return base.Dock;
        }
        set
        {
            base.Dock = value;
            if (this.Parent != null)
            {
                this.Parent.Invalidate();
            }
        }
    }

    public System.Drawing.StringAlignment GetHorizontalAlignment()
    {
        return this.textFormat.Alignment;
    }

    public void SetHorizontalAlignment(System.Drawing.StringAlignment value)
    {
        // Alignment feeds the wrapped-text layout, so the cache is dropped.
        this.textFormat.Alignment = value;
        InvalidateLayout();
        this.Invalidate();
    }

    protected virtual bool ShouldSerializeTextAlignHorizontal()
    {
        return this.textFormat.Alignment != StringAlignment.Center;
    }

    public System.Drawing.StringAlignment GetVerticalAlignment()
    {
        return this.textFormat.LineAlignment;
    }

    public void SetVerticalAlignment(System.Drawing.StringAlignment value)
    {
        this.textFormat.LineAlignment = value;
        InvalidateLayout();
        this.Invalidate();
    }

    protected virtual bool ShouldSerializeTextAlignVertical()
    {
        return this.textFormat.LineAlignment != StringAlignment.Center;
    }

    public override string Text
    {
        get
        {
            return base.Text;
        }
        set
        {
            // Only changed text drops the cache and repaints.
            if (base.Text != value)
            {
                base.Text = value;
                InvalidateLayout();
                Invalidate();
            }
        }
    }

    protected virtual bool ShouldSerializeText()
    {
        // The designer always writes Text, even when it is empty.
        return true;
    }

    #region 事件处理

    private void HandleEnabledChanged(object sender, EventArgs e)
    {
        // Marks the background dirty so the WinCE cache is rebuilt for the new enabled look on the
        // next paint.
        this.backgroundDirty = true;
        Invalidate();
    }

    private void HandleParentPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        this.backgroundDirty = true;
        Invalidate();
    }
    #endregion

    ~ThemedControl()
    {
        // On the finalizer path, Dispose(false) skips the images and components and only reaches
        // base.Dispose(false).
        Dispose(false);
    }

    public new void Dispose()
    {
        // Because the class lists IDisposable again, calls through an IDisposable reference map to
        // this method. Finalization is suppressed because disposal has already run.
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// 销毁所有生成的位图
    /// </summary>
    public virtual void DisposeImages()
    {
        // Themes, bitmaps, the stream and the cache are all released, and each field is nulled so
        // a later call or paint treats it as absent.
        if (resourceStream != null)
        {
            resourceStream.Dispose();
            resourceStream = null;
        }

        if (this.normalTheme != null) { this.normalTheme.Dispose(); this.normalTheme = null; }
        if (this.pressedTheme != null) { this.pressedTheme.Dispose(); this.pressedTheme = null; }
        if (this.overlayTheme != null) { this.overlayTheme.Dispose(); this.overlayTheme = null; }
        if (this.disabledTheme != null) { this.disabledTheme.Dispose(); this.disabledTheme = null; }
        if (this.focusedTheme != null) { this.focusedTheme.Dispose(); this.focusedTheme = null; }
        if (this.focusedPressedTheme != null) { this.focusedPressedTheme.Dispose(); this.focusedPressedTheme = null; }

        if (this.normalImage != null) { this.normalImage.Dispose(); this.normalImage = null; }
        if (this.pressedImage != null) { this.pressedImage.Dispose(); this.pressedImage = null; }
        if (this.overlayImage != null) { this.overlayImage.Dispose(); this.overlayImage = null; }
        if (this.disabledImage != null) { this.disabledImage.Dispose(); this.disabledImage = null; }
        if (this.backgroundImage != null) { this.backgroundImage.Dispose(); this.backgroundImage = null; }

        if (this.bufferImage != null) { this.bufferImage.Dispose(); this.bufferImage = null; }
        if (this.bufferGraphics != null) { this.bufferGraphics.Dispose(); this.bufferGraphics = null; }
    }

    /// <summary>
    /// Plays the sound stored in the manifest resource
    /// </summary>
    protected void LoadManifestResource()
    {
        // A null or empty name plays nothing. The opened stream goes only to the player and is not
        // stored in resourceStream, so DisposeImages does not release it.
        if ((resourceName != null) && (resourceName.Length > 0))
        {
            Stream resStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
            SoundPlayer player = new SoundPlayer(resStream);
            player.Play();
        }
    }

    /// <summary>
    /// Plays the sound from the given stream
    /// </summary>
    protected void LoadFromStream(Stream stream)
    {
        // A null stream is ignored.
        if (stream != null)
        {
            SoundPlayer player = new SoundPlayer(stream);
            player.Play();
        }
    }

    protected void StartCounter()
    {
        // Zero or negative counts skip the call.
        if (tickCount > 0)
        {
            ledController.Flash(tickCount);
        }
    }

    protected override void OnResize(EventArgs e)
    {
        base.OnResize(e);
        // The old background no longer matches the new size. The cache is dropped so the WinCE
        // path rebuilds the buffer at the new Width and Height.
        if (this.backgroundImage != null) { this.backgroundImage.Dispose(); this.backgroundImage = null; }
        InvalidateLayout();
    }

    internal virtual void InvalidateLayout()
    {
        // The Graphics is disposed before the Bitmap it draws on, and the next WinCE paint
        // recreates both through EnsureBuffer.
        if (this.bufferGraphics != null) { this.bufferGraphics.Dispose(); this.bufferGraphics = null; }
        if (this.bufferImage != null) { this.bufferImage.Dispose(); this.bufferImage = null; }
    }

    internal bool ContainsPoint(int x, int y)
    {
        bool contained = false;
        try
        {
            // Takes client coordinates; any exception is swallowed and reported as false.
            contained = this.ClientRectangle.Contains(x, y);
        }
        catch (Exception)
        {
        }
        return contained;
    }

    /// <summary>
    /// 背景渲染，区分自定义渲染和系统自带的渲染
    /// </summary>
    /// <param name="e"></param>
    protected override void OnPaintBackground(PaintEventArgs e)
    {
        // On WinCE the content is rendered once into the cached bitmap and copied on every paint,
        // so a change shows only after InvalidateLayout or the dirty flag drops the cache.
        if (System.Environment.OSVersion.Platform == PlatformID.WinCE)
        {
            if (this.backgroundDirty)
            {
                InvalidateLayout();
                this.backgroundDirty = false;
            }
            // EnsureBuffer returns true only when it has just made a new bitmap, so PaintContent
            // runs only for a fresh cache.
            if (this.EnsureBuffer())
            {
                this.PaintContent(bufferGraphics, new Point(0, 0));
            }
            e.Graphics.DrawImage(this.bufferImage, 0, 0);
            return;
        }
        // On the desktop path, the system background is drawn first, then the active bitmap,
        // overlay and text go straight onto the control with no cache.
        base.OnPaintBackground(e);
        this.PaintBaseImage(e.Graphics, new Point(0, 0));
    }

    /// <summary>
    /// This override does not call base.OnPaint, so the Paint event is not raised; handlers added
    /// with AddPaintHandler are called from PaintContent instead.
    /// </summary>
    protected override void OnPaint(PaintEventArgs e)
    {
    }

    #region 初始化备份区域
    private bool EnsureBuffer()
    {
        // Creates the cache at the current size only when it is absent, and reports whether it
        // did.
        if (bufferImage == null)
        {
            bufferImage = new Bitmap(this.Width, this.Height);
            bufferGraphics = Graphics.FromImage(this.bufferImage);
            return true;
        }
        return false;
    }
    #endregion

    #region 一般性渲染区域

    /// <summary>
    /// 渲染背景区域, 内部支持的
    /// </summary>
    /// <param name="canvas"></param>
    /// <param name="p"></param>
    internal virtual void PaintContent(Graphics canvas, Point p)
    {
        // Draws in layers, each over the last: parent background, state image, overlay theme,
        // text, then the registered paint handlers.
        this.pendingLayout = false;
        if (this.autoScale == false) { this.scaleFactor = new SizeF(1, 1); }

        this.PaintParentBackground(canvas, p);

        //选择要使用的渲染图像资源
        #region 根据状态绘制不同的地板图片

        ImageWrapper drawnImage = null;
        Bitmap drawnImageRef = null;

        // A disabled control without a disabled theme falls through to the other states, so it can
        // look pressed, focused or normal.
        if (!this.Enabled && this.disabledTheme != null)
        {
            drawnImage = this.disabledTheme;
            drawnImageRef = this.disabledImage;
        }
        else if ((isHovered == true) && (isPressed == true))
        {
            // When focused, the focused-pressed theme wins; otherwise the pressed theme is used,
            // and if it is null, pressedImage becomes the fallback.
            if ((this.Focused == true) && (this.focusedPressedTheme != null))
            {
                drawnImage = this.focusedPressedTheme;
                drawnImageRef = this.pressedImage;
            }
            else
            {
                drawnImage = this.pressedTheme;
                drawnImageRef = this.pressedImage;
            }
        }
        else if (this.Focused == true && this.focusedTheme != null)
        {
            // For a focused control with a focused theme, hovering switches to the focused-pressed
            // theme when one exists.
            if ((isHovered == true) && (this.focusedPressedTheme != null))
            {
                drawnImage = this.focusedPressedTheme;
                drawnImageRef = this.pressedImage;
            }
            else
            {
                drawnImage = this.focusedTheme;
                drawnImageRef = this.normalImage;
            }
        }
        else
        {
            drawnImage = this.normalTheme;
            drawnImageRef = this.normalImage;
        }
        #endregion

        // The theme wrapper takes precedence; the bitmap is drawn only when the chosen theme is
        // null.
        if (drawnImage != null)
        {
            int resolutionWidth, resolutionHeight;

            // A stretched theme fills the bounds; otherwise the theme's own size is scaled, so
            // 40×20 at a factor of 1.5 becomes 60×30.
            if (stretchImage)
            {
                resolutionWidth = this.Bounds.Width;
                resolutionHeight = this.Bounds.Height;
            }
            else
            {
                resolutionWidth = (int)(drawnImage.GetSize().Width * this.scaleFactor.Width);
                resolutionHeight = (int)(drawnImage.GetSize().Height * this.scaleFactor.Height);
            }
            // drawnBounds holds right and bottom edges in Width and Height, the form the Draw call
            // takes, as noted in PaintOverlayTheme.
            Rectangle drawnBounds = this.GetAlignedRectangle(p, resolutionWidth, resolutionHeight);
            drawnImage.Draw(canvas, drawnBounds);
        }
        else if (drawnImageRef != null)
        {
            int imageWidth = drawnImageRef.Size.Width;
            int imageHeight = drawnImageRef.Size.Height;
            Rectangle b2 = this.GetAlignedRectangle(p, imageWidth, imageHeight);
            // Subtracting X and Y turns the right and bottom edges back into sizes for DrawImage.
            // For a 100×50 control, a 40×20 image, MiddleCenter and p at 0,0, the rectangle is X
            // 30, Y 15, right 70, bottom 35, which gives width 40 and height 20.
            b2.Width = b2.Width - b2.X;
            b2.Height = b2.Height - b2.Y;

            Rectangle normalSrcBounds = new Rectangle(0, 0, drawnImageRef.Width, drawnImageRef.Height);
            ImageAttributes attr = new ImageAttributes();
            // The color of the top-left pixel is keyed out as transparent across the whole image.
            Color transparentColor = this.GetTransparentColor(drawnImageRef);
            attr.SetColorKey(transparentColor, transparentColor);
            canvas.DrawImage(drawnImageRef, b2, normalSrcBounds.X, normalSrcBounds.Y, normalSrcBounds.Width, normalSrcBounds.Height, GraphicsUnit.Pixel, attr);
        }

        this.PaintOverlayTheme(canvas, p);
        this.PaintText(canvas, p);
        this.RaisePaint(canvas, p);
    }
    #endregion

    #region 背景上的前景绘制
    internal virtual void PaintBaseImage(Graphics canvas, Point p)
    {
        // The desktop counterpart of PaintContent uses only plain bitmaps; it draws no parent
        // background and calls no paint handlers.
        this.pendingLayout = false;
        Bitmap activeImage = this.GetActiveImage();
        if (activeImage != null)
        {
            // Only X and Y of the aligned rectangle are used, so its right and bottom form does
            // not matter here.
            Rectangle drawnRegion = this.GetAlignedRectangle(p, activeImage.Width, activeImage.Height);
            Rectangle realBounds;

            if (stretchImage)
            {
                realBounds = new Rectangle(p.X, p.Y, this.Width, this.Height);
            }
            else
            {
                realBounds = new Rectangle(drawnRegion.X, drawnRegion.Y, activeImage.Width, activeImage.Height);
            }

            Rectangle srcBound = new Rectangle(0, 0, activeImage.Width, activeImage.Height);
            canvas.DrawImage(activeImage, realBounds, srcBound, GraphicsUnit.Pixel);
        }

        this.PaintOverlayImage(canvas, p);
        this.PaintText(canvas, p);
    }
    #endregion

    #region  叠加的主题图像
    protected virtual void PaintOverlayTheme(Graphics canvas, Point p)
    {
        if (this.overlayTheme != null)
        {
            // Both the offset and the theme's size are scaled.
            int imgX = p.X + (int)(this.overlayOffset.X * this.scaleFactor.Width);
            int imgY = p.Y + (int)(this.overlayOffset.Y * this.scaleFactor.Height);
            // The third and fourth values here are right and bottom edges, not sizes, as the
            // native Draw takes a RECT.
            Rectangle dest = new Rectangle(imgX, imgY, (int)(this.overlayTheme.GetSize().Width * scaleFactor.Width) + imgX, (int)(this.overlayTheme.GetSize().Height * scaleFactor.Height) + imgY);

            this.overlayTheme.Draw(canvas, dest);
        }
    }
    #endregion

    #region 叠加的位图
    protected virtual void PaintOverlayImage(Graphics canvas, Point p)
    {
        if (overlayImage != null)
        {
            // The offset is scaled, but the bitmap is drawn at its own pixel size.
            int imgX = p.X + (int)(this.overlayOffset.X * this.scaleFactor.Width);
            int imgY = p.Y + (int)(this.overlayOffset.Y * this.scaleFactor.Height);
            Rectangle rect = new Rectangle(0, 0, overlayImage.Width, overlayImage.Height);
            Rectangle destRect = new Rectangle(imgX, imgY, rect.Width, rect.Height);
            canvas.DrawImage(overlayImage, destRect, rect, GraphicsUnit.Pixel);
        }
    }
    #endregion

    #region 渲染文字
    internal virtual void PaintText(Graphics canvas, Point p)
    {
        // Null or empty text skips layout entirely.
        if (!string.IsNullOrEmpty(this.Text))
        {
            Rectangle txtBound = this.GetTextBounds(p);
            this.DrawWrappedText(canvas, txtBound);
        }
    }

    /// <summary>
    /// 渲染文字区域，慎用
    /// </summary>
    /// <param name="canvas"></param>
    /// <param name="bound"></param>
    internal virtual void DrawWrappedText(Graphics canvas, Rectangle bound)
    {
        // This also returns when padding leaves no width, as in a 4-pixel-wide control with 2
        // pixels of padding on each side.
        if (((this.Text == null) || (this.Text.Length == 0)) || bound.Width <= 0)
        {
            return;
        }

        //创建画刷
        SolidBrush brush = new SolidBrush(this.ForeColor);

        // The block height is the tallest line times the line count, so every line gets the same
        // slot height.
        string[] lines = WrapText(canvas, this.Font, this.Text, bound.Width);
        SizeF sizef = new SizeF(0, 0);
        float maxLineHeight = 0;
        float maxLineWidth = 0;
        #region 测定大小

        for (int x = 0; x < lines.Length; x++)
        {
            sizef = canvas.MeasureString(lines[x], this.Font);
            if (maxLineWidth < sizef.Width) { maxLineWidth = sizef.Width; }
            if (maxLineHeight < sizef.Height) { maxLineHeight = sizef.Height; }
        }
        #endregion

        SizeF strLength = new SizeF(maxLineWidth, maxLineHeight * lines.Length);
        Rectangle drawingBounds;
        int rx = bound.X;
        int ry = bound.Y;

        #region  排列

        if (this.textFormat.LineAlignment != StringAlignment.Near)
        {
            if (this.textFormat.LineAlignment == StringAlignment.Center) { ry = ry + (int)((bound.Height - strLength.Height) / 2); }
            else { ry = ry + (int)(bound.Height - strLength.Height); }
        }
        #endregion
        // Each slot is as wide as the bound and one line high, so horizontal alignment applies to
        // each line separately.
        drawingBounds = new Rectangle(rx, ry, bound.Width, (int)maxLineHeight);

        // Clipping to the bound keeps lines that do not fit out of the padding.
        Region tempRegion = new Region(bound);
        canvas.Clip = (tempRegion);
        drawingBounds.Height = (int)maxLineHeight;
        for (int x = 0; x < lines.Length; x++)
        {
            canvas.DrawString(lines[x], this.Font, brush, drawingBounds, this.textFormat);
            drawingBounds.Y += (int)maxLineHeight;
        }
        canvas.ResetClip();
        tempRegion.Dispose();
        tempRegion = null;
        brush.Dispose();
        brush = null;
    }
    #endregion

    #region 字符串换行安排
    /** <summary>
     * 将由分隔符隔开的文本区域分割成行
     * </summary>
     */
    internal static string[] SplitString(string line, string spliter)
    {
        // At least one element is always returned. Adjacent separators give empty strings and a
        // trailing separator gives an empty last element, so "a\r\n\r\nb" gives "a", "", "b".
        List<string> acc = new List<string>();

        string line_clone = line;
        int idx = line_clone.IndexOf(spliter);
        while (idx > -1)
        {
            acc.Add(line_clone.Substring(0, idx));
            line_clone = line_clone.Remove(0, idx + spliter.Length);
            idx = line_clone.IndexOf(spliter);
        }
        acc.Add(line_clone);
        return acc.ToArray();
    }

    internal static string[] WrapText(Graphics canvas, System.Drawing.Font drawFont, string line, int boundWidth)
    {
        List<string> acc = new List<string>();
        // "\r\n" is split first and WrapParagraph then splits the pieces on lone "\n"; the other
        // order would leave "\r" at the ends of lines.
        foreach (string ck in SplitString(line, "\r\n"))
        {
            string[] sublines = WrapParagraph(canvas, drawFont, ck, boundWidth);
            acc.AddRange(sublines);
        }
        return acc.ToArray();
    }

    /** <summary>
     * 将由\n隔开的文本区域分割成行
     * </summary>
     */
    internal static string[] WrapParagraph(Graphics canvas, System.Drawing.Font drawFont, string line, int boundWidth)
    {
        List<string> acc = new List<string>();
        foreach (string ck in SplitString(line, "\n"))
        {
            string[] sublines = WrapWords(canvas, drawFont, ck, boundWidth);
            acc.AddRange(sublines);
        }
        return acc.ToArray();
    }

    /// <summary>
    /// 只处理一行的文本
    /// </summary>
    /// <param name="line"></param>
    /// <param name="boundWidth"></param>
    /// <returns></returns>
    internal static string[] WrapWords(Graphics canvas, System.Drawing.Font drawFont, string line, int boundWidth)
    {
        // Text narrower than the bound comes back as one line, with no markup replaced.
        SizeF strLength = canvas.MeasureString(line, drawFont);

        if (strLength.Width < boundWidth)
        {
            return new string[] { line };
        }

        // Markup tokens become spaces, so after the split below they act only as word breaks.
        line = line.Replace("<br>", " ");
        line = line.Replace("<BR> ", " ");
        line = line.Replace("<br> ", " ");
        line = line.Replace("<p> ", "    ");
        line = line.Replace("<P> ", "    ");
        line = line.Replace("<t> ", "    ");
        string[] lines = line.Split(' ');
        // The capacity is only a size hint for the list.
        List<string> acc = new List<string>(line.Length / boundWidth);

        string currline = string.Empty;
        for (int x = 0; x < lines.Length; x++)
        {
            // Empty pieces from repeated spaces are skipped.
            if (lines[x].Length > 0)
            {
                // When currline is empty the test string starts with a space, so the first word is
                // measured slightly wider than it is.
                SizeF strLength2 = canvas.MeasureString(currline + " " + lines[x], drawFont);

                if (strLength2.Width < boundWidth)
                {
                    // The first word of the first line is taken without a leading space.
                    if (acc.Count == 0 && currline.Length == 0)
                    {
                        currline = lines[x];
                    }
                    else { currline = currline + " " + lines[x]; }

                }
                else
                {
                    // The word alone is wider than the bound, so it is cut into chunks holding as
                    // many characters as fit.
                    if (currline == string.Empty)
                    {
                        string orignialLine = lines[x];

                        do
                        {
                            string beginning = string.Empty;
                            for (int y = 0; y < orignialLine.Length; y++)
                            {
                                SizeF strLength3 = canvas.MeasureString(beginning + orignialLine[y], drawFont);
                                // Characters are added while the measured width stays within the
                                // bound; the first one that overflows ends the chunk.
                                if (strLength3.Width > boundWidth)
                                {
                                    break;
                                }
                                else
                                {
                                    beginning = beginning + orignialLine[y];
                                }
                            }
                            // When not even one character fits, the whole line is returned
                            // unwrapped as a single element.
                            if (beginning.Length == 0)
                            {
                                return new string[] { line };
                            }

                            acc.Add(beginning);
                            orignialLine = orignialLine.Remove(0, beginning.Length);

                            SizeF strLength4 = canvas.MeasureString(orignialLine, drawFont);
                            // A remainder that fits becomes the current line; otherwise the loop
                            // cuts another chunk. A word three bound-widths wide therefore yields
                            // full-width chunks until the rest fits.
                            if (strLength4.Width <= boundWidth)
                            {
                                currline = orignialLine;
                                break;
                            }

                        } while (true);
                    }
                    else
                    {
                        // The finished line is stored and the word starts the next line unchanged.
                        // It is measured against the bound again only when a later word is added
                        // to it.
                        acc.Add(currline);
                        currline = lines[x];
                    }
                }
            }
        }

        // An empty current line is not added, so trailing spaces produce no empty line.
        if (currline != string.Empty) { acc.Add(currline); }
        return acc.ToArray();
    }
    #endregion

    #region 绘制文字会被计算出的区域

    internal virtual Rectangle GetTextBounds(Point p)
    {
        // The text area is the control size minus scaled paddings, offset by p. A 100×40 control
        // with padding 2 at a factor of 1.5 gives 94×34 starting at p plus 3,3.
        int boundLength = this.Width - this.GetPaddingLeft() - this.GetPaddingRight();
        int boundHeight = this.Height - this.GetPaddingTop() - this.GetPaddingBottom();
        Rectangle drawnBounds = new Rectangle(p.X + this.GetPaddingLeft(), p.Y + this.GetPaddingTop(),
            boundLength,
            boundHeight);

        return drawnBounds;
    }
    #endregion

    #region 绘制图片会被算出的区域
    internal virtual Rectangle GetAlignedRectangle(Point p, int width, int height)
    {
        // The result's Width and Height hold right and bottom edges, not sizes. Offsets come from
        // imageAlignment against the control's size, and an image bigger than the control gets
        // negative offsets.
        Rectangle retRect;
        if (stretchImage)
        {
            // Stretching ignores alignment and anchors at p with the size passed in.
            retRect = new Rectangle(p.X, p.Y, p.X + width, p.Y + height);
        }
        else
        {
            int positionX = 0;
            int positionY = 0;

            switch (this.imageAlignment)
            {
                case ImageAlignment.TopCenter:
                    positionX = (this.Width - width) / 2;
                    break;
                case ImageAlignment.TopRight:
                    // A control 100 wide with an image 30 wide gives X 70 and a right edge of 100.
                    positionX = this.Width - width;
                    break;
                case ImageAlignment.MiddleLeft:
                    positionY = (this.Height - height) / 2;
                    break;
                case ImageAlignment.MiddleCenter:
                    positionX = (this.Width - width) / 2;
                    positionY = (this.Height - height) / 2;
                    break;
                case ImageAlignment.MiddleRight:
                    positionX = this.Width - width;
                    positionY = (this.Height - height) / 2;
                    break;
                case ImageAlignment.BottomLeft:
                    positionY = this.Height - height;
                    break;
                case ImageAlignment.BottomCenter:
                    positionX = (this.Width - width) / 2;
                    positionY = this.Height - height;
                    break;
                case ImageAlignment.BottomRight:
                    positionX = this.Width - width;
                    positionY = this.Height - height;
                    break;
                // TopLeft and any other value keep the offset at 0,0.
                default:
                    break;
            }
            retRect = new Rectangle(p.X + positionX, p.Y + positionY, p.X + positionX + width, p.Y + positionY + height);
        }

        return retRect;
    }
    #endregion

    /// <summary>
    /// 渲染父控件的背景
    /// </summary>
    /// <param name="canvas"></param>
    /// <param name="bgp"></param>
    internal virtual void PaintParentBackground(Graphics canvas, Point bgp)
    {
        // When the parent is an ImageHostControl with a background image, the part of that image
        // behind this control is copied in, so the control shows that image through.
        ImageHostControl host = this.Parent as ImageHostControl;
        if ((host == null) || (host.GetBackgroundImage() == null))
        {
            // Otherwise the canvas is filled with the parent's back color, or the control's own
            // background image is drawn when one exists.
            if ((this.backgroundImage == null) && (this.Parent != null))
            {
                canvas.Clear(this.Parent.BackColor);
            }
            else
            {
                canvas.DrawImage(this.backgroundImage, bgp.X, bgp.Y);
            }
            return;
        }
        Rectangle rect = this.Bounds;
        Rectangle rect2 = this.Bounds;
        rect.X = rect2.X;
        rect.Y = rect2.Y;
        // Bounds is in the parent's coordinates, so it selects the region of the parent's image
        // that lies under the control.
        canvas.DrawImage(host.GetBackgroundImage(), bgp.X, bgp.Y, rect, GraphicsUnit.Pixel);
    }

    protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
    {
        if (this.autoScale == true)
        {
            // The factor replaces the stored one rather than multiplying it, so only the latest
            // scaling call counts.
            this.scaleFactor = factor;
        }
        base.ScaleControl(factor, specified);
    }

    private Color GetTransparentColor(Bitmap image)
    {
        // Reads pixel 0,0, so the image must be at least 1×1.
        return image.GetPixel(0, 0);
    }

    internal static void LoadThemeImage(ref ImageWrapper image, Assembly assembly, string referencedFullName, string moduleName)
    {
        // A missing assembly or name returns before anything is disposed, so the existing image is
        // kept.
        if ((assembly == null) || (referencedFullName == null) || (referencedFullName.Length == 0))
        {
            return;
        }

        // image is passed by reference, so the caller's variable is disposed and then takes the
        // image loaded below (it stays null where nothing is loaded).
        if (image != null) { image.Dispose(); image = null; }

        // Only WinCE loads a new image; on other platforms the reference stays null after the
        // disposal above.
        if (System.Environment.OSVersion.Platform == PlatformID.WinCE)
        {
            try
            {
                image = ImageWrapper.FromResource(assembly, referencedFullName);
            }
            catch (Exception)
            {
                // On a load failure the module name is shown in a warning box and the image stays
                // null.
                MessageBox.Show(moduleName, ("模块错误"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            }
        }
    }
}
