using System;
using System.Collections.Generic;
using System.Text;

namespace ZENDARO.SysServices
{
    public class SSEnum
    {
        #region File Type Enum
        /// <summary>
        /// Values start at 0 and run from most to least severe; code that compares levels
        /// numerically depends on this order.
        /// </summary>
        public enum EventLogEntryType
        {
            Error = 0, Warning = 1, Info = 2, Debug = 3
        }

        /// <summary>
        /// Event log names enumeration
        /// </summary>
        public enum EventLogNameEnum
        {
            /// <summary>
            /// Application event log
            /// </summary>
            Application = 0,

            /// <summary>
            /// Operation event log
            /// </summary>
            Operation,
            
            /// <summary>
            /// Debug event log
            /// </summary>
            Debug,

            /// <summary>
            /// Key strokes event log
            /// </summary>
            KeyStrokes
        }

        /// <summary>
        /// Log Flag Enumeration
        /// </summary>
        public enum EvtLogEntryFlag
        {
            /// <summary>
            /// Each member is a single bit, so several entry types can be OR-ed into one mask; None
            /// clears all of them.
            /// </summary>
            None = 0,
            Error = 0x01,
            Warning = 0x02,
            Info = 0x04,
            Debug = 0x08
        }
        /// <summary>
        /// The 4-port members differ only in how the ports are paired as differential pairs.
        /// </summary>
        public enum MXPFileType
        {
            /// <summary>
            /// 2-port measurement
            /// </summary>
            M2P,

            /// <summary>
            /// 3-port measurement
            /// </summary>
            M3P,

            /// <summary>
            /// 4-port measurement with none of the two ports on either end being a differential port
            /// </summary> 
            M4POneDiff,

            /// <summary>
            /// 4-port measurement with two of the four port being differential port pairs.
            /// </summary>
            M4PTwoDiff
        }

        /// <summary>
        /// S1P comes after S4P, so the underlying values do not follow the port count (S1P is 3,
        /// S2P is 0).
        /// </summary>
        public enum SXPFileType
        {
            S2P,
            S3P,
            S4P,
            S1P
        }

        /// <summary>
        /// Values start at 1, so a default (zero) value of this enum matches no named format.
        /// </summary>
        public enum TXTformat
        {
            Ascii = 0x01,
            Txt = 0x02,
            Csv = 0x03,
            Hdr = 0x04
        }
        #endregion
        #region Device List
                
        /// <summary>
        /// DEFAULT comes last, so adding a model before it shifts its numeric value.
        /// </summary>
        public enum Model
        {
            MS4642A = 0, 
            MS4644A, 
            MS4647A, 
            MS4645A,
            DEFAULT
        }

        public enum PowerMeterError
        {
            PowerMeterNotResponding = 0,
            PowerSensorOutOfRange = 1
        }

        /// <summary>
        /// Each member selects a meter configuration; NoMeter means no power meter is used.
        /// </summary>
        public enum PowerMeterTypeEnum
        {
            RendalorOneSensor,
            RendalorTwoSensors,
            OtherPowerMeter,
            NoMeter
        }

        public enum ConnectionEnum
        {
            Connected = 0,
            Disconnected = 1
        }

        /// <summary>
        /// Values start at 1, so zero is not a valid connector.
        /// </summary>
        public enum SystemConnector
        {
            KMale = 1,
            KFemale,
            VMale,
            VFemale,
            NMale,
            NFemale,
            GPC7,
            ThreePtFiveMale,
            ThreePtFiveFemale,
            N75OhmF
        }

        public enum BattChargeStatusEnum
        {
            Charging = 0,
            ChargingCompleted = 1,
            ChargingStopped = 2,
            ChargingFault = 3
        }

        /// <summary>
        /// A second enum with the same name and members exists in ZENDARO.Ham, but the two are
        /// separate types and cannot be assigned to each other without a cast.
        /// </summary>
        public enum BattChargeRateEnum
        {
            Fast,
            Low
        }

        public enum BattWarningEnum
        {
            LowWarningLimit, LowLimit, Normal
        }

        public enum TempWarningEnum
        {
            TempTooHigh, TempTooLow, TempNormal
        }

        public enum DisplayInfoType
        {
            Error, Warning, Info
        }

        public enum LogSourceEnum
        {
            VnaGui, VnaApp, SpaGui, SpaApp, SysGui, SysServices
        }

        public enum LogDestEnum
        {
            VnaLog, SpaLog, SystemLog, ServiceLog
        }

        /// <summary>
        /// Port1 is 0, so a default-initialised value selects Port1 rather than None.
        /// </summary>
        public enum PortNumberEnum
        {
            Port1, AllPort, None
        }

        public enum SourceEnum
        {
            Gui = 0,
            MT = 1,
            HAM = 2,
            SysService = 3
        }
        #endregion

        public enum TemperatureUnit
        {
            /// <summary>
            /// Member names are spelt this way; renaming them breaks any code that refers to them
            /// by name.
            /// </summary>
            Celcuis, Farenheit
        }
    }

}
