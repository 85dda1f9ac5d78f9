/*
 * A sequential-layout struct with one 64-bit field and many 32-, 16- and 8-bit fields, grouped in
 * repeating R, G, NW, NF and DF sets suffixed 1, 2, 3 and R. Field order fixes the native layout.
 */
using System.Runtime.InteropServices;

namespace SonicHWLib.Sonic_RFVna
{
	[StructLayout(LayoutKind.Sequential)]
	public struct DebugFrequencyStruct
{
	public ulong FOSC1;
	public uint FOSC2;
	public uint FOSC3;
	public uint FS;
	public ushort D1;
	public ushort D2;
	public ushort D3;
	public ushort D2PS1;
	public ushort H;
	public byte R1;
	public byte G1;
	public ushort N1W;
	 public uint N1F;
	public uint D1F;
	public byte R2;
	public byte G2;
	public ushort N2W;
	 public uint N2F;
	public uint D2F;
	public byte R3;
	public byte G3;
	public ushort N3W;
	 public uint N3F;
	public uint D3F;
	public byte RR;
	public byte GR;
	public ushort NRW;
	 public uint NRF;
	public uint DRF;
}
}
