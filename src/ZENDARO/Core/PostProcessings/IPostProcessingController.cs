using System;
using System.Collections.Generic;


namespace ZENDARO.Core.PostProcessings
{
    /// <summary>
    /// Holds the ordered list of post-processing blocks. Lock on SyncLock before changing the list.
    /// </summary>
    public interface IPostProcessingController
    {
        List<IPostProcessingControl> ProcessingList { get; set; }
        object SyncLock { get; }

        void Execute();
        void Execute(int start, int stop);
        void Execute(IApplicationContext context);

        /// <summary>
        /// This may only work in the context of doing One PostProcessing
        /// after a sweep, or layering post-processing on top of one another.
        /// (Requires additional logic to incorporate processing, nesting, etc.).
        /// 
        /// Basically, the description is that it performs post-processing,
        /// on processed Post-Processing, basically forming multiple layers
        /// of processing.
        /// </summary>
        void SetNextProcessingBlock();

        /// <summary>
        /// AbortProcessing and ResumeProcessing work as a pair.
        /// </summary>
        void AbortProcessing();



        void ResumeProcessing();

        /// <summary>
        /// Called to rebuild ProcessingList.
        /// </summary>
        Action UpdateProcessingList { get; set; }



    }
}
