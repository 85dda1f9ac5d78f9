/*
 * Wraps an inner message center: it subscribes to all of that center's events and re-raises them
 * to its own subscribers, forwards the message and display calls to it, and also records the same
 * information through an event log manager. Thermometer and EventLogManager are assigned after
 * construction, and while EventLogManager is null every event log write silently does nothing. All
 * writes funnel through LogMessageToEventLog, which builds an EventLogEntry and picks
 * write-through or write-back by log name. Failures in forwarded logging calls are caught and
 * recorded in the Debug log, so the event log step still runs.
 */
using System;
using System.Collections.Generic;
using ZENDARO.Common.EventLog;
using ZENDARO.Common.Events;
using ZENDARO.Common.Extensions;
using ZENDARO.SysServices;
using ZENDARO.SysServices.EventLogs;
using ZENDARO.SysServices.TemperatureMonitors;
using System.Runtime.CompilerServices;
using static ZENDARO.SysServices.SSEnum;

namespace ZENDARO.Common.MessageCenters
{
    public class MessageHandler : IMessageCenter
    {
        public event EventHandler<MessageEventArg> SystemMessageEvent;
        public event EventHandler<MessageBoxEventArg> MessageBoxShowEvent;
        public event EventHandler<MessageBoxEventArg> AsyncMessageBoxShowEvent;
        public event EventHandler<MessageWindowEventArg> MessageShowEvent;
        public event EventHandler<OneParamEventArg<string>> WaitBarShowEvent;
        public event EventHandler<TwoParamEventArgs<string, int>> WaitBarShowWithTimerEvent;
        public event EventHandler WaitBarHideEvent;

        /// <summary>
        /// Inner center that does the GUI-facing work; its MessageSpec also supplies LogAsEvent,
        /// EventLogName and the type used for event log entries.
        /// </summary>
        private readonly IMessageCenter _messageEventHandler;
        /// <summary>
        /// One flag covers all log names, so only one log can be suspended at a time; see
        /// SuspendLogging.
        /// </summary>
        private bool _suspended = false;
        /// <summary>
        /// Write-enable state of each suspended log, captured by SuspendLogging and restored, then
        /// removed, by ResumeLogging.
        /// </summary>
        private readonly Dictionary<EventLogNameEnum, bool> _savedLoggingStatus;

        internal MessageHandler(IMessageCenter messageEventHandler)
        {
            _messageEventHandler = messageEventHandler;
            // Every inner event is subscribed here and none is unsubscribed, so the inner center
            // holds a reference to this handler for as long as it lives.
            _messageEventHandler.SystemMessageEvent += messageEventHandler_SystemMessageEvent;
            _messageEventHandler.MessageBoxShowEvent += _messageEventHandler_MessageBoxShowEvent;
            _messageEventHandler.AsyncMessageBoxShowEvent += _messageEventHandler_AsyncMessageBoxShowEvent;
            _messageEventHandler.MessageShowEvent += _messageEventHandler_MessageShowEvent;
            _messageEventHandler.WaitBarShowEvent += _messageEventHandler_WaitBarShowEvent;
            _messageEventHandler.WaitBarShowWithTimerEvent += _messageEventHandler_WaitBarShowWithTimerEvent;
            _messageEventHandler.WaitBarHideEvent += _messageEventHandler_WaitBarHideEvent;
            _savedLoggingStatus = new Dictionary<EventLogNameEnum, bool>(5);
        }

        void _messageEventHandler_WaitBarShowWithTimerEvent(object sender, TwoParamEventArgs<string, int> e)
        {
            // The wait bar events are re-raised through the Fire extension with this handler as
            // sender, while the message events below pass on the inner sender unchanged.
            WaitBarShowWithTimerEvent.Fire(this, e.Arg1, e.Arg2);
        }

        void _messageEventHandler_AsyncMessageBoxShowEvent(object sender, MessageBoxEventArg e)
        {
            if (AsyncMessageBoxShowEvent != null)
                AsyncMessageBoxShowEvent(sender, e);
        }

        private void _messageEventHandler_WaitBarHideEvent(object sender, System.EventArgs e)
        {
            WaitBarHideEvent.Fire(this);
        }

        private void _messageEventHandler_WaitBarShowEvent(object sender, OneParamEventArg<string> e)
        {
            WaitBarShowEvent.Fire(this, e.Arg1);
        }

        private void _messageEventHandler_MessageShowEvent(object sender, MessageWindowEventArg e)
        {
            if (MessageShowEvent != null)
                MessageShowEvent(sender, e);
        }

