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
            // Keeps only values that compare less than or equal to Tr2, so the enum's numeric
            // order decides the result.
            var enums = 
                TraceEnum.Tr2.GetAllItems<TraceEnum>().Where(i => i <= TraceEnum.Tr2);
            return enums;
        }
    }
}
