/*
 * Calibration whose Start only raises ActionNeededEvent with the StartSweepView flag; completion
 * comes through the base class's message-queue handler, and Abort does nothing.
 */
using ZENDARO.Common.Extensions;
using ZENDARO.Core.MessageQueues;
using ZENDARO.Vna.Events;
using ZENDARO.VnaApp.Actions;

namespace ZENDARO.VnaApp.Diagnostics
{
    internal class FactoryIFCal : HardwareCal, INotifyAction
    {
        public FactoryIFCal(IRawMessageQueue rawMessageQueue)
            : base(rawMessageQueue)
        {
        }

        public override void Start()
        {
            ActionNeededEvent.Fire(this, IntMTConstants.ActionFlag.StartSweepView);
        }

        public override void Abort()
        {
        }

        public event System.EventHandler ActionNeededEvent;
    }
}
