/*
 * Factory cal: load, clear, correct an index range, and a status flag.
 */
namespace ZENDARO.VnaApp.RFCalibration
{
    internal interface IFactoryCal
    {
        void PerformCorrection(int startIndex, int stopIndex);
        bool LoadFactoryCal();
        void ClearCal();
        bool CalStatus { get; set; }
    }
}
