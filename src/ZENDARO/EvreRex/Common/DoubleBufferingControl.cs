/*
 * Provides an abstract base for owner-drawn controls that composite a background layer and a
 * foreground layer, each with its own opacity, over the pixels of whatever lies beneath them, into
 * an off-screen control buffer that is then copied to the screen in one step. Derived classes
 * supply DrawBackGround and Draw. OnPaint reads the dirty flags and the cached bitmaps and either
 * copies a cache straight out or rebuilds layers through PaintBackGround and PaintForeGround. Each
 * layer can be kept between paints or released after every paint, as set by the three Cache
 * properties. Nested controls work together: a child asks an IControlBitmap parent for the pixels
 * under its bounds, and the parent's GraphicsChanged event after a foreground repaint makes any
 * child whose background shows through redraw.
 */
using System;
using System.Windows.Forms;
using wm = System.Windows;
using System.Drawing;

namespace EvreRex.Common
{
    #region DoubleBufferingControl

    /// <summary>
    /// Base class for all graphical controls.
    /// Provides basic services necessary for double buffering and painting of the control.
    /// It is abstract class, so it cannot be instatiated.
    /// </summary>
    /// <remarks>Implements the following throwers: OnGraphicsChanged</remarks>
    [System.ComponentModel.DesignTimeVisible(false)]
    [System.ComponentModel.Designer("EvreRex.Common.Designer.DoubleBufferingControlDesigner, EvreRex.Common.Designer.NET35, Version=3.5.0.1, Culture=neutral, PublicKeyToken=d07520d8a3e7b282")]
    public abstract class DoubleBufferingControl : System.Windows.Forms.UserControl, IControlBitmap
    {
        /// <summary>
        /// Opacity of the control.
        /// </summary>
        private byte _Opacity = 100;

        /// <summary>
        /// Opacity of the background.
        /// </summary>
        private byte _BackgroundOpacity = 100;

        [Obsolete("Appearance of the parent is not stored in the DoubleBufferingControl any more.")]
        protected Bitmap m_BmpParent = null;

        protected Graphics gfxParent = null;
        /// <summary>
        /// Cached background layer. Its Graphics is created with Graphics.FromImage, so each bitmap
        /// and its Graphics are created and released together.
        /// </summary>
        protected Bitmap m_BmpBackground = null;
        protected Graphics gfxBackground = null;
        /// <summary>
        /// Composition target: the background, then the foreground, are drawn into it, and OnPaint
        /// copies it to the screen.
        /// </summary>
        protected Bitmap m_BmpControlBitmap = null;
        protected Graphics gfxControl = null;
        /// <summary>
        /// Cached foreground layer, drawn by the derived class's Draw and then blended onto the
        /// control buffer at Opacity.
        /// </summary>
        protected Bitmap m_BmpForeground = null;
        protected Graphics gfxForeground = null;
        /// <summary>
        /// Read only by GetMyBackground, which uses the cached control buffer only when this is
        /// true.
        /// </summary>
        protected bool DoubleBufferingEnabled = true;

        /// <summary>
        /// Last seen size and location, compared in OnResize to decide whether buffers must be
        /// dropped or only redrawn.
        /// </summary>
        protected Size m_OldSize = Size.Empty;
        protected Point m_OldLocation = Point.Empty;

        /// <summary>
        /// Set when a layer must be rebuilt on the next paint. PaintBackGround and PaintForeGround
        /// clear them.
        /// </summary>
        protected bool DirtyBackground;
        protected bool DirtyForeground;

        [Obsolete("This data member is obsolete. Appearance of the parent isn't stored in the memory any more.")]
        protected bool DirtyParent;

        private bool _cacheForeground = true;

        private bool _cacheBackground = true;

        private bool _cacheControlBuffer = true;

        private bool _parentBgNeeded = true;

        /// <summary>
        /// Remembers which parent's event this control subscribed to, because Parent already names
        /// the new parent by the time OnParentChanged runs.
        /// </summary>
        private Control _parent; // Parent

        private System.ComponentModel.IContainer components;

        public DoubleBufferingControl()
        {
            InitializeComponent();

            // The cache fields already start true, so the setters' equality checks mean these
            // calls change no state.
            ResetCacheBackground();
            ResetCacheForeground();
            ResetCacheControlBuffer();

            // This is true only on Windows CE. On any other platform, GetMyBackground re-renders
            // the whole control on every request.
            DoubleBufferingEnabled = (System.Environment.OSVersion.Platform == PlatformID.WinCE);

            m_BmpBackground = null;
            m_BmpForeground = null;
            m_BmpControlBitmap = null;

            // Both layers start dirty so the first OnPaint builds them.
            DirtyBackground = true;
            DirtyForeground = true;

        }

