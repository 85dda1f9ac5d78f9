using System.Collections;
using System.Collections.Generic;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.GenericObjects;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Common.Utilities;
using ZENDARO.Core.Ham;

namespace ZENDARO.Core.DataQueues
{
    /// <summary>
    /// Represents this generic type class for raw data queues.
    /// </summary>
    /// <typeparam name="U">
    /// U, the type that the raw data queue will be configured to. It is restricted to be a subclass of ZENDARO.Core.Ham.IRawMeasurementData. Please reference section on implementing generic type parameter constraints.
    /// </typeparam>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1036:OverrideMethodsOnComparableTypes", Justification = "Reviewed. Suppression is OK here.")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "Reviewed. Suppression is OK here.")]
    public class RawTraceDataQueue<U> : AbstractRawTraceDataQueue<U>
        where U : IRawMeasurementData
    {
        /// <summary>
        /// Public constructor defaults the post and pre process methods in the base class.
        /// </summary>
        public RawTraceDataQueue()
            : base()
        {
            // These assignments overwrite the base defaults with equal logic.
            OnPostDequeueData = (u,c) =>
            {
                if (c == null)
                {
                    c = new ApplicationContext();
                }

                c.Context = u.Data;
                return c; 
            };
            OnPreEnqueueData = c =>
            {
                return (U)c;
            };
        }

        /// <summary>
        /// This protected overload method provides an IApplicationData which represent a enumerable (stream) of
        /// the processed items. In this case, a list of floats for the raw trace data.
        /// </summary>
        /// <returns>IApplicationData</returns>
        protected override System.Collections.Generic.IEnumerable<IApplicationContext> RawDataStream()
        {
            // Context must hold a List<float>, or this cast throws. Each value is streamed in its
            // own context.
            var dataItems = (List<float>)this.ApplicationContext.Context;
            foreach (var item in dataItems)
            {
                var streamItem = new ApplicationContext();
                streamItem.Context = item;
                yield return streamItem;
            }
        }
    }
}
