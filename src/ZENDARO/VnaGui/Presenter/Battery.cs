/*
 * Keeps a battery view in step with the first battery and the external supply of a battery and
 * external-power monitor. The constructor subscribes to that battery's info-updated event,
 * initializes the battery status and pushes charge level, charge state, battery count and supply
 * state to the view. Each later update repeats the same push and then calls
 * NotifyBattExtPwrInfoUpdated. Only Batteries[0] is read.
 */
using ZENDARO.Core.Presenter;
using ZENDARO.VnaGui.View;
using ZENDARO.SysServices;
using ZENDARO.SysServices.BatteryExtPowerMonitors;
using IBattery = ZENDARO.VnaGui.View.IBattery;

namespace ZENDARO.VnaGui.Presenter
{
    public class Battery : PropertyContainer<IBattery, IBatteryExtPowerMonitor>
    {
        #region Constructor

        /// <summary>
        /// Requires App.Batteries to hold at least one entry, since index 0 is read here and on
        /// every update.
        /// </summary>
        internal Battery(IBattery view, IBatteryExtPowerMonitor app)
            : base(view, app)
        {          
            App.Batteries[0].BatteryInfo.BatteryInfoUpdatedEvent += BatteryInfoBatteryInfoUpdatedEvent;
            InitializeViewFromApp();
        }

        #endregion

        #region Overrides of Battery

        public override void Dispose()
        {
            base.Dispose();

            App.Batteries[0].BatteryInfo.BatteryInfoUpdatedEvent -= BatteryInfoBatteryInfoUpdatedEvent;
        }

        #endregion

        #region private

        /// <summary>
        /// View properties are refreshed first, so the notification at the end reports the new
        /// values.
        /// </summary>
        void BatteryInfoBatteryInfoUpdatedEvent(object sender, System.EventArgs e)
        {
            UpdateBatteryInfo();
            View.NotifyBattExtPwrInfoUpdated();
        }

        private void InitializeViewFromApp()
        {
            App.Batteries[0].BatteryControl.InitBatteryStatus();

            UpdateBatteryInfo();
            View.NotifyBattExtPwrInfoUpdated();
        }

        private void UpdatePowerConnected()
        {
            // True only when the supply status equals Connected; any other status shows as not
            // connected.
            View.PowerConnected = (App.ExtPwr.SupplyStatus == SSEnum.ConnectionEnum.Connected);
        }

        private void UpdateChargingStatus()
        {
            // IsCharging is true only for Charging. The switch maps BatteryFault to FaultUnit and
            // every other status, including ChargingPaused and NotCharging, to FaultState.None.
            View.IsCharging = (App.Batteries[0].BatteryInfo.ChargeStatus == SSEnum.BattChargeStatusEnum.Charging);
            switch ((int)App.Batteries[0].BatteryInfo.ChargeStatus)
            {
                case (int)SSEnum.BattChargeStatusEnum.ChargingPaused:
                    View.BatteryFaultState = GuiEnum.FaultState.None;
                    break;
                case (int)SSEnum.BattChargeStatusEnum.BatteryFault:
                    View.BatteryFaultState = GuiEnum.FaultState.FaultUnit;
                    break;
                case (int)SSEnum.BattChargeStatusEnum.NotCharging:
                default:
                    View.BatteryFaultState = GuiEnum.FaultState.None;
                    break;
            }
        }

        private void UpdateNumOfBattery()
        {
            View.NumOfBattery = App.NumOfBattery.ToString();
        }

        private void UpdateChargeLevel()
        {
            // The level gets a percent suffix, so a ChargeLevel of 85 becomes "85%". The limit
            // check then sets at most one of the two warning flags. A result outside the three
            // listed cases leaves both flags as they were.
            View.BatteryLevel = App.Batteries[0].BatteryInfo.ChargeLevel + "%";
            SSEnum.BattWarningEnum checkLevel = App.Batteries[0].BatteryInfo.TriggerChargeLimitCheck(false);
            switch (checkLevel)
            {
                case SSEnum.BattWarningEnum.LowWarningLimit:
                    View.BatteryLowWarning = true;
                    View.BatteryLevelCritical = false;
                    break;
                case SSEnum.BattWarningEnum.Normal:
                    View.BatteryLowWarning = false;
                    View.BatteryLevelCritical = false;
                    break;
                case SSEnum.BattWarningEnum.LowLimit:
                    View.BatteryLevelCritical = true;
                    View.BatteryLowWarning = false;
                    break;
            }
        }

        private void UpdateBatteryInfo()
        {
            UpdateChargeLevel();
            UpdateChargingStatus();
            UpdateNumOfBattery();
            UpdatePowerConnected();
        }

        #endregion
    }
}
