namespace ZENDARO.SysServices.TemperatureMonitors
{
    using System;
    using Common.Events;
    using static SSEnum;

    /// <summary>
    /// Describes a temperature monitor working with check points
    /// </summary>
    public interface ITempCheckPointsMonitor
    {
        /// <summary>
        /// Adds a check point
        /// </summary>
        /// <param name="id">The Id of the check point</param>
        /// <param name="checkPointVal">The temperature of the check point</param>
        /// <param name="checkCriteria">The criteria of the checking</param>
        void AddCheckPoint(CheckPointID id, float checkPointVal, CheckPointResult checkCriteria);

        /// <summary>
        /// Removes a check point
        /// </summary>
        /// <param name="id">The Id of the check point</param>
        void RemoveCheckPoint(CheckPointID id);

        /// <summary>
        /// Modifies a check point
        /// </summary>
        /// <param name="id">The Id of the check point</param>
        /// <param name="checkPointVal">The temperature of the check point</param>
        /// <param name="checkCriteria">The criteria of the checking</param>
        void ModifyCheckPoint(CheckPointID id, float checkPointVal, CheckPointResult checkCriteria);

        /// <summary>
        /// Removes all check points
        /// </summary>
        void ClearCheckPoints();

        /// <summary>
        /// Enables the temperature monitor
        /// </summary>
        void EnableTemperatureMonitor();

        /// <summary>
        /// Raised when a check point is crossed
        /// </summary>
        event EventHandler<TwoParamEventArgs<CheckPointID, CheckPointResult>> CheckPointCrossEvent;
    }
}
