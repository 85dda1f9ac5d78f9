/// <summary>
/// An integer X/Y pair that adds and subtracts component by component and compares by value. It can
/// be built from two ints, copied from another point, or taken from a Position's abm and abn
/// fields. Equals is false for null and for any object that is not a boxed GridPoint.
/// </summary>
struct GridPoint
  {
    public int X;
    public int Y;

    public GridPoint(GridPoint other)
    {
      this.X = other.X;
      this.Y = other.Y;
    }

    public GridPoint(Position position)
    {
      this.X = position.abm;
      this.Y = position.abn;
    }

    public GridPoint(int x, int y)
    {
      this.X = x;
      this.Y = y;
    }

    public static GridPoint operator +(GridPoint left, GridPoint right) => new GridPoint(left.X + right.X, left.Y + right.Y);

    public static GridPoint operator -(GridPoint left, GridPoint right) => new GridPoint(left.X - right.X, left.Y - right.Y);

    public override bool Equals(object obj) => obj != null && obj is GridPoint && this.IsSameAs((GridPoint) obj);

    public bool IsSameAs(GridPoint other) => this.X == other.X && this.Y == other.Y;
  }
