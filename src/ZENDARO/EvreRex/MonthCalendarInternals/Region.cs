/*
 * Wraps a GDI+ region handle and forwards creation, combination, hit testing, bounds, scans,
 * serialised data and translation to NativeMethods. Every wrapped call routes its status through
 * SetStatus, which overwrites lastStatus with each result, success included. GetLastStatus
 * therefore reports only the most recent call, then resets to Ok. Combining operations change this
 * region in place. Queries returning a bool, size or handle report failure only through that
 * status. Delete must be called once to free the handle.
 */
using EvreRex.TextViewer;
using GdiplusStatus = EvreRex.TextViewer.NativeStatus;
using IntRectangle = System.Drawing.Rectangle;
using FloatRectangle = System.Drawing.RectangleF;
using IntPoint = System.Drawing.Point;
using FloatPoint = System.Drawing.PointF;
using NativeHrgn = System.IntPtr;
using GraphicsPath = EvreRex.TextViewer.NativeObject;
using ScanRequest = EvreRex.TextViewer.NativeObject;
using GdiPlusGraphics = EvreRex.TextViewer.NativeGraphics;
using GraphicsHandle2 = EvreRex.TextViewer.NativeObjectPointer;
using CombineMode = System.Drawing.Drawing2D.CombineMode;

namespace EvreRex.MonthCalendarInternals;

internal sealed class Region
{
	private GdiplusStatus lastStatus = GdiplusStatus.Ok;
	/// <summary>
	/// Internal so that combine and equality calls made on another Region can read it.
	/// </summary>
	internal NativePointer NativeHandle;

	/// <summary>
	/// GDI+ creates a new region as infinite, so this region contains every point until it is
	/// combined or emptied.
	/// </summary>
	private Region()
	{
		NativePointer handle = default(NativePointer);
		lastStatus = NativeMethods.GdipCreateRegion(out handle);
		SetNativeHandle(handle);
	}

	private Region(IntRectangle rect)
	{
		NativePointer handle = default(NativePointer);
		lastStatus = NativeMethods.GdipCreateRegionRectI(ref rect, out handle);
		SetNativeHandle(handle);
	}

	private Region(FloatRectangle rect)
	{
		NativePointer handle = default(NativePointer);
		lastStatus = NativeMethods.GdipCreateRegionRect(ref rect, out handle);
		SetNativeHandle(handle);
	}

	/// <summary>
	/// Adopts an existing native handle, as Clone and FromHrgn do. No native call runs, so
	/// lastStatus keeps its initial Ok.
	/// </summary>
	private Region(NativePointer nativeRegion)
	{
		SetNativeHandle(nativeRegion);
	}

	/// <summary>
	/// Rebuilds a region from bytes produced by GetData. A null array throws NullReferenceException
	/// at regionData.Length before any native call.
	/// </summary>
	private Region(byte[] regionData)
	{
		NativePointer handle = default(NativePointer);
		lastStatus = NativeMethods.GdipCreateRegionRgnData(regionData, regionData.Length, out handle);
		SetNativeHandle(handle);
	}

	private Region(GraphicsPath path)
	{
		NativePointer handle = default(NativePointer);
		lastStatus = NativeMethods.GdipCreateRegionPath(path.Pointer, out handle);
		SetNativeHandle(handle);
	}

	private Region(NativeHrgn hrgn)
	{
		NativePointer handle = default(NativePointer);
		lastStatus = NativeMethods.GdipCreateRegionHrgn(hrgn, out handle);
		SetNativeHandle(handle);
	}


	/// <summary>
	/// The copy gets its own native handle and starts with status Ok. A failed clone is recorded on
	/// this object, not on the copy, which then wraps whatever handle came back.
	/// </summary>
	private Region Clone()
	{
		NativePointer handle = default(NativePointer);
		SetStatus(NativeMethods.GdipCloneRegion(NativeHandle, out handle));
		return new Region(handle);
	}


