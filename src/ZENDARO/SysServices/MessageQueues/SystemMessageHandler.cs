/*
 * Turns a raw queued message into the event args it carries. For the seven listed system message
 * types it returns rawMessage.MessageArgs unchanged; for any other type it returns a new, empty
 * EventArgs.
 */
using System;
using ZENDARO.Common.Events;
using ZENDARO.Core.Ham;
using ZENDARO.Core.Interfaces.Common.Events;
using ZENDARO.Core.MessageQueues;
using ZENDARO.Vna.Events;

namespace ZENDARO.SysServices.MessageQueues
{
    internal class SystemMessageHandler : IRawMessageHandler
    {
        internal IHamSelfTest SelfTest { get; set; }

        /// <summary>
        /// The checks compare exact types, so a subclass of a listed args type falls through to the
        /// empty result.
        /// </summary>
        public System.EventArgs Parse(IRawMessage rawMessage)
        {
            if (rawMessage.MessageType == typeof (SelfTestEventArgs))
            {
                return rawMessage.MessageArgs;
            }

            if (rawMessage.MessageType == typeof(PowerButtonPressedEventArgs))
            {
                return rawMessage.MessageArgs;
            }

            if (rawMessage.MessageType == typeof(PowerMonitorStatusChangeEventArgs))
            {
                return rawMessage.MessageArgs;
            }

            if (rawMessage.MessageType == typeof(SuspendOSEventArgs))
            {
                return rawMessage.MessageArgs;
            }

            if (rawMessage.MessageType == typeof(ResumeOSEventArgs))
            {
                return rawMessage.MessageArgs;
            }

            if (rawMessage.MessageType == typeof (UsbCdcConnectEventArgs))
            {
                return rawMessage.MessageArgs;
            }

            if (rawMessage.MessageType == typeof(ExternalReferenceEventArgs))
            {
                return rawMessage.MessageArgs;
            }

            return new EventArgs();
        }
    }
}
