using System;

namespace ZENDARO.Core.MessageQueues
{
    /// <summary>
    /// This class implemetns IRawMessageHandler interface 
    /// </summary>
    public class ChannelMessageHandler : IRawMessageHandler
    {
        public EventArgs Parse(IRawMessage rawMessage)
        {
            // The message content is ignored, and an empty EventArgs is always returned.
            return new EventArgs();
        }
    }
}
