using ZENDARO.VnaApp.CMath;
using System.Collections.Generic;

namespace ZENDARO.VnaApp.Calibrations.Core
{
    /// <summary>
    /// Through-line standard modelled as a lossy line of impedance Z0 between ports referenced to
    /// RefImpedance.
    /// </summary>
    internal class ThruModel : CalStandardModel
    {
        private const int NumOfParams = 5;

        #region Constructors
        public ThruModel()
        {
            _params = new Dictionary<VnaEnum.StdParam, double>(NumOfParams)
            {
                {VnaEnum.StdParam.Z0, 50},
                {VnaEnum.StdParam.L0spec, 0},
                {VnaEnum.StdParam.L0, 0},
                {VnaEnum.StdParam.F0, 0}
            };
        }
        #endregion

        #region Impementations
        public override FloatComplex[] ModelOut(List<double> freqAdjusted)
        {
            // Characterized data overrides the model and is returned as is, whatever frequencies
            // were passed.
            if (CharacterizedData)
            {
                return Model.ToArray();
            }

            int nPoints = freqAdjusted.Count;
            FloatComplex[] val = new FloatComplex[nPoints];

            // model out the delay as a function of frequency and then mupltiply the data by this S21*delay
            // Note: this is a model with Zl and Zc being the reference impedance, so there is no mismatch
            // and hence no reflections from the mismatch. The attenuation has the skin-effect and loss
            // modeled by fitting the loss at 1-GHz and the delay.
            double w;
            // k0 uses the free-space speed of light, so L0 acts as an electrical length in metres.
            // X is the phase in radians.
            double k0;
            double alpha;

            double L0 = _params[VnaEnum.StdParam.L0];
            double L0spec = _params[VnaEnum.StdParam.L0spec];
            double F0 = _params[VnaEnum.StdParam.F0];
            double Z0 = _params[VnaEnum.StdParam.Z0];

            for (int i = 0; i < nPoints; ++i)
            {
                w = CalConstants.TwoPi * freqAdjusted[i];
                k0 = w /*2*pi*f */ / CalConstants.Light_Speed; //k0=w/c -> free space propagation constant
                double X = k0 * L0;
                // An F0 under 10 kHz counts as unspecified, giving frequency-independent loss.
                // Otherwise the loss scales with sqrt(f/F0) as for skin effect. For example,
                // L0spec 0.1 with F0 = 1 GHz gives alpha 0.2 at 4 GHz.
                if (F0 < 10000)
                {
                    alpha = L0spec; //if no f0 is specified then set alpha=L0spec
                }
                else
                {
                    alpha = L0spec * NMathFunctions.Sqrt(freqAdjusted[i] / F0);
                }
                // Dividing by 8.6859 (20*log10(e)) turns the dB loss into nepers for the real part
                // of the propagation term.
                DoubleComplex Y = new DoubleComplex(alpha * L0 / CalConstants.log10_e_x20, X);  //propagation constant

                double dZ0Zl = (Z0 * Z0 + RefImpedance * RefImpedance);  //(Z0^2+Zl^2)
                double ZlZ0 = (2.0 * Z0 * RefImpedance);                //2*Zl*Z0

                /*the transition over the transmission line looks like a one port load:
				**	 Remember:	vg = a1 + b1    -> a1 = vg - b1
				**				1  = b1/a1  b1 = vg*s11' where s11' is the reflection off of the new device
				**				1 = vg*s11'/(vg - b1)   -> 1 = s11' - S11 -> s11' = 1 + S11
				**  This is just like a two port model, but loses the shunt term  
				*/

                DoubleComplex denominatorDouble = ZlZ0 * NMathFunctions.Cosh(Y) + dZ0Zl * NMathFunctions.Sinh(Y);
                // When Z0 equals RefImpedance this reduces to 1/(cosh Y + sinh Y) = exp(-Y), a
                // pure delay with loss and no mismatch.
                DoubleComplex MminusOne = ZlZ0 / denominatorDouble;
                val[i] = new FloatComplex(MminusOne.Real, MminusOne.Imag);
            }
            return val;
        }

