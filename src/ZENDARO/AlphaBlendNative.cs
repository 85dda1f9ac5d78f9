/*
 * Declares a platform-invoke binding to the AlphaBlend export of coredll.dll, which blends a
 * source device-context region into a destination region.
 */
using System;
using System.Runtime.InteropServices;

internal sealed class AlphaBlendNative
{
    #region alpha blending

    /// <summary>
    /// Alpha Blend.
    /// </summary>
    [DllImport("coredll.dll")]
    public static extern int AlphaBlend(IntPtr pDestContext, int pDest_x, int pDest_y,
        int destWidth, int destHeight, IntPtr pSrcContext,
        int pSrc_x, int pSrc_y, int srcWidth, int srcHeight, BlendFunction blendFunction);
    #endregion
}
