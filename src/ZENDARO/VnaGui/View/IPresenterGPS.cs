/*
 * Extends the GPS view with Fire methods that pass GPS info or a status change, events requesting
 * info, reset and monitor start or stop, and settable GPS and data states.
 */
using ZENDARO.Core.Interfaces.Common.Events;

namespace ZENDARO.VnaGui.View
{
	#region Using Directives

	using System;
	#endregion

	public interface IPresenterGPS : IGPSView
	{
		#region Interface Method

		void FireGPSInfoUpdatedEvent(IGPSInfo gpsInfo);

		void FireGPSInfoResettedEvent(IGPSInfo gpsInfo);

		void FireGPSStatusChangedEvent();

		#endregion

		#region Interface Property

		event EventHandler GetGPSInfoEvent;

		event EventHandler ResetGPSInfoEvent;

		event EventHandler StartGPSInfoMonitorEvent;

		event EventHandler StopGPSInfoMonitorEvent;

		GuiEnum.GPSState GPSState { get; set; }

		GuiEnum.DataState DataState { get; set; }

		#endregion
	}
}
