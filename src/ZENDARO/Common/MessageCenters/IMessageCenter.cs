/*
 * Contract for a central message hub. Callers log debug, coded, keystroke and SCPI messages,
 * request message boxes, status text and a wait bar, and switch logging on or off for one event
 * log at a time. Each display request has an event of the same name below (MessageBoxShowEvent,
 * AsyncMessageBoxShowEvent, MessageShowEvent, the wait bar events), through which listeners
 * receive the same kind of data. Severity, location and message codes come from the enums in
 * Messages.cs.
 */
using System;
using System.Collections.Generic;
using ZENDARO.Common.Events;
using static ZENDARO.SysServices.SSEnum;

namespace ZENDARO.Common.MessageCenters
{               
    public interface IMessageCenter
    {
        MessageSpec MessageSpec { get; }

        #region Log

        /// <summary>
        /// For debug purpose only
        /// </summary>
        /// <param name="source"></param>
        /// <param name="myMessage"></param>
        void LogDebugMessage(object source, Exception exception, string myMessage);

        /// <summary>
        /// For NI error 
        /// </summary>
        /// <param name="source"></param>
        /// <param name="exception"></param>
        void LogDebugMessage(object source, Exception exception);

		/// <summary>
		/// For debug only
		/// </summary>
		/// <param name="source"></param>
		/// <param name="myMessage"></param>
		/// <param name="type"></param>
		void LogDebugMessage(object source, string myMessage, MessageTypeEnum type = MessageTypeEnum.Info);

        /// <summary>
        /// The overloads differ only in context: with or without the sender object, and with a
        /// ParamEnum, a free-text parameter or no parameter naming what the message concerns.
        /// </summary>
        void LogMessage(object source, SourceEnum sourceEnum, MessageEnum messageEnum);

        void LogMessage(SourceEnum sourceEnum, MessageEnum messageEnum);

        void LogMessage(SourceEnum sourceEnum, ParamEnum paramEnum, MessageEnum messageEnum);

        void LogMessage(SourceEnum sourceEnum, string paramStr, MessageEnum messageEnum);

        /// <summary>
        /// The newValue overload also records the value entered; the other records only the
        /// parameter name.
        /// </summary>
        void LogKeyStroke(SourceEnum sourceEnum, string param, string newValue);

        void LogKeyStroke(SourceEnum sourceEnum, string param);

        void LogSCPIMessage(object source, string myMessage);

        #endregion

        #region Display

        /// <summary>
        /// frequencyInHz takes hertz.
        /// </summary>
        void LogLockError(string lockErrors, double frequencyInHz);

        /// <summary>
        /// Has the same arguments as ShowMessageBox, and matches AsyncMessageBoxShowEvent instead
        /// of MessageBoxShowEvent.
        /// </summary>
        void ShowAsyncMessageBox(string title, string text, int autoCloseDelay, List<string> buttonNames);

        void ShowMessageBox(string title, string text, int autoCloseDelay, List<string> buttonNames);

        /// <summary>
        /// When loc is omitted the location is StatusBar, which is also member 0 of
        /// DisplayLocationEnum.
        /// </summary>
        void ShowMessage(string title, string text, MessageTypeEnum type, DisplayLocationEnum loc = DisplayLocationEnum.StatusBar);

        void ResumeLogging(EventLogNameEnum eventLogName);

        /// <summary>
        /// This is the only one of the four logging switches that returns a value; by name it pairs
        /// with ResumeLogging for the same log.
        /// </summary>
        bool SuspendLogging(EventLogNameEnum eventLogName);

        void DisableLogging(EventLogNameEnum eventLogName);

        void EnableLogging(EventLogNameEnum eventLogName);

        void ShowWaitBar(string message);

        /// <summary>
        /// The timed overload takes seconds and matches WaitBarShowWithTimerEvent, whose two
        /// parameters are the message string and that int.
        /// </summary>
        void ShowWaitBar(string message, int durationInSecends);

        /// <summary>
        /// Matches WaitBarHideEvent, which uses plain EventHandler and carries no data.
        /// </summary>
        void HideWaitBar();
        #endregion

        #region Events

        /// <summary>
        /// This event has no display method in this interface; it carries a MessageEventArg.
        /// </summary>
        event EventHandler<MessageEventArg> SystemMessageEvent;

        event EventHandler<MessageBoxEventArg> MessageBoxShowEvent;

        event EventHandler<MessageBoxEventArg> AsyncMessageBoxShowEvent;

        event EventHandler<MessageWindowEventArg> MessageShowEvent;

        event EventHandler<OneParamEventArg<string>> WaitBarShowEvent;

        event EventHandler<TwoParamEventArgs<string, int>> WaitBarShowWithTimerEvent;

        event EventHandler WaitBarHideEvent;

        #endregion
    }          
}
