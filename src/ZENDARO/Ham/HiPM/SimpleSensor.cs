using System;
using System.Collections.Generic;
using ZENDARO.Common.DebugTool;
using System.Globalization;

namespace ZENDARO.Ham.HiPM
{
    /// <summary>
    /// base class for all sensors
    /// </summary>
    public abstract class SimpleSensor : ISensorController, IDisposable
    {
        #region Constants
        protected const double _1Ghz = 1000000000;
        protected int ApertureTimeInMilliseconds;
        #endregion
        #region Instance Data

        protected string ModelNumber = String.Empty;
        /// <summary>
        /// Static, so one lock is shared by every sensor instance and not just one object.
        /// </summary>
        protected static object SensorInitializeLock = new object();
        #endregion

        #region Abstracts
        public abstract double DefaultFrequency { get; }
        public abstract double MinFrequency { get; }
        public abstract double MaxFrequency { get; }
        public abstract int FrequencyGHzResolution { get; }
        public abstract int ZeroingDuration { get; }
        public abstract int MaxZeroLevel { get; }

        public abstract bool InitializeSensor();
        public abstract bool GetErrorStatus(out bool hasErrors, out object errorCode);

        public abstract bool ZeroSensor();
        public abstract void SetToFastReading();

        public abstract void SetToAccurateReading();
        public abstract void SetAperture(int aperatureInMilliSec);
        public abstract bool SetDetectorRange(DetectorRange detectorRange);
        #endregion Abstracts

        #region Properties
        public bool IsInitialized { get; protected set; }
        
        /// <summary>
        /// default limit on the minbound of sensors
        /// </summary>
        public virtual float MinPowerRange
        {
            get { return -40/*dBm*/; }
        }

        /// <summary>
        /// default limit on the upper bound of sensors
        /// </summary>
        public virtual float MaxPowerRange
        {
            get { return 20/*dBm*/; }
        }

        #endregion Properties

        #region Operations

        #region INSTRUCTION AND QUERY

