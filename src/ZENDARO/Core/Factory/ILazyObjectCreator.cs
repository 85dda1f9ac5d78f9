using System;
using System.Linq;
using ZENDARO.VnaApp.Generic;

namespace ZENDARO.Core.Factory
{
    /// <summary>
    /// Interface that represents a lazy loader type of object creator.  
    /// Lazy loading is where an object is only created when it is requsted.
    /// </summary>
    /// <typeparam name="T">Type of object to be loaded</typeparam>
    /// <typeparam name="S">The type of object created</typeparam>
    public interface ILazyObjectCreator<T,S>
    {
        /// <summary>
        /// The current type of the current object
        /// </summary>
        T CurrentType { get; set; }

        /// <summary>
        /// Object collection from the constructor
        /// </summary>
        IObjectCollection<T,S> ObjectCollection { get; }

        /// <summary>
        /// The current object
        /// </summary>
        S CurrentObject { get; }

        /// <summary>
        /// Gets the object that was created if it was not created it will get values eagerly
        /// </summary>
        /// <param name="val">Key that represents a specific object</param>
        /// <returns>Created object</returns>
        S GetObject(T val);

        /// <summary>
        /// Check to see if the object is already created
        /// </summary>
        /// <param name="val">Key</param>
        /// <returns>true if already created</returns>
        bool PeekObject(T val);

    }
}
