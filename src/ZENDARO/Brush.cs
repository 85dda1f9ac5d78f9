/*
 * Wraps a native GDI+ brush handle. Constructors adopt a handle along with its status, Clone asks
 * GDI+ for a copy, and Dispose deletes the handle once and then clears it. Failed GDI+ calls go
 * through UpdateStatus, and ConsumeStatus returns the stored status and resets it to Ok.
 */
using System;
using System.Drawing;

internal class Brush : IDisposable
{
	protected GdiStatus lastStatus;

	internal BrushHandle2 handle;

	public Brush()
	{
		// The parameterless constructor leaves no handle and records NotImplemented as the status.
		this.UpdateStatus(GdiStatus.NotImplemented);
	}

	public Brush(BrushHandle2 handle, GdiStatus status)
	{
		this.lastStatus = status;
		this.SetHandle(handle);
	}

	internal virtual Brush Clone()
	{
		BrushHandle2 cloneHandle = default(BrushHandle2);
		this.UpdateStatus(GdiPlusNative.GdipCloneBrush(this.handle, out cloneHandle));
		Brush clone = new Brush(cloneHandle, this.lastStatus);
		if (clone == null)
		{
			GdiPlusNative.GdipDeleteBrush(cloneHandle);
		}
		return clone;
	}

	public void Dispose()
	{
		this.DisposeNative(true);
		GC.SuppressFinalize(this);
	}

	protected virtual void DisposeNative(bool disposing)
	{
		if ((IntPtr)this.handle != IntPtr.Zero)
		{
			GdiPlusNative.GdipDeleteBrush(this.handle);
			this.handle = default(BrushHandle2);
		}
	}

	private void ReleaseHandle()
	{
		this.DisposeNative(true);
	}

	public GdiStatus ConsumeStatus()
	{
		GdiStatus result = this.lastStatus;
		this.lastStatus = GdiStatus.Ok;
		return result;
	}

	private er GetBrushType()
	{
		er result = er.Solid;
		this.UpdateStatus(GdiPlusNative.GdipGetBrushType(this.handle, out result));
		return result;
	}

	public void SetHandle(BrushHandle2 handle)
	{
		this.handle = handle;
	}

	/// <summary>
	/// Records only failures, so a failure stays in lastStatus across later successful calls until
	/// ConsumeStatus clears it. The argument is returned unchanged either way.
	/// </summary>
	protected GdiStatus UpdateStatus(GdiStatus status)
	{
		if (status == GdiStatus.Ok)
		{
			return status;
		}
		return this.lastStatus = status;
	}
}
