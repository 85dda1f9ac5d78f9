/*
 * Turns a stream of temperature readings into threshold-crossing notifications.
 * TemperatureCheckPointsMonitor keeps check points in a dictionary keyed by CheckPointID. When the
 * first CheckPointCrossEvent subscriber arrives, it hooks TempChanged to the temperature monitor.
 * On each reading it asks every point to compare the new value with that point's previous one.
 * Each TemperatureCheckPoint remembers its last reading and reports RiseAbove, FallBelow or None
 * according to its criteria. Adding, removing, modifying or clearing points turns polling off, so
 * EnableTemperatureMonitor must be called afterwards for readings to resume.
 */
using System;
using static ZENDARO.SysServices.SSEnum;
using System.Collections.Generic;
using ZENDARO.Common.Events;
using ZENDARO.Common.Extensions;
using ZENDARO.SysServices.TemperatureMonitors;

namespace ZENDARO.SysServices.TemperatureMonitor
{
    internal class TemperatureCheckPointsMonitor : ITempCheckPointsMonitor
    {
        /// <summary>
        /// Add, remove and clear write this under _checkPointsSyncObject, and TempChanged
        /// enumerates it under the same lock.
        /// </summary>
        private Dictionary<CheckPointID, ITemperatureCheckPoint> _temperatureCheckPoints;
        private ITemperatureMonitor _tempMonitor;
                
        #region CheckPoint Cross Event
        /// <summary>
        /// Backing delegate for CheckPointCrossEvent, whose accessors also attach and detach
        /// TempChanged.
        /// </summary>
        private event EventHandler<TwoParamEventArgs<CheckPointID, CheckPointResult>> _checkPointCrossEvent;
        #endregion
        private readonly object _checkPointsSyncObject = new object();
        /// <summary>
        /// True while TempChanged is attached to the monitor, so it is attached at most once
        /// however many handlers are added.
        /// </summary>
        private bool _registeredFlag = false;

        internal TemperatureCheckPointsMonitor(ITemperatureMonitor tempMonitor)
        {
            _temperatureCheckPoints = new Dictionary<CheckPointID, ITemperatureCheckPoint>();
            _tempMonitor = tempMonitor;
        }

        /// <summary>
        /// Polling stops first and stays off until EnableTemperatureMonitor. Dictionary.Add throws
        /// ArgumentException for an ID already present, so an existing point has to go through
        /// ModifyCheckPoint.
        /// </summary>
        public void AddCheckPoint(CheckPointID id, float checkPointVal, CheckPointResult checkCriteria)
        {
            _tempMonitor.DisableTemperaturePolling();
            lock (_checkPointsSyncObject)
            {
                // Setting CheckCriteria also picks the comparison delegate; a new point reports
                // nothing until it has seen one reading.
                _temperatureCheckPoints.Add(id, new TemperatureCheckPoint
                    { Temperature = checkPointVal, CheckCriteria = checkCriteria, Id = id});
            }
        }

		public void RemoveCheckPoint(CheckPointID id)
		{
			_tempMonitor.DisableTemperaturePolling();
			lock (_checkPointsSyncObject)
			{
				// Removing an ID that is not present does nothing.
				_temperatureCheckPoints.Remove(id);
			}
		}

        /// <summary>
        /// Only an existing ID is updated and an unknown ID is ignored; the point keeps its last
        /// reading, so the very next reading can already report a crossing of the new value.
        /// </summary>
        public void ModifyCheckPoint(CheckPointID id, float checkPointVal, CheckPointResult checkCriteria)
        {
            _tempMonitor.DisableTemperaturePolling();
            if (_temperatureCheckPoints.ContainsKey(id))
            {
                _temperatureCheckPoints[id].CheckCriteria = checkCriteria;
                _temperatureCheckPoints[id].Temperature = checkPointVal;
            }
        }

        public void ClearCheckPoints()
        {
            _tempMonitor.DisableTemperaturePolling();
            lock (_checkPointsSyncObject)
            {
                _temperatureCheckPoints.Clear();
            }
        }

        /// <summary>
        /// Resumes the polling that add, remove, modify and clear turn off.
        /// </summary>
        public void EnableTemperatureMonitor()
        {
            _tempMonitor.EnableTemperaturePolling();
        }
        
        /// <summary>
        /// Every point stores e.Arg1 as its new last reading, and one event fires for each point
        /// that reports a crossing.
        /// </summary>
        protected void TempChanged(object sender, OneParamEventArg<float> e)
        {
            // Compare the current temperature with each check point            
            lock (_checkPointsSyncObject)
            {
                // A copy is enumerated, so handlers may change the dictionary while it runs.
                new List<ITemperatureCheckPoint>(_temperatureCheckPoints.Values).ForEach((i, cp) =>
                {
                    CheckPointResult res = cp.Check(e.Arg1);
                    if (res != CheckPointResult.None)
                    {
                        _checkPointCrossEvent.Fire(this, cp.Id, res);
                    }
                });
            }
        }

