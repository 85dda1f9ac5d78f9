/*
 * Turns any raw message into an empty EventArgs and ignores its content.
 */
using System;

namespace ZENDARO.Core.MessageQueues
{
    internal class SystemMessageHandler : IRawMessageHandler
    {
        public virtual EventArgs Parse(IRawMessage rawMessage)
        {
            return new EventArgs();
        }
    }
}
