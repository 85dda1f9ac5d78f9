/*
 * Gives the program one shared IMessageCenter and defines the data it passes around. If no center
 * has been installed, a console-only handler is created on first use. MessageSpec turns text
 * fields into enum values, matching them case-insensitively. The three EventArgs classes carry
 * message, message-box and message-window details to subscribers. The console handler prints what
 * it is given. It accepts subscriptions to its message events but drops them, and it raises only
 * its wait-bar events.
 */
using System;
using ZENDARO.Common.Events;
using ZENDARO.Common.Extensions;
using static ZENDARO.SysServices.SSEnum;

namespace ZENDARO.Common.MessageCenters
{
    using System.Collections.Generic;
    using System.Linq;

    public class MessageCenter
    {
        /// <summary>
        /// Stays null until the internal setter assigns it or the getter is first read.
        /// </summary>
        private static IMessageCenter _instance;

        public static IMessageCenter Instance
        {
            // The first read with nothing installed creates a MockMessageHandler and keeps it, so
            // later reads return that same object until the setter replaces it.
            get { return _instance ?? (_instance = new MockMessageHandler()); }
            // Assigning null here makes the next read create a new mock.
            internal set { _instance = value; }
        }
    }

    public class MessageSpec
    {
        /// <summary>
        /// This is only the starting capacity of the list. When the text contains commas, Split
        /// replaces the list, so any number of locations is still accepted.
        /// </summary>
        const int MaxPossibleLocation = 6;

        /// <summary>
        /// Every enum field is parsed through ParseEnum. An unknown name makes Enum.Parse throw, so
        /// construction fails instead of producing a partly filled spec.
        /// </summary>
        internal MessageSpec(string id, string replaceID, string type, string logAsEvent, String eventLogName, String displayMode, String displayLocation)
        {
            ID = ParseEnum<MessageEnum>(id);
            ReplaceID = ParseEnum<MessageEnum>(replaceID);
            Type = ParseEnum<MessageTypeEnum>(type);
            // This is an exact, case-sensitive compare, unlike ParseEnum. For example, ("true",
            // "None") gives LogAsEvent false without parsing "true", and EventLogName keeps its
            // default value.
            if (eventLogName == "None")
                LogAsEvent = false;
            else
            {
                // Boolean.Parse accepts "True" or "false" in any case and throws FormatException
                // for any other text.
                LogAsEvent = Boolean.Parse(logAsEvent);
                EventLogName = ParseEnum<EventLogNameEnum>(eventLogName);    
            }
            
            DisplayMode = ParseEnum<DisplayModeEnum>(displayMode);

            var displayLocations = new List<String>(MaxPossibleLocation);
            // For example, "A,B" becomes two entries, and each is parsed below. Text without a
            // comma becomes a single entry.
            if(displayLocation.Contains(","))
            {
                displayLocations = displayLocation.Split(',').ToList();
            }
            else
                displayLocations.Add(displayLocation);

            // Sized to the entry count, and it keeps the order in which the locations appear in
            // the text.
            DisplayLocation = new List<DisplayLocationEnum>(displayLocations.Count);
            foreach (var location in displayLocations)
            {
                DisplayLocation.Add(ParseEnum<DisplayLocationEnum>(location));
            }
        }

        internal MessageEnum ID { get; set; }
        internal MessageEnum ReplaceID { get; set; }
        internal MessageTypeEnum Type { get; set; }
        internal Boolean LogAsEvent { get; set; }
        internal EventLogNameEnum EventLogName { get; set; }
        internal DisplayModeEnum DisplayMode { get; set; }
        internal List<DisplayLocationEnum> DisplayLocation { get; set; }

        /// <summary>
        /// ignoreCase is true, so "info" and "INFO" resolve to the same member. T has no enum
        /// constraint, and a non-enum T makes Enum.Parse throw.
        /// </summary>
        private static T ParseEnum<T>(string str)
        {
            return (T)Enum.Parse(typeof(T), str,true);
        }
    }

    public class MessageEventArg : EventArgs
    {
        /// <summary>
        /// Values are stored as given, and the displayLocation list is held by reference. Changes
        /// the caller makes to that list later are visible through DisplayLocation.
        /// </summary>
        public MessageEventArg(MessageEnum messageID, string customMessage, MessageTypeEnum type,
            DisplayModeEnum displayMode, List<DisplayLocationEnum> displayLocation, EventLogNameEnum eventType,  MessageEnum replaceMessageWithID)
        {
            MessageID = messageID;
            ReplaceID = replaceMessageWithID;
            CustomMessage = customMessage;
            MessageType = type;
            DisplayMode = displayMode;
            DisplayLocation = displayLocation;
            EventType = eventType;
        }

        public MessageEnum MessageID { get; private set; }
        public MessageEnum ReplaceID { get; private set; }
        public string CustomMessage { get; private set; }
        public MessageTypeEnum MessageType { get; private set; }
        public DisplayModeEnum DisplayMode { get; private set; }
        public List<DisplayLocationEnum> DisplayLocation { get; private set; }
        public EventLogNameEnum EventType { get; private set; }
    }

    public class MessageBoxEventArg : EventArgs
    {
        public MessageBoxEventArg(string title, string body, int autoCloseDelay, List<string> buttonNames)
        {
            Title = title;
            Text = body;
            AutoCloseDelay = autoCloseDelay;
            ButtonNames = buttonNames;
        }

        public string Title { get; internal set; }
        public string Text { get; internal set; }

        public int AutoCloseDelay { get; internal set; }
        public List<string> ButtonNames { get; internal set; }
    }

