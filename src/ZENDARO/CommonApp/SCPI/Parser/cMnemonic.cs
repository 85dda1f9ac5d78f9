/*
 * Holds one header keyword as upper-cased bytes next to a text copy, built either from a whole
 * string or byte by byte through the single-byte constructor and Append. Equals and GetHashCode
 * both read only the byte list, so two mnemonics that differ only in ASCII letter case match and
 * hash alike, which lets the class serve as a lookup key. GetBytes copies the stored bytes out,
 * and the numeric-suffix flag is carried along without affecting comparison.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ZENDARO.CommonApp.SCPI.Parser
{
    /// <summary>
    /// Header keyword stored as upper-case bytes for case-insensitive matching.
    /// </summary>
    public class cMnemonic
    {
        /// <summary>
        /// Only the starting capacity of the list and builder; nothing here stops a mnemonic from
        /// growing longer.
        /// </summary>
        private const int MAX_MNEMONIC_LENGTH = 12;
        private List<byte> ByteList;
        private StringBuilder MnemonicSb;
        /// <summary>
        /// No constructor sets this, so it stays false until a caller assigns it.
        /// </summary>
        private bool hasNumericSuffix;

        public bool HasNumericSuffix { get { return this.hasNumericSuffix; } set { hasNumericSuffix = value; } }
        public String String { get { return MnemonicSb.ToString(); } }

        /// <summary>
        /// Starts empty, so Length is 0 and the hash is 0 until bytes are appended.
        /// </summary>
        public cMnemonic()
        {
            ByteList = new List<byte>(MAX_MNEMONIC_LENGTH);
            MnemonicSb = new StringBuilder(MAX_MNEMONIC_LENGTH);
        }

        public int Length { get { return ByteList.Count; } }

        public cMnemonic(byte b)
        {
            ByteList = new List<byte>(MAX_MNEMONIC_LENGTH);
            // Both the stored byte and the text get the upper-case form here, unlike in Append.
            byte upper = toupper(b);
            ByteList.Add(upper);

            MnemonicSb = new StringBuilder(MAX_MNEMONIC_LENGTH);
            MnemonicSb.Append((char)upper);
        }

        public cMnemonic(String command_string)
        {
            // Convert.ToByte throws for characters above 255.
            ByteList = new List<byte>(command_string.Length);

            byte b;
            int length = command_string.Length;
            MnemonicSb = new StringBuilder(MAX_MNEMONIC_LENGTH);
            for (int i = 0; i < length; i++)
            {
                b = toupper(Convert.ToByte(command_string[i]));
                ByteList.Add(b);
                MnemonicSb.Append((char)b);
            }
        }

        private byte toupper(byte b)
        {
            // Only ASCII a to z are shifted, e.g. 'q' (0x71) minus 0x20 gives 'Q' (0x51); digits,
            // punctuation and bytes above 'z' pass through unchanged.
            if ((b <= (byte)'z') && (b >= (byte)'a'))
            {
                return (byte)(b - (byte)('a' - 'A'));
            }
            else
            {
                return b;
            }
        }

        public void Append(byte b)
        {
            ByteList.Add(toupper(b));
            // The string keeps the byte as given while ByteList holds the upper-case form, so
            // String can differ in case from what is compared.
            MnemonicSb.Append((char)b);
        }

        /// <summary>
        /// Compares the upper-case bytes; mnemonics of different length are not equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            cMnemonic c = obj as cMnemonic;
            // Checking the length first also keeps the index loop below inside c's list.
            if (c == null || c.ByteList.Count != ByteList.Count) return false;
            bool lequal = true;

            for (int i = 0; i < ByteList.Count; i++)
            {
                if (ByteList[i] != c.ByteList[i])
                {
                    lequal = false;
                    break;
                }
            }

            return lequal;
        }

        /// <summary>
        /// Sums 3-byte groups, e.g. "ABCD" gives 0x414243 + 0x44; an empty mnemonic hashes to 0.
        /// </summary>
        public override int GetHashCode()
        {
            int no_of_bytes = ByteList.Count;
            bool lEnd = false;
            int hash = 0;
            int i = 0;

            while (!lEnd)
            {
                // Full three-byte groups are taken first and a trailing one or two bytes last,
                // e.g. "ABCDE" gives 0x414243 + 0x4445.
                if (no_of_bytes >= 3)
                {
                    hash += (ByteList[i] << 16)
                        + (ByteList[i + 1] << 8)
                        + (ByteList[i + 2]);

                    i += 3;
                    no_of_bytes -= 3;
                }
                else if (no_of_bytes == 2)
                {
                    hash += (ByteList[i] << 8)
                        + (ByteList[i + 1]);

                    i += 2;
                    no_of_bytes -= 2;
                }
                else if (no_of_bytes == 1)
                {
                    hash += (ByteList[i]);
                    i++;
                    no_of_bytes--;
                }

                if (no_of_bytes <= 0) lEnd = true;
            }

            return hash;
        }

        /// <summary>
        /// The array must hold at least Length bytes.
        /// </summary>
        public void GetBytes(ref byte[] ByteArray)
        {
            // Copies to the front of the array; entries past Length are left as they were.
            for (int i = 0; i < ByteList.Count; i++)
            {
                ByteArray[i] = ByteList[i];
            }
        }
    }
}
