/*
 * Turns each operator action on the event logs into an event for a subscriber to carry out. The
 * operator itself does no logging work. Actions aimed at one log pass its GuiEnum.EventLogName so
 * the handler knows which log to clear, suspend or resume.
 */
using System;
using System.Collections.Generic;
using ZENDARO.Common.Events;
using ZENDARO.Common.Extensions;
using ZENDARO.Core.CrossCutting;

namespace ZENDARO.VnaGui.View
{
    [NotifyPropertyChanged()]
    internal class EventLogOperator : IEventLogOperator
    {
        #region Events

        public event EventHandler RefreshLogEntryCountEvent;
        public event EventHandler CopyLogsEvent;
        public event EventHandler ClearFailureCounterEvent;
        public event EventHandler<OneParamEventArg<GuiEnum.EventLogName>> ClearLogEvent;
        public event EventHandler<OneParamEventArg<GuiEnum.EventLogName>> SuspendLoggingEvent;
        public event EventHandler<OneParamEventArg<GuiEnum.EventLogName>> ResumeLoggingEvent;

        #endregion

        public int FailureCounter { get; set; }

        /// <summary>
        /// Holds one entry count per log name. Nothing here creates the dictionary, so it stays
        /// null until it is assigned from outside.
        /// </summary>
        public Dictionary<GuiEnum.EventLogName, int> LogEntryCount { get; set; }

        #region Delegating

        /// <summary>
        /// Raising the event is the only effect here. FailureCounter and LogEntryCount change only
        /// if a handler assigns them.
        /// </summary>
        public void RefreshLogEntryCount()
        {
            RefreshLogEntryCountEvent.Fire(this);
        }
        public void CopyLogsToUSB()
        {
            CopyLogsEvent.Fire(this);
        }
        public void ClearFailureCounter()
        {
            ClearFailureCounterEvent.Fire(this);
        }
        public void ClearLog(GuiEnum.EventLogName logName)
        {
            ClearLogEvent.Fire(this,logName);
        }
        public void SuspendLogging(GuiEnum.EventLogName logName)
        {
            SuspendLoggingEvent.Fire(this, logName);
        }
        public void ResumeLogging(GuiEnum.EventLogName logName)
        {
            ResumeLoggingEvent.Fire(this, logName);
        }

        #endregion
    }
}
