/*
 * Holds the lazy creator that SweepContext uses to get sweep objects by sweep type. The creator is
 * assigned from outside.
 */
using ZENDARO.Common.Generic;
using ZENDARO.VnaApp.Traces;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaApp.Sweeps
{
    internal class SweepController : ISweepController
    {
        public SweepController()
        {
        }

        public ILazyObjectCreator<SweepTypeEnum, ISweep> Creator { get; set; }
    }
}