        private void _messageEventHandler_MessageBoxShowEvent(object sender, MessageBoxEventArg e)
        {
            if (MessageBoxShowEvent != null)
                MessageBoxShowEvent(sender, e);
        }

        private void messageEventHandler_SystemMessageEvent(object sender, MessageEventArg e)
        {
            if (SystemMessageEvent != null)
                SystemMessageEvent(sender, e);
        }

        /// <summary>
        /// Both are assigned after construction; a null EventLogManager turns every event log write
        /// and every logging control into a no-op.
        /// </summary>
        internal ITemperatureMonitor Thermometer { get; set; }
        internal IEventLogManager EventLogManager { get; set; }

        #region properties

        public MessageSpec MessageSpec {
            // Read on every call, so a change in the inner center's spec affects the next log
            // entry.
            get { return _messageEventHandler.MessageSpec; }
        }

        internal bool LogAsEvent {
            get { return this.MessageSpec.LogAsEvent; }
        }

        internal EventLogNameEnum EventLogName {
            get { return this.MessageSpec.EventLogName; }
        }

        internal MessageTypeEnum MessageType {
            get { return this.MessageSpec.Type; }
        }

        internal DateTime DateAndTime {
            get { return DateTime.Now; }
        }

        internal float Temperature {
            // Reads the thermometer on each access and reports 0 when none is assigned; only
            // Operation log entries read it.
            get { return Thermometer != null ? Thermometer.GetTemperature() : 0; }
        }

        #endregion

        #region IMessageCenter

        //log to EventLog and alert GUI
        public void LogMessage(object source, SourceEnum sourceEnum, MessageEnum messageEnum)
        {
            // The forward and the event log write sit in separate try blocks, so a failure in one
            // does not skip the other; either failure is recorded in the Debug log.
            try {
                _messageEventHandler.LogMessage(source, sourceEnum, messageEnum);
            } catch (Exception ex) {
                LogDebugMessage(this, ex);
            }
            try {
                // LogAsEvent, MessageType and EventLogName all come from the current MessageSpec,
                // so together they decide whether and where this message is also recorded.
                if (LogAsEvent)
                    LogMessageToEventLog(
                        sourceEnum.ToString(),
                        messageEnum.ToString(),
                        string.Empty,
                        MessageType,
                        EventLogName);
            } catch (Exception ex) {
                LogDebugMessage(this, ex);
            }
        }

        //log to EventLog and alert GUI
        public void LogMessage(SourceEnum sourceEnum, MessageEnum messageEnum)
        {
            try {
                _messageEventHandler.LogMessage(sourceEnum, messageEnum);
            } catch (Exception ex) {
                LogDebugMessage(this, ex);
            }
            try {
                if (LogAsEvent)
                    LogMessageToEventLog(
                        sourceEnum.ToString(),
                        messageEnum.ToString(),
                        string.Empty,
                        MessageType,
                        EventLogName);
            } catch (Exception ex) {
                LogDebugMessage(this, ex);
            }
        }

        //log to EventLog and alert GUI
        public void LogMessage(SourceEnum sourceEnum, ParamEnum paramEnum, MessageEnum messageEnum)
        {
            try {
                _messageEventHandler.LogMessage(sourceEnum, paramEnum, messageEnum);
            } catch (Exception ex) {
                LogDebugMessage(this, ex);
            }
            try {
                if (LogAsEvent)
                    LogMessageToEventLog(
                        sourceEnum.ToString(),
                        paramEnum.ToString(),
                        messageEnum.ToString(),
                        MessageType,
                        EventLogName);
            } catch (Exception ex) {
                LogDebugMessage(this, ex);
            }
        }

        public void LogMessage(SourceEnum sourceEnum, string paramStr, MessageEnum messageEnum)
        {
            try {
                _messageEventHandler.LogMessage(sourceEnum, paramStr, messageEnum);
            } catch (Exception ex) {
                LogDebugMessage(this, ex);
            }
            try {
                // A null paramStr throws here; the catch records it in the Debug log and no event
                // entry is written.
                if (LogAsEvent)
                    LogMessageToEventLog(
                        sourceEnum.ToString(),
                        paramStr.ToString(),
                        messageEnum.ToString(),
                        MessageType,
                        EventLogName);
            } catch (Exception ex) {
                LogDebugMessage(this, ex);
            }
        }

