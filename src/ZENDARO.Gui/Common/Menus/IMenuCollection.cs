using System.Collections.Generic;

namespace ZENDARO.Gui.Common.Menus
{
    /// <summary>
    /// Interface for IMenuCollection
    /// </summary>
    internal interface IMenuCollection
    {
        /// <summary>
        /// Get Count
        /// </summary>
        int Count { get; }

        /// <summary>
        /// inteface for indexer property
        /// </summary>
        CollapsiblePanel this[object key]
        {
            // The key is object, while MenuCollection is keyed by string. This has the same shape
            // as IApplicationMenuCollection.
            get;
            set;
        }

        /// <summary>
        /// Get the collection of menu
        /// </summary>
        IDictionary<string, CollapsiblePanel> MenuCollection { get; }
    }
}
