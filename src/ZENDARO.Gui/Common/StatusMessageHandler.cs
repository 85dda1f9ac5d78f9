using ZENDARO.Common.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using ZENDARO.Common.MessageCenters;
using ZENDARO.SysServices;
using ZENDARO.Gui.Common.Components;
using ZENDARO.Core.CrossCutting;
using EventLogNameEnum = ZENDARO.SysServices.SSEnum.EventLogNameEnum;

namespace ZENDARO.Gui.Common
{
    /// <summary>
    /// Singleton that builds the status bar text from System and Error messages and, after about 3
    /// s without a new notification, redraws it from the stored messages.
    /// </summary>
    internal class StatusMessageHandler
    {
        /// <summary>
        /// Starts at zero so the worker blocks until the first notification; with a maximum of one,
        /// at most one wake-up is pending however many messages arrive.
        /// </summary>
        private readonly OpenNETCF.Threading.Semaphore _semaphore = new OpenNETCF.Threading.Semaphore(0, 1);
        private readonly Thread _worker;
        private bool _notifyNewMessageAvailable;

        /// <summary>
		/// lock object for message text element
        /// </summary>
        private static readonly Object NextMessageLock = new Object();

        /// <summary>
        /// lock object for all data displayed only for a while
        /// </summary>
        private static readonly Object PersistentAccessLock = new Object();

        /// <summary>
        /// place holder for the next status message
        /// </summary>
        private static string _nextMessage;

        /// <summary>
        /// all messages which are displayed for the next 3 seconds
        /// </summary>
        private static readonly Dictionary<MessageEnum, MessageEventArg> PersistentMessages = new Dictionary<MessageEnum, MessageEventArg>();


        #region Singleton realization

        /// <summary>
        /// Local instance.
        /// </summary>
        private static StatusMessageHandler _instance;

        /// <summary>
        /// Do not initialize new.
        /// </summary>
        private StatusMessageHandler()
        {
            _worker = new Thread(StatusMessageWorker) { IsBackground = true, Name = "StatusMessageThread" };
            _worker.Start();
        }

        ~StatusMessageHandler()
        {
            ZENDARO.Common.Extensions.Semaphore.TryRelease(_semaphore);
        }

        /// <summary>
        /// Getter for singleton pattern.
        /// </summary>
        /// <returns>StatusMessageHandler Instance.</returns>
        public static StatusMessageHandler Instance()
        {
            return _instance ?? (_instance = new StatusMessageHandler());
        }

        #endregion

        /// <summary>
        /// Must be set before the first message is shown; ShowMessage and the worker both write to
        /// it.
        /// </summary>
        public static StatusMessagePanel Panel { get; set; }

        public static string NextStatusMessage
        {
            get
            {
                lock (NextMessageLock)
                {
                    return _nextMessage;
                }
            }
            private set
            {
                lock (NextMessageLock)
                {
                    _nextMessage = value;
                }
            }
        }

        /// <summary>
        /// shows new message in status bar, all delete/replace logic in message dispatcher
        /// </summary>
        /// <param name="messageArg">arguments of the new message</param>
        /// <returns>result of operation</returns>
        [CrossThreadMethod(isAsynchronous: true)]
        public bool ShowMessage(MessageEventArg messageArg)
        {
            if (!IsValidMessageArg(messageArg))
            {
                return false;
            }

            if (!IsNewMessage(messageArg))
            {
                return false;
            }

            // System- or Error-Message
            UpdatePersistentMessages(messageArg);
            NextStatusMessage = UpdateNextStatusMessage();

            // Built after the summary is rebuilt because CreateStatusMessageForDisplay reads
            // NextStatusMessage and, for a message already stored, returns it unchanged.
            var message = CreateStatusMessageForDisplay(messageArg);
            Panel.Message = message;

            // Only Always and Transient messages restart the timer; Never does not.
            if (messageArg.DisplayMode == DisplayModeEnum.Always || messageArg.DisplayMode == DisplayModeEnum.Transient)
            {
                NotifyMessageAvailable();
            }

            return true;
        }

