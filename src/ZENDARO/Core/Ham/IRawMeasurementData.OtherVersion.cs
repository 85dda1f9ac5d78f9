/*
 * Wraps one untyped raw measurement payload that can be read or replaced.
 */
namespace ZENDARO.Core.Ham
{
    public interface IRawMeasurementData
    {
         object Data { get; set;}
    }
}
