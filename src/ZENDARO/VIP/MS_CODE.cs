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
        CD_PROCESSING = 21,  // 0x15

        // The result names VipManager, its states and the presenter use: each is the message
        // code whose text (VipMessage) tells of it; success is None, the code with no message.
        MSVIP_SUCCESS = None,
        OK = MSVIP_SUCCESS,
        MSVIP_FILE_OPEN = CD_0001,
        MSVIP_COUNT_ZONES_FAIL = CD_0004,
        MSVIP_ERROR_NOT_IMPLEMENTED = CD_0005,
        MSVIP_NODATA = CD_0011,
        MSVIP_UNKNTOWN_MODULE = CD_0012,
        MS_ERROR = CD_0018,
        ERROR = MS_ERROR,
        MSPDF_PATH_ERROR = CD_0002,
        MSPDF_TOO_MANY_FILES = CD_0009,
        MSPDF_LOGO_NO_PATH = CD_0016,
        MSPDF_LOGO_DOES_NOT_EXIST = CD_0016
    }
}
