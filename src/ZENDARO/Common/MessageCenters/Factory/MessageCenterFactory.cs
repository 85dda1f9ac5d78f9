using ZENDARO.SysServices.EventLogs;

namespace ZENDARO.Common.MessageCenters.Factory
{
    /// <summary>
    /// Builds the message center that MessageCenter.Instance hands out. The displayed messages
    /// come from the MessageEventHandler (the SystemMessages.xml catalogue), or from the
    /// MockMessageHandler when displaying is off. With event logging on, a MessageHandler wraps
    /// that center and writes each message to the event log manager's logs.
    /// </summary>
    public static class MessageCenterFactory
    {
        public static IMessageCenter Build(bool displayMessages, bool logEvents, IEventLogManager eventLogManager)
        {
            IMessageCenter messageCenter = displayMessages ? (IMessageCenter)new MessageEventHandler() : new MockMessageHandler();
            if (logEvents)
            {
                messageCenter = new MessageHandler(messageCenter) { EventLogManager = eventLogManager };
            }
            MessageCenter.Instance = messageCenter;
            return messageCenter;
        }

        public static IMessageCenter Instance()
        {
            return MessageCenter.Instance;
        }
    }
}
