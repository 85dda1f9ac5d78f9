using System.Windows.Forms;

using ZENDARO.CommonGui.SharedComponents.SupportLibrary;

namespace ZENDARO.CommonGui.SharedComponents.SupportLibrary
{
    /// <summary>
    /// Fixed-point scalar built from a raw int or copied from another SingleFP.
    /// </summary>
    public class SingleFP
    {
        /// <summary>
        /// One in 16.16 fixed point.
        /// </summary>
        public const int One = 1 << 16;

        private readonly int _value;

        public SingleFP(int f) { _value = f; }
        public SingleFP(SingleFP singleFP) { _value = singleFP._value; }

        /// <summary>
        /// An int coordinate is already in fixed point (ff_ values), so it is taken as it is.
        /// </summary>
        public static int FromFloat(int ff)
        {
            return ff;
        }

        public static int FromFloat(float fl)
        {
            return (int)(fl * One);
        }

        public static float ToFloat(int ff)
        {
            return (float)ff / One;
        }

        public override string ToString()
        {
            return ToFloat(_value).ToString();
        }
    }
}
