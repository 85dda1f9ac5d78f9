using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;
using EvreRex.Common;
using EvreRex.Common.Drawing;
using ScaleFactor = EvreRex.Common.HardwareParameters.ScaleFactor;

namespace EvreRex.TransparentControls.Primitives
{
  /// <summary>
  /// Base class for simple geometry primitives.
  /// </summary>
  public abstract class PrimitiveBase : IGraphicsElement
  {
    #region Fields

    /// <summary>
    /// The default bounds are 0,0,50,50. ShouldSerializeBounds and ResetBounds compare against
    /// these values.
    /// </summary>
    private Size _defaultSize = new Size(50, 50);
    private Point _defaultLocation = new Point(0, 0);
    /// <summary>
    /// Holds the bounds divided by the hardware scale factor. GraphicalBounds multiplies them back
    /// when read.
    /// </summary>
    private RectangleF _myRelativeBounds;
    private PrimitiveBaseCollection _children = new PrimitiveBaseCollection();

    #endregion


    #region Constructors
    
    /// <summary>
    /// Any change inside Children is raised again as this primitive's Changed, so a change bubbles
    /// up through every ancestor.
    /// </summary>
    public PrimitiveBase()
    {      
      // Hookup the changed event of the children collection.
      if(Children != null)
        Children.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(
          delegate(object sender, System.ComponentModel.PropertyChangedEventArgs e) {OnChanged(EventArgs.Empty);});

      // Initialize the relative bounds from default Size and Point.
      GraphicalBounds = new RectangleF(_defaultLocation.X, _defaultLocation.Y, _defaultSize.Width, _defaultSize.Height);
    }

    #endregion


    #region Name        

    private string _sName;

    [Category("Identifier")]
    [Description("The name of the control for convenient recognition.")]
    [Browsable(true)]
    public string Name
    {
      get { return _sName; }
      set { _sName = value; }
    }

    protected virtual bool ShouldSerializeName()
    {
      return !String.IsNullOrEmpty(Name);
    }

    #endregion


    #region Scaling

    /// <summary>
    /// Scales location and size by the same factors, then does the same to the children, whose
    /// bounds are relative to this one. With a factor of 2,0.5, bounds of 10,10,50,50 become
    /// 20,5,100,25.
    /// </summary>
    public virtual void ScalePrimitive(SizeF scaleFactor)
    {
      GraphicalBounds = new RectangleF(GraphicalBounds.X * scaleFactor.Width, GraphicalBounds.Y * scaleFactor.Height,
        GraphicalBounds.Width * scaleFactor.Width, GraphicalBounds.Height * scaleFactor.Height);
      Children.ScaleItems(scaleFactor);
    } 

    #endregion


    #region Parent resizing

    /// <summary>
    /// Applies the parent's size change dW,dH according to Anchor. With dW 20: Left|Right widens
    /// the item by 20. No horizontal anchor moves X by 10. Right alone moves X by 20. Left alone
    /// changes nothing.
    /// </summary>
    public void ParentResized(float dW, float dH)
    {
      // Copy my current bounds.
      float x = GraphicalBounds.X;
      float y = GraphicalBounds.Y;
      float width = GraphicalBounds.Width;
      float height = GraphicalBounds.Height;

      // Width

      // 1. Anchored to both left and right: stretch horizontally.
      if (((Anchor & AnchorStyles.Left) != 0) && ((Anchor & AnchorStyles.Right) != 0))
        width = GraphicalBounds.Width + dW;
      // 2. Not anchored either to Left or Right: center the position horizontally.
      if (((Anchor & AnchorStyles.Left) == 0) && ((Anchor & AnchorStyles.Right) == 0))
        x = GraphicalBounds.X + dW / 2;
      // 3. Not anchored to Left but anchored to Right: adjust the position horizontally.
      if (((Anchor & AnchorStyles.Left) == 0) && ((Anchor & AnchorStyles.Right) != 0))
        x = GraphicalBounds.X + dW;

      // Height

      // 1. Anchored to both Top and Bottom: stretch vertically.
      if (((Anchor & AnchorStyles.Top) != 0) && ((Anchor & AnchorStyles.Bottom) != 0))
        height = GraphicalBounds.Height + dH;
      // 2. Not anchored either to Top or Bottom: center the position vertically.
      if (((Anchor & AnchorStyles.Top) == 0) && ((Anchor & AnchorStyles.Bottom) == 0))
        y = GraphicalBounds.Y + dH / 2;
      // 3. Not anchored to Top but anchored to Bottom: adjust the position vertically.
      if (((Anchor & AnchorStyles.Top) == 0) && ((Anchor & AnchorStyles.Bottom) != 0))
        y = GraphicalBounds.Y + dH;

      // The parent resized by dW and dH. Calculate how much has this item changed inside.
      float drW = width - GraphicalBounds.Width;
      // Children receive this item's own size change, not the parent's. A centered item passes 0.
      float drH = height - GraphicalBounds.Height;

      // Save it.
      GraphicalBounds = new RectangleF(x, y, width, height);

      // Notify the children to resize too (child anchors can be different from parent's ones).
      Children.ResizeItems(drW, drH);
    }

