/*
 * Reports whether an external frequency reference is attached. It answers direct queries through
 * the hardware system and relays notifications from the raw message queue as an event.
 */
using ZENDARO.Core.MessageQueues;
using ZENDARO.Ham;
using ZENDARO.Common.Events;
using ZENDARO.Common.Extensions;
using ZENDARO.Vna.Events;
using System;

namespace ZENDARO.SysServices.ExternalReference
{
    internal class ExternalReference : IExternalReference
    {
        // -- members ------------------------------------
        private ISonicHamSystem _hamSystem;
        // -- constructors -------------------------------
        internal ExternalReference(ISonicHamSystem hamSystem, IRawMessageQueue rawMessageQueue)
        {
            _hamSystem = hamSystem;
            // Nothing here unsubscribes this handler. The queue's event keeps a reference to this
            // instance for as long as the queue lives.
            rawMessageQueue.OnMessageEvent += RawMessageQueueOnMessageEvent;
        }

        void RawMessageQueueOnMessageEvent(object sender, EventArgs e)
        {
            if (e is ExternalReferenceEventArgs)
            {
                // Raised for both states, because the argument is whatever ExtRefPresent holds.
                // Subscribers get false when the reference goes away as well as true when it
                // appears.
                ExtFreqReferenceConnectedEvent.Fire(this, ((ExternalReferenceEventArgs)e).ExtRefPresent);
            }
        }

        // -- methods ------------------------------------
        #region IExternalReference Members

        public bool IsExtFreqReferenceConnected()
        {
            bool isConnected;
            // The status is read through the out parameter.
            _hamSystem.GetExtReferenceConnectionStatus(out isConnected);
            return isConnected;
        }

        /// <summary>
        /// fired when external frequency reference is detected
        /// </summary>
        public event EventHandler<OneParamEventArg<bool>> ExtFreqReferenceConnectedEvent;

        #endregion
    }
}
