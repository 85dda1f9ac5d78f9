/*
 * Static int helpers for absolute value and minimum.
 */
using System.Windows.Forms;

using ZENDARO.CommonGui.SharedComponents.SupportLibrary;

namespace ZENDARO.CommonGui.SharedComponents.SupportLibrary
{
    public class MathFP
    {
        public MathFP(){}

        public static int Abs(int ff)
        {
            // int.MinValue has no positive counterpart, so in an unchecked context negating it
            // returns int.MinValue.
            return ff < 0 ? -ff : ff;
        }

        public static int Min(int ff1, int ff2)
        {
            return ff1 < ff2 ? ff1 : ff2;
        }
    }
}