        /// <summary>
        /// Same steps as ShowMessage; only the CrossThreadMethod arguments differ.
        /// </summary>
        [CrossThreadMethod]
        public bool ShowSyncMessage(MessageEventArg messageArg)
        {
            if (!IsValidMessageArg(messageArg))
            {
                return false;
            }

            if (!IsNewMessage(messageArg))
            {
                return false;
            }

            // System- or Error-Message
            UpdatePersistentMessages(messageArg);
            NextStatusMessage = UpdateNextStatusMessage();

            var message = CreateStatusMessageForDisplay(messageArg);
            Panel.Message = message;

            if (messageArg.DisplayMode == DisplayModeEnum.Always || messageArg.DisplayMode == DisplayModeEnum.Transient)
            {
                NotifyMessageAvailable();
            }

            return true;
        }

        private void StatusMessageWorker()
        {
            while (true)
            {
                _semaphore.WaitOne();
                // Cleared after waking so that only notifications arriving during this wait cut it
                // short.
                _notifyNewMessageAvailable = false;

                // wait for 3 seconds, if message has been notified new, no wait at all
                var start = DateTime.UtcNow.Ticks;
                const int timerDuration = 3000;
                const int timerSleepTime = 500;
                double diffTolerance = 0;
                // Waits about 3000 ms in 500 ms sleeps measured by elapsed ticks, so at least six
                // sleeps. A notification breaks out within one sleep; the continue then returns to
                // WaitOne, which passes at once because that notification released the semaphore,
                // so a fresh 3 s wait starts.
                while (diffTolerance < timerDuration)
                {
                    Thread.Sleep(timerSleepTime);
                    diffTolerance = new TimeSpan(DateTime.UtcNow.Ticks - start).TotalMilliseconds;

                    if (_notifyNewMessageAvailable)
                    {
                        break;
                    }
                }

                if (_notifyNewMessageAvailable)
                {
                    continue;
                }

                // initialize new message
                Panel.Message = string.Empty;
                // The panel stays blank for 100 ms before the summary is drawn; with no stored
                // messages it stays blank.
                Thread.Sleep(100);
                var msgText = NextStatusMessage;

                if (!string.IsNullOrEmpty(msgText))
                {
                    Panel.Message = msgText;
                }
            }
        }

        private void NotifyMessageAvailable()
        {
            _notifyNewMessageAvailable = true;
            ZENDARO.Common.Extensions.Semaphore.TryRelease(_semaphore);
        }

		/// <summary>
        /// creates message text regarding messageArg
        /// message format for temporary messages:
        /// <message text><Delimiter>...<Delimiter><message text of last temporary message>
        /// </summary>
        /// <param name="messageArg">message</param>        
        /// <returns>created message text</returns>
        private static string CreateStatusMessageForDisplay(MessageEventArg messageArg)
        {
            lock (PersistentAccessLock)
            {
                // A Transient error is returned alone, without the stored summary.
                var retVal = new StringBuilder();

                // empty and display error as forever message
                if (messageArg.DisplayMode == DisplayModeEnum.Transient && messageArg.MessageType == MessageTypeEnum.Error)
                {
                    // add new message
                    retVal.Append(messageArg.ToString(includeCustom: true));
                    return retVal.ToString();
                }

                // is it an updated message, replaces formerly available message for whatever reason?
                if (PersistentMessages.ContainsKey(messageArg.MessageID))
                {
                    // Stored messages, which include an Always message just added, return the
                    // summary as is, so their text is not appended twice.
                    return NextStatusMessage;
                }

                // clear status bar
                if (messageArg.DisplayMode == DisplayModeEnum.Never)
                {
                    // Never shows only the stored summary.
                    retVal.Append(NextStatusMessage);
                }
                else
                {
                    // add new message
                    var newMessage = messageArg.ToString(includeCustom: true);

                    // re-create old message if available
                    retVal.Append(NextStatusMessage);
                    // Example: summary "A, B" and new text "C" give "A, B, C"; the delimiter is
                    // added only when both sides are non-empty.
                    if (!string.IsNullOrEmpty(retVal.ToString()) && !string.IsNullOrEmpty(newMessage))
                    {
                        retVal.Append(Delimiter);
                    }

                    retVal.Append(newMessage);
                }

                return retVal.ToString();
            }
        }


