/*
 * Turns a double into a short display string, with an optional metric prefix letter, using a small
 * state machine. FormatStateController.FormatString resets the states and then loops, calling Run
 * on the current state until one returns true. BasicFormatState rounds the number and writes the
 * text. When the number needs more than NumberOfCharacter characters, it hands over to
 * GetPrefixState, which rescales TestValue by a power of 1000 and hands back. Every state reads
 * and writes the same values through the controller, so the sign, prefix, character budget and
 * result carry across the passes of one call.
 */
using System;

namespace ZENDARO.CommonGui.SharedComponents
{

    abstract class FormatState
    {
        /// <summary>
        /// The ordinal order matters: GetPrefix casts a step count from 0 to 10 to this enum, and
        /// the same ordinal indexes PrefixValue, so A must stay at 6 beside 1.0. Every name except
        /// A is written out by ToString as the unit suffix.
        /// </summary>
        internal enum PrefixEnum
        {
            a, //10^-18 atto
            f, //10^-15 femto
            p, //10^-12 pico
            n, //10^-9  nano
            u, //10^-6  micro
            m, //10^-3  milli
            A, //10^0
            k, //10^3  kilo
            M, //10^6  Mega
            G, //10^9  Giga
            T, //10^12 Tera
        }

        protected enum NextState
        {
            BasicFormatState,
            GetPrefixState,
            LessThanOneState,
        }

        protected readonly FormatStateController StateController;

        public abstract bool Run();

        internal FormatState(FormatStateController controller)
        {
            StateController = controller;
        }


        /// <summary>
        /// These properties store nothing themselves; they forward to the controller, which is how
        /// the separate state objects share one set of values between passes.
        /// </summary>
        public PrefixEnum Prefix
        {
            get { return StateController.Prefix; }
            set { StateController.Prefix = value; }
        }
        public double TestValue
        {
            get { return StateController.TestValue; }
            set { StateController.TestValue = value; }
        }
        protected bool IsNegative
        {
            get { return StateController.IsNegative; }
            set { StateController.IsNegative = value; }
        }
        protected int Nad
        {
            get { return StateController.Nad; }
            set { StateController.Nad = value; }
        }
        protected int NumberOfCharacter
        {
            get { return StateController.NumberOfCharacter; }
            set { StateController.NumberOfCharacter = value; }
        }
        protected string ResultString
        {
            get { return StateController.ResultString; }
            set { StateController.ResultString = value; }
        }



        /// <summary>
        /// Convert.ToInt64 rounds to the nearest whole number, and fractionLength is the text
        /// length of the absolute remainder minus one. Example: 12.25 gives 12 and "0.25", so
        /// integerLength 2 and fractionLength 3; a whole value like 40.0 gives "0" and
        /// fractionLength 0. A negative input counts its '-' in integerLength, which is why
        /// BasicFormatState makes TestValue positive first.
        /// </summary>
        public static void GetNumberPartsLength(double theDecNumber, out int integerLength, out int fractionLength)
        {
            var i = Convert.ToInt64(theDecNumber);    // 取的整數部分 ...與多少數字無關
            var fraction = Math.Abs(theDecNumber - i); //數值取絕對值 -整數值 = 小數部分
            var integerText = i.ToString();
            int integerDigits = integerText.Length;    // 整數有幾位數
            var fractionText = fraction.ToString();
            int fractionDigits = fractionText.Length;   //小數部分有幾位
            fractionDigits -= 1; //因為長度會多算'.'
            integerLength = integerDigits;
            fractionLength = fractionDigits;
        }




        /// <summary>
        /// Scale factor for each PrefixEnum value, indexed by its ordinal; GetPrefixState divides
        /// TestValue by the entry for the chosen prefix.
        /// </summary>
        protected static double[] PrefixValue = 
    {
      1E-18, 0.000000000000001, 0.000000000001, 0.000000001, 0.000001, 0.001, 1.0, 1000.0, 1000000.0, 1000000000.0, 1000000000000.0
    };

        /// <summary>
        /// Counts how many factors of 1000 bring |value| into the range 1 to 1000, starting from A
        /// (index 6) and stopping at a (0) or T (10). Example: 0.00123 becomes 1.23 after one
        /// multiply, giving m; 1234567 becomes 1.234567 after two divides, giving M. Exactly 1000
        /// stays at A, and zero skips both loops and gives A.
        /// </summary>
        protected static PrefixEnum GetPrefix(double value)
        {
            int i = 6;
            //轉正數
            if (value < 0)
            {
                value = -value;
            }
            //值有小於1，往下
            while ((Math.Abs(value - 0) > Double.Epsilon) && value < 1 && i > 0)
            {
                value *= 1000;
                --i;
            }
            //值有大於1000，往上
            while ( (Math.Abs(value - 0) > Double.Epsilon) && (value > 1000) && (i < 10))
            {
                value /= 1000;
                ++i;
            }
            //casting回去PrefixEnum
            return (PrefixEnum)i;
        }

