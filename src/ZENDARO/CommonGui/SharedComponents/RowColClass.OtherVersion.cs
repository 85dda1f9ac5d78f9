/*
 * Built from a total item count and a count, with write-only Row, Col and TotalItems;
 * RePositionWindowDelegate takes one as its first argument.
 */
using System.Windows.Forms;

namespace ZENDARO.CommonGui.SharedComponents
{
    public class RowColClass
    {
        public RowColClass(int totalItems, int count) { }
        public int Col { set { } }
        public int Row { set { } }
        public int TotalItems { set { } }
    }
}
