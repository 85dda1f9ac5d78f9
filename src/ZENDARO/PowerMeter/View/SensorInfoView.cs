namespace ZENDARO.PowerMeter.View
{
    /// <summary>
    /// The sensor information.
    /// </summary>
    public class SensorInfoView : ISensorInfoView
    {
        #region [ Properties ]

        /// <summary>
        /// Gets or sets the instrument Model name
        /// </summary>
        public string Model { get; set; }
        /// <summary>
        /// Gets or sets the instrument Serial Number
        /// </summary>
        public string SerialNumber { get; set; }

        /// <summary>
        /// Gets or sets the instrument Firmware Version
        /// e.g. 1.1.28 build: 388
        /// </summary>
        public string FirmwareVersion { get; set; }
        #endregion [ Properties ]
    }
}
