
/*
 * Creates a marker control by passing the application name, marker input and maximum marker count
 * through a marker builder.
 */
namespace ZENDARO.VnaApp.Markers.Factory
{
	/// <summary>
	/// For creating and configuring markers
	/// </summary>
	public class MarkerFactory
	{
		public static IVnaMarkerControl GetMarkers(string appName, int maxNumMarkers, IMarkerInput markerInput)
		{		
			var builder = MarkerBuilder.Instance();
			// Both settings are chained onto the builder before Build creates the returned
			// control.
			return builder.WithNameInfo(appName).WithModuleInput(markerInput, maxNumMarkers).Build();
		}
	}
}
