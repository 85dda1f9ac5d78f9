/*
 * Paints a panel whose background is a cached bitmap: the parent's background with a rounded
 * gradient and border drawn over it, shown at an Opacity level. Appearance setters and change
 * notices from the gradient template or the parent dispose that cache and invalidate, so the next
 * OnPaintBackground rebuilds it at the current size. On Windows CE the cache is built by
 * EnsureBitmapCreation with opacity already baked in, and BackgroundImage and OffscreenImage can
 * build it on demand. On other platforms PaintBackgroundImage builds it during painting and
 * applies opacity each time it draws it. Child panels read these pixels through IControlBackground
 * and GetMyBackground, and learn of changes through GraphicsChanged, which OnPropertyChanged
 * raises.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using EvreRex.Common;
using System.Runtime.CompilerServices;
using EvreRex.Common.Drawing;

 namespace EvreRex.TransparentControls
 {
   /// <summary>
   /// Implements both IControlBitmap and IControlBackground, so when one TPanelVista sits inside
   /// another, the child's DrawParentBackground goes through both parent branches.
   /// </summary>
   public class TPanelVista : System.Windows.Forms.Panel, EvreRex.Common.IControlBitmap, IControlBackground, INotifyPropertyChanged
   {
      private System.Drawing.Color m_BorderColor = System.Drawing.Color.Transparent;
      private float m_BorderWidth = 1;
      /// <summary>
      /// Backing delegate for the PropertyChanged event; the custom accessors below add and remove
      /// handlers on it.
      /// </summary>
      private PropertyChangedEventHandler m_PropertyChanged;
      private EvreRex.Common.Drawing.InkColor m_GradientBackground;
      /// <summary>
      /// Cached parent-background-plus-gradient image at the control's full size. Null means stale,
      /// and it is rebuilt on the next paint or, on WinCE, on the next getter call. This control
      /// owns it and disposes it through DestroyBackgroundImage.
      /// </summary>
      private System.Drawing.Bitmap m_BackgroundImage;
      public TPanelVista()
      {
         InitControl();
      }
      public event PropertyChangedEventHandler PropertyChanged
      {
         // Synchronized locks on this instance while the handler list changes, so concurrent
         // subscribers do not lose each other's handlers.
         [MethodImpl(MethodImplOptions.Synchronized)]
         add
         {
            m_PropertyChanged += value;
         }
         [MethodImpl(MethodImplOptions.Synchronized)]
         remove
         {
            m_PropertyChanged -= value;
         }
      }
      /// <summary>
      /// Always raises GraphicsChanged after PropertyChanged, so subscribed child panels drop their
      /// cached backgrounds even when no PropertyChanged handler is attached.
      /// </summary>
      protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
      {
         if (m_PropertyChanged != null)
            m_PropertyChanged( this, e );
         OnGraphicsChanged( EventArgs.Empty );
      }
      [Browsable(true),  Category("Border"), DefaultValue(typeof(System.Drawing.Color), "Color.Transparent"), Description("Specifies the border's color.")]
      public System.Drawing.Color BorderColor
      {
         get
         {
            return m_BorderColor;
         }
         // Unlike Opacity and Radius, this setter does not compare against the old value or raise
         // PropertyChanged; it only drops the cache and repaints.
         set
         {
               m_BorderColor = value;
               DestroyBackgroundImage();
               this.Invalidate();
         }
      }
      /// <summary>
      /// The designer writes BorderColor only when it differs from Transparent, which matches the
      /// DefaultValue attribute above.
      /// </summary>
      protected virtual bool ShouldSerializeBorderColor()
      {
         return !m_BorderColor.Equals( System.Drawing.Color.Transparent );
      }
      [Browsable(true),  Category("Border"),Description("Specifies the border's width.")]
      public float BorderWidth
      {
         get
         {
            return m_BorderWidth;
         }
         set
         {
            m_BorderWidth = value;
            DestroyBackgroundImage();
            this.Invalidate();
         }
      }
      /// <summary>
      /// BorderWidth has no DefaultValue attribute, so this method alone tells the designer that 1
      /// is the default.
      /// </summary>
      protected virtual bool ShouldSerializeBorderWidth()
      {
         return !( m_BorderWidth == 1 );
      }
      [Browsable(true),  Category("Gradient")]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
      [TypeConverter( typeof( System.ComponentModel.ExpandableObjectConverter ) )]
      [Description("Gets or sets the gradient background template.")]
      public EvreRex.Common.Drawing.InkColor GradientBackground
      {
         get
         {
            return m_GradientBackground;
         }
         // Moves the change handler from the old template to the new one, so edits to a replaced
         // template no longer repaint this panel. Null is accepted, and DrawBackground then draws
         // no gradient, leaving only the parent's background.
         set
         {
            if( m_GradientBackground != null )
               m_GradientBackground.PropertyChanged -= new PropertyChangedEventHandler( m_GradientBackground_PropertyChanged );
            m_GradientBackground = value;
            if( m_GradientBackground != null )
               m_GradientBackground.PropertyChanged += new PropertyChangedEventHandler( m_GradientBackground_PropertyChanged );
            DestroyBackgroundImage();
            this.Invalidate();
            OnPropertyChanged(new PropertyChangedEventArgs("GradientBackground"));
         }
      }
      protected virtual bool ShouldSerializeGradientBackground()
      {
         return ( m_GradientBackground != null );
      }
      
      /// <summary>
      /// Byte range 0 to 255. Both paint paths treat values from 250 up as opaque and draw the
      /// cache without blending.
      /// </summary>
      private byte m_Opacity = 255;
      [Browsable(true),Category("Appearance"),DefaultValue(255),Description("Specifies the opacity level from 0 (transaprent) to 255 (opaque).")]
      public byte Opacity
      {
         get
         {
            return m_Opacity;
         }
         set
         {
            if( m_Opacity != value )
            {
               m_Opacity = value;
               DestroyBackgroundImage();
               this.Invalidate();
               OnPropertyChanged(new PropertyChangedEventArgs( "Opacity" ) );
            }
         }
      }
      protected virtual bool ShouldSerializeOpacity()
      {
         return ( m_Opacity != 255 );
      }
      /// <summary>
      /// Central invalidation of the cache. The field is nulled after disposal, so repeated calls
      /// do nothing until a new cache is built.
      /// </summary>
      private void DestroyBackgroundImage()
      {
         if( m_BackgroundImage != null )
         {
            m_BackgroundImage.Dispose();
            m_BackgroundImage = null;
         }
      }
      private int m_Radius = 0;
      [Browsable(true),Category("Appearance"),DefaultValue(0),Description("Specifies the rounded rectangle's radius.")]
      public int Radius
      {
         get
         {
            return m_Radius;
         }
         set
         {
            if( m_Radius != value )
            {
               m_Radius = value;
               DestroyBackgroundImage();
               this.Invalidate();
               OnPropertyChanged(new PropertyChangedEventArgs( "Radius" ) );
            }
         }
      }
      protected virtual bool ShouldSerializeRadius()
      {
         return ( m_Radius != 0 );
      }
      [Category("Appearance"), DefaultValue(null), Browsable(false), Description("Specifies the background image.")]
      public System.Drawing.Bitmap BackgroundImage
      {
         // Returns null after disposal. On WinCE a missing cache is built right here. On other
         // platforms this returns null until PaintBackgroundImage has built the cache during a
         // paint.
         get
         {
            if( m_BackgroundImage == null )
            {
               if( m_Disposed )
                  return m_BackgroundImage;
               System.Drawing.Rectangle rectCtrl = new Rectangle( 0, 0, Width, Height );
               if( Environment.OSVersion.Platform == PlatformID.WinCE )
               {
                  EnsureBitmapCreation(rectCtrl, m_GradientBackground, m_BorderColor, m_BorderWidth);
               }
            }
            return m_BackgroundImage;
         }
      }
      internal void SetBackgroundImage( Bitmap b )
      {
      }

      [Category("Appearance"), DefaultValue(null), Browsable(false), Description("Specifies the off-screen image.")]
      public System.Drawing.Bitmap OffscreenImage
      {
         // Same logic and the same bitmap as BackgroundImage. A child TPanelVista copies its own
         // region out of it in DrawParentBackground.
         get
         {
            if( m_BackgroundImage == null )
            {
               if( m_Disposed )
                  return m_BackgroundImage;
               System.Drawing.Rectangle rectCtrl = new Rectangle( 0, 0, Width, Height );
               if( Environment.OSVersion.Platform == PlatformID.WinCE )
               {
                  EnsureBitmapCreation(rectCtrl, m_GradientBackground, m_BorderColor, m_BorderWidth);
               }
            }
            return m_BackgroundImage;
         }
      }
      /// <summary>
      /// The parent that currently holds this control's handlers, remembered so they can be removed
      /// when the control moves to another parent.
      /// </summary>
      System.Windows.Forms.Control m_ParentCtrl = null;
      protected override void OnParentChanged(EventArgs e)
      {
         base.OnParentChanged (e);
         // Detaches from the previous parent first. Removal works because delegates for the same
         // method on the same instance compare equal.
         if( m_ParentCtrl != null )
         {
            if( m_ParentCtrl is EvreRex.Common.IControlBitmap )
               (m_ParentCtrl as EvreRex.Common.IControlBitmap ).GraphicsChanged -= new GraphicsChangedEventHandler( OnParentGraphicsChanged );
            if( m_ParentCtrl is INotifyPropertyChanged )
               (m_ParentCtrl as INotifyPropertyChanged ).PropertyChanged -= new PropertyChangedEventHandler( m_ParentCtrl_PropertyChanged );
         }
            
         if( this.Parent is EvreRex.Common.IControlBitmap )
            (this.Parent as EvreRex.Common.IControlBitmap ).GraphicsChanged += new GraphicsChangedEventHandler( OnParentGraphicsChanged );

         if( this.Parent is INotifyPropertyChanged )
            (this.Parent as INotifyPropertyChanged ).PropertyChanged += new PropertyChangedEventHandler( m_ParentCtrl_PropertyChanged );

         // Records the new parent, possibly null, for the next parent change.
         m_ParentCtrl = this.Parent;
      }

      /// <summary>
      /// The parent's appearance changed, so the part of it copied into this panel's cache is
      /// stale.
      /// </summary>
      private void OnParentGraphicsChanged(object sender, EventArgs e)
      {
         DestroyBackgroundImage();
         this.Invalidate();
      }

      // update when container graphics changed
      private void m_ParentCtrl_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
      {
         // The flag is true only while OnPaintBackground runs. In that case the event is just
         // forwarded, so Refresh, which repaints synchronously, is not started from inside a paint
         // pass.
         if( m_GenerateParentUpdate )
         {
            OnPropertyChanged( e );
            return;
         }
         else
         {
            DestroyBackgroundImage();
            this.Refresh();
            OnPropertyChanged( e );
         }
      }
      
      /// <summary>
      /// Runs only if Dispose() was not called first. Passing false leaves managed objects such as
      /// the gradient handler and the cached bitmap untouched.
      /// </summary>
      ~TPanelVista()
      {
         Dispose( false );
      }
      bool m_Disposed = false;
      /// <summary>
      /// Does the managed cleanup, then stops the finalizer from running a second, unmanaged-only
      /// pass.
      /// </summary>
      public void Dispose()
      {
         Dispose(true);
         System.GC.SuppressFinalize( this );
      }
      protected override void Dispose(bool bCall)
      {
         // m_Disposed makes later calls skip cleanup, although base.Dispose still runs each time.
         // Once set, it also stops the getters and OnPaintBackground from building a new cache.
         if( !m_Disposed )
         {
            if( bCall )
            {
               if( m_GradientBackground != null )
                  m_GradientBackground.PropertyChanged -= new PropertyChangedEventHandler( m_GradientBackground_PropertyChanged );
               DestroyBackgroundImage();
            }
            m_Disposed = true;
         }
         base.Dispose( bCall );
      }
      /// <summary>
      /// Parameterless delegate used to marshal DestroyBackgroundImage and Invalidate onto the
      /// control's thread.
      /// </summary>
      private delegate void CrossThreadCall();
      private void InitControl()
      {
         // Sets the default template: Color1 and Color4 are two dark greys, and Color2 and Color3
         // are Empty. The panel subscribes so that editing the template repaints it.
         m_GradientBackground = new InkColor();
         m_GradientBackground.SetDefaultValues( System.Drawing.Color.FromArgb( 97, 97, 97 ), System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.FromArgb( 32, 32, 32 ) );
         m_GradientBackground.PropertyChanged += new PropertyChangedEventHandler(m_GradientBackground_PropertyChanged);
      }
      private void m_GradientBackground_PropertyChanged(object sender, PropertyChangedEventArgs e)
      {
         // Template notices can arrive on another thread. Both calls are queued with BeginInvoke
         // to the control's thread in this order, so the cache is dropped before the repaint is
         // requested.
         if( this.InvokeRequired )
         {
            this.BeginInvoke( new CrossThreadCall( DestroyBackgroundImage ) );
            this.BeginInvoke( new CrossThreadCall( this.Invalidate ) );
            return;
         }
         DestroyBackgroundImage();
         this.Invalidate();
      }
      /// <summary>
      /// The cache has the old Width and Height, so it is discarded before the base class raises
      /// Resize.
      /// </summary>
      protected override void OnResize(EventArgs e)
      {
         // destroy background image
         DestroyBackgroundImage();
         base.OnResize (e);
      }
      protected override void OnPaintBackground(PaintEventArgs e)
      {
         if( m_Disposed )
            return;
         // Kept true for the whole paint so that parent property notices arriving meanwhile are
         // only forwarded (see m_ParentCtrl_PropertyChanged).
         m_GenerateParentUpdate = true;
         System.Drawing.Rectangle rectCtrl = new Rectangle( 0, 0, Width, Height );
         // On WinCE the cache already contains the opacity blend. Elsewhere the cache is built if
         // needed and blended over the parent at draw time.
         if( Environment.OSVersion.Platform == PlatformID.WinCE )
         {
            PaintImageToGraphics(e.Graphics, rectCtrl, m_GradientBackground, m_BorderColor, m_BorderWidth);
         }
         else
         {
            PaintBackgroundImage(e.Graphics, rectCtrl, m_GradientBackground, m_BorderColor, m_BorderWidth);
         }
         m_GenerateParentUpdate = false;
      }
      #region DOUBLE BUFFERING
      /// <summary>
      /// Draws a one-pixel line across the bottom row, y = Height - 1, in the border colour.
      /// Nothing is drawn when the border is Transparent.
      /// </summary>
      private void DrawTopLine(System.Drawing.Graphics gx)
      {
         if( m_BorderColor.Equals( System.Drawing.Color.Transparent ) )
         {
            return;
         }
         System.Drawing.Pen p = new Pen( m_BorderColor );
         try
         {
            gx.DrawLine( p, 0, this.Height - 1, this.Width - 1, this.Height  - 1 );
         }
         finally
         {
            p.Dispose();
         }
      }
      /// <summary>
      /// Draws a one-pixel line across row y = 1 in the border colour. Nothing is drawn when the
      /// border is Transparent.
      /// </summary>
      private void DrawBottomLine(System.Drawing.Graphics gx)
      {
         if( m_BorderColor.Equals( System.Drawing.Color.Transparent ) )
         {
            return;
         }

         System.Drawing.Pen p = new Pen( m_BorderColor );
         try
         {
            gx.DrawLine( p, 0, 1, this.Width - 1, 1 );
         }
         finally
         {
            p.Dispose();
         }
      }
      /// <summary>
      /// The cache is rectCtrl-sized, which is the whole control. The gradient rectangle is one
      /// pixel smaller in each dimension, so the border's right and bottom edges land inside the
      /// bitmap: a 100x40 control gets a 99x39 rectangle.
      /// </summary>
      private void PaintBackgroundImage(Graphics gx, Rectangle rectCtrl, InkColor gradientTemplate, Color borderColor, float borderWidth)
      {
         if( m_BackgroundImage == null ) 
         {
            m_BackgroundImage = new Bitmap( rectCtrl.Width, rectCtrl.Height );
            using( Graphics gxBitmap = Graphics.FromImage( m_BackgroundImage ) )
            {
               System.Drawing.Rectangle rectBitmap = new Rectangle( 0, 0, rectCtrl.Width - 1, rectCtrl.Height - 1 );
               DrawParentBackground( gxBitmap, new Point( 0, 0 ) );
               // If the cache was cleared while the parent drew into it, this stops without
               // drawing the gradient.
               if( m_BackgroundImage == null )
                  return;
               // generate background
               DrawBackground( gxBitmap, rectBitmap, gradientTemplate, borderColor, borderWidth );
            }
         }
         // draw background image
         DrawParentBackground( gx, new Point( 0, 0 ) );
         // The parent background is drawn to the screen first so a blended cache has something
         // beneath it. Example: Opacity 255 or 250 draws the cache straight, while Opacity 128
         // passes 128 to BmGraphics.DrawAlpha.
         if( m_BackgroundImage != null )
         {
            if( m_Opacity >= 250 )
               gx.DrawImage( m_BackgroundImage, rectCtrl.X, rectCtrl.Y );
            else
               BmGraphics.DrawAlpha( gx, m_BackgroundImage, m_Opacity, rectCtrl.X, rectCtrl.Y );
         }
      }
      /// <summary>
      /// Opacity is already baked into the cache on this path, so the cache is copied without
      /// blending.
      /// </summary>
      private void PaintImageToGraphics(Graphics gx, Rectangle rectCtrl, InkColor gradientTemplate, Color borderColor, float borderWidth)
      {
         EnsureBitmapCreation(rectCtrl, gradientTemplate, borderColor, borderWidth);
         gx.DrawImage( m_BackgroundImage, rectCtrl.X, rectCtrl.Y );
      }
      /// <summary>
      /// Builds the cache in two steps. bkOld gets the parent background plus the gradient. The
      /// final bitmap gets either a straight copy of bkOld (Opacity 250 or more) or a fresh parent
      /// background with bkOld drawn over it through BmGraphics.DrawAlpha. bkOld is then disposed,
      /// so only the final bitmap is kept.
      /// </summary>
      private void EnsureBitmapCreation(Rectangle rectCtrl, InkColor gradientTemplate, Color borderColor, float borderWidth)
      {
         if( m_BackgroundImage == null ) 
         {
            Bitmap bkOld = new Bitmap( rectCtrl.Width, rectCtrl.Height );
            using( Graphics gxBitmap = Graphics.FromImage( bkOld ) )
            {
               System.Drawing.Rectangle rectBitmap = new Rectangle( 0, 0, rectCtrl.Width - 1, rectCtrl.Height - 1 );
               DrawParentBackground( gxBitmap, new Point( 0, 0 ) );
               DrawBackground( gxBitmap, rectBitmap, gradientTemplate, borderColor, borderWidth );
            }
            m_BackgroundImage = new Bitmap( rectCtrl.Width, rectCtrl.Height );
            using( Graphics gxBitmap = Graphics.FromImage( m_BackgroundImage ) )
            {
               if( Opacity >= 250 )
                  gxBitmap.DrawImage( bkOld, 0, 0 );
               else
               {
                  DrawParentBackground( gxBitmap, new Point( 0, 0 ) );
                  BmGraphics.DrawAlpha( gxBitmap, bkOld, Opacity, 0, 0 );
               }
            }
            if( bkOld != null )
            {
               bkOld.Dispose();
               bkOld = null;
            }
         }
      }
      /// <summary>
      /// Fills gxBitmap, starting at location, with the parent's pixels under this.Bounds. A parent
      /// that implements both interfaces is used twice in turn: its offscreen copy first, then
      /// GetMyBackground, unless it has no offscreen image.
      /// </summary>
      private void DrawParentBackground(System.Drawing.Graphics gxBitmap, Point location)
      {
         // if there is transparent background, its parent paints it into offscreen
         if( this.Parent is IControlBackground )
         {
            IControlBackground parent = this.Parent as IControlBackground;
            // if parent has painting then paint its relative background
            if( parent != null && parent.OffscreenImage != null )
            {
               // Bounds is in parent coordinates, so it selects the matching rectangle of the
               // parent's offscreen bitmap.
               System.Drawing.Rectangle rect = this.Bounds;
               rect.X = this.Bounds.X; rect.Y = this.Bounds.Y;
               gxBitmap.DrawImage( parent.OffscreenImage, location.X, location.Y, rect, GraphicsUnit.Pixel );
            }
            else // parent_m_BackgroundImage is null
            {
                  // Without an offscreen bitmap the area becomes flat parent BackColor, and the
                  // IControlBitmap step is skipped.
                  gxBitmap.Clear( this.Parent.BackColor );
                  return;
            }
         }
         // An IControlBitmap parent draws the region itself; for a TPanelVista parent this is
         // GetMyBackground below.
         if( this.Parent is IControlBitmap )
            (this.Parent as IControlBitmap).GetMyBackground( gxBitmap, this.Bounds );

      }

      private void DrawBackground(System.Drawing.Graphics gxBitmap, Rectangle rect, InkColor gradientTemplate, Color borderColor, float borderWidth )
      {
         // Always a vertical gradient, and the corners use m_Radius. Without a gradient only the
         // parent's background shows.
         if( gradientTemplate != null )
            DrawingHelper.FillRoundedRect( gxBitmap, rect, m_Radius, gradientTemplate, borderColor, borderWidth, GradientFillDirection.Vertical);
      }
      /// <summary>
      /// Builds a vertical GradientTemplate with Color1 at 0, Color2 and Color3 at 50 when they are
      /// not Empty, and Color4 at 100. With the defaults from InitControl this gives two stops, at
      /// 0 and 100.
      /// </summary>
      private GradientTemplate InkColorToTemplate(InkColor Gradient)
      {
         GradientTemplate g = new GradientTemplate();
         g.FillDirection = GradientFillDirection.Vertical;
         g.Add( new InkPosition( 0, Gradient.Color1 ) );
         if( !Gradient.Color2.Equals( System.Drawing.Color.Empty ) )
            g.Add( new InkPosition( 50, Gradient.Color2 ) );
         if( !Gradient.Color3.Equals( System.Drawing.Color.Empty ) )
            g.Add( new InkPosition( 50, Gradient.Color3 ) );
         g.Add( new InkPosition( 100, Gradient.Color4 ) );
         return g;
      }
      /// <summary>
      /// Copies this panel's pixels for area, given in this panel's coordinates such as a child's
      /// Bounds, into gfx at (0, 0). On WinCE it reads OffscreenImage. Otherwise it renders the
      /// whole background through OnPaintBackground, which itself pulls this panel's own parent
      /// background, and cuts area out of that.
      /// </summary>
      public void GetMyBackground(Graphics gfx, Rectangle area)
      {
         if( OffscreenImage != null && Environment.OSVersion.Platform == PlatformID.WinCE )
         {
            gfx.DrawImage( OffscreenImage, 0, 0, area, GraphicsUnit.Pixel );
            return;
         }
         // if transparent we get here
         Bitmap b = new Bitmap( this.Width, this.Height );
         try
         {
            using( Graphics g = Graphics.FromImage( b ))
            {
               this.OnPaintBackground(new PaintEventArgs(g, new Rectangle( 0, 0, this.Width, this.Height ) ) );
               gfx.DrawImage(b, new Rectangle( 0, 0, area.Width, area.Height ), area, GraphicsUnit.Pixel );
            }
         }
         finally
         {
            b.Dispose();
         }
      }


#endregion DOUBLE BUFFERING
      #region IControlBitmap Members

      /// <summary>
      /// Raised by OnPropertyChanged. Child TPanelVista instances subscribe to it in
      /// OnParentChanged.
      /// </summary>
      public event EvreRex.Common.GraphicsChangedEventHandler GraphicsChanged
      {
         [MethodImpl(MethodImplOptions.Synchronized)]
         add	
         {
            m_GraphicsChanged += value;
         }
         [MethodImpl(MethodImplOptions.Synchronized)]
         remove
         {
            m_GraphicsChanged -= value;
         }
      }

      protected virtual void OnGraphicsChanged(EventArgs e)
      {
         if (m_GraphicsChanged != null)
            m_GraphicsChanged( this, e );
      }
      #endregion

      #region Additional Members
      /// <summary>
      /// True only while OnPaintBackground is running.
      /// </summary>
      bool m_GenerateParentUpdate = false;
      private GraphicsChangedEventHandler m_GraphicsChanged;
      #endregion

   }
 }
