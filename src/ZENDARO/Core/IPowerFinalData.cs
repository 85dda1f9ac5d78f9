namespace ZENDARO.Core
{
    /// <summary>
    /// Final Data object that holds the power value for 
    /// power meter
    /// </summary>
    public interface IPowerFinalData : IFinalData
    {
        /// <summary>
        /// The measured power as a float; IPowerMeasurmentChannelData uses a double for its power
        /// value.
        /// </summary>
        float PowerValue { get; set; }
    }
}
