using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using EvreRex.Common;

namespace EvreRex.TransparentControls
{
  /// <summary>
  /// A transparent panel control.
  /// </summary>
  /// <remarks>
  /// Can be used as a new background for TPanels.
  /// </remarks>
  public class TPanel : Panel, IControlBitmap, IControlBackground, INotifyPropertyChanged
  {
    #region INotifyPropertyChanged Members

    public event PropertyChangedEventHandler PropertyChanged;

    #endregion

    #region Constructors

    public TPanel()
      : base()
    {
    }

    /// <summary>
    /// "OffscreenImageChanged" is also raised as GraphicsChanged, so controls drawing over this
    /// panel can fetch the new background.
    /// </summary>
    protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
    {
      if (PropertyChanged != null)
        PropertyChanged(this, e);

      // Notify the graphics change if the offscreen image changes.
      if (e.PropertyName == "OffscreenImageChanged")
        OnGraphicsChanged(EventArgs.Empty);
    }

    #endregion


    #region StretchBackground

    private bool _bStretch = true;

    [Browsable(true)]
    [Description("Enables or disables the background image stretching.")]
    [DefaultValue(true)]
    [Category("Appearance")]
    public bool StretchBackground
    {
      get { return _bStretch; }
      set
      {
        if (value != _bStretch)
        {
          _bStretch = value;
          // The cached image holds the old layout, so it is dropped and redrawn on the next paint.
          ResetOffscreenImage();
          this.Invalidate();
          OnPropertyChanged(new PropertyChangedEventArgs("StretchBackground"));
        }
      }
    }

    protected virtual bool ShouldSerializeStretchBackground()
    {
      return !_bStretch;
    }

    #endregion


    #region BackColor

    public override Color BackColor
    {
      get
      {
        return base.BackColor;
      }
      set
      {
        base.BackColor = value;
        // The cached image was cleared with the old color, so it is dropped.
        ResetOffscreenImage();
        this.Invalidate();
      }
    }

    #endregion

    #region EnableDoubleBuffering

    private bool _bEnableDoubleBuffering = true;

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool EnableDoubleBuffering
    {
      get { return _bEnableDoubleBuffering; }
      set
      {
        if (_bEnableDoubleBuffering != value)
        {
          _bEnableDoubleBuffering = value;
          // The cached image is kept; only the listeners are told to refresh.
          OnPropertyChanged(new PropertyChangedEventArgs("OffscreenImageChanged"));
        }
      }
    }

    #endregion

    #region BackgroundImage

    private Bitmap _bitmapBackgroundImage;

    /// <summary>
    /// Hides Panel.BackgroundImage, so the image appears only through this panel's own background
    /// drawing.
    /// </summary>
    [DefaultValue(null)]
    [Browsable(true)]
    [Description("Specifies the background image.")]
    [Category("Appearance")]
    public new Bitmap BackgroundImage
    {
      get { return _bitmapBackgroundImage; }
      set
      {
        _bitmapBackgroundImage = value;
        ResetBackgNadSources();
        OnPropertyChanged(new PropertyChangedEventArgs("BackgroundImageChanged"));
      }
    }

    private void ResetBackgNadSources()
    {
      // The source rectangle covers the whole image. With a null image the old rectangle stays,
      // but nothing is drawn.
      if (_bitmapBackgroundImage != null)
        _BackgroundSourceRect = new Rectangle(0, 0, _bitmapBackgroundImage.Width, _bitmapBackgroundImage.Height);
      ResetOffscreenImage();
      this.Invalidate();
    }
    #endregion


    #region OffscreenImage

    private Bitmap _OffscreenImage;
    private Graphics _OffscreenGraphics;
    private Rectangle _BackgroundSourceRect;
    private Rectangle _TargetRect;

    [Category("Appearance")]
    [Description("Specifies the off-screen image.")]
    [DefaultValue(null)]
    [Browsable(false)]
    public Bitmap OffscreenImage
    {
      // Created on first read.
      get
      {
        // Make sure it exists.
        if (_OffscreenImage == null)
          CreateOffscreenImage();

        return _OffscreenImage;
      }
    }

    #endregion


    #region OnPaint

    protected override void OnPaintBackground(PaintEventArgs e)
    {
      // Create the off-screen image and draw it.
      if (_bEnableDoubleBuffering)
      {
        // Does nothing when a cached image exists. After a reset, the image is rebuilt at the
        // current size.
        CreateOffscreenImage();
        e.Graphics.DrawImage(_OffscreenImage, 0, 0);
      }
      else
      {
        // Draw freshly.
        DrawBackground(e.Graphics);
      }
    }

    #endregion

    #region BackgroundChanged

    private void CreateOffscreenImage()
    {
      // Create the offscreen image only if it is null (resize and similar).
      // Otherwise it should stay the same size as the control's client area;
      if (_OffscreenImage == null)
      {
        // Width and Height must be positive, because Bitmap rejects a zero size.
        _OffscreenImage = new Bitmap(Width, Height);
        _OffscreenGraphics = Graphics.FromImage(_OffscreenImage);
        // Draw the background itself in the image - as double buffer.
        DrawBackground(_OffscreenGraphics);

        OnPropertyChanged(new PropertyChangedEventArgs("OffscreenImageChanged"));
      }
    }

    /// <summary>
    /// Draws the background.
    /// </summary>
    private void DrawBackground(Graphics gfx)
    {
      // If DB is disabled, this code paints the background each time the InvalidateRect gets 
      // called, which will be almost each time - as the result it appears as it blinks.
      gfx.Clear(BackColor);

      if (BackgroundImage != null)
      {
        if (gfx != null)
        {
          // When stretched, the whole image is mapped onto _TargetRect, which is set in OnResize.
          // Otherwise it is drawn at natural size from the top-left corner and cropped by the
          // panel.
          if (_bStretch == true)
            gfx.DrawImage(BackgroundImage, _TargetRect, _BackgroundSourceRect, GraphicsUnit.Pixel);
          else
            gfx.DrawImage(BackgroundImage, _BackgroundSourceRect, _BackgroundSourceRect, GraphicsUnit.Pixel);
        }
      }
    }

    protected override void OnResize(EventArgs e)
    {
      ResetOffscreenImage();
      // Updated before base.OnResize, so handlers of Resize see the new target.
      _TargetRect = new Rectangle(0, 0, Width, Height);
      base.OnResize(e);
    }

    /// <summary>
    /// Called to reset the offscreen image, when it is no more up-to-date.
    /// </summary>
    void ResetOffscreenImage()
    {
      // The image and the Graphics drawing on it are released together. Both fields end up null,
      // so the next paint rebuilds them.
      if (_OffscreenImage != null)
      {
        _OffscreenImage.Dispose();
        _OffscreenImage = null;
      }
      if (_OffscreenGraphics != null)
      {
        _OffscreenGraphics.Dispose();
        _OffscreenGraphics = null;
      }
    }

    #endregion


    #region IControlBitmap Members

    public void GetMyBackground(Graphics gfx, Rectangle area)
    {
      if (OffscreenImage != null)
      {
        // The part of the background at area is copied to the origin of gfx.
        gfx.DrawImage(OffscreenImage, 0, 0, area, GraphicsUnit.Pixel);        
      }
      else
      {
        gfx.Clear(BackColor);
      }
    }

    #endregion


    #region IControlBackground Members

    public event GraphicsChangedEventHandler GraphicsChanged;

    protected virtual void OnGraphicsChanged(EventArgs e)
    {
      if (GraphicsChanged != null)
        GraphicsChanged(this, e);
    }
    #endregion

  } // of class TPanel
} // namespace
