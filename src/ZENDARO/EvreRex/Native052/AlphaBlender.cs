using System;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace EvreRex.Native052;

/// <summary>
/// Utility class for calling native functions defined in Coredll.dll
/// </summary>
internal sealed class AlphaBlender
{
    #region Constructors

    public AlphaBlender()
    {
    }

    #endregion Constructors

    #region Native

    [DllImport("coredll.dll", EntryPoint = "AlphaBlend")]
    public static extern int AlphaBlend(
        IntPtr hdcDest, // handle to the destination device context
        int nXOriginDest, // x-coordinate of upper-left corner of dest. rect.
        int nYOriginDest, // y-coordinate of upper-left corner of dest. rect.
        int nWidthDest, // width of destination rectangle
        int nHeightDest, // height of destination rectangle
        IntPtr hdcSrc, // handle to the source device context
        int nXOriginSrc, // x-coordinate of upper-left corner of source rect.
        int nYOriginSrc, // y-coordinate of upper-left corner of source rect.
        int nWidthSrc, // width of source rectangle
        int nHeightSrc, // height of source rectangle
        d blendFunction); // alpha-blending function

    #endregion  Native
}

/// <summary>
/// The blend function AlphaBlend takes (the native BLENDFUNCTION layout).
/// </summary>
internal struct d
{
    public byte BlendOp;
    public byte BlendFlags;
    public byte SourceConstantAlpha;
    public byte AlphaFormat;
}
