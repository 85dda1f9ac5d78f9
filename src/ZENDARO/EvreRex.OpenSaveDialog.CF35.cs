/*
 * Wraps native GDI+ path-gradient and texture brushes and provides small value and handle types, a
 * string list that collects sorted batches, layout settings, PNG drawing through a native library,
 * and GDI+ startup and shutdown that tolerate a missing library. GroupCollection holds TrackModel
 * items for a FileListView and relays each item's change events, plus its own Inserted, Removed
 * and Cleared events, to one multicast handler. FlingTracker turns press, move and release calls
 * into scroll offsets on an IScrollHost. After a quick release it slows the scroll on a WinForms
 * timer; FlickFling instead steps the scroll on a background thread.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Drawing;

/// <summary>
/// Each constructor stores the native creation status in lastStatus and passes the handle to
/// SetHandle as a BrushHandle2. Every getter and setter passes the handle as a BrushHandle and
/// routes the native status through UpdateStatus.
/// </summary>
sealed class PathGradientBrush : Brush
{
    /// <summary>
    /// Creates no native brush, so the handle is whatever the base class leaves it as.
    /// </summary>
    public PathGradientBrush()
    {
    }

    public PathGradientBrush(ShapePath path)
    {
        BrushHandle e;
        // A null path throws NullReferenceException when NativePath is read, before any native
        // call.
        lastStatus = GdiPlusNative.GdipCreatePathGradientFromPath( path.NativePath, out e );
        SetHandle( (BrushHandle2) e );
    }

    /// <summary>
    /// A null points array throws on points.Length; the float and the integer overloads differ only
    /// in which native entry they call.
    /// </summary>
    public PathGradientBrush(FloatPoint[] points, WrapMode mode)
    {
        BrushHandle e;

        lastStatus = GdiPlusNative.GdipCreatePathGradient( points, points.Length, mode, out e);
        SetHandle((BrushHandle2) e);
    }

    public PathGradientBrush(GridPoint[] points, WrapMode mode)
    {
        BrushHandle e;
        lastStatus = GdiPlusNative.GdipCreatePathGradientI(points, points.Length, mode, out e);
        SetHandle((BrushHandle2) e);
    }

    public GdiStatus     GetBlend(float[] blend, float[] positions)
    {
        // The count sent to the native call is blend.Length, so positions is expected to be at
        // least that long; size both arrays from GetBlendCount.
        return UpdateStatus(GdiPlusNative.GdipGetPathGradientBlend( (BrushHandle)handle, blend, positions, blend.Length));
    }

    /// <summary>
    /// The status goes into UpdateStatus but is not returned, so callers read lastStatus to tell a
    /// failure from a real count of zero.
    /// </summary>
    public int          GetBlendCount()
    {
        int count = 0;
        UpdateStatus( GdiPlusNative.GdipGetPathGradientBlendCount( (BrushHandle)handle, out count));
        return count;
    }

    public GdiStatus     GetCenterColor(out Color color)
    {
        int argb;
        UpdateStatus(GdiPlusNative.GdipGetPathGradientCenterColor( (BrushHandle)handle, out argb));
        // The Color is built even when the native call failed, so check the returned status before
        // using it.
        color = Color.FromArgb(argb);
        return lastStatus;
    }

    public GdiStatus     GetCenterPoint(out GridPoint point)
    {
        return UpdateStatus(GdiPlusNative.GdipGetPathGradientCenterPointI( (BrushHandle)handle, out point));
    }

    public GdiStatus     GetCenterPoint(out FloatPoint point)
    {
        return UpdateStatus(GdiPlusNative.GdipGetPathGradientCenterPoint( (BrushHandle)handle, out point));
    }

    public bool         GetGammaCorrection()
    {
        bool b;
        UpdateStatus(GdiPlusNative.GdipGetPathGradientGammaCorrection( (BrushHandle)handle, out b));
        return b;
    }

    public GdiStatus     GetPath(out ShapePath path)
    {
        path = new ShapePath();
        // ShapePath.NativePath is passed as an out argument, which the language allows only for a
        // field, so the new ShapePath's handle is filled in place.
        return UpdateStatus(GdiPlusNative.GdipGetPathGradientPath((BrushHandle)handle, out path.NativePath));
    }

    public int          GetPresetBlendCount()
    {
         int count = 0;
        UpdateStatus( GdiPlusNative.GdipGetPathGradientPresetBlendCount( (BrushHandle)handle, out count));
        return count;
    }

    public GdiStatus     GetPresetBlend(Color[] blend, float[] positions)
    {
        int[] argb = new int[blend.Length];
        // The native call fills an ARGB int buffer of blend.Length entries, and the loop below
        // converts every entry to a Color whatever the status; entries that stay zero become
        // transparent black.
        GdiStatus status = UpdateStatus(GdiPlusNative.GdipGetPathGradientPresetBlend( (BrushHandle)handle, argb, positions, argb.Length));
        for (int i = 0; i < blend.Length; i++)
        {
            blend[i] = Color.FromArgb(argb[i]);
        }
        return status;
    }

    public int          GetPointCount()
    {
        int count;
        UpdateStatus( GdiPlusNative.GdipGetPathGradientPointCount( (BrushHandle)handle, out count));
        return count;
    }

    public GdiStatus     GetRectangle(out IntRect rect)
    {
        rect = default(IntRect);
        return UpdateStatus(GdiPlusNative.GdipGetPathGradientRectI( (BrushHandle)handle, out rect));
    }

    public GdiStatus     GetRectangle(out FloatRect rect)
    {
        rect = default(FloatRect);
        return UpdateStatus(GdiPlusNative.GdipGetPathGradientRect( (BrushHandle)handle, out rect));
    }

    public int          GetSurroundColorCount()
    {
        int count;
        UpdateStatus(GdiPlusNative.GdipGetPathGradientSurroundColorCount( (BrushHandle)handle, out count));
        return count;
    }

    /// <summary>
    /// Works in two steps: it reads the native count, then fetches the colors. Example: with 4
    /// native colors and count 3, it returns InsufficientBuffer and leaves count unchanged; with
    /// count 4 it fills colors[0..3] and sets count to 4. A native count of zero or less is also
    /// reported as InsufficientBuffer.
    /// </summary>
    public GdiStatus     GetSurroundColors(Color[] colors, ref int count)
    {
        int temp;
        UpdateStatus(GdiPlusNative.GdipGetPathGradientSurroundColorCount( (BrushHandle)handle, out temp));
        if (lastStatus == GdiStatus.Ok)
        {
            if (count < temp || temp <= 0)
            {
                return UpdateStatus(GdiStatus.InsufficientBuffer);
            }
            int[] argb = new int[temp];
            // temp is an out argument here and is overwritten with the number of colors actually
            // returned, which the loop below then uses.
            UpdateStatus(GdiPlusNative.GdipGetPathGradientSurroundColorsWithCount( (BrushHandle)handle, argb, out temp));
            if (lastStatus == GdiStatus.Ok)
            {
                for (int i = 0; i < temp; i++)
                {
                    // colors must hold at least temp entries, or this throws
                    // IndexOutOfRangeException.
                    colors[i] = Color.FromArgb(argb[i]);
                }
                // count is written back only on success, so after a failure it still holds the
                // caller's value.
                count = temp;
            }
        }
        return lastStatus;
    }

    public WrapMode     GetWrapMode()
    {
        WrapMode mode;
        UpdateStatus(GdiPlusNative.GdipGetPathGradientWrapMode( (BrushHandle)handle, out mode));
        return mode;
    }

    public GdiStatus     SetBlend(float[] blend, float[] positions)
    {
        return UpdateStatus(GdiPlusNative.GdipSetPathGradientBlend( (BrushHandle)handle, blend, positions, blend.Length));
    }

    /// <summary>
    /// Sets a bell-shaped falloff from the center, where SetLinearShape below sets a linear one;
    /// focus and scale go through to GDI+ as given.
    /// </summary>
    public GdiStatus     SetSigmaBellShape(float focus, float scale)
    {
        return UpdateStatus(GdiPlusNative.GdipSetPathGradientSigmaBlend( (BrushHandle)handle, focus, scale));
    }

    public GdiStatus     SetLinearShape(float focus, float scale)
    {
        return UpdateStatus(GdiPlusNative.GdipSetPathGradientLinearBlend( (BrushHandle)handle, focus, scale));
    }

    public GdiStatus     SetCenterColor(Color color)
    {
        UpdateStatus(GdiPlusNative.GdipSetPathGradientCenterColor( (BrushHandle)handle, color.ToArgb()));
        return lastStatus;
    }

    public GdiStatus     SetCenterPoint(GridPoint point)
    {
        return UpdateStatus(GdiPlusNative.GdipSetPathGradientCenterPointI( (BrushHandle)handle, ref point));
    }

    public GdiStatus     SetCenterPoint(FloatPoint point)
    {
        return UpdateStatus(GdiPlusNative.GdipSetPathGradientCenterPoint( (BrushHandle)handle, ref point));
    }

    public GdiStatus     SetGammaCorrection(bool value)
    {
        return UpdateStatus(GdiPlusNative.GdipSetPathGradientGammaCorrection( (BrushHandle)handle, value));
    }

    public GdiStatus     SetPath(ShapePath path)
    {
        if (path == null)
        {
            // A null path is reported as InvalidParameter through UpdateStatus rather than thrown,
            // unlike the constructor that takes a path.
            return UpdateStatus(GdiStatus.InvalidParameter);
        }
        return UpdateStatus(GdiPlusNative.GdipSetPathGradientPath( (BrushHandle)handle, path.NativePath));
    }

    public GdiStatus     SetPresetBlend(Color[] blend, float[] positions)
    {
        int[] argb = new int[blend.Length];
        for (int i = 0; i < argb.Length; i++)
        {
            argb[i] = blend[i].ToArgb();
        }
        // The count sent is blend.Length, so positions should be at least as long as blend.
        return UpdateStatus(GdiPlusNative.GdipSetPathGradientPresetBlend( (BrushHandle)handle, argb, positions, argb.Length));
    }

    /// <summary>
    /// count is checked against the brush's point count. Example: with 5 points, count 6 returns
    /// InvalidParameter, while count 3 converts and sends colors[0..2]. A point count of zero or
    /// less is rejected. A negative count passes the check and then fails when the array is
    /// allocated.
    /// </summary>
    public GdiStatus     SetSurroundColors(Color[] colors, ref int count)
    {
        int max = GetPointCount();
        if (count > max || max <= 0)
        {
            return UpdateStatus(GdiStatus.InvalidParameter);
        }
        max = count;
        int[] argb = new int[max];
        for (int i = 0; i < max; i++)
        {
            argb[i] = colors[i].ToArgb();
        }
        // The native call takes max by reference and may change it; the new value goes back into
        // count only when the status is Ok.
        UpdateStatus(GdiPlusNative.GdipSetPathGradientSurroundColorsWithCount( (BrushHandle)handle, argb, ref max));
        if (lastStatus == GdiStatus.Ok)
        {
            count = max;
        }
        return lastStatus;
    }

    public GdiStatus     SetWrapMode(WrapMode  wrapMode)
    {
        return UpdateStatus(GdiPlusNative.GdipSetPathGradientWrapMode( (BrushHandle)handle, wrapMode));
    }

}


/// <summary>
/// A mutable pair of floats with component-wise addition and subtraction and exact equality.
/// </summary>
struct FloatSize
{
    public float X;
    public float Y;

    public   FloatSize(FloatSize point)
    {
        this.X = point.X;
        this.Y = point.Y;
    }

    public FloatSize(float x, float y)
    {
        this.X = x;
        this.Y = y;
    }

    public static FloatSize operator +(FloatSize pt1, FloatSize pt2)
    {
        return new FloatSize(pt1.X + pt2.X, pt1.Y + pt2.Y);
    }

    public static FloatSize operator -(FloatSize pt1, FloatSize pt2)
    {
        return new FloatSize(pt1.X - pt2.X, pt1.Y - pt2.Y);
    }

    public override bool Equals(object o)
    {
        // Null or any other type gives false; a boxed FloatSize is unboxed and compared with the
        // typed overload.
        if ((o == null) || !(o is FloatSize))
        {
            return false;
        }
        return Equals((FloatSize) o);
    }

    public bool Equals(FloatSize point)
    {
        // The comparison is exact, so a size holding NaN is never equal even to itself.
        return (this.X == point.X) && (this.Y == point.Y);
    }

    public bool IsEmpty()
    {
        // -0f equals 0f, so a size of negative zeros also counts as empty.
        return ((this.X == 0f) && (this.Y == 0f));
    }
}

/// <summary>
/// Collects strings in batches, sorting each batch before it is appended, so the whole list is only
/// a run of sorted batches. Example: {"b","a"} then {"d","c"} gives a,b,c,d, but {"z"} then {"a"}
/// gives z,a.
/// </summary>
sealed class DirectoryEntryCollector : IDisposable
{
    System.Collections.Generic.List<string> path = new System.Collections.Generic.List<string>();

    public DirectoryEntryCollector()
    {

    }


    public string[] GetPath() 
    {
        // ToArray returns a new array, so callers can change it without touching the stored list.
        return path.ToArray();
    }
    /// <summary>
    /// Sorts the given entries and appends them to the list.
    /// </summary>
    /// <param name="srcPath">Array of strings containing src path</param>
    public void SetPath( string[] srcPath ) 
    {
        // Sorts the caller's array in place with the default comparer, so the caller sees it
        // reordered afterwards.
        Array.Sort<string>(srcPath);

        // Both branches append the batch at the end; on an empty list, index 0 is also the end.
        if (path.Count <= 0)
        {
            path.InsertRange(0, srcPath);
        }
        else
        {
            path.InsertRange(path.Count, srcPath);
        }

        // Capacity is trimmed to the count after every batch, so the next batch makes the list
        // grow again.
        path.Capacity = path.Count;
    }

    /// <summary>
    /// Sorts the given entries and appends them to the list.
    /// </summary>
    /// <param name="srcPath">Array of strings containing src path</param>
    /// <param name="prependAncestorPath">false = put the Windows folder first</param>

    public void SetPath(string[] srcPath, Boolean prependAncestorPath)
    {
        Array.Sort<string>(srcPath);
        path.AddRange(srcPath);

        if (prependAncestorPath == false)
        {
            path.Insert(0, "\\Windows");
        }

        path.Capacity = path.Count;
    }

    /// <summary>
    /// Dispose(true) reaches DisposeCurrentSound. SuppressFinalize then keeps the finalizer, whose
    /// Dispose(false) does nothing, from running.
    /// </summary>
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    ~DirectoryEntryCollector()
    {
        Dispose(false);
    }

    protected void Dispose(Boolean disposing)
    {
        if (disposing)
        {
            DisposeCurrentSound();
        }
    }

    private void DisposeCurrentSound()
    {
        // Forces a full garbage collection; the list's contents are not cleared here.
        GC.Collect();
    }
}


/// <summary>
/// Holds the dialog and system font-size indicators, a cache value, a string-keyed ItemBase2
/// dictionary and two change flags that start as true.
/// </summary>
sealed class ListLayout
{
    private int top_right_cache;
    private int system_font_size;
    private int dialog_font_size;

    public System.Collections.Generic.Dictionary<string, ItemBase2> imageCacheCollection = new System.Collections.Generic.Dictionary<string, ItemBase2>();
    internal bool dialog_checkedChanged = true;
    public bool font_checkedChanged = true;

    public ListLayout()
    {
        // DIALOG_SMALL and DIALOG_LARGE are static fields, so their values (0 and 1) are set
        // before any instance is built. They are not readonly, so other code can change what this
        // constructor stores.
        SetDialogFontSizeInfo(DIALOG_SMALL);
        SetSystemFontSizeInfo(DIALOG_LARGE);
    }

    public ListLayout(int dialogFontSize, int systemFontSize)
    {
        SetDialogFontSizeInfo(dialogFontSize);
        SetSystemFontSizeInfo(systemFontSize);
    }

    public static int DIALOG_SMALL = 0;

    public static int DIALOG_LARGE = 1;

    public int GetTOP_RIGHT_CACHE()
    {
        return top_right_cache;
    }

    /// <summary>
    /// Only the setter is internal, so code outside the assembly can read the cache value but not
    /// change it.
    /// </summary>
    internal void SetTOP_RIGHT_CACHE(int i)
    {
        this.top_right_cache = i;
    }

    public int GetDialogFontSizeInfo()
    {
        return dialog_font_size;
    }

    public void SetDialogFontSizeInfo(int i)
    {
        this.dialog_font_size = i;
    }

    public int GetSystemFontSizeInfo()
    {
        return system_font_size;
    }

    public void SetSystemFontSizeInfo(int i)
    {
        this.system_font_size = i;
    }
}

sealed class ImageDrawer2
{
    /// <summary>
    /// Static, so the missing-library message shows at most once in the application domain however
    /// many draws fail.
    /// </summary>
    private static Boolean mbLibraryErrorShown = false;


    [DllImport("PNGNative.dll", EntryPoint = "DrawPNG", SetLastError = true)]
    private static extern int DrawPNG(IntPtr imgPath, IntPtr hdc, int left, int top);

    /// <summary>
    /// Returns silently when the PNG library is turned off in the settings or when the path is
    /// null, empty or not an existing file. Otherwise it hands the path as a BSTR, with the
    /// Graphics' HDC, to the native DrawPNG. If the DLL or entry point is missing, it shows one
    /// message and leaves ret at 0, so the second message is skipped. A nonzero ret shows the DLL
    /// error message on every call.
    /// </summary>
    internal static void test(Graphics g, string path, int left, int top)
    {
        if( EvreRex.OpenSaveDialog.WinCESettings.UsePngLibrary == false )
        {
            return;
        }

        if( path == null || path == string.Empty || !System.IO.File.Exists(path))
        {
            return;
        }
        IntPtr imgPath = System.Runtime.InteropServices.Marshal.StringToBSTR(path);
        IntPtr hdc = g.GetHdc();
        int ret = 0;
        try
        {
            ret = DrawPNG(imgPath, hdc, left, top);
        }
        catch (System.MissingMethodException)
        {
            if (mbLibraryErrorShown == false)
            {
                System.Windows.Forms.MessageBox.Show(Strings.PNG_WCELIB_ERROR, Strings.Error_Title,
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation,
                    System.Windows.Forms.MessageBoxDefaultButton.Button1);
                mbLibraryErrorShown = true;
            }
        }
        // The HDC is released before any message box; while it is held, drawing through the
        // Graphics object fails.
        g.ReleaseHdc(hdc);
        // Frees the BSTR made by StringToBSTR above; the native call only borrowed it.
        System.Runtime.InteropServices.Marshal.FreeBSTR(imgPath);
        if (ret != 0)
        {
            System.Windows.Forms.MessageBox.Show(Strings.PNG_DLL_ERROR, Strings.Error_Title, 
                System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation,
                System.Windows.Forms.MessageBoxDefaultButton.Button1);
            return;
        }
    }

}

/// <summary>
/// Each constructor creates a native texture brush from a GdiImage, stores the creation status in
/// lastStatus and passes the handle to SetHandle.
/// </summary>
sealed class Texture : Brush
{
    public Texture()
    {
    }

    public Texture(GdiImage img, WrapMode mode)
    {
        NativeHandle2 m;
        FloatRect bounds;
        ImageFlags flags;

        // The whole bounds reported by the image become the source rectangle, so the texture
        // covers the full image.
        img.GetBounds(out bounds, out flags);
        lastStatus = GdiPlusNative.GdipCreateTexture2(img.nativeImage, mode, bounds.X, bounds.Y, bounds.Width, bounds.Height, out m);
        SetHandle((BrushHandle2) m);
    }

    private Texture(GdiImage img, IntRect area, ImageAttributes attrs)
    {
        NativeHandle2 m;
        // A null attrs passes default(NativeHandleC) in place of an image-attributes handle.
        lastStatus = GdiPlusNative.GdipCreateTextureIAI(img.nativeImage, (attrs == null) ? default(NativeHandleC) : attrs.nativeImageAttributes, area.X, area.Y, area.Width, area.Height, out m);
        SetHandle((BrushHandle2) m);
    }

    public Texture(GdiImage img, FloatRect bounds, ImageAttributes attrs)
    {
        NativeHandle2 gpgraphics;
        lastStatus = GdiPlusNative.GdipCreateTextureIA(img.nativeImage, (attrs == null) ? default(NativeHandleC) : attrs.nativeImageAttributes, bounds.X, bounds.Y, bounds.Width, bounds.Height, out gpgraphics);
        SetHandle((BrushHandle2) gpgraphics);
    }

    private Texture(GdiImage img, WrapMode mode, IntRect dstRect)
    {
        NativeHandle2 m;
        lastStatus = GdiPlusNative.GdipCreateTexture2I(img.nativeImage, mode, dstRect.X, dstRect.Y, dstRect.Width, dstRect.Height, out m);
        SetHandle((BrushHandle2) m);
    }

    private Texture(GdiImage image, WrapMode wrapMode, FloatRect dstRect)
    {
        NativeHandle2 gpgraphics;
        lastStatus = GdiPlusNative.GdipCreateTexture2(image.nativeImage, wrapMode, dstRect.X, dstRect.Y, dstRect.Width, dstRect.Height, out gpgraphics);
        SetHandle((BrushHandle2) gpgraphics);
    }

    private Texture(GdiImage image, WrapMode wrapMode, int x, int y, int width, int height)
    {
        NativeHandle2 gpgraphics;
        lastStatus = GdiPlusNative.GdipCreateTexture2I(image.nativeImage, wrapMode, x, y, width, height, out gpgraphics);
        SetHandle((BrushHandle2) gpgraphics);
    }

    private Texture(GdiImage image, WrapMode wrapMode, float x, float y, float width, float height)
    {
        NativeHandle2 gpgraphics;
        lastStatus = GdiPlusNative.GdipCreateTexture2(image.nativeImage, wrapMode, x, y, width, height, out gpgraphics);
        SetHandle((BrushHandle2) gpgraphics);
    }

    private GdiImage GetImage()
    {
        ImageHandle image;
        UpdateStatus(GdiPlusNative.GdipGetTextureImage((NativeHandle2)handle, out image));
        // The status of the native call goes into the new GdiImage with the handle, so the image
        // carries any failure with it.
        return new GdiImage(image, lastStatus);
    }

    private WrapMode GetWrapMode()
    {
        WrapMode mode;
        UpdateStatus(GdiPlusNative.GdipGetTextureWrapMode((NativeHandle2)handle, out mode));
        return mode;
    }

    private GdiStatus SetWrapMode(WrapMode wrapMode)
    {
        return UpdateStatus(GdiPlusNative.GdipSetTextureWrapMode((NativeHandle2)handle, wrapMode));
    }
}

/// <summary>
/// Passed by reference to GdiplusStartup, with fields laid out in declaration order; reordering or
/// adding fields changes the native layout. The bools use the default P/Invoke marshalling as
/// 4-byte values.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
sealed class StartupInput
{
    public uint version = 1; //GdiplusVersion
    private int reserv;
    public bool suppressBackgroundThread;
    public bool disableCodecInit;

    public StartupInput(int p, bool b, bool b2)
    {
        // p fills the private reserved slot that sits between the version and the two flags.
        reserv = p;
        suppressBackgroundThread = b;
        disableCodecInit = b2;
    }

    public StartupInput()
        : this(0, false, false)
    { }
}

/// <summary>
/// Wraps a native brush pointer and converts implicitly to IntPtr for native calls.
/// </summary>
struct BrushHandle2
{
    internal IntPtr ptr;

    public static implicit operator IntPtr(BrushHandle2 m)
    {
        return m.ptr;
    }
}

/// <summary>
/// Items added through List get a change handler and the control as provider in OnInsertComplete;
/// removing or clearing undoes both. Every change is raised through the single handler delegate.
/// </summary>
[System.Reflection.DefaultMember("Item")]
sealed class GroupCollection : System.Collections.CollectionBase
{
    /// <summary>
    /// Multicast delegate that receives both this collection's own events and those forwarded from
    /// items.
    /// </summary>
    private StateChangedHandler handler;
    private FileListView gdiplusControl;

    public GroupCollection(FileListView control)
    {
        this.gdiplusControl = control;
    }

    public GroupCollection(FileListView control, Int32 capacity)
        : base(capacity)
    {
        this.gdiplusControl = control;
    }

    /// <summary>
    /// Synchronized on an instance method locks this object, so add and remove are serialized
    /// against each other; FireCollectionChanges reads the field without that lock.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    internal void AddHandler(StateChangedHandler handler)
    {
        this.handler += handler;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    internal void RemoveHandler(StateChangedHandler handler)
    {
        this.handler -= handler;
    }

    internal void FireCollectionChanges(ChangeEventArgs e)
    {
        if (handler != null)
        {
            handler(this, e);
        }
    }

    internal void SetControl(FileListView control)
    {
        this.gdiplusControl = control;
    }

    internal void ClearControl()
    {
        this.gdiplusControl = null;
    }           

    /// <summary>
    /// An index out of range gives null instead of an exception.
    /// </summary>
    public TrackModel ViewAt(Int32 index)
    {
        if ((index >= 0) && (index < List.Count))
        {
            return (TrackModel)List[index];
        }
        return null;
    }

    public void SetAt(Int32 index, TrackModel value)
    {
        // Goes through CollectionBase.List, so an index out of range throws
        // ArgumentOutOfRangeException, and CollectionBase's set hooks run rather than the insert
        // hooks.
        List[index] = value;
    }

    public FileListView GetControl()
    {
        return gdiplusControl;                
    }


    /// <summary>
    /// Before adding, it passes the control's Width to SetTimeout, less VisibleRowCount when the
    /// scroll bar style exists and is visible. Example: Width 240 with a visible scroll bar and 8
    /// visible rows gives 232. After ClearControl, gdiplusControl is null and this throws.
    /// </summary>
    public int Add(TrackModel value)
    {

        int temp1;
        if (gdiplusControl.ScrollBarStyle() != null
        && gdiplusControl.ScrollBarStyle().IsVisible()
        )
        {
            temp1 = gdiplusControl.Width - gdiplusControl.VisibleRowCount();
        }
        else
        {
            temp1 = gdiplusControl.Width;
        }

        value.SetTimeout(temp1);
        // List.Add runs OnInsertComplete, which hooks the item and raises Inserted.
        return List.Add(value);
    }

    public Boolean Contains(TrackModel value)
    {
        return List.Contains(value);
    }

    public Int32 IndexOf(TrackModel value)
    {
        return List.IndexOf(value);
    }

    public void Insert(Int32 index, TrackModel value)
    {
        List.Insert(index, value);
    }

    public void Remove(TrackModel value)
    {
        List.Remove(value);
    }

    protected override void OnClear()
    {
        // Each removal builds a new delegate, which still matches the one added at insert time
        // because delegate equality compares target and method.
        foreach (TrackModel _tmp in List)

        {
            if (_tmp != null)
            {
                _tmp.RemoveChangeHandler(new StateChangedHandler(ChildCollectionChanging));
                _tmp.ClearProvider();
            }
        }
        // CollectionBase empties the inner list only after OnClear returns, so Cleared handlers
        // run while the items are still stored.
        base.OnClear();
        ChangeEventArgs temp1 = new ChangeEventArgs(ChangeDetails.Cleared);
        ChildCollectionChanging(this, temp1);
    }

    protected override void OnInsertComplete(Int32 index, Object value)
    {
        // Values that are not TrackModel are stored without a handler or provider, and no Inserted
        // event is raised for them.
        TrackModel temp1 = value as TrackModel;
        if (temp1 != null )
        {
            temp1.AddChangeHandler(new StateChangedHandler(ChildCollectionChanging));
            // The provider is the control at insert time; items inserted before a later SetControl
            // keep the old control.
            temp1.SetProvider(gdiplusControl);
            ChangeEventArgs temp2 = new ChangeEventArgs(ChangeDetails.Inserted);
            ChildCollectionChanging(this, temp2);
        }
        base.OnInsertComplete(index, value);
    }

    protected override void OnRemoveComplete(Int32 index, Object value)
    {
        TrackModel temp1 = value as TrackModel;
        if (temp1 != null)
        {
            temp1.RemoveChangeHandler(new StateChangedHandler(ChildCollectionChanging));
            temp1.ClearProvider();
            ChangeEventArgs temp2 = new ChangeEventArgs(ChangeDetails.Removed);
            ChildCollectionChanging(this, temp2);
        }
        base.OnRemoveComplete(index, value);
    }

    /// <summary>
    /// Forwards the original sender unchanged, so subscribers see either a TrackModel or this
    /// collection as sender.
    /// </summary>
    private void ChildCollectionChanging( Object sender, ChangeEventArgs e)
    {
        if (handler != null)
        {
            handler(sender, e);
        }
    }        
}

sealed class RenderSettings
{
    /// <summary>
    /// Set once a native call throws MissingMethodException; after that, Shutdown skips the native
    /// call entirely.
    /// </summary>
    internal static bool libraryMissing;

    [DllImport("gdiplus", EntryPoint = "GdiplusStartup")]
    internal static extern GdiStatus GdiplusStartup(out IntPtr token, StartupInput input, out NativeHandlePair output);

    [DllImport("gdiplus", EntryPoint = "GdiplusShutdown")]
    internal static extern void GdiplusShutdown(IntPtr token);

    /// <summary>
    /// When gdiplus cannot be loaded, returns FileNotFound with a zero token and a default output
    /// instead of throwing.
    /// </summary>
    internal static GdiStatus Startup(out IntPtr token, StartupInput input, out NativeHandlePair output)
    {
        try
        {
            return GdiplusStartup(out token, input, out output);
        }
        catch (System.MissingMethodException)
        {
            libraryMissing = true;
            token = IntPtr.Zero;
            output = default(NativeHandlePair);
            return GdiStatus.FileNotFound;
        }
    }

    internal static void Shutdown(IntPtr token)
    {
        if (libraryMissing)
        {
            return;
        }
        try
        {
            GdiplusShutdown(token);
        }
        catch (System.MissingMethodException)
        {
            libraryMissing = true;
        }
    }
}

sealed class CollectionItem
{
    public int paneIndex;
    public Color color;

    public CollectionItem(int idx, Color color)
    {
        this.paneIndex = idx;
        this.color = color;
    }
}

/// <summary>
/// Converts implicitly to BrushHandle2 and needs an explicit cast back; either way only the pointer
/// is copied.
/// </summary>
struct HatchBrushHandle
{
    private IntPtr ptr;

    public static implicit operator BrushHandle2(HatchBrushHandle h)
    {
        BrushHandle2 result = default(BrushHandle2);
        result.ptr = h.ptr;
        return result;
    }

    public static explicit operator HatchBrushHandle(BrushHandle2 h)
    {
        HatchBrushHandle result = default(HatchBrushHandle);
        result.ptr = h.ptr;
        return result;
    }
}

/// <summary>
/// Touch input arrives as SetStart on press, SetMoving on each move and SetEnd on release. Moves
/// scroll the host vertically by the finger's delta. A quick release starts a 1 ms timer that
/// repeatedly scrolls by a shrinking deltaY until it crosses zero, then reports FlickFinished.
/// FlickFling is separate: it steps both offsets on a background thread until its deltas reach zero
/// or it is cancelled.
/// </summary>
sealed class FlingTracker
{
    /// <summary>
    /// Multiplies the viewport size to give each background fling step.
    /// </summary>
    public static int FlingStepFactor = 2;

    private System.Threading.Thread thread;

    private System.Windows.Forms.Timer scrollTriggerTimer;

    private IScrollHost scrollHost;

    private System.Drawing.Point startPoint;

    private int falloff;

    private int standardSenceX;

    private int standardSenceY;

    private int touchtime;

    private int time_pos;

    private bool flickMoving;

    private int deltaX;

    private int deltaY;

    private bool flickFinished;

    /// <summary>
    /// Volatile because the fling thread reads it in its loop while other threads clear it to stop
    /// the loop.
    /// </summary>
    private volatile bool flinging;

    /// <summary>
    /// Time limits in milliseconds; BuildFlickSence picks between them by viewport height.
    /// </summary>
    private int fingerSence = 330;

    private int flickSence = 280;

    private bool triggerFlag = true;

    private bool firstMove = true;

    public FlingTracker(IScrollHost host)
    {
        flinging = false;
        scrollHost = host;
        startPoint = new System.Drawing.Point(0, 0);
        triggerFlag = true;
        // Movement thresholds start at twice the viewport width and height; the host must not be
        // null here, because GetViewportSize is called on it.
        standardSenceX = (int) (2f * scrollHost.GetViewportSize().Width);
        standardSenceY = (int) (2f * scrollHost.GetViewportSize().Height);
        falloff = 2;
        flickMoving = false;
        touchtime = 0;
        time_pos = 0;
        deltaY = 0;
        deltaX = 0;
        // A WinForms timer raises Tick on the message loop of the thread that created it, so
        // deceleration runs on the UI thread; a 1 ms interval only means each tick fires as soon
        // as the loop allows.
        scrollTriggerTimer = new System.Windows.Forms.Timer();
        scrollTriggerTimer.Enabled = false;
        scrollTriggerTimer.Interval = 1;
        scrollTriggerTimer.Tick += new System.EventHandler(scrollTriggerTimer_Tick);
    }

    public int GetFingerSence()
    {
        return fingerSence;
    }

    public void SetFingerSence(int i)
    {
        fingerSence = i;
    }

    public int GetFlickSence()
    {
        return flickSence;
    }

    public void SetFlickSence(int i)
    {
        flickSence = i;
    }

    public IScrollHost GetScrollHost()
    {
        return scrollHost;
    }

    public void SetScrollHost(IScrollHost host)
    {
        this.scrollHost = host;
    }

    public bool getTriggerFlag()
    {
        return triggerFlag;
    }

    public void SetTriggerFlag(bool b)
    {
        this.triggerFlag = b;
    }

    public int getFalloff()
    {
        return falloff;
    }

    public void setFalloff(int i)
    {
        this.falloff = i;
        // Overwrites both movement thresholds with the falloff value, replacing the viewport-based
        // ones from the constructor.
        standardSenceX = falloff;
        standardSenceY = falloff;
    }

    /// <summary>
    /// Does nothing while triggerFlag is false; otherwise it halts deceleration, zeroes both deltas
    /// and restarts the time reference from now.
    /// </summary>
    public void FlickStop()
    {
        if (triggerFlag)
        {
            StopDeceleration();
            deltaY = 0;
            deltaX = 0;
            time_pos = Environment.TickCount;
            flickMoving = false;
        }
    }

    public void SetStart(int x, int y)
    {
        if (scrollHost == null)
        {
            return;
        }
        startPoint.X = x;
        startPoint.Y = y;

        FlickStop();   

        // touchtime marks the press, and SetEnd starts deceleration only if the release comes
        // within 500 ms of it.
        touchtime = Environment.TickCount;
        // Clearing firstMove makes the next SetMoving measure from this press point instead of
        // taking the move as a new baseline.
        firstMove = false;
    }

    public void SetMoving(int x, int y)
    {
        if (scrollHost == null)
        {
            return;
        }
        if (triggerFlag)
        {
            // Without a preceding SetStart, the first move only sets the baseline and scrolls
            // nothing.
            if (firstMove)
            {
                startPoint.X = x;
                startPoint.Y = y;
                firstMove = false;
                return;
            }

            int tempDeltaY = y - startPoint.Y;
            int tempDeltaX = x - startPoint.X;

            // Small moves are ignored and startPoint is not updated, so movement builds up until
            // it passes a threshold. Example: with a threshold of 20, moving from y=100 to 115 is
            // ignored, and then 125 gives a delta of 25.
            if ((System.Math.Abs(tempDeltaY) < standardSenceY) && (System.Math.Abs(tempDeltaX) < standardSenceX))
            {
                return;
            }

            deltaY += tempDeltaY;
            deltaX += tempDeltaX;

            // Tests the signed delta, so every upward move counts as under 10. After a pause
            // longer than BuildFlickSence, such a move resets the collected deltas and clears
            // flickMoving.
            if (tempDeltaY < 10 && Environment.TickCount - time_pos > BuildFlickSence())
            {
                deltaY = 0;
                deltaX = 0;
                time_pos = Environment.TickCount;
                flickMoving = false;
            }
            else
            {
                time_pos = Environment.TickCount;
                flickMoving = true;
            }

            startPoint.X = x;
            startPoint.Y = y;

            if (tempDeltaY != 0)
            {
                // Scrolls opposite to the finger's motion, so content follows the finger; only the
                // vertical offset changes here.
                scrollHost.SetOffsetY(-tempDeltaY);
            }
        }
    }

    public void SetEnd(int x, int y)
    {
        if (scrollHost == null)
        {
            return;
        }
        // Resets firstMove so the next gesture's first move sets a fresh baseline unless SetStart
        // runs first.
        firstMove = true;

        if (triggerFlag && flickMoving)
        {
            // A release longer than the flick limit after the last counted move is a plain lift:
            // movement stops and FingerLift is sent.
            if (Environment.TickCount - time_pos > BuildFlickSence())
            {
                FlickStop();
                scrollHost.OnGesture(ScrollEvent.FingerLift);
                return;
            }

            int tempDeltaY = y - startPoint.Y;
            deltaY += tempDeltaY;

            // Averages the collected delta over 50 ms slices since the last counted move. Example:
            // 120 ms gives 2 slices, so deltaY 60 becomes 30; under 50 ms the delta is kept whole.
            int intervals = (Environment.TickCount - time_pos) / 50;
            if (intervals > 0)
            {
                deltaY /= intervals;
            }

            // Whole touches under 500 ms decelerate, and FlickFinished comes later from the timer
            // instead of FingerLift.
            if (Environment.TickCount - touchtime < 500)
            {
                StartDeceleration();
            }
            else
            {
                scrollHost.OnGesture(ScrollEvent.FingerLift);
            }
        }
        else
        {
            scrollHost.OnGesture(ScrollEvent.FingerLift);
        }
        flickMoving = false;
    }

    /// <summary>
    /// Clears flinging so a running thread leaves its loop, then Join blocks the caller until it
    /// does, which can take up to one 120 ms sleep. After that it sets the new deltas and starts a
    /// fresh thread.
    /// </summary>
    public void FlickFling(int x, int y)
    {            
        flinging = false;
        if (thread != null)
        {
            thread.Join();
        }
        deltaX = x;
        deltaY = y;
        flinging = true;
        FlickThread();
    }

    private void StartDeceleration()
    {
        scrollTriggerTimer.Enabled = true;
        flickFinished = false;
    }

    private void StopDeceleration()
    {
        scrollTriggerTimer.Enabled = false;
    }

    private void scrollTriggerTimer_Tick( Object sender, EventArgs e) 
    {
        if (scrollHost == null)
        {
            return;
        }

        AccelerateByY();
        if (flickFinished)
        {
            scrollHost.OnGesture(ScrollEvent.FlickFinished);
            scrollTriggerTimer.Enabled = false;
        }

    }

    private void FlickThread()
    {
        if (thread != null)
        {
            // A previous fling thread is taken as a sign that timer deceleration may be running,
            // so the timer is stopped before the new thread starts.
            StopDeceleration();
        }            
        flinging = true;
        thread = new System.Threading.Thread(new System.Threading.ThreadStart(FlickThreadDoWork));
        thread.Priority = System.Threading.ThreadPriority.Normal;
        thread.IsBackground = true;
        thread.Name = "FlickThread";
        thread.Start();
    }

    /// <summary>
    /// Runs on the background thread, so the host's offset methods are called off the UI thread.
    /// Example: deltaY 100, viewport height 10 and factor 2 give steps of 20, ending after five
    /// passes about 120 ms apart. X moves against deltaX's sign, and deltaX += step drives it to
    /// zero. A zero viewport size gives zero steps, so the loop then ends only when flinging is
    /// cleared.
    /// </summary>
    private void FlickThreadDoWork()
    {
        int signX = System.Math.Sign(deltaX);
        int signY = System.Math.Sign(deltaY);
        while (flinging && (deltaY * signY > 0 || deltaX * signX > 0))
        {
            int step = signY * FlingStepFactor * (int) scrollHost.GetViewportSize().Height;
            scrollHost.SetOffsetY(step);
            deltaY -= step;
            step = -signX * FlingStepFactor * (int) scrollHost.GetViewportSize().Width;
            scrollHost.SetOffsetX(step);
            deltaX += step;
            System.Threading.Thread.Sleep(120);
        }
        flinging = false;
    }

    /// <summary>
    /// Truncated 40% of the magnitude plus one, so it is always at least 1. Example: -25 gives
    /// (int)(10 + 1) = 11, and 0 gives 1.
    /// </summary>
    private int caludelatedValue(int para)
    {
        return ((int) ((System.Math.Abs(para) * 0.4f) + 1f));
    }

    /// <summary>
    /// Each tick scrolls by -deltaY and then shrinks deltaY toward zero. Example from 25: it
    /// scrolls -25, -14, -8, -4, -2, -1 while deltaY falls to 14, 8, 4, 2, 1 and 0. The next tick
    /// takes the zero-or-less branch, scrolls 0, and deltaY becomes 1, which finishes the flick. A
    /// start of 0 finishes in one tick.
    /// </summary>
    private void AccelerateByY()
    {
        if (scrollHost == null)
        {
            return;
        }
        if (deltaY <= 0)
        {
            scrollHost.SetOffsetY(-deltaY);
            deltaY += caludelatedValue(deltaY);
            if (deltaY > 0)
            {
                deltaY = 0;
                flickFinished = true;
                return;
            }
        }
        else
        {
            scrollHost.SetOffsetY(-deltaY);
            deltaY -= caludelatedValue(deltaY);
            if (deltaY < 0)
            {
                deltaY = 0;
                flickFinished = true;
                return;
            }
        }
    }

    private int BuildFlickSence()
    {
        // Any viewport taller than 1 uses flickSence, 280 ms by default; otherwise fingerSence,
        // 330 ms, is used.
        if (scrollHost.GetViewportSize().Height > 1f)
        {                
            return flickSence;
        }
        else
        {
            return fingerSence;
        }
    }

}
