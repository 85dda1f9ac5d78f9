/*
 * Wraps a native context pointer in a sequential struct with implicit conversions both ways, so it
 * can be passed wherever an IntPtr is taken.
 */
using System;
using System.Runtime.InteropServices;


[StructLayout(LayoutKind.Sequential)]
internal struct ContextHandle
{
    public IntPtr Handle;

    private ContextHandle(IntPtr handle)
    {
        this.Handle = handle;
    }
    public static implicit operator IntPtr(ContextHandle handle)
    {
        return handle.Handle;
    }
    public static implicit operator ContextHandle(IntPtr handle)
    {
        return new ContextHandle(handle);
    }
}
