/*
 * Computes the modeled reflection coefficient of a load calibration standard at each frequency in
 * a list, along with the phase factor of its offset delay. Parameters live in a dictionary seeded
 * with sixteen entries, with Z0 and LoadRo at 50 and the rest at zero. ModelOut returns stored
 * characterized data when present. Otherwise it picks one of four formulas from the parameter
 * values and converts each load impedance Z to reflection as (Z − RefImpedance)/(Z +
 * RefImpedance). The private helpers evaluate cubic frequency polynomials that only the last
 * formula uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENDARO.Core.Interfaces;
using ZENDARO.VnaApp.CMath;

namespace ZENDARO.VnaApp.Calibrations.Core
{
    internal class LoadModel : CalStandardModel
    {
        /// <summary>
        /// Used only as the initial capacity of the parameter dictionary.
        /// </summary>
        private const int NumOfParams = 16;

        /// <summary>
        /// Speed of light in metres per second. Dividing ω by it gives the phase constant per unit
        /// length, so Delay and line lengths enter as lengths.
        /// </summary>
        private const double SpeedOfLight = 2.99792458e8;

        internal LoadModel()
        {
            _params = new Dictionary<VnaEnum.StdParam, double>(NumOfParams)
                     {
                         {VnaEnum.StdParam.CType, 0},
                         {VnaEnum.StdParam.C0C, 0},
                         {VnaEnum.StdParam.LoadRs, 0},
                         {VnaEnum.StdParam.OpenC3, 0},
                         {VnaEnum.StdParam.LoadL0, 0},
                         {VnaEnum.StdParam.LoadL1, 0},
                         {VnaEnum.StdParam.LoadL2, 0},
                         {VnaEnum.StdParam.LoadL3, 0},
                         {VnaEnum.StdParam.C0, 0},
                         {VnaEnum.StdParam.C1, 0},
                         {VnaEnum.StdParam.C2, 0},
                         {VnaEnum.StdParam.C3, 0},
                         {VnaEnum.StdParam.Z0, 50.0},
                         {VnaEnum.StdParam.LoadRo, 50.0},
                         {VnaEnum.StdParam.L0, 0},
                         {VnaEnum.StdParam.Delay, 0}
                     };
        }

        public override FloatComplex[] ModelOut(List<double> freqAdjusted)
        {
            if (CharacterizedData)
            {
                // Characterized data bypasses every parameter and the frequency list, so its
                // length need not match freqAdjusted.
                return Model.ToArray();
            }

            int i;
            int n = freqAdjusted.Count;

            // Get polynomial values, adjusted for frequency
            double L0 = _params[VnaEnum.StdParam.L0];
            double Co = _params[VnaEnum.StdParam.C0];
            double[] L;
            double[] C;
            double[] Len;
            double RView;
            double DelayLen;

            // All three polynomial arrays are computed before a branch is chosen, even though only
            // the final formula uses them.
            L = polyLoadInd(freqAdjusted);
            C = polyCap(freqAdjusted);
            Len = polyLineL(freqAdjusted);
            RView = _params[VnaEnum.StdParam.LoadRo];
            DelayLen = _params[VnaEnum.StdParam.Delay];

            // Check for L0 == 0, then false std, do not call ModelOut()
            if (L0 == 0.0)
            {
                // A zero L0 yields an all-zero result regardless of the other parameters.
                var fz = new FloatComplex[n];
                for (i = 0; i < n; i++)
                {
                    fz[i] = new FloatComplex(0.0f, 0.0f);
                }
                return fz;
            }

            // Without delay the load is R + jωL0, giving Γ = (R − Zref + jωL0)/(R + Zref + jωL0).
            // With R and Zref both 50, L0 = 1 nH and ω = 1e9 rad/s, Γ = j1/(100 + j1), which is
            // about j0.01.
            if (DelayLen == 0.0)
            {
                float z0;
                float z1;
                float z2;
                var fz = new FloatComplex[n];
                for (i = 0; i < n; i++)
                {
                    z0 = 2.0f * Convert.ToSingle(System.Math.PI * freqAdjusted[i]);
                    z1 = Convert.ToSingle(RView - RefImpedance);
                    z2 = Convert.ToSingle(RView + RefImpedance);
                    fz[i] = new FloatComplex(z1, z0 * L0);
                    var denominator = new FloatComplex(z2, z0 * L0);
                                            fz[i] = fz[i] / denominator;
                }

                return fz;
            }

            // Arduous calculation for arbitrary load
            if (Co == 0.0)
            {
                // L || R only
                double FL;
                // With C0 zero, the load R + jωL0 is moved through a line of impedance Z0 and
                // electrical length ω·Delay/c using the lossless line formula Zin = Z0(ZL +
                // jZ0·t)/(Z0 + jZL·t), where t is the tangent of that length.
                double omega;
                double wt;
                double TEMPT;
                DoubleComplex TEMPZ1;
                DoubleComplex TEMPZ2;
                var IL3LoadFit = new FloatComplex[n];

                FL = _params[VnaEnum.StdParam.Z0];
                for (i = 0; i < n; i++)
                {
                    omega = 2.0 * System.Math.PI * freqAdjusted[i];
                    wt = omega / SpeedOfLight;
                    TEMPT = CMath.NMathFunctions.Tan(wt * DelayLen);
                    TEMPZ1 = new DoubleComplex(RView, omega * L0 + FL * TEMPT);
                    // The term Z0 + jZL·t expands to Z0 − ωL0·t + jR·t, which is this denominator.
                    TEMPZ2 = new DoubleComplex(FL - omega * L0 * TEMPT, RView * TEMPT);
                    TEMPZ1 = FL * TEMPZ1 / TEMPZ2;
                    // Converts the input impedance to reflection against RefImpedance, so an input
                    // impedance equal to RefImpedance gives zero.
                    TEMPZ2 = (TEMPZ1 - RefImpedance) / (TEMPZ1 + RefImpedance);
                    IL3LoadFit[i] = new FloatComplex(TEMPZ2.Real, TEMPZ2.Imag);
                }
                return IL3LoadFit;
            }

            // L || C || R
            double Z;
            // With C0 non-zero, the load is R + jωL in parallel with C, Z = (R + jωL)/(1 − ω²LC +
            // jωRC), using the polynomial L and C at each point. It is then moved through a Z0
            // line whose length comes from Len rather than Delay.
            double RACOS = _params[VnaEnum.StdParam.Z0];
            var Ldut = new FloatComplex[n];
            for (i = 0; i < n; i++)
            {
                Z = 2.0 * System.Math.PI * freqAdjusted[i];
                double WT0 = Z / SpeedOfLight;
                double TEMPW0 = CMath.NMathFunctions.Tan(WT0 * Len[i]);
                var TEMP1 = new DoubleComplex(RView, Z * L[i]);
                var TEMP2 = new DoubleComplex(1.0, Z * RView * C[i]);

                // Subtracting ω²LC from 1 + jωRC completes the parallel-C denominator before the
                // division.
                TEMP2 = TEMP2 - Z * Z * L[i] * C[i];
                TEMP2 = TEMP1 / TEMP2;
                TEMP1 = new DoubleComplex(0.0, RACOS * TEMPW0);
                TEMP1 = TEMP2 + TEMP1;
                var TEMPZ = new DoubleComplex(0, 1);
                // TEMP2 now holds the load impedance, so this is Z0 + jZL·t, and TEMP1 above is ZL
                // + jZ0·t.
                TEMP2 = RACOS + TEMPZ * TEMP2 * TEMPW0;
                var TEMPZ1 = RACOS * (TEMP1 / TEMP2);
                var TEMPZ2 = (TEMPZ1 - RefImpedance) / (TEMPZ1 + RefImpedance);
                Ldut[i] = new FloatComplex(TEMPZ2.Real, TEMPZ2.Imag);
            }
            return Ldut;
        }

        /// <summary>
        /// Evaluates LoadL0 + LoadL1·f + LoadL2·f² + LoadL3·f³ at each frequency; with LoadL0 1,
        /// LoadL1 2 and f 3 the result is 7. When all four coefficients are zero it returns LoadL0,
        /// which is then zero as well.
        /// </summary>
        private double[] polyLineL(List<double> freqAdjusted)
        {
            int i;
            double freqPower;
            int n = freqAdjusted.Count;
            var Ldut = new double[n];

            double delFL = _params[VnaEnum.StdParam.LoadL0];
            var TEMP = new double[4];

            TEMP[0] = _params[VnaEnum.StdParam.LoadL0];
            TEMP[1] = _params[VnaEnum.StdParam.LoadL1];
            TEMP[2] = _params[VnaEnum.StdParam.LoadL2];
            TEMP[3] = _params[VnaEnum.StdParam.LoadL3];
            for (i = 0; i < n; i++)
            {
                if ((System.Math.Abs(TEMP[0]) + System.Math.Abs(TEMP[1]) + System.Math.Abs(TEMP[2]) + System.Math.Abs(TEMP[3])) < double.Epsilon)
                {
                    Ldut[i] = delFL;
                }
                else
                {
                    Ldut[i] = TEMP[0];
                    freqPower = freqAdjusted[i];
                    Ldut[i] = Ldut[i] + TEMP[1] * freqPower;
                    freqPower = freqPower * freqAdjusted[i];
                    Ldut[i] = Ldut[i] + TEMP[2] * freqPower;
                    freqPower = freqPower * freqAdjusted[i];
                    Ldut[i] = Ldut[i] + TEMP[3] * freqPower;
                }
            }
            return Ldut;
        }

        /// <summary>
        /// Evaluates the same cubic over C0–C3. The all-zero fallback returns C0, which is again
        /// zero.
        /// </summary>
        private double[] polyCap(List<double> freqAdjusted)
        {
            int i;
            double freqPower;
            int n = freqAdjusted.Count;
            var Cdut = new double[n];

            double ctotal = _params[VnaEnum.StdParam.C0];
            var TEMP = new double[4];

            TEMP[0] = _params[VnaEnum.StdParam.C0];
            TEMP[1] = _params[VnaEnum.StdParam.C1];
            TEMP[2] = _params[VnaEnum.StdParam.C2];
            TEMP[3] = _params[VnaEnum.StdParam.C3];
            for (i = 0; i < n; i++)
            {
                if ((System.Math.Abs(TEMP[0]) + System.Math.Abs(TEMP[1]) + System.Math.Abs(TEMP[2]) + System.Math.Abs(TEMP[3])) < double.Epsilon)
                {
                    Cdut[i] = ctotal;
                }
                else
                {
                    Cdut[i] = TEMP[0];
                    freqPower = freqAdjusted[i];
                    Cdut[i] = Cdut[i] + TEMP[1] * freqPower;
                    freqPower = freqPower * freqAdjusted[i];
                    Cdut[i] = Cdut[i] + TEMP[2] * freqPower;
                    freqPower = freqPower * freqAdjusted[i];
                    Cdut[i] = Cdut[i] + TEMP[3] * freqPower;
                }
            }
            return Cdut;
        }

        /// <summary>
        /// Uses the same LoadL0–LoadL3 polynomial as polyLineL. The two differ only in the all-zero
        /// fallback, where this one returns L0.
        /// </summary>
        private double[] polyLoadInd(List<double> freqAdjusted)
        {
            int i;
            double freqPower;
            int n = freqAdjusted.Count;
            var Ldut = new double[n];

            double inductance = _params[VnaEnum.StdParam.L0];
            var TEMP = new double[4];

            TEMP[0] = _params[VnaEnum.StdParam.LoadL0];
            TEMP[1] = _params[VnaEnum.StdParam.LoadL1];
            TEMP[2] = _params[VnaEnum.StdParam.LoadL2];
            TEMP[3] = _params[VnaEnum.StdParam.LoadL3];
            for (i = 0; i < n; i++)
            {
                if ((System.Math.Abs(TEMP[0]) + System.Math.Abs(TEMP[1]) + System.Math.Abs(TEMP[2]) + System.Math.Abs(TEMP[3])) < Double.Epsilon)
                {
                    Ldut[i] = inductance;
                }
                else
                {
                    Ldut[i] = TEMP[0];
                    freqPower = freqAdjusted[i];
                    Ldut[i] = Ldut[i] + TEMP[1] * freqPower;
                    freqPower = freqPower * freqAdjusted[i];
                    Ldut[i] = Ldut[i] + TEMP[2] * freqPower;
                    freqPower = freqPower * freqAdjusted[i];
                    Ldut[i] = Ldut[i] + TEMP[3] * freqPower;
                }
            }
            return Ldut;
        }

        /// <summary>
        /// Returns exp(j·2ω·Delay/c) at each point, the phase of a round trip through the delay. A
        /// zero Delay gives 1 at every frequency.
        /// </summary>
        public override FloatComplex[] PhaseOut(List<double> freqAdjusted)
        {
            int i;
            int n = freqAdjusted.Count;
            var TEMP = new FloatComplex[n];

            double delFL = _params[VnaEnum.StdParam.Delay];

            for (i = 0; i < n; i++)
            {
                double omega = 2.0 * System.Math.PI * freqAdjusted[i];
                double w0WF = omega / SpeedOfLight;
                double phi = w0WF * delFL * 2.0;
                TEMP[i] = new FloatComplex(0.0, phi);
                TEMP[i] = CMath.NMathFunctions.Exp(TEMP[i]);
            }
            return TEMP;
        }

        /// <summary>
        /// True when Delay is non-zero or Z0 is anything other than exactly 50.
        /// </summary>
        public override bool IsComplexModel()
        {
            if (_params[VnaEnum.StdParam.Delay] != 0 || _params[VnaEnum.StdParam.Z0] != 50.0)
                return true;
            else
                return false;
        }
    }
}