        /// <summary>
        /// Gets or sets the opacity of the DoubleBufferingcontrol.
        /// </summary>
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Description("Gets or sets the opacity of the DoubleBufferingcontrol.")]
        public virtual byte OpacityPercent
        {
            get
            {
                return _Opacity;
            }
            set
            {
                // Values above 100, or the current value, are ignored without error. A byte is
                // never below 0. A change needs only the foreground redone, so the background
                // cache is kept.
                if (value != _Opacity && value <= 100 && value >= 0)
                {
                    _Opacity = value;
                    RedrawForeground();
                }
            }
        }

        protected virtual bool ShouldSerializeOpacityPercent() { return (OpacityPercent != 100); }
        protected virtual void ResetOpacityPercent() { OpacityPercent = 100; }

        /// <summary>
        /// Gets or sets the opacity of the DoubleBufferingcontrol.
        /// </summary>
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Description("Gets or sets the opacity of the DoubleBufferingcontrol.")]
        public virtual byte BackgroundOpacityPercent
        {
            get
            {
                return _BackgroundOpacity;
            }
            set
            {
                // A background change dirties both layers, because the foreground is composited on
                // top of it.
                if (value != _BackgroundOpacity && value <= 100 && value >= 0)
                {
                    _BackgroundOpacity = value;
                    RedrawBackground();
                }
            }
        }

        protected virtual bool ShouldSerializeBackgroundOpacityPercent() { return (BackgroundOpacityPercent != 100); }
        protected virtual void ResetBackgroundOpacityPercent() { BackgroundOpacityPercent = 100; }

        protected byte Opacity
        {
            // Maps a percentage to 0–255 with truncation. 100 gives 255, 50 gives 127.5 truncated
            // to 127, and 0 gives 0. The exact values 0 and 255 choose the skip and plain-copy
            // paths during painting.
            get { return (byte)(OpacityPercent * 255f / 100f); }
        }

        protected byte BackgroundOpacity
        {
            get { return (byte)(BackgroundOpacityPercent * 255f / 100f); }
        }


        /// <summary>
        /// Destructor.
        /// </summary>
        /// <param name = "disposing">Set to false, when called from finalizer.</param>
        protected override void Dispose(bool disposing)
        {
            // Each Graphics draws into one of the buffer bitmaps, so the Graphics objects are
            // released before the bitmaps.
            if (disposing)
            {
                DisposeGfxBuffers();
                DisposeBmpBuffers();
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs e)
        {
            // Nothing will lead to the fastest behavior.
            // When something is throwed, it causes ugly flickering.
            // When double buffering is in its right and complete state, nothing is needed.
        }

        /// <summary>
        /// Causes background redraw. Required, when parent,
        /// grand-parent, etc. needs to be redrawed.
        /// </summary>
        public virtual void RedrawParentBackground()
        {
            RedrawBackground();
        }

        public virtual void RedrawBackground()
        {
            DirtyBackground = true;
            // The cached foreground may have been seeded from the old control buffer, so it is
            // rebuilt too.
            DirtyForeground = true;
            // Invalidate only schedules a paint. The rebuilding happens in OnPaint.
            this.Invalidate();
        }

        protected virtual void RedrawForeground()
        {
            DirtyForeground = true;
            this.Invalidate();
        }

        /// <summary>
        /// Specifies whether the boreground bitmap should be preserved during the lifetime of the control.
        /// </summary>
        [System.ComponentModel.Category("DoubleBufering")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Description("Specifies, whether the boreground bitmap should be preserved during the lifetime of the control.")]
        public virtual bool CacheForeground
        {
            get
            {
                return _cacheForeground;
            }
            set
            {
                if (_cacheForeground != value)
                {
                    _cacheForeground = value;
                    // Turning caching off frees the layer at once. Turning it on marks the
                    // background dirty, so the next paint rebuilds the layers and stores them
                    // again.
                    if (!_cacheForeground) DisposeForeground();
                    else DirtyBackground = true;
                }
            }
        }

        protected virtual bool ShouldSerializeCacheForeground() { return (!CacheForeground); }
        protected virtual void ResetCacheForeground() { CacheForeground = true; }

        /// <summary>
        /// Specifies whether the background bitmap should be preserved during the lifetime of the control.
        /// </summary>
        [System.ComponentModel.Category("DoubleBufering")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Description("Specifies, whether the background bitmap should be preserved during the lifetime of the control.")]
        public virtual bool CacheBackground
        {
            get
            {
                return _cacheBackground;
            }
            set
            {
                if (_cacheBackground != value)
                {
                    _cacheBackground = value;
                    if (!_cacheBackground) DisposeBackground();
                    else DirtyBackground = true;
                }
            }
        }

        protected virtual bool ShouldSerializeCacheBackground() { return (!CacheBackground); }
        protected virtual void ResetCacheBackground() { CacheBackground = true; }

        /// <summary>
        /// Specifies whether the control bitmap should be preserved during the lifetime of the control.
        /// </summary>
        [System.ComponentModel.Category("DoubleBufering")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Description("Specifies, whether the control bitmap should be preserved during the lifetime of the control.")]
        public virtual bool CacheControlBuffer
        {
            get
            {
                return _cacheControlBuffer;
            }
            set
            {
                if (_cacheControlBuffer != value)
                {
                    _cacheControlBuffer = value;
                    // Re-enabling sets no dirty flag. OnPaint creates the control buffer whenever
                    // it finds it null.
                    if (!_cacheControlBuffer) DisposeControlBuffer();
                }
            }
        }

        protected virtual bool ShouldSerializeCacheControlBuffer() { return (!CacheControlBuffer); }
        protected virtual void ResetCacheControlBuffer() { CacheControlBuffer = true; }

        private void BackupControlBitmap(Bitmap bmp)
        {
            // The Bitmap copy constructor gives the control buffer its own pixels, so drawing into
            // it leaves the source cache unchanged.
            DisposeControlBuffer();
            m_BmpControlBitmap = new Bitmap(bmp);
            gfxControl = Graphics.FromImage(m_BmpControlBitmap);
        }

        private void CreateControlBitmap()
        {
            DisposeControlBuffer();
            // Sized from the current Width and Height. OnResize discards these buffers when the
            // size changes, and a zero width or height makes the Bitmap constructor throw.
            m_BmpControlBitmap = new Bitmap(Width, Height);
            gfxControl = Graphics.FromImage(m_BmpControlBitmap);
        }

        private void CreateBackgroundBitmap()
        {
            DisposeBackground();
            m_BmpBackground = new Bitmap(Width, Height);
            gfxBackground = Graphics.FromImage(m_BmpBackground);
        }

        private void BackupBackgroundBitmap(Bitmap bmp)
        {
            DisposeBackground();
            // A null source leaves the background cache empty, and PaintBackGround then skips
            // drawing into it.
            if (bmp != null)
            {
                m_BmpBackground = new Bitmap(bmp);
                gfxBackground = Graphics.FromImage(m_BmpBackground);
            }
        }

        private void CreateForegroundBitmap()
        {
            DisposeForeground();
            m_BmpForeground = new Bitmap(Width, Height);
            gfxForeground = Graphics.FromImage(m_BmpForeground);
        }

        private void BackupForegroundBitmap(Bitmap bmp)
        {
            DisposeForeground();
            m_BmpForeground = new Bitmap(bmp);
            gfxForeground = Graphics.FromImage(m_BmpForeground);
        }

        /// <summary>
        /// Creates all buffers, even if they are not at the moment in use.
        /// </summary>
        public void CreateBuffers()
        {
            // Only layers whose caching is on are created. The two paint calls then fill them and
            // composite into the control buffer if one exists.
            if (CacheControlBuffer) CreateControlBitmap();
            if (CacheBackground) CreateBackgroundBitmap();
            if (CacheForeground) CreateForegroundBitmap();

            PaintBackGround();
            PaintForeGround();
        }

        /// <summary>
        /// Specifies, whether the control needs to draw any background below iself ever.
        /// If this is set to false, wasted redraws are avoided.
        /// </summary>
        protected virtual bool ParentBgNeeded
        {
            get
            {
                return _parentBgNeeded;
            }
            set
            {
                _parentBgNeeded = value;
                // Switching this on triggers a redraw at once, because what lies beneath now shows
                // through.
                if (_parentBgNeeded) OnParentGraphicsChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Determines, whether the parent's background has to be painted below the control.
        /// </summary>
        private bool BackgroundInvisible()
        {
            // The && binds tighter than ||, so this is true when ParentBgNeeded is set, or when
            // both converted opacities are below 255. Example: with ParentBgNeeded false,
            // OpacityPercent 50 and BackgroundOpacityPercent 100 give false, because the
            // background value is 255.
            return ParentBgNeeded || BackgroundOpacity < 255 && Opacity < 255;
        }

        protected void GetBg(Graphics gfx)
        {
            // Parents that implement IControlBitmap hand over their rendered pixels under Bounds;
            // any other parent only supplies its plain BackColor (a transparent one its parent's).
            if (Parent is IControlBitmap)
            {
                (Parent as IControlBitmap).GetMyBackground(gfx, Bounds);
            }
            else if (Parent != null) // Mono: a control just removed from its parent may still get a queued paint message
            {
                // Walks up to the first ancestor with a fully opaque BackColor, or to the topmost
                // ancestor. Example: a parent with a Transparent BackColor (alpha 0) inside a
                // white form clears with white.
                Control back = Parent;
                while (back.BackColor.A < 255 && back.Parent != null)
                    back = back.Parent;
                gfx.Clear(back.BackColor);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // With no control buffer, either one cached layer is copied out as is, or a new
            // control buffer is built from the background.
            if (m_BmpControlBitmap == null)
            {
                // With nothing dirty and the foreground fully opaque, only the cached foreground
                // bitmap is copied, and no control buffer is built.
                if (!DirtyBackground && !DirtyForeground && Opacity == 255 && m_BmpForeground != null)
                {
                    e.Graphics.DrawImage(m_BmpForeground, 0, 0);
                    DisposeBuffers();
                    return;
                }
                else if (!DirtyBackground && Opacity == 0 && m_BmpBackground != null)
                {
                    // A fully transparent foreground leaves only the clean cached background to
                    // show.
                    e.Graphics.DrawImage(m_BmpBackground, 0, 0);
                    DisposeBuffers();
                    return;

                }
                else
                {
                    // A dirty or missing background gets a blank control buffer that the
                    // background is painted into. Otherwise the cached background is copied to
                    // become the new control buffer.
                    if (DirtyBackground || m_BmpBackground == null)
                    {
                        CreateControlBitmap();
                        PaintBackGround();
                    }
                    else
                    {
                        BackupControlBitmap(m_BmpBackground);
                    }
                }
            }
            else
            {
                // A cached control buffer with nothing dirty already holds the finished picture.
                if (!DirtyBackground && !DirtyForeground)
                {
                    e.Graphics.DrawImage(m_BmpControlBitmap, 0, 0);
                    DisposeBuffers();
                    return;
                }
                else
                {
                    if (DirtyBackground || m_BmpBackground == null)
                    {
                        PaintBackGround();
                    }
                    else
                    {
                        // Resets the control buffer to the cached background before the foreground
                        // is laid over it.
                        gfxControl.DrawImage(m_BmpBackground, 0, 0);
                    }
                }
            }
            // PaintForeGround both rebuilds and composites the foreground. A clean cached
            // foreground is only composited here: skipped at Opacity 0, copied plainly at 255, and
            // alpha-blended otherwise.
            if (DirtyForeground || m_BmpForeground == null)
            {
                PaintForeGround();
            }
            else
            {
                if (Opacity != 0)
                {
                    if (Opacity == 255)
                        gfxControl.DrawImage(m_BmpForeground, 0, 0);
                    else
                        EvreRex.Common.Drawing.BmGraphics.DrawAlpha(gfxControl, m_BmpForeground, Opacity, 0, 0);
                }
            }
            // The whole composite reaches the screen in a single DrawImage. Then every buffer
            // whose caching is off is freed.
            e.Graphics.DrawImage(m_BmpControlBitmap, 0, 0);
            DisposeBuffers();
        }

        private void DisposeBuffers()
        {
            // This runs at the end of each paint, so a layer with caching off exists only during
            // one OnPaint.
            if (!CacheBackground) DisposeBackground();
            if (!CacheForeground) DisposeForeground();
            if (!CacheControlBuffer) DisposeControlBuffer();
        }

        private void PaintForeGround()
        {
            // At Opacity 0 nothing is drawn and any cached foreground is freed.
            if (Opacity != 0)
            {
                // Fast path: when the foreground is opaque and uncached, Draw renders straight
                // onto the control buffer with no separate layer.
                if (Opacity == 255 && !CacheForeground && gfxControl != null)
                {
                    Draw(gfxControl);
                }
                else
                {
                    if (m_BmpForeground == null)
                    {
                        // When what lies beneath shows through, the layer starts as a copy of the
                        // control buffer, which holds the background at this point. Pixels that
                        // Draw leaves untouched then blend back onto the same pixels when
                        // composited at partial opacity.
                        if (BackgroundInvisible() && m_BmpControlBitmap != null)
                        {
                            BackupForegroundBitmap(m_BmpControlBitmap);
                        }
                        else
                        {
                            CreateForegroundBitmap();
                        }
                    }

                    else if (BackgroundInvisible() && gfxForeground != null && m_BmpControlBitmap != null)
                    {
                        // A reused layer is first refreshed from the control buffer, so it picks
                        // up the current background beneath.
                        gfxForeground.DrawImage(m_BmpControlBitmap, 0, 0);
                    }

                    if (gfxForeground != null)
                        Draw(gfxForeground);

                    // Composites the layer onto the control buffer, with a plain copy at 255 and
                    // DrawAlpha otherwise.
                    if (Opacity == 255 && gfxControl != null && m_BmpForeground != null)
                        gfxControl.DrawImage(m_BmpForeground, 0, 0);
                    else if (gfxControl != null && m_BmpForeground != null)
                        EvreRex.Common.Drawing.BmGraphics.DrawAlpha(gfxControl, m_BmpForeground, Opacity, 0, 0);
                }
            }
            else DisposeForeground();
            DirtyForeground = false;
            // Subscribed children react by redrawing their background if it shows through.
            // PaintBackGround raises no such event.
            OnGraphicsChanged(EventArgs.Empty);
        }

        private void PaintBackGround()
        {

            // Create and paint background
            if (BackgroundInvisible() && gfxControl != null)
            {
                // The pixels beneath go in first, so partly transparent background drawing blends
                // over them.
                GetBg(gfxControl);
            }

            if (BackgroundOpacity != 0)
            {
                if (BackgroundOpacity == 255 && !CacheBackground && gfxControl != null)
                {
                    // Fast path: when the background is opaque and uncached, it is drawn straight
                    // into the control buffer.
                    DrawBackGround(gfxControl);
                }
                else
                {
                    if (m_BmpBackground == null)
                    {
                        if (BackgroundInvisible() && m_BmpControlBitmap != null)
                        {
                            // Seeding from the control buffer keeps the pixels beneath inside the
                            // cached background layer.
                            BackupBackgroundBitmap(m_BmpControlBitmap);
                        }
                        else
                        {
                            CreateBackgroundBitmap();
                        }
                    }
                    else if (BackgroundInvisible() && gfxBackground != null && m_BmpControlBitmap != null)
                    {
                        gfxBackground.DrawImage(m_BmpControlBitmap, 0, 0);
                    }

                    if (gfxBackground != null)
                        DrawBackGround(gfxBackground);

                    if (BackgroundOpacity == 255 && gfxControl != null && m_BmpBackground != null)
                        gfxControl.DrawImage(m_BmpBackground, 0, 0);
                    else if (gfxControl != null && m_BmpBackground != null)
                    {
                        EvreRex.Common.Drawing.BmGraphics.DrawAlpha(gfxControl, m_BmpBackground, BackgroundOpacity, 0, 0);
                        // After a partial blend the control buffer holds the finished background,
                        // so it is copied back into the cache. OnPaint can then restore it with a
                        // plain DrawImage.
                        if (CacheBackground && gfxBackground != null && m_BmpControlBitmap != null)
                            gfxBackground.DrawImage(m_BmpControlBitmap, 0, 0);
                    }
                }
            }
            else DisposeBackground();
            DirtyBackground = false;
        }

        /// <summary>
        /// Draws the control to the passed object.
        /// </summary>
        /// <param name="gxOff">Graphics object to draw the control to.</param>
        protected abstract void Draw(Graphics gxOff);

        /// <summary>
        /// Draws the background of the control to the passed object.
        /// </summary>
        /// <param name="gxBack">Graphics object to draw the background to.</param>
        protected abstract void DrawBackGround(Graphics gxBack);

        public void GetMyBackground(Graphics gfx, Rectangle area)
        {
            // The area is in this control's client coordinates, typically a child's Bounds, and
            // its pixels land at the origin of gfx. Without a cached control buffer, the control
            // is rendered in full through OnPaint into a temporary bitmap and the area is cut out
            // of it. Example: area (10,20,30,40) copies the 30x40 block at (10,20) to (0,0).
            if (m_BmpControlBitmap == null || DoubleBufferingEnabled == false)
            {
                using (Bitmap bm = new Bitmap(Width, Height))
                using (Graphics gx = Graphics.FromImage(bm))
                {
                    this.OnPaint(new PaintEventArgs(gx, area));
                    gfx.DrawImage(bm, new Rectangle(0, 0, area.Width, area.Height), area, GraphicsUnit.Pixel);
                }
            }
            else
            {
                gfx.DrawImage(m_BmpControlBitmap, 0, 0, area, GraphicsUnit.Pixel);
            }
        }

        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Description("Occurs when, the graphical appearance of the double buffering control is changed.")]
        [System.ComponentModel.Category("Action")]
        public event GraphicsChangedEventHandler GraphicsChanged;

        protected virtual void OnGraphicsChanged(EventArgs args)
        {
            // The sender is this control, and a new EventArgs is raised in place of args.
            if (GraphicsChanged != null) GraphicsChanged(this, new EventArgs());
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            // The handler is removed with a new delegate for the same method and target, which
            // matches the one added earlier.
            if (_parent != null && _parent is IControlBitmap)
            {
                (_parent as IControlBitmap).GraphicsChanged -= new GraphicsChangedEventHandler(OnParentGraphicsChanged);
            }
            if (Parent is IControlBitmap)
            {
                (Parent as IControlBitmap).GraphicsChanged += new GraphicsChangedEventHandler(OnParentGraphicsChanged);
            }
            _parent = Parent;
            // Redraws if the new surroundings show through, including after the control is removed
            // from its parent.
            OnParentGraphicsChanged(Parent, EventArgs.Empty);
        }

        protected virtual void OnParentGraphicsChanged(object sender, EventArgs args)
        {
            // Controls whose background never shows the parent ignore parent changes.
            if (BackgroundInvisible())
            {
                RedrawBackground();
            }
        }

        /// <summary>
        /// Handles the event raised after the size of the DoubleBufferingControl has changed.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            bool InvalidateNeeded = false;
            // A new size makes every buffer the wrong size, so all are released and recreated
            // lazily on the next paint.
            if (m_OldSize != Size)
            {
                DisposeGfxBuffers();
                DisposeBmpBuffers();
                InvalidateNeeded = true;
            }
            // A move keeps the buffers but changes what lies beneath, so the background is
            // rebuilt.
            if (m_OldLocation != Location)
            {
                InvalidateNeeded = true;
            }
            if (InvalidateNeeded)
                RedrawBackground();
            m_OldSize = Size;
            m_OldLocation = Location;
        }

        private void DisposeBmpBuffers()
        {
            DisposeBackgroundBmp();
            DisposeControlBmp();
            DisposeForegroundBmp();
        }

        private void DisposeControlBmp()
        {
            if (m_BmpControlBitmap != null)
            {
                m_BmpControlBitmap.Dispose();
                m_BmpControlBitmap = null;
            }
        }

        private void DisposeBackgroundBmp()
        {
            if (m_BmpBackground != null)
            {
                m_BmpBackground.Dispose();
                m_BmpBackground = null;
            }
        }

        private void DisposeForegroundBmp()
        {
            if (m_BmpForeground != null)
            {
                m_BmpForeground.Dispose();
                m_BmpForeground = null;
            }
        }

        private void DisposeGfxBuffers()
        {
            DisposeControlGfx();
            DisposeBackgroundGfx();
            DisposeForegroundGfx();
        }

        private void DisposeControlGfx()
        {
            if (gfxControl != null)
            {
                gfxControl.Dispose();
                gfxControl = null;
            }
        }

        private void DisposeBackgroundGfx()
        {
            if (gfxBackground != null)
            {
                gfxBackground.Dispose();
                gfxBackground = null;
            }
        }

        private void DisposeForegroundGfx()
        {
            if (gfxForeground != null)
            {
                gfxForeground.Dispose();
                gfxForeground = null;
            }
        }

        private void DisposeForeground()
        {
            // The Graphics draws into the bitmap, so it is released first.
            DisposeForegroundGfx();
            DisposeForegroundBmp();
        }

        private void DisposeBackground()
        {
            DisposeBackgroundGfx();
            DisposeBackgroundBmp();
        }

        private void DisposeControlBuffer()
        {
            DisposeControlGfx();
            DisposeControlBmp();
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
        }

    }
    #endregion
}
