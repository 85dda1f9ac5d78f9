/*
 * SetupForCal hands back an ICalSaveSetup, which SetupForExitCal takes as input.
 */
namespace ZENDARO.VnaApp.RFCalibration
{
    /// <summary>
    /// For Calibration
    /// </summary>
    internal interface ICal
    {
        bool UseCurrentDataPointForCal { get; set; }
        ICalSaveSetup SetupForCal();
        void SetupForExitCal(ICalSaveSetup savedSetup);
    }
}