        /// <summary>
        /// The first handler added hooks TempChanged to the monitor and removing the last one
        /// unhooks it; removing while no handler is registered throws InvalidOperationException.
        /// </summary>
        public event EventHandler<TwoParamEventArgs<CheckPointID, CheckPointResult>> CheckPointCrossEvent
        {
            add
            {
                _checkPointCrossEvent += value;
                if (!_registeredFlag)
                {
                    _tempMonitor.TemperatureChangedEvent += TempChanged;
                    _registeredFlag = true;
                }
            }
            remove
            {
                if (_checkPointCrossEvent == null)
                    throw new InvalidOperationException();
                _checkPointCrossEvent -= value;
                if (_registeredFlag && _checkPointCrossEvent == null)
                {
                    _tempMonitor.TemperatureChangedEvent -= TempChanged;
                    _registeredFlag = false;
                }
            }
        }
    }

    /// <summary>
    /// One threshold with a direction; it keeps the previous reading so a crossing is reported only
    /// on the reading that passes the threshold.
    /// </summary>
    internal class TemperatureCheckPoint : ITemperatureCheckPoint
    {
        private Func<float, float, CheckPointResult> _checkDelegate;
        private CheckPointResult _checkCriteria;
        /// <summary>
        /// -1000 marks that no reading has been seen yet; Check treats a real reading of exactly
        /// -1000 the same way.
        /// </summary>
        private float _lastTemperature = -1000;

        public float Temperature { get; set; }

        public CheckPointID Id { get; set; }

        public CheckPointResult CheckCriteria
        {
            get { return _checkCriteria; }
            // Any other value leaves _checkDelegate as it was, so a point never given one of the
            // three handled criteria returns None from Check.
            set
            {
                _checkCriteria = value;
                if (_checkCriteria == CheckPointResult.RiseAbove)
                {
                    _checkDelegate = CheckPositiveCross;
                }
                else if (_checkCriteria == CheckPointResult.FallBelow)
                {
                    _checkDelegate = CheckNegativeCross;
                }
                else if (_checkCriteria == CheckPointResult.RiseAboveOrFallBelow)
                {
                    // Both directions are tested. _checkCriteria is switched temporarily so that
                    // the result can be compared with it, and RiseAboveOrFallBelow is restored before
                    // returning.
                    _checkDelegate = (cTemp, lastTemp) =>
                    {
                        _checkCriteria = CheckPointResult.RiseAbove;
                        CheckPointResult res = CheckPositiveCross(cTemp, lastTemp);
                        // Example with Temperature 50: last 52, current 48 gives None from the
                        // rising test, so the falling test runs and returns FallBelow.
                        if (res != _checkCriteria)
                        {
                            _checkCriteria = CheckPointResult.FallBelow;
                            res = CheckNegativeCross(cTemp, lastTemp);
                        }
                        _checkCriteria = CheckPointResult.RiseAboveOrFallBelow;
                        return res;
                    };
                }
            }
        }

        /// <summary>
        /// Compares with the stored previous reading, then stores currentTemp, so every call moves
        /// the baseline even when nothing is reported.
        /// </summary>
        public CheckPointResult Check(float currentTemp)
        {
            // No result until a previous temperature reading is known
            CheckPointResult res = (_checkDelegate != null && _lastTemperature != -1000)
                ? _checkDelegate(currentTemp, _lastTemperature)
                : CheckPointResult.None;
            _lastTemperature = currentTemp;
            return res;
        }

        /// <summary>
        /// Example with Temperature 50: last 50, current 50.5 gives RiseAbove because the previous
        /// reading may equal the threshold; current exactly 50 gives None.
        /// </summary>
        public CheckPointResult CheckPositiveCross(float cTemp, float lastTemp)
        {
            if (lastTemp <= Temperature && cTemp > Temperature)
                return CheckPointResult.RiseAbove;
            return CheckPointResult.None;
        }

        /// <summary>
        /// Mirror of CheckPositiveCross: previous at or above Temperature and current strictly
        /// below it, so landing exactly on the threshold is not reported.
        /// </summary>
        public CheckPointResult CheckNegativeCross(float cTemp, float lastTemp)
        {
            if (lastTemp >= Temperature && cTemp < Temperature)
                return CheckPointResult.FallBelow;
            return CheckPointResult.None;
        }
    }
}
