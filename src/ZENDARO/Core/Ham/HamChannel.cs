/*
 * Base channel that turns its two settable notification delegates into public events. The
 * constructor wires NotifyRawMeasurementData to raise OnRawMeasurementData and NotifyRawMessage to
 * raise OnRawDisplayMessage, so a producer holding only the delegates reaches the subscribers. The
 * sweep and application lifecycle methods are empty virtual hooks for derived channels.
 */
using ZENDARO.Common;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.MessageCenters;
using System;

namespace ZENDARO.Core.Ham
{
    using MTEnum = ZENDARO.Core.MTEnum;

    /// <summary>
    /// HAM Channel
    /// </summary>
    public class HamChannel : IHamChannel
    {
        #region Constructor

        public HamChannel()
        {
            // These lambdas only hold while the properties keep their initial values; assigning a
            // new delegate to either property cuts that path to its event.
            NotifyRawMeasurementData = (s, e) =>
            {
                if (OnRawMeasurementData != null)
                {
                    // The direct cast requires e to be a GenericEventArgs or null; any other
                    // EventArgs type throws InvalidCastException here.
                    OnRawMeasurementData(s, (GenericEventArgs)e);
                }
            };
            NotifyRawMessage = (s, e) => OnRawDisplayMessage.Fire(s, e);
        }

        #endregion Constructor


        #region Public Properties

        /// <summary>
        /// Notify GUI Event
        /// </summary>
        public event EventHandler OnRawDisplayMessage = null;

        public DspConst.CHANNEL_TYPE ChannelIndex { get; set; }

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

        #region Start New Sweep
        public virtual void StartSweep() { }
        public virtual void StopSweep() { }

        public virtual void EnterApplication() { }

        public virtual void ExitApplication() { }
        #endregion Start New Sweep

        #region Notify Raw_Data

        /// <summary>
        /// Notify GUI Event
        /// </summary>
        public event EventHandler<GenericEventArgs> OnRawMeasurementData = null;

        #endregion Notify Raw_Data

    }
}
