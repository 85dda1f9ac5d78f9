/*
 * Collects one message unit as the parser builds it: header mnemonics in order, the numeric
 * suffixes that appeared, the data values, whether it is a query and whether it began with a
 * common command. The parser reuses one instance, and Clear empties the lists in place rather than
 * replacing them, so references to these lists stay valid but lose their contents.
 */
using System;
using System.Collections.Generic;

namespace ZENDARO.CommonApp.SCPI.Parser
{
    public class cProgramMessageUnit
    {
        public enum eMessageType { Command, Query };

        /// <summary>
        /// These capacities only presize the lists; each list can grow past them.
        /// </summary>
        private const int NumProgramHeaderMnemonics = 10;
        private const int NumProgramData = 100;
        private const int NumOfNumericSuffix= 5;

        public bool CommonHeader;
        public eMessageType Type;
        public List<cMnemonic> ProgramHeaderList;
        public List<cProgramData> ProgramDataList;
        /// <summary>
        /// Holds only the suffixes that appeared, so its positions do not line up with
        /// ProgramHeaderList; e.g. headers A, B3, C give [3], and HasNumericSuffix on each mnemonic
        /// shows which one it belongs to.
        /// </summary>
        public List<int> NumericSuffixList;

        public cProgramMessageUnit()
        {           
            // A unit starts as a Command; the parser switches it to Query when it reads a query
            // mark.
            Type = eMessageType.Command;
            CommonHeader = false;
            ProgramHeaderList = new List<cMnemonic>(NumProgramHeaderMnemonics);
            ProgramDataList = new List<cProgramData>(NumProgramData);
            NumericSuffixList = new List<int>(NumOfNumericSuffix);
        }

        public void Clear()
        {
            Type = eMessageType.Command;
            CommonHeader = false;
            ProgramHeaderList.Clear();
            ProgramDataList.Clear();
            NumericSuffixList.Clear(); 
        }

        /// <summary>
        /// Builds a summary for logs with each parameter on its own line; e.g. "Type: Command;
        /// Header: :VOLT; Params:" followed by "{Type: DecimalNumeric, Data: 5, Suffix: V}". The
        /// suffix part is left out when it is null or empty, and the block size is left out when
        /// the block has no characters.
        /// </summary>
        public override string ToString()
        {
            string str;

            str = "Type: " + Type.ToString();

            if (ProgramHeaderList.Count > 0)
            {
                str += "; Header: ";

                foreach (var header in ProgramHeaderList)
                {
                    str += ":" + header.String;
                }
            }

            if (NumericSuffixList.Count > 0)
            {
                str += "; Suffix: ";

                foreach (var suffix in NumericSuffixList)
                {
                    str += "[" + suffix + "]";
                }
            }

            if (ProgramDataList.Count > 0)
            {
                str += "; Params:";

                foreach (var data in ProgramDataList)
                {
                    str += Environment.NewLine + "{Type: " + data.Type + ", Data: " + data.DataString;
                    if (!string.IsNullOrEmpty(data.DataSuffix))
                    {
                        str += ", Suffix: " + data.DataSuffix;
                    }
                    if (data.DataBlock.Count > 0)
                    {
                        str += ", Block Size: " + data.DataBlock.Count;
                    }
                    str += "}";
                }
            }

            return str;
        }
    }
}
