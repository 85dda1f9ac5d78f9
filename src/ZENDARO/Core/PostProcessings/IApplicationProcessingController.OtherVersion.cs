using System;
using System.Collections.Generic;

namespace ZENDARO.Core.PostProcessings
{
    public interface IApplicationProcessingController
    {
        IPostProcessingController PostProcessingController { get; }

        /// <summary>
        /// Set the processing list
        /// </summary>
        void SetProcessingList(List<IPostProcessingControl> postProcessingBlocks);

        /// <summary>
        /// The callback run with the context; the interface does not say whether Run invokes it.
        /// </summary>
        Action<IApplicationContext> OnRunDelegate { get; }

        /// <summary>
        /// Make sure to clear all outstanding post processing blcoks
        /// </summary>
        void Run(IApplicationContext context);
    }
}
