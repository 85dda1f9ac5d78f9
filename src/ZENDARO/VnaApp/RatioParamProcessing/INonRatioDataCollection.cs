/*
 * Gives read-only access to values of type T by point index.
 */
namespace ZENDARO.VnaApp.RatioParamProcessing
{
    interface INonRatioDataCollection<T>
    {
        T this[int pointIndex] { get; }
    }
}
