using System.Collections.Generic;
using System.Linq;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaGui.View.Extensions;

namespace ZENDARO.CommonGui.DisplayControl
{
    #region using

    #endregion


    public static class TraceEnums
    {
        public static IEnumerable<TraceEnum> GetAllEnums()
        {
            // Keeps only values that compare less than or equal to Trace1, so the enum's numeric
            // order decides the result.
            var enums = 
                TraceEnum.Trace1.GetAllItems().Where(i => i <= TraceEnum.Trace1);
            return enums;
        }
    }
}
