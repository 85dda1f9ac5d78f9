/*
 * Declares a cloneable collection of calibration measurements keyed by port, readable through a
 * dictionary, a port indexer, or enumeration.
 */
using System;
using System.Collections.Generic;
using static ZENDARO.Core.MTEnum;

namespace ZENDARO.VnaApp.RFCalibration
{
    /// <summary>
    /// Calibration measurements keyed by port.
    /// </summary>
    public interface ICalMeasurementCollection : ICloneable
    {
        int Count { get; }

        IDictionary< PortNumberEnum, ICalMeasurement> Measurement { get;}
        /// <summary>
        /// This indexer only reads; it has no setter.
        /// </summary>
        ICalMeasurement this[PortNumberEnum key] { get; }
        IEnumerator<ICalMeasurement> GetEnumerator();
    }
}
