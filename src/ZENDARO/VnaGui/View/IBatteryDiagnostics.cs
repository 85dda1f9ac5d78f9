/*
 * Declares the readings of one battery for diagnostics. Remaining capacity is text, and there are
 * charging, fault and installed flags. Temperature, voltage, current, charge, capacity, cycle and
 * error counts, status, calibration, serial number and manufacturing date are plain integers. No
 * units or ranges are fixed here.
 */
namespace ZENDARO.VnaGui.View
{
    public interface IBatteryDiagnostics
    {
        string RemainingCapacity { get; set; }

        bool IsCharging { get; set; }

        bool IsFault { get; set; }

        bool IsInstalled { get; set; }

        int Temperature { get; set; }

        int Voltage { get; set; }

        int Current { get; set; }

        int RelativeCharge { get; set; }

        int AbsoluteCharge { get; set; }

        int TimeToEmpty { get; set; }

        int CycleCount { get; set; }

        int MaxErrors { get; set; }

        int FullChargeCapacity { get; set; }

        int DesignCapacity { get; set; }

        int BatteryStatus { get; set; }

        int BatteryCal { get; set; }

        int BatterySerialNumber { get; set; }

        int BatteryMfgDate { get; set; }
    }
}
