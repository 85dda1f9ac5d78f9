using System;

namespace ZENDARO.Core.PostProcessings
{
    /// <summary>
    /// Represents a single Post-Processing block.
    /// </summary>
    public interface IPostProcessingControl
    {
        /// <summary>
        /// Experimental, may indicate state that this
        /// is an alwyas-on block (always executed).
        /// </summary>
        Boolean IsOn { get; set; }

        /// <summary>
        /// Used for LastProcessing time info for this block on its state just
        /// before dynamic rebuilding of the PostProcessingList.
        /// </summary>
        int LastProcessedIndex { get; set; }

        /// <summary>
        /// Next block that needs to run...ie, if this object
        /// actually ran.
        /// </summary>
        IPostProcessingControl NextProcessingBlock { get; set; }


        /// <summary>
        /// Processing starts at this index. Keep it at or below StopProcessIndex.
        /// </summary>
        int StartProcessIndex { get; set; }

        /// <summary>
        /// The max calculation that may be needed for a this processing
        /// controller.
        /// </summary>
        int StopProcessIndex { get; set; }

        /// <summary>
        /// A type of Read-After-Write-Optimization.  Don't run
        /// the actual processing just inform to that fact that something
        /// needs to be processed.
        /// </summary>
        Boolean NeedRestartSweep { get; }

        /// <summary>
        /// Executing with the given default data member idexing.
        /// </summary>
        void Execute();

        /// <summary>
        /// This method allows specific starting and stopping index 
        /// to be processed.
        /// </summary>
        void Execute(int startIndex, int stopIndex);

        /// <summary>
        /// Runs with a context instead of index bounds.
        /// </summary>
        void Execute(IApplicationContext context);

        /// <summary>
        /// This method rests the defaults know about in this class
        /// when being calculated.
        /// </summary>
        void PerformProcessing();

        void PerformProcessing(IApplicationContext context);

        /// <summary>
        /// Trigger this process block to either shut down, or
        /// go into a background mode.
        /// 
        /// This is only manually triggered by any on the user interaction.
        /// </summary>
        void AbortProcessing();

        /// <summary>
        /// Raised when IsOn changes.
        /// </summary>
        event EventHandler IsOnChangedEvent;
    }
}
