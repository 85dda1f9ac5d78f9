/*
 * Wraps a raw handle that converts implicitly to IntPtr and can be built from a null string, which
 * gives a default handle.
 */
using System;

internal struct NativeHandleRef
{
    // Fields
    private IntPtr handle;

    // Methods
    public static implicit operator IntPtr(NativeHandleRef hbitmap)
    {
        return hbitmap.handle;
    }

    public static implicit operator NativeHandleRef(string t)
    {
        if (t != null)
        {
            // Only null is accepted; any actual string is rejected.
            throw new ArgumentException();
        }
        return new NativeHandleRef();
    }
}
