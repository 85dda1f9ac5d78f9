/*
 * Tracks the state of a USB GPS receiver by polling its driver on a timer and raising events for
 * connect, disconnect, fix gained and fix lost. USB connect messages from the raw message queue
 * switch monitoring on or off. Each poll goes through ReadGPSInfo, which stores the new reading
 * with UpdateGPSInfo, compares the previous and current fix flags and fires the matching events.
 * UpdateGPSInfo also sets MonitoringEnabled from the reading's connection flag, which starts or
 * stops the timer. The nested GpsError class keeps its own static fix flags and counter.
 */
using System.IO.Ports;
using System.Threading;
using ZENDARO.Common.Events;
using ZENDARO.Common.Extensions;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Core.Ham;
using ZENDARO.Core.Interfaces.Common.Events;
using ZENDARO.Core.Interfaces.SysServices.GPS;
using ZENDARO.Core.MessageQueues;
using System;

namespace ZENDARO.SysServices.GPS {
    internal class GPSMonitor : IGPSMonitor {
        const bool AddGpsSignalLostError = false;

        readonly object _gpsSyncObject = new object();
        readonly object _monitorSyncObject = new object();

        int _pollingIntervalInMs;
        readonly Timer _timer;
        bool _monitoringEnabled;
        EventHandler<OneParamEventArg<IGPSInfo>> _gpsInfoUpdatedEvent;
        EventHandler _GPSConnectedEvent;
        EventHandler _GPSDisconnectedEvent;
        EventHandler _signalDetectedEvent;
        EventHandler _signalLostEvent;
        EventHandler<OneParamEventArg<IGPSInfo>> _gpsInfoResettedEvent;
        IGPSDataRetriever _gpsRetriever;


        internal GPSMonitor(IRawMessageQueue rawMessageQueue, IHamSystem hamSystem, int pollingIntervalInMs) {
            _pollingIntervalInMs = pollingIntervalInMs;
            DefaultPollingRateInMs = pollingIntervalInMs;
            // If the USB device is missing or is not an IGPSDataRetriever, this is null, and every
            // driver read returns a default GPSInfo.
            _gpsRetriever = hamSystem.GetUSBDevice(USBDeviceType.GPSReceiver) as IGPSDataRetriever;
            // A due time of Infinite creates the timer stopped; it first runs once
            // MonitoringEnabled becomes true.
            _timer = new Timer(TimerElapsed, this, System.Threading.Timeout.Infinite, _pollingIntervalInMs);
            ResetGPSInfo();

            // The monitor is created with a default, not-connected state, and connection changes
            // then arrive through this queue.
            rawMessageQueue.OnMessageEvent += RawMessageQueueOnMessageEvent;
        }

        [Async]
        static void Repeat(Action routineWork,  Func<bool> conditionIsStillTrue, Action postWork) {
            do {
                routineWork();
                Thread.Sleep(30);
            } while (conditionIsStillTrue());
            postWork();
        }

        void RawMessageQueueOnMessageEvent(object sender, EventArgs e) {
            var args = e as UsbCdcConnectEventArgs;
            if (args == null) {
                return;
            }

            if (args.DeviceType != UsbCdcConnectEventArgs.DeviceTypeEnum.GPS) {
                return;
            }

            // This sets monitoring from the message, but the UpdateGPSInfo call right after sets
            // it again from the driver's own IsConnected flag.
            MonitoringEnabled = args.Connected;
            UpdateGPSInfo(ReadGPSInfoFromDriver());

            if (args.Connected) {
                // A receiver that already has a fix on connect raises only SignalDetectedEvent.
                // Otherwise GPSConnectedEvent fires and the driver is polled every 30 ms until a
                // fix appears.
                if (CurrentInfo.IsValid) _signalDetectedEvent.Fire(this);
                else {
                    _GPSConnectedEvent.Fire(this);
                    Repeat(() => { }, () => !ReadGPSInfoFromDriver().IsValid, () => _signalDetectedEvent.Fire(this));
                }
            }
            else {
                _GPSDisconnectedEvent.Fire(this);
            }

            _gpsInfoUpdatedEvent.Fire(this, CurrentInfo);
        }

        #region class GpsError

        /// <summary>
        /// When its mode flag is off, GenerateError copies the given fix flags. When the flag is
        /// on, it forces a lost fix, last true and current false. The counter decides how many
        /// calls each mode lasts.
        /// </summary>
        class GpsError
        {
            static bool _isAddError;
            static bool _currentFixedStatus = true;
            static bool _lastFixedStatus = false;
            static int _count = 1;

            public static bool LastFixedStatus
            {
                get { return _lastFixedStatus; }
                set { _lastFixedStatus = value; }
            }

            public static bool CurrentFixedStatus
            {
                get { return _currentFixedStatus; }
                set { _currentFixedStatus = value; }
            }

            public static void GenerateError(bool lastFixedStatus, bool currentFixedStatus)
            {
                if (_isAddError)
                {
                    LastFixedStatus = true;
                    CurrentFixedStatus = false;
                }
                else
                {
                    LastFixedStatus = lastFixedStatus;
                    CurrentFixedStatus = currentFixedStatus;
                }

                _count--;

                // Starting from a count of 1 with the flag off, the first call passes its flags
                // through, the count reaches 0 and the flag turns on. Next(10, 20) then gives 10
                // to 19 forced calls before one more pass-through call.
                if (_count <= 0)
                {
                    _isAddError = !_isAddError;
                    
                    if (_isAddError)
                    {
                        var rnd = new Random();
                        _count = rnd.Next(10, 20);
                    }
                    else
                    {
                        _count = 1;
                    }
                }
            }
        }

        #endregion

