/*
 * Stores a grid's row and column counts. TotalItems is their product at construction (3 by 4 gives
 * 12), and later setters do not update it.
 */
namespace ZENDARO.CommonGui.SharedComponents
{
    using System.Diagnostics.CodeAnalysis;

    public class RowColClass
    {
        public RowColClass(int row, int col)
        {
            Row = row;
            Col = col;
            TotalItems = Row * Col;
        }

        public int Col { get; set; }

        public int Row { get; set; }

        public int TotalItems { get; set; }
    }
}
