using ei = System.Drawing.Point;

namespace EvreRex.ComboBoxInternals;

/// <summary>
/// A simple structure that represents a 2-dimensional
/// position together with helper functions and 
/// arithmetic operations.
/// </summary>
internal struct GridPoint
{
    /// <summary>
    /// The position on the x-axis
    /// </summary>
    public int X;

    /// <summary>
    /// The position on the y-axis
    /// </summary>
    public int Y;

    /// <summary>
    /// Initializes a new instance of the structure from
    /// another instance.
    /// </summary>
    public GridPoint(GridPoint d)
    {
        this.X = d.X;
        this.Y = d.Y;
    }

    public GridPoint(ei d)
    {
        this.X = d.X;
        this.Y = d.Y;
    }

    /// <summary>
    /// Initializes a new instance of the structure.
    /// </summary>
    /// <param name="dx"></param>
    /// <param name="dy"></param>
    public GridPoint(int dx, int dy)
    {
        this.X = dx;
        this.Y = dy;
    }

    /// <summary>
    /// Adds the values of two positions.
    /// </summary>
    /// <param name="v1">The first position.</param>
    /// <param name="v2">The second position.</param>
    /// <returns>A new position that is the sum of v1 and v2</returns>
    public static GridPoint operator+(GridPoint v1, GridPoint v2)
    {
        return new GridPoint(v1.X + v2.X, v1.Y + v2.Y);
    }

    /// <summary>
    /// Subtracts the values of two positions.
    /// </summary>
    /// <param name="v1">The first position.</param>
    /// <param name="v2">The second position.</param>
    /// <returns>A new position that is the difference of v1 and v2</returns>
    public static GridPoint operator -(GridPoint v1, GridPoint v2)
    {
        return new GridPoint(v1.X - v2.X, v1.Y - v2.Y);
    }

    public override bool Equals(object obj)
    {
        // A boxed GridPoint compares by X and Y; any other type or null is unequal.
        if (obj == null || !(obj is GridPoint)) {
            return false;
        }
        return this.EqualsPoint((GridPoint)obj);
    }

    /// <summary>
    /// Equals is overridden without GetHashCode, so hashed collections do not group equal points
    /// together.
    /// </summary>
    public bool EqualsPoint(GridPoint other)
    {
        return ((this.X == other.X) && (this.Y == other.Y));
    }
}
