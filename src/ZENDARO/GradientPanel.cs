/*
 * Paints a panel background as a gradient-filled shape with an optional border, partial opacity
 * and white wrapped text, and also wraps a native GDI+ pen. The panel caches its composed
 * background in one bitmap. Every setter, resize, gradient change or parent property change drops
 * that cache, and the next paint rebuilds it from the parent's image or back color plus the shape
 * drawn by ShapeRenderer. There are two paint paths: the WinCE path bakes opacity into the cache,
 * and the path for other platforms applies opacity on each paint. NativePen keeps the last failing
 * GDI+ status until ConsumeStatus reads and resets it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

internal sealed class GradientPanel : Panel, INotifyPropertyChanged, ImageHostControl
{
	private PropertyChangedEventHandler propertyChanged;

	/// <summary>
	/// Transparent means no border: the border line methods skip drawing, and
	/// ShouldSerializeBorderColor reports false for it.
	/// </summary>
	private Color borderColor = Color.Transparent;

	private ColorBlend gradient;

	/// <summary>
	/// 255 is fully opaque. Below 250 the paint paths blend the cached bitmap through
	/// ImageDrawer.my instead of a plain DrawImage, so values 250 to 254 paint as opaque.
	/// </summary>
	private byte opacity = 255;

	private ShapeRenderer renderer;

	private StringFormat textFormat;

	/// <summary>
	/// Cached composite of the parent background and the shape, sized to the panel when it is
	/// created. Null means it must be rebuilt on the next paint. It is owned here and disposed by
	/// ClearBitmap.
	/// </summary>
	private Bitmap bitmap;

	private int radius;

	/// <summary>
	/// Set once by ReleaseResources; afterwards painting and the bitmap accessors do nothing.
	/// </summary>
	private bool disposed;

	/// <summary>
	/// The Synchronized accessors lock the instance, so concurrent add and remove calls do not lose
	/// handlers.
	/// </summary>
	public event PropertyChangedEventHandler PropertyChanged
	{
		[MethodImpl(MethodImplOptions.Synchronized)]
		add
		{
			this.propertyChanged += value;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		remove
		{
			this.propertyChanged -= value;
		}
	}

	protected void OnPropertyChanged(PropertyChangedEventArgs args)
	{
		if (this.propertyChanged != null)
		{
			this.propertyChanged(this, args);
		}
	}

	internal GradientPanel()
	{
		this.InitializeGradient();
		this.textFormat = new StringFormat();
		this.textFormat.Alignment = StringAlignment.Near;
		this.textFormat.LineAlignment = StringAlignment.Center;
		this.renderer = new ShapeRenderer();
		// Whenever the panel gets a parent that raises PropertyChanged, any change there drops the
		// cache and repaints at once. It also forwards the same args to this panel's own
		// subscribers, so panels nested inside this one hear of the change too.
		base.ParentChanged += delegate(object sender, EventArgs args)
		{
			if (base.Parent != null)
			{
				INotifyPropertyChanged notifyPropertyChanged = base.Parent as INotifyPropertyChanged;
				if (notifyPropertyChanged != null)
				{
					notifyPropertyChanged.PropertyChanged += delegate(object source, PropertyChangedEventArgs propertyArgs)
					{
						this.ClearBitmap();
						this.Refresh();
						this.OnPropertyChanged(propertyArgs);
					};
				}
			}
		};
	}

	internal Color GetBorderColor()
	{
		return this.borderColor;
	}

	internal void SetBorderColor(Color color)
	{
		this.borderColor = color;
		// Every visual setter drops the cache before invalidating, because the cached bitmap
		// already has the old look baked in.
		this.ClearBitmap();
		base.Invalidate();
	}

	protected bool ShouldSerializeBorderColor()
	{
		return !this.borderColor.Equals(Color.Transparent);
	}

	internal ColorBlend GetGradient()
	{
		return this.gradient;
	}

	internal void SetGradient(ColorBlend blend)
	{
		this.gradient = blend;
		// Only the cache is dropped here; the rebuild waits for the next paint request.
		this.ClearBitmap();
	}

	protected bool ShouldSerializeGradientBackground()
	{
		return !(this.gradient == null);
	}

	internal byte GetOpacity()
	{
		return this.opacity;
	}

	internal void SetOpacity(byte value)
	{
		// Skipping an equal value avoids a needless rebuild of the cached bitmap.
		if (this.opacity != value)
		{
			this.opacity = value;
			this.ClearBitmap();
			base.Invalidate();
		}
	}

	protected bool ShouldSerializeOpacity()
	{
		return !(this.opacity == 255);
	}

	private void ClearBitmap()
	{
		// Disposing and nulling the cache is the signal for PaintDesktop and RenderBitmap to
		// rebuild it. Calling this again with no cache does nothing.
		if (this.bitmap != null)
		{
			this.bitmap.Dispose();
			this.bitmap = null;
		}
	}

	internal int GetRadius()
	{
		return this.radius;
	}

	internal void SetRadius(int value)
	{
		this.radius = value;
		this.ClearBitmap();
		base.Invalidate();
	}

	protected bool ShouldSerializeRadius()
	{
		return !((float)this.radius == 0f);
	}

	[SpecialName]
	public Bitmap GetRenderedBitmap()
	{
		if (this.bitmap == null)
		{
			if (this.disposed)
			{
				return this.bitmap;
			}
			Rectangle bounds = new Rectangle(0, 0, base.Width, base.Height);
			if (Environment.OSVersion.Platform == PlatformID.WinCE)
			{
				this.RenderBitmap(bounds, this.gradient, this.borderColor);
			}
		}
		return this.bitmap;
	}

	internal void SetBitmap(Bitmap image)
	{
	}

	[SpecialName]
	public Bitmap __n5b51a24edbff96fbd24b9a92()
	{
		if (this.bitmap == null)
		{
			if (this.disposed)
			{
				return this.bitmap;
			}
			Rectangle bounds = new Rectangle(0, 0, base.Width, base.Height);
			if (Environment.OSVersion.Platform == PlatformID.WinCE)
			{
				this.RenderBitmap(bounds, this.gradient, this.borderColor);
			}
		}
		return this.bitmap;
	}

	~GradientPanel()
	{
		// The finalizer path passes false, so only the disposed flag is set; the renderer,
		// gradient and bitmap are not touched from the finalizer thread.
		this.ReleaseResources(false);
	}

	internal void Release()
	{
		// Tears down the renderer, the gradient subscription and the cache, then keeps the
		// finalizer from running.
		this.ReleaseResources(true);
		GC.SuppressFinalize(this);
	}

	private void ReleaseResources(bool disposing)
	{
		if (!this.disposed)
		{
			if (disposing)
			{
				if (this.renderer != null)
				{
					this.renderer.arw();
				}
				// Unhooking stops the blend from calling OnGradientChanged after release and from
				// holding a reference back to this panel.
				this.gradient.PropertyChanged -= this.OnGradientChanged;
				this.ClearBitmap();
			}
			// Set on both paths, so a second call from Release or the finalizer returns at once.
			this.disposed = true;
		}
	}

	private void InitializeGradient()
	{
		this.gradient = new ColorBlend();
		// The default blend passes a mid gray (97, 97, 97) to aqi, Color.Empty to aqk and aqm, and
		// a dark gray (32, 32, 32) to aqo.
		this.gradient.aqi(Color.FromArgb(97, 97, 97));
		this.gradient.aqk(Color.Empty);
		this.gradient.aqm(Color.Empty);
		this.gradient.aqo(Color.FromArgb(32, 32, 32));
		this.gradient.PropertyChanged += this.OnGradientChanged;
	}

	private void OnGradientChanged(object sender, PropertyChangedEventArgs args)
	{
		// The blend may raise PropertyChanged from another thread. BeginInvoke queues the cache
		// drop and then the invalidate onto the UI thread, in that order, because Control members
		// must run there.
		if (base.InvokeRequired)
		{
			base.BeginInvoke(new GradientPanel.InvokeHandler(this.ClearBitmap));
			base.BeginInvoke(new GradientPanel.InvokeHandler(this.Invalidate));
			return;
		}
		this.ClearBitmap();
		this.Invalidate();
	}

	protected override void OnResize(EventArgs e)
	{
		// A new size gives the cached bitmap the wrong dimensions, so the cache is dropped before
		// the base resize logic runs.
		this.ClearBitmap();
		base.OnResize(e);
	}

	protected override void OnPaintBackground(PaintEventArgs e)
	{
		// The base background is never painted, because this method fully replaces it. After
		// release the area is left untouched.
		if (this.disposed)
		{
			return;
		}
		Rectangle rectangle = new Rectangle(0, 0, base.Width, base.Height);
		// WinCE uses RenderBitmap, which bakes opacity into the cache. Other platforms cache the
		// opaque shape and blend it on each paint.
		if (Environment.OSVersion.Platform == PlatformID.WinCE)
		{
			this.PaintDevice(e.Graphics, rectangle, this.gradient, this.borderColor);
		}
		else
		{
			this.PaintDesktop(e.Graphics, rectangle, this.gradient, this.borderColor);
		}
		// Text is drawn after the background on both paths, so it always sits on top.
		this.DrawText(e.Graphics, base.ClientRectangle);
	}

	private void DrawText(Graphics graphics, Rectangle bounds)
	{
		// The font family name comes from Strings.gw. The font is 12 point bold and is created on
		// every call.
		Font font = new Font(Strings.gw(1870719750), 12f, FontStyle.Bold);
		if (this.Text == null || this.Text.Length == 0)
		{
			return;
		}
		SolidBrush solidBrush = new SolidBrush(Color.White);
		// Lines come from ThemedControl.WrapWords for the bounds width. Each line is then measured
		// to find the widest and the tallest.
		string[] lines = ThemedControl.WrapWords(graphics, font, this.Text, bounds.Width);
		SizeF size = new SizeF(0f, 0f);
		float maxWidth = 0f;
		float lineHeight = 0f;
		int i;
		for (i = 0; i < lines.Length; i++)
		{
			size = graphics.MeasureString(lines[i], font);
			if (maxWidth < size.Width)
			{
				maxWidth = size.Width;
			}
			if (lineHeight < size.Height)
			{
				lineHeight = size.Height;
			}
		}
		// The block height assumes every line is as tall as the tallest one, matching the fixed
		// step used when drawing below.
		SizeF textSize = new SizeF(maxWidth, lineHeight * (float)lines.Length);
		int x = bounds.X;
		int y = bounds.Y;
		// Vertical placement follows textFormat.LineAlignment: Near keeps the top, Center splits
		// the leftover space, and any other value pushes the block to the bottom. Example: bounds
		// height 100 with 3 lines of 20 gives a block 60 high, so Center moves y down by (100 -
		// 60) / 2 = 20. A block taller than the bounds gives a negative offset, and the clip trims
		// it.
		if (this.textFormat.LineAlignment != StringAlignment.Near)
		{
			if (this.textFormat.LineAlignment == StringAlignment.Center)
			{
				y += (int)(((float)bounds.Height - textSize.Height) / 2f);
			}
			else
			{
				y += (int)((float)bounds.Height - textSize.Height);
			}
		}
		// Each line gets its own layout box, lineHeight tall and indented 5 pixels. The box keeps
		// the full bounds width, so it reaches 5 pixels past the right edge, where the clip trims
		// it.
		Rectangle layoutRectangle = new Rectangle(x + 5, y, bounds.Width, (int)lineHeight);
		Region region = new Region(bounds);
		// Clipping to bounds trims lines that overflow. ResetClip afterwards restores the Graphics
		// for later drawing.
		graphics.Clip = region;
		layoutRectangle.Height = (int)lineHeight;
		for (int j = 0; j < lines.Length; j++)
		{
			graphics.DrawString(lines[j], font, solidBrush, layoutRectangle, this.textFormat);
			layoutRectangle.Y += (int)lineHeight;
		}
		graphics.ResetClip();
		region.Dispose();
		region = null;
		font.Dispose();
		solidBrush.Dispose();
		solidBrush = null;
	}

	/// <summary>
	/// Draws a one-pixel line along the last row in the border color, skipped when the color is
	/// Transparent.
	/// </summary>
	private void DrawBottomBorder(Graphics graphics)
	{
		if (this.borderColor.Equals(Color.Transparent))
		{
			return;
		}
		using (Pen pen = new Pen(this.borderColor))
		{
			graphics.DrawLine(pen, 0, base.Height - 1, base.Width - 1, base.Height - 1);
		}
	}

	/// <summary>
	/// Same as the bottom border but on row 1, one pixel below the top edge.
	/// </summary>
	private void DrawTopBorder(Graphics graphics)
	{
		if (this.borderColor.Equals(Color.Transparent))
		{
			return;
		}
		using (Pen pen = new Pen(this.borderColor))
		{
			graphics.DrawLine(pen, 0, 1, base.Width - 1, 1);
		}
	}

	/// <summary>
	/// Desktop path: the cache holds the parent background with the opaque shape on top. Each paint
	/// first redraws the parent background onto the target, then draws the cache. The cache is
	/// blended by ImageDrawer.my at the panel opacity when that is below 250; otherwise it is
	/// copied directly.
	/// </summary>
	private void PaintDesktop(Graphics graphics, Rectangle bounds, ColorBlend blend, Color border)
	{
		if (this.bitmap == null)
		{
			this.bitmap = new Bitmap(bounds.Width, bounds.Height);
			using (Graphics bitmapGraphics = Graphics.FromImage(this.bitmap))
			{
				// Shrinking by one pixel keeps the shape's right and bottom edges on the bitmap's
				// last column and row, since a w by h bitmap has pixels 0 to w - 1.
				Rectangle rectangle = new Rectangle(0, 0, bounds.Width - 1, bounds.Height - 1);
				this.DrawParentBackground(bitmapGraphics, new Point(0, 0));
				this.FillShape(bitmapGraphics, rectangle, blend, border);
			}
		}
		this.DrawParentBackground(graphics, new Point(0, 0));
		if (this.opacity < 250)
		{
			ImageDrawer.my(graphics, this.bitmap, this.opacity, bounds.X, bounds.Y);
			return;
		}
		graphics.DrawImage(this.bitmap, bounds.X, bounds.Y);
	}

	private void PaintDevice(Graphics graphics, Rectangle bounds, ColorBlend blend, Color border)
	{
		// WinCE path: builds the cache if needed and copies it unchanged, since the opacity is
		// already inside it.
		this.RenderBitmap(bounds, blend, border);
		graphics.DrawImage(this.bitmap, bounds.X, bounds.Y);
	}

	/// <summary>
	/// Draws the shape over the parent background into a scratch bitmap, then composes that into
	/// the cache. Below opacity 250 the parent background is laid down first and the scratch image
	/// is blended over it with ImageDrawer.my; otherwise the scratch image is copied. Nothing
	/// happens while a cache exists.
	/// </summary>
	private void RenderBitmap(Rectangle bounds, ColorBlend blend, Color border)
	{
		if (this.bitmap == null)
		{
			this.bitmap = new Bitmap(bounds.Width, bounds.Height);
			Bitmap source = new Bitmap(bounds.Width, bounds.Height);
			using (Graphics graphics = Graphics.FromImage(source))
			{
				Rectangle rectangle = new Rectangle(0, 0, bounds.Width - 1, bounds.Height - 1);
				this.DrawParentBackground(graphics, new Point(0, 0));
				this.FillShape(graphics, rectangle, blend, border);
			}
			using (Graphics graphics2 = Graphics.FromImage(this.bitmap))
			{
				if (this.opacity < 250)
				{
					this.DrawParentBackground(graphics2, new Point(0, 0));
					ImageDrawer.my(graphics2, source, this.opacity, 0, 0);
				}
				else
				{
					graphics2.DrawImage(source, 0, 0);
				}
			}
		}
	}

	/// <summary>
	/// Fills the target with what lies behind this panel. When the parent is an ImageHostControl
	/// with an image, the part of that image under this panel's Bounds is copied to location.
	/// Otherwise the target is cleared to the parent's BackColor, so a parent must be set.
	/// </summary>
	private void DrawParentBackground(Graphics graphics, Point location)
	{
		ImageHostControl host = base.Parent as ImageHostControl;
		if (host == null || host.__n5b51a24edbff96fbd24b9a92() == null)
		{
			graphics.Clear(base.Parent.BackColor);
			return;
		}
		// Bounds is in the parent's coordinates, so it selects the matching source rectangle in
		// the parent's image. Example: a panel at (10, 40) sized 200 by 30 copies the parent image
		// region from (10, 40) to (210, 70).
		Rectangle bounds = base.Bounds;
		Rectangle bounds2 = base.Bounds;
		bounds.X = bounds2.X;
		bounds.Y = base.Bounds.Y;
		graphics.DrawImage(host.__n5b51a24edbff96fbd24b9a92(), location.X, location.Y, bounds, GraphicsUnit.Pixel);
	}

	/// <summary>
	/// On WinCE, asm is called with RenderPass.HighSpeed first. Then asl draws with the panel
	/// radius, the blend, the border color, a width of 1 and FillMode.Alternate.
	/// </summary>
	private void FillShape(Graphics graphics, Rectangle bounds, ColorBlend blend, Color border)
	{
		if (Environment.OSVersion.Platform == PlatformID.WinCE)
		{
			this.renderer.asm(RenderPass.HighSpeed);
		}
		this.renderer.asl(graphics, bounds, this.radius, blend, border, 1f, FillMode.Alternate);
	}

	/// <summary>
	/// Builds entries at 0 from aqh and at 100 from aqn. It adds entries at 49 from aqj and at 50
	/// from aql only when those values are not Color.Empty. Example: if both middle values are
	/// Empty, the collection holds only the entries at 0 and 100.
	/// </summary>
	private ItemCollection CreateItemCollection(ColorBlend blend)
	{
		ItemCollection items = new ItemCollection();
		items.host = FillMode.Alternate;
		items.Add(new CollectionItem(0, blend.aqh()));
		blend.aqj();
		Color value = blend.aqj();
		if (!value.Equals(Color.Empty))
		{
			items.Add(new CollectionItem(49, blend.aqj()));
		}
		blend.aql();
		if (!blend.aql().Equals(Color.Empty))
		{
			items.Add(new CollectionItem(50, blend.aql()));
		}
		items.Add(new CollectionItem(100, blend.aqn()));
		return items;
	}

	private delegate void InvokeHandler();
}
/// <summary>
/// Owns a native GDI+ pen handle. Each getter and setter forwards to the matching GdiPlusNative
/// call and passes the result through UpdateStatus.
/// </summary>
internal sealed class NativePen : IDisposable
{
	protected GdiStatus lastStatus;

	internal NativeHandleRef handle;

	public NativePen(Brush brush, float width)
	{
		// Both public constructors pass ImageFlags.Inset as the alignment and store the create
		// status directly, so an Ok result here replaces any earlier status.
		ImageFlags alignment = ImageFlags.Inset;
		this.handle = null;
		this.lastStatus = GdiPlusNative.GdipCreatePen2(brush.handle, width, alignment, out this.handle);
	}

	protected NativePen(NativeHandleRef handle, GdiStatus status)
	{
		this.lastStatus = status;
		this.SetHandle(handle);
	}

	public NativePen(Color color, float width)
	{
		ImageFlags alignment = ImageFlags.Inset;
		this.handle = null;
		this.lastStatus = GdiPlusNative.GdipCreatePen1(color.ToArgb(), width, alignment, out this.handle);
	}

	/// <summary>
	/// The new wrapper starts with the clone call's status, and that status also overwrites this
	/// pen's lastStatus, even when it is Ok.
	/// </summary>
	public NativePen Clone()
	{
		NativeHandleRef clone = null;
		this.lastStatus = GdiPlusNative.GdipClonePen(this.handle, out clone);
		return new NativePen(clone, this.lastStatus);
	}

	public void Dispose()
	{
		this.DisposeNative(true);
		GC.SuppressFinalize(this);
	}

	/// <summary>
	/// Only a nonzero handle is deleted, and the handle is reset afterwards, so a second Dispose
	/// makes no native call.
	/// </summary>
	protected void DisposeNative(bool disposing)
	{
		if ((IntPtr)this.handle != IntPtr.Zero)
		{
			GdiPlusNative.GdipDeletePen(this.handle);
			this.handle = default(NativeHandleRef);
		}
	}

	private void ReleaseHandle()
	{
		this.DisposeNative(true);
	}

	public an GetPenMode()
	{
		an result;
		this.UpdateStatus(GdiPlusNative.GdipGetPenMode(this.handle, out result));
		return result;
	}

	/// <summary>
	/// color stays Color.FromArgb(0) unless lastStatus is Ok. That requires this call to succeed
	/// and no earlier failure to be waiting for ConsumeStatus.
	/// </summary>
	public GdiStatus GetColor(out Color color)
	{
		color = Color.FromArgb(0);
		int argb;
		this.UpdateStatus(GdiPlusNative.GdipGetPenColor(this.handle, out argb));
		if (this.lastStatus == GdiStatus.Ok)
		{
			color = Color.FromArgb(argb);
		}
		return this.lastStatus;
	}

	public GdiStatus GetCustomEndCap(out dm cap)
	{
		cap = new dm();
		return this.UpdateStatus(GdiPlusNative.GdipGetPenCustomEndCap(this.handle, out cap.aqu));
	}

	public GdiStatus GetCustomStartCap(out dm cap)
	{
		cap = new dm();
		return this.UpdateStatus(GdiPlusNative.GdipGetPenCustomStartCap(this.handle, out cap.aqu));
	}

	public ez GetDashCap()
	{
		ez result;
		this.UpdateStatus(GdiPlusNative.GdipGetPenDashCap197819(this.handle, out result));
		return result;
	}

	public float GetDashOffset()
	{
		float result;
		this.UpdateStatus(GdiPlusNative.GdipGetPenDashOffset(this.handle, out result));
		return result;
	}

	/// <summary>
	/// The caller sizes the array, for example from GetDashCount. A null or empty array is rejected
	/// with InvalidParameter before any native call.
	/// </summary>
	public GdiStatus GetDashArray(float[] dashArray)
	{
		if (dashArray == null || dashArray.Length == 0)
		{
			return this.UpdateStatus(GdiStatus.InvalidParameter);
		}
		return this.UpdateStatus(GdiPlusNative.GdipGetPenDashArray(this.handle, dashArray, dashArray.Length));
	}

	public int GetDashCount()
	{
		int result = 0;
		this.UpdateStatus(GdiPlusNative.GdipGetPenDashCount(this.handle, out result));
		return result;
	}

	public eg GetDashStyle()
	{
		eg result;
		this.UpdateStatus(GdiPlusNative.GdipGetPenDashStyle(this.handle, out result));
		return result;
	}

	public ej GetEndCap()
	{
		ej result;
		this.UpdateStatus(GdiPlusNative.GdipGetPenEndCap(this.handle, out result));
		return result;
	}

	public GdiStatus ConsumeStatus()
	{
		GdiStatus result = this.lastStatus;
		this.lastStatus = GdiStatus.Ok;
		return result;
	}

	public eh GetLineJoin()
	{
		eh result;
		this.UpdateStatus(GdiPlusNative.GdipGetPenLineJoin(this.handle, out result));
		return result;
	}

	public float GetMiterLimit()
	{
		float result;
		this.UpdateStatus(GdiPlusNative.GdipGetPenMiterLimit(this.handle, out result));
		return result;
	}

	public ej GetStartCap()
	{
		ej result;
		this.UpdateStatus(GdiPlusNative.GdipGetPenStartCap(this.handle, out result));
		return result;
	}

	public float GetWidth()
	{
		float result;
		this.UpdateStatus(GdiPlusNative.GdipGetPenWidth(this.handle, out result));
		return result;
	}

	public GdiStatus SetPenMode(an mode)
	{
		return this.UpdateStatus(GdiPlusNative.GdipSetPenMode(this.handle, mode));
	}

	public GdiStatus SetBrush(Brush brush)
	{
		return this.UpdateStatus(GdiPlusNative.GdipSetPenBrushFill(this.handle, brush.handle));
	}

	public GdiStatus SetColor(Color color)
	{
		return this.UpdateStatus(GdiPlusNative.GdipSetPenColor(this.handle, color.ToArgb()));
	}

	public GdiStatus SetCustomEndCap(dm cap)
	{
		// A null cap sends the default handle to GDI+.
		j capHandle = default(j);
		if (cap != null)
		{
			capHandle = cap.aqu;
		}
		return this.UpdateStatus(GdiPlusNative.GdipSetPenCustomEndCap(this.handle, capHandle));
	}

	public GdiStatus SetCustomStartCap(dm cap)
	{
		j capHandle = default(j);
		if (cap != null)
		{
			capHandle = cap.aqu;
		}
		return this.UpdateStatus(GdiPlusNative.GdipSetPenCustomStartCap(this.handle, capHandle));
	}

	public GdiStatus SetDashOffset(float offset)
	{
		return this.UpdateStatus(GdiPlusNative.GdipSetPenDashOffset(this.handle, offset));
	}

	public GdiStatus SetDashArray(float[] dashArray)
	{
		// A null array throws NullReferenceException when Length is read, before GDI+ is called.
		return this.UpdateStatus(GdiPlusNative.GdipSetPenDashArray(this.handle, dashArray, dashArray.Length));
	}

	public GdiStatus SetDashStyle(eg style)
	{
		return this.UpdateStatus(GdiPlusNative.GdipSetPenDashStyle(this.handle, style));
	}

	public GdiStatus SetEndCap(ej cap)
	{
		return this.UpdateStatus(GdiPlusNative.GdipSetPenEndCap(this.handle, cap));
	}

	public GdiStatus SetLineCap(ej startCap, ej endCap, ez dashCap)
	{
		return this.UpdateStatus(GdiPlusNative.GdipSetPenLineCap197819(this.handle, startCap, endCap, dashCap));
	}

	public GdiStatus SetLineJoin(eh lineJoin)
	{
		return this.UpdateStatus(GdiPlusNative.GdipSetPenLineJoin(this.handle, lineJoin));
	}

	public GdiStatus SetMiterLimit(float limit)
	{
		return this.UpdateStatus(GdiPlusNative.GdipSetPenMiterLimit(this.handle, limit));
	}

	private void SetHandle(NativeHandleRef handle)
	{
		this.handle = handle;
	}

	public GdiStatus SetStartCap(ej cap)
	{
		return this.UpdateStatus(GdiPlusNative.GdipSetPenStartCap(this.handle, cap));
	}

	/// <summary>
	/// Only failures are stored, so lastStatus holds the most recent error until ConsumeStatus
	/// resets it to Ok.
	/// </summary>
	private GdiStatus UpdateStatus(GdiStatus status)
	{
		if (status == GdiStatus.Ok)
		{
			return status;
		}
		return this.lastStatus = status;
	}

	public GdiStatus SetWidth(float width)
	{
		return this.UpdateStatus(GdiPlusNative.GdipSetPenWidth(this.handle, width));
	}
}
