/*
 * Integer pair with componentwise addition and subtraction and value equality. For example, (3,4)
 * - (1,1) gives (2,3).
 */
namespace EvreRex.MonthCalendarInternals;

internal struct IntVector
{
	public int X;
	public int Y;

	public IntVector(IntVector other)
	{
		X = other.X;
		Y = other.Y;
	}

	public IntVector(int x, int y)
	{
		X = x;
		Y = y;
	}

	public static IntVector operator +(IntVector left, IntVector right)
	{
		return new IntVector(left.X+right.X, left.Y+right.Y);
	}

	public static IntVector operator -(IntVector left, IntVector right)
	{
		return new IntVector(left.X-right.X, left.Y-right.Y);
	}

	public override bool Equals(object obj)
	{
		// Only a boxed IntVector can match; null or any other type is unequal.
		if (obj == null || !(obj is IntVector))
		{
			return false;
		}
		return IsEqualTo(((IntVector)obj));
	}

	public bool IsEqualTo(IntVector other)
	{
		return X == other.X && Y == other.Y;
	}

	public bool IsZero()
	{
		return X == 0 && Y == 0;
	}
}
