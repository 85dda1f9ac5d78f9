/*
 * Fluent builder that takes the app name, marker input and maximum marker count, then builds the
 * marker control.
 */
namespace ZENDARO.VnaApp.Markers.Factory
{
    internal interface IMarkerBuilder
    {
        IMarkerBuilder WithNameInfo(string appName);
        IMarkerBuilder WithModuleInput(IMarkerInput markerInput, int maxNumMarkers);
        IVnaMarkerControl Build();
    }
}
