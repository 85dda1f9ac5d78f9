/*
 * Describes a queued raw message by its event arguments and its type.
 */
using System;

namespace ZENDARO.Core.MessageQueues
{
    public interface IRawMessage
    {
        EventArgs MessageArgs { get; }
        Type MessageType { get; }
    }
}
