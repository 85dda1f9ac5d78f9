/*
 * Factory and user cal status flags, clearing the cal, and saving corrected S-parameter data.
 */
namespace ZENDARO.VnaApp.RFCalibration
{
    internal interface IRFCalProcessingControl
    {
        bool FactoryCalStatus { get; set; }
        bool UserCalStatus { get; set; }
        void ClearCal();
        void SaveCorrectedSParamData();
    }
}
