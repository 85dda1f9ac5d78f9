/*
 * Polls power-supply and battery handlers on a periodic thread-pool timer. The constructor gathers
 * the handlers and starts the timer, and each tick calls every handler's TimerCallBack in list
 * order. PollingEnabled and PollingRateInMs retime that same timer. TriggerBatteryStatusUpdate
 * walks the battery list and passes the battery layer from a SystemBattery to any
 * BatteryDiagnostics entries that follow it.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using ZENDARO.Ham;

namespace ZENDARO.SysServices.BatteryExtPowerMonitors
{
    internal class BatteryExtPowerMonitorImpl : IBatteryExtPowerMonitor
    {

        protected List<IBattery> batteries;
        protected IExtPower extPower;
        protected Boolean pollingEnabled = true;
        protected int pollingRateInMs;

        protected Timer timer;
        /// <summary>
        /// Handlers called on each tick. The list is filled only in the constructor, so the set is
        /// fixed for the object's lifetime.
        /// </summary>
        private List<ITimerHandler> listerners = new List<ITimerHandler>();

        internal BatteryExtPowerMonitorImpl(IExtPower extPower, List<IBattery> batteries, int pollingRateInMs)
        {
            if (extPower == null || batteries == null)
            {
                throw new ArgumentNullException();
            }

            if (pollingRateInMs <= 0)
            {
                throw new ArgumentException();
            }

            this.extPower = extPower;
            this.batteries = batteries;
            this.pollingRateInMs = pollingRateInMs;

            // The external-power object must also implement ITimerHandler; otherwise this cast
            // throws InvalidCastException and construction fails.
            listerners.Add((ITimerHandler)extPower);
            foreach (var battery in batteries)
            {
                // Only batteries that implement IWithTimer, such as SystemBattery, add a handler,
                // so BatteryDiagnostics entries are never polled by the timer.
                var batteryAsIWithTimer = battery as IWithTimer;
                if (batteryAsIWithTimer != null)
                {
                    listerners.Add(batteryAsIWithTimer.TimerHandler);
                }
            }

            CreateTimer();
        }

        #region IBatteryExtPowerMonitor Members

        public List<IBattery> Batteries
        {
            get { return batteries; }
        }

        public IExtPower ExtPwr
        {
            get { return extPower; }
        }

        public bool PollingEnabled
        {
            get { return pollingEnabled; }
            set
            {
                if (pollingEnabled != value)
                {
                    pollingEnabled = value;
                    if (pollingEnabled)
                    {
                        // Re-enabling waits the same 10 s as at construction before the first
                        // tick.
                        timer.Change(10000, pollingRateInMs);
                    }
                    else
                    {
                        // An infinite due time stops further ticks without disposing the timer, so
                        // polling can be turned back on later.
                        timer.Change(Timeout.Infinite, pollingRateInMs);
                    }
                }
            }
        }

        public int PollingRateInMs
        {
            get { return pollingRateInMs; }
            set
            {
                if (value <= 0)
                {
                    throw new InvalidOperationException();
                }

                if (pollingRateInMs != value)
                {
                    pollingRateInMs = value;
                    // The first tick under the new rate comes after 1 s. While polling is
                    // disabled, the new rate is applied when polling is re-enabled.
                    if (pollingEnabled)
                    {
                        timer.Change(1000, pollingRateInMs);
                    }
                }
            }
        }

        /// <summary>
        /// Order matters here. A BatteryDiagnostics entry is updated only with the battery layer
        /// found at an earlier SystemBattery in the list, so an entry placed before any
        /// SystemBattery is skipped. Diagnostics is read only in the else branch because
        /// SystemBattery.Diagnostics throws NotImplementedException.
        /// </summary>
        public void TriggerBatteryStatusUpdate()
        {
            IBatteryHam batteryHam = null;

            foreach (var battery in batteries)
            {
                var batteryAsSystemBattery = battery as SystemBattery;

                if (batteryAsSystemBattery != null)
                {
                    var batteryControlAsSimpleBatteryControl = batteryAsSystemBattery.BatteryControl as SimpleBatteryControl;

                    if (batteryControlAsSimpleBatteryControl != null)
                    {
                        batteryHam = batteryControlAsSimpleBatteryControl.GetBatteryHam();
                    }
                }
                else
                {
                    var batteryDiagnosticAsBatteryDiagnostics = battery.Diagnostics as BatteryDiagnostics;

                    if (batteryHam != null && batteryDiagnosticAsBatteryDiagnostics != null)
                    {
                        batteryDiagnosticAsBatteryDiagnostics.TriggerBatteryStatusUpdate(batteryHam);
                    }
                }
            }
        }

        #endregion

        protected void CreateTimer()
        {
            // The callback runs on a thread-pool thread, so each handler's TimerCallBack, and any
            // events it raises, run off the UI thread.
            timer = new Timer(c =>
            {
                foreach (var listener in listerners)
                {
                    listener.TimerCallBack();
                }
            }, new object(), 10000, pollingRateInMs);
        }

        public int NumOfBattery
        {
            // The first battery must have a SimpleBatteryControl as its BatteryControl. An empty
            // list throws ArgumentOutOfRangeException, and any other control type makes the cast
            // throw.
            get { return ((SimpleBatteryControl)batteries[0].BatteryControl).NumOfBattery; }
        }
    
    }
}