	/// <summary>
	/// Complement replaces this region with the part of the argument outside it. For this region
	/// (0,0,10,10) and rect (5,0,10,10), the result is (10,0,5,10).
	/// </summary>
	private GdiplusStatus Complement(IntRectangle rect)
	{
		return SetStatus(NativeMethods.GdipCombineRegionRectI(NativeHandle, ref rect, CombineMode.Complement));
	}

	private GdiplusStatus Complement(FloatRectangle rect)
	{
		return SetStatus(NativeMethods.GdipCombineRegionRect(NativeHandle, ref rect, CombineMode.Complement));
	}

	private GdiplusStatus Complement(GraphicsPath path)
	{
		return SetStatus(NativeMethods.GdipCombineRegionPath(NativeHandle, path.Pointer, CombineMode.Complement));
	}

	private GdiplusStatus Complement(Region region)
	{
		return SetStatus(NativeMethods.GdipCombineRegionRegion(NativeHandle, region.NativeHandle, CombineMode.Complement));
	}


	/// <summary>
	/// Compares the two shapes in the device space of graphics. It returns false when the native
	/// call fails, so check GetLastStatus to tell failure from inequality.
	/// </summary>
	private bool IsEqual(Region region, GdiPlusGraphics graphics)
	{
		bool result = false;
		SetStatus(NativeMethods.GdipIsEqualRegion(NativeHandle, region.NativeHandle, graphics.Pointer, out result));
		return result;
	}


	/// <summary>
	/// Exclude keeps the part of this region outside the argument. The same (0,0,10,10) minus
	/// (5,0,10,10) leaves (0,0,5,10).
	/// </summary>
	private GdiplusStatus Exclude(IntRectangle rect)
	{
		return SetStatus(NativeMethods.GdipCombineRegionRectI(NativeHandle, ref rect, CombineMode.Exclude));
	}

	private GdiplusStatus Exclude(FloatRectangle rect)
	{
		return SetStatus(NativeMethods.GdipCombineRegionRect(NativeHandle, ref rect, CombineMode.Exclude));
	}

	private GdiplusStatus Exclude(GraphicsPath path)
	{
		return SetStatus(NativeMethods.GdipCombineRegionPath(NativeHandle, path.Pointer, CombineMode.Exclude));
	}

	private GdiplusStatus Exclude(Region region)
	{
		return SetStatus(NativeMethods.GdipCombineRegionRegion(NativeHandle, region.NativeHandle, CombineMode.Exclude));
	}


	/// <summary>
	/// Frees the native region. NativeHandle keeps its old value, so no further call may be made on
	/// this object.
	/// </summary>
	private void Delete()
	{
		NativeMethods.GdipDeleteRegion(NativeHandle);
	}


	/// <summary>
	/// Returns null when creation fails instead of a Region carrying the status, so the failure
	/// code itself is lost.
	/// </summary>
	private Region FromHrgn(NativeHrgn hrgn)
	{
		NativePointer handle = default(NativePointer);
		if ((int)NativeMethods.GdipCreateRegionHrgn(hrgn, out handle) == 0)
		{
			Region result = new Region(handle);
			if (result == null)
			{
				NativeMethods.GdipDeleteRegion(handle);
			}
			return result;
		}
		return null;
	}


	/// <summary>
	/// Bounds depend on the transform of graphics. Unlike IsVisible, these overloads dereference
	/// graphics, so it must not be null.
	/// </summary>
	private GdiplusStatus GetBounds(out IntRectangle bounds, GdiPlusGraphics graphics)
	{
		return SetStatus(NativeMethods.GdipGetRegionBoundsI(NativeHandle, graphics.Pointer, out bounds));
	}

	private GdiplusStatus GetBounds(out FloatRectangle bounds, GdiPlusGraphics graphics)
	{
		return SetStatus(NativeMethods.GdipGetRegionBounds(NativeHandle, graphics.Pointer, out bounds));
	}

	/// <summary>
	/// The buffer length is sent as its capacity, so size the buffer from GetDataSize first.
	/// sizeFilled reports how many bytes were written.
	/// </summary>
	private GdiplusStatus GetData(byte[] buffer, out uint sizeFilled)
	{
		return SetStatus(NativeMethods.GdipGetRegionData(NativeHandle, buffer, (uint)buffer.Length, out sizeFilled));
	}

