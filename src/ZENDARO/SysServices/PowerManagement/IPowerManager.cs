namespace ZENDARO.SysServices.PowerManagement
{
    using System;
    using Common.Events;
    using static SSEnum;

    /// <summary>
    /// Controls shutdown, standby, restart and thermal limits. The saveSetting argument decides per
    /// call whether settings are saved on exit, separately from the NeedSaveSetup flag. ShutDown
    /// reports the saved state through OnShutDownSettingSavedEvent with its source. Exiting the
    /// application reports through OnAppExitSettingSavedEvent. Power button events reach this
    /// manager only after SubscribePowerButtonEvent is called.
    /// </summary>
    public interface IPowerManager
    {
        /// <summary>
        /// Gets and sets the system shut down temperature
        /// </summary>
        float ShutDownTemperature { get; set; }
        
        /// <summary>
        /// Gets and sets the system Warning Temperature
        /// </summary>
        float WarningTemperature { get; set; }
        
        /// <summary>
        /// Gets and sets the flag which determines whether to save current state and settings when shutting down.
        /// </summary>
        bool NeedSaveSetup { get; set; }

        /// <summary>
        /// Performs a full shut down of the system
        /// </summary>
        /// <param name="saveSetting">
        /// Save application setting from the local directory upon exit.
        /// </param>
        void ShutDown(bool saveSetting);

        /// <summary>
        /// Performs A power recycling of the system
        /// </summary>
        void RecyclePower();

        /// <summary>
        /// Exits the application and sends it for the system app to resume
        /// </summary>
        void ExitApplication();

        /// <summary>
        /// Restarts the application
        /// </summary>
        void RestartApplication();

        /// <summary>
        /// Changes the system to StandBy mode
        /// </summary>
        /// <param name="saveSetting">
        /// Save application setting from the local directory upon exit.
        /// </param>
        void GoToStandByMode(bool saveSetting);

        /// <summary>
        /// Subscribe to power button event of either the mouse control or the power management driver
        /// </summary>
        void SubscribePowerButtonEvent();

        /// <summary>
        /// Raised when current active application is saved
        /// </summary>
        event EventHandler<OneParamEventArg<ShutDownSrc>> OnShutDownSettingSavedEvent;

        /// <summary>
        /// Raised when current active application is saved
        /// </summary>
        event EventHandler OnAppExitSettingSavedEvent;

        /// <summary>
        /// Raised when trying to turn on/off standby mode
        /// </summary>
        event EventHandler StandByModeTriggeredEvent;
    }
}
