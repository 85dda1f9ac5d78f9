using System.Windows.Forms;

namespace ZENDARO.CommonGui.SharedComponents.SupportLibrary
{
    public class Utils
    {
        public Utils() { }

        /// <summary>
        /// The float copy of a fixed-point point, for drawing.
        /// </summary>
        public static PointF ToPointF(PointFP p)
        {
            return new PointF(SingleFP.ToFloat(p.X), SingleFP.ToFloat(p.Y));
        }
    }
}
