using System;

namespace ZENDARO.VnaApp.Diagnostics {
    /// <summary>
    /// Records the last logged calibration on/off state together with when it was logged.
    /// </summary>
    public class ExistingCalInfo : IExistingCalInfo {
        #region Constructors
        /// <summary>Sets the calibration status information members.</summary>
        /// <param name="dateTime">A DateTime object.</param>
        /// <param name="calStatus">The cal on or off flag.
        /// If calStatus equals CalOn, the VNA as of the timeStamp time has cal on.
        /// If now the cal status does not equal CalOn, then cal may or may not be on now.
        /// If calStatus equals CalOff, the VNA has been unknown calstatus since the time stamp.
        /// The cal status may or may not be on now.</param>    
        /// <exception cref="None"/>
        public ExistingCalInfo( DateTime dateTime, VnaEnum.CalStatus calStatus ) {
            // The caller supplies the time here, while LogCalStatus always stamps the current
            // local time.
            TimeStamp = dateTime;
            CalStatus = calStatus;
        }

        /// <summary>
        /// Leaves TimeStamp at DateTime.MinValue and CalStatus at the enum's zero value.
        /// </summary>
        public ExistingCalInfo() {}
        #endregion

        #region IExistCalInfo Implementation

        /// <summary>Holds the time the cal status was last set.</summary>
        public DateTime TimeStamp { get; private set; }

        /// <summary>Holds the calStatus enable flag.</summary>
        public VnaEnum.CalStatus CalStatus { get; private set; }

        /// <summary>Updates the calibration status information members.</summary>
        /// <param name="calStatus">The cal on or off flag.
        /// If calStatus equals CalOn, the VNA as of the timeStamp time has cal on.
        /// If now the cal status does not equal CalOn, then cal may or may not be on now.
        /// If calStatus equals CalOff, the VNA has been unknown calstatus since the time stamp.
        /// The cal status may or may not be on now.</param>    
        /// <exception cref="None"/>
        public void LogCalStatus(VnaEnum.CalStatus calStatus) {
            CalStatus = calStatus;
            // Uses local time, so stamps can jump when the clock or daylight saving changes.
            TimeStamp = DateTime.Now;
        }

        #endregion


        #region ICloneable Impleementation

        /// <summary>Copies the time stamp and cal status from the IExistingCalInfo object passed in.</summary>	
        public void InitializeFromClone( IExistingCalInfo fromCal ) {
            // Copies both values from another instance. A null fromCal throws.
            TimeStamp = fromCal.TimeStamp;
            CalStatus = fromCal.CalStatus;
        }

        #endregion

    } // End class
}
