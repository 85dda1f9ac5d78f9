/*
 * Provides GPS fixes from a serial NMEA receiver through a single lazily created instance.
 * GetEventHandlers creates two named native events and maps them to the attach and detach
 * handlers. Those handlers open or close the GPSSerialPort and raise the .NET attach and detach
 * events. LoadDevice signals the attach event when the registry already reports the receiver.
 * GetGPSInfo reads one buffer from the port, splits it into '$' sentences, keeps those whose
 * checksum matches, and fills a GPSInfo from GPRMC, GPGGA and GPGSA. IsConnected, set by the
 * handlers, gates every read; comPortLock guards open and close, and dataCaptureLock serializes
 * reads.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using PInvoke;
using ZENDARO.Common;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Core.Interfaces.Common.Events;
using ZENDARO.Core.Ham;


namespace ZENDARO.Ham.USBDevices
{
    /// <summary>
    /// Use this class to combine a complete set of GPS data retrieval in one class
    /// </summary>
    internal class GPSReceiver : IHamUSBDevice, IUSBSetup, IGPSDataRetriever
    {
        #region Public Properties and Methods

        public bool IsConnected { get; private set; }
        public string ID { get { return String.Empty; } }
        
        /// <summary>
        /// Created on first access. GPSData reaches the receiver only through this property.
        /// </summary>
        public static IHamUSBDevice Instance { get { return _instance ?? (_instance = new GPSReceiver()); } }

        public void LoadDevice()
        {
            // hEventGpsAttached stays 0 until GetEventHandlers runs, so that call must come first
            // for this signal to reach the attach handler. After signalling, a fixed command
            // sentence is written and one buffer is read.
            if (RegistryHelper.RegistryIndicatesConnection(DeviceType.GPS))
            {
                cPInvoke.SetCoreEvent(hEventGpsAttached);
                WriteSerialData("$PSRF101,0,0,0,0,0,0,12,4*10");
                // The reply is read and discarded.
                GetSerialData();
            }
        }

        public IGPSInfo GetGPSInfo()
        {
            return GPSData.Update();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Guards opening and closing comPort, so the registry lookup and open happen once even
        /// when a read and the attach handler overlap.
        /// </summary>
        private readonly object comPortLock = new object();
                
        private GPSReceiver()
        {
            // The constructor is private, so Instance is the only way to obtain the receiver. The
            // port stays closed until it is first needed.
            comPort = new GPSSerialPort();
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Closes the port. Dispose always passes true.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                CloseComPort();
            }
        }

        /// <summary>
        /// Zero until GetEventHandlers creates the named events.
        /// </summary>
        private nint hEventGpsAttached = 0;
        private nint hEventGpsDetached = 0;

        private static GPSReceiver _instance = null;

        private static class GPSData
        {
            /// <summary>
            /// Serializes whole read-and-parse cycles, so concurrent callers never interleave reads
            /// from the port.
            /// </summary>
            private static readonly object dataCaptureLock = new object();

            public static IGPSInfo Update()
            {
                // Starts from the default, so a disconnected receiver or an exception still yields
                // a result.
                IGPSInfo res = new GPSInfo().Default;
                lock (dataCaptureLock)
                {
                    try
                    {
                        // Nothing is read while disconnected. IsConnected changes only in the
                        // attach and detach handlers.
                        if (Instance.IsConnected)
                        {
                            string rawMeasurement = MakeGpsMeasurement();
                            res = ParseRawGpsData(rawMeasurement);
                            ((GPSInfo) res).IsConnected = Instance.IsConnected;
                        }
                    }
                    catch(Exception E)
                    {
                        // The error is logged and res is returned as it stands, either the default
                        // or the parsed data.
                        MessageCenter.Instance.LogDebugMessage("GPSReceiver::GetGpsData", E);
                    }
                }
                return res;
            }

            private static string MakeGpsMeasurement()
            {
                string rawMeasurement = "";
                try
                {
                    // Read failures become an empty string, which parses to the default result.
                    rawMeasurement = ((GPSReceiver)Instance).GetSerialData();
                }
                catch (Exception) { }
                return rawMeasurement;
            }

            #region GPS Routine

            /*
             $GPGGA - GPGGA is the controlling sentence for GPS data, protocol is able to parse out for comparison
             $GPRMC - GPRMC "Recommended Minimum Specific GNSS Data" for GPS data, protocol is able to parse out for comparison 
             $GPGSV - GPGSV "Satellites In View" is a more detailed list of satellites in view not yet being consumed, protocol is setup to add if needed. 
             */

            private static IGPSInfo ParseRawGpsData(string data)
            {
                // Later sentences in the same buffer overwrite fields set by earlier ones.
                var res = new GPSInfo().Default;

                // Text before the first '$' forms its own block. A sentence cut off before its
                // checksum fails the check, so both are skipped.
                var SentenceBlocks = data.Split('$');

                foreach (var block in SentenceBlocks)
                {
	                string nmeaSentence = block;
	                // The split includes the checksum, so the last field carries "*hh". Field 0 is
	                // the sentence name without the '$'.
	                string[] values = nmeaSentence.Split(',');

	                /* parse only valid sentences */

	                if (IsChecksumValid(ref nmeaSentence))
	                {
		                switch (values[0])
		                {
		                    case "GPRMC":
                                try
                                {
                                    // GPRMC needs 12 or 13 fields and non-empty time (1), latitude
                                    // (3, 4), longitude (5, 6) and date (9); otherwise the
                                    // sentence is skipped.
                                    if (values.Length != 12 && values.Length != 13 ||
                                        values[9] == "" || values[1] == "" ||
                                        values[3] == "" || values[4] == "" ||
                                        values[5] == "" || values[6] == "")
                                    {
                                        break;
                                    }
                                    // Only status "A" is accepted; any other status skips the
                                    // sentence.
                                    bool isFixValid = values[2] == "A" ? true : false;
                                    if (!isFixValid)
                                        break;

                                    // IsValid is set before the time and coordinates are parsed,
                                    // so it stays true if those parses throw.
                                    res.IsValid = isFixValid;

                                    DateTime utc;
                                    int degrees;
                                    IGeoCoordinate latitude = null;
                                    IGeoCoordinate longitude = null;

                                    // The date field is ddmmyy and the time field hhmmss. The year
                                    // gets a "20" prefix and fractional seconds are ignored, so
                                    // time "123519.00" gives 12:35:19.
                                    utc = new DateTime(Convert.ToInt32("20" + values[9].Substring(4, 2)),
                                                       Convert.ToInt32(values[9].Substring(2, 2)),
                                                       Convert.ToInt32(values[9].Substring(0, 2)),
                                                       Convert.ToInt32(values[1].Substring(0, 2)),
                                                       Convert.ToInt32(values[1].Substring(2, 2)),
                                                       Convert.ToInt32(values[1].Substring(4, 2)),
                                                       DateTimeKind.Utc);
                                    res.UTC = utc;

                                    // Latitude is ddmm.mmmm: "4807.038" gives 4807 / 100 = 48
                                    // degrees, minutes "07" = 7, and 0.038 × 60 = 2.28 seconds.
                                    // Each coordinate has its own try, so a bad latitude does not
                                    // stop the longitude parse.
                                    try
                                    {
                                        /* Latitude N/S parse */
                                        degrees = Convert.ToInt32(Convert.ToSingle(values[3], CultureInfo.InvariantCulture)) / 100;
                                        var parts = values[3].Split('.');
                                        latitude = new GeoCoordinate()
                                                   {
                                                       RefDirection = Convert.ToChar(values[4]),
                                                       Degrees = degrees,
                                                       Minutes = Convert.ToInt32(parts[0].Substring(2, 2)),
                                                       Seconds = Convert.ToSingle("0." + parts[1], CultureInfo.InvariantCulture) * 60
                                                   };
                                        res.Latitude = latitude;
                                    }
                                    catch (Exception){}

                                    // Longitude is dddmm.mmmm, so minutes come from characters
                                    // 3-4: "01131.000" gives 11 degrees, 31 minutes, 0 seconds.
                                    try
                                    {
                                        /* Longitude E/W parse */
                                        degrees = Convert.ToInt32(Convert.ToSingle(values[5], CultureInfo.InvariantCulture)) / 100;
                                        var parts = values[5].Split('.');
                                        longitude = new GeoCoordinate()
                                                    {
                                                        RefDirection = Convert.ToChar(values[6]),
                                                        Degrees = degrees,
                                                        Minutes = Convert.ToInt32(parts[0].Substring(3, 2)),
                                                        Seconds = Convert.ToSingle("0." + parts[1], CultureInfo.InvariantCulture) * 60
                                                    };
                                        res.Longitude = longitude;
                                    }
                                    catch (Exception){}
                                }
                                catch (Exception){}
		                        break;
		                    case "GPGGA":
                                try
                                {
                                    // GPGGA needs exactly 15 fields, with satellite count (7) and
                                    // altitude (9) present.
                                    if (values.Length != 15 || values[7] == "" || values[9] == "")
                                    {
                                        break;
                                    }

                                    // If field 6 is not an integer, the exception skips the rest
                                    // of this sentence and leaves satellites and altitude unset.
                                    Convert.ToInt32(values[6]);

                                    // GPGSA below uses this count, so satellite IDs are collected
                                    // only when a GPGGA came earlier in the same buffer.
                                    res.TrackedSatellite = Convert.ToInt32(values[7]);
                                    res.Altitude = Convert.ToSingle(values[9], CultureInfo.InvariantCulture);
                                    if (values[11] != "")
                                    {
                                        float adjustedAltitude = res.Altitude;
                                        adjustedAltitude += Convert.ToSingle(values[11], CultureInfo.InvariantCulture);
                                    }
                                }
                                catch (Exception){}

		                        break;
		                    case "GPGSA":
                                try
                                {
                                    // GPGSA needs exactly 18 fields and a fix mode in field 2.
                                    // Modes other than 1-3 leave FixAvailable unchanged.
                                    if (values.Length != 18 || values[2] == "")
                                    {
                                        break;
                                    }

                                    int fixMode = Convert.ToInt32(values[2]);
                                    switch (fixMode)
                                    {
                                        case 1:
                                            res.FixAvailable = GPSEnums.FixType.None;
                                            break;
                                        case 2:
                                            res.FixAvailable = GPSEnums.FixType.TwoD;
                                            break;
                                        case 3:
                                            res.FixAvailable = GPSEnums.FixType.ThreeD;
                                            break;
                                    }

                                    // Reads TrackedSatellite ID fields starting at field 3,
                                    // skipping empty ones; for example, 5 tracked reads fields
                                    // 3-7. An index past the last field throws, and the IDs
                                    // already added are kept.
                                    if (res.TrackedSatellite != 0)
                                    {
                                        res.SatelliteIDs = new List<int>();
                                        for (int i = 0; i < Convert.ToInt32(res.TrackedSatellite); i++)
                                        {
                                            if (values[3 + i] == "") continue;
                                            res.SatelliteIDs.Add(Convert.ToInt32(values[3 + i]));
                                        }   
                                    }
                                }
                                catch (Exception) { }

		                        break;
		                }
	                }
                }

                return res;
            }

            /// <summary>
            /// Returns true when the hex digits after '*', with trailing whitespace trimmed, equal
            /// the computed checksum. The comparison is case-sensitive against uppercase digits.
            /// Without a '*', IndexOf gives -1 and the whole sentence is compared.
            /// </summary>
            private static bool IsChecksumValid(ref string sentence)
            {
                bool error = false;

                string gps_checksum = GetChecksum(sentence);
                string nmea_checksum = sentence.Substring(
                    sentence.IndexOf("*") + 1).TrimEnd();

                if (gps_checksum == nmea_checksum)
                    error = true;

                return error;
            }

            /// <summary>
            /// XORs every character up to the first '*', ignoring '$', and formats the result as
            /// two uppercase hex digits. For example, "AB*" gives 0x41 ^ 0x42 = 0x03, returned as
            /// "03".
            /// </summary>
            private static string GetChecksum(string sentence)
            {
                bool finished = false;
                int checksum = 0;

                foreach (char key in sentence)
                {
	                if (finished)
	                {
		                break;
	                }
	                switch (key)
	                {
		                case '$':
			                break;
		                case '*':
			                finished = true;
			                break;
		                default:
			                if (checksum == 0)
			                {
				                checksum = Convert.ToByte(key);
			                }
			                else
			                {
				                checksum = checksum ^ Convert.ToByte(key);
			                }
			                break;
	                }
                }

                return checksum.ToString("X2");
            }

            #endregion
        }

        public void StopBackgroundServices()
        {
        }

        #endregion

        #region Private Fields

        private readonly GPSSerialPort comPort;

        #endregion

        #region Private Methods

        #region From the MsgService - that may need to be correct

        /// <summary>
        /// Port settings are applied only while the port is closed; an already open port is reused
        /// unchanged. With no registry entry the open is attempted with an empty name, and the
        /// result is whatever IsOpen then reports.
        /// </summary>
        private bool OpenComPort()
        {
            lock (comPortLock)
            {
                if (!comPort.IsOpen)
                {
                    comPort.PortName = GetGpsComPort();
                    // Each read asks for at most 512 bytes, replacing the port's default buffer
                    // size.
                    comPort.NumberOfBytesToRead = 512;
                    comPort.BaudRate = 4800;
                    comPort.Open();
                }
            }

            return comPort.IsOpen;
        }

        private string GetGpsComPort()
        {
            var gpsComPort = RegistryHelper.GetComPortInfoFromRegistry(DeviceType.GPS);

            // Empty string when the registry has no entry.
            return gpsComPort != null ? gpsComPort.Value.PortName : string.Empty;
        }

        private void CloseComPort()
        {
            lock (comPortLock)
            {
                if (comPort.IsOpen)
                {
                    comPort.Close();
                }
            }
        }

        #endregion

        #region Implementing IHamUSBDevice

        private EventHandler deviceAttachedEvent;
        private EventHandler deviceDetachedEvent;

        /// <summary>
        /// Add and remove are synchronized on the instance, so subscriptions from different threads
        /// cannot drop handlers.
        /// </summary>
        public event EventHandler DeviceAttachedEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)] add { deviceAttachedEvent += value; }
            [MethodImpl(MethodImplOptions.Synchronized)] remove { deviceAttachedEvent -= value; }
        }

        public event EventHandler DeviceDetachedEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)] add { deviceDetachedEvent += value; }
            [MethodImpl(MethodImplOptions.Synchronized)] remove { deviceDetachedEvent -= value; }
        }

        /// <summary>
        /// Creates auto-reset, initially unsignalled named events and maps each handle to the
        /// handler for its signal. Calling again replaces the stored handles.
        /// </summary>
        public Dictionary<nint, Action> GetEventHandlers()
        {
            hEventGpsAttached = cPInvoke.CreateEvent(System.IntPtr.Zero, false, false, "GPS-ATTACHED");
            hEventGpsDetached = cPInvoke.CreateEvent(System.IntPtr.Zero, false, false, "GPS-DETACHED");

            var res = new Dictionary<nint, Action>();
            res.Add(hEventGpsAttached, OnGPSAttached);
            res.Add(hEventGpsDetached, OnGPSDetached);
            return res;
        }

        private void OnGPSAttached()
        {
            // Set before the subscriber check, so with no subscriber the receiver still counts as
            // connected and the port opens on the first read.
            IsConnected = true;
            if (deviceAttachedEvent != null)
            {
                try
                {
                    // The attach event is raised only after the port opens. The finally makes
                    // IsConnected match the real port state, for example false if the open failed
                    // or threw.
                    if (OpenComPort())
                    {
                        var data = new UsbCdcConnectEventArgs(Convert.ToInt32(IsConnected),
                                                              UsbCdcConnectEventArgs.DeviceTypeEnum.GPS,
                                                              string.Empty);
                        deviceAttachedEvent(this, data);
                    }
                }
                catch (Exception E)
                {
                    MessageCenter.Instance.LogDebugMessage("GPSReceiver::OnGPSAttached", E);
                }
                finally
                {
                    IsConnected = comPort.IsOpen;
                }
            }
        }

        private void OnGPSDetached()
        {
            // Cleared first so GPSData.Update stops reading. The port is closed and the event
            // raised only when someone has subscribed.
            IsConnected = false;
            if (deviceDetachedEvent != null)
            {
                try
                {
                    CloseComPort();
                }
                catch (Exception E)
                {
                    MessageCenter.Instance.LogDebugMessage("GPSReceiver::OnGPSDetached-CloseComPort", E);
                }
                // Raised even if closing failed, carrying IsConnected as 0.
                try
                {
                    var data = new UsbCdcConnectEventArgs(Convert.ToInt32(IsConnected),
                                                          UsbCdcConnectEventArgs.DeviceTypeEnum.GPS,
                                                          string.Empty);
                    deviceDetachedEvent(this, data);
                }
                catch (Exception E)
                {
                    MessageCenter.Instance.LogDebugMessage("GPSReceiver::OnGPSDetached", E);
                }
            }
        }

        #endregion
        
        /// <summary>
        /// Opens the registry's port on demand; returns an empty string when the port still cannot be
        /// opened.
        /// </summary>
        public string GetSerialData()
        {
            OpenComPort();

            return comPort.IsOpen ? comPort.ReadLine() : String.Empty;
        }

        /// <summary>
        /// False when the port cannot be opened or the write fails. It uses the same on-demand open
        /// as GetSerialData.
        /// </summary>
        public bool WriteSerialData(string data)
        {
            OpenComPort();

            return comPort.IsOpen && comPort.WriteData(data);
        }

        #endregion
    }
}
