/*
 * Fluent builder for RF calibration: it takes the name and channel, the module input and the
 * InstaCal hardware control, then builds the IRFCalOutput.
 */
using ZENDARO.VnaApp.Sweeps;
using ZENDARO.VnaApp.Datas;
using ZENDARO.VnaApp.Calibrations.Core;
using ZENDARO.Core;

namespace ZENDARO.VnaApp.RFCalibration.Factory
{
    public interface IRFCalBuilder
    {
        IRFCalBuilder WithNameInfo(string appName, MTEnum.ChannelEnum chanNum);
        IRFCalBuilder WithModuleInput(IRFCalInput rfCalInput);
        IRFCalBuilder WithInstaCalHWControl(Ham.Vna.IInstaCalModule instalCalMode);
        IRFCalOutput Build();
    }

}
