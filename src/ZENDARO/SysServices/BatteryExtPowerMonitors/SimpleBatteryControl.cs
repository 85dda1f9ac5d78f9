/*
 * Tracks the charge level, battery count, charge status and external-supply state, and raises an
 * event whenever one of these changes. Readings arrive either from TimerCallBack, which polls the
 * hardware layer, or from power-monitor messages on the raw queue. Both paths set SupplyStatus
 * first and then go through UpdatePowerMonitorStatus, whose setters fire only on real changes.
 * Each change of charge level is checked against two thresholds so that limit events fire when a
 * line is crossed. Subscribing to an event while connected replays the current state.
 */
using System;
using ZENDARO.Common.Events;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Core.MessageQueues;
using ZENDARO.Ham;
using static ZENDARO.SysServices.SSEnum;
using BattChargeRateEnum = ZENDARO.SysServices.SSEnum.BattChargeRateEnum;
using ZENDARO.Vna.Events;

namespace ZENDARO.SysServices.BatteryExtPowerMonitors
{
    internal class SimpleBatteryControl : IBatteryControl, IBatteryInfo, IExtPower, ITimerHandler
    {
        private readonly ISonicHamSystem _sysHam;

        /// <summary>
        /// Thresholds in the same units as the charge level. Every check tests the low limit before
        /// the warning limit, so a level at or below both reports LowLimit.
        /// </summary>
        private readonly int _lowChargeLevelWarningLimit;
        private readonly int _lowChargeLevelLimit;
        private ConnectionEnum _connection = ConnectionEnum.Disconnected;
        private BattChargeStatusEnum _chargeStatus = BattChargeStatusEnum.NotCharging;
        /// <summary>
        /// -1 means no reading has arrived yet. FireLimitHitEventIfNeeded treats a previous value
        /// of -1 as the first reading and reports its range directly instead of looking for a
        /// crossing.
        /// </summary>
        private int _chargeLevel = -1;
        private int _numOfBattery;
        /// <summary>
        /// Battery-fault state from the previous update, kept so that the fault is logged only when
        /// it first appears.
        /// </summary>
        private bool _batteryFault;

        private IRawMessageQueue _rawMessageQueue;
        private ConnectionEnum _supplyConnection = ConnectionEnum.Disconnected;
        /// <summary>
        /// Set when the supply changes to Disconnected. It is cleared when the supply changes to
        /// Connected or when the ChargeLevel setter consumes it.
        /// </summary>
        private bool _supplyDisconnected;

        protected event EventHandler<OneParamEventArg<ConnectionEnum>> connectionEvent;
        protected event EventHandler<OneParamEventArg<BattChargeStatusEnum>> chargeStatusEvent;
        protected event EventHandler<OneParamEventArg<int>> chargeLevelChangedEvent;
        protected event EventHandler<OneParamEventArg<BattWarningEnum>> chargeLevelLimitEvent;
        protected event EventHandler batteryInfoUpdatedEvent;

        public SimpleBatteryControl(ISonicHamSystem sysHam, int lowChargeLevelWarningLimit, int lowChargeLevelLimit)
        {
            _sysHam = sysHam;
            _lowChargeLevelLimit = lowChargeLevelLimit;
            _lowChargeLevelWarningLimit = lowChargeLevelWarningLimit;
        }

        internal IRawMessageQueue RawMessageQueue
        {
            get { return _rawMessageQueue; }
            set
            {
                // The handler is detached from the previous queue so that a replaced queue no
                // longer drives updates. The new value must be non-null, because the handler is
                // attached to it unconditionally.
                if (_rawMessageQueue != null)
                {
                    _rawMessageQueue.OnMessageEvent -= RawMessageQueueOnMessageEvent;
                }

                _rawMessageQueue = value;

                _rawMessageQueue.OnMessageEvent += RawMessageQueueOnMessageEvent;
            }
        }

        /// <summary>
        /// Handles pushed updates in the same order as TimerCallBack. Supply status goes first, so
        /// a new disconnect flag is already set when the charge-level setter checks it. Any other
        /// event type is ignored.
        /// </summary>
        private void RawMessageQueueOnMessageEvent(object sender, EventArgs e)
        {
            if (!(e is PowerMonitorStatusChangeEventArgs))
            {
                return;
            }
            var args = (PowerMonitorStatusChangeEventArgs)e;

            SupplyStatus = args.IsExtPwrPresent ? ConnectionEnum.Connected : ConnectionEnum.Disconnected;

            UpdatePowerMonitorStatus(args.ChargeLevel, args.NumOfBattery, args.IsTempFault, args.IsCharging, args.IsBatteryFault);

            //propagate event that the new battery information is available
            batteryInfoUpdatedEvent.Fire(this);

        }

