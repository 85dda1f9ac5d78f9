using System;
using ZENDARO.SysService.Profiling;

namespace ZENDARO.Common.SCPI
{
    public class Applicable
    {

        [Flags]
        public enum Models
        {
            None = 0,
            S331L = 1,
            S820E = 2,

            All = S331L | S820E, // Union of all the models
        }

        [Flags]
        public enum AppModes
        {
            None = 0,

            CCAA = 1,
            ACAA = 2,
            PM = 4,
            HiPM = 8,
            VNA = 0x10,

            /// <summary>
            /// Every new mode needs its own bit and must be added to All.
            /// </summary>
            All = CCAA | ACAA | PM | HiPM | VNA, // Union of all the modes
        }
    }
}