        //TestValue 被校正過的業數值 
        protected int GetNumberOfDecimalPlace(double theDecNumber) // 4   11.2258  
        {
            // Convert.ToInt32 throws OverflowException for values outside the int range. The
            // result is 0 unless the integer and fraction digits together exceed
            // NumberOfCharacter; otherwise it is the number of places left after the integer
            // digits and the point.
            int i = Convert.ToInt32(theDecNumber);    // 取的整數部分
            double fraction = Math.Abs(theDecNumber - i); //數值取絕對值  //數值- 整數值 = 小數部分
            string integerText = i.ToString();
            int integerDigits = integerText.Length;    // 有幾位數
            string fractionText = fraction.ToString();
            int fractionDigits = fractionText.Length;   //小數部分有幾位
            fractionDigits -= 1; //因為會多算'.'
            int figures = integerDigits + fractionDigits;   //至少有幾位數  (ex: 33.234 至少五位數)
            int decimalPlaces = 0;
            if (figures > NumberOfCharacter)    // 超過設定字數
            {
                decimalPlaces = NumberOfCharacter - integerDigits - 1;    // ( 9 - 2 - 1) = 6
            }
            return decimalPlaces;
        }

        /// <summary>
        /// Formats with 18 fixed decimals and strips trailing zeros, so the length counts the "0."
        /// and every leading zero of a small value. Example: 0.00000001234 gives "0.00000001234",
        /// length 13; a whole number like 5 keeps its point as "5.", length 2.
        /// </summary>
        protected int GetTrueStringLength()
        {
            char[] charsToTrim = { '0' };
            return TestValue.ToString("F18").TrimEnd(charsToTrim).Length;
        }

        /// <summary>
        /// True only when the default text of d parses as an int: 42.0 gives "42" and true, while
        /// 4.2 gives "4.2" and false.
        /// </summary>
        protected bool IsInteger(double d)
        {
            try
            {
                int.Parse(d.ToString());
                return true;
            }
            catch (FormatException)
            {
                return false;
            }
        }


        /// <summary>
        /// Only BasicFormatState and GetPrefixState map to a state object; any other value leaves
        /// NextState unchanged.
        /// </summary>
        protected void SetNextState(NextState stateEnum)
        {
            switch (stateEnum)
            {
                case NextState.BasicFormatState:
                    StateController.NextState = StateController.BasicFormatState;
                    break;
                case NextState.GetPrefixState:
                    StateController.NextState = StateController.GetPrefixState;
                    break;
            }

        }

    }

    class FormatStateController
    {
        /// <summary>
        /// Init rebuilds both state objects on every call; NextState holds whichever one
        /// FormatString runs next.
        /// </summary>
        public FormatState BasicFormatState;
        public FormatState GetPrefixState;
        public FormatState NextState;

        /// <summary>
        /// 是否為負
        /// </summary>
        private bool _isNegative;
        /// <summary>
        /// NAD
        /// </summary>
        private int _nad = 4;
        /// <summary>
        /// 數值字串位數
        /// </summary>
        private int _numberOfCharacter = 9;
        /// <summary>
        /// 結果
        /// </summary>
        private string _resultString;

        public FormatStateController()
        {
            Init();
        }

        public bool IsNegative
        {
            get { return _isNegative; }
            set { _isNegative = value; }
        }

        /// <summary>
        /// Caps the decimal places BasicFormatState keeps (default 4). Init does not reset it, so a
        /// value set here holds for later calls.
        /// </summary>
        public int Nad
        {
            get { return _nad; }
            set { _nad = value; }
        }

        /// <summary>
        /// Character budget for the number text, default 9. BasicFormatState lowers it by one for a
        /// negative input, and FormatString adds the one back at the end.
        /// </summary>
        public int NumberOfCharacter
        {
            get { return _numberOfCharacter; }
            set { _numberOfCharacter = value; }
        }

        public FormatState.PrefixEnum Prefix { get; set; }

        public string ResultString
        {
            get { return _resultString; }
            set { _resultString = value; }
        }

        public double TestValue { get; set; }

        public bool ShowPrefix { get; set; }

