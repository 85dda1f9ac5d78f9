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
            // System is filtered out, so callers only ever see the display channels.
            var ch = 
                ChannelEnum.Ch1.GetAllItems<ChannelEnum>().Where(i => i != ChannelEnum.System);
            return ch;
        }
    }
}