        public IBatteryHam GetBatteryHam()
        {
            return _sysHam.GetBatteryInfo_Manufacturing();
        }

        #region IBatteryControl Members

        public int DeltaChargeLevel
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public int LowChargeLevelWarningLimit
        {
            get { return _lowChargeLevelWarningLimit; }
            set { throw new NotImplementedException(); }
        }

        public int LowChargeLevelLimit
        {
            get { return _lowChargeLevelLimit; }
            set { throw new NotImplementedException(); }
        }

        public bool ChargerEnabled
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public BattChargeRateEnum ChargeRate
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        #endregion

        #region IBatteryInfo Members

        public ConnectionEnum Connection
        {
            get { return _connection; }
            internal set
            {
                if (value == _connection)
                {
                    return;
                }

                _connection = value;
                connectionEvent.Fire(this, _connection);
            }
        }

        public BattChargeStatusEnum ChargeStatus
        {
            get { return _chargeStatus; }
            internal set
            {
                if (value == _chargeStatus)
                {
                    return;
                }

                _chargeStatus = value;
                chargeStatusEvent.Fire(this, _chargeStatus);
            }
        }

        public int ChargeLevel
        {
            get { return _chargeLevel; }
            internal set
            {
                // An unchanged level fires no change event. If the supply has just disconnected,
                // though, the current range is announced once through TriggerChargeLimitCheck and
                // the flag is cleared. When the level does change in the same update as the
                // disconnect, the flag stays set until a later unchanged reading or a reconnect.
                if (value == _chargeLevel)
                {
                    if (_supplyDisconnected)
                    {
                        //notify client if the supply is disconnected and the charge level has not changed
                        TriggerChargeLimitCheck(true);
                        _supplyDisconnected = false;
                    }
                    return;
                }

                var oldChargeLevel = _chargeLevel;
                _chargeLevel = value;

                //fire an event to notify the new charge level
                chargeLevelChangedEvent.Fire(this, _chargeLevel);

                // The change event above fires first, so subscribers see the new level before any
                // limit event.
                FireLimitHitEventIfNeeded(oldChargeLevel, _chargeLevel);

            }
        }

        public int NumOfBattery
        {
            get { return _numOfBattery; }
            internal set
            {
                if (value == _numOfBattery)
                {
                    return;
                }

                _numOfBattery = value;
                // Connection comes only from the battery count: zero means Disconnected, and any
                // other count, even a negative one, means Connected.
                Connection = _numOfBattery == 0 ? ConnectionEnum.Disconnected : ConnectionEnum.Connected;
            }
        }

        #endregion

        #region IExtPower Members

        public ConnectionEnum SupplyStatus
        {
            get { return _supplyConnection; }
            set
            {
                if (value == _supplyConnection)
                {
                    return;
                }

                _supplyConnection = value;

                //If supply transitions from connected to disconnected.
                //Set the flag to indicate that the supply is disconnected
                _supplyDisconnected = _supplyConnection == ConnectionEnum.Disconnected;

                SupplyStatusEvent.Fire(this, _supplyConnection);
            }
        }

        /// <summary>
        /// Classifies the current level without changing any state. When notifyClient is true it
        /// also raises the matching limit event; Normal raises nothing. Example with low limit 5
        /// and warning limit 15: level 3 returns LowLimit, 10 returns LowWarningLimit and 20
        /// returns Normal. A battery that is not connected returns Normal whatever its level.
        /// </summary>
        public BattWarningEnum TriggerChargeLimitCheck(bool notifyClient)
        {
            if (_connection != ConnectionEnum.Connected)
            {
                return BattWarningEnum.Normal;
            }
            if (_chargeLevel <= _lowChargeLevelLimit)
            {
                //hit low
                if (notifyClient)
                {
                    chargeLevelLimitEvent.Fire(this, BattWarningEnum.LowLimit);
                }
                return BattWarningEnum.LowLimit;
            }
            if (_chargeLevel <= _lowChargeLevelWarningLimit)
            {
                //hit warning
                if (notifyClient)
                {
                    chargeLevelLimitEvent.Fire(this, BattWarningEnum.LowWarningLimit);
                }
                return BattWarningEnum.LowWarningLimit;
            }
            return BattWarningEnum.Normal;
        }

