/*
 * Holds one parsed parameter value: its kind, its text, an optional unit suffix and, for arbitrary
 * blocks, a segment of characters. Constructors fill the fields they are not given with empty
 * strings and an empty ArraySegment whose Count is 0. DataSuffix can still be null when it is
 * passed in explicitly, as the parser does for Character and String data.
 */
using System;

namespace ZENDARO.CommonApp.SCPI.Parser
{
    public class cProgramData
    {
        public enum eType
        {
            Character,
            DecimalNumeric,
            NonDecimalNumeric,
            String,
            ArbitraryBlock,
            Expression
        };

        public eType Type;
        public string DataString;       // if (Type == String) then DataString holds string
        public string DataSuffix;       // DataSuffix is valid if eType == DecimialNumeric
        public ArraySegment<char> DataBlock;    // valid if eType == ArbitraryBlock

        /// <summary>
        /// Type is left at its default, Character, the first member.
        /// </summary>
        public cProgramData()
        {
            DataString = "";
            DataSuffix = "";
            DataBlock = new ArraySegment<char>();
        }

        public cProgramData(eType Type, string DataString)
        {
            this.Type = Type;
            this.DataString = DataString;
            DataSuffix = "";
            DataBlock = new ArraySegment<char>();
        }

        public cProgramData(eType Type, string DataString, string DataSuffix)
        {
            this.Type = Type;
            this.DataString = DataString;
            this.DataSuffix = DataSuffix;
            DataBlock = new ArraySegment<char>();
        }

        public cProgramData(eType Type, ArraySegment<char> DataBlock)
        {
            this.Type = Type;
            this.DataBlock = DataBlock;
            DataString = "";
            DataSuffix = "";
        }
    }
}
