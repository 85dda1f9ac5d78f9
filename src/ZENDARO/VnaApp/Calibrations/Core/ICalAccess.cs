/*
 * Entry point for calibration cores: recall or order one by method, type, port and scalar flag,
 * fetch the current or one-port factory cal, and initialize a core's coefficient buffers.
 */
using ZENDARO.Core;
using ZENDARO.VnaApp.Calibrations.Core;

namespace ZENDARO.VnaApp.Calibrations.Core
{
    public interface ICalAccess
    {
        void InitCalCoefBuffer(IRfCalCore calCore);
        IRfCalCore RecallCal(VnaEnum.CalMethod calMethod, VnaEnum.CalType calType, MTEnum.PortNumberEnum calPort, bool isScalar, bool includeIsolation);
        IRfCalCore OrderCal(VnaEnum.CalMethod calMethod, VnaEnum.CalType calType, MTEnum.PortNumberEnum calPort, bool isScalar, bool isThruUpdate);
        IRfCalCore GetCurrentCal();
        IRfCalCore GetOnePortFactoryCal();
    }
}
