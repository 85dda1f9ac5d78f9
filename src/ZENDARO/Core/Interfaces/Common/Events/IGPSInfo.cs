/*
 * A cloneable GPS snapshot: connection and validity flags, fix type, tracked satellites and their
 * IDs, position, altitude and UTC time.
 */
using System;
using System.Collections.Generic;

namespace ZENDARO.Core.Interfaces.Common.Events
{
    public interface IGPSInfo : ICloneable
    {
        Boolean IsConnected { get; }

        Boolean IsValid { get; }

        GPSEnums.FixType FixAvailable { get; }

        Int32 TrackedSatellite { get; }

        List<int> SatelliteIDs { get; }

        IGeoCoordinate Latitude { get; }

        IGeoCoordinate Longitude { get; }

        Single Altitude { get; }

        DateTime UTC { get; }

        /// <summary>
        /// Default is typed as the concrete GPSInfo class, not the interface.
        /// </summary>
        GPSInfo Default { get; }
    }
}
