using System;
using System.Text;

namespace ZENDARO.Gui.Common.Forms.Dialogs.OptionSettings
{
    /// <summary>
    /// The checks behind an option activation code "BITMAP-IDHASH-CHECKSUM" (three hex parts): the
    /// checksum of the first two parts, the unit ID that the serial number and UUID make, and the
    /// unit ID that the code carries for an option number. Only checks are here; nothing makes a
    /// code.
    /// </summary>
    public class OptionCodeDecode
    {
        /// <summary>
        /// CRC-32 (IEEE 802.3, reflected polynomial 0xEDB88320) table.
        /// </summary>
        private static readonly uint[] Crc32Table = CreateCrc32Table();

        /// <summary>
        /// The CRC-32 of the text of the code's first two parts as typed, dash included, e.g.
        /// "1A2B-3C4D".
        /// </summary>
        protected static uint CalculateChecksumFromLineString(string line)
        {
            var crc = 0xFFFFFFFFu;
            foreach (var b in Encoding.ASCII.GetBytes(line))
            {
                crc = Crc32Table[(crc ^ b) & 0xFF] ^ (crc >> 8);
            }
            return ~crc;
        }

        /// <summary>
        /// The checksum as the code's third part carries it: the 32-bit checksum folded to 16 bits
        /// (high half XOR low half).
        /// </summary>
        protected static uint EncodeChecksum(uint checksum)
        {
            return (checksum >> 16) ^ (checksum & 0xFFFF);
        }

        /// <summary>
        /// The unit's 64-bit ID: the serial number in the high half, the UUID in the low half.
        /// </summary>
        protected static UInt64 combineIDs(UInt32 serialNumber, UInt32 uuid)
        {
            return ((UInt64)serialNumber << 32) | uuid;
        }

        /// <summary>
        /// The unit ID that the code carries for the option number: the code, unkeyed with the
        /// option number, then mixed (the splitmix64 finaliser). A code enables the option on the
        /// unit whose ID comes out. A unit without serial number and UUID (ID 0; both are cleared
        /// after a failed checksum) is no unit, so no code carries its ID: its decode gives the ID's
        /// complement.
        /// </summary>
        protected static UInt64 decode_serial64(UInt64 code, UInt64 optionNumber, UInt64 combinedID)
        {
            if (combinedID == 0)
            {
                return ~combinedID;
            }

            return Mix(code ^ Mix(optionNumber));
        }

        private static UInt64 Mix(UInt64 value)
        {
            value += 0x9E3779B97F4A7C15UL;
            value = (value ^ (value >> 30)) * 0xBF58476D1CE4E5B9UL;
            value = (value ^ (value >> 27)) * 0x94D049BB133111EBUL;
            return value ^ (value >> 31);
        }

        private static uint[] CreateCrc32Table()
        {
            var table = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                var c = n;
                for (var k = 0; k < 8; k++)
                {
                    c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                }
                table[n] = c;
            }
            return table;
        }
    }
}
