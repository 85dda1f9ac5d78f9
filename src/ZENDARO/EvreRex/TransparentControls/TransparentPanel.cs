/*
 * Paints a panel background into the double-buffered background of DoubleBufferingControl from
 * three layers drawn in order: a rounded rectangle with gradient fill and border, an optional PNG
 * image, and a collection of primitives. Appearance setters, edits to the gradient template and
 * edits to the primitives call the inherited RedrawBackground; most setters skip it when the value
 * is unchanged. Draw is empty, so all visible content comes from DrawBackGround. From the first
 * paint on, the panel also remembers its size in unscaled units and passes later size changes to
 * Primitives.ResizeItems.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;

using EvreRex.TransparentControls.Primitives;
using EvreRex.Common.Drawing;
using EvreRex.Common;
using EvreRex.Common.Layout;
using ScaleFactor = EvreRex.Common.HardwareParameters.ScaleFactor;

namespace EvreRex.TransparentControls
{
   [Designer( "EvreRex.TransparentControls.Designer.TransparentPanelDesigner, EvreRex.TPanels.Designer.NET35,  Version=3.5.0.0, Culture=neutral, PublicKeyToken=d07520d8a3e7b282" )]
   public class TransparentPanel : DoubleBufferingControl
   {
      #region Class Members

      GradientFillDirection m_GradientDirection;
      int m_Radius;
      int m_BorderWidth;
      System.Drawing.Color m_BorderColor;
      /// <summary>
      /// A single image object backs both BackgroundImageFile and BackgroundImageResx. The panel
      /// owns it and disposes it on replacement and in Dispose.
      /// </summary>
      PngImage m_BackgroundImage;
      PrimitiveBaseCollection m_Primitives = new PrimitiveBaseCollection();
      InkColor m_GradientBackground = new InkColor();
      /// <summary>
      /// True until the first OnPaint. OnResize ignores size changes while it is set.
      /// </summary>
      bool m_InitializeOnStart = true;
      Alignment m_BackgroundImageAlignment = Alignment.Center;
      bool m_StretchBackgroundImage = false;
      /// <summary>
      /// Size recorded by SetOriginalParentSize, divided by the scale factor. It stays Empty until
      /// the first paint.
      /// </summary>
      Size m_OriginalParentSize = Size.Empty;


      #endregion Class Members

      #region Constructions
      
      public TransparentPanel():base()
      {
         // Support WM 5.0 and up
         ScaleFactor.DetectResolutionSize( this.AutoScaleDimensions );

         // The background is more transparent so that the foreground controls's text can be read for 
         // both light and dark backgrounds
         this.BackgroundOpacityPercent = 85;

         // Initialize Gradient Color   
         if( m_GradientBackground != null )
         {
            // Color1 and Color4 are LightSteelBlue, and Color2 and Color3 are AliceBlue. Any later
            // edit to the template triggers RedrawBackground through the lambda.
            m_GradientBackground.SetDefaultValues( Color.LightSteelBlue, Color.AliceBlue, Color.AliceBlue, Color.LightSteelBlue );
            m_GradientBackground.PropertyChanged += new PropertyChangedEventHandler((object sender, PropertyChangedEventArgs e)=>{ this.RedrawBackground();});
         }

         if( m_Primitives != null )
         {
            // Changes reported by the primitive collection redraw the background.
            m_Primitives.PropertyChanged += new PropertyChangedEventHandler( Primitives_PropertyChanged );
         }
      }

      #endregion Constructions

      #region Public Properties


      [Category("Background Drawing")]
      [Browsable(true)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
      [Description("Collection of primitives to draw on the background.")]
      public PrimitiveBaseCollection Primitives 
      {
         // Read-only reference. With Content serialization the designer writes the items into this
         // collection rather than replacing it.
         get { return m_Primitives; }
      }
      [Category("Background Rounded Rectangle")]
      [Browsable(true)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
      [Description("Specifies the gradient background of the background rounded rectangle. Set all four colors to transparent to disable gradient fill.")]
      public InkColor GradientBackground
      {
         // There is no setter. The designer edits the existing template's colours in place, and
         // those edits reach RedrawBackground through the constructor's handler.
         get { return m_GradientBackground; }
      }
      protected virtual bool ShouldSerializeGradientBackground()
      {
         // m_GradientBackground is assigned only by its initializer, so this returns true and the
         // template is always serialized.
         return (GradientBackground != null );
      }


      [Category("Background Rounded Rectangle")]
      [Browsable(true)]
      [Description("Specifies the direction of the gradient fill of the background rounded rectangle. From top to bottom or left to right.")]
      public GradientFillDirection GradientDirection
      {
         get { return m_GradientDirection; }
         set 
         { 
            if(m_GradientDirection != value)
            {
               m_GradientDirection = value;
               this.RedrawBackground();
            }
         }
      }
      /// <summary>
      /// Serialized only when the direction is not Vertical; ResetGradientDirection restores
      /// Vertical.
      /// </summary>
      protected virtual bool ShouldSerializeGradientDirection()
      {
         return ( GradientDirection != GradientFillDirection.Vertical );
      }

      protected virtual void ResetGradientDirection()
      {
         GradientDirection = GradientFillDirection.Vertical;
      }

      [Category("Background Rounded Rectangle")]
      [Browsable(true)]
      [Description("Specifies the corner radius of the background rounded rectangle.")]
      public int Radius
      {
         get { return m_Radius; }
         set 
         {
            if(m_Radius != value)
            {
               m_Radius = value;
               // The radius goes straight to DrawingHelper.FillRoundedRect in DrawBackGround.
               this.RedrawBackground();
            }
         }
      }
      protected virtual bool ShouldSerializeRadius()
      {
         return ( Radius != 0 );
      }
      protected virtual void ResetRadius()
      {
         Radius = 0;
      }

      [Category("Background Rounded Rectangle")]
      [Browsable(true)]
      [Description("Specifies the width of the border of the background rounded rectangle.")]
      public int BorderWidth
      {
         get { return m_BorderWidth; }
         set 
         {
            if(m_BorderWidth != value)
            {
               m_BorderWidth = value;
               this.RedrawBackground();
            }
         }
      }
      protected virtual bool ShouldSerializeBorderWidth()
      {
         // Zero is the serialization default, matching ResetBorderWidth.
         return ( BorderWidth != 0 );
      }
      protected virtual void ResetBorderWidth()
      {
         BorderWidth = 0;
      }


      [Category("Background Rounded Rectangle")]
      [Browsable(true)]
      [Description("Specifies the color of the border of the background rounded rectangle.")]
      public System.Drawing.Color BorderColor
      {
         get { return m_BorderColor; }
         set 
         {
            if( !m_BorderColor.Equals( value ) )
            {
               m_BorderColor = value;
               this.RedrawBackground();
            }
         }
      }
      protected virtual bool ShouldSerializeBorderColor()
      {
         return ( BorderColor != Color.Transparent );
      }
      protected virtual void ResetBorderColor()
      {
         BorderColor = Color.Transparent;
      }
      
      [Category("Background Image")]
      [Browsable(true)]
      [Editor( "EvreRex.Common.FileEditor, EvreRex.Common.Designer.NET35, Version=3.5.0.1, Culture=neutral, PublicKeyToken=d07520d8a3e7b282", typeof( UITypeEditor ) )]
      [Description("Specifies the file name with relative path for the background image.")]
      public string BackgroundImageFile
      {
         get 
         {
            if(m_BackgroundImage != null)
               return m_BackgroundImage.ImageFromFile;
            else
               return string.Empty;
         }
         // The setter always replaces the image, even when given the same name, and then redraws.
         // Null or empty leaves no image, and both getters then return Empty. Because both image
         // properties share one object, setting this discards an image set through
         // BackgroundImageResx.
         set 
         {
            // If there was a previous image destroy it in order to create a new one
            if( m_BackgroundImage != null )
            {
               m_BackgroundImage.Dispose();
               m_BackgroundImage = null;
            }

            if( !string.IsNullOrEmpty( value ) )
            {
               m_BackgroundImage = new PngImage();
               m_BackgroundImage.ImageFromFile = value;
            }
            RedrawBackground();
         }
      }
      protected virtual bool ShouldSerializeBackgroundImageFile()
      {
         return ( !string.IsNullOrEmpty( BackgroundImageFile ) );
      }
      protected virtual void ResetBackgroundImageFile()
      {
         BackgroundImageFile = string.Empty;
      }


      [Category("Background Image")]
      [Browsable(true)]
      [Editor( "EvreRex.Common.FileResxEditor, EvreRex.Common.Designer.NET35, Version=3.5.0.1, Culture=neutral, PublicKeyToken=d07520d8a3e7b282", typeof( UITypeEditor ) )]
      [Description("Specifies the name of the embedded resource in the current project for the background image.")]
      public string BackgroundImageResx
      {
         get 
         {
            if(m_BackgroundImage != null)
               return m_BackgroundImage.ImageFromResx;
            else
               return string.Empty;
         }
         // Same replacement rules as BackgroundImageFile; setting this discards an image set by
         // file name.
         set 
         {
             // If there was a previous image destroy it in order to create a new one
            if( m_BackgroundImage != null )
            {
               m_BackgroundImage.Dispose();
               m_BackgroundImage = null;

            }

            if( !string.IsNullOrEmpty( value ) )
            {
               m_BackgroundImage = new PngImage();
               
               // Takes the call assembly
               m_BackgroundImage.SetImageFromResx( Assembly.GetCallingAssembly(), value );
            }
            RedrawBackground();
         }
      }
      protected virtual bool ShouldSerializeBackgroundImageResx()
      {
         return ( !string.IsNullOrEmpty( BackgroundImageResx ) );
      }
      protected virtual void ResetBackgroundImageResx()
      {
         BackgroundImageResx = string.Empty;
      }

      #endregion Public Properties

      #region Protected Methods

      protected override void OnPaint(PaintEventArgs e)
      {
         // Runs only on the first paint: OnLoad records the size before the flag is cleared, so
         // OnResize has a baseline from then on.
         if(m_InitializeOnStart)
         {
            OnLoad();
            m_InitializeOnStart = false;
         }
         base.OnPaint (e);
      }

      // We need to respond to the load event in order to take the mobile ScaleDimensions into account to scale the children
      protected virtual void OnLoad()
      {
         // Save the Size of the parent before scaling to adjust child controls
         SetOriginalParentSize( Size );
      }
      protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
      {
         // This TransparentPanel is derived from Panel. The only thing we need to do is to scale contained primitives.
         base.ScaleControl( factor, specified );
         // Primitives receive the same factor as the control's bounds, so they keep their relative
         // placement after scaling.
         this.Primitives.ScaleItems( factor );
         
      }

      /// <summary>
      /// Nothing is drawn in the foreground pass; all content is produced in DrawBackGround.
      /// </summary>
      protected override void Draw(Graphics gxOff)
      {
      }

      [Browsable(true)]
      [Description("Specifies whether the background imae should stretch to the size of the panel to fill it.")]
      [Category("Background Image")]
      public bool StretchBackgroundImage
      {
         get{ return m_StretchBackgroundImage; }
         set
         {
            if( m_StretchBackgroundImage != value )
            {
               m_StretchBackgroundImage = value;
               this.RedrawBackground();
            }
         }
      }
      protected virtual bool ShouldSerializeStretchBackgroundImage()
      {
         return ( this.StretchBackgroundImage  == true );
      }
      protected virtual void ResetStretchBackgroundImage()
      {
         this.StretchBackgroundImage = false;
      }

      [Browsable(true)]
      [Description("Specifies the alignment of the background image.")]
      [Category("Background Image")]
      public Alignment BackgroundImageAlignment
      {
         get 
         { 
            return m_BackgroundImageAlignment; 
         }
         set 
         {
            if( m_BackgroundImageAlignment != value )
            {
               m_BackgroundImageAlignment = value;
               this.RedrawBackground();
            }
         }
      }
      protected virtual bool ShouldSerializeBackgroundImageAlignment()
      {
         return ( this.BackgroundImageAlignment != ( Alignment.Center ) );
      }
      protected virtual void ResetBackgroundImageAlignment()
      {
         this.BackgroundImageAlignment = ( Alignment.Center );
      }


      /// <summary>
      /// Returns the image's rectangle in panel coordinates. Stretch covers the whole panel.
      /// Otherwise x and y start at 0 (left and top) and are changed per alignment. Example: for a
      /// 200x100 panel and a 50x20 image, Center gives (75, 40), TopRight (150, 0) and BottomLeft
      /// (0, 80). Integer division truncates, and an image wider than the panel gets a negative
      /// offset: 150 wide in 100, centred, gives x = -25.
      /// </summary>
      private Rectangle CalculateBackgroundImageRectangle(Alignment align, bool stretch, int imageWidth, int imageHeight)
      {
         // If stretch don't do anything else...
         if( stretch )
         {
            return new Rectangle( 0, 0, this.Width, this.Height );
         }

         else
         {
            // initial values
            int x = 0;
            int y = 0;

            // Horizontal
            switch( align )
            {
               case Alignment.Top:
               case Alignment.Center:
               case Alignment.Bottom:
                  x = ( this.Width - imageWidth ) / 2;
                  break;
            }

            // Determine the x position for right alignment
            if( align == Alignment.TopRight || align == Alignment.Right || align == Alignment.BottomRight )
            {
               x = this.Width - imageWidth;
            }


            // Vertical
            if( align == Alignment.Left || align == Alignment.Center || align == Alignment.Right )
            {
               y = ( this.Height - imageHeight ) / 2;
            }

            if( align == Alignment.BottomLeft || align == Alignment.Bottom || align == Alignment.BottomRight )
            {
               y = this.Height - imageHeight;
            }

            return new Rectangle( x, y, imageWidth, imageHeight);
         }
      }

      /// <summary>
      /// Layers are drawn in this order, each over the previous one: gradient rectangle, image,
      /// primitives at origin (0, 0).
      /// </summary>
      protected override void DrawBackGround(Graphics gxBack)
      {
         // Fill the background with gradient design
         if( this.GradientBackground != null )
         {
            // The rounded rectangle, border included, is skipped only when all four colours are
            // exactly Transparent. Its rectangle is one pixel smaller than the control so the
            // right and bottom border lines fall inside the buffer.
            if( GradientBackground.Color1 != Color.Transparent ||
                GradientBackground.Color2 != Color.Transparent ||
                GradientBackground.Color3 != Color.Transparent ||
                GradientBackground.Color4 != Color.Transparent )
            {
               DrawingHelper.FillRoundedRect( gxBack, new Rectangle( 0, 0, this.Width - 1, this.Height - 1), this.Radius, GradientBackground, this.BorderColor, this.BorderWidth, this.GradientDirection);
            }
         }


         // Draw the background image at the current coordinates
         if( m_BackgroundImage != null )
         {
            m_BackgroundImage.Draw( gxBack, this.GetBackgroundImageRectangle() );
         }

         // Draw the primitives if any
         if( this.Primitives != null && this.Primitives.Count > 0)
         {
            this.Primitives.Draw( gxBack, new Point( 0, 0 ) );
         }
      }

      /// <summary>
      /// Callers must check m_BackgroundImage for null first; DrawBackGround does so.
      /// </summary>
      Rectangle GetBackgroundImageRectangle()
      {
         return CalculateBackgroundImageRectangle( this.BackgroundImageAlignment, this.StretchBackgroundImage, m_BackgroundImage.Size.Width, m_BackgroundImage.Size.Height );
      }
      
      /// <summary>
      /// Converts the stored unscaled size back to pixels; for example, 240x160 stored at scale 2.0
      /// gives 480x320. The int casts truncate.
      /// </summary>
      Size GetOriginalParentSize()
      {
         return new Size( ( int )( ScaleFactor.ScaleDimensions.Width * m_OriginalParentSize.Width ), 
                           ( int )( ScaleFactor.ScaleDimensions.Height * m_OriginalParentSize.Height ) );
      }

      /// <summary>
      /// Save the Parent of the TransparentPanel prior to scaling in order to adjust the relative size of children controls.
      /// </summary>
      /// <param name="size">Size of the parent container</param>
      void SetOriginalParentSize(Size size ) 
      { 
         // Dividing by the scale truncates: 481x320 at scale 2.0 is stored as 240x160, which reads
         // back as 480x320.
         m_OriginalParentSize = new Size( ( int )( size.Width / ScaleFactor.ScaleDimensions.Width), ( int )(size.Height / ScaleFactor.ScaleDimensions.Height) );
      }

      /// <summary>
      /// After the first paint, this passes the growth since the last recorded size to
      /// Primitives.ResizeItems and then records the new size. Example at scale 1.0: recorded
      /// 200x100, resized to 260x90, gives ResizeItems(60, -10). Before the first paint nothing is
      /// passed, so size changes from initial layout and scaling do not reach the primitives.
      /// </summary>
      protected override void OnResize(EventArgs e)
      {
         base.OnResize (e);

         // We have to adjust the children only if the parent size has changed
         if( !m_InitializeOnStart )
         {
            Size originalParentSize = GetOriginalParentSize();
            if( !originalParentSize.IsEmpty )
            {
               this.Primitives.ResizeItems( this.Size.Width - GetOriginalParentSize().Width, this.Size.Height - GetOriginalParentSize().Height );
               SetOriginalParentSize( this.Size );
            }
         }

      }

      /// <summary>
      /// 85 is the value the constructor sets, so it is treated as the serialization default here.
      /// </summary>
      protected override bool ShouldSerializeBackgroundOpacityPercent()
      {
         return (this.BackgroundOpacityPercent != 85);
      }
      protected override void ResetBackgroundOpacityPercent()
      {
         this.BackgroundOpacityPercent = 85;
      }
      #endregion Protected Members

      #region Private Methods

      /// <summary>
      /// Any change reported by the primitive collection repaints the background.
      /// </summary>
      void Primitives_PropertyChanged(object sender, PropertyChangedEventArgs e)
      {
         RedrawBackground();
      }

      /// <summary>
      /// The image is freed only on the disposing path; base.Dispose runs in both cases.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         // Carefully dispose of the image since we passed ownership from the resources to it
         if(disposing && m_BackgroundImage != null)
         {
            m_BackgroundImage.Dispose();
            m_BackgroundImage = null;
         }
         base.Dispose (disposing);
      }
      #endregion Private Methods
   }
}
