using System;
using System.Collections.Generic;

namespace ZENDARO.Core.Interfaces.Common.Events
{
    /// <summary>
    /// Information on Latitude/Longitude
    /// </summary>
    public class GeoCoordinate : IGeoCoordinate, ICloneable
    {
        #region IGeoCoordinate Members

        /// <summary>
        /// Represents the Hemisphere character indicator of North, South, East, West for latitude/longitude.
        /// </summary>
        /// <value>
        ///   <c>char.</c>
        /// </value>
        public char RefDirection { get; set; }

        /// <summary>
        /// Degree of the Latitude/Longitude coordinates (either N/S or E/W)
        /// N: 00 - 90 | E: 000 - 180
        /// </summary>
        /// <value>
        ///    <c>int.</c>
        /// </value>
        public int Degrees { get; set; }

        /// <summary>
        /// Minutes of the Latitude/Longitude coordinates (either N/S or E/W)
        /// 00 - 59
        /// </summary>
        /// <value>
        ///    <c>int.</c>
        /// </value>
        public int Minutes { get; set; }

        /// <summary>
        /// Seconds of the Latitude/Longitude coordinates (either N/S or E/W)
        /// 00.0000 - 59.9999
        /// </summary>
        /// <value>
        ///    <c>float.</c>
        /// </value>
        public float Seconds { get; set; }

        #endregion

        /// <summary>
        /// Clones Geocoordinate
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // All fields are value types, so this member-wise copy shares no state with the
            // source.
            return new GeoCoordinate() { RefDirection = this.RefDirection, Degrees = this.Degrees, Minutes = this.Minutes, Seconds = this.Seconds };
        }
    }

    /// <summary>
    /// Information relayed from GPS Device
    /// </summary>
    public class GPSInfo : IGPSInfo, ICloneable
    {
        #region IGPSInfo Members

        /// <summary>
        /// Part of GPRMC - Flag for verifying if the data received from GPS device is valid.
        /// Sends Information on if NMEA string is valid (Part of the GPRMC String)
        /// true = valid | false = invalid
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is valid; otherwise, <c>false</c>.
        /// </value>
        public bool IsValid { get; set; }

        /// <summary>
        /// Gets or sets the fix available.
        /// Defined by GPGSA Parameter One
        /// Possible Values
        /// Three Dimensional: 0
        /// Two Dimensional: 1
        /// None: 2
        /// </summary>
        /// <value>
        /// <c>int.</c>
        /// </value>
        public GPSEnums.FixType FixAvailable { get; set; }

        /// <summary>
        /// Number of Satellites Tracked
        /// Defined by GPGSV Parameter Three
        /// Gets or sets the tracked satellite.
        /// </summary>
        /// <value>
        ///   <c>int.</c>
        /// </value>
        public int TrackedSatellite { get; set; }

        /// <summary>
        /// IDs of the satellites in view (by the satellite's PRN number)
        /// If the value is blank in the NMEA string, the value will be -1
        /// Defined by GPGSV n = 1-4
        /// Indices(n + 3)
        /// </summary>
        /// <value>
        /// <c>int list.</c>
        /// </value>
        public List<int> SatelliteIDs { get; set; }

        /// <summary>
        /// Gets or sets the latitude.
        /// Defined by GPRMC, as degree/minutes/seconds value and a hemisphere character indicator.
        /// </summary>
        /// <value>
        /// <c>GeoCoordinates.</c>
        /// </value>
        public IGeoCoordinate Latitude { get; set; }

        /// <summary>
        /// Gets or sets the longitude.
        /// Defined by GPRMC, as degree/minutes/seconds value and a hemisphere character indicator.
        /// </summary>
        /// <value>
        /// <c>GeoCoordinates.</c>
        /// </value>
        public IGeoCoordinate Longitude { get; set; }

        /// <summary>
        /// Gets or sets the altitude.
        /// The altitude is defined as meters above the Sea Level (Mean Sea Level is considered 0)
        /// Defined by GPGGA Paramter Nine
        /// </summary>
        /// <value>
        /// <c>float.</c>
        /// </value>
        public float Altitude { get; set; }

        /// <summary>
        /// Gets or sets the UTC (Greenwhich Mean Time)
        /// Defiend by GPRMC
        /// </summary>
        /// <value>
        /// <c>DateTime.</c>
        /// </value>
        public DateTime UTC { get; set; }

        #endregion

        /// <summary>
        /// Gets or sets a value indicating whether this instance is connected.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is connected; otherwise, <c>false</c>.
        /// </value>
        public bool IsConnected { get; set; }

        /// <summary>
        /// Gets the default GPS data structure.
        /// </summary>
        /// <value>
        /// The default.
        /// </value>
        public GPSInfo Default
        {
            get
            {
                // A new instance is built on every read, so callers can change it without
                // affecting others. The -1 parts, 'Z' direction and year-1900 time stand outside
                // the real ranges and mark data that is missing.
                GPSInfo defaultInfo = new GPSInfo()
                {
                    IsConnected = false,
                    IsValid = false,
                    FixAvailable = GPSEnums.FixType.None,
                    TrackedSatellite = 0,
                    SatelliteIDs = new List<int>(),
                    Latitude = new GeoCoordinate() { RefDirection = 'Z', Degrees = -1, Minutes = -1, Seconds = -1 },
                    Longitude = new GeoCoordinate() { RefDirection = 'Z', Degrees = -1, Minutes = -1, Seconds = -1 },
                    Altitude = 0,
                    UTC = new System.DateTime(1900, 12, 1)
                };
                return defaultInfo;
            }
        }

        #region ICloneable Members

        public object Clone()
        {
            GPSInfo Result = new GPSInfo();
            Result.IsConnected = this.IsConnected;
            Result.IsValid = this.IsValid;
            Result.FixAvailable = this.FixAvailable;
            Result.TrackedSatellite = this.TrackedSatellite;
            // The list is copied so edits to the clone's IDs do not reach the source. A null
            // SatelliteIDs makes this throw ArgumentNullException.
            Result.SatelliteIDs = new List<int>(this.SatelliteIDs);
            // A null Latitude or Longitude makes this cast throw. A coordinate type other than
            // GeoCoordinate turns into null through the 'as' cast.
            Result.Latitude = ((ICloneable)this.Latitude).Clone() as GeoCoordinate;
            Result.Longitude = ((ICloneable)this.Longitude).Clone() as GeoCoordinate;
            Result.Altitude = this.Altitude;
            // Rebuilt from Ticks and Kind, so the clone keeps the UTC/local/unspecified kind.
            Result.UTC = new DateTime(this.UTC.Ticks, this.UTC.Kind);
            return Result;
        }

        #endregion
    }

    public class GPSEnums
    {
        public enum FixType
        {
            /// <summary>
            /// Numeric values follow the fix values listed on FixAvailable; ThreeD must stay 0.
            /// </summary>
            ThreeD = 0,
            TwoD,
            None,
            Full = ThreeD
        };
    }
}