        //only log to EventLog
        public void LogDebugMessage(object source, System.Exception exception, string myMessage)
        {
            // Not wrapped in try, so an exception from the event log manager reaches the caller;
            // the LogMessage overloads call these methods from their catch blocks.
            LogMessageToEventLog(
                source.ToString(),
                exception.ToString(),
                myMessage,
                MessageTypeEnum.Error,
                EventLogNameEnum.Debug);
        }

        //only log to EventLog
        public void LogDebugMessage(object source, System.Exception exception)
        {
            LogMessageToEventLog(
                source.ToString(),
                exception.ToString(),
                string.Empty,
                MessageTypeEnum.Error,
                EventLogNameEnum.Debug);
        }

        //log debug message as type to DebugLog
        public void LogDebugMessage(object source, string myMessage, MessageTypeEnum type)
        {
            LogMessageToEventLog(
                source.ToString(),
                myMessage,
                string.Empty,
                type,
                EventLogNameEnum.Debug);
        }

        //log keyStroke as Info type to KeyStroke log
        public void LogKeyStroke(SourceEnum sourceEnum, string param, string newValue)
        {
            try {
                // Key strokes go to the KeyStrokes log, which is written back rather than written
                // through.
                LogMessageToEventLog(
                    sourceEnum.ToString(),
                    param,
                    newValue,
                    MessageTypeEnum.Info,
                    EventLogNameEnum.KeyStrokes);
            } catch (Exception ex) {
                LogDebugMessage(this, ex);
            }
        }

        //log keyStroke as Info type to KeyStroke log
        public void LogKeyStroke(SourceEnum sourceEnum, string param)
        {
            try {
                LogMessageToEventLog(
                    sourceEnum.ToString(),
                    param,
                    string.Empty,
                    MessageTypeEnum.Info,
                    EventLogNameEnum.KeyStrokes);
            } catch (Exception ex) {
                LogDebugMessage(this, ex);
            }
        }

        public void LogLockError(string lockErrors, double frequencyInHz)
        {
            //log to eventlog and alert gui.
            try {
                // Forwarded with a fixed HAM source and the PLLUnlock message, with the lock error
                // text as the parameter.
                _messageEventHandler.LogMessage(SourceEnum.HAM, lockErrors, MessageEnum.PLLUnlock);
            } catch (Exception ex) {
                LogDebugMessage(this, ex);
            }
            try {
                // The failure counter is raised before the entry is written, so it counts even
                // when the write then throws.
                if (this.EventLogManager != null)
                    this.EventLogManager.IncrementFailureCounter();
                // For lockErrors "A" at 1000.5 Hz this records source HamSweepCtrl, message
                // "PLLUnlock:A" and second text "1000.5Hz", with the number formatted in the
                // current culture.
                LogMessageToEventLog(
                    "HamSweepCtrl",
                    MessageEnum.PLLUnlock.ToString() + ":" + lockErrors,
                    frequencyInHz + "Hz",
                    MessageType,
                    EventLogName);
            } catch (Exception ex) {
                LogDebugMessage(this, ex);
            }
        }

        //only log to EventLog
        public void LogSCPIMessage(object source, string myMessage)
        {
            LogMessageToEventLog(
                source.ToString(),
                myMessage,
                string.Empty,
                MessageTypeEnum.Info,
                EventLogNameEnum.SCPI);
        }

        #endregion

        #region display UI alert

        //used when a warning display is needed to alert user of action needed and auto closing would not help.
        //For example, notification to user that modules or instrument are not responding.
        public void ShowAsyncMessageBox(string title, string text, int autoCloseDelay, List<string> buttonNames)
        {
            //alert GUI by creating a messagebox window and bring the window on top. it is called async because it returns as soon as it notify all the registered control.
            _messageEventHandler.ShowAsyncMessageBox(title, text, autoCloseDelay, buttonNames);
            // The log entry is written after the forwarded call returns. It uses Gui as source and
            // title and text as its two messages, and goes to the System log; an exception from
            // the forward skips it.
            LogMessageToEventLog(
                SourceEnum.Gui.ToString(),
                title,
                text,
                MessageTypeEnum.Info,
                EventLogNameEnum.System);
        }

        public void ShowMessageBox(string title, string text, int autoCloseDelay, List<string> buttonNames)
        {
            //alert GUI by creating a messagebox window and wait till close.
            _messageEventHandler.ShowMessageBox(title, text, autoCloseDelay, buttonNames);
            // Same logging as the async form, written only once the forwarded call returns.
            LogMessageToEventLog(
                SourceEnum.Gui.ToString(),
                title,
                text,
                MessageTypeEnum.Info,
                EventLogNameEnum.System);
        }

