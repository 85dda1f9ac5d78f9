/*
 * Groups four bytes as one value in declared order. The constructor assigns them by position and
 * checks nothing.
 */
namespace EvreRex.MonthCalendarInternals;

internal struct ByteQuad
{
	public byte First;
	public byte Second;
	public byte Third;
	public byte Fourth;

	public ByteQuad(byte first, byte second, byte third, byte fourth)
	{
		First = first;
		Second = second;
		Third = third;
		Fourth = fourth;
	}
}
