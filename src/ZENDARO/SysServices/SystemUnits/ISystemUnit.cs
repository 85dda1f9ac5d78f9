namespace ZENDARO.SysServices.SystemUnits
{
    using System;
    using ZENDARO.Common.Events;
    using static ZENDARO.Common.Terminator;
    using static SSEnum;

    /// <summary>
    /// This interface provides the access to content of system units
    /// </summary>
    public interface ISystemUnit
    {
        /// <summary>
        /// Gets or sets the unit for system temperature
        /// </summary>
        TemperatureUnit TemperatureUnit { get; set; }

        /// <summary>
        /// Gets the terminator associated with the TemperatureUnit
        /// </summary>
        TerminatorType TemperatureTerminator { get; }

        /// <summary>
        /// Gets or sets the unit for distance
        /// </summary>
        DistanceUnit DistanceUnit { get; set; }

        /// <summary>
        /// Gets the terminator associated with the DistanceUnit
        /// </summary>
        TerminatorType DistanceTerminator { get; }

        /// <summary>
        /// Raised when temperature unit is changed
        /// </summary>
        event EventHandler<OneParamEventArg<TerminatorType>> TemperatureUnitChangedEvent;

        /// <summary>
        /// Raised when distance unit is changed
        /// </summary>
        event EventHandler<OneParamEventArg<TerminatorType>> DistanceUnitChangedEvent;
    }
}
