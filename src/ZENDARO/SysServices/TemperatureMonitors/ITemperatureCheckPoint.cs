namespace ZENDARO.SysServices.TemperatureMonitors
{
    using static SSEnum;

    /// <summary>
    /// Describes the temperature check point
    /// </summary>
    public interface ITemperatureCheckPoint
    {
        /// <summary>
        /// The actual value of a checkpoint
        /// </summary>
        float Temperature { get; set; }

        /// <summary>
        /// The Id of the check point for clients to identify it
        /// </summary>
        CheckPointID Id { get; set; }

        /// <summary>
        /// Gets or sets the criteria of the checking
        /// </summary>
        CheckPointResult CheckCriteria { get; set; }

        /// <summary>
        /// Check the result end result status; if not satisfy, then kick off temperature change event.
        /// </summary>
        /// <param name="currentTemp">the current average temperature</param>
        /// <returns>The result after check current temp against checkpoint temp</returns>
        CheckPointResult Check(float currentTemp);
    }
}
