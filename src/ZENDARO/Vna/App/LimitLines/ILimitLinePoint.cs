/*
 * A limit line point with double X, float Y, and both float and double display indices.
 */
namespace ZENDARO.Vna.App.LimitLines
{
    public interface ILimitLinePoint
    {
        double X { get; }
        float Y { get; }
        float DisplayIndex { get; }
        double DisplayIndexHighRes { get; }
        ILimitLinePoint Clone();
        void UpdateIndex();
    }
}
