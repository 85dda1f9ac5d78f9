/*
 * Maps each port number to a read-write used flag, with a count and enumeration of the flags.
 */
using System.Collections.Generic;
using static ZENDARO.Core.MTEnum;

namespace ZENDARO.VnaApp.RFCalibration
{
    public interface ICalPortUsed
    {
        int Count { get; }
        bool this[PortNumberEnum key] { get; set; }
        IEnumerator<bool> GetEnumerator();
    }
}
