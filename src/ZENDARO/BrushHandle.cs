/*
 * Wraps a native brush pointer in a sequential struct and converts it to and from BrushHandle2 by
 * copying the pointer across.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
internal struct BrushHandle
{
    IntPtr m_Ptr;

    public static implicit operator BrushHandle2(BrushHandle handle)
    {
        BrushHandle2 status = new BrushHandle2();
        status.Handle = handle.m_Ptr;
        return status;
    }

    public static explicit operator BrushHandle(BrushHandle2 status)
    {
        return new BrushHandle { m_Ptr = status.Handle };
    }
}
