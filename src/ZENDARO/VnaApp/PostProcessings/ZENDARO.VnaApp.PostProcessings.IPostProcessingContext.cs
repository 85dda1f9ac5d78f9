#region Using Directives

using System;

using ZENDARO.Common.Extensions;
using ZENDARO.Common.Generic;
using static ZENDARO.Core.MTEnum;
using ZENDARO.Core.PostProcessings;
using ZENDARO.VnaApp.DataQueues;
using ZENDARO.VnaApp.Datas;
using static ZENDARO.VnaApp.IntMTConstants;
using ZENDARO.VnaApp.RatioParamProcessing;
using ZENDARO.VnaApp.Sweeps;
using ZENDARO.VnaApp.Traces;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaHam.ManagedDspTypes; 

#endregion

namespace ZENDARO.VnaApp.PostProcessings
{
    /// <summary>
    /// Trace processing collection context provides PostProcessListt with current context
    /// including sweep/trace context, factory cal context, power context etc. Adding another
    /// post processing or modifying existing one should only affect this context collection without
    /// affecting other code in the system.
    /// </summary>
    public interface IPostProcessingContext
    {
        /// <summary>
        /// Post processing reads its inputs from these properties, so all must be set before OnRun.
        /// </summary>
        IApplicationData ApplicationData { get; set; }

        IVnaPostProcessingParam PostProcessingParam { get; set; }

        ISParamDataCollection SparamData { get; set; }

        IResponseController ResponseController { get; set; }

        IDisplayTraceCollection DisplayTraces { get; set; }

        /// <summary>
        /// Runs the processing with the given controller over numPoints points.
        /// </summary>
        void OnRun(PostProcessingController postProcessingController, Int32 numPoints);
    }
}
