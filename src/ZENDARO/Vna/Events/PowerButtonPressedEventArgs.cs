using System;

namespace ZENDARO.Vna.Events
{
    /// <summary>
    /// To inform a longer power button press of power button.
    /// </summary>
    public class PowerButtonPressedEventArgs : EventArgs
    {
    }
}
