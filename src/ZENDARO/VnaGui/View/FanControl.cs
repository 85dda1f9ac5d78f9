/*
 * Forwards fan-speed requests as events, and asks a subscriber to refresh the fault flag whenever
 * it is read.
 */
using System;
using ZENDARO.Common.Events;
using ZENDARO.Common.Extensions;

namespace ZENDARO.VnaGui.View
{
    class FanControl : IIFanControl
    {
        #region Events
     public event EventHandler<OneParamEventArg<int>> SetFanSpeedEvent;
     public event EventHandler UpdateFaultedStateEvent;
        #endregion

         bool _isFaulted;

        #region Persentor Properties

        public string Speed { get; set; }
        /// <summary>
        /// Each read first raises UpdateFaultedStateEvent, so a handler can refresh the flag
        /// through the setter before _isFaulted is returned.
        /// </summary>
        public bool IsFaulted { get { UpdateFaultedStateEvent.Fire(this, null); return _isFaulted; } set { _isFaulted = value; } }

        #endregion

        public void SetFanSpeed(int speed)
        {
            SetFanSpeedEvent.Fire(this, speed);
        }
    }
}
