using System;
using ZENDARO.Common;
using ZENDARO.Common.Events;
using static ZENDARO.Common.Terminator;

namespace ZENDARO.Gui.Common.Interfaces
{
    /// <summary>
    /// The two indexers map both ways: an int gives the terminator text, and a string gives its
    /// index. TerminatorPrefix takes the same index as the int indexer.
    /// </summary>
    public interface IUnits
    {
        /// <summary>
        /// Returns list of terminators
        /// </summary>
        string[] Terminators { get; }

        /// <summary>
        /// Returns the terminator associated with the index given
        /// </summary>
        /// <param name="index">Index of interest</param>
        /// <returns>Terminator specified</returns>
        string this[int index] { get; }

        /// <summary>
        /// Returns index in terminator list of terminator specified
        /// </summary>
        int this[string key] { get; }

        /// <summary>
        /// Terminators and TerminatorType describe the whole list. TerminatorPrefix is read per
        /// index.
        /// </summary>
        TerminatorType TerminatorType { get; }
        TerminatorPrefix TerminatorPrefix(int index);

        int IValue { get; set; }

        /// <summary>
        /// Event signalling new value selected
        /// </summary>
        event EventHandler<OneParamEventArg<int>> ValueChangedEvent;

        /// <summary>
        /// Event signalling unit clicked
        /// </summary>
        event EventHandler<OneParamEventArg<string>> UnitClickedEvent;
    }
}
