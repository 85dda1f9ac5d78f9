namespace ZENDARO.Common.MessageCenters
{
    /// <summary>
    /// Debug messages given as plain text are logged as information.
    /// </summary>
    public static class MessageCenterExtension
    {
        public static void LogDebugMessage(this IMessageCenter messageCenter, object source, string myMessage)
        {
            messageCenter.LogDebugMessage(source, myMessage, MessageTypeEnum.Info);
        }
    }
}
