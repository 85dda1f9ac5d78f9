/*
 * Shared base for the power meter states. It derives from AbstractApplication with empty sweep,
 * preset and init overrides, and holds the controller that each state uses to request transitions.
 */
#region

using System;
using ZENDARO.Core.Channels;

#endregion

namespace ZENDARO.PowerMeter
{
    internal class CommonState : AbstractApplication
    {
        #region Public properties

        /// <summary>
        /// Derived states call this to change state, and most of them check it for null first. A
        /// state without a controller then stays where it is.
        /// </summary>
        public IPowerMeterStateController Controller { get; set; }

        /// <summary>
        /// The sensor identification properties always return empty strings in every state.
        /// </summary>
        public string SensorModelNumber => string.Empty;
        public string SensorSerialNumber => string.Empty;
        public string SensorFWVersion => string.Empty;

        #endregion

        #region Public methods

        public override void ResumeSweep()
        {
        }

        public override void HoldSweep()
        {
        }

        public override void Preset()
        {
        }

        public override void InitApplication()
        {
        }

        public event EventHandler DeviceAttachedEvent
        {
            add { throw new NotImplementedException(); }
            remove { throw new NotImplementedException(); }
        }


        public event EventHandler DeviceDetachedEvent
        {
            add { throw new NotImplementedException(); }
            remove { throw new NotImplementedException(); }
        }

        #endregion
    }
}
