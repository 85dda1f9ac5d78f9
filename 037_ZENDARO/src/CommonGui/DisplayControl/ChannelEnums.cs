using System.Collections.Generic;
using System.Linq;
using static ZENDARO.Core.MTEnum;
using ZENDARO.VnaGui.View.Extensions;

namespace ZENDARO.CommonGui.DisplayControl
{
    #region using

    #endregion

    public static class ChannelEnums
    {
        public static IEnumerable<ChannelEnum> GetAllEnums()
        {
            // Invalid is filtered out, so callers only ever see real channel values.
            var ch = 
                ChannelEnum.Channel1.GetAllItems().Where(i => i != ChannelEnum.Invalid);
            return ch;
        }
    }
}