    public class MessageWindowEventArg : EventArgs
    {
        public MessageWindowEventArg(string title, string body, MessageTypeEnum type)
        {
            Title = title;
            Text = body;
            Type = type;
        }
        public string Title { get; internal set; }
        public string Text { get; internal set; }
        public MessageTypeEnum Type { get; internal set; }
    }

    /// <summary>
    /// Writes each call to the console instead of showing or logging anything.
    /// MessageCenter.Instance uses it as the fallback.
    /// </summary>
    class MockMessageHandler : IMessageCenter
    {
        /// <summary>
        /// Always returns null, so callers that read MessageSpec through this handler get no spec.
        /// </summary>
        public MessageSpec MessageSpec { get { return null; } }
        public void LogDebugMessage(object source, Exception exception, string myMessage)
        {
            Console.WriteLine(exception);
        }

        public void LogDebugMessage(object source, Exception exception)
        {
            Console.WriteLine(exception);
        }

        public void LogDebugMessage(object source, string myMessage, MessageTypeEnum type)
        {
            Console.WriteLine(myMessage);
        }

        public void LogMessage(object source, SourceEnum sourceEnum, MessageEnum messageEnum)
        {
            Console.WriteLine(messageEnum);
        }

        public void LogMessage(SourceEnum sourceEnum, MessageEnum messageEnum)
        {
            Console.WriteLine(messageEnum);
        }

        public void LogMessage(SourceEnum sourceEnum, ParamEnum paramEnum, MessageEnum messageEnum)
        {
            // Joins the enum's name and the message name with no separator between them.
            Console.WriteLine(paramEnum + messageEnum.ToString());
        }

        public void LogMessage(SourceEnum sourceEnum, string paramStr, MessageEnum messageEnum)
        {
            Console.WriteLine(paramStr + messageEnum);
        }

        public void LogKeyStroke(SourceEnum sourceEnum, string param, string newValue)
        {
            // param and newValue are printed back to back, with no space between them.
            Console.WriteLine("Keystroke: " + param + newValue);
        }

        public void LogKeyStroke(SourceEnum sourceEnum, string param)
        {
            Console.WriteLine("Keystroke: " + param);
        }

        public void LogLockError(string lockErrors, double frequencyInHz)
        {
            // For example, ("E1", 10.5) prints "LockFail: E1 @ 10.5Hz".
            Console.WriteLine("LockFail: " + lockErrors + " @ " + frequencyInHz + "Hz");
        }

        public void LogSCPIMessage(object source, string myMessage)
        {
            Console.WriteLine("SCPI: " + myMessage);
        }

        public event EventHandler<MessageEventArg> SystemMessageEvent
        {
            // The empty accessors throw away every handler, so subscribers to this event are never
            // called.
            add { }
            remove { }
        }

        public event EventHandler<MessageBoxEventArg> MessageBoxShowEvent
        {
            add{}
            remove{}
        }

        public event EventHandler<MessageWindowEventArg> MessageShowEvent
        {
            add { }
            remove { }
        }

        public void ShowMessageBox(string title, string text, int autoCloseDelay, List<string> buttonNames)
        {
            Console.WriteLine(title + ":" + text);
        }

        public void ShowMessage(string title, string text, MessageTypeEnum type, DisplayLocationEnum loc)
        {
            Console.WriteLine(title + ":" + text);
        }

        // Should be moved to UIDisplay module. Though this is not a requirement for future and is expected to go away soon; 
        // it shouldn't be here.
        public event EventHandler<OneParamEventArg<string>> WaitBarShowEvent;
        /// <summary>
        /// Unlike the message events above, the wait-bar events are ordinary events, so the
        /// handlers attached to them are kept and raised by ShowWaitBar and HideWaitBar.
        /// </summary>
        public event EventHandler<TwoParamEventArgs<string, int>> WaitBarShowWithTimerEvent;
        public event EventHandler WaitBarHideEvent;

        public void ShowWaitBar(string message)
        {
            // Fire comes from ZENDARO.Common.Extensions and passes this handler as the sender,
            // along with the text.
            WaitBarShowEvent.Fire(this, message);
        }

        public void ShowWaitBar(string message, int durationInSeconds)
        {
            // The duration is forwarded to the handlers unchanged.
            WaitBarShowWithTimerEvent.Fire(this, message, durationInSeconds);
        }
        
        public void HideWaitBar()
        {
            WaitBarHideEvent.Fire(this);
        }

        public void ResumeLogging(EventLogNameEnum eventLogName)
        {
            Console.WriteLine("Resume logging " + eventLogName);
        }

        /// <summary>
        /// Prints the request and always returns true, although nothing is suspended.
        /// </summary>
        public Boolean SuspendLogging(EventLogNameEnum eventLogName)
        {
            Console.WriteLine("Suspend logging " + eventLogName);
            return true;
        }

        public void DisableLogging(EventLogNameEnum eventLogName)
        {
            Console.WriteLine("Disable logging " + eventLogName);
        }

        public void EnableLogging(EventLogNameEnum eventLogName)
        {
            Console.WriteLine("Enable logging " + eventLogName);
        }

        public void ShowAsyncMessageBox(string title, string text, int autoCloseDelay, List<string> buttonNames)
        {
            Console.WriteLine(title + ":" + text);
        }
        /// <summary>
        /// As with the other message events, any handler added here is discarded.
        /// </summary>
        public event EventHandler<MessageBoxEventArg> AsyncMessageBoxShowEvent
        {
            add { }
            remove { }
        }
    }
}
