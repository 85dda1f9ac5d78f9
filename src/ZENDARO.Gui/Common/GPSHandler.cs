/*
 * Turns a GPS view's connection state and data state into one combined menu GPS state and
 * republishes changes through StateChangedEvent. The view is subscribed only through the GPSView
 * setter, which unhooks the old view first; the constructor stores its view without subscribing.
 * State changes are raised through the stored synchronization context, and Dispose unhooks the
 * view.
 */
using System;

using ZENDARO.Common.Events;
using ZENDARO.CommonGui.SharedComponents;
using ZENDARO.VnaGui.View;
using static ZENDARO.VnaGui.VnaGui.MenuEnum;

using GPSState = ZENDARO.VnaGui.VnaGui.MenuEnum.GPSState;
using GuiEnum = ZENDARO.VnaGui.View.GuiEnum;
using MenuEnum = ZENDARO.VnaGui.VnaGui.MenuEnum;

namespace ZENDARO.Gui.Common
{
	public class GPSHandler : IDisposable
	{
		#region FIELDS

		private IGPSView _gpsView;
		private GPSState _gpsState;

		private readonly WindowsFormsSynchronizationContext _synContext;

		#endregion
		#region CONSTRUCTORS

		public GPSHandler(IGPSView gpsView, WindowsFormsSynchronizationContext context)
		{
			_synContext = context;
			_gpsView = gpsView;
		}

		#endregion
		#region PROPERTIES

		public IGPSView GPSView
		{
			get { return _gpsView; }
			set
			{
				UnBindView();
				_gpsView = value;
				BindView();
			}
		}

		#endregion
		#region METHODS

		private void BindView()
		{
			if (_gpsView != null)
			{
				_gpsView.GPSStatusChangedEvent += GpsViewGPSStatusChangedEvent;
			}
		}

		private void GpsViewGPSStatusChangedEvent(object sender, EventArgs e)
		{
			// The connection state picks the branch and the data state refines it: Connected with
			// LastData gives ConnectedSignalLost, while NotConnected with CurrentData still gives
			// plain NotConnected; unknown values fall into the not-connected branch.
			switch (_gpsView.GPSState)
			{
				case GuiEnum.GPSState.Connected:
					switch (_gpsView.DataState)
					{
						case GuiEnum.DataState.CurrentData:
							GPSState = MenuEnum.GPSState.ConnectedSignalDetected;
							break;
						case GuiEnum.DataState.LastData:
							GPSState = MenuEnum.GPSState.ConnectedSignalLost;
							break;
						case GuiEnum.DataState.NoData:
						default:
							GPSState = MenuEnum.GPSState.ConnectedNoSignal;
							break;
					}
					break;
				case GuiEnum.GPSState.NotConnected:
				default:
					switch (_gpsView.DataState)
					{
						case GuiEnum.DataState.LastData:
							GPSState = MenuEnum.GPSState.NotConnectedSignalLost;
							break;
						case GuiEnum.DataState.CurrentData:
						case GuiEnum.DataState.NoData:
						default:
							GPSState = MenuEnum.GPSState.NotConnected;
							break;
					}
					break;
			}
		}

		private void UnBindView()
		{
			if (_gpsView != null)
			{
				_gpsView.GPSStatusChangedEvent -= GpsViewGPSStatusChangedEvent;
			}

			// Cleared here so that a setter given null, or Dispose, leaves no view referenced.
			_gpsView = null;
		}

		public GPSState GPSState
		{
			get { return _gpsState; }
			set
			{
				// Equal values return early, so only real transitions raise StateChangedEvent.
				if (_gpsState == value) return;
				_gpsState = value;
				_synContext.Send(OnStateChanged);
			}
		}

		protected void OnStateChanged()
		{
			if (StateChangedEvent != null)
			{
				StateChangedEvent(this, new OneParamEventArg<GPSState>(_gpsState));
			}
		}

		#endregion

		#region EVENTS

		public event EventHandler<OneParamEventArg<GPSState>> StateChangedEvent;

		#endregion

		#region IDisposable methods

		public void Dispose()
		{
			UnBindView();
		}

		#endregion
	}
}