	private uint GetDataSize()
	{
		uint result = 0;
		SetStatus(NativeMethods.GdipGetRegionDataSize(NativeHandle, out result));
		return result;
	}

	/// <summary>
	/// The returned GDI region is a new handle owned by the caller, who must release it with
	/// DeleteObject.
	/// </summary>
	private NativeHrgn GetHrgn(GdiPlusGraphics graphics)
	{
		NativeHrgn result;
		SetStatus(NativeMethods.GdipGetRegionHRgn(NativeHandle, graphics.Pointer, out result));
		return result;
	}

	private GdiplusStatus GetLastStatus()
	{
		GdiplusStatus result = lastStatus;
		lastStatus = GdiplusStatus.Ok;
		return result;
	}


	private GdiplusStatus GetScans(ScanRequest request, IntRectangle[] rects, out int count)
	{
		// count goes in as the array capacity and comes back as the number of rectangles written.
		// GetScansCount gives the size needed beforehand.
		count = rects.Length;
		return SetStatus(NativeMethods.GdipGetRegionScansI(NativeHandle, rects, ref count, request.Pointer));
	}

	private GdiplusStatus GetScans(ScanRequest request, FloatRectangle[] rects, out int count)
	{
		count = rects.Length;
		return SetStatus(NativeMethods.GdipGetRegionScans(NativeHandle, rects, ref count, request.Pointer));
	}

	private uint GetScansCount(ScanRequest request)
	{
		uint result = 0;
		SetStatus(NativeMethods.GdipGetRegionScansCount(NativeHandle, out result, request.Pointer));
		return result;
	}


	/// <summary>
	/// Intersect keeps only points in both shapes: (0,0,10,10) with (5,0,10,10) gives (5,0,5,10).
	/// </summary>
	private GdiplusStatus Intersect(IntRectangle rect)
	{
		return SetStatus(NativeMethods.GdipCombineRegionRectI(NativeHandle, ref rect, CombineMode.Intersect));
	}

	private GdiplusStatus Intersect(FloatRectangle rect)
	{
		return SetStatus(NativeMethods.GdipCombineRegionRect(NativeHandle, ref rect, CombineMode.Intersect));
	}

	private GdiplusStatus Intersect(GraphicsPath path)
	{
		return SetStatus(NativeMethods.GdipCombineRegionPath(NativeHandle, path.Pointer, CombineMode.Intersect));
	}

	private GdiplusStatus Intersect(Region region)
	{
		return SetStatus(NativeMethods.GdipCombineRegionRegion(NativeHandle, region.NativeHandle, CombineMode.Intersect));
	}


	/// <summary>
	/// IsEmpty and IsInfinite answer false when the native call fails, which looks the same as a
	/// real false without GetLastStatus.
	/// </summary>
	private bool IsEmpty(GdiPlusGraphics graphics)
	{
		bool result = false;
		SetStatus(NativeMethods.GdipIsEmptyRegion(NativeHandle, graphics.Pointer, out result));
		return result;
	}

	private bool IsInfinite(GdiPlusGraphics graphics)
	{
		bool result = false;
		SetStatus(NativeMethods.GdipIsInfiniteRegion(NativeHandle, graphics.Pointer, out result));
		return result;
	}

	private bool IsVisible(IntPoint point, GdiPlusGraphics graphics)
	{
		bool result = false;
		// A null graphics is sent as a zero pointer, so the test runs in region coordinates
		// without a device transform.
		SetStatus(NativeMethods.GdipIsVisibleRegionPointI(NativeHandle, point.X, point.Y, (graphics != null) ? graphics.Pointer : default(GraphicsHandle2), out result));
		return result;
	}

	private bool IsVisible(FloatPoint point, GdiPlusGraphics graphics)
	{
		bool result = false;
		SetStatus(NativeMethods.GdipIsVisibleRegionPoint(NativeHandle, point.X, point.Y, (graphics != null) ? graphics.Pointer : default(GraphicsHandle2), out result));
		return result;
	}