        //used when an alert needed and auto closing is ok.
        //For example, alert to user that instrument setup has been changed to previous state.
        public void ShowMessage(string title, string text, MessageTypeEnum type, DisplayLocationEnum loc)
        {
            _messageEventHandler.ShowMessage(title, text, type, loc);
            // Unlike the message boxes, the caller's type is kept for the System log entry instead
            // of Info.
            LogMessageToEventLog(
                SourceEnum.Gui.ToString(),
                title,
                text,
                type,
                EventLogNameEnum.System);
        }

        /// <summary>
        /// Wait bar calls are only forwarded and leave no event log entry.
        /// </summary>
        public void ShowWaitBar(string message)
        {
            //alert GUI by creating a status window or change existing status window to a status bar and set it on top
            _messageEventHandler.ShowWaitBar(message);
        }

        public void ShowWaitBar(string message, int durationInSeconds)
        {
            //alert GUI by creating a status window and auto close it after durationInSeconds
            _messageEventHandler.ShowWaitBar(message, durationInSeconds);
        }

        public void HideWaitBar()
        {
            _messageEventHandler.HideWaitBar();
        }

        #endregion

        #region logging controls

        public void ResumeLogging(EventLogNameEnum eventLogName)
        {
            // Without a manager nothing was saved, so the suspended flag is left as it is.
            if (EventLogManager == null)
                return;
            // The flag clears for any log name, even one that was never suspended.
            _suspended = false;
            //ResumeLogging only resume the previous logging state, it would not enable the state.
            if (_savedLoggingStatus.ContainsKey(eventLogName))
            {
                // Restores the state saved at suspension. For example, a log that was enabled
                // before SuspendLogging is enabled again, and one that was disabled stays
                // disabled, even if EnableLogging was called meanwhile.
                EventLogManager.GetLog(eventLogName).EnableWrite = _savedLoggingStatus[eventLogName];
                _savedLoggingStatus.Remove(eventLogName);
            }
        }

        public bool SuspendLogging(EventLogNameEnum eventLogName)
        {
            // Returns false and changes nothing when no manager is set or any log is already
            // suspended. For example, after Suspend(Operation), a Suspend(System) call is refused
            // until a ResumeLogging call.
            if (EventLogManager == null || _suspended)
                return false;
            // Saves the current write state so ResumeLogging can put it back; an entry still held
            // for this name is overwritten.
            bool enable = EventLogManager.GetLog(eventLogName).EnableWrite;
            if (_savedLoggingStatus.ContainsKey(eventLogName))
                _savedLoggingStatus[eventLogName] = enable;
            else
                _savedLoggingStatus.Add(eventLogName, enable);
            _suspended = true;
            //SuspendLogging will always disable logging.
            EventLogManager.GetLog(eventLogName).EnableWrite = false;
            return true;
        }

        public void EnableLogging(EventLogNameEnum eventLogName)
        {
            // Sets the state directly without touching the suspension record, so a later
            // ResumeLogging for a suspended log overwrites it.
            if (EventLogManager != null)
            {
                EventLogManager.GetLog(eventLogName).EnableWrite = true;
            }
        }

        public void DisableLogging(EventLogNameEnum eventLogName)
        {
            if (EventLogManager != null)
            {
                EventLogManager.GetLog(eventLogName).EnableWrite = false;
            }
        }

        #endregion

        private void LogMessageToEventLog(string source, string message, string message2, MessageTypeEnum messageType, EventLogNameEnum eventLogName)
        {
            // Without a manager every event log write is dropped silently. Otherwise the message
            // type is cast to the entry type by its numeric value, and the entry is stamped with
            // DateTime.Now.
            if (EventLogManager == null)
                return;
            // Temperature is read and attached only for the Operation log; other logs get a null
            // temperature.
            var entry = new EventLogEntry(DateTime.Now, (EventLogEntryType)messageType, source, (eventLogName == EventLogNameEnum.Operation) ? (float?)Temperature : null, message, message2);
            //Debug and Scpi logs are written through, all other logs are written back.
            if (eventLogName == EventLogNameEnum.Debug || eventLogName == EventLogNameEnum.SCPI)
                EventLogManager.GetLog(eventLogName).WriteThrough(entry);
            else
                EventLogManager.GetLog(eventLogName).WriteBack(entry);
        }
    }
}