        /// <summary>
        /// sends a query for sensor identification
        /// </summary>
        /// <param name="info">holder of SensorIDNInfo</param>
        /// <returns>true if reply format is recognized</returns>
        public bool GetSensorIdentity(out SensorIDNInfo? info)
        {
            // Cleared first, so a caller never sees a stale identity when the method returns
            // false.
            info = null;
            HIPMCmdStatusEnum status = HamComm.WriteQueryReadData(HiPMCommandLookup.QueryForm(HiPMCommand.Identity));
            if (status != HIPMCmdStatusEnum.CMD_OK)
                return false;
            try
            {
                // The identity reply is read as five comma-separated fields; field 3 (index 3) is
                // not used.
                var strInfo = HamComm.Data.Split(',');
                if (strInfo.Length != 5) return false;

                // The vendor field is compared upper-cased, so the reply's letter case does not
                // matter.
                if (strInfo[0].ToUpper().Equals("RENDALOR") == false)
                    return false;
                // Stored before the struct is built, so ModelNumber keeps the raw model text even
                // when GetSensorModelNum maps it to Unknown.
                ModelNumber = strInfo[1];
                info = new SensorIDNInfo()
                           {
                               Model = GetSensorModelNum(strInfo[1]),
                               SerialNumber = strInfo[2],
                               FirmwareVersion = strInfo[4]
                           };
            }
            catch
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// sends a query to read sensor's calibration date
        /// </summary>
        /// <param name="calDate">date of last calibration</param>
        /// <returns>true if reply is successfully</returns>
        public bool GetCalibrationDate(ref DateTime calDate)
        {
            HIPMCmdStatusEnum status =
                HamComm.WriteQueryReadData(HiPMCommandLookup.InstructionForm(HiPMCommand.CalDate, String.Empty));
            if (status != HIPMCmdStatusEnum.CMD_OK)
                return false;
            try
            {
                // DateTime.Parse uses the current culture, so the reply format the device sends
                // must match that culture's date order.
                calDate = DateTime.Parse(HamComm.Data);
            }
            catch (FormatException)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// sends a query for power in DbM
        /// </summary>
        /// <param name="reading">is float.NaN unless method returns true</param>
        /// <returns>true if reply format is recognized</returns>
        public virtual bool UpdatePowerReading(out object reading)
        {
            // Boxed as a float, so callers must unbox as float and not as double.
            reading = float.NaN;
            // Passes a zero read delay, unlike the other queries, which use the default delay.
            HIPMCmdStatusEnum status = HamComm.WriteQueryReadData(HiPMCommandLookup.QueryForm(HiPMCommand.Power), 0);
            if (status != HIPMCmdStatusEnum.CMD_OK)
                return false;
            try
            {
                string start = HamComm.Data;

                // Parsed with the invariant culture, so a dot-decimal reply such as "-12.5" is
                // read the same under any system culture.
                reading = float.Parse(start, CultureInfo.InvariantCulture);
            }
            catch (FormatException)
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// sends an instruction to trigger the sensor to power reaading 
        /// </summary>
        /// <param name="reading">is float.NaN unless method returns true</param>
        /// <returns>true if reply format is recognized</returns>
        public virtual bool TriggerPowerReading(out object reading)
        {
            reading = float.NaN;
            HIPMCmdStatusEnum status = HamComm.WriteQueryReadData(
                HiPMCommandLookup.InstructionForm(HiPMCommand.TriggerImmediate, String.Empty), 0);
            if (status != HIPMCmdStatusEnum.CMD_OK)
                return false;
            try
            {
                reading = float.Parse(HamComm.Data, CultureInfo.InvariantCulture);
            }
            catch (FormatException)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// sends a query for current frequency
        /// </summary>
        /// <returns>true if reply format is recognized</returns>
        public virtual bool GetFrequency(ref double frequencyInGHz)
        {
            HIPMCmdStatusEnum status = HamComm.WriteQueryReadData(HiPMCommandLookup.QueryForm(HiPMCommand.Frequency));
            if (status != HIPMCmdStatusEnum.CMD_OK)
                return false;
            try
            {
                // Unlike SetFrequency, the reply is not parsed with the invariant culture.
                frequencyInGHz = double.Parse(HamComm.Data);
            }
            catch (FormatException)
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// sends a query for current temperature 
        /// </summary>
        /// <returns>true if reply format is recognized</returns>
        public virtual bool GetTemperature(ref List<float> temperature)
        {
            HIPMCmdStatusEnum status = HamComm.WriteQueryReadData(HiPMCommandLookup.QueryForm(HiPMCommand.Temperature));
            if (status != HIPMCmdStatusEnum.CMD_OK)
                return false;
            try
            {
                // The base sensor reports one temperature; the list is replaced, not appended to,
                // so the caller's list is never changed.
                temperature = new List<float>(1) { float.Parse(HamComm.Data) };
            }
            catch (FormatException)
            {
                return false;
            }

            return true;
        }
        #endregion INSTRUCTION AND QUERY

        #region Instructions
        /// <summary>
        /// sends an instruction to sensor to set measurement frequency
        /// </summary>
        /// <returns>true if no errors exist</returns>
        public virtual bool SetFrequency(double frequencyInGHz)
        {
            // Sent with the invariant culture and at most four decimals, e.g. 2.45678 GHz is sent
            // as "2.4568".
            HIPMCmdStatusEnum status = HamComm.WriteCommandReadStatus(HiPMCommandLookup.InstructionForm(HiPMCommand.Frequency, frequencyInGHz.ToString("0.####", CultureInfo.InvariantCulture)));
            return status == HIPMCmdStatusEnum.CMD_OK;
        }


        /// <summary>
        /// sets frequency ignoring the CMD_OK response from the sensor
        /// </summary>
        public virtual bool SetFrequencyIgnoreFeedback(double frequencyInGHz)
        {
            HamComm.WriteCommand(HiPMCommandLookup.InstructionForm(HiPMCommand.Frequency, frequencyInGHz.ToString("0.####", CultureInfo.InvariantCulture)));
            return true; /*everytime it returns false since in last step of loop it checks for CMD_OK, but doesn't get it*/
        }


        /// <summary>
        /// obtain a reading of the power level in a zero power RF environment
        /// </summary>
        /// <param name="readDelayInSeconds">wait time for response</param>
        /// <returns>true if no errors are encountered</returns>
        protected bool ZeroSensor(int readDelayInSeconds)
        {
            HIPMCmdStatusEnum status = HamComm.WriteCommandReadStatus(HiPMCommandLookup.InstructionForm(HiPMCommand.Zero, String.Empty), readDelayInSeconds * 1000);
            bool error;
            object code;
            // The error status is queried only after a failed zero; when status is OK,
            // GetErrorStatus is never called.
            if (status != HIPMCmdStatusEnum.CMD_OK &&
                GetErrorStatus(out error, out code) == false)
                return false;
            // Even when the error query succeeds, the result still follows the zero command's own
            // status.
            return status == HIPMCmdStatusEnum.CMD_OK;
        }

        #endregion Instructions

        /// <summary>
        /// Exact, case-sensitive match on the model field of the identity reply; any other text
        /// maps to Unknown.
        /// </summary>
        public static SensorModelEnum GetSensorModelNum(string modelStr)
        {
            switch (modelStr)
            {
                case "PSN50":
                    return SensorModelEnum.PSN50;
                case "MA24106A":
                    return SensorModelEnum.MA24106A;
                case "MA24104A":
                    return SensorModelEnum.MA24104A;
                case "MA24118A":
                    return SensorModelEnum.MA24118A;
                case "MA24108A":
                    return SensorModelEnum.MA24108A;
                case "MA24126A":
                    return SensorModelEnum.MA24126A;
                case "SC8268":
                    return SensorModelEnum.SC8268;
                case "MA24240A":
                    return SensorModelEnum.MA24240A;
                case "MA24105A":
                    return SensorModelEnum.MA24105A;
                case "MA24140A":
                    return SensorModelEnum.MA24140A;
                case "MA24208A":
                    return SensorModelEnum.MA24208A;
                case "MA24218A":
                    return SensorModelEnum.MA24218A;
                case "MA24330A":
                    return SensorModelEnum.MA24330A;
                case "MA24331A":
                    return SensorModelEnum.MA24331A;
                case "MA24340A":
                    return SensorModelEnum.MA24340A;
                case "MA24341A":
                    return SensorModelEnum.MA24341A;
                case "MA24350A":
                    return SensorModelEnum.MA24350A;
                case "MA24351A":
                    return SensorModelEnum.MA24351A;
                default:
                    return SensorModelEnum.Unknown;
            }
        }


        #region IDisposable Members

        /// <summary>
        /// Only marks the sensor as not initialized; the serial port is not closed here.
        /// </summary>
        public void Dispose()
        {
            IsInitialized = false;
        }

        #endregion

        #endregion Operations

        #region Common Functions

        /// <summary>
        /// sends an instruction to reset the sensor
        /// </summary>
        /// <returns>true if no errors exist</returns>
        public bool Reset()
        {
            HIPMCmdStatusEnum status =
                HamComm.WriteCommandReadStatus(HiPMCommandLookup.InstructionForm(HiPMCommand.Reset, String.Empty));
            return status == HIPMCmdStatusEnum.CMD_OK;
        }

        /// <summary>
        /// query for the sensor's aperture time in milliseconds
        /// </summary>
        /// <returns>true if no errors exist</returns>
        public virtual bool GetApertureTime(ref int apertureTimeInMilliseconds)
        {
            HIPMCmdStatusEnum status = HamComm.WriteQueryReadData(HiPMCommandLookup.QueryForm(HiPMCommand.ChannelAperture));
            if (status != HIPMCmdStatusEnum.CMD_OK)
                return false;
            try
            {
                float aperturetime;
                aperturetime = float.Parse(HamComm.Data);
                // Rounded up to whole milliseconds, e.g. 20.2 ms becomes 21.
                apertureTimeInMilliseconds = (int)Math.Ceiling(aperturetime);
            }
            catch (FormatException)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// query for the sensor's average count
        /// </summary>
        /// <returns>true if no errors exist</returns>
        public bool GetAverageCount(ref int avgCount)
        {
            HIPMCmdStatusEnum status = HamComm.WriteQueryReadData(HiPMCommandLookup.QueryForm(HiPMCommand.AverageCount));
            if (status != HIPMCmdStatusEnum.CMD_OK)
                return false;
            try
            {
                avgCount = int.Parse(HamComm.Data);
            }
            catch (FormatException)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// query to reset the sensor's hardware averaging
        /// </summary>
        /// <returns>true if no errors exist</returns>
        public bool AveragingReset()
        {
            HIPMCmdStatusEnum status =
                HamComm.WriteCommandReadStatus(HiPMCommandLookup.InstructionForm(HiPMCommand.AverageReset,
                                                                                 String.Empty));
            return status == HIPMCmdStatusEnum.CMD_OK;
        }

        /// <summary>
        /// sends an instruction to set the number of hardware averages
        /// </summary>
        /// <returns>true if no errors exist</returns>
        public bool SetAverageCount(int avgCount)
        {
            HIPMCmdStatusEnum status =
                HamComm.WriteCommandReadStatus(HiPMCommandLookup.InstructionForm(HiPMCommand.AverageCount,
                                                                                 avgCount.ToString(
                                                                                     CultureInfo.InvariantCulture)));
            return status == HIPMCmdStatusEnum.CMD_OK;
        }


        /// <summary>
        /// sends an instruction to set the averaging resolution
        /// </summary>
        /// <returns>true if no errors exist</returns>
        public bool SetAveragingResolution(int digitsAfterDecimal)
        {
            HIPMCmdStatusEnum status =
                HamComm.WriteCommandReadStatus(HiPMCommandLookup.InstructionForm(HiPMCommand.AverageResolution,
                                                                                 digitsAfterDecimal.ToString(
                                                                                     CultureInfo.InvariantCulture)));
            return status == HIPMCmdStatusEnum.CMD_OK;
        }

        public bool GetAveragingResolution(ref int digitsAfterDecimal)
        {
            HIPMCmdStatusEnum status = HamComm.WriteQueryReadData(HiPMCommandLookup.QueryForm(HiPMCommand.AverageResolution));
            if (status != HIPMCmdStatusEnum.CMD_OK)
                return false;
            try
            {
                digitsAfterDecimal = int.Parse(HamComm.Data);
            }
            catch (FormatException)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// sends an instruction to set the automatic averaging mode
        /// </summary>
        /// <param name="autoAverageMode">0 = auto averaging is off, 1 = auto averaging is on</param>
        /// <returns>true if no errors exist</returns>
        public bool SetAutoAverage(int autoAverageMode)
        {
            HIPMCmdStatusEnum status =
                HamComm.WriteCommandReadStatus(HiPMCommandLookup.InstructionForm(HiPMCommand.AutoAverage,
                                                                                 autoAverageMode.ToString(
                                                                                     CultureInfo.InvariantCulture)));
            return status == HIPMCmdStatusEnum.CMD_OK;
        }
        /// <summary>
        /// query for autoavergae
        /// </summary>
        /// <returns>true if no errors exist</returns>
        public bool GetAutoAverage(ref int autoAverageMode)
        {
            HIPMCmdStatusEnum status = HamComm.WriteQueryReadData(HiPMCommandLookup.QueryForm(HiPMCommand.AutoAverage));
            if (status != HIPMCmdStatusEnum.CMD_OK)
                return false;
            try
            {
                autoAverageMode = int.Parse(HamComm.Data);
            }
            catch (FormatException)
            {
                return false;
            }
            return true;
        }

        #endregion Common Functions
    }
}
