using System;
using System.Collections.Generic;

namespace ZENDARO.VnaApp.PostProcessings
{
    /// <summary>
    /// A single post processing entry, switched on or off by key within an
    /// IPostProcessingCollection.
    /// </summary>
    public interface IPostProcessing
    {
        /// <summary>
        /// Gets/Sets the IsOn Status            
        /// </summary>
        bool IsOn { get; set; }

        /// <summary>
        /// Event to be raised when IsOn changes        
        /// </summary>
        event EventHandler IsOnChangedEvent;
    }

    public interface IPostProcessingCollection
    {
        /// <summary>
        /// Indexer to the IPostProcessing within this collection by key
        /// </summary>
        /// <param name="key">name of the post processing</param>
        /// <returns></returns>
        IPostProcessing this[object key] { get; set; }
       }

    /// <summary>
    /// One block in a chain of post processing; blocks link through NextProcessingBlock, so a block
    /// set to null ends the chain.
    /// </summary>
    public interface IPostProcessingControl
    {
        /// <summary>
        /// Gets/sets the post processing ON/OFF status   
        /// </summary>
        bool IsOn { get; set; }

        /// <summary>
        /// Gets/sets the point index that is last processed
        /// </summary>
        int LastProcessedIndex { get; set; }

        /// <summary>
        /// Gets/sets the next processing block linked to the post processing block
        /// </summary>
        IPostProcessingControl NextProcessingBlock { get; set; }

        /// <summary>
        /// Gets the post process parameters
        /// </summary>
        IPostProcessingParam ProcessingParams { get; }

        /// <summary>
        /// Gets/sets the start index for post processing
        /// </summary>
        int StartProcessIndex { get; set; }

        /// <summary>
        /// Gets/sets the stop index for post processing
        /// </summary>
        int StopProcessIndex { get; set; }

        /// <summary>
        /// Gets if this post processing needs to process the whole sweep instead of just the changed index
        /// </summary>
        bool NeedProcessWholeSweep { get; }

        /// <summary>
        /// Executed post processing function defined (over whole sweep)
        /// </summary>
        void Execute();

        /// <summary>
        /// Executed post processing function defined (over a partial sweep)
        /// </summary>
        /// <param name="startIndex">Start point index</param>
        /// <param name="stopIndex">Stop point index</param>
        void Execute(int startIndex, int stopIndex);

        /// <summary>
        /// Performs defined post processing function
        /// </summary>
        void PerformProcessing();
    }

    /// <summary>
    /// Interface defining a post processing controller which execute the saved list of post processing blocks
    /// in the controller
    /// </summary>
    public interface IPostProcessingController
    {
        /// <summary>
        /// Gets/sets the list of post processings to execute
        /// </summary>
        List<IPostProcessingControl> ProcessingList { get; set; }

        /// <summary>
        /// Gets the locking object used for synchronization
        /// </summary>
        object SyncLock { get; }

        /// <summary>
        /// Executes all post processings in the controller
        /// </summary>
        void Execute();

        /// <summary>
        /// Executes all post processings in the controller
        /// </summary>
        /// <param name="start">Start point for post processing</param>
        /// <param name="stop">Stop point for post processing</param>
        void Execute(int start, int stop);

        /// <summary>
        /// Sets the pointer for the next post processing block to execute
        /// </summary>
        void SetNextProcessingBlock();
    }

    /// <summary>
    /// Provides the interface for passing data in-out of the PostProcessing framework
    /// </summary>
    public interface IPostProcessingParam
    {
        /// <summary>
        /// Gets/sets the exact number of points the frequency segment has for post processing
        /// </summary>
        int ApplicationNumPoints { get; set; }

        /// <summary>
        /// Gets/sets the boolean to perform sweep synchronization check
        /// </summary>
        bool CheckSynchronized { get; set; }

        /// <summary>
        /// Gets/sets the sweep count needed to complete a channel
        /// </summary>
        int ChSweepCountNeeded { get; set; }

        /// <summary>
        /// Gets/sets the driving port number for post processing
        /// </summary>
        MTEnum.PortNumberEnum CurrentDrivingPort { get; set; }

        /// <summary>
        /// Gets/sets the total measurement count needed to complete measurement within the channel
        /// </summary>
        int FinalDataSweepCount { get; set; }

        /// <summary>
        /// Gets the measurement status bit
        /// </summary>
        ushort MeasBit { get; }

        /// <summary>
        /// Gets/sets the param identifier for identifying the measurement invoked the post processing
        /// </summary>
        MTEnum.MTMeasParam MeasTranslationParam { get; set; }

        /// <summary>
        /// Gets/sets the current data body index for display switch
        /// </summary>
        int PointIndex { get; set; }

        /// <summary>
        /// Gets/sets the start index of the data post processed
        /// </summary>
        int StartIndex { get; set; }

        /// <summary>
        /// Gets/sets the stop index of the data post processed
        /// </summary>
        int StopIndex { get; set; }

        /// <summary>
        /// Gets/sets the current finished sweep count
        /// </summary>
        int SweepCount { get; set; }

        /// <summary>
        /// Gets/sets the boolean to enable display synchronization in post processing
        /// </summary>
        bool SynchronizeDisplay { get; set; }

        /// <summary>
        /// Gets the post processing locking object for syncronization
        /// </summary>
        object SyncObject { get; }

        /// <summary>
        /// Gets/sets the exact total number of points of the sweep setting for post processing
        /// </summary>
        int TotalNumPoints { get; set; }

        /// <summary>
        /// Explicitly tells the point of final measurement sweep has finished
        /// </summary>
        void FinalDataEndOfSweep();

        /// <summary>
        /// Event raised at the end of a channel	
        /// </summary>
        event EventHandler ChEndSweepEvent;

        /// <summary>
        /// Event raised at the end of a sweep            
        /// </summary>
        event EventHandler EndSweepEvent;

        /// <summary>
        /// Event raised at the end of multiple measurement sweeps
        /// </summary>
        event EventHandler FinalDataEndSweepEvent;

        /// <summary>
        /// Event raised at the beginning of every new measurement sweep
        /// </summary>
        event EventHandler SweepRestartEvent;

        /// <summary>
        /// Event raised to notify display synchronization
        /// </summary>
        event EventHandler SynchronizeDisplayEvent;
    }
    
}
