using static ZENDARO.Core.MTEnum;
using ZENDARO.Ham.Vna;

namespace ZENDARO.VnaApp.RFCalibration.Factory
{
    /// <summary>
    /// Builds calibrators. The InstaCal hardware is added only when it is supplied.
    /// </summary>
    public class RFCalFactory
    {
        /// <summary>
        /// Create IRFCalOutput based on nameInfo and ports
        /// </summary>
        /// <param name="appName"> Name of Source module</param>
        /// <param name="channelNum"> Channel number</param>
        /// <param name="rfCalInput"> Input data interface for RF Calibration</param>
        /// <param name="instalCalHWControl">Hardware control for InstaCal</param>
        /// <returns>IRFCalOutput</returns> 
        public static IRFCalOutput GetCalibrator(string appName, ChannelEnum channelNum, IRFCalInput rfCalInput, IInstaCalModule instalCalHWControl)
        {
            IRFCalBuilder builder = RFCalBuilder.Instance()
                                    .WithNameInfo(appName, channelNum)
                                    .WithModuleInput(rfCalInput);
            // A null hardware control builds a calibrator without the InstaCal step.
            if (instalCalHWControl != null) builder = builder.WithInstaCalHWControl(instalCalHWControl);
            return builder.Build();
        }
    }
}
