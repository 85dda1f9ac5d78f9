/*
 * Holds the readings for one battery and has no logic of its own. Whoever builds it fills the
 * fields it has data for. SimpleBatteryHam sets only the installed, charging, fault and
 * remaining-capacity values and leaves the rest at zero, while SmartBatteryHam fills every field.
 */
namespace ZENDARO.Ham
{
    class SingleBatteryHam : ISingleBatteryHam
    {
        public bool IsCharging { get; set; }

        public bool IsFault { get; set; }

        public bool IsInstalled { get; set; }

        public int RemainingCapacity { get; set; }

        public int Temperature { get; set; }

        public int Voltage { get; set; }

        public int Current { get; set; }

        public int RelativeCharge { get; set; }

        public int AbsoluteCharge { get; set; }

        public int TimeToEmpty { get; set; }

        public int CycleCount { get; set; }

        public int MaxErrors { get; set; }

        public int FullChargeCapacity { get; set; }

        public int DesignCapacity { get; set; }

        public int BatteryStatus { get; set; }

        public int BatteryCal { get; set; }

        public int BatterySerialNumber { get; set; }

        public int BatteryMfgDate { get; set; }
    }
}
