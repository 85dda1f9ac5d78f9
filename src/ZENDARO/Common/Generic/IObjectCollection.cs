using System;
using System.Collections.Generic;

namespace ZENDARO.Common.Generic
{
    /// <summary>
    /// Note:  This interface is used in conjunction with the 
    /// LazyObjectCreator interface.  This interface represents a
    /// collection of S objects that are keyed by T.
    /// 
    /// Use either a 'List' or a 'Dictionary' for the collection.
    /// </summary>
    /// <see cref="ILazyObjectCreator{T, S}"/>
    public interface IObjectCollection<T, S>
    {
        /// <summary>
        /// Lookups by key go through this dictionary, and the indexer throws if a key is missing.
        /// </summary>
        IDictionary<T, S> Objects { get; }
        object SyncObject { get; }
        int Count { get; }
        IEnumerator<S> GetEnumerator();
        S this[T key] { get; }
        bool TryGetValue(T rvalue, out S iValue);

        /// <summary>
        /// Fills the collection with one object per key by calling the delegate. The collection is
        /// returned so that calls can be chained.
        /// </summary>
        IObjectCollection<T, S> WithCreator(IList<T> keys, Func<S> creatorDelegate);
        IObjectCollection<T, S> WithCreator<TArg1>(IList<T> keys, Func<TArg1, S> creatorDelegate, TArg1 arg1);
        IObjectCollection<T, S> WithCreator<TArg1, TArg2>(IList<T> keys, Func<TArg1, TArg2, S> creatorDelegate, TArg1 arg1, TArg2 arg2);
    }

    /// <summary>
    /// This version has no key type; keys are given as plain objects.
    /// </summary>
    public interface IObjectCollection<S>
    {
        int Count { get; }
        IEnumerator<S> GetEnumerator();
        S this[object key] { get; }
    }
}
