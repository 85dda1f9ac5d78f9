/*
 * Holds one calibration measurement per port in a dictionary keyed by port, and can deep-copy
 * itself. The constructors either leave it empty, fill ports 0 through maxNumPorts-1, or fill a
 * single given port, and each slot gets a new CalMeasurement. Measurement exposes the live
 * dictionary, so Count, the indexer, enumeration and Clone all work on that same map.
 */
using System;
using System.Collections.Generic;
using static ZENDARO.Core.MTEnum;

namespace ZENDARO.VnaApp.RFCalibration
{
    /// <summary>
    /// CalMeasurementCollection is a collection of CalMeasurement for each cal port.
    /// This object is managed by CalRepository class.
    /// </summary>
    internal class CalMeasurementCollection: ICalMeasurementCollection, ICloneable
    {
        #region Field Declaration
        private readonly Dictionary<PortNumberEnum, ICalMeasurement> _measurements;
        #endregion

        #region Constructor
        public CalMeasurementCollection()
        {
            _measurements = new Dictionary<PortNumberEnum, ICalMeasurement>();
        }

        /// <summary>
        /// The count is also the dictionary's capacity hint, and a negative value makes the
        /// Dictionary constructor throw ArgumentOutOfRangeException.
        /// </summary>
        public CalMeasurementCollection(Int32 maxNumPorts)
        {
            _measurements = new Dictionary<PortNumberEnum, ICalMeasurement>(maxNumPorts);

            CreateCollection(maxNumPorts);
        }

        public CalMeasurementCollection(PortNumberEnum calPort)
        {
            _measurements = new Dictionary<PortNumberEnum, ICalMeasurement>();

            CreateCollection(calPort);
        }
        #endregion

        #region Methods
        private void CreateCollection(Int32 maxNumPorts)
        {
            for (int i = 0; i < maxNumPorts; ++i)
            {
                // The loop index is cast straight to the port enum, so maxNumPorts 2 gives keys
                // (PortNumberEnum)0 and (PortNumberEnum)1, and zero gives an empty collection.
                _measurements.Add((PortNumberEnum)i, new CalMeasurement());
            }
        }

        private void CreateCollection(PortNumberEnum calPort)
        {
            _measurements.Add(calPort, new CalMeasurement());
        }
        #endregion

        #region Properties
        public IDictionary<PortNumberEnum, ICalMeasurement> Measurement
        {
            get
            {
                return _measurements;
            }
        }

        public Int32 Count
        {
            get { return Measurement.Count; }
        }
        #endregion

        #region Indexers
        public ICalMeasurement this[PortNumberEnum key]
        {
            // The getter throws KeyNotFoundException for a port that has no entry, while the
            // setter adds the port or replaces its entry.
            get { return Measurement[key]; }
            set { Measurement[key] = value; }
        }
        #endregion

        #region IEnumerator interface Implementation
        public IEnumerator<ICalMeasurement> GetEnumerator()
        {
            return Measurement.Values.GetEnumerator();
        }
        #endregion

        #region ICloneable Interface Implementation
        public object Clone()
        {
            // The empty constructor is used so that no default entries collide with the copied
            // keys on Add.
            CalMeasurementCollection clonable = new CalMeasurementCollection();
            foreach (var cp in _measurements)
            {
                // Each measurement is cloned rather than shared; if a Clone result is not an
                // ICalMeasurement, the `as` cast stores null for that port.
                clonable.Measurement.Add(cp.Key, cp.Value.Clone() as ICalMeasurement);
            }

            return clonable;
        }
        #endregion
    }
}
