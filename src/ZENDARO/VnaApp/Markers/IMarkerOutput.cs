using static ZENDARO.VnaApp.MTEnum;

namespace ZENDARO.VnaApp.Markers
{
    /// <summary>
    /// Interface to output the system marker.
    /// </summary>
    public interface IMarkerOutput
    {
        /// <summary>
        /// Returns SysMarker used in this Application(ZENDARO/MTF).
        /// </summary>
        ISystemMarker SystemMarker { get; }
    }
}
