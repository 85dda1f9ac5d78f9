/*
 * Carries a string and an integer result for a self-test event, both set through the constructor.
 */
using System;

namespace Vna_Self_Test
{
    public class SelfTestEventArgs : EventArgs
    {
        public SelfTestEventArgs(string strVal, int intVal)
        {
            StringResult = strVal;
            NumericResult = intVal;
        }

        public string StringResult;
        public int NumericResult;
    }
}