    #endregion


    #region Size

    /// <summary>
    /// Always false, so the designer never writes a Size value; Bounds carries the size instead.
    /// </summary>
    protected virtual bool ShouldSerializeSize()
    {
      return false;
    }

    #endregion


    #region Anchor

    /// <summary>
    /// With None, the item is centered on a parent resize rather than kept at the left and top.
    /// </summary>
    private AnchorStyles _anchorStyles = AnchorStyles.None;

    [Category("Layout")]
    [Description("Anchors the edges of the primitive bounds to edges of the parent.")]
    [Browsable(true)]
    public AnchorStyles Anchor
    {
      get { return _anchorStyles; }
      set
      {
        if (_anchorStyles != value)
        {
          _anchorStyles = value;
          OnChanged(EventArgs.Empty);
        }
      }
    }

    protected virtual bool ShouldSerializeAnchor()
    {
      return Anchor != AnchorStyles.None;
    }

    protected virtual void ResetAnchor()
    {
      Anchor = AnchorStyles.None;
    }

    #endregion


    #region Graphical Bounds

    /// <remarks>
    /// Helpers for Bounds property.
    /// </remarks>
    private RectangleF GraphicalBounds
    {
      // Multiplies the stored bounds by the scale factor as it stands at each read.
      get 
      {
        SizeF oScale = ScaleFactor.ScaleDimensions;
        return new RectangleF(_myRelativeBounds.X * oScale.Width, _myRelativeBounds.Y * oScale.Height,
         _myRelativeBounds.Width * oScale.Width , 
         _myRelativeBounds.Height * oScale.Width); 
      }
      set
      {
        // The scale dimensions must be non-zero, because every stored value is divided by them.
        SizeF _scaleFactor = ScaleFactor.ScaleDimensions;
        _myRelativeBounds = new RectangleF(value.X / _scaleFactor.Width, value.Y / _scaleFactor.Height,
          value.Width / _scaleFactor.Width, value.Height / _scaleFactor.Height);
      }
    } 

    #endregion


    #region Bounds

    [Category("Layout")]
    [Description("Specifies the bounds of the primitive, relative to the parent.")]
    [Browsable(true)]     
    public Rectangle Bounds
    {
      get { 
        RectangleF bounds = GraphicalBounds;
        // Truncated to whole pixels, so 12.9 becomes 12.
        return new Rectangle((int)bounds.X, (int)GraphicalBounds.Y, (int)GraphicalBounds.Width, (int)GraphicalBounds.Height); 
      }
      // Compared against truncated values, so a value equal to the current whole-pixel bounds
      // changes nothing and raises no Changed.
      set
      {
        // Only recalculate if there is change.
        if(value.X != (int)GraphicalBounds.X || value.Y != (int)GraphicalBounds.Y
          || value.Width != (int)GraphicalBounds.Width || value.Height != (int)GraphicalBounds.Height )
        {
          // Calculate the increment/decrement of the size.
          float dW = value.Width - GraphicalBounds.Width;
          // The size change is taken from the unrounded bounds. Children are resized before the
          // new bounds are stored. A move without a resize leaves the children untouched.
          float dH = value.Height - GraphicalBounds.Height;

          // Notify children first and pass the new size.
          if(dW != 0 || dH != 0)
            Children.ResizeItems(dW, dH);
        
          // Set the new bounds.
          GraphicalBounds = new RectangleF(value.X, value.Y, value.Width, value.Height);

          // Notify the control.
          OnChanged(EventArgs.Empty);
        }
      }
    }

