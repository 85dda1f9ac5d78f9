/*
 * A point type with an empty constructor, a copy constructor, and constructors taking an int pair
 * or a float pair.
 */
using System.Windows.Forms;
using ZENDARO.CommonGui.SharedComponents.SupportLibrary;

namespace ZENDARO.CommonGui.SharedComponents.SupportLibrary
{
    public class PointFP
    {
        public PointFP() { }
        public PointFP(PointFP ptL) { }
        public PointFP(int x, int y) { }
        public PointFP(float x, float y) { }
    }
}
