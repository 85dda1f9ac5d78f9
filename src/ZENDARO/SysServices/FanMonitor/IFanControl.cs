namespace ZENDARO.SysServices.FanMonitor
{
    /// <summary>
    /// designates the FanControl interface
    /// </summary>
    public interface IFanControl
    {
        /// <summary>
        /// Sets fan speed to various modes.
        /// </summary>
        /// <param name="value">
        /// The value which designates the speed of fan.
        /// </param>
        void SetFanSpeed(uint value);
        
        /// <summary>
        /// Updates the fault state of the fan.
        /// </summary>
        void UpdateFaultState();
        
        /// <summary>
        /// Gets current speed setting of fan
        /// </summary>
        uint FanSpeed { get; }
        
        /// <summary>
        /// Gets true if the system is too hot or if it believes that the fan is non-functioning or missing.
        /// </summary>
        bool IsFaultState { get; }
        
        /// <summary>
        /// Sets the speed of the fan - called to initialize the fan during HW init
        /// </summary>
        void InitFanSpeed();    
    }
}