        #endregion

        public event EventHandler<OneParamEventArg<ConnectionEnum>> SupplyStatusEvent;

        #region IBatteryControl Members

        /// <summary>
        /// Adding a handler while connected invokes the whole delegate with the current state, so
        /// handlers already subscribed receive the value again too. ChargeStatusEvent and
        /// ChargeLevelChangedEvent below replay their values the same way.
        /// </summary>
        public event EventHandler<OneParamEventArg<ConnectionEnum>> ConnectionEvent
        {
            add
            {
                connectionEvent += value;

                if (_connection == ConnectionEnum.Connected)
                {
                    connectionEvent(this, new OneParamEventArg<ConnectionEnum>(_connection));
                }
            }
            remove
            {
                if (connectionEvent != null)
                {
                    connectionEvent -= value;
                }
            }
        }

        public event EventHandler<OneParamEventArg<BattChargeStatusEnum>> ChargeStatusEvent
        {
            add
            {
                chargeStatusEvent += value;

                if (_connection == ConnectionEnum.Connected)
                {
                    chargeStatusEvent(this, new OneParamEventArg<BattChargeStatusEnum>(_chargeStatus));
                }
            }
            remove
            {
                if (chargeStatusEvent != null)
                {
                    chargeStatusEvent -= value;
                }
            }
        }

        public event EventHandler<OneParamEventArg<int>> ChargeLevelChangedEvent
        {
            add
            {
                chargeLevelChangedEvent += value;

                if (_connection == ConnectionEnum.Connected)
                {
                    chargeLevelChangedEvent(this, new OneParamEventArg<int>(_chargeLevel));
                }
            }
            remove
            {
                if (chargeLevelChangedEvent != null)
                {
                    chargeLevelChangedEvent -= value;
                }
            }
        }

        public event EventHandler<OneParamEventArg<BattWarningEnum>> ChargeLevelLimitEvent
        {
            add
            {
                chargeLevelLimitEvent += value;

                // Each new subscription reruns the check with notification. Every existing
                // subscriber therefore hears the current warning again while the battery is
                // connected and its level is low.
                TriggerChargeLimitCheck(true);
            }
            remove
            {
                if (chargeLevelLimitEvent != null)
                {
                    chargeLevelLimitEvent -= value;
                }
            }
        }

        public event EventHandler BatteryInfoUpdatedEvent
        {
            add { batteryInfoUpdatedEvent += value; }
            remove { if (batteryInfoUpdatedEvent != null) { batteryInfoUpdatedEvent -= value; } }
        }

        #endregion

        public void TimerCallBack()
        {
            // Runs on the monitor's timer thread. Supply presence is applied before the battery
            // fields, for the same reason as in the message handler.
            var isSysPwrPresent = _sysHam.ExtPower.IsExtPowerPresent();
            SupplyStatus = isSysPwrPresent ? ConnectionEnum.Connected : ConnectionEnum.Disconnected;

            var batteryHam = _sysHam.GetBatteryInfo();
            UpdatePowerMonitorStatus(batteryHam.ChargeLevel, batteryHam.NumOfBattery, batteryHam.IsTempFault, batteryHam.IsCharging, batteryHam.IsBatteryFault);
        }

        /// <summary>
        /// Applies one reading with charge level first and battery count second, so the
        /// charge-level setter's check still sees the connection from the previous count.
        /// Exceptions, including those thrown by event subscribers, are logged and swallowed. A
        /// throw part-way leaves the later fields and the fault flag as they were.
        /// </summary>
        private void UpdatePowerMonitorStatus(int chargeLevel, int numOfBatteries, bool isTempFault, bool isCharging, bool isBattFault)
        {
            try
            {
                ChargeLevel = chargeLevel;
                NumOfBattery = numOfBatteries;

                // A temperature fault takes priority over a battery fault, which takes priority
                // over the charging state.
                if (isTempFault)
                {
                    ChargeStatus = BattChargeStatusEnum.TemperatureFault;
                }
                else
                {
                    if (isBattFault)
                    {
                        ChargeStatus = BattChargeStatusEnum.BatteryFault;
                    }
                    else
                    {
                        ChargeStatus = isCharging ? BattChargeStatusEnum.Charging : BattChargeStatusEnum.NotCharging;
                    }
                }

                // Logs only on the change from no fault to fault, so a fault that lasts across
                // readings is logged once.
                if (isBattFault && !_batteryFault)
                {
                    MessageCenter.Instance.LogMessage(SourceEnum.SysService, MessageEnum.BatteryFault);
                }
                _batteryFault = isBattFault;
            }
            catch (Exception ex)
            {
                MessageCenter.Instance.LogDebugMessage(this, ex);
            }
        }

