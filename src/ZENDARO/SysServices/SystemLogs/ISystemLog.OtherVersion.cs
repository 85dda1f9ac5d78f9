/*
 * Exposes instrument identity and health: version strings, board IDs, serial numbers,
 * temperatures, voltage, hours of operation and power-on count. Most members are get-only. The
 * serial numbers, model number and SystemOptions array are settable. Two methods act rather than
 * report, SaveHoursOfOperation and SetUSBSerialNum.
 */
using System;

namespace ZENDARO.SysServices.SystemLogs
{
    public interface ISystemLog
    {
        uint BatteryStatusProperty { get; }

        string BSPVersionProperty { get; }

        uint ExternalSerialNumberProperty { get;set; } 
        // updated only by Engineering Option

        string FPGAVersionProperty { get; }

        string ApplicationVersionProperty { get; }

        double HoursOfOperationProperty { get; }

        /// <summary>
        /// Unlike ExternalSerialNumberProperty, this setter carries no note restricting who updates
        /// it.
        /// </summary>
        uint InternalSerialNumberProperty { get; set; }

        string ModelNumberProperty { get; set; }

        string OptionsInstalledProperty { get; }

        /// <summary>
        /// the hex valve that defines each options installed
        /// </summary>
        ulong[] SystemOptions { get; set; }

        string PackageInfoProperty { get; }

        /// <summary>
        /// It takes a single object and returns void, the shape of System.Threading.TimerCallback.
        /// So it can be handed straight to a Timer, which passes its state object in.
        /// </summary>
        void SaveHoursOfOperation(Object stateInfo);

        /// <summary>
        /// Voltage is a double while the temperatures below are floats, so mixing them in
        /// arithmetic widens to double.
        /// </summary>
        double SystemVoltageProperty { get; }
      
        float TemperatureProperty { get; } 

        uint NumberOfPowerOnsProperty { get; }

        string BoardID { get; }

        float OptionBoardTemperatureProperty { get; }

        uint OptionBoardSerialNumber { get; set; } // updated only by Engineering Option

        string OptionBoardID { get; }

        string KeypadBoardID { get; }

        string KeypadBoardMicroControllerVersion { get; }

        /// <summary>
        /// It takes no argument, so the serial number it applies must come from the implementer's
        /// own state rather than from the caller.
        /// </summary>
        void SetUSBSerialNum();
    }
}
