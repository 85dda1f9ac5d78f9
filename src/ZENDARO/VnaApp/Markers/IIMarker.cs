/*
 * Internal marker view that adds activation and access to the underlying IMarkerControl.
 */
namespace ZENDARO.VnaApp.Markers
{
    internal interface IIMarker : IMarker
    {
        void SetActive(bool isActive);

        IMarkerControl MarkerControl { get; }
    }
}
