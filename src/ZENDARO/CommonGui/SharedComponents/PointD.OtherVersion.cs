/*
 * A point type whose constructor takes double X and Y and which also has write-only double X and Y
 * properties.
 */
using System.Windows.Forms;

using Microsoft.CompactFramework.Design.Data;
using ZENDARO.CommonGui.Utilities;

namespace ZENDARO.CommonGui.SharedComponents
{
    public class PointD
    {
        public PointD(double x, double y) { }
        public double X { set { } }
        public double Y { set { } }
    }
}