    protected virtual bool ShouldSerializeBounds()
    {
      // Written only when the bounds differ from 0,0,50,50.
      return Bounds.Location != _defaultLocation || Bounds.Size != _defaultSize;
    }

    protected virtual void ResetBounds()
    {
      Bounds = new Rectangle(_defaultLocation.X, _defaultLocation.Y, _defaultSize.Width, _defaultSize.Height);
    }

    #endregion


    #region Color

    /// <summary>
    /// This Black default must match ShouldSerializeColor and ResetColor.
    /// </summary>
    private Color _colorColor = Color.Black;

    [Category("Appearance")]
    [Description("Specifies the color of the primitive.")]
    [Browsable(true)]
    public Color Color
    {
      get { return _colorColor; }
      set
      {
        if (_colorColor != value)
        {
          _colorColor = value;
          OnChanged(EventArgs.Empty);
        }
      }
    }

    protected virtual bool ShouldSerializeColor()
    {
      return !Color.Equals(Color.Black);
    }

    protected virtual void ResetColor()
    {
      Color = Color.Black;
    }

    #endregion


    #region ValueChanged

    /// <summary>
    /// Raised on every property change of this primitive or of any descendant.
    /// </summary>
    public event EventHandler Changed;

    protected virtual void OnChanged(EventArgs eventArgs)
    {
      if (Changed != null)
        Changed(this, eventArgs);
    }
    #endregion


    #region Children

    [Category("Descendant Primitive Parts")]
    [Editor("EvreRex.TransparentControls.Designer.PrimitiveBaseCollectionEditor, EvreRex.TPanels.Designer.NET35, Version=3.5.0.0, Culture=neutral, PublicKeyToken=d07520d8a3e7b282",
      "System.Drawing.Design.UITypeEditor, System.Drawing, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
    [Description("Collection of descendant primitives, drawn inside the area of the parent.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [Browsable(true)]
    public PrimitiveBaseCollection Children
    {
      get { return _children; }
    }

    #endregion

    #region Drawing

    /// <summary>
    /// Draws the primitive contents.
    /// </summary>
    protected abstract void DrawContent(Graphics graphics, Color color, Rectangle actualGfxBounds);

    /// <summary>
    /// Draws the primitive and its children.
    /// </summary>
    /// <param name="parentOffset">Parent offset from gfx origin.</param>
    public void Draw(Graphics graphics, Point parentOffset)
    {
      // Calculate the actual graphical bounds.      
      // Graphics.DrawRectangle uses the pen width to draw the rectanlge, so shrink 1 pixel
      // not to be clipped.
      Rectangle actualGfxBounds = new Rectangle(parentOffset.X + Bounds.X, parentOffset.Y + Bounds.Y, 
        Bounds.Width - 1, Bounds.Height - 1);
      // Calculate the clipping rectangle - all that the primitive draws is clipped with this rectangle
      // in the parent coordinates, not 1 pixel off.
      Rectangle clippingBounds = new Rectangle(parentOffset.X + Bounds.X, parentOffset.Y + Bounds.Y, 
        Bounds.Width, Bounds.Height);
      // Create a clipping region.
      using (Region region = new Region(clippingBounds))
      {
        // Set the clipping region of the gfx, to the control's bounds.
        // This will clip anything that is drawn outside the clipping bounds.
        graphics.Clip = region;

        // Draw the primitive contents.
        DrawContent(graphics, Color, actualGfxBounds);

        // Draw children, relative to this, the parent, primitive. Their dimensions are relative to this parent primitive.
        Children.Draw(graphics, new Point(actualGfxBounds.X, actualGfxBounds.Y));

        // Reset the clip region. This is necessary here, because this is recursive function.
        // The clipping will not be reset by the app.
        graphics.ResetClip();
      }
    }

    #endregion

  } // of class PrimitiveBase
} // namespace
