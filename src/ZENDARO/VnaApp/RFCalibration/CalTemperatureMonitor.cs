/*
 * Watches the temperature while calibration is on and raises TemperatureOutOfRangeEvent when a
 * reading crosses the limits of the band refTemperature ± |delta|. SetCalOn sets the band, takes a
 * fresh reading, subscribes to the monitor once and reports whether that reading lies inside the
 * band. SetCalOff unsubscribes. Each change is judged by whether a limit lies between the previous
 * and the new reading: the event carries true when the reading leaves the band and false when it
 * comes back in.
 */
using System;
using ZENDARO.Common.Events;
using ZENDARO.Common.Extensions;
using ZENDARO.SysServices.TemperatureMonitors;

namespace ZENDARO.VnaApp.RFCalibration
{
    internal class CalTemperatureMonitor : ICalTemperatureMonitor
    {
        private readonly ITemperatureMonitor _tempMonitor;
        private readonly float _deltaTemp;
        private float _upperLimit;
        private float _lowerLimit;
        private float _currentTemp;
        private bool _isSubscribed;

        internal CalTemperatureMonitor(ITemperatureMonitor tempMonitor, float deltaTemperature)
        {
            _tempMonitor = tempMonitor;
            _deltaTemp = deltaTemperature;
            // Seeds the previous reading; the limits stay zero until SetCalOn, and the handler
            // only runs once SetCalOn has subscribed.
            _currentTemp = GetTemperature();
        }

        private void TempMonitorTemperatureChangedEvent(object sender, OneParamEventArg<float> e)
        {
            var newTemp = e.Arg1;

            // The upper limit is tested first, so a single jump that spans both limits reports
            // only the upper crossing. For example, with a band of 23 to 27, a change from 26.5 to
            // 27.3 passes 27 while rising and fires true.
            if (IsContain(_currentTemp, newTemp, _upperLimit))
            {
                var slope = GetSlope(_currentTemp,newTemp);
                switch (slope)
                {
                    case SlopeEnum.Positive:
                        TemperatureOutOfRangeEvent.Fire(this,true);
                        break;
                    case SlopeEnum.Negative:
                        TemperatureOutOfRangeEvent.Fire(this, false);
                        break;
                }
            }
            else if (IsContain(_currentTemp, newTemp, _lowerLimit))
            {
                var slope = GetSlope(_currentTemp, newTemp);
                switch (slope)
                {
                    case SlopeEnum.Positive:
                        TemperatureOutOfRangeEvent.Fire(this, false);
                        break;
                    case SlopeEnum.Negative:
                        TemperatureOutOfRangeEvent.Fire(this, true);
                        break;
                }
            }

            // Always kept, so the next change is compared against the latest reading.
            _currentTemp = newTemp;
        }

        #region Public Method
        public bool SetCalOn(float refTemperature)
        {
            _upperLimit = refTemperature + Math.Abs(_deltaTemp);
            _lowerLimit = refTemperature - Math.Abs(_deltaTemp);

            _currentTemp = GetTemperature();

            // The flag keeps repeated SetCalOn calls from subscribing twice; such calls only move
            // the band.
            if (!_isSubscribed)
            {
                _tempMonitor.TemperatureChangedEvent += TempMonitorTemperatureChangedEvent;
                _isSubscribed = true;
            }
           
            // The band is inclusive: with a reference of 25 and a delta of 2, readings from 23 to
            // 27 return true.
            return (_currentTemp > _upperLimit || _currentTemp < _lowerLimit) ? false : true;
        }

        public void SetCalOff()
        {
            if (_isSubscribed)
            {
                _tempMonitor.TemperatureChangedEvent -= TempMonitorTemperatureChangedEvent;
                _isSubscribed = false;
            }
        }
        #endregion
        public float GetTemperature()
        {
            return _tempMonitor.GetTemperature();
        }

        #region Event
        public event EventHandler TemperatureOutOfRangeEvent;
        #endregion

        private enum SlopeEnum { Positive, Negative, Flat }

        /// <summary>
        /// Get the slope of start to end value
        /// </summary>
        private SlopeEnum GetSlope(float start, float end)
        {
            if (start > end)
            {
                return SlopeEnum.Negative;
            }
            else if (start < end)
            {
                return SlopeEnum.Positive;
            }

            // Equal readings give Flat, which fires nothing even when a reading sits exactly on a
            // limit.
            return SlopeEnum.Flat;
        }

        /// <summary>
        /// Inclusive range test that works whichever of start and end is larger.
        /// </summary>
        private bool IsContain(float start, float end, float val)
        {
            var left = (start > end) ? end : start;
            var right = (start > end) ? start : end;

            return ((val >= left) && (val <= right));
        }
    }
}
