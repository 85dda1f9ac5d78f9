namespace ZENDARO.SysServices.Diagnostics
{
    using static SSEnum;

    /// <summary>
    /// Exposes the interface for additional functionality of the developmental board
    /// </summary>
    public interface IDebug
    {
        /// <summary>
        /// Sets the power LED
        /// </summary>
        /// <param name="state">Type of LED State</param>
        void SetPowerLED(LEDStateEnum state);

        /// <summary>
        /// Sets the charging LED
        /// </summary>
        /// <param name="color">The Color to set the LED</param>
        void SetChargingLED(LEDColorEnum color);

        /// <summary>
        /// Turns on and off the backlight
        /// </summary>
        /// <param name="isOn">True - Turn on ; False - Turn Off</param>
        void SetBackLight(bool isOn);

        /// <summary>
        /// Issues request to stop querying battery and external power status.
        /// </summary>
        void PauseForLEDTest();

        /// <summary>
        /// Issues request to resume querying battery and external power status.
        /// </summary>
        void ResumeAfterLEDTest();

        /// <summary>
        /// Issues request to trigger Factory FPGA Image to be reconfigured/reloaded.
        /// </summary>
        void TriggerFPGAFactoryReconfiguration();

        /// <summary>
        /// Issues request to trigger User FPGA Image to be reconfigured/reloaded.
        /// </summary>
        void TriggerFPGAUserReconfiguration();

        /// <summary>
        /// Sends individual FPGA Configuration files to the analyzer.
        /// </summary>
        /// <param name="filepath">Path to FPGA Image</param>
        /// <param name="configuration">The FPGA Configuration to use with the image</param>
        /// <returns>True if the image was programmed into flash properly.</returns>
        bool ProgramFpgaConfiguration(string filepath, FpgaConfiguration configuration);

        /// <summary>
        /// Determines what FPGA image is currently running
        /// </summary>
        /// <returns>Returns the type of FPGA Image being used</returns>
        FpgaConfiguration GetCurrentFpgaImageType();

        /// <summary>
        /// Saves the version numbers for the Factory,User,and Running FPGA images to the system log file
        /// </summary>
        void SaveFpgaVersionsToLogFile();

        /// <summary>
        /// Determines if the connecting analyzer is REV1 or REV2
        /// </summary>
        /// <returns>True if Analyzer is REV2.  
        /// False if Analyzer is REV1.</returns>
        bool IsRev2Hw();
    }
}
