namespace ZENDARO.Gui.Common
{
    using System;
    using ZENDARO.Common.MessageCenters;

    /// <summary>
    /// Extension methods for MessageEventArg
    /// </summary>
    internal static class MessageEventArgExtension
    {
        /// <summary>
        /// Returns string representation of specified MessageEventArg
        /// </summary>
        /// <param name="messageArg"><see cref="MessageEventArg"/></param>
        /// <param name="includeCustom">Specify true if include custom message</param>
        public static string ToString(this MessageEventArg messageArg, bool includeCustom)
        {
            string message = string.Empty;

            // NONE yields empty even when a custom message is present.
            if (messageArg.MessageID == MessageEnum.None)
            {
                return string.Empty;
            }

            // OTHERS has no resource text; only the custom part can appear.
            if (messageArg.MessageID != MessageEnum.Blank)
            {
                message += ResourceManager.Instance.GetString(messageArg.MessageID.ToString());
            }
            else
            {
                message += string.Empty;
            }

            if (includeCustom && !string.IsNullOrEmpty(messageArg.CustomMessage))
            {
                // The ": " separator is omitted for OTHERS or when the resource text ends with a
                // period. For example, "Failed" + "X" gives "Failed: X", but "Failed." + "X" gives
                // "Failed.X".
                message += (messageArg.MessageID == MessageEnum.Blank ||
                            message.EndsWith(".")) ? string.Empty : ": ";
                message += messageArg.CustomMessage;
            }

            return message;
        }

        /// <summary>
        /// Resturns custom message string contained in messgaeArg
        /// </summary>
        /// <param name="messageArg"><see cref="MessageEventArg"/></param>
        /// <returns>Converted string</returns>
        public static string ToCustomString(this MessageEventArg messageArg)
        {
            try
            {
                // The custom message is used as a resource key with the "SM_" prefix. An empty
                // custom message, or any exception during lookup, gives an empty string.
                return messageArg.CustomMessage != string.Empty
                    ? ResourceManager.Instance.GetString("SM_" + messageArg.CustomMessage)
                    : string.Empty;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

    }
}
