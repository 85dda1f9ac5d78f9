/*
 * Holds raw messages in a replaceable queue, accepts data through an event-handler-shaped inject
 * method, and raises a message event.
 */
using System;
using System.Collections.Generic;

namespace ZENDARO.Core.MessageQueues
{
    public interface IRawMessageQueue
    {
        event EventHandler OnMessageEvent;
        Queue<IRawMessage> MessageQueue { get; set;}
        void InjectRawMessageData(object sender, EventArgs e);
    }
}
