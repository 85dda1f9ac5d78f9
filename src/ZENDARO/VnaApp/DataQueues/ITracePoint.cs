using ZENDARO.VnaApp.CMath;

namespace ZENDARO.VnaApp.DataQueues
{
    // A trace point consists of 2 ratios for a measurement
    // the current frequency (integer index) and the wave-source power level
    public interface ITracePoint
    {
        /// <summary>
        /// Receiver readings for one point: incident waves a1 and a2, reflected and transmitted
        /// waves b1 and b2, and the source power pm.
        /// </summary>
        FloatComplex a1 { get; }
        FloatComplex a2 { get; }
        FloatComplex b1 { get; }
        FloatComplex b2 { get; }
        float pm { get; }
        /// <summary>
        /// Fills this point from src and returns it.
        /// </summary>
        ITracePoint Clone(ITracePoint src);
    }
}
