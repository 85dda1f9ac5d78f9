using System;

namespace ZENDARO.Core.MessageQueues
{
    // NOTE: This class may need to be dispatched to worker threads
    // for processing of the actual message contents.
    public interface IRawMessageHandler
    {
        /// <summary>
        /// Turns a raw message into typed event data.
        /// </summary>
        EventArgs Parse(IRawMessage rawMessage);
    }
}
