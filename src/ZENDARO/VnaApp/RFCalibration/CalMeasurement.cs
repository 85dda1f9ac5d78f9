/*
 * Tracks whether one calibration measurement step is optional and whether it has been taken; a new
 * instance starts as required and not done.
 */
using System;

namespace ZENDARO.VnaApp.RFCalibration
{
    internal class CalMeasurement : ICalMeasurement, ICloneable
    {
        public CalMeasurement()
        {
            IsOptional = false;
            IsDone = false;
        }

        public bool IsDone
        {
            get;
            set;
        }

        public bool IsOptional
        {
            get;
            set;
        }

        /// <summary>
        /// Returns a separate object with both flags copied, so changing the clone leaves this
        /// measurement unchanged.
        /// </summary>
        public object Clone()
        {
            return new CalMeasurement()
                {
                    IsOptional = this.IsOptional,
                    IsDone = this.IsDone
                };
        }
    }
}
