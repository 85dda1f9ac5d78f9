/*
 * Holds the parameters of a short calibration standard: four inductance coefficients, an offset
 * length, a colour and, in some constructors, a label. Every constructor except ShortModel(int)
 * with a nonzero index sets the standard type to Short1. The colour is black unless a CalKitColor
 * is passed in. Values not passed in start at zero.
 */
using ZENDARO.Configurable;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaApp.CalKits
{
    /// <summary>
    /// It contains the pertinent parameters to be saved to drive the characterization of a Short.
    /// </summary>
    internal class ShortModel : CalModel, IShortModel
    {
        /// <summary>
        /// The four coefficients, exposed in order through Inductance0 to Inductance3.
        /// </summary>
        private double ind0;
        private double ind1;
        private double ind2;
        private double ind3;

        /// <summary>
        /// Zero coefficients and zero length.
        /// </summary>
        public ShortModel()
        {
            type = StdType.Short1;
            Color = CalKitColor.Black;
            ind0 = 0;
            ind1 = 0;
            ind2 = 0;
            ind3 = 0;
            Length = 0.0;
        }

        /// <summary>
        /// The standard type is set only when shortIndex is 0. Otherwise the value inherited from CalModel
        /// is kept.
        /// </summary>
        public ShortModel(int shortIndex)
        {
            if (shortIndex == 0)
            {
                type = StdType.Short1;
            }
            Color = CalKitColor.Black;
            ind0 = 0;
            ind1 = 0;
            ind2 = 0;
            ind3 = 0;
            Length = 0.0;
        }
        /// <summary>
        /// Only the length varies; the coefficients stay zero.
        /// </summary>
        public ShortModel(double length)
        {
            type = StdType.Short1;
            Color = CalKitColor.Black;
            ind0 = 0;
            ind1 = 0;
            ind2 = 0;
            ind3 = 0;
            Length = length;
        }

        /// <summary>
        /// L0 to L3 fill ind0 to ind3 in order, and the colour stays black.
        /// </summary>
        public ShortModel(double L0, double L1, double L2, double L3, double length)
        {
            type = StdType.Short1;
            ind0 = L0;
            ind1 = L1;
            ind2 = L2;
            ind3 = L3;
            Length = length;
            Color = CalKitColor.Black;
        }
        public ShortModel(double L0, double L1, double L2, double L3, double length, CalKitColor col)
        {
            type = StdType.Short1;
            ind0 = L0;
            ind1 = L1;
            ind2 = L2;
            ind3 = L3;
            Length = length;
            Color = col;
        }
        /// <summary>
        /// Sets a label while keeping the colour black.
        /// </summary>
        public ShortModel(double L0, double L1, double L2, double L3, double length, string label)
        {
            type = StdType.Short1;
            ind0 = L0;
            ind1 = L1;
            ind2 = L2;
            ind3 = L3;
            Length = length;
            Label = label;
            Color = CalKitColor.Black;
        }
        public ShortModel(double L0, double L1, double L2, double L3, double length, string label, CalKitColor color)
        {
            type = StdType.Short1;
            ind0 = L0;
            ind1 = L1;
            ind2 = L2;
            ind3 = L3;
            Length = length;
            Label = label;
            Color = color;
        }
        /// <summary>
        /// Plain pass-throughs with no range checks, so any double, including a negative value, is
        /// stored as given.
        /// </summary>
        public double Inductance0 { get { return ind0; } set { ind0 = value; } }
        public double Inductance1 { get { return ind1; } set { ind1 = value; } }
        public double Inductance2 { get { return ind2; } set { ind2 = value; } }
        public double Inductance3 { get { return ind3; } set { ind3 = value; } }
    }
}
