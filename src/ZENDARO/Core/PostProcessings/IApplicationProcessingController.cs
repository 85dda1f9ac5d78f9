using System;

namespace ZENDARO.Core.PostProcessings
{
    /// <summary>
    /// Runs the post-processing steps for one application.
    /// </summary>
    public interface IApplicationProcessingController
    {
        IPostProcessingController PostProcessingController { get; }

        /// <summary>
        /// This delegate is used to connect to 
        /// the input data object and allows
        /// the caller to perform a 'Run' without 
        /// knowledge of what actual specific object is
        /// needed.
        /// </summary>
        Action<IApplicationContext> OnRunDelegate { get; }

        /// <summary>
        /// This formality allows the application controller to
        /// perform State updates into its contained ProcessingList.
        /// </summary>
        void Run(IApplicationContext context);
        
        void RefreshingProcessingList();
        
        void AbortProcessing();
        
        void ResumeProcessing();

        /// <summary>
        /// Raised when the processing list has to be rebuilt.
        /// </summary>
        event EventHandler RefreshingProcessingListNeededEvent;
    }
}
