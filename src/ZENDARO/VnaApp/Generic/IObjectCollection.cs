/*
 * Declares two read-only collection contracts. The first is indexed by an untyped object key. The
 * second is keyed by a generic type over an exposed IDictionary, adding a lock object, TryGetValue
 * and fluent WithCreator overloads. Those overloads take a list of keys and a factory delegate
 * with zero, one or two arguments. Each returns the collection type, so setup calls can be
 * chained.
 */
using System;
using System.Collections.Generic;

namespace ZENDARO.VnaApp.Generic
{
    /// <summary>
    /// Simple Interface which allows for indexing, and foreach.
    /// </summary>
    /// <typeparam name="S"></typeparam>
    public interface IObjectCollection<S>
    {
        int Count { get; }

        S this[object key] { get; }

        /// <summary>
        /// As with the other collections here, this enumerator supports foreach by pattern only.
        /// </summary>
        IEnumerator<S> GetEnumerator();
    }

    public interface IObjectCollection<T, S>
    {
        int Count { get; }

        /// <summary>
        /// The dictionary is exposed directly, so writes through it bypass WithCreator; SyncObject
        /// is the lock to share when doing so.
        /// </summary>
        IDictionary<T, S> Objects { get; }

        object SyncObject { get; }

        S this[T key] { get; }

        IEnumerator<S> GetEnumerator();

        /// <summary>
        /// This lets callers test for a key without the indexer, whose behaviour on a missing key
        /// this interface does not state.
        /// </summary>
        bool TryGetValue(T rvalue, out S iValue);

        IObjectCollection<T, S> WithCreator(IList<T> keys, Func<S> creatorDelegate);

        IObjectCollection<T, S> WithCreator<TArg1>(
            IList<T> keys, Func<TArg1, S> creatorDelegate, TArg1 arg1);
        
        /// <summary>
        /// Arguments travel beside the delegate instead of being captured. For example,
        /// WithCreator(keys, f, a, b) hands f both a and b.
        /// </summary>
        IObjectCollection<T, S> WithCreator<TArg1, TArg2>(
            IList<T> keys, Func<TArg1, TArg2, S> creatorDelegate, TArg1 arg1, TArg2 arg2);
    }
}
