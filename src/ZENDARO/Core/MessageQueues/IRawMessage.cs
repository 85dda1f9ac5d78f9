/*
 * A raw message's event arguments together with a Type for the message.
 */
using System;

namespace ZENDARO.Core.MessageQueues
{
    public interface IRawMessage
    {
        System.EventArgs MessageArgs { get; }
        Type MessageType { get; }
    }
}
