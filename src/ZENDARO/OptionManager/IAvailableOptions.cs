using System;
using System.Collections.Generic;

namespace OptionManager
{
    /// <summary>
    /// One model's options. The same IOption instance can appear in several models' views.
    /// </summary>
    public interface IAvailableOptions : IEnumerable<IOption>
    {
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
        IEnumerator<IOption> GetEnumerator();

        /// <summary>
        /// In AvailableOptions a key outside the model throws KeyNotFoundException.
        /// </summary>
        IOption this[SystemOptionBit key] { get; }

        int Count { get; }

        bool ContainsKey(SystemOptionBit optionKey);
    }
}
