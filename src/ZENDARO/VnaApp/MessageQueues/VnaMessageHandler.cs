/*
 * Turns raw queue messages into event arguments, passing the payload through for four known
 * message types.
 */
using System;
using ZENDARO.Core.Interfaces.Common.Events;
using ZENDARO.Core.MessageQueues;
using ZENDARO.Vna.Events;

namespace ZENDARO.VnaApp.MessageQueues
{
    internal class VnaMessageHandler : IRawMessageHandler
    {
        #region Public Methods

        public EventArgs Parse(IRawMessage rawMessage)
        {
            // Matching is by exact Type equality, so a subclass of these types is not recognised;
            // anything unmatched yields a new empty EventArgs and its payload is dropped.
            var messageType = rawMessage.MessageType;

            if (messageType == typeof(EndCalEventArgs))
            {
                return rawMessage.MessageArgs;
            }

            if (messageType == typeof(LockFailureEventArgs))
            {
                return rawMessage.MessageArgs;
            }

            if (messageType == typeof(NoSignalEventArgs))
            {
                return rawMessage.MessageArgs;
            }

            if (messageType == typeof(ZeroingCompletedEventArgs))
            {
                return rawMessage.MessageArgs;
            }

            return new EventArgs();
        }

        #endregion
    }
}
