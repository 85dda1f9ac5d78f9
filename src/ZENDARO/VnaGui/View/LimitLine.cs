/*
 * Holds a limit line as a list of segments. The parameterless constructor leaves Segments null.
 */
#region

using System.Collections.Generic;

using ZENDARO.VnaGui.View;

#endregion

namespace ZENDARO.VnaGui.View
{
    internal class LimitLine : IViewLimitLine
    {
        #region Public Properties

        public List<IViewLimitLineSegment> Segments { get; set; }

        #endregion

        #region DESIGNTIME

        public LimitLine()
        {
        }

        #endregion
    }
}
