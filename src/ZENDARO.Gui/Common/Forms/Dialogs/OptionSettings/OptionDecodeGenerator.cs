using System;
using System.Collections.Generic;
using System.Linq;

namespace ZENDARO.Gui.Common.Forms.Dialogs.OptionSettings
{
    /// <summary>
    /// Parses a three-part hex activation code, checks its checksum and ID hash against this unit,
    /// and derives the enabled options.
    /// </summary>
    public class OptionDecodeGenerator : OptionCodeDecode
    {
        private uint _serialNumber;
        private uint _uuid;
        private UInt64 _combinedID;
        private UInt64 _codeValue;
        private UInt64 _optionBitmap;
        private UInt64[] _enabledOptions;

        public uint SerialNumber
        {
            get { return _serialNumber; }
            private set { _serialNumber = value; }
        }

        public uint Uuid
        {
            get { return _uuid; }
            private set { _uuid = value; }
        }

        public UInt64 OptionBitmap
        {
            get { return _optionBitmap; }
            private set { _optionBitmap = value; }
        }

        /// <summary>
        /// This is the 64-bit number entered by the user. If it's pieced
        /// together with the serial number and uuid, it reveals the option bitmap. 
        /// </summary>
        public UInt64 OptionCode
        {
            get { return _codeValue; }
            private set { _codeValue = value; }
        }

        public bool IsOptionCodeValid { get; private set; }

        public UInt64[] EnabledOptions
        {
            get { return _enabledOptions; }
        }
        public List<int> EnabledOptionsList{ get; private set; }

        public OptionDecodeGenerator(string optionCodeString, uint serialNumber, uint uuid)
        {
            try
            {
                var tokens = optionCodeString.Split('-');
                // Anything other than exactly three dash-separated parts is rejected before any
                // hex parsing.
                if (tokens.Count() != 3)
                {
                    IsOptionCodeValid = false;
                    return;
                }

                UInt64 optionBitmap = Convert.ToUInt64(tokens[0], 16); //base 16 == HEX
                var lineNumberHash = (int)Convert.ToInt32(tokens[1], 16);
                var actualChecksum = Convert.ToUInt32(tokens[2], 16);

                // we calculate the checksum from the first two lines
                var line = tokens[0] + "-" + tokens[1];
                var calcChecksum = CalculateChecksumFromLineString(line);
                calcChecksum = EncodeChecksum(calcChecksum);

                // if we don't get the chceksum that we should have gotten,
                // then zero out the SN and UUID so that we'll get a failed decode
                if (calcChecksum != actualChecksum)
                {
                    serialNumber = 0;
                    uuid = 0;
                }

                Decode(optionBitmap, lineNumberHash, serialNumber, uuid);

            }
            catch (Exception)
            {
                // A null string, bad hex or an overflowing part all end here as invalid, with
                // EnabledOptionsList and EnabledOptions still null because Decode never ran.
                IsOptionCodeValid = false;
            }
        }

        /// <summary>
        /// Decode the 64-bit number entered by the user
        /// </summary>
        private void Decode(UInt64 optionCode, int IDHash, UInt32 serialNumber, UInt32 uuid)
        {
            // we keep the serial number and UUID for debugging purposes, in case we have to rework and recalculate options
            this.SerialNumber = serialNumber;
            this.Uuid = uuid;
            this.OptionCode = optionCode;

            _combinedID = combineIDs(serialNumber, uuid);

            // Reset before the hash check so a mismatch still leaves the option collections empty
            // rather than null.
            IsOptionCodeValid = false;

            //clear all options prior to calling DecodeOptionCode
            this.EnabledOptionsList = new List<int>();
            _enabledOptions = new UInt64[4];

            // UInt64.GetHashCode folds the 64-bit ID into 32 bits (low word XOR high word), so it
            // is compared with the second code part read as an int.
            if (_combinedID.GetHashCode() != IDHash)
                return;

            IsOptionCodeValid = true;

            DecodeOptionCode();
        }

        private void DecodeOptionCode()
        {
            DetermineOptionBitmap();
            GenerateOptionListFromBitmap();
        }

        private void DetermineOptionBitmap()
        {
            _optionBitmap = 0;
            // Tries option numbers 1 to 65534 and stops at the first match; with no match the
            // bitmap stays zero and no options are listed, yet the code stays valid.
            for (UInt64 optionIndex = 1; optionIndex < UInt16.MaxValue; optionIndex++)
            {
                if (IsOptionEnabled(optionIndex))
                {
                    _enabledOptions[2] = optionIndex;
                    _optionBitmap = _enabledOptions[2];
                    return;
                }
            }
        }

        private bool IsOptionEnabled(UInt64 optionNumber)
        {
            var calculatedID = decode_serial64(_codeValue, optionNumber, _combinedID);
            return (_combinedID == calculatedID);
        }

        /// <summary>
        /// Converts the 64 bit option bitmap to a list of option numbers
        /// starting at 128
        /// </summary>
        private void GenerateOptionListFromBitmap()
        {
            // Bit i maps to option 128 + i, so a bitmap of 0x5 yields options 128 and 130.
            for (int i = 0; i < 64; i++)
            {
                if (((OptionBitmap >> i) & 1) == 1)
                {
                    const int optionBase = 128;
                    EnabledOptionsList.Add(optionBase + i);
                }
            }
        }
    }
}