	private bool IsVisible(IntRectangle rect, GdiPlusGraphics graphics)
	{
		bool result = false;
		SetStatus(NativeMethods.GdipIsVisibleRegionRectI(NativeHandle, rect.X, rect.Y, rect.Width, rect.Height, (graphics != null) ? graphics.Pointer : default(GraphicsHandle2), out result));
		return result;
	}

	private bool IsVisible(FloatRectangle rect, GdiPlusGraphics graphics)
	{
		bool result = false;
		SetStatus(NativeMethods.GdipIsVisibleRegionRect(NativeHandle, rect.X, rect.Y, rect.Width, rect.Height, (graphics != null) ? graphics.Pointer : default(GraphicsHandle2), out result));
		return result;
	}


	/// <summary>
	/// MakeEmpty leaves no points. MakeInfinite restores the everything-covering state that a new
	/// default Region starts with.
	/// </summary>
	private GdiplusStatus MakeEmpty()
	{
		return SetStatus(NativeMethods.GdipSetEmpty(NativeHandle));
	}

	private GdiplusStatus MakeInfinite()
	{
		return SetStatus(NativeMethods.GdipSetInfinite(NativeHandle));
	}

	private void SetNativeHandle(NativePointer handle)
	{
		NativeHandle = handle;
	}

	/// <summary>
	/// Unlike ImageAttributes2.SetStatus, every status overwrites lastStatus, so a later success
	/// hides an earlier failure.
	/// </summary>
	private GdiplusStatus SetStatus(GdiplusStatus status)
	{
		lastStatus = status;
		return status;
	}

	/// <summary>
	/// Shifts the region in place: Translate(3, -2) moves (0,0,10,10) to (3,-2,10,10).
	/// </summary>
	private GdiplusStatus Translate(int dx, int dy)
	{
		return SetStatus(NativeMethods.GdipTranslateRegionI(NativeHandle, dx, dy));
	}

	private GdiplusStatus Translate(float dx, float dy)
	{
		return SetStatus(NativeMethods.GdipTranslateRegion(NativeHandle, dx, dy));
	}


	/// <summary>
	/// Union adds the argument's points: (0,0,10,10) with (5,0,10,10) covers (0,0,15,10).
	/// </summary>
	private GdiplusStatus Union(IntRectangle rect)
	{
		return SetStatus(NativeMethods.GdipCombineRegionRectI(NativeHandle, ref rect, CombineMode.Union));
	}

	private GdiplusStatus Union(FloatRectangle rect)
	{
		return SetStatus(NativeMethods.GdipCombineRegionRect(NativeHandle, ref rect, CombineMode.Union));
	}

	private GdiplusStatus Union(GraphicsPath path)
	{
		return SetStatus(NativeMethods.GdipCombineRegionPath(NativeHandle, path.Pointer, CombineMode.Union));
	}

	private GdiplusStatus Union(Region region)
	{
		return SetStatus(NativeMethods.GdipCombineRegionRegion(NativeHandle, region.NativeHandle, CombineMode.Union));
	}


	/// <summary>
	/// Xor keeps points in exactly one shape: (0,0,10,10) with (5,0,10,10) leaves the strips
	/// (0,0,5,10) and (10,0,5,10).
	/// </summary>
	private GdiplusStatus Xor(IntRectangle rect)
	{
		return SetStatus(NativeMethods.GdipCombineRegionRectI(NativeHandle, ref rect, CombineMode.Xor));
	}

	private GdiplusStatus Xor(FloatRectangle rect)
	{
		return SetStatus(NativeMethods.GdipCombineRegionRect(NativeHandle, ref rect, CombineMode.Xor));
	}

	private GdiplusStatus Xor(GraphicsPath path)
	{
		return SetStatus(NativeMethods.GdipCombineRegionPath(NativeHandle, path.Pointer, CombineMode.Xor));
	}

	private GdiplusStatus Xor(Region region)
	{
		return SetStatus(NativeMethods.GdipCombineRegionRegion(NativeHandle, region.NativeHandle, CombineMode.Xor));
	}
}
