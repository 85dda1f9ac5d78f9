/*
 * Queues raw power-meter data and turns each dequeued item into an application context holding the
 * item's Data.
 */
using System.Collections.Generic;

using ZENDARO.Core.DataQueues;
using ZENDARO.Core.Ham;

namespace ZENDARO.PowerMeter
{
    internal class PowerMeterRawTraceDataQueue : AbstractRawTraceDataQueue<IRawMeasurementData>
    {
        internal PowerMeterRawTraceDataQueue()
        {
            OnPreEnqueueData = (obj) =>
            {
                // Throws if the object is not IRawMeasurementData.
                return (IRawMeasurementData)obj;
            };

            OnPostDequeueData = (u, c) =>
            {
                // Reuses a supplied context, creating one only when none is given.
                if (c == null)
                {
                    c = new ApplicationContext();
                }
                c.Context = u.Data;

                return c;
            };
        }

        protected override IEnumerable<Core.IApplicationContext> RawDataStream()
        {
            // Yields only the base's current context.
            yield return ApplicationContext;
        }
    }
}
