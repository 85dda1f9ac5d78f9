/*
 * Turns message identifiers into events that subscribers display or log. Each LogMessage overload
 * looks up the message's specification in SystemMessages.xml in the executable directory. It
 * caches the most recent specification and raises SystemMessageEvent with that specification plus
 * optional parameter text. Message boxes, message windows and wait bars skip the lookup and are
 * forwarded as their own events. The logging-control and debug members have empty bodies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENDARO.Common.Events;
using ZENDARO.Common.Utilities;
using static ZENDARO.SysServices.SSEnum;
using ZENDARO.Common.Extensions;


namespace ZENDARO.Common.MessageCenters
{
    public class MessageEventHandler : IMessageCenter
    {
        /// <summary>
        /// Holds only the last specification read. A different ID forces a new file read, so
        /// alternating between two messages reads the file on every call.
        /// </summary>
        public MessageSpec MessageSpec { get; private set; }

        #region IMessageCenter Members

        public event EventHandler<MessageEventArg> SystemMessageEvent;
        public event EventHandler<MessageBoxEventArg> AsyncMessageBoxShowEvent;
        public event EventHandler<MessageBoxEventArg> MessageBoxShowEvent;
        public event EventHandler<MessageWindowEventArg> MessageShowEvent;
        public event EventHandler<OneParamEventArg<string>> WaitBarShowEvent;
        public event EventHandler<TwoParamEventArgs<string, int>> WaitBarShowWithTimerEvent;
        public event EventHandler WaitBarHideEvent;

        /// <summary>
        /// The caller's source object becomes the event sender here, where the other overloads send
        /// this handler.
        /// </summary>
        public void LogMessage(object source,
                               SourceEnum sourceEnum,
                               MessageEnum messageEnum)
        {
            // The lookup runs when nothing is cached yet or when the cached specification belongs
            // to a different message.
            if (MessageSpec == null || messageEnum != MessageSpec.ID)
                MessageSpec = ReadXMLElement(messageEnum);
            FireMessageEvent(source, messageEnum, MessageSpec);
        }

        /// <summary>
        /// The event carries empty parameter text.
        /// </summary>
        public void LogMessage(SourceEnum sourceEnum,
                               MessageEnum messageEnum)
        {
            if (MessageSpec == null || messageEnum != MessageSpec.ID)
                MessageSpec = ReadXMLElement(messageEnum);

            FireMessageEvent(messageEnum, MessageSpec);
        }

        /// <summary>
        /// The parameter is sent as its enum member name through ToString.
        /// </summary>
        public void LogMessage(SourceEnum sourceEnum,
                               ParamEnum paramEnum,
                               MessageEnum messageEnum)
        {
            if (MessageSpec == null || messageEnum != MessageSpec.ID )
                MessageSpec = ReadXMLElement(messageEnum);
            FireMessageEvent(paramEnum, messageEnum, MessageSpec);
        }

        /// <summary>
        /// The string is forwarded unchanged as the event's parameter text.
        /// </summary>
        public void LogMessage(SourceEnum sourceEnum,
                               string paramStr,
                               MessageEnum messageEnum)
        {
            if (MessageSpec == null || messageEnum != MessageSpec.ID)
                MessageSpec = ReadXMLElement(messageEnum);
            FireMessageEvent(paramStr, messageEnum, MessageSpec);
        }

        /// <summary>
        /// This differs from ShowMessageBox only in the event it raises. A null button list becomes
        /// a single "Dismiss" button. Nothing happens if no one subscribes.
        /// </summary>
        public void ShowAsyncMessageBox(String title, String text,
                                   int autoCloseDelay,
                                   List<string> buttonNames)
        {
            if (buttonNames == null) buttonNames = new List<String> { "Dismiss" };
            if (AsyncMessageBoxShowEvent != null)
                AsyncMessageBoxShowEvent(this, new MessageBoxEventArg(title, text, autoCloseDelay, buttonNames));
        }

        public void ShowMessageBox(String title, String text,
                                   int autoCloseDelay,
                                   List<string> buttonNames)
        {
            if (buttonNames == null) buttonNames = new List<String> { "Dismiss" };
            if (MessageBoxShowEvent != null)
                MessageBoxShowEvent(this, new MessageBoxEventArg(title, text, autoCloseDelay, buttonNames));
        }
        public void ShowMessage(String title, String text,
                                    MessageTypeEnum type,
                                    DisplayLocationEnum loc)
        {
            // Only a MessageBox location with a MessageShowEvent subscriber opens a message
            // window. Every other case, including MessageBox with no such subscriber, falls
            // through to the system message event.
            if (MessageShowEvent != null && loc == DisplayLocationEnum.MessageBox)
                MessageShowEvent(this, new MessageWindowEventArg(title, text, type));
            else if (SystemMessageEvent != null)
                SystemMessageEvent(this, new MessageEventArg(default(MessageEnum), title + text, MessageTypeEnum.Info, DisplayModeEnum.Transient, new List<DisplayLocationEnum>() { loc }, EventLogNameEnum.Operation, MessageEnum.None));
        }

        public void ShowWaitBar(string message)
        {
            // The message text is the single event parameter.
            WaitBarShowEvent.Fire(this, message);
        }

        public void ShowWaitBar(string message, int durationInSecends)
        {
            // The duration travels as the second event parameter, next to the message.
            WaitBarShowWithTimerEvent.Fire(this, message, durationInSecends);
        }
        public void HideWaitBar()
        {
            WaitBarHideEvent.Fire(this);
        }

        // obsolete below methods 
        public void LogDebugMessage(object source,
                                    Exception exception,
                                    string myMessage)
        {
        }

        public void LogDebugMessage(object source,
                                    Exception exception)
        {
        }

        public void LogDebugMessage(object source,
                                    string myMessage,
                                    MessageTypeEnum type)
        {
        }

        public void LogKeyStroke(SourceEnum sourceEnum, string param, string newValue)
        {
        }

        public void LogKeyStroke(SourceEnum sourceEnum, string param)
        {
        }

        public void LogLockError(string lockErrors,
                                 double frequencyInHz)
        {
        }

        public void LogSCPIMessage(object source,
                                           string myMessage)
        {
        }

        public void ResumeLogging(EventLogNameEnum eventLogName)
        {
        }

        /// <summary>
        /// This always reports false.
        /// </summary>
        public bool SuspendLogging(EventLogNameEnum eventLogName)
        {
            return false;
        }

        public void DisableLogging(EventLogNameEnum eventLogName)
        {
        }

        public void EnableLogging(EventLogNameEnum eventLogName)
        {
        }

        #endregion

        #region Private methods
        /// <summary>
        /// The four FireMessageEvent overloads differ only in sender and parameter text. Each
        /// copies the specification's type, display mode, locations, log name and replacement ID
        /// into the event in that order. The event is skipped when there are no subscribers.
        /// </summary>
        private void FireMessageEvent(MessageEnum messageEnum, MessageSpec spec)
        {
            if (SystemMessageEvent != null)
            {
                SystemMessageEvent(this, new MessageEventArg(messageEnum,
                                                             string.Empty,
                                                             spec.Type,
                                                             spec.DisplayMode,
                                                             spec.DisplayLocation,
                                                             spec.EventLogName,
                                                             spec.ReplaceID));
            }
            
        }

        /// <summary>
        /// The sender is the object given by the caller, not this handler.
        /// </summary>
        private void FireMessageEvent(object source, MessageEnum messageEnum, MessageSpec spec)
        {
            if (SystemMessageEvent != null)
            {
                SystemMessageEvent(source, new MessageEventArg(messageEnum,
                                                             string.Empty,
                                                             spec.Type,
                                                             spec.DisplayMode,
                                                             spec.DisplayLocation,
                                                             spec.EventLogName,
                                                             spec.ReplaceID));
            }
        }

        /// <summary>
        /// The enum member's name becomes the parameter text.
        /// </summary>
        private void FireMessageEvent(ParamEnum paramEnum, MessageEnum messageEnum, MessageSpec spec)
        {
            if (SystemMessageEvent != null)
            {
                SystemMessageEvent(this, new MessageEventArg(messageEnum,
                                                             paramEnum.ToString(), 
                                                             spec.Type,
                                                             spec.DisplayMode,
                                                             spec.DisplayLocation,
                                                             spec.EventLogName,
                                                             spec.ReplaceID));
            }
        }

        /// <summary>
        /// The caller's string is passed as the parameter text.
        /// </summary>
        private void FireMessageEvent(string paramStr, MessageEnum messageEnum, MessageSpec spec)
        {
            if (SystemMessageEvent != null)
            {
                SystemMessageEvent(this, new MessageEventArg(messageEnum,
                                                             paramStr,
                                                             spec.Type,
                                                             spec.DisplayMode,
                                                             spec.DisplayLocation,
                                                             spec.EventLogName,
                                                             spec.ReplaceID));
            }
        }

        /// <summary>
        /// These defaults fill any element missing from a catalogue entry. With them, a message is
        /// an Error logged to System, never displayed, and replaces nothing.
        /// </summary>
        private static MessageSpec ReadXMLElement(MessageEnum message)
        {
            // All values are kept as text. Conversion into typed fields is left to the MessageSpec
            // constructor.
            var id = message.ToString();
            var replaceID = MessageEnum.None.ToString();
            var typeStr = MessageTypeEnum.Error.ToString();
            var logAsEvent = true.ToString();
            var eventLogID = EventLogNameEnum.System.ToString();
            var displayMode = DisplayModeEnum.Never.ToString();
            var displayLoc = DisplayLocationEnum.None.ToString();

            // The path is built by plain concatenation, so it relies on ExecutableDirectory ending
            // with a directory separator. The file is read anew on every lookup.
            var xMessage = Constants.ExecutableDirectory + "SystemMessages.xml";
            // If the file is missing or malformed, XElement.Load throws. The exception reaches the
            // LogMessage caller and no event is raised.
            var xdoc = System.Xml.Linq.XElement.Load(xMessage);

            // SingleOrDefault gives null when no Message element has a matching ID, so the null
            // check below catches a missing entry. Duplicate IDs in the file still throw.
            var message2 = xdoc.Elements("Message").SingleOrDefault(e => e.Element("ID") != null && e.Element("ID").Value == message.ToString());


            // Each child element overrides only its own default. An entry may therefore list just
            // some of them. Element names must match exactly, since LINQ to XML names are
            // case-sensitive.
            if (message2 != null)
            {
                var eReplaceID = message2.Element("ReplaceID");
                if (eReplaceID != null) replaceID = eReplaceID.Value;

                var eType = message2.Element("Type");
                if (eType != null) typeStr = eType.Value;

                var ele = message2.Element("LogAsEvent");
                if (ele != null) logAsEvent = ele.Value;

                var e = message2.Element("EventLogId");
                if (e != null) eventLogID = e.Value;

                var eDisplayMode = message2.Element("DisplayMode");
                if (eDisplayMode != null) displayMode = eDisplayMode.Value;

                var ed = message2.Element("DisplayLocation");
                if (ed != null) displayLoc = ed.Value;
            }

            return new MessageSpec(id, replaceID, typeStr, logAsEvent, eventLogID, displayMode, displayLoc);
        }


        #endregion


    }
}
