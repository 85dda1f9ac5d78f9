/*
 * Adds one raise method for each of the three change events declared on ISetup.
 */
using ZENDARO.VIP.App;

namespace ZENDARO.VIP.View
{
    public interface ISetupPresenter : ISetup
    {
        void FireTipTypeChangedEvent(VIPEnum.TipType tipType);
        void FireTestProfileChangedEvent(VIPEnum.TestProfile testProfile);
        void FireProbeModelChangedEvent(VIPEnum.ProbeModel probeModel);
    }
}
