/*
 * Wraps a dictionary of options keyed by SystemOptionBit as a read-only, enumerable
 * IAvailableOptions. Lookups, counts and enumeration all pass straight through to that dictionary.
 * OptionFactory builds several of these over the same IOption objects, so an IsInstalled change
 * made through one set shows in every set that holds the option.
 */
using System.Collections;
using System.Collections.Generic;

namespace OptionManager
{
    internal class AvailableOptions : IAvailableOptions
    {
        private readonly IDictionary<SystemOptionBit, IOption> options;

        internal AvailableOptions(IDictionary<SystemOptionBit, IOption> options)
        {
            // Keeps the caller's dictionary reference, so later changes to that dictionary show
            // here.
            this.options = options;
        }

        #region Implementation of IAvailableOptions

        public IOption this[SystemOptionBit key]
        {
            get
            {
                // The underlying dictionary's indexer throws for a key this model lacks; use
                // ContainsKey when a key may be absent.
                return options[key];
            }
        }

        /// <summary>
        /// Gets the enumerator.  Useful for iterating on the list like this:
        /// <code>
        ///     foreach (var op in OptionFactory.Instance().AvailableOptions)
        ///     {
        ///         Console.WriteLine("{0} {1}", op.Description, op.IsInstalled ? "Installed" : "Not Installed");
        ///     }
        /// </code>
        /// </summary>
        /// <returns></returns>
        public IEnumerator<IOption> GetEnumerator()
        {
            // Yields the option objects in the dictionary's value order, not in key order.
            return options.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public int Count
        {
            get
            {
                return options.Count;
            }
        }
        public bool ContainsKey(SystemOptionBit optionKey)
        {
            return options.ContainsKey(optionKey);
        }

        #endregion

    }
}