        public event EventHandler GPSConnectedEvent {
            add { _GPSConnectedEvent += value; }
            remove { _GPSConnectedEvent -= value; }
        }

        public event EventHandler GPSDisconnectedEvent {
            add { _GPSDisconnectedEvent += value; }
            remove { _GPSDisconnectedEvent -= value; }
        }

        public event EventHandler SignalDetectedEvent {
            add { _signalDetectedEvent += value; }
            remove { _signalDetectedEvent -= value; }
        }

        public event EventHandler SignalLostEvent {
            add { _signalLostEvent += value; }
            remove { _signalLostEvent -= value; }
        }

        public event EventHandler<OneParamEventArg<IGPSInfo>> GPSInfoResettedEvent {
            add { _gpsInfoResettedEvent += value; }
            remove { _gpsInfoResettedEvent -= value; }
        }

        public event EventHandler<OneParamEventArg<IGPSInfo>> GPSInfoUpdatedEvent {
            add { _gpsInfoUpdatedEvent += value; }
            remove {
                if (_gpsInfoUpdatedEvent != null) {
                    _gpsInfoUpdatedEvent -= value;
                }
            }
        }

        public IGPSInfo LastInfo { get; private set; }
        public IGPSInfo CurrentInfo { get; private set; }
        public bool LastFixedStatus { get; private set; }
        public bool CurrentFixedStatus { get; private set; }

        /// <summary>
        /// Gets/Sets the interval between GPS position polling.
        /// </summary>
        public int PollingRateInMs {
            get { return _pollingIntervalInMs; }
            set {
                // The timer is stopped before the interval changes and restarted only while
                // monitoring is on.
                StopMonitor();
                _pollingIntervalInMs = value;
                if (!MonitoringEnabled) { return; }

                // A due time of 0 polls at once. Setting 2000 while monitoring, for example, polls
                // immediately and then every 2000 ms.
                _timer.Change(0, _pollingIntervalInMs);
            }
        }

        /// <summary>
        /// Gets the default polling rate that was passed in during creation.
        /// </summary>
        public int DefaultPollingRateInMs { get; private set; }

        /// <summary>
        /// Gets the last information about the GPS.
        /// </summary>
        /// <returns>The information about the GPS.</returns>
        public IGPSInfo ReadGPSInfo() {
            var result = ReadGPSInfoFromDriver();

            UpdateGPSInfo(result);

            // A change from no fix to fix raises SignalDetectedEvent. A change from fix to none
            // raises SignalLostEvent and then polls every 30 ms until a fix returns.
            if (!LastFixedStatus && CurrentFixedStatus) {
                _signalDetectedEvent.Fire(this);
            }
            else if (!CurrentFixedStatus && LastFixedStatus) {
                _signalLostEvent.Fire(this);
                Repeat(() => { }, () => !ReadGPSInfoFromDriver().IsValid, () => _signalDetectedEvent.Fire(this));
            }
            _gpsInfoUpdatedEvent.Fire(this, CurrentInfo);
            // The reading is returned as the driver gave it, and it is the same object now stored
            // in CurrentInfo.
            return result;
        }

        public void ResetGPSInfo() {
            var gpsInfo = new GPSInfo().Default;

            if (CurrentInfo != null) {
                // A reset keeps the known connection state and restores all other fields to
                // defaults.
                gpsInfo.IsConnected = CurrentInfo.IsConnected;
            }

            LastInfo = CurrentInfo = gpsInfo;
            // Both fix flags are set to the same value, so the next read fires a fix event only if
            // the driver's validity differs from the default's.
            LastFixedStatus = CurrentFixedStatus = gpsInfo.IsValid;

            _gpsInfoResettedEvent.Fire(this, CurrentInfo);
        }

        void StartMonitor() {
            // The due time equals the period, so the first poll after starting comes one full
            // interval later.
            _timer.Change(_pollingIntervalInMs, _pollingIntervalInMs);
        }

        void StopMonitor() {
            _timer.Change(System.Threading.Timeout.Infinite, _pollingIntervalInMs);
        }

        IGPSInfo ReadGPSInfoFromDriver() {
            // The lock makes timer-driven reads and the polling loops take turns on the driver.
            lock (_gpsSyncObject) {
                return _gpsRetriever != null ? _gpsRetriever.GetGPSInfo() : new GPSInfo().Default;
            }
        }

        bool MonitoringEnabled {
            get { return _monitoringEnabled; }
            set {
                lock (_monitorSyncObject) {
                    // Setting the same value does nothing, so repeated connect messages do not
                    // restart the timer.
                    if (value == _monitoringEnabled) { return; }
                    _monitoringEnabled = value;

                    if (_monitoringEnabled) {
                        StartMonitor();
                    }
                    else {
                        StopMonitor();
                    }
                }
            }
        }

        void UpdateGPSInfo(IGPSInfo info) {
            // A reading that reports no connection stops the timer, and a connected one starts it.
            MonitoringEnabled = info.IsConnected;

            LastFixedStatus = CurrentFixedStatus;

            // LastInfo is replaced only when the outgoing reading is valid, so it keeps a clone of
            // the most recent valid reading rather than the previous one.
            if (CurrentInfo.IsValid) {
                LastInfo = CurrentInfo.Clone() as IGPSInfo;
            }
            CurrentInfo = info;

            CurrentFixedStatus = info.IsValid;
        }

        protected void TimerElapsed(object stateInfo) {
            // The timer is paused during the read so a slow driver call cannot overlap the next
            // tick.
            StopMonitor();
            ReadGPSInfo();
            // ReadGPSInfo may have turned monitoring off through UpdateGPSInfo, and in that case
            // the timer stays stopped.
            if (_monitoringEnabled) {
                StartMonitor();
            }
        }
    }
}
