/*
 * Wraps a native IntPtr in a struct that converts implicitly both ways, so either type can stand
 * in for the other.
 */
using System;

internal struct NativeHandle
{
    public IntPtr Handle;

    private NativeHandle(IntPtr handle)
    {
        Handle = handle;
    }

    public static implicit operator IntPtr(NativeHandle handle)
    {
        return handle.Handle;
    }

    public static implicit operator NativeHandle(IntPtr handle)
    {
        return new NativeHandle(handle);
    }
}
