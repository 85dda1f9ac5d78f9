/*
 * Trace operations used by calibration: query scalar mode, commit graph type, response and
 * time-domain flag in one call, and restore the default scale.
 */
namespace ZENDARO.VnaApp.RFCalibration
{
    public interface IRFCalTraceInput
    {
        bool IsInScalerMode();
        void CommitTraceSettings(VnaEnum.GraphTypeEnum graphType, VnaEnum.ResponseEnum responseType, bool isTimeDomain);
        void DefaultTraceScale();
    }
}
