/*
 * Owner-drawn push button that paints a rounded gradient with a border in one of four visual
 * states: disabled, pressed, focused or normal. Each state has its own ColorBlend, border color
 * and lazily built Bitmap cache; setters and InvalidateLayout drop caches so the next PaintContent
 * rebuilds them. Mouse handlers keep isHovered and isPressed in step with capture and pointer
 * position and raise the click on press. The shared ShapeRenderer draws the shape, and DisposeCore
 * detaches the blend listeners before disposing the control.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.IO;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;

internal sealed class GradientButton : ThemedControl {
    /// <summary>
    /// Multicast delegate built by AddClickHandler and RemoveClickHandler; null while nobody is
    /// subscribed.
    /// </summary>
    private System.EventHandler clickHandler;
    private ColorBlend gradientBackground;
    private ColorBlend gradientBackgroundPressed;
    private ColorBlend gradientBackgroundDisabled;
    private ColorBlend gradientBackgroundFocused;
    /// <summary>
    /// Per-state bitmaps reused by Paint on WinCE; null means that state must be drawn into a new
    /// bitmap, and each is disposed before being cleared.
    /// </summary>
    private Bitmap normalCache = null;
    private Bitmap pressedCache = null;
    private Bitmap disabledCache = null;
    private Bitmap focusedCache = null;
    private ShapeRenderer shapeRenderer = null;
    private bool hasFocus = false;
    private float radius = 8f;
    private Color borderColor = Color.DarkSlateGray;
    private Color borderColorFocused = Color.White;
    private Color borderColorPressed = Color.DarkSlateGray;
    private Color borderColorDisabled = Color.DimGray;
    /// <summary>
    /// These defaults overwrite the border field initializers in InitializeBlends and are what the
    /// ShouldSerialize methods compare against.
    /// </summary>
    private Color defaultBorderColor = Color.FromArgb(28, 81, 157);
    private Color defaultBorderColorFocused = Color.FromArgb(28, 81, 157);
    private Color defaultBorderColorPressed = Color.FromArgb(28, 81, 157);
    private Color defaultBorderColorDisabled = Color.FromArgb(28, 81, 157);
    /// <summary>
    /// Compared against 250 in Paint: values from 250 up draw the cached bitmap directly, lower
    /// ones go through ImageDrawer.my.
    /// </summary>
    private byte opacity = 100;

    private bool focusIndicationEnabled = true;
    /// <summary>
    /// Set once DisposeCore has run, so the finalizer and ReleaseResources do their cleanup only
    /// one time.
    /// </summary>
    private bool disposed = false;

    public GradientButton() {
      SetButtonSize(new Size(120, 30));
      SetHorizontalAlignment(StringAlignment.Center);

      this.Text = Strings.gw(1870717151);

      shapeRenderer = new ShapeRenderer();

      // Runs last so the four border colors end up as the default values rather than the field
      // initializers; SetButtonSize above only finds null caches to drop.
      InitializeBlends();
    }

    public void AddClickHandler(EventHandler handler) {
      // Combine accepts a null current value, so the first subscriber simply becomes the delegate.
      clickHandler = (EventHandler)System.Delegate.Combine(clickHandler, handler);
    }

    public void RemoveClickHandler(EventHandler handler) {
      // Removing a handler that was never added leaves the delegate unchanged; removing the last
      // one sets it back to null.
      clickHandler = (EventHandler)System.Delegate.Remove(clickHandler, handler);
    }

    private void RaiseClick() {
      // Skipped when no handler is attached, since invoking a null delegate would throw.
      if (clickHandler != null) {
        clickHandler(this, EventArgs.Empty);
      }
    }

    public bool GetFocusIndicationEnabled() {
      return focusIndicationEnabled;
    }

    public void SetFocusIndicationEnabled(bool value) {
      focusIndicationEnabled = value;
    }

    protected bool ShouldSerializeFocusIndicationEnabled() {
      // Returns true only when the flag differs from its default of true.
      return focusIndicationEnabled != true;
    }

    public int GetVibratePeriod() {
      // The vibrate period lives in the inherited tickCount field; 0 counts as the default when
      // deciding whether to serialize.
      return tickCount;
    }

    public void SetVibratePeriod(int value) {
      tickCount = value;
    }

    protected bool ShouldSerializeVibratePeriod() {
      return tickCount != 0;
    }

    public string GetSoundResx() {
      return resourceName;
    }

    public void SetSoundResx(string value) {
      resourceName = value;
      // The stream is opened only on WinCE, elsewhere just the name is stored; any earlier stream
      // is disposed first, and GetCallingAssembly resolves to the assembly of the code calling
      // this setter.
      if (System.Environment.OSVersion.Platform == PlatformID.WinCE) {
        if (resourceStream != null) {
          resourceStream.Dispose();
          resourceStream = null;
        }

        resourceStream = Assembly.GetCallingAssembly().GetManifestResourceStream(resourceName);
      }
    }

    protected bool ShouldSerializeSoundResx() {
      return (resourceName != null
          && resourceName.Length > 0);
    }

    public Size GetButtonSize() {
      return Size;
    }

    public void SetButtonSize(Size value) {
      // Besides dropping the caches, a visible button asks its parent to repaint the area around
      // it.
      Size = value;
      InvalidateLayout();

      if (Visible == true
          && Parent != null) {
        Parent.Invalidate();
      }
    }

    public byte GetOpacity() {
      return opacity;
    }

    public void SetOpacity(byte value) {
      // An unchanged value is ignored; a new one drops every cache and repaints.
      if (opacity != value) {
        opacity = value;
        InvalidateLayout();
        Invalidate();
      }
    }

    protected bool ShouldSerializeOpacity() {
      return opacity != 100;
    }

    public float GetRadius() {
      return radius;
    }

    public void SetRadius(float value) {
      // The radius changes the shape itself, so all cached bitmaps are discarded, not just one
      // state's.
      radius = value;
      InvalidateLayout();
      Invalidate();
    }

    protected bool ShouldSerializeRadius() {
      return radius != 8f;
    }

    public Color GetBorderColor() {
      return borderColor;
    }

    public void SetBorderColor(Color value) {
      // Only the normal-state bitmap is drawn with this color, so only that cache is dropped.
      borderColor = value;
      if (normalCache != null) {
        normalCache.Dispose();
        normalCache = null;
      }
      Invalidate();
    }

    protected bool ShouldSerializeBorderColor() {
      return defaultBorderColor.Equals(borderColor) != true;
    }

    public Color GetBorderColorFocused() {
      return borderColorFocused;
    }

    public void SetBorderColorFocused(Color value) {
      borderColorFocused = value;
      if (focusedCache != null) {
        focusedCache.Dispose();
        focusedCache = null;
      }
      Invalidate();
    }

    protected bool ShouldSerializeBorderColorFocused() {
      return defaultBorderColorFocused.Equals(borderColorFocused) != true;
    }

    public Color GetBorderColorPressed() {
      return borderColorPressed;
    }

    public void SetBorderColorPressed(Color value) {
      // Drops only the pressed cache and does not call Invalidate, so the new color appears at the
      // next repaint.
      borderColorPressed = value;
      if (pressedCache != null) {
        pressedCache.Dispose();
        pressedCache = null;
      }
    }

    protected bool ShouldSerializeBorderColorPressed() {
      return defaultBorderColorPressed.Equals(borderColorPressed) != true;
    }

    public void ResetBorderColorPressed() {
      borderColorPressed = Color.FromArgb(28, 81, 157);
    }

    public Color GetBorderColorDisabled() {
      return borderColorDisabled;
    }

    public void SetBorderColorDisabled(Color value) {
      borderColorDisabled = value;
      if (disabledCache != null) {
        disabledCache.Dispose();
        disabledCache = null;
      }
    }

    protected bool ShouldSerializeBorderColorDisabled() {
      return defaultBorderColorDisabled.Equals(borderColorDisabled) != true;
    }

    public ColorBlend GetGradientBackground() {
      return gradientBackground;
    }

    public void SetGradientBackground(ColorBlend value) {
      gradientBackground = value;
      if (normalCache != null) {
        normalCache.Dispose();
        normalCache = null;
      }
      Invalidate();
    }

    protected bool ShouldSerializeGradientBackground() {
      return gradientBackground != null;
    }

    public ColorBlend GetGradientBackgroundPressed() {
      return gradientBackgroundPressed;
    }

    public void SetGradientBackgroundPressed(ColorBlend value) {
      gradientBackgroundPressed = value;
      if (pressedCache != null) {
        pressedCache.Dispose();
        pressedCache = null;
      }
    }

    protected bool ShouldSerializeGradientBackgroundPressed() {
      return gradientBackgroundPressed != null;
    }

    public ColorBlend GetGradientBackgroundDisabled() {
      return gradientBackgroundDisabled;
    }

    public void SetGradientBackgroundDisabled(ColorBlend value) {
      gradientBackgroundDisabled = value;
      if (disabledCache != null) {
        disabledCache.Dispose();
        disabledCache = null;
      }
    }

    protected bool ShouldSerializeGradientBackgroundDisabled() {
      // Null means nothing to save; otherwise true if any of the four colors read through aqh,
      // aqj, aql and aqn is non-empty.
      if (gradientBackgroundDisabled == null) {
        return false;
      }
      return gradientBackgroundDisabled.aqh() != Color.Empty
          || gradientBackgroundDisabled.aqj() != Color.Empty
          || gradientBackgroundDisabled.aql() != Color.Empty
          || gradientBackgroundDisabled.aqn() != Color.Empty;
    }

    public ColorBlend GetGradientBackgroundFocused() {
      return gradientBackgroundFocused;
    }

    public void SetGradientBackgroundFocused(ColorBlend value) {
      gradientBackgroundFocused = value;
      if (focusedCache != null) {
        focusedCache.Dispose();
        focusedCache = null;
      }
    }

    protected bool ShouldSerializeGradientBackgroundFocused() {
      if (gradientBackgroundFocused == null) {
        return false;
      }
      return gradientBackgroundFocused.aqh() != Color.Empty
          || gradientBackgroundFocused.aqj() != Color.Empty
          || gradientBackgroundFocused.aql() != Color.Empty
          || gradientBackgroundFocused.aqn() != Color.Empty;
    }

    public string GetImageFileIcon() {
      return prefix;
    }

    public void SetImageFileIcon(string value) {
      // The name is kept in the inherited prefix field; a null or empty value disposes and clears
      // the overlay instead of loading one.
      prefix = value;
      if (value == null
          || value.Length == 0) {
        if (GetOverlayTheme() != null) {
          GetOverlayTheme().Dispose();
          SetOverlayTheme(null);
        }
        return;
      }
      if (prefix != null) {
        // A file is loaded only when IsDesktopPlatform returns false, from the directory of the
        // executing assembly's CodeBase joined to the value by a string from Strings.gw.
        if (IsDesktopPlatform() != true) {
          string directory = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase);
          string filePath = directory + Strings.gw(1870719714) + value;
          SetOverlayTheme(ImageWrapper.FromFile(filePath));
        }
      }
    }

    protected bool ShouldSerializeImageFileIcon() {
      return (prefix != null
          && String.Empty.Equals(prefix) != true);
    }

    public string GetImageResxIcon() {
      return suffix;
    }

    public void SetImageResxIcon(string value) {
      suffix = value;
      if (value == null
          || value.Length == 0) {
        if (GetOverlayTheme() != null) {
          GetOverlayTheme().Dispose();
          SetOverlayTheme(null);
        }
        return;
      }
      if (IsDesktopPlatform() != true) {
        if (suffix != null) {
          // A failed resource load is caught and reported with a message box, so the setter does
          // not throw and the previous overlay stays in place.
          try {
            Assembly assembly = Assembly.GetCallingAssembly();
            SetOverlayTheme(ImageWrapper.FromResource(assembly, suffix));
          }
          catch (Exception) {
            System.Windows.Forms.MessageBox.Show(Strings.gw(1870720934), Strings.gw(1870719553), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
          }
        }
      }
    }

    protected bool ShouldSerializeImageResxIcon() {
      return (suffix != null
          && String.Empty.Equals(suffix) != true);
    }

    public void LoadImageFromResource(Assembly assembly, string resourcePath) {
      string kind = Strings.gw(1870717005);
      ImageWrapper overlay = GetOverlayTheme();
      // LoadThemeImage receives the current overlay by reference and may replace it, so the result
      // is written back with SetOverlayTheme.
      ThemedControl.LoadThemeImage(ref overlay, assembly, resourcePath, kind);
      SetOverlayTheme(overlay);
    }

    public Size GetIconSize() {
      // Without an overlay the icon size is reported as 0 by 0.
      if (GetOverlayTheme() == null) {
        return new Size(0, 0);
      }

      return GetOverlayTheme().GetSize();
    }

    public Bitmap GetImageDesignerIcon() {
      return overlayImage;
    }

    public void SetImageDesignerIcon(Bitmap value) {
      overlayImage = value;
      // Repaints only on the desktop platform; elsewhere just the bitmap field changes.
      if (IsDesktopPlatform() != true) {
        return;
      }
      Invalidate();
    }

    protected bool ShouldSerializeImageDesignerIcon() {
      return !(overlayImage == null);
    }

    public Point GetIconPosition() {
      return overlayOffset;
    }

    public void SetIconPosition(Point value) {
      overlayOffset = value;
      InvalidateLayout();
      Invalidate();
    }

    protected bool ShouldSerializeIconPosition() {
      // The default icon position is (2, 2); any other coordinate is serialized.
      return overlayOffset.X != 2
          || overlayOffset.Y != 2;
    }

    public int GetTextMarginTopBottom() {
      return spacingY;
    }

    public void SetTextMarginTopBottom(int value) {
      // Equal values are ignored; a change drops every cache and repaints.
      if (spacingY != value) {
        spacingY = value;
        InvalidateLayout();
        Invalidate();
      }
    }

    protected bool ShouldSerializeTextMarginTopBottom() {
      return spacingY != 0;
    }

    public int GetTextMarginLeftRight() {
      return spacingX;
    }

    public void SetTextMarginLeftRight(int value) {
      if (spacingX != value) {
        spacingX = value;
        InvalidateLayout();
        Invalidate();
      }
    }

    protected bool ShouldSerializeTextMarginLeftRight() {
      return spacingX != 0;
    }

    /// <summary>
    /// Normal and focused blends start with identical colors, pressed uses the normal colors in a
    /// shifted order, and disabled is grey.
    /// </summary>
    private void InitializeBlends() {
      borderColor = defaultBorderColor;
      borderColorFocused = defaultBorderColorFocused;
      borderColorPressed = defaultBorderColorPressed;
      borderColorDisabled = defaultBorderColorDisabled;

      gradientBackground = new ColorBlend();
      gradientBackground.aqi(Color.FromArgb(177, 216, 233));
      gradientBackground.aqk(Color.FromArgb(57, 99, 175));
      gradientBackground.aqm(Color.FromArgb(0, 64, 128));
      gradientBackground.aqo(Color.FromArgb(57, 99, 175));
      // Edits to a color inside the blend reach OnBlendChanged and repaint the button; DisposeCore
      // removes these subscriptions.
      gradientBackground.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(OnBlendChanged);

      gradientBackgroundPressed = new ColorBlend();
      gradientBackgroundPressed.aqi(Color.FromArgb(57, 99, 175));
      gradientBackgroundPressed.aqk(Color.FromArgb(0, 64, 128));
      gradientBackgroundPressed.aqm(Color.FromArgb(57, 99, 175));
      gradientBackgroundPressed.aqo(Color.FromArgb(177, 216, 233));
      gradientBackgroundPressed.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(OnBlendChanged);

      gradientBackgroundDisabled = new ColorBlend();
      gradientBackgroundDisabled.aqi(Color.FromArgb(200, 200, 200));
      gradientBackgroundDisabled.aqk(Color.FromArgb(150, 150, 150));
      gradientBackgroundDisabled.aqm(Color.FromArgb(100, 100, 100));
      gradientBackgroundDisabled.aqo(Color.FromArgb(150, 150, 150));
      gradientBackgroundDisabled.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(OnBlendChanged);

      gradientBackgroundFocused = new ColorBlend();
      gradientBackgroundFocused.aqi(Color.FromArgb(177, 216, 233));
      gradientBackgroundFocused.aqk(Color.FromArgb(57, 99, 175));
      gradientBackgroundFocused.aqm(Color.FromArgb(0, 64, 128));
      gradientBackgroundFocused.aqo(Color.FromArgb(57, 99, 175));
      gradientBackgroundFocused.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(OnBlendChanged);
    }

    private void OnBlendChanged(object sender, EventArgs args) {
      // A hidden button ignores blend edits and keeps its current caches.
      if (Visible == true) {
        InvalidateLayout();
        Invalidate();
      }
    }

    protected override void OnMouseDown(MouseEventArgs e) {
      // Only the left button presses the button; other buttons return without calling the base
      // handler.
      if (e.Button != MouseButtons.Left) {
        return;
      }
      // Capturing the mouse keeps move and up events arriving after the pointer leaves the
      // control, which OnMouseMove and OnMouseUp rely on.
      Capture = true;
      isHovered = true;
      // The click fires on press, before isPressed is set and before focus moves, so handlers see
      // the state from before the press.
      RaiseClick();
      isPressed = true;
      Focus();
      base.InvalidateLayout();
      Invalidate();
      base.OnMouseDown(e);
    }

    protected override void OnMouseMove(MouseEventArgs e) {
      if (e.Button != MouseButtons.Left) {
        return;
      }
      // isHovered is set only by OnMouseDown, so moves without a press on this button are ignored.
      if (isHovered != true) {
        return;
      }
      bool inside = ContainsPoint(e.X, e.Y);
      // isPressed tracks whether the pointer is inside; repaint and the base call happen only when
      // that flips, e.g. dragging out sets it false and the normal state is drawn.
      if (inside == isPressed) {
        return;
      }
      isPressed = inside;
      base.InvalidateLayout();
      Invalidate();
      base.OnMouseMove(e);
    }

    protected override void OnMouseUp(MouseEventArgs e) {
      if (e.Button != MouseButtons.Left) {
        return;
      }
      // Stops if the control was disposed between press and release, so nothing is touched
      // afterwards.
      if (IsDisposed == true) {
        return;
      }
      // State is reset and repainted even for a release outside; only a release inside goes on to
      // StartCounter and the stream.
      Capture = false;
      isHovered = false;
      isPressed = false;
      base.InvalidateLayout();
      Invalidate();
      if (ContainsPoint(e.X, e.Y) != true) {
        return;
      }
      StartCounter();
      if (resourceStream != null) {
        LoadFromStream(resourceStream);
        // Rewinding lets the same stream be read from the start on the next click.
        resourceStream.Position = 0;
      }
      base.OnMouseUp(e);
    }

    ~GradientButton() {
      // Finalizer path: disposing is false, so only the flag is set and no managed objects are
      // touched.
      DisposeCore(false);
    }

    public void ReleaseResources() {
      DisposeCore(true);
      // Suppressing finalization after cleanup keeps the finalizer from repeating the work.
      System.GC.SuppressFinalize(this);
    }

    private void DisposeCore(bool disposing) {
      if (disposed != true) {
        if (disposing != false) {
          if (shapeRenderer != null) {
            shapeRenderer.arw();
          }
          // Removing with a newly created delegate works because delegates compare equal by target
          // and method.
          gradientBackground.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(OnBlendChanged);
          gradientBackgroundPressed.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(OnBlendChanged);
          gradientBackgroundDisabled.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(OnBlendChanged);
          gradientBackgroundFocused.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(OnBlendChanged);
          // Disposes the four cached bitmaps before the control itself is disposed.
          InvalidateLayout();
          Dispose(true);
        }
        disposed = true;
      }
    }

    internal override void InvalidateLayout() {
      // Each cached bitmap is disposed and its field nulled so the next paint rebuilds it; the
      // base implementation runs last.
      if (normalCache != null) {
        normalCache.Dispose();
        normalCache = null;
      }
      if (pressedCache != null) {
        pressedCache.Dispose();
        pressedCache = null;
      }
      if (disabledCache != null) {
        disabledCache.Dispose();
        disabledCache = null;
      }
      if (focusedCache != null) {
        focusedCache.Dispose();
        focusedCache = null;
      }
      base.InvalidateLayout();
    }

    protected override void OnResize(EventArgs e) {
      base.OnResize(e);
      // The caches are sized to the old bounds, so they are discarded after a resize.
      InvalidateLayout();
    }

    protected override void OnGotFocus(EventArgs e) {
      // Focus decides between the focused and normal blend and cache, so the caches are rebuilt on
      // each change.
      hasFocus = true;
      InvalidateLayout();
      Invalidate();
      base.OnGotFocus(e);
    }

    protected override void OnLostFocus(EventArgs e) {
      hasFocus = false;
      InvalidateLayout();
      Invalidate();
      base.OnLostFocus(e);
    }

    internal override void PaintContent(Graphics graphics, Point location) {
      // Clears pendingLayout; without autoScale the scale factor is forced to 1 by 1.
      pendingLayout = false;
      if (autoScale == false) {
        scaleFactor = new SizeF(1f, 1f);
      }

      PaintParentBackground(graphics, location);

      Bitmap cache = null;
      ColorBlend blend;
      Color border;
      Rectangle bounds;
      // State priority: disabled, then pressed (hovered and pressed), then normal when focus
      // indication is off, then focused if focused, else normal.
      if (Enabled == false) {
        blend = gradientBackgroundDisabled;
        border = borderColorDisabled;
        cache = disabledCache;
      }
      else {
        if (isHovered == true
            && isPressed == true) {
          blend = gradientBackgroundPressed;
          border = borderColorPressed;
          cache = pressedCache;
        }
        else {
          if (focusIndicationEnabled == false) {
            blend = gradientBackground;
            border = borderColor;
            cache = normalCache;
          }
          else {
            if (hasFocus == true
                || Focused == true) {
              // If the focused blend's aqh and aqn colors are both empty, the normal blend is
              // used, but still with the focused border and cache.
              if (gradientBackgroundFocused != null
                  && gradientBackgroundFocused.aqh().Equals(Color.Empty)
                  && gradientBackgroundFocused.aqn().Equals(Color.Empty)) {
                blend = gradientBackground;
              }
              else {
                blend = gradientBackgroundFocused;
              }
              border = borderColorFocused;
              cache = focusedCache;
            }
            else {
              blend = gradientBackground;
              border = borderColor;
              cache = normalCache;
            }
          }
        }
      }
      bounds = new Rectangle(location.X, location.Y, Bounds.Width, Bounds.Height);
      // Off WinCE the gradient is drawn straight onto the target every time; on WinCE the state
      // bitmap is reused or created through Paint.
      if (System.Environment.OSVersion.Platform != PlatformID.WinCE) {
        DrawGradientBackground(graphics, bounds, blend, border);
      }
      else {
        Paint(graphics, ref cache, bounds, blend, border);
      }

      // Repeats the same state choice so a bitmap created by Paint is stored back in the field it
      // came from; off WinCE this writes back the unchanged value.
      if (Enabled == false) {
        disabledCache = cache;
      }
      else {
        if (isHovered == true
            && isPressed == true) {
          pressedCache = cache;
        }
        else {
          if (focusIndicationEnabled == false) {
            normalCache = cache;
          }
          else {
            if (hasFocus == true
                || Focused == true) {
              focusedCache = cache;
            }
            else {
              normalCache = cache;
            }
          }
        }
      }

      // Overlay and text are drawn over the background, and RaisePaint runs last.
      PaintOverlayTheme(graphics, location);
      PaintText(graphics, location);

      RaisePaint(graphics, location);
    }

    /// <summary>
    /// Simpler paint with no focus state or cache reuse: a temporary bitmap is built and disposed
    /// each call, and PaintOverlayImage is used instead of PaintOverlayTheme.
    /// </summary>
    internal override void PaintBaseImage(Graphics graphics, Point location) {
      pendingLayout = false;
      Rectangle bounds = new Rectangle(location.X, location.Y, Bounds.Width, Bounds.Height);
      ColorBlend blend = gradientBackground;
      Color border = borderColor;
      if (Enabled == false) {
        blend = gradientBackgroundDisabled;
        border = borderColorDisabled;
      }
      else {
        if (isHovered == true
            && isPressed == true) {
          blend = gradientBackgroundPressed;
          border = borderColorPressed;
        }
      }
      Paint(graphics, bounds, blend, border);

      PaintOverlayImage(graphics, location);
      PaintText(graphics, location);
    }

    private void Paint(Graphics graphics, Rectangle bounds, ColorBlend blend, Color border) {
      // Passing a null cache forces a fresh bitmap, which is disposed right after drawing.
      Bitmap cache = null;
      Paint(graphics, ref cache, bounds, blend, border);
      if (cache != null) {
        cache.Dispose();
        cache = null;
      }
    }

    private void Paint(Graphics graphics, ref Bitmap cache, Rectangle bounds, ColorBlend blend, Color border) {
      if (cache == null) {
        // The bitmap matches bounds while the gradient is drawn one pixel narrower and shorter,
        // keeping the right and bottom border inside it; the parent background is painted first.
        cache = new Bitmap(bounds.Width, bounds.Height);
        using (Graphics cacheGraphics = Graphics.FromImage(cache)) {
          Rectangle inner = new Rectangle(0, 0, bounds.Width - 1, bounds.Height - 1);
          PaintParentBackground(cacheGraphics, new Point(0, 0));
          DrawGradientBackground(cacheGraphics, inner, blend, border);
        }
      }

      // The default opacity of 100 is below 250, so by default the bitmap goes through
      // ImageDrawer.my together with the opacity value.
      if (opacity >= 250) {
        graphics.DrawImage(cache, bounds.X, bounds.Y);
      }
      else {
        ImageDrawer.my(graphics, cache, opacity, bounds.X, bounds.Y);
      }
    }

    internal void DrawGradientBackground(Graphics graphics, Rectangle bounds, ColorBlend blend, Color border) {
      // On WinCE the renderer is set to RenderPass.Native before each draw; asl then gets the
      // radius, blend, border color, 1f and FillMode.NoBevel.
      if (System.Environment.OSVersion.Platform == PlatformID.WinCE) {
        shapeRenderer.asm(RenderPass.Native);
      }
      shapeRenderer.asl(graphics, bounds, radius, blend, border, 1f, FillMode.NoBevel);
    }
}
