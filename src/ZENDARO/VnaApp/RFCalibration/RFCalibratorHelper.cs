/*
 * Static helpers for RF calibration that classify a calibration type, check whether a file exists,
 * and map a port to a list of port indices or to a reflection or transmission S-parameter.
 */
using System.Collections.Generic;
using System.IO;
using static ZENDARO.Core.MTEnum;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaApp.RFCalibration
{
    internal class RFCalibratorHelper
    {
        public static bool IsFullTermCal(CalType type)
        {
            bool isFullTermCal;
            // Only FullTerm counts; every other CalType gives false.
            switch (type)
            {
                case CalType.FullTerm:
                    isFullTermCal = true;
                    break;
                default:
                    isFullTermCal = false;
                    break;
            }
            return isFullTermCal;
        }

        public static bool CheckFileExist(string pathName)
        {
            return File.Exists(pathName);
        }

        /// <summary>
        /// Returns TMS whatever T is.
        /// </summary>
        public static CalMethod GetCalMethod<T>()
        {
            return CalMethod.TMS;
        }

        public static List<int> GetReflectionPortList(PortNumberEnum calPort)
        {
            // Port12 yields both indices 0 and 1. Any other port yields a one-item list holding
            // its own enum value as an int.
            return PortNumberEnum.Port12 == calPort ? new List<int> { 0, 1 } : new List<int> { (int)calPort };
        }

        public static ResponseEnum FindProperReflectionSparam(PortNumberEnum port)
        {
            // Port2 maps to S22. Port1 and any other port, including Port12, map to S11.
            switch (port)
            {
                case PortNumberEnum.Port1:
                    return ResponseEnum.S11;
                case PortNumberEnum.Port2:
                    return ResponseEnum.S22;
                default:
                    return ResponseEnum.S11;
            }
        }

        public static ResponseEnum FindProperTransmissionSparam(PortNumberEnum port)
        {
            // Port1 maps to S12 and Port2 to S21; any other port falls back to S12.
            switch (port)
            {
                case PortNumberEnum.Port1:
                    return ResponseEnum.S12;
                case PortNumberEnum.Port2:
                    return ResponseEnum.S21;
                default:
                    return ResponseEnum.S12;
            }
        }
    }
}
