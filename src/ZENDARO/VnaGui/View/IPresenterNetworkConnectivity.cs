/*
 * Adds two parameterless events to the network connectivity view: updating the interface and
 * applying settings.
 */
namespace ZENDARO.VnaGui.View
{
	#region Using Directives

	using System;

	#endregion

	public interface IPresenterNetworkConnectivity : INetworkConnectivity
	{
		#region Interface Events

		event EventHandler UpdateNetworkInterfaceEvent;

		event EventHandler ApplyNetworkSettingEvent;

		#endregion
	}
}
