/*
 * Fills the primitive's bounds with a rounded rectangle: a gradient taken from the InkColor in
 * GradientBackground, with a border of BorderColor and BorderWidth, all drawn by
 * DrawingHelper.FillRoundedRect. Each appearance setter raises OnChanged only when the value
 * differs. Edits inside the InkColor reach Changed through GradientBackground_PropertyChanged, so
 * the owning PrimitiveBaseCollection hears of them too. Each ShouldSerialize and Reset pair checks
 * against the same literal default the field starts with, so the designer skips defaults and can
 * restore them.
 */
using System;
using EvreRex.Common.Drawing;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;

namespace EvreRex.TransparentControls.Primitives
{
  public class RoundedRectangle : PrimitiveBase
  {
    /// <summary>
    /// Radius passed to FillRoundedRect; 5 is also the value ShouldSerializeCornerRadius compares
    /// with and ResetCornerRadius restores.
    /// </summary>
    private int _CornerRadius = 5;
    /// <summary>
    /// Starts at the enum's default, which the ShouldSerialize and Reset methods for
    /// GradientDirection treat as unset.
    /// </summary>
    private GradientFillDirection _GradientDirection;
    /// <summary>
    /// Created with the instance, so the constructor can give it default colors and subscribe to
    /// its changes.
    /// </summary>
    private InkColor _GradBack = new InkColor();
    /// <summary>
    /// The same ARGB value is repeated in ShouldSerializeBorderColor and ResetBorderColor; change
    /// all three together.
    /// </summary>
    private Color _BorderColor = Color.FromArgb(28, 81, 157);
    private int _BorderWidth = 1;

    #region Constructors

    /// <summary>
    /// Gives the InkColor four default colors, then subscribes to its PropertyChanged so later
    /// color edits raise Changed on this primitive.
    /// </summary>
    public RoundedRectangle()
      : base()
    {
      // Set defaults.

      if (GradientBackground != null)
        GradientBackground.SetDefaultValues(
        Color.FromArgb(177, 216, 233), Color.FromArgb(57, 99, 175),
        Color.FromArgb(0, 64, 128), Color.FromArgb(57, 99, 175));

      // Hookup changes of the colors.
      if (GradientBackground != null)
        GradientBackground.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(GradientBackground_PropertyChanged);
    }

    #endregion


    #region GradientBackground

    private void GradientBackground_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      OnChanged(EventArgs.Empty);
    }

    [Browsable(true)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [Category("Appearance")]
    [Description("Specifies the gradient colors of the gradient fill of the rounded rectangle.")]
    public InkColor GradientBackground
    {
      get { return _GradBack; }
      // Unhooks the old InkColor first so it stops raising Changed here. This setter does not
      // raise OnChanged itself. With null, DrawContent draws nothing.
      set
      {
        // Unhook the old one if not null.
        if (_GradBack != null)
          _GradBack.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(GradientBackground_PropertyChanged);

        _GradBack = value;

        // Initialize the new colors and the new hookup.
        if (_GradBack != null)
        {
          // A newly assigned InkColor gets the same four defaults as in the constructor.
          _GradBack.SetDefaultValues(
            Color.FromArgb(177, 216, 233), Color.FromArgb(57, 99, 175),
            Color.FromArgb(0, 64, 128), Color.FromArgb(57, 99, 175));

          _GradBack.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(GradientBackground_PropertyChanged);
        }

      }
    }

    protected virtual bool ShouldSerializeGradientBackground()
    {
      // Serialized whenever an InkColor is set, even if its colors equal the defaults.
      return GradientBackground != null;
    }

    #endregion

    [Category("Appearance")]
    [Browsable(true)]
    [Description("Specifies the corner radius of the rounded rectangle.")]
    public int CornerRadius
    {
      get { return _CornerRadius; }
      set
      {
        // An equal value raises no Changed event, so nothing is redrawn.
        if (_CornerRadius != value)
        {
          _CornerRadius = value;
          OnChanged(EventArgs.Empty);
        }
      }
    }

    protected virtual bool ShouldSerializeCornerRadius()
    {
      return CornerRadius != 5;
    }

    protected virtual void ResetCornerRadius()
    {
      CornerRadius = 5;
    }

    [Category("Appearance")]
    [Browsable(true)]
    [Description("Specifies the color of the border of the rounded rectangle.")]
    public Color BorderColor
    {
      get { return _BorderColor; }
      set
      {
        // Color.Equals also compares how the color was made, so a named color and the same ARGB
        // count as different here.
        if (!_BorderColor.Equals(value))
        {
          _BorderColor = value;
          OnChanged(EventArgs.Empty);
        }
      }
    }

    protected virtual bool ShouldSerializeBorderColor()
    {
      return !BorderColor.Equals(Color.FromArgb(28, 81, 157));
    }

    protected virtual void ResetBorderColor()
    {
      BorderColor = Color.FromArgb(28, 81, 157);
    }

    [Category("Appearance")]
    [Browsable(true)]
    [Description("Specifies the width of the border of the rounded rectangle.")]
    public int BorderWidth
    {
      get { return _BorderWidth; }
      set
      {
        if (_BorderWidth != value)
        {
          _BorderWidth = value;
          OnChanged(EventArgs.Empty);
        }
      }
    }

    protected virtual bool ShouldSerializeBorderWidth()
    {
      return BorderWidth != 1;
    }

    protected virtual void ResetBorderWidth()
    {
      BorderWidth = 1;
    }

    [Category("Appearance")]
    [Browsable(true)]
    [Description("Specifies the direction of the gradient fill of the rounded rectangle.")]
    public GradientFillDirection GradientDirection
    {
      get { return _GradientDirection; }
      set
      {
        if (_GradientDirection != value)
        {
          _GradientDirection = value;
          OnChanged(EventArgs.Empty);
        }
      }
    }

    protected virtual bool ShouldSerializeGradientDirection()
    {
      return GradientDirection != default(GradientFillDirection);
    }

    protected virtual void ResetGradientDirection()
    {
      this.GradientDirection = default(GradientFillDirection);
    }

    /// <summary>
    /// Draws nothing when GradientBackground is null. The color argument from the base Color is not
    /// used, so only this class's properties decide the look.
    /// </summary>
    protected override void DrawContent(Graphics graphics, Color color, Rectangle actualGfxBounds)
    {
      // Draw the dedicated drawing - this is the heart of the basic drawing in this framework - theDrawinghelper class.
      // There is only one DrawinghHelper method involved - an example for usage of existing framework logic.
      if (GradientBackground != null)
        DrawingHelper.FillRoundedRect(graphics, actualGfxBounds, CornerRadius, GradientBackground, BorderColor, BorderWidth, GradientDirection);
    }
  }
}