        /// <summary>
        /// Raises at most one limit event per change of level. The low line is checked first, and
        /// once it is crossed the warning line is skipped. Example with low 5 and warning 15: 20 to
        /// 12 crosses 15 downward and fires LowWarningLimit. 20 to 3 spans both lines but fires
        /// only LowLimit. 4 to 8 rises across 5 and fires LowWarningLimit, because 8 is still at or
        /// below 15. 3 to 5 only touches 5 from below and fires nothing.
        /// </summary>
        private void FireLimitHitEventIfNeeded(int previousVal, int newVal)
        {
            if (previousVal == -1)
            {
                if (newVal <= _lowChargeLevelLimit)
                {
                    chargeLevelLimitEvent.Fire(this, BattWarningEnum.LowLimit);
                }
                else if (newVal <= _lowChargeLevelWarningLimit)
                {
                    chargeLevelLimitEvent.Fire(this, BattWarningEnum.LowWarningLimit);
                }

                return;
            }
            //check if the new value is crossing the low limit line
            if (IsContain(previousVal, newVal, _lowChargeLevelLimit))
            {
                var slope = GetSlope(previousVal, newVal);
                switch (slope)
                {
                    case SlopeEnum.Positive:
                        //left the low range: announce the range the new value falls in
                        if (newVal > _lowChargeLevelLimit)
                        {
                            chargeLevelLimitEvent.Fire(this, newVal <= _lowChargeLevelWarningLimit ? BattWarningEnum.LowWarningLimit : BattWarningEnum.Normal);
                        }
                        break;
                    case SlopeEnum.Negative:
                        //hit low limit line on low limit
                        chargeLevelLimitEvent.Fire(this, BattWarningEnum.LowLimit);
                        break;
                }
                return;
            }

            // The lines are inclusive, so leaving exactly 15 also counts as a crossing: 15 to 20
            // fires Normal, and 15 to 12 fires LowWarningLimit.
            if (IsContain(previousVal, newVal, _lowChargeLevelWarningLimit))
            {
                var slope = GetSlope(previousVal, newVal);
                switch (slope)
                {
                    case SlopeEnum.Positive:
                        //hit warning limit line on warning limit notice
                        chargeLevelLimitEvent.Fire(this, BattWarningEnum.Normal);
                        break;
                    case SlopeEnum.Negative:
                        //hit warning limit line on warning limit
                        chargeLevelLimitEvent.Fire(this, BattWarningEnum.LowWarningLimit);
                        break;
                }
            }
        }

        /// <summary>
        /// Flat comes back only for equal values. Neither switch in FireLimitHitEventIfNeeded has a
        /// Flat case, so it yields no event.
        /// </summary>
        private static SlopeEnum GetSlope(int start, int end)
        {
            if (end > start)
            {
                return SlopeEnum.Positive;
            }
            return end < start ? SlopeEnum.Negative : SlopeEnum.Flat;
        }

        /// <summary>
        /// Inclusive test that val lies between start and end, taken in either order. For example,
        /// start 20 and end 12 give the range 12 to 20, so both 15 and 12 are inside it.
        /// </summary>
        private static bool IsContain(int start, int end, int val)
        {
            int min;
            int max;
            if (start > end)
            {
                min = end;
                max = start;
            }
            else
            {
                min = start;
                max = end;
            }
            return (val >= min) && (val <= max);
        }

        /// <summary>
        /// Runs one poll right away instead of waiting for the monitor timer's first tick.
        /// </summary>
        public void InitBatteryStatus()
        {
            this.TimerCallBack();
        }

        public void InitExtSupplyStatus()
        {
            throw new NotImplementedException();
        }

        #region Nested type: SlopeEnum

        private enum SlopeEnum
        {
            Positive,
            Negative,
            Flat
        }

        #endregion
    }
}
