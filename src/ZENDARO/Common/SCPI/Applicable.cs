/*
 * Two flags enums that name the instrument models and application modes a command can apply to.
 * Each member is a distinct bit, so sets can be combined with | and tested with &. None (0) is the
 * empty set and All is the union of every other member.
 */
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
            // Models the base and VIP command rules name (010, 030).
            FieldService = 0x40,
            ABC = 0x80,
            BM3D = 0x100,
            Demo = 0x200,
            _N9357A_ = 0x400,
            _N9351A_ = 0x800,
            _N9355A_ = 0x1000,
            _N937xC_ = 0x2000,
            _N935xA_ = 0x4000,
            VIP = 0x8000,

            /// <summary>
            /// A new model needs its own power-of-two value and must also be added here, or All
            /// will not include it.
            /// </summary>
            All = S331L | S820E | H4Plus | GXPlus | GXPlusS | GX
                | FieldService | ABC | BM3D | Demo | _N9357A_ | _N9351A_ | _N9355A_ | _N937xC_ | _N935xA_ | VIP, // Union of all the models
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

            All = CCAA | ACAA | PM | HiPM | VNA | HD | Optical | FibreD | OptDisk | Spectrum, // Union of all the modes
        }
    }
}
