/*
 * A sequential-layout class holding a version, a byte size and two flags. The constructor always
 * sets Version to 1, and the parameterless form passes zero and false.
 */
using System;
using System.Runtime.InteropServices;

namespace EvreRex.MonthCalendarInternals;

[StructLayout(LayoutKind.Sequential)]
internal sealed class RenderOptions
{
	public uint Version;
	private int size;
	public bool IsActive;
	public bool IsVisible;

	public RenderOptions(int numBytes, bool isActive, bool isVisible)
	{
		Version = 1;
		size = numBytes;
		IsActive = isActive;
		IsVisible = isVisible;
	}

	public RenderOptions() : this(0, false, false)
	{
	}
}
