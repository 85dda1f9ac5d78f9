/*
 * Carries raw measurement data as an untyped object, so readers must cast it.
 */
using System;

namespace ZENDARO.Core.Ham
{
    public interface IRawMeasurementData
    {
        Object Data { get; set; }
    }
}
