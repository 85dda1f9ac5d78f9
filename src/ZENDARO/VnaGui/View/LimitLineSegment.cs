/*
 * A straight piece of a limit line from Start to Stop, tagged by a string KeyId. The constructor
 * leaves all three null.
 */
#region

using ZENDARO.VnaGui.View;


#endregion

namespace ZENDARO.VnaGui.View
{
    internal class LimitLineSegment : IViewLimitLineSegment
    {
        #region Data

        public IViewLimitLinePoint Start { get; set; }
        public IViewLimitLinePoint Stop { get; set; }

        #endregion

        public string KeyId { get; set; }

        #region DESIGNTIME

        public LimitLineSegment()
        {
        }
        #endregion
    }
}
