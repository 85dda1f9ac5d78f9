using System;

namespace ZENDARO.Core.PostProcessings
{
    /// <summary>
    /// Interface for post processing block.  Used to change or manipulate the data.
    /// </summary>
    public interface IPostProcessingControl
    {
        /// <summary>
        /// Raised when IsOn changes, so the controller can relink the chain.
        /// </summary>
        event EventHandler IsOnChangedEvent;
		
        /// <summary>
        /// Starting index in the flat  array that this post processing
        /// Alters.
        /// if this value is negative, then the processing block need to process the
        /// Whole of the sweeps.  It can be used to process interleaved data
        /// </summary>
        int StartProcessIndex { get; set;}

        /// <summary>
        /// End of the flat array that this post processing alters
        /// </summary>
        int StopProcessIndex { get;set; }

        /// <summary>
        /// This processing block needs to process the whole sweeps,
        /// rather than a portion of the sweeps.
        /// </summary>
        bool NeedProcessWholeSweep { get; }

        /// <summary>
        /// Number to be used as the last processed, for Progressive Processor case.
        /// </summary>
        int LastProcessedIndex { get; set; }

        /// <summary>
        /// Implements the processing
        /// </summary>
        void Execute();

        /// <summary>
        /// Implements the processing
        /// </summary>
        void Execute(int startIndex, int stopIndex);

        /// <summary>
        /// Implements a generic processing scheme where an arbitrary data type can get passed into the execute
        /// method.
        /// </summary>
        /// <param name="data"></param>
        void Execute(IApplicationContext context);


        /// <summary>
        /// Allows the post processing block to indicate if it is on or off.  If
        /// The postProcessor is off, it may not execute (depending on the implementation)
        /// </summary>
        bool IsOn { get; set;}

        /// <summary>
        /// Next postprocessing block.  can be null (if this block is the last)
        /// </summary>
        IPostProcessingControl NextProcessingBlock { get; set;}

        /// <summary>
        /// Perform the processing logic within the block.  Called from the Execute method.
        /// In case of progressive processor, it simply executes between the processor's
        /// start/stop range.
        /// </summary>
        void PerformProcessing();

        /// <summary>
        /// Perform the processing logic within the block.  Called from the Execute method.
        /// In case of the progressive processor it executes between the context's start/Stop
        /// range.  If the range is (0 to 0), it executes for whole flat array.  This is currently
        /// implemented the CompensteGD and SmoothGd
        /// </summary>
        void PerformProcessing(IApplicationContext context);


    }
}
