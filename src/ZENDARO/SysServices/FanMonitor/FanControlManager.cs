/*
 * Drives the fan at one of three fixed speeds (0, 50 or 100), chosen from temperature bands split
 * at 40 C and 60 C. The constructor samples the temperature delegate once to set a starting speed.
 * After that, crossings reported by the checkpoint monitor assigned through FanMonitor move the
 * speed one band up or down. Each speed change goes through SetFanSpeed, which records the fault
 * flag and the last speed the hardware accepted. UpdateFaultState probes the fan at full speed and
 * then writes back that recorded speed.
 */
using System;
using System.Threading;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Ham;
using ZENDARO.Common.Events;
using ZENDARO.SysServices.TemperatureMonitors;
using static ZENDARO.SysServices.SSEnum;

namespace ZENDARO.SysServices.FanMonitor
{
    //! IFanControl is the class for fan speed control
    public class FanControlManager : IFanControl
    {
        private const int LowTemperatureThreshold = 40; // degree C
        private const int HigherTemperatureThreshold = 60; // degree C
        private const int ShutoffSpeed = 0;
        private const int MediumSpeed = 50;
        private const int MaxSpeed = 100;
        private readonly ISonicHamSystem _sysHam;
        private ITempCheckPointsMonitor _fanMonitor;
        private bool _faultState = false;
        private uint _fanSpeed;
        /// <summary>
        /// Returns the current temperature in degrees C. It is read only by InitFanSpeed.
        /// </summary>
        private Func<float> _getTemperatureDelegate;

        internal FanControlManager(ISonicHamSystem sysHam,Func<float> getTemperatureDelegate)
        {
            _sysHam = sysHam;
            _getTemperatureDelegate = getTemperatureDelegate;

            // Runs before any monitor can be assigned, so the fan already matches the present
            // temperature before the first checkpoint crossing arrives.
            InitFanSpeed();
        }

        public void InitFanSpeed()
        {
            float temperature = _getTemperatureDelegate();
            // Both comparisons are strict, so exactly 40 or exactly 60 falls in the medium band.
            // For example, 35 gives 0, 40 gives 50, 60 gives 50 and 61 gives 100.
            if (temperature < LowTemperatureThreshold)
            {
                SetFanSpeed(ShutoffSpeed);
            }
            else if (temperature > HigherTemperatureThreshold)
            {
                SetFanSpeed(MaxSpeed);
            }
            else
            {
                SetFanSpeed(MediumSpeed);
            }
        }

        public void SetFanSpeed(uint value)
        {
            // A failed write is the fault flag; only a call that reports no fault records the
            // speed, so FanSpeed keeps the last speed that was applied.
            _faultState = !_sysHam.SetFanControlValue(value);

            if (!_faultState)
            {
                _fanSpeed = value;
            }
        }

        public void UpdateFaultState()
        {
            // Probe sequence: write full speed, wait 2 s, then write full speed again and take the
            // fault flag from that second write only. After 100 ms it writes back the last
            // accepted speed. The calling thread blocks for about 2.1 s, and _fanSpeed is not
            // changed.
            var speed = MaxSpeed;

            _sysHam.SetFanControlValue((uint)speed);
            Thread.Sleep(2000);
            _faultState = !_sysHam.SetFanControlValue((uint)speed);
            Thread.Sleep(100);
            _sysHam.SetFanControlValue(_fanSpeed);
        }

        public uint FanSpeed
        {
            get
            {
                return _fanSpeed;
            }
        }

        public bool IsFaultState
        {
            get { return _faultState; }
        }


        /// <summary>
        /// Property: FanMonitor
        /// </summary>
        public ITempCheckPointsMonitor FanMonitor
        {
            get
            {
                return _fanMonitor;
            }
            internal set
            {
                // Assigning the same monitor again does nothing, which keeps the handler from
                // being subscribed twice.
                if (value == _fanMonitor)
                {
                    return;
                }

                // Detaches from the previous monitor and removes both checkpoints this class added
                // there, so the old monitor no longer changes the fan speed.
                if (_fanMonitor != null)
                {
                    _fanMonitor.CheckPointCrossEvent -= FanMonitorCheckPointCrossEvent;
                    _fanMonitor.RemoveCheckPoint(CheckPointID.FanLowTrigger);
                    _fanMonitor.RemoveCheckPoint(CheckPointID.FanHighTrigger);
                }
                _fanMonitor = value;
                _fanMonitor.CheckPointCrossEvent += FanMonitorCheckPointCrossEvent;
                // Registered as RiseAbove, yet the handler below acts on RiseAbove and FallBelow; any other
                // result is ignored.
                _fanMonitor.AddCheckPoint(CheckPointID.FanLowTrigger, 40f, CheckPointResult.RiseAbove);
                _fanMonitor.AddCheckPoint(CheckPointID.FanHighTrigger, 60f, CheckPointResult.RiseAbove);
            }
        }

        private void FanMonitorCheckPointCrossEvent(object sender, TwoParamEventArgs<CheckPointID, CheckPointResult> e)
        {
            // Arg1 says which threshold was crossed and Arg2 the direction. Each crossing moves
            // the fan one band: rising past 60 goes from 50 to 100, and falling below 40 goes from
            // 50 to 0.
            if (e.Arg1 == CheckPointID.FanLowTrigger)
            {
                switch (e.Arg2)
                {
                            case CheckPointResult.RiseAbove:
                            MessageCenter.Instance.LogDebugMessage(SourceEnum.SysService, "Temperature crossed above 40C. Increasing fan speed\n", MessageTypeEnum.Debug);
                            SetFanSpeed(MediumSpeed);
                            break;
                            case CheckPointResult.FallBelow:
                            MessageCenter.Instance.LogDebugMessage(SourceEnum.SysService, "Temperature crossed below 40C. Decreasing fan speed\n", MessageTypeEnum.Debug);
                            SetFanSpeed(ShutoffSpeed);
                            break;

                }
            }
            else if (e.Arg1 == CheckPointID.FanHighTrigger)
            {
                switch (e.Arg2)
                {
                        case CheckPointResult.RiseAbove:
                            MessageCenter.Instance.LogDebugMessage(SourceEnum.SysService, "Temperature crossed above 60C. Increasing fan speed\n", MessageTypeEnum.Debug);
                            SetFanSpeed(MaxSpeed);
                            break;
                        case CheckPointResult.FallBelow:
                            MessageCenter.Instance.LogDebugMessage(SourceEnum.SysService, "Temperature crossed below 60C. Decreasing fan speed\n", MessageTypeEnum.Debug);
                            SetFanSpeed(MediumSpeed);
                            break;
    
                }                
            }
        }
    }
}
