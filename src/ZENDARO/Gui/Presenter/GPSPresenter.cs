/*
 * Keeps a GPS view in step with a GPS monitor. View requests (read, reset, start and stop
 * monitoring) are passed to the monitor, and monitor notifications become a connection state, a
 * data state and the current and last info shown by the view. The constructor resets and reads the
 * monitor once and derives the starting states from that snapshot by calling the connection and
 * signal handlers directly. Only after that does it subscribe to monitor events. Starting and
 * stopping monitoring only change the monitor's polling rate.
 */
using ZENDARO.Common.Events;
using ZENDARO.Core.Interfaces.Common.Events;
using ZENDARO.Core.Interfaces.SysServices.GPS;
using ZENDARO.Core.Presenter;
using ZENDARO.VnaGui.View;
using System;
using static ZENDARO.VnaGui.View.GuiEnum;

namespace ZENDARO.Gui.Presenter
{
    public class GPSPresenter : PropertyContainer<IPresenterGPS, IGPSMonitor>
    {
        /// <summary>
        /// Default polling rate taken from the monitor at construction; the view's stop request
        /// restores it.
        /// </summary>
        private readonly int _gpsPollingRate;

        internal GPSPresenter(IPresenterGPS view, IGPSMonitor app)
            : base(view, app)
        {
            _gpsPollingRate = app.DefaultPollingRateInMs;

            view.GetGPSInfoEvent += ViewGetGPSInfoEvent;
            view.ResetGPSInfoEvent += ViewResetGPSInfoEvent;
            view.StartGPSInfoMonitorEvent += ViewStartGPSInfoMonitorEvent;
            view.StopGPSInfoMonitorEvent += ViewStopGPSInfoMonitorEvent;

            // Resetting before reading means the view starts from the info produced by this one
            // read.
            App.ResetGPSInfo();
            App.ReadGPSInfo();

            View.CurrentInfo = App.CurrentInfo;
            View.LastInfo = App.LastInfo;

            // If connected with valid info, the signal handler sets CurrentData. If connected with
            // invalid info, NoData is set first, then AppGPSConnectedEvent sets DataState to
            // LastData when LastInfo is valid. Both handlers fire a status change, so on these
            // paths the view gets two notifications, counting the one fired below.
            if (App.CurrentInfo.IsConnected)
            {
                View.GPSState = GPSState.Connected;

                if (App.CurrentInfo.IsValid)
                {
                    View.DataState = DataState.CurrentData;
                    AppSignalDetectedEvent(this, new EventArgs());
                }
                else
                {
                    View.DataState = DataState.NoData;
                    AppGPSConnectedEvent(this, new EventArgs());
                }
            }
            else
            {
                View.GPSState = GPSState.NotConnected;
                View.DataState = DataState.NoData;
            }

            // Fired on every path, including the not-connected one, which calls no handler.
            View.FireGPSStatusChangedEvent();

            // Subscribed after the starting states are set; UnSubscribeAppEvents must detach the
            // same six handlers.
            SubscribeAppEvents();
        }

        /// <summary>
        /// Detaches the four view handlers attached in the constructor; the monitor handlers are
        /// removed by UnSubscribeAppEvents.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            View.GetGPSInfoEvent -= ViewGetGPSInfoEvent;
            View.ResetGPSInfoEvent -= ViewResetGPSInfoEvent;
            View.StartGPSInfoMonitorEvent -= ViewStartGPSInfoMonitorEvent;
            View.StopGPSInfoMonitorEvent -= ViewStopGPSInfoMonitorEvent;
        }

        public override void SubscribeAppEvents()
        {
            App.GPSConnectedEvent += AppGPSConnectedEvent;
            App.GPSDisconnectedEvent += AppGPSDisconnectedEvent;
            App.SignalDetectedEvent += AppSignalDetectedEvent;
            App.SignalLostEvent += AppSignalLostEvent;
            App.GPSInfoUpdatedEvent += AppGPSInfoUpdatedEvent;
            App.GPSInfoResettedEvent += AppGPSInfoResettedEvent;
        }

        public override void UnSubscribeAppEvents()
        {
            App.GPSConnectedEvent -= AppGPSConnectedEvent;
            App.GPSDisconnectedEvent -= AppGPSDisconnectedEvent;
            App.SignalDetectedEvent -= AppSignalDetectedEvent;
            App.SignalLostEvent -= AppSignalLostEvent;
            App.GPSInfoUpdatedEvent -= AppGPSInfoUpdatedEvent;
            App.GPSInfoResettedEvent -= AppGPSInfoResettedEvent;
        }

        private void ViewResetGPSInfoEvent(object sender, EventArgs e)
        {
            App.ResetGPSInfo();
        }

        private void ViewStopGPSInfoMonitorEvent(object sender, EventArgs e)
        {
            App.PollingRateInMs = _gpsPollingRate;
        }

        private void ViewStartGPSInfoMonitorEvent(object sender, EventArgs e)
        {
            // While monitoring, the monitor polls every 2000 ms; stopping sets the rate back to
            // _gpsPollingRate, not to whatever rate was in effect before start.
            App.PollingRateInMs = 2000;
        }

        private void AppGPSInfoResettedEvent(object sender, OneParamEventArg<IGPSInfo> e)
        {
            View.CurrentInfo = App.CurrentInfo;
            View.LastInfo = App.LastInfo;
            // After a reset the data state is NoData, but GPSState is left unchanged.
            View.DataState = DataState.NoData;
            View.FireGPSInfoResettedEvent(e.Arg1);
            View.FireGPSStatusChangedEvent();
        }

        private void AppGPSInfoUpdatedEvent(object sender, OneParamEventArg<IGPSInfo> e)
        {
            View.CurrentInfo = App.CurrentInfo;
            View.LastInfo = App.LastInfo;
            View.FireGPSInfoUpdatedEvent(e.Arg1);
        }

        private void AppSignalLostEvent(object sender, EventArgs e)
        {
            // A lost signal keeps the device marked connected and shows the retained data as
            // LastData.
            View.GPSState = GPSState.Connected;
            View.DataState = DataState.LastData;
            View.FireGPSStatusChangedEvent();
        }

        private void AppSignalDetectedEvent(object sender, EventArgs e)
        {
            View.GPSState = GPSState.Connected;
            View.DataState = DataState.CurrentData;

            View.FireGPSStatusChangedEvent();
        }

        private void AppGPSDisconnectedEvent(object sender, EventArgs e)
        {
            View.GPSState = GPSState.NotConnected;
            // Disconnecting falls back to LastData when the last info is valid, else NoData.
            View.DataState = App.LastInfo.IsValid ? DataState.LastData : DataState.NoData;

            View.FireGPSStatusChangedEvent();
        }

        private void AppGPSConnectedEvent(object sender, EventArgs e)
        {
            View.GPSState = GPSState.Connected;
            // Being connected does not make the data current; DataState stays LastData or NoData
            // until SignalDetectedEvent sets CurrentData.
            View.DataState = App.LastInfo.IsValid ? DataState.LastData : DataState.NoData;
            View.FireGPSStatusChangedEvent();
        }

        private void ViewGetGPSInfoEvent(object sender, EventArgs e)
        {
            // Reads on demand and refreshes the view's info, but raises no
            // FireGPSInfoUpdatedEvent, unlike AppGPSInfoUpdatedEvent.
            App.ReadGPSInfo();

            View.CurrentInfo = App.CurrentInfo;
            View.LastInfo = App.LastInfo;
        }
    }
}
