using System;
using ZENDARO.Ham;
using ZENDARO.Common.Extensions;
using ZENDARO.Core.MessageQueues;
using ZENDARO.Vna.Events;
using static ZENDARO.SysServices.SSEnum;

namespace ZENDARO.SysServices.BatteryExtPowerMonitors
{
    /// <summary>
    /// The implementation of IExtPower.
    /// </summary>
    /// <remarks>
    /// There are two ways to detect the external power cord connection. We subscribe a queue to listen to the
    /// power monitor's notification. On the other side, we can poll the external power status through the timer callback.
    /// </remarks>
    internal class ExtPowerImpl : IExtPower, ITimerHandler 
    {
        #region ITimerHandler Members

        /// <summary>
        /// Polling path for the external power status; it shares UpdateConnectionStatus with the
        /// queue path, so a poll and a queued message that agree fire SupplyStatusEvent only once.
        /// </summary>
        public void TimerCallBack()
        {
            //! polling the external power status
            UpdateConnectionStatus(extPwrHam.IsExtPowerPresent());
        }

        #endregion

        #region constructor

        public ExtPowerImpl(IExtPowerHam extPwrHam)
        {
            this.extPwrHam = extPwrHam;
        }

        #endregion

        #region member variables

        //! Ham
        protected IExtPowerHam extPwrHam;
        //! Message queue
        private IRawMessageQueue _rawMessageQueue;

        #endregion

        #region Properties
        //! Property: RawMessageQueue
        internal IRawMessageQueue RawMessageQueue
        {
            get { return _rawMessageQueue; }
            set
            {
                // Unsubscribe from the previous queue before switching, so its messages stop
                // reaching this instance and a queue that is set twice does not deliver each
                // message twice.
                if (_rawMessageQueue != null)
                {
                    _rawMessageQueue.OnMessageEvent -= rawMessageQueue_OnMessageEvent;
                }
                _rawMessageQueue = value;
                // Assigning null throws here, after the old queue has already been detached and
                // the field cleared.
                _rawMessageQueue.OnMessageEvent += rawMessageQueue_OnMessageEvent;
            }
        }

        //! Property: Supply status
        public ConnectionEnum SupplyStatus
        {
            get { return supplyStatus; }
        }

        #endregion
        protected ConnectionEnum supplyStatus = ConnectionEnum.Disconnected;

        private void rawMessageQueue_OnMessageEvent(object sender, EventArgs e)
        {
            // The queue carries many kinds of message; anything other than a power-monitor status
            // change is ignored.
            var message = e as PowerMonitorStatusChangeEventArgs;
            if (message == null)
            {
                return;
            }

            var msg = (PowerMonitorStatusChangeEventArgs)e;
            UpdateConnectionStatus(msg.IsExtPwrPresent);
        }

        //! When the external power status changes, it fires SupplyStatusEvent.
        private void UpdateConnectionStatus(bool isExtpowerPresent)
        {
            var extPwrState = isExtpowerPresent
                                  ? ConnectionEnum.Connected
                                  : ConnectionEnum.Disconnected;

            // Only a real change is reported, so repeated polls with an unchanged status fire
            // nothing.
            if (extPwrState == supplyStatus)
            {
                return;
            }

            // The state is stored before the event fires, so handlers that read SupplyStatus see
            // the new value.
            supplyStatus = extPwrState;
            SupplyStatusEvent.Fire(this, supplyStatus);
        }
    
        //! Implementation for IExtPower::EventHandler<OneParamEventArg<ConnectionEnum>> 
        public event EventHandler<ZENDARO.Common.Events.OneParamEventArg<ZENDARO.SysServices.SSEnum.ConnectionEnum>> SupplyStatusEvent;

        //! Implemenation for IExtPower::InitExtSupplyStatus
        public void InitExtSupplyStatus() 
        {
            // Starts from Disconnected, so if external power is already present at startup this
            // first poll fires SupplyStatusEvent with External.
            TimerCallBack();
        }

    }
}
