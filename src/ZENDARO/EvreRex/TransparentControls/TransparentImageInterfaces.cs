/*
 * Declares two COM interfaces, imported by their GUIDs, through which native image objects are
 * called: IImage describes and draws an image, and IBitmapImage sizes, locks and unlocks a pixel
 * buffer. With InterfaceIsIUnknown, method order here is the native vtable order, so reordering
 * breaks calls. PreserveSig makes each method return its raw uint status instead of throwing.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using PixelFormatID = System.Drawing.Imaging.PixelFormat;
using EvreRex.ComboBoxInternals;

namespace EvreRex.TransparentControls
{
	#region Interfaces

	[ComImport]
	[InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
	[ComVisibleAttribute(true)]
	[GuidAttribute("327ABDA9-072B-11D3-9D7B-0000F81EF32E")]
	internal interface IImage
	{
		[PreserveSig()]
		uint GetPhysicalDimension(out System.Drawing.Size size);

		[PreserveSig()]
		uint GetImageInfo(out ImageInfo info);

		[PreserveSig()]
		uint SetImageFlags(uint flags);

		[PreserveSig()]
		uint Draw(
			IntPtr hdc,
			ref System.Drawing.Rectangle dstRect,
			IntPtr NULL);

		[PreserveSig()]
		uint PushIntoSink();

		[PreserveSig()]
		uint GetThumbnail(uint thumbWidth, uint thumbHeight, out IImage thumbImage);
	}

	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComVisibleAttribute(true)]
	[GuidAttribute("327ABDAA-072B-11D3-9D7B-0000F81EF32E")]
	internal interface IBitmapImage
	{
		[PreserveSig()]
		uint GetSize(out System.Drawing.Size size);

		[PreserveSig()]
		uint GetPixelFormatID(out PixelFormatID pixelFormat);

		/// <summary>
		/// Fills a BitmapLockData whose Scan0 and Stride locate the pixel rows; pass that same
		/// struct back to UnlockBits.
		/// </summary>
		[PreserveSig()]
		uint LockBits(
			ref System.Drawing.Rectangle rect,
			uint flags,
			PixelFormatID pixelFormat,
			out BitmapLockData lockedBitmapData);

		[PreserveSig()]
		uint UnlockBits(ref BitmapLockData lockedBitmapData);

		[PreserveSig()]
		uint GetPalette();

		[PreserveSig()]
		uint SetPalette();
	}

	#endregion


}
