/*
 * Declares event log upkeep: a failure counter and per-log entry counts. Refresh, copy to USB,
 * clear, suspend and resume each have an event. The per-log commands take a GuiEnum.EventLogName
 * and their events carry it.
 */
using System;
using System.Collections.Generic;
using ZENDARO.Common.Events;

namespace ZENDARO.VnaGui.View
{
    public interface IEventLogOperator
    {
        int FailureCounter { get; set; }
        /// <summary>
        /// A plain Dictionary, so reading a missing log name with the indexer throws
        /// KeyNotFoundException, and TryGetValue avoids that.
        /// </summary>
        Dictionary<GuiEnum.EventLogName, int> LogEntryCount { get; set; }

        void RefreshLogEntryCount();
        void CopyLogsToUSB();
        void ClearFailureCounter();
        void ClearLog(GuiEnum.EventLogName logName);
        void SuspendLogging(GuiEnum.EventLogName logName);
        void ResumeLogging(GuiEnum.EventLogName logName);

        event EventHandler RefreshLogEntryCountEvent;
        event EventHandler CopyLogsEvent;
        event EventHandler ClearFailureCounterEvent;
        event EventHandler<OneParamEventArg<GuiEnum.EventLogName>> ClearLogEvent;
        event EventHandler<OneParamEventArg<GuiEnum.EventLogName>> SuspendLoggingEvent;
        event EventHandler<OneParamEventArg<GuiEnum.EventLogName>> ResumeLoggingEvent;
    }
}