        /// <summary>
        /// Zero returns " 0" at once, without Init. Otherwise the states alternate until
        /// BasicFormatState returns true. Example with Nad 4 and budget 9: -1234567.891 sets the
        /// sign and a budget of 8. Its seven integer digits leave 8−7−1=0 places, so GetPrefixState
        /// picks M and divides to 1.234567891. The next pass allows 8−1−1=6 places, one fewer for
        /// the suffix, capped at 4, giving "-1.2346M". The sign block then turns this into " -
        /// 1.2346M".
        /// </summary>
        public string FormatString(double rawValue)
        {
            if (rawValue.Equals(0.0))
            { return AppendSpace(rawValue.ToString()); }
            Init();
            TestValue = rawValue;
            bool isEnd = false;
            while (!isEnd)
            {
                isEnd = NextState.Run();
            }

            if (_isNegative)
            {
                // Swaps the leading '-' written by BasicFormatState for "- ", then restores the
                // budget that BasicFormatState reduced.
                string tempStr = _resultString.Remove(0, 1);
                _resultString = "- " + tempStr;
                _isNegative = false;    // RESET FLAG
                _numberOfCharacter += 1;
            }
            return AppendSpace(_resultString);
        }
        private string AppendSpace(string str)
        {
            return " " + str;
        }

        /// <summary>
        /// Resets per-call state only; Nad, NumberOfCharacter and ShowPrefix keep their values.
        /// </summary>
        private void Init()
        {
            BasicFormatState = new BasicFormatState(this);
            GetPrefixState = new GetPrefixState(this);            
            Prefix = FormatState.PrefixEnum.A;
            _isNegative = false;
            _resultString = string.Empty;
            NextState = BasicFormatState;
        }
    }

    /// <summary>
    /// Run()之中1.會先取出沒有 nad 的位數
    /// 並且把這個值除於該前置符號大小, 並傳換去要求前置符號.、
    ///
    /// 例如. value = 0.0000000001; 
    /// Run值被取為10 .....
    /// </summary>
    class BasicFormatState : FormatState
    {
        public BasicFormatState(FormatStateController controller)
          : base(controller)
        {
        }

        public override bool Run()
        {
            // Runs only on the first pass, because TestValue is positive afterwards, so the budget
            // is lowered once per call.
            if (TestValue < 0)
            {
                IsNegative = true;
                NumberOfCharacter -= 1;
                TestValue = -TestValue;

            }

            // Without ShowPrefix, small values go straight to rounding to at most Nad places, so
            // with Nad 4 the value 0.00000001234 prints as 0.
            if (StateController.ShowPrefix)
            {
                //IF有顯示前置, 判斷有效數字是否達到最大位數(9) , 並且幅度值小於1
                Int32 len = GetTrueStringLength();
                // Example: 0.00000001234 has text length 13 > 9, so it goes to GetPrefixState,
                // becomes 12.34 with prefix n, and prints as "12.34n".
                if (len > NumberOfCharacter && TestValue < 1)
                {
                    // if so, go to prefix state. 10.0000001->10 u, 0.00000001234  
                    SetNextState(NextState.GetPrefixState);
                    return false;
                }
            }

            int integerLength, fractionLength;
            GetNumberPartsLength(TestValue, out integerLength, out  fractionLength);


            //以預設9位數為顯示上限(不顯示正負號) , 算小數點可以顯示幾位
            int temp = NumberOfCharacter - integerLength - 1;

            //如果有超出位數 (ex: 834242222 ) 進入Prefix-th
            if (temp <= 0)    // 超過設定字數
            {
                //change to prefix state.
                SetNextState(NextState.GetPrefixState);
                return false;
            }

            //前置值不為A,要少顯示一位(ex: 254.47kHz)
            if (Prefix != PrefixEnum.A)
            {
                // Reserves one character for the suffix letter; 254.4712 at k leaves 9−3−1=5
                // places, then 4.
                temp--;
            }

            // Caps the places at Nad; temp is at least 0 here, so Math.Round gets a valid digit
            // count.
            if (temp > this.Nad)
            {
                temp = Nad;
            }

            // Math.Round rounds midpoints to even by default.
            TestValue = Math.Round(TestValue, temp);

            if (IsNegative)
            {
                // FormatString later removes this '-' and writes its own spaced sign.
                ResultString += "-" + TestValue;
            }
            else
            {
                ResultString += TestValue;
            }


            //不為0或A則加上字尾 m, G, T...等等
            if (Prefix != PrefixEnum.A)
            {
                ResultString += Prefix.ToString();
            }

            return true;
        }

    }

    class GetPrefixState : FormatState
    {
        public GetPrefixState(FormatStateController controller)
          : base(controller)
        {

        }

        public override bool Run()
        {
            Prefix = GetPrefix(TestValue);   //Get the prefix of the  'test' number.  
            double prefixValue = PrefixValue[(int)Prefix];
            // Example: 1234567.891 picks M and becomes 1.234567891. Control always goes back to
            // BasicFormatState, which writes the result.
            TestValue /= prefixValue;   //overwite the 'test' number with new value. (ex: 1.23456789 M   )
            SetNextState(FormatState.NextState.BasicFormatState);
            return false;
        }
    }
    
  
}
