/*
 * Wraps a native pointer in a sequential struct with implicit conversions to and from IntPtr, so
 * it can be passed wherever an IntPtr is taken.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
internal struct HandleWrapper
{
    // Fields
    public IntPtr Handle;

    private HandleWrapper(IntPtr handle)
    {
        Handle = handle;
    }

    static public implicit operator IntPtr(HandleWrapper p)
    {
        return p.Handle;
    }

    public static implicit operator HandleWrapper(IntPtr handle)
    {
        return new HandleWrapper(handle);
    }
}
