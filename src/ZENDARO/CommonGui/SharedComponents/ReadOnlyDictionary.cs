/*
 * Wraps an existing dictionary and exposes it as an IDictionary in which reads go to the wrapped
 * instance and every mutating member throws NotSupportedException. The constructor keeps a
 * reference to the source rather than a copy, so later changes made through the source show up
 * here. Keys and Values are the exception: each call returns a fresh snapshot. The mutators are
 * explicit interface members, so they are hidden on the concrete type and can only be reached
 * through an IDictionary or ICollection reference.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;


namespace ZENDARO.CommonGui.SharedComponents
{
	/// <summary>
	/// ReadOnlyDictionary.
	/// </summary>
	public sealed class ReadOnlyDictionary<TKey, TValue> :
	IDictionary<TKey, TValue>
	{
		// Methods
		public ReadOnlyDictionary (IDictionary <TKey, TValue> source)
		{
			// Only the reference is stored. A null source is accepted here and fails with a
			// NullReferenceException on first use.
			this._dictionary = source;
		}

		/// <summary>
		/// Yields each pair of the source in the source's own order, so callers never hold the
		/// source's enumerator object directly.
		/// </summary>
		public IEnumerator <KeyValuePair <TKey, TValue>> GetEnumerator ()
		{
			foreach (KeyValuePair <TKey, TValue> kv in this._dictionary)
				yield return kv;
		}

		public bool ContainsKey (TKey key)
		{
			return this._dictionary.ContainsKey (key);
		}

		public bool TryGetValue (TKey key, out TValue value)
		{
			return this._dictionary.TryGetValue (key, out value);
		}

		public bool Contains (KeyValuePair <TKey, TValue> item)
		{
			return this._dictionary.Contains (item);
		}

		public void CopyTo (KeyValuePair <TKey, TValue>[] array, int arrayIndex)
		{
			this._dictionary.CopyTo (array, arrayIndex);
		}

		// Properties
		public TValue this[TKey key] {
			get {
				return this._dictionary[key];
			}
		}

		public ICollection <TKey> Keys {
			get {
				// Copies the keys into a new list on every call. The result does not follow later
				// source changes, and each call costs time proportional to Count.
				return new ReadOnlyCollection <TKey> (new List <TKey> (this._dictionary.Keys));
			}
		}

		public ICollection <TValue> Values {
			get {
				return new ReadOnlyCollection <TValue> (new List <TValue> (this._dictionary.Values));
			}
		}

		public int Count {
			get {
				return this._dictionary.Count;
			}
		}

		/// <summary>
		/// Always true, because it describes this wrapper, whether or not the source itself is
		/// writable.
		/// </summary>
		public bool IsReadOnly {
			get {
				return true;
			}
		}

		// Explicit Interface Methods
		void IDictionary<TKey, TValue>.Add (TKey key, TValue value)
		{
			// Throws whenever it is reached through the interface.
			throw new NotSupportedException ();
		}

		bool IDictionary<TKey, TValue>.Remove (TKey key)
		{
			throw new NotSupportedException ();
		}

		// Explicit Interface Properties
		TValue IDictionary<TKey, TValue>.this[TKey key] {
			get {
				// Delegates to the public indexer, so a missing key throws whatever the source
				// throws.
				return this[key];
			}
			set {
				throw new NotSupportedException ();
			}
		}
		// Methods

		void ICollection<KeyValuePair<TKey, TValue>>.Add (KeyValuePair <TKey, TValue> item)
		{
			throw new NotSupportedException ();
		}

		bool ICollection<KeyValuePair<TKey, TValue>>.Remove (KeyValuePair <TKey, TValue> item)
		{
			throw new NotSupportedException ();
		}

		void ICollection<KeyValuePair<TKey, TValue>>.Clear ()
		{
			throw new NotSupportedException ();
		}

		IEnumerator IEnumerable.GetEnumerator ()
		{
			// Non-generic enumeration reuses the generic iterator.
			return GetEnumerator ();
		}

		// Fields
		private IDictionary<TKey, TValue> _dictionary;
	}
}
