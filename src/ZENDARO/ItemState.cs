/*
 * Holds a revision counter starting at 1, a private index, and enabled and visible flags, laid out
 * sequentially for interop.
 */
using System.Runtime.InteropServices;

[StructLayout( LayoutKind.Sequential )]
internal sealed class ItemState
{
	public uint Revision;
	private int index;
	public bool IsEnabled;
	public bool IsVisible;

	public ItemState( int index, bool isEnabled, bool isVisible )
	{
		Revision = 1u;
		this.index = index;
		IsEnabled = isEnabled;
		IsVisible = isVisible;
	}

	public ItemState() : this( 0, false, false )
	{
	}
}
