/*
 * A settable queue of raw messages with an event. InjectRawMessageData has the (object, EventArgs)
 * shape, so it can subscribe directly to an EventHandler event.
 */
using System;
using System.Collections.Generic;

namespace ZENDARO.Core.MessageQueues
{
    public interface IRawMessageQueue
    {
        event EventHandler OnMessageEvent;
        
        Queue<IRawMessage> MessageQueue { get; set; }

        void InjectRawMessageData(object sender, EventArgs e);
    }
}
