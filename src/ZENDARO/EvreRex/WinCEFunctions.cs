using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Windows.Forms;
using EvreRex.Native052;
using PixelFormat = System.Drawing.Imaging.PixelFormat;

namespace EvreRex
{
	/// <summary>
	/// A COM based drawing interface for displaying IImage implementation objects such a our PngImage class
	/// </summary>
	[
	ComImport,
	ComVisible(true),
	Guid("327ABDA9-072B-11D3-9D7B-0000F81EF32E"),
	System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)
	]
	interface IImage
	{
		//HRESULT GetPhysicalDimension (SIZE *size)
		uint GetPhysicalDimension(out Size size);
		//HRESULT GetImageInfo (ImageInfo *imageInfo)
		uint GetImageInfo(out ImageInfo info);
		//HRESULT SetImageFlags (unsigned int flags)
		uint SetImageFlags(uint flags);
		//HRESULT Draw (HDC hdc, RECT *dstRect, RECT *srcRect)
		uint Draw(IntPtr hdc, ref Rectangle dstRect, IntPtr NULL);
		//HRESULT PushIntoSink (void)
		uint PushIntoSink();
		//HRESULT GetThumbnail (unsigned int thumbWidth, unsigned int thumbHeight, IImage **thumbImage)
		uint GetThumbnail(uint thumbWidth, uint thumbHeight, out IImage thumbImage);
	}

	/// <summary>
	/// A COM based drawing interface for working with images. Allows us to work with our
	/// PngImages within a compact framework image list
	/// </summary>
	[
	ComImport,
	ComVisible(true),
	Guid("327ABDAA-072B-11D3-9D7B-0000F81EF32E"),
	System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)
	]
	interface IBitmapImage
	{
		//HRESULT GetSize (SIZE *size)
		uint GetSize(out Size size);

		//HRESULT GetPixelFormatID (PixelFormatID *pixelFormat)
		uint GetPixelFormatID(out PixelFormat pixelFormat);

		//HRESULT LockBits (const Rect* rect, UINT flags, PixelFormatID pixelFormat,BitmapData* lockedBitmapData)
		uint LockBits(
			ref Rectangle rect,
			uint flags,
			PixelFormat pixelFormat,
			out BitmapData lockedBitmapData
			);

		//HRESULT UnlockBits (BitmapData *lockedBitmapData)
		uint UnlockBits(ref BitmapData lockedBitmapData);

		//HRESULT GetPalette ([out] ColorPalette *palette, [in] BOOL excludeTransparent)
		uint GetPalette();
				
		//HRESULT SetPalette(ColorPalette *palette)
		uint SetPalette();
	}
}
