/*
 * Event data carrying one self test result both as text and as an integer.
 */
using System;

namespace Vna_Self_Test
{
    public class SelfTestEventArgs:EventArgs
    {
        public string StringResult;
        public int NumericResult;
        public SelfTestEventArgs(string strVal, int intVal)
        {
            StringResult = strVal;
            NumericResult = intVal;
        }
    }
}
