/*
 * Holds the parameters of a load standard: resistance and line impedance in ohms, capacitances in
 * farads, inductances in henries and lengths in inches, as the field comments state. Every
 * constructor marks the model as StdType.Load and sets a color. The non-default constructors take
 * resistance, line impedance, C0 and L0–L3, and the other fields can only be set through their
 * properties. The properties store values as given, with no checks or unit conversion.
 */
using ZENDARO.VnaApp.CMath;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaApp.CalKits
{
    internal class LoadModel : CalModel, ILoadModel
    {
        #region Member Variables

        double resistance; // ohm
        double lineImped; // ohm
        double capacitance; // F
        /// <summary>
        /// Capacitance1–3 and Length1–3 are set by no constructor, so they stay 0 until their
        /// properties are assigned.
        /// </summary>
        double capacitance1; // F
        double capacitance2; // F
        double capacitance3; // F
        double ind0; // L0 H
        double ind1; // L1 H
        double ind2; // L2 H
        double ind3; // L3 H
        double length1; // in
        double length2; // in
        double length3; // in

        #endregion

        #region Constructors
        /// <summary>
        /// A 50 Ω resistance on a 50 Ω line with zero inductances. Capacitances and lengths stay 0,
        /// and Label is not set.
        /// </summary>
        public LoadModel()
        {
            type = StdType.Load;
            Resistance = 50;
            LineImped = 50;
            ind0 = 0;
            ind1 = 0;
            ind2 = 0;
            ind3 = 0;
            Color = CalKitColor.Black;
        }

        /// <summary>
        /// Z becomes LineImped, C0 becomes Capacitance, and L0–L3 become Inductance0–Inductance3.
        /// The label is not set and the color is black.
        /// </summary>
        public LoadModel(double resistance, double Z, double C0, double L0, double L1, double L2, double L3)
        {
            type = StdType.Load;
            this.resistance = resistance;
            lineImped = Z;
            capacitance = C0;
            ind0 = L0;
            ind1 = L1;
            ind2 = L2;
            ind3 = L3;
            Color = CalKitColor.Black;
        }

        /// <summary>
        /// Same values as the previous constructor, with the color supplied by the caller.
        /// </summary>
        public LoadModel(double resistance, double Z, double C0, double L0, double L1, double L2, double L3, CalKitColor col)
        {
            type = StdType.Load;
            this.resistance = resistance;
            lineImped = Z;
            capacitance = C0;
            ind0 = L0;
            ind1 = L1;
            ind2 = L2;
            ind3 = L3;
            Color = col;
        }

        /// <summary>
        /// Sets the label and keeps the color black.
        /// </summary>
        public LoadModel(double resistance, double Z, double C0, double L0, double L1, double L2, double L3, string label)
        {
            type = StdType.Load;
            this.resistance = resistance;
            lineImped = Z;
            capacitance = C0;
            ind0 = L0;
            ind1 = L1;
            ind2 = L2;
            ind3 = L3;
            Label = label;
            Color = CalKitColor.Black;
        }

        /// <summary>
        /// Sets all the constructor values, including both label and color.
        /// </summary>
        public LoadModel(double resistance, double Z, double C0, double L0, double L1, double L2, double L3, string label, CalKitColor color)
        {
            type = StdType.Load;
            this.resistance = resistance;
            lineImped = Z;
            capacitance = C0;
            ind0 = L0;
            ind1 = L1;
            ind2 = L2;
            ind3 = L3;
            Label = label;
            Color = color;
        }

        #endregion

        #region LoadDefinition Members
        /// <summary>
        /// Zero and negative values are stored without change, as in every property here.
        /// </summary>
        public double Resistance
        {
            get
            {
                return resistance;
            }
            set
            {
                resistance = value;
            }
        }

        public double LineImped
        {
            get
            {
                return lineImped;
            }
            set
            {
                lineImped = value;
            }
        }

        public double Capacitance
        {
            get
            {
                return capacitance;
            }
            set
            {
                capacitance = value;
            }
        }

        public double Capacitance1
        {
            get
            {
                return capacitance1;
            }
            set
            {
                capacitance1 = value;
            }
        }

        public double Capacitance2
        {
            get
            {
                return capacitance2;
            }
            set
            {
                capacitance2 = value;
            }
        }

        public double Capacitance3
        {
            get
            {
                return capacitance3;
            }
            set
            {
                capacitance3 = value;
            }
        }

        /// <summary>
        /// Inductance0 to Inductance3 read and write the L0–L3 values the constructors take.
        /// </summary>
        public double Inductance0
        {
            get
            {
                return ind0;
            }
            set
            {
                ind0 = value;
            }
        }

        public double Inductance1
        {
            get
            {
                return ind1;
            }
            set
            {
                ind1 = value;
            }
        }

        public double Inductance2
        {
            get
            {
                return ind2;
            }
            set
            {
                ind2 = value;
            }
        }

        public double Inductance3
        {
            get
            {
                return ind3;
            }
            set
            {
                ind3 = value;
            }
        }

        public double Length1
        {
            get
            {
                return length1;
            }
            set
            {
                length1 = value;
            }
        }

        public double Length3
        {
            get
            {
                return length3;
            }
            set
            {
                length3 = value;
            }
        }

        public double Length2
        {
            get
            {
                return length2;
            }
            set
            {
                length2 = value;
            }
        }

        #endregion
    }
}
