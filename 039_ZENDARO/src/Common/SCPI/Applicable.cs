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
            H4Plus = 4,
            GXPlus = 8,
            GXPlusS = 0x10,
            GX = 0x20,

            All = S331L | S820E | H4Plus | GXPlus | GXPlusS | GX, // Union of all the models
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
            HD = 0x20,
            Optical = 0x40,
            FibreD = 0x80,
            OptDisk = 0x100,
            Spectrum = 0x200,

            /// <summary>
            /// Every new mode needs its own bit and must be added to All.
            /// </summary>
            All = CCAA | ACAA | PM | HiPM | VNA | HD | Optical | FibreD | OptDisk | Spectrum, // Union of all the modes
        }
    }
}
