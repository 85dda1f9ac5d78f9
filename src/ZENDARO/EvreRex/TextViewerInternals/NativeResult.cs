/*
 * Owns a native object handle and the status of the native call that made or last changed it. The
 * handle is either passed in or built by NativeMethods.CreateObject from two optional objects, and
 * the finalizer deletes it. ComputeStatus forwards two values to NativeMethods.SetValues.
 */
using EvreRex.TextViewer;
using NativeMode = System.Drawing.Drawing2D.LineCap;

namespace EvreRex.TextViewerInternals;

internal sealed class NativeResult
{
	internal NativeStatus Status;
	internal NativeObjectHandle Handle;
	public NativeResult() {
		Status = NativeStatus.Ok;
	}
	public NativeResult(NativeObjectHandle handle, NativeStatus status)
	{
		Status = status;
		SetHandle(handle);
	}
	public NativeResult(NativeObject first, NativeObject second, NativeMode mode, float value)
	{
		Handle = default(NativeObjectHandle);
		// A null object contributes a pointer cast from a null string.
		NativeObjectPointer firstPointer = (NativeObjectPointer)(string)null;
		NativeObjectPointer secondPointer = (NativeObjectPointer)(string)null;
		if (first != null)
		{
			firstPointer = first.Pointer;
		}
		if (second != null)
		{
			secondPointer = second.Pointer;
		}
		Status = NativeMethods.CreateObject(firstPointer, secondPointer, mode, value, out Handle);
	}
	~NativeResult() {
		NativeMethods.DeleteObject(Handle);
	}
	private void SetHandle(NativeObjectHandle handle)
	{
		Handle = handle;
	}
	/// <summary>
	/// Keeps the last non-zero status, so a later success does not clear an earlier failure; the
	/// call's own status is returned either way.
	/// </summary>
	private NativeStatus UpdateStatus(NativeStatus status)
	{
		if (status != 0)
		{
			return Status = status;
		}
		return status;
	}
	public NativeStatus ComputeStatus(NativeHandleValue first, NativeHandleValue second)
	{
		return UpdateStatus(NativeMethods.SetValues(Handle, first, second));
	}
}
