/*
 * Builds a calibration access object by passing the application name and channel, then the module
 * input, to the CalBuilder and returning the result of Build.
 */
using static ZENDARO.Core.MTEnum;

namespace ZENDARO.VnaApp.Calibrations.Core {
    public class CalFactory {
        public static ICalAccess GetBaseCal(string appName, ChannelEnum channelNum, ICalCoreInput rfCalInput) {
            ICalBuilder calBuilder = CalBuilder.Instance ();
            ICalAccess calAccess = calBuilder.WithNameInfo (appName, channelNum)
                                             .WithModuleInput (rfCalInput)
                                             .Build ();
            return calAccess;
        }
    }
}
