/*
 * Models and paints a vertical scroll thumb. Each setter stores its value and raises
 * PropertyChanged only when the value actually changes, using a name from Strings.gw. SetValue
 * instead clamps into the minimum..maximum range and raises the separate Changed event. Paint
 * derives the thumb rectangle from size, range, minimum thumb size and value, then draws it
 * through a per-instance ShapeRenderer. Colors default to the value set in the static constructor.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;

sealed class ScrollBar : INotifyPropertyChanged, IScrollBar
  {
    private int currentValue;
    private Point location;
    private Size size;
    private bool visible;
    private int minimumThumbSize;
    private int maximum;
    private int minimum;
    private int largeChange;
    private ShapeRenderer shapeRenderer;
    private Color color = ScrollBar.DefaultColor;
    /// <summary>
    /// Both defaults are assigned in the static constructor, which runs before any instance
    /// initializer reads them.
    /// </summary>
    internal static Color DefaultColor;
    private static Color DefaultHighlightColor;
    public Color HighlightColor = ScrollBar.DefaultHighlightColor;
    private EventHandler changed;
    private PropertyChangedEventHandler propertyChanged;

    /// <summary>
    /// The add and remove methods lock on the instance. OnChanged reads the delegate without that
    /// lock.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddChanged(EventHandler handler)
    {
      this.changed += handler;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveChanged(EventHandler handler)
    {
      this.changed -= handler;
    }

    /// <summary>
    /// Only SetValue raises this, and only when the stored value really changes.
    /// </summary>
    protected void OnChanged(EventArgs args)
    {
      if (this.changed == null)
        return;
      this.changed((object) this, args);
    }

    /// <summary>
    /// The renderer is owned by this instance and released only by the finalizer.
    /// </summary>
    public ScrollBar() => this.shapeRenderer = new ShapeRenderer();

    public event PropertyChangedEventHandler PropertyChanged
    {
      [MethodImpl(MethodImplOptions.Synchronized)]
      add => this.propertyChanged += value;
      [MethodImpl(MethodImplOptions.Synchronized)]
      remove => this.propertyChanged -= value;
    }

    protected void RaisePropertyChanged(object sender, PropertyChangedEventArgs args)
    {
      if (this.propertyChanged == null)
        return;
      this.propertyChanged(sender, args);
    }

    public Point GetLocation() => this.location;

    public void SetLocation(Point value)
    {
      if (!(this.location != value))
        return;
      this.location = value;
      this.RaisePropertyChanged((object) this, new PropertyChangedEventArgs(Strings.gw(1870723976)));
    }

    public Size GetSize() => this.size;

    public void SetSize(Size value)
    {
      if (!(this.size != value))
        return;
      this.size = value;
      this.RaisePropertyChanged((object) this, new PropertyChangedEventArgs(Strings.gw(1870724217)));
    }

    public bool GetVisible() => this.visible;

    public void SetVisible(bool value)
    {
      if (!(this.visible != value))
        return;
      this.visible = value;
      this.RaisePropertyChanged((object) this, new PropertyChangedEventArgs(Strings.gw(1870719706)));
    }

    public int GetMinimumThumbSize() => this.minimumThumbSize;

    public void SetMinimumThumbSize(int value)
    {
      if (this.minimumThumbSize == value)
        return;
      this.minimumThumbSize = value;
      this.RaisePropertyChanged((object) this, new PropertyChangedEventArgs(Strings.gw(1870724210)));
    }

    public int GetMaximum() => this.maximum;

    /// <summary>
    /// The maximum is floored at the minimum thumb size: with a minimum thumb of 20, SetMaximum(10)
    /// stores 20. No event fires when the floored result equals the old maximum, and the current
    /// value is not re-clamped.
    /// </summary>
    public void SetMaximum(int value)
    {
      int previous = this.maximum;
      this.maximum = value;
      if (this.maximum < this.GetMinimumThumbSize())
        this.maximum = this.GetMinimumThumbSize();
      if (this.maximum == previous)
        return;
      this.RaisePropertyChanged((object) this, new PropertyChangedEventArgs(Strings.gw(1870724196)));
    }

    public int GetMinimum() => this.minimum;

    public void SetMinimum(int value)
    {
      if (this.minimum == value)
        return;
      this.minimum = value;
      this.RaisePropertyChanged((object) this, new PropertyChangedEventArgs(Strings.gw(1870724178)));
    }

    public int GetLargeChange() => this.largeChange;

    public void SetLargeChange(int value)
    {
      if (this.largeChange == value)
        return;
      this.largeChange = value;
      this.RaisePropertyChanged((object) this, new PropertyChangedEventArgs(Strings.gw(1870724160)));
    }

    public int GetValue() => this.currentValue;

    /// <summary>
    /// Clamps into the range. Example: with range 0..100, SetValue(150) stores 100; if the value
    /// was already 100, no event fires.
    /// </summary>
    public void SetValue(int value)
    {
      if (value == this.currentValue)
        return;
      int previous = this.currentValue;
      if (value < this.GetMinimum())
        this.currentValue = this.GetMinimum();
      else if (value > this.GetMaximum())
        this.currentValue = this.GetMaximum();
      else
        this.currentValue = value;
      if (previous == this.currentValue)
        return;
      this.OnChanged(EventArgs.Empty);
    }

    public void Paint(Graphics graphics)
    {
      if (!this.GetVisible())
        return;
      Rectangle rectangle = this.GetThumbBounds();
      // The thumb is drawn one pixel narrower than the bar.
      --rectangle.Width;
      this.shapeRenderer.asm(RenderPass.Rectangle);
      // asl receives the thumb rectangle, the scaled thickness, a ColorBlend with the bar color at
      // its first and last entries, the color again, 1f and the default FillMode.
      this.shapeRenderer.asl(graphics, rectangle, this.GetThickness(), new ColorBlend(this.GetColor(), Color.Empty, Color.Empty, this.GetColor()), this.GetColor(), 1f, default(FillMode));
    }

    /// <summary>
    /// The type does not implement IDisposable, so the renderer is released only when the garbage
    /// collector finalizes the scroll bar.
    /// </summary>
    ~ScrollBar()
    {
      if (this.shapeRenderer == null)
        return;
      this.shapeRenderer.Dispose();
      this.shapeRenderer = null;
    }

    /// <summary>
    /// Thumb length is height*minThumb/(max-min), capped at the height and then raised to at least
    /// the width. The top is height*value/(max-min), kept within 0..height-length. Example: a
    /// 10x200 bar, min thumb 20 and range 0..100 give length 40; value 50 gives top 100; value 100
    /// gives 200, capped at 160.
    /// </summary>
    private Rectangle GetThumbBounds()
    {
      Size size1 = this.GetSize();
      int width = size1.Width;
      Size size2 = this.GetSize();
      int height1 = size2.Height;
      float num1 = (float) this.GetMinimumThumbSize();
      float num2 = (float) (this.GetMaximum() - this.GetMinimum());
      Size size3 = this.GetSize();
      int height2 = size3.Height;
      int num4 = (int) ((float) height2 * (num1 / num2));
      if (num4 > height1)
        num4 = height1;
      // The width floor is applied last, so it wins over the height cap.
      if (num4 < width)
        num4 = width;
      float num5 = (float) this.GetValue();
      Size size4 = this.GetSize();
      int height3 = size4.Height;
      int num7 = (int) ((float) height3 * (num5 / num2));
      // Keeps the thumb's bottom inside the bar.
      if (num7 > this.GetSize().Height - num4)
      {
        Size size5 = this.GetSize();
        num7 = size5.Height - num4;
      }
      if (num7 < 0)
        num7 = 0;
      Point point = this.GetLocation();
      int x = point.X;
      int y = this.GetLocation().Y + num7;
      Size size6 = this.GetSize();
      int width1 = size6.Width;
      return new Rectangle(x, y, width1, num4);
    }

    public Color GetColor() => this.color;

    public void SetColor(Color value)
    {
      if (!(this.color != value))
        return;
      this.color = value;
      this.RaisePropertyChanged((object) this, new PropertyChangedEventArgs(Strings.gw(1870724146)));
    }

    protected bool IsDefaultColor() => ScrollBar.DefaultColor.Equals((object) this.GetColor());

    /// <summary>
    /// The stored thickness (default 2) is multiplied by PagedListControl.axh.Width and truncated;
    /// for example, a Width of 1.5 turns 2 into 3.
    /// </summary>
    public int GetThickness() => (int) (this.thickness * PagedListControl.axh.Width);

    private int thickness = 2;

    public void SetThickness(int value)
    {
      if (this.thickness == value)
        return;
      this.thickness = value;
      this.RaisePropertyChanged((object) this, new PropertyChangedEventArgs(Strings.gw(1870724121)));
    }

    /// <summary>
    /// Sets both default colors to dark gray (64,64,64). Because this runs before the first
    /// instance is built, every new bar starts with that color and highlight color.
    /// </summary>
    static ScrollBar() => ScrollBar.DefaultHighlightColor = ScrollBar.DefaultColor = Color.FromArgb(64, 64, 64);
  }