        /// <summary>
        /// Reflection of the same line model. It shares the characterized-data shortcut and the
        /// loss rules of ModelOut.
        /// </summary>
        public FloatComplex[] ModelOut_S11(List<double> freqAdjusted)
        {
            if (CharacterizedData)
            {
                return Model.ToArray();
            }

            int nPoints = freqAdjusted.Count;
            FloatComplex[] val = new FloatComplex[nPoints];

            // model out the delay as a function of frequency and then mupltiply the data by this S21*delay
            // Note: this is a model with Zl and Zc being the reference impedance, so there is no mismatch
            // and hence no reflections from the mismatch. The attenuation has the skin-effect and loss
            // modeled by fitting the loss at 1-GHz and the delay.
            double w;
            double k0;
            double alpha;

            double L0 = _params[VnaEnum.StdParam.L0];
            double L0spec = _params[VnaEnum.StdParam.L0spec];
            double F0 = _params[VnaEnum.StdParam.F0];
            double Z0 = _params[VnaEnum.StdParam.Z0];

            for (int i = 0; i < nPoints; ++i)
            {
                w = CalConstants.TwoPi * freqAdjusted[i];
                k0 = w /*2*pi*f */ / CalConstants.Light_Speed; //k0=w/c -> free space propagation constant
                double X = k0 * L0;
                if (F0 < 10000)
                {
                    alpha = L0spec; //if no f0 is specified then set alpha=L0spec
                }
                else
                {
                    alpha = L0spec * NMathFunctions.Sqrt(freqAdjusted[i] / F0);
                }
                DoubleComplex Y = new DoubleComplex(alpha * L0 / CalConstants.log10_e_x20, X);  //propagation constant

                double dZ0Zl = (Z0 * Z0 - RefImpedance * RefImpedance);  //(Z0^2-Zl^2)
                // A numerator difference whose magnitude is below 0.1 is replaced by
                // 0.1. With Z0 equal to RefImpedance the result is therefore small but not zero.
                if (System.Math.Abs(dZ0Zl) < 0.1)
                {
                    dZ0Zl = 0.1;
                }

                double dZ0PlusZl = (Z0 * Z0 + RefImpedance * RefImpedance);
                double ZlZ0 = (2.0 * Z0 * RefImpedance);

                /*the transition over the transmission line looks like a one port load:
				**	 Remember:	vg = a1 + b1    -> a1 = vg - b1
				**				1  = b1/a1  b1 = vg*s11' where s11' is the reflection off of the new device
				**				1 = vg*s11'/(vg - b1)   -> 1 = s11' - S11 -> s11' = 1 + S11
				**  This is just like a two port model, but loses the shunt term  
				*/

                DoubleComplex denominatorDouble = ZlZ0 * NMathFunctions.Cosh(Y) + dZ0PlusZl * NMathFunctions.Sinh(Y);
                DoubleComplex tMinusOne = (dZ0Zl * NMathFunctions.Sinh(Y)) / denominatorDouble;
                val[i] = new FloatComplex(tMinusOne.Real, tMinusOne.Imag);
            }
            return val;
        }

        /// <summary>
        /// Returns the stored Model for any frequency list; the argument is not used.
        /// </summary>
        public override FloatComplex[] PhaseOut(List<double> freqAdjusted)
        {
            // model out the phase as a function of frequency and then mupltiply the data by this S12,21 * delay
            return Model.ToArray();
        }

        /// <summary>
        /// True once loss is given or Z0 departs from 50 ohms. A lossless 50 ohm thru counts as
        /// simple.
        /// </summary>
        public override bool IsComplexModel()
        {
            return (_params[VnaEnum.StdParam.L0spec] != 0 || _params[VnaEnum.StdParam.Z0] != 50);
        }
        #endregion
    }
}
