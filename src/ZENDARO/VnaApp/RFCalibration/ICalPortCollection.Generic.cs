using System.Collections;
using System.Collections.Generic;

namespace ZENDARO.VnaApp.RFCalibration
{
    /// <summary>
    /// Cal ports keyed by port number, where T is the type each ICalPort carries; setting the
    /// indexer replaces the port stored under that key.
    /// </summary>
    public interface ICalPortCollection<T>
    {
        /// <summary>
        /// Gets the number of user cal ports in this collection
        /// </summary> 
        int Count { get; }

        /// <summary>
        /// Gets the enumerator of ICalPorts contained in this collection
        /// </summary>
        /// <returns>Enumerator of ICalPorts contained in this collection</returns>
        IEnumerator<ICalPort<T>> GetEnumerator();

        /// <summary>
        /// Indexer to the ICalPorts within this collection by key
        /// </summary>
        /// <param name="key">key for the ICalPort</param>
        /// <returns></returns>
        ICalPort<T> this[MTEnum.PortNumberEnum key] { get; set; }
    }
}
