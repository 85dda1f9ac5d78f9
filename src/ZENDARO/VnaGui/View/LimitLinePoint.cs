/*
 * One point of a limit line. X is a double and Y a float, so X holds more precision.
 */
#region

using ZENDARO.VnaGui.View;

#endregion

namespace ZENDARO.VnaGui.View
{
    internal class LimitLinePoint : IViewLimitLinePoint
    {
        #region Data

        public double X { get; set; }

        public float Y { get; set; }

        #endregion

        #region DESIGNTIME

        public LimitLinePoint()
        {
        }

        #endregion
    }
}
