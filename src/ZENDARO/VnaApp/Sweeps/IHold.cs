/*
 * The interface gives no setters for Function or SweepState, so callers use the five channel calls
 * and watch HoldFunctionEvent and SweepStateEvent.
 */
using ZENDARO.VnaApp;
using System;

namespace ZENDARO.VnaApp.Sweeps
{
    /// <summary>
    /// Hold and trigger state of one channel.
    /// </summary>
    public interface IHold : ZENDARO.VnaApp.Actions.INotifyAction
    {
        VnaEnum.HoldFunctionEnum Function { get; }
        VnaEnum.HoldStateEnum SweepState { get; }
        /// <summary>
        /// IsRFOnInHold is settable and has its own change event, RFInHoldChangedEvent.
        /// </summary>
        Boolean IsRFOnInHold { get; set; }

        void ContinueChannel();
        void SingleSweepHoldChannel();
        void ExternalTrigger();
        void HoldChannel();
        void UnHoldChannel();

        event EventHandler HoldFunctionEvent;
        event EventHandler SweepStateEvent;
        event EventHandler RFInHoldChangedEvent;
    }
}
