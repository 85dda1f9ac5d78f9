/*
 * Holds a pair of points, p1 and p2, each created with PointF's parameterless constructor.
 */
using ZENDARO.CommonGui.SharedComponents.SupportLibrary;

namespace ZENDARO.Gui.SharedComponents.Components.CicularTrace
{
    public class InterSectPoints
    {
        public PointF p1;
        public PointF p2;

        public InterSectPoints()
        {
            p1 = new PointF();
            p2 = new PointF();
        }
    }
}
