/*
 * Mutable pair of decimal coordinates; the parameterless constructor leaves X and Y at zero.
 */
namespace ZENDARO.CommonGui.SharedComponents
{
    public class PointDp
    {
        public PointDp()
        {
        }

        public PointDp(decimal x, decimal y)
        {
            X = x;
            Y = y;
        }

        public decimal X { get; set; }
        public decimal Y { get; set; }
    }
}
