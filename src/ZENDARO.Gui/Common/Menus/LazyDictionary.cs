using System.Collections;
using System.Collections.Generic;
using ZENDARO.Core.Interfaces.Common.Generic;

namespace ZENDARO.Gui.Common.Menus
{
    /// <summary>
    /// Dictionary whose values are created on first access.
    /// </summary>
    /// <typeparam name="TK">The key type.</typeparam>
    /// <typeparam name="TV">The value type.</typeparam>
    public class LazyDictionary<TK, TV> : IDictionary<TK, TV>
    {
        /// <summary>
        /// The internal store.
        /// </summary>
        private readonly Dictionary<TK, Lazy<TV>> _dict = new Dictionary<TK, Lazy<TV>>();

        /// <summary>
        /// Adds a lazily created value.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The lazy value.</param>
        public void Add(TK key, Lazy<TV> value)
        {
            // Dictionary.Add throws on a duplicate key. The value is not built when it is added.
            _dict.Add(key, value);
        }

        /// <summary>
        /// Adds a value.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        public void Add(TK key, TV value)
        {
            // A duplicate key throws here as well. Use the indexer to replace an existing entry.
            _dict.Add(key, new Lazy<TV>(value));
        }

        /// <summary>
        /// Determines whether the key is present.
        /// </summary>
        /// <param name="key">The key.</param>
        public bool ContainsKey(TK key)
        {
            return _dict.ContainsKey(key);
        }

        /// <summary>
        /// Gets the keys.
        /// </summary>
        public ICollection<TK> Keys
        {
            get { return _dict.Keys; }
        }

        /// <summary>
        /// Removes the entry with the given key.
        /// </summary>
        /// <param name="key">The key.</param>
        public bool Remove(TK key)
        {
            return _dict.Remove(key);
        }

        /// <summary>
        /// Tries to get the value of the given key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        public bool TryGetValue(TK key, out TV value)
        {
            value = default(TV);
            Lazy<TV> lazy;
            bool found = _dict.TryGetValue(key, out lazy);
            if (found)
            {
                // Reading a found entry builds its value. On a miss the out value stays
                // default(TV) and nothing is built.
                value = lazy.Value;
            }
            return found;
        }

        /// <summary>
        /// Gets the values.
        /// </summary>
        public ICollection<TV> Values
        {
            get
            {
                // Every entry is built to fill this list. The list is a copy, so adding to it or
                // removing from it does not change the dictionary.
                var values = new List<TV>(_dict.Count);
                foreach (var lazy in _dict.Values)
                {
                    values.Add(lazy.Value);
                }
                return values;
            }
        }

        /// <summary>
        /// Gets or sets the value of the given key.
        /// </summary>
        /// <param name="key">The key.</param>
        public TV this[TK key]
        {
            get
            {
                // A missing key throws KeyNotFoundException from the inner dictionary before
                // anything is built.
                return _dict[key].Value;
            }
            // Unlike Add, the setter overwrites an existing key without throwing, and the old
            // wrapper is dropped.
            set { _dict[key] = new Lazy<TV>(value); }
        }

        /// <summary>
        /// Adds a key value pair.
        /// </summary>
        /// <param name="item">The item.</param>
        public void Add(KeyValuePair<TK, TV> item)
        {
            Add(item.Key, item.Value);
        }

        /// <summary>
        /// Removes all entries.
        /// </summary>
        public void Clear()
        {
            _dict.Clear();
        }

        /// <summary>
        /// Determines whether the key value pair is present.
        /// </summary>
        /// <param name="item">The item.</param>
        public bool Contains(KeyValuePair<TK, TV> item)
        {
            TV value;
            // To compare, the value for item.Key is built. A missing key gives false without
            // building anything.
            return TryGetValue(item.Key, out value) && EqualityComparer<TV>.Default.Equals(value, item.Value);
        }

        /// <summary>
        /// Copies the entries to an array.
        /// </summary>
        /// <param name="array">The array.</param>
        /// <param name="arrayIndex">The start index.</param>
        public void CopyTo(KeyValuePair<TK, TV>[] array, int arrayIndex)
        {
            // Enumerating builds every value. If the array is too short, IndexOutOfRangeException
            // is thrown after the earlier slots have already been written.
            foreach (var pair in this)
            {
                array[arrayIndex++] = pair;
            }
        }

        /// <summary>
        /// Gets the number of entries.
        /// </summary>
        public int Count
        {
            get { return _dict.Count; }
        }

        /// <summary>
        /// Gets a value indicating whether the dictionary is read only.
        /// </summary>
        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Removes a key value pair.
        /// </summary>
        /// <param name="item">The item.</param>
        public bool Remove(KeyValuePair<TK, TV> item)
        {
            // The pair is removed only when the stored value equals item.Value under the default
            // comparer, and the check builds that value.
            return Contains(item) && _dict.Remove(item.Key);
        }

        /// <summary>
        /// Gets the internal store.
        /// </summary>
        public Dictionary<TK, Lazy<TV>> InternalStore
        {
            // This exposes the Lazy wrappers, so entries can be read or added without building
            // them. Changes made through it act on this dictionary directly.
            get { return _dict; }
        }

        /// <summary>
        /// Returns an enumerator over the entries.
        /// </summary>
        public IEnumerator<KeyValuePair<TK, TV>> GetEnumerator()
        {
            foreach (var pair in _dict)
            {
                // Each value is built only when enumeration reaches it. The order is that of the
                // inner Dictionary.
                yield return new KeyValuePair<TK, TV>(pair.Key, pair.Value.Value);
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
