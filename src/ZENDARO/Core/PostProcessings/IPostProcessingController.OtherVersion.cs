using System.Collections.Generic;

namespace ZENDARO.Core.PostProcessings
{
    /// <summary>
    /// Interface that represents a controller for post processing
    ////</summary>
    public interface IPostProcessingController
    {
        /// <summary>
        /// Lock on this object when changing ProcessingList while Execute may run on another
        /// thread.
        /// </summary>
        object SyncLock { get;}

        /// <summary>
        /// List of processing block that needs to get executed
        /// </summary>
        List<IPostProcessingControl> ProcessingList { get; set; }

        /// <summary>
        /// Execute the postprocessing blocks in the processing list
        /// </summary>
        void Execute();

        /// <summary>
        /// Runs the list over the index range from start to stop.
        /// </summary>
        void Execute(int start, int stop);

        /// <summary>
        /// Fill in context and then execute.
        /// </summary>
        void Execute(IApplicationContext context);

        /// <summary>
        /// Make sure to call this method after the processing list is modified.
        /// Method goes set the next processing block so that the logic can
        /// proceeds eventhough after the processing block is turned off
        /// </summary>
        void SetNextProcessingBlock();
    }
}
