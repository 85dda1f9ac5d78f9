/*
 * Owns a NativeHandle together with a status code that only non-zero values overwrite, so the last
 * failure stays recorded until TakeStatus returns it and resets the status to Ok. Dispose passes a
 * non-zero handle to NativeMethods.oz once and then zeroes it, so repeated disposal does nothing
 * more.
 */
using System;

internal class NativeResource : IDisposable
{
	protected NativeStatus status;

	internal NativeHandle handle;

	public NativeResource()
	{
		// Leaves the handle zero and records NotImplemented, which TakeStatus reports the first
		// time it is called.
		SetStatus(NativeStatus.NotImplemented);
	}

	public NativeResource(NativeHandle handle, NativeStatus status)
	{
		this.status = status;
		SetHandle(handle);
	}

	internal virtual NativeResource Duplicate()
	{
		NativeHandle copy = default(NativeHandle);
		// The copy receives this object's status after SetStatus, so a failing call records the
		// code both here and in the copy.
		SetStatus(NativeMethods.ne(handle, out copy));
		NativeResource result = new NativeResource(copy, status);
		return result;
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}

	protected virtual void Dispose(bool disposing)
	{
		if ((IntPtr)handle != IntPtr.Zero)
		{
			NativeMethods.oz(handle);
			handle = default(NativeHandle);
		}
	}

	public NativeStatus TakeStatus()
	{
		NativeStatus result = status;
		status = NativeStatus.Ok;
		return result;
	}

	public void SetHandle(NativeHandle handle)
	{
		this.handle = handle;
	}

	protected NativeStatus SetStatus(NativeStatus value)
	{
		// Zero codes leave the stored status untouched and are simply returned.
		if (value != 0)
		{
			return status = value;
		}
		return value;
	}
}
