using System;
using System.Collections.Generic;

namespace ZENDARO.Common.Generic
{
    /// <summary>
    /// A collection of S objects keyed by T, kept in a dictionary; the enumerator gives the objects.
    /// </summary>
    public class ObjectCollection<T, S> : IObjectCollection<T, S>
    {
        private readonly Dictionary<T, S> _objects = new Dictionary<T, S>();
        private readonly object _syncObject = new object();

        public IDictionary<T, S> Objects
        {
            get { return _objects; }
        }

        public object SyncObject
        {
            get { return _syncObject; }
        }

        public int Count
        {
            get { return _objects.Count; }
        }

        public IEnumerator<S> GetEnumerator()
        {
            return _objects.Values.GetEnumerator();
        }

        public S this[T key]
        {
            get { return _objects[key]; }
        }

        public bool ContainsKey(T key)
        {
            return _objects.ContainsKey(key);
        }

        public bool TryGetValue(T rvalue, out S iValue)
        {
            return _objects.TryGetValue(rvalue, out iValue);
        }

        /// <summary>
        /// Adds one new object per key, made by the delegate; a key already present gets a new
        /// object in its place.
        /// </summary>
        public IObjectCollection<T, S> WithCreator(IList<T> keys, Func<S> creatorDelegate)
        {
            foreach (var key in keys)
                _objects[key] = creatorDelegate();
            return this;
        }

        public IObjectCollection<T, S> WithCreator<TArg1>(IList<T> keys, Func<TArg1, S> creatorDelegate, TArg1 arg1)
        {
            return WithCreator(keys, () => creatorDelegate(arg1));
        }

        public IObjectCollection<T, S> WithCreator<TArg1, TArg2>(IList<T> keys, Func<TArg1, TArg2, S> creatorDelegate, TArg1 arg1, TArg2 arg2)
        {
            return WithCreator(keys, () => creatorDelegate(arg1, arg2));
        }
    }
}
