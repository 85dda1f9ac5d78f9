using System;

namespace ZENDARO.Gui.Common.Forms.Dialogs.OptionSettings
{
    /// <summary>
    /// The checks behind an option activation code "BITMAP-IDHASH-CHECKSUM" (three hex parts): the
    /// checksum of the first two parts, the unit ID that the serial number and UUID make, and the
    /// unit ID that the code carries for an option number. The checksum and the decoding of the
    /// code are the option licence's own secrets and are not in the tree; without them no code
    /// checks out, so every code is refused ("Invalid Key") and no option is enabled. Nothing here
    /// makes a code.
    /// </summary>
    public class OptionCodeDecode
    {
        /// <summary>
        /// The checksum of the code's first two parts: not in the tree, so no code checks out.
        /// </summary>
        protected static uint CalculateChecksumFromLineString(string line)
        {
            throw new NotSupportedException("The option code checksum is not available.");
        }

        /// <summary>
        /// The checksum as the code's third part carries it.
        /// </summary>
        protected static uint EncodeChecksum(uint checksum)
        {
            return checksum;
        }

        /// <summary>
        /// The unit's 64-bit ID: the serial number in the high half, the UUID in the low half.
        /// </summary>
        protected static UInt64 combineIDs(UInt32 serialNumber, UInt32 uuid)
        {
            return ((UInt64)serialNumber << 32) | uuid;
        }

        /// <summary>
        /// The unit ID that the code carries for the option number: the decoding is not in the
        /// tree, so no code carries the unit's ID.
        /// </summary>
        protected static UInt64 decode_serial64(UInt64 code, UInt64 optionNumber, UInt64 combinedID)
        {
            return ~combinedID;
        }
    }
}