        private static bool IsValidMessageArg(MessageEventArg messageArg)
        {
            if (messageArg == null)
            {
                return false;
            }

            // Only System and Error messages are shown; null and every other type return false.
            return messageArg.EventType == EventLogNameEnum.System || messageArg.MessageType == MessageTypeEnum.Error;
        }

        private static bool IsNewMessage(MessageEventArg messageArg)
        {
            lock (PersistentAccessLock)
            {
                // A message whose ID is stored with the same CustomMessage is dropped as a repeat;
                // only stored Always messages can be caught this way.
                return !PersistentMessages.ContainsKey(messageArg.MessageID) || PersistentMessages[messageArg.MessageID].CustomMessage != messageArg.CustomMessage;
            }
        }

        private static void UpdatePersistentMessages(MessageEventArg messageArg)
        {
            lock (PersistentAccessLock)
            {
                if ((messageArg.MessageType == MessageTypeEnum.Error) || (messageArg.EventType == EventLogNameEnum.System))
                {
                    var toBeRemovedMessages = new List<MessageEnum>();
                    foreach (var pm in PersistentMessages)
                    {
                        // A new Error removes every stored Error, so at most one Error is kept; a
                        // stored message whose nonzero ReplaceID equals the new MessageID is
                        // removed as well.
                        if (((pm.Value.MessageType == MessageTypeEnum.Error) && (messageArg.MessageType == MessageTypeEnum.Error)) ||
                            ((pm.Value.ReplaceID != 0) && (pm.Value.ReplaceID == messageArg.MessageID)))
                        {
                            toBeRemovedMessages.Add(pm.Key);
                        }
                    }

                    foreach (var id in toBeRemovedMessages)
                    {
                        PersistentMessages.Remove(id);
                    }
                }
                // add temporary message
                if (messageArg.DisplayMode == DisplayModeEnum.Always)
                {
                    // Only Always messages are stored; a repeated ID overwrites the earlier entry.
                    if (PersistentMessages.ContainsKey(messageArg.MessageID))
                    {
                        PersistentMessages[messageArg.MessageID] = messageArg;
                    }
                    else
                    {
                        PersistentMessages.Add(messageArg.MessageID, messageArg);
                    }
                }
            }
        }

        /// <summary>
        /// Puts all System messages before all Error messages, each followed by the delimiter, then
        /// trims the last one. Example: System "S1" and Error "E1" give "S1, E1, ", trimmed to "S1,
        /// E1".
        /// </summary>
        private static string UpdateNextStatusMessage()
        {
            lock (PersistentAccessLock)
            {
                var temp = string.Empty;
                var error = string.Empty;

                // search through temporary messages
                foreach (var pm in PersistentMessages.Values)
                {
                    if (pm.EventType == EventLogNameEnum.System)
                    {
                        temp += (pm.ToString(includeCustom: true) + Delimiter);
                    }
                    else if (pm.MessageType == MessageTypeEnum.Error)
                    {
                        error += (pm.ToString(includeCustom: true) + Delimiter);
                    }
                }

                // remove delimiter at end (we only have to test error, because error is the last string!)
                var retVal = temp + error;
                if (!string.IsNullOrEmpty(retVal))
                {
                    retVal = retVal.Remove(retVal.Length - Delimiter.Length, Delimiter.Length);
                }

                return retVal;
            }
        }

        private const string Delimiter = ", ";
    }
}
