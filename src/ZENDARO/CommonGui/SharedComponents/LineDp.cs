/*
 * Holds a line segment as two PointDp endpoints; the parameterless constructor leaves both unset.
 */
namespace ZENDARO.CommonGui.SharedComponents
{
    public class LineDp
    {
        public PointDp p1;
        public PointDp p2;
        public LineDp(PointDp _p1, PointDp _p2)
        {
            p1 = _p1;
            p2 = _p2;
        }

        public LineDp()
        {
        }
    }
}
