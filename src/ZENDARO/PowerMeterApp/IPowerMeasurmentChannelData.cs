/*
 * Application context that also carries a read-write double power value.
 */
using ZENDARO.Core;

namespace ZENDARO.PowerMeterApp
{
    public interface IPowerMeasurmentChannelData : IApplicationContext
    {
        /// <summary>
        /// PowerValue
        /// </summary>
        double PowerValue { get;set;}
}
}
