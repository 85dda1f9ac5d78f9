/*
 * An immutable pair of a message type and its event arguments, both set once by the internal
 * constructor.
 */
using System;

namespace ZENDARO.Core.MessageQueues
{
    internal class RawMessage : IRawMessage
    {
        internal RawMessage(Type messageType, EventArgs messageArgs)
        {
            MessageType = messageType;
            MessageArgs = messageArgs;
        }

        public Type MessageType
        {
            get;
            private set;
        }
        public EventArgs MessageArgs
        {
            get;
            private set;
        }
    }
}
