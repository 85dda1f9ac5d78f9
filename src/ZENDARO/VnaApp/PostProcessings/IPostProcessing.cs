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
    
}
