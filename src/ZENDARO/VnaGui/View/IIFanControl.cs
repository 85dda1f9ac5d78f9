namespace ZENDARO.VnaGui.View
{
    using ZENDARO.Common.Events;
    using System;


    /// <summary>
    /// Interface Implemented by FanControl to provide Fan Control UI elements and Event 
    /// </summary>
    public interface IIFanControl : IFanControl
    {
        /// <summary>
        /// Event invoked when Fan speed is clicked
        /// </summary>
        event EventHandler<OneParamEventArg<int>> SetFanSpeedEvent;

        /// <summary>
        /// Event invoked Update the Fau Fault State. 
        /// </summary>
        event EventHandler UpdateFaultedStateEvent;
    }
}
