/*
 * Base for hardware calibrations that listens on a raw message queue from construction. When a
 * message carries EndCalEventArgs, it stores the current time and status in ExistingCalInfo and
 * raises CalCompletedEvent with that status; other messages are ignored. Subclasses supply Start
 * and Abort and can signal completion or abort through OnCalComplete and OnCalAbort.
 */
using System;
using ZENDARO.Common.Extensions;
using ZENDARO.Core.MessageQueues;
using ZENDARO.Vna.Events;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaApp.Diagnostics
{
    public abstract class HardwareCal : IHardwareCal
    {
        public HardwareCal(IRawMessageQueue rawMessageQueue)
        {
            rawMessageQueue.OnMessageEvent += rawMessageQueue_OnMessageEvent;
        }

        private void rawMessageQueue_OnMessageEvent(object sender, EventArgs e)
        {
            var endCal = e as EndCalEventArgs;
            if (endCal != null)
            {
                // Replaced before the event fires, so handlers can read the new status.
                ExistingCalInfo = new ExistingCalInfo(DateTime.Now, endCal.CalStatus);
                CalCompletedEvent.Fire(this, endCal.CalStatus);
            }
        }

        public abstract void Start();
        public abstract void Abort();

        public IExistingCalInfo ExistingCalInfo { get; set; }
        public event EventHandler CalCompletedEvent;
        public event EventHandler CalAbortedEvent;

        protected virtual void OnCalComplete(CalStatus calStatus)
        {
            CalCompletedEvent.Fire(this, calStatus);
        }

        protected virtual void OnCalAbort()
        {
            CalAbortedEvent.Fire(this);
        }
    }
}
