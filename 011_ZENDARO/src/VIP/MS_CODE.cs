using System;

namespace ZENDARO.VIP
{
    /// <summary>
    /// Status codes returned by VIP operations; each value follows the previous one, counting from
    /// 0.
    /// </summary>
    [Flags]
    public enum MS_CODE : int
    {
        CD_0000,
        CD_0001,
        CD_0002,
        CD_0003,
        CD_0004,
        CD_0005,
        CD_0006,
        CD_0007,
        CD_0008,
        CD_0009,
        CD_0010,
        CD_0011,
        CD_0012,
        CD_0013,
        CD_0014,
        CD_0015,
        CD_0016,
        CD_0017,             // 0x11
        CD_0018,             // 0x12
        /// <summary>
        /// Anything at or after CD_MAX is not an ordinary result code.
        /// </summary>
        CD_MAX,              // 0x13 all codes are before this
        None,                // 0x14
        /// <summary>
        /// Set explicitly to 21 so its value stays fixed.
        /// </summary>
        CD_PROCESSING = 21   // 0x15
    }
}
