/*
 * Turns a raw message into parsed event arguments through one Parse call.
 */
using System;

namespace ZENDARO.Core.MessageQueues
{
    public interface IRawMessageHandler
    {
        EventArgs Parse(IRawMessage rawMessage);
    }
}
