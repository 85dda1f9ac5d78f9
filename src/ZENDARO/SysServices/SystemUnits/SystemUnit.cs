/*
 * Keeps the temperature and distance unit settings, which start at Celsius and meters, and maps
 * each one to the terminator type that values are shown with. Setting a unit to its current value
 * does nothing. A real change stores the new unit first and then fires the matching event with the
 * new terminator, so handlers that read the unit see the updated value.
 */
using System;
using ZENDARO.Common.Events;
using ZENDARO.Common.Extensions;
using static ZENDARO.Common.Terminator;
using static ZENDARO.SysServices.SSEnum;

namespace ZENDARO.SysServices.SystemUnits
{
    /// <summary>
    /// The units the instrument shows temperatures and distances in. A change of unit is announced
    /// with the terminator of the new unit.
    /// </summary>
    internal class SystemUnit : ISystemUnit
    {
        private TemperatureUnit _temperatureUnit = TemperatureUnit.Celcuis;
        private DistanceUnit _distanceUnit = DistanceUnit.Meter;

        public TemperatureUnit TemperatureUnit
        {
            get { return _temperatureUnit; }
            set
            {
                // Assigning the same unit again fires no event.
                if (value == _temperatureUnit)
                {
                    return;
                }
                _temperatureUnit = value;
                TemperatureUnitChangedEvent.Fire(this, TemperatureTerminator);
            }
        }

        public TerminatorType TemperatureTerminator
        {
            // Every value other than Farenheit maps to the Celsius terminator.
            get { return _temperatureUnit == TemperatureUnit.Farenheit ? TerminatorType.TemperatureFarenheit : TerminatorType.TemperatureCelcuis; }
        }

        public DistanceUnit DistanceUnit
        {
            get { return _distanceUnit; }
            set
            {
                if (value == _distanceUnit)
                {
                    return;
                }
                _distanceUnit = value;
                DistanceUnitChangedEvent.Fire(this, DistanceTerminator);
            }
        }

        public TerminatorType DistanceTerminator
        {
            // Every value other than Ft maps to the meter terminator.
            get { return _distanceUnit == DistanceUnit.Ft ? TerminatorType.DistanceFtUnit : TerminatorType.DistanceMeterUnit; }
        }

        public event EventHandler<OneParamEventArg<TerminatorType>> TemperatureUnitChangedEvent;

        public event EventHandler<OneParamEventArg<TerminatorType>> DistanceUnitChangedEvent;
    }
}
