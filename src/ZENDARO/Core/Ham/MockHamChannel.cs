/*
 * Simulated channel that emits a fixed data package on a timer instead of reading hardware.
 * StartSweep creates the timer on first use and starts it. After that, the callback raises
 * OnRawMeasurementData about once per second. StopSweep pauses the timer without disposing it, so
 * a later StartSweep resumes ticking. OnRawDisplayMessage discards subscribers, and the
 * notification delegate properties are only stored.
 */
using ZENDARO.Common;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.MessageCenters;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Runtime.CompilerServices;

namespace ZENDARO.Core.Ham
{
    using MTEnum = ZENDARO.Core.MTEnum;

    /// <summary>
    /// Hardware Abstraction Module Channel
    /// </summary>
    public class MockHamChannel : IHamChannel
    {
        #region Private Fields

        private Timer _timer;

        #endregion Private Fields

        #region Private Methods

        private void CreateTimer()
        {
            // The payload is the floats 0 through 9, built once. Every tick sends a new
            // GenericEventArgs that wraps this same RawDataImp instance.
            List<float> list = new List<float>();
            for (int i = 0; i < 10; i++)
            {
                list.Add(i);
            }

            IRawMeasurementData package = new RawDataImp(list);

            // Due time and period are both Infinite, so the timer is created dormant until Change
            // is called. Its callback runs on thread-pool threads, so subscribers are invoked off
            // the caller's thread.
            _timer = new Timer(o =>
            {
                if (OnRawMeasurementData != null)
                {
                    GenericEventArgs eventArgs = new GenericEventArgs { RawData = package };
                    OnRawMeasurementData(this, eventArgs);
                }
            }, this, Timeout.Infinite, Timeout.Infinite);
        }
        #endregion Private Methods

        #region Public Properties

        public DspConst.CHANNEL_TYPE ChannelIndex { get; set; }
        /// <summary>
        /// Number of Points
        /// </summary>
        public virtual int NumPoints { get; set; }

        /// <summary>
        /// same as VhmCore.MTEnum.VMessageEvent.NOTIFY_RAW_DATA
        /// </summary>
        public EventHandler NotifyRawMeasurementData { get; set; }

        /// <summary>
        /// same as VhmCore.MTEnum.VMessageEvent.NOTIFY_RAW_MESSAGE
        /// </summary>
        public EventHandler NotifyRawMessage { get; set; }

        #endregion Public Properties

        #region Reset To Defaults
        public event EventHandler OnRawDisplayMessage
        {
            // Empty accessors drop every subscription, so this event never reaches a handler.
            add { }
            remove { }
        }
        #endregion Reset To Defaults


        #region Start New Sweep
        public void StartSweep()
        {
            if (_timer == null) { this.CreateTimer(); }
            // The first tick comes 30 ms after the call, then one every 1000 ms. Calling
            // StartSweep again restarts that schedule.
            _timer.Change(30, 1000);
        }

        public void StopSweep()
        {
            if (_timer != null)
            {
                // Infinite for both values disables ticking but keeps the timer. StopSweep before
                // any StartSweep does nothing.
                _timer.Change(Timeout.Infinite, Timeout.Infinite);
            }
        }


        public void EnterApplication()
        {

        }

        public void ExitApplication()
        {

        }
        #endregion Start New Sweep

        #region Notify Raw_Data

        /// <summary>
        /// Notify GUI Event
        /// </summary>
        public event EventHandler<GenericEventArgs> OnRawMeasurementData = null;

        #endregion Notify Raw_Data
    }

}
