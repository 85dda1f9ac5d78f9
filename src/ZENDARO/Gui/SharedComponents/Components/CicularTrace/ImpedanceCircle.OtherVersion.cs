/*
 * Geometry for an impedance circle. Logical points and the center use the SupportLibrary PointF
 * class, screen points are System.Drawing.Point, and Rescale takes a CircularTraceScaler. Init and
 * the point generators are protected, so derived classes can call them.
 */
using System.Drawing;
using ZENDARO.CommonGui.SharedComponents.SupportLibrary;
using PointF = ZENDARO.CommonGui.SharedComponents.SupportLibrary.PointF;

namespace ZENDARO.Gui.SharedComponents.Components.CicularTrace
{
    public class ImpedanceCircle
    {
        #region Public Properties - 7 Items

        public PointF [] LogicalPoints { set; private get; }

        public Point[] ScreenPoints { set; private get; }

        public int Np { set; private get; }

        public float Radius { set; private get; }

        public PointF Center { set; private get; }

        public InterSectPoints CapacitiveCircleIntersectPoints { set; private get; }

        public InterSectPoints ReactiveCircleIntersectPoints { set; private get; }

        #endregion

        #region Protected Methods - 4 Items

        protected void Init()
        {
        }

        protected void GenerateCircumferencePoints()
        {
        }

        protected void GenerateReactiveArcPoints()
        {
        }

        protected void GenerateCapacitiveArcPoints()
        {
        }

        #endregion

        #region Public Methods - 1 Item

        public void Rescale(CircularTraceScaler scaler)
        {
        }

        #endregion
    }

    public class InterSectPoints
    {
        public InterSectPoints()
        {
        }

    }
}
