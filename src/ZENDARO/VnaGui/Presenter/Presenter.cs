/*
 * Groups the channel collection, system control and a boolean validation-enable callback in one
 * holder.
 */
using System;

namespace ZENDARO.VnaGui.Presenter
{
    public class Presenter
    {
        public ChannelCollection ChannelCollection { get; set; }

        public SystemControl SystemControl { get; set; }

        public Action<bool> SetValidateEnabledDelegate { get; set; }
    }
}
