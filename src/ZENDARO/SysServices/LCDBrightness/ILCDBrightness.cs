namespace ZENDARO.SysServices.LCDBrightness
{
    using System;
    using ZENDARO.Common.Events;

    /// <summary>
    /// This interface describes the access to brightness of LCD panel
    /// </summary>
    public interface ILCDBrightness
    {
        /// <summary>
        /// Gets or sets the brightness of LCD display
        /// </summary>
        int Brightness { get; set; }

        /// <summary>
        /// Raised when LCD brightness is changed
        /// </summary>
        event EventHandler<OneParamEventArg<int>> BrightnessChangedEvent;
    }
}
