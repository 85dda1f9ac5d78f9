/*
 * Decimal-precision point and line types for graticule geometry. Callers can set point
 * coordinates, but only PointDp can read them.
 */
namespace ZENDARO.CommonGui.SharedComponents
{
    

    public class LineDp
    {
        public LineDp(PointDp start, PointDp end)
        {
        }

        public LineDp()
        {
        }

    }

    public class PointDp
    {
        
        public PointDp()
        {
        }

        public PointDp(decimal x, decimal y)
        {
        }

        public decimal X { set; private get; }
        public decimal Y { set; private get; }
        
    }
}
