/*
 * Declares the structure that IImage.GetImageInfo fills through its out parameter, so the field
 * order must match the native layout.
 */
using System;
using PixelFormat = System.Drawing.Imaging.PixelFormat;

namespace EvreRex.Native052;

/// <summary>
/// Defines the characteristics of the IImage resources
/// </summary>
internal struct ImageInfo
{
	/// <summary>
	/// These four parts together span sixteen bytes of raw format data.
	/// </summary>
	public uint RawDataFormatPart1;
	public uint RawDataFormatPart2;
	public uint RawDataFormatPart3;
	public uint RawDataFormatPart4;
	public PixelFormat DataFormat;
	public uint ImageWidth;
	public uint ImageHeight;
	public uint TileWidth;
	public uint TileHeight;
	public double HorizontalResolution;
	public double VerticalResolution;
	public uint Flags;
	public uint ColorDepth;
}
