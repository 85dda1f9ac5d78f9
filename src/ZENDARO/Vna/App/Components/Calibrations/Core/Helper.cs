using System.Collections.Generic;
using ZENDARO.Common;
using static ZENDARO.Core.MTEnum;
using ZENDARO.VnaApp.CMath;
namespace ZENDARO.Vna.App.Components.Calibrations.Core
{
    /// <summary>
    /// Phase helpers for group delay. Every routine reads element 0 before its loop, so an empty
    /// input list throws instead of returning an empty result.
    /// </summary>
    public static class Helper
    {
        #region GroupDelay related methods

        /// <summary>
        /// The phase unwrapping rountine based on the paper below. 
        /// Please refer to the paper for further understanding.
        /// A fast phase unwrapping algorithm for interferometric applications
        /// C.V. Jakowatz, Jr. and D.E. Wahl, 
        /// P. 2855, Vol. 27, No. 18/OPTICS LETTERS / September 15, 2002.
        /// </summary>
        /// <param name="datain"></param>
        /// <param name="phaseU">returned unwrapped phase in radian</param>
        public static void unwrap_dj_fast_rad(List<FloatComplex> datain, List<double> phaseU)
        {
            // Each step takes the difference of two Arg() values, which is the phase step to the
            // next point. A step over pi or under -pi is taken as a wrap and corrected by 2*pi, so
            // a real phase change of more than pi between adjacent points is lost.
            int nPts = datain.Count;
            // phaseU is cleared and refilled, and it ends with the same count as datain. The
            // caller owns the list.
            phaseU.Clear();
            phaseU.Add((double)datain[0].Arg());
            for (int ii = 1; ii < nPts; ii++)
            {
                // The step compares the raw phases of ii and ii-1, not the unwrapped ones.
                // Example: raw phases 3.0 and -3.0 give a diff of -6.0, which is below -pi, so
                // 2*pi is added and the step becomes about +0.28.
                double phaseDiff = datain[ii].Arg()- datain[ii - 1].Arg();
                double unwrap = phaseU[ii - 1] + phaseDiff;
                const double pi = System.Math.PI;
                const double pi2 = 2 * pi;
                // if phase difference is greater than pi, then need to subtract 2pi from unwrapped phase.
                if (phaseDiff > pi)
                {
                    // This is the same as unwrap - 2*pi, written out so that each branch reads as
                    // one formula.
                    unwrap = phaseU[ii - 1] - pi2 + phaseDiff;
                }
                    // if phase difference is less than -pi, then we need to increase unwrapped phase by 2pi
                else if (phaseDiff < -pi)
                {
                    unwrap = phaseU[ii - 1] + pi2 + phaseDiff;
                }
                // store unwrapped phase
                phaseU.Add(unwrap);
            }
        }

        /// <summary>
        /// The difference between the start and the stop of the unwrapped phase.
        /// </summary>
        /// <param name="datain"></param>
        /// <returns></returns>
        public static double DeltaSumOfUnwrapRad(List<FloatComplex> datain)
        {
            // This returns the unwrapped end phase minus the start phase without building the
            // list. For one point it returns 0.
            int nPts = datain.Count;
            double delta;

            double previousPhase = datain[0].Arg();
            double deltaSum = 0;
            for (int ii = 1; ii < nPts; ii++)
            {
                double phase = datain[ii].Arg();
                delta = phase - previousPhase;
                previousPhase = phase;
                const double pi = System.Math.PI;
                const double pi2 = 2 * pi;
                // if phase difference is greater than pi, then we need to subtract 2pi from delta
                if (delta > pi)
                {
                    // Only one 2*pi correction is applied, and that is enough because the
                    // difference of two Arg() values stays in (-2*pi, 2*pi) when Arg() returns
                    // values in (-pi, pi].
                    delta -= pi2;
                }
                    // if phase difference is less than -pi, then we need to add 2pi to delta
                else if (delta < -pi)
                {
                    delta += pi2;
                }
                deltaSum += delta;
            }
            return deltaSum;
        }

        /// <summary>
        /// The sum of the unwrapped phase.
        /// </summary>
        /// <param name="datain"></param>
        /// <returns></returns>
        public static double SumOfUnwrapFastRad(List<FloatComplex> datain)
        {
            // The sum includes the first point's phase, so it matches the sum of the
            // unwrap_dj_fast_rad output, not the sum of the steps.
            int nPts = datain.Count;
            double delta, unwrap;

            double previousPhase = datain[0].Arg();
            double phase = previousPhase;
            double unwrapPhase = previousPhase;
            double sum = previousPhase;
            for (int ii = 1; ii < nPts; ii++)
            {
                phase = datain[ii].Arg();
                delta = phase - previousPhase;
                previousPhase = phase;
                unwrap = unwrapPhase + delta;
                const double pi = System.Math.PI;
                const double pi2 = 2 * pi;
                // if phase difference is greater than pi, then we need to subtract 2pi from unwrapped phase.
                if (delta > pi)
                {
                    unwrap = unwrapPhase - pi2 + delta;
                }
                    // if phase difference is less than -pi, then we need to increase unwrapped phase by 2pi
                else if (delta < -pi)
                {
                    unwrap = unwrapPhase + pi2 + delta;
                }
                // The running unwrapped phase must carry forward. Resetting it to the raw phase
                // would drop earlier 2*pi corrections.
                unwrapPhase = unwrap;
                sum += unwrap;
            }
            return sum;
        }


        /// <summary>
        /// This is a plain sum of the wrapped phases with no unwrapping. An empty list gives 0.
        /// </summary>
        public static double SumOfPhase(List<FloatComplex> datain)
        {
            int nPts = datain.Count;
            double sum = 0;
            for (int ii = 0; ii < nPts; ii++)
            {
                sum += datain[ii].Arg();
            }
            return sum;
        }



        /// <summary>
        /// The phase unwrapping rountine based on the paper below. 
        /// Please refer to the paper for further understanding.
        /// A fast phase unwrapping algorithm for interferometric applications
        /// C.V. Jakowatz, Jr. and D.E. Wahl, 
        /// P. 2855, Vol. 27, No. 18/OPTICS LETTERS / September 15, 2002.
        /// </summary>
        /// <param name="datain"></param>
        /// <param name="phaseU">returned unwrapped phase in radian</param>
        public static void unwrap_dj_fast(List<FloatComplex> datain, List<double> phaseU)
        {
            // This is the same as unwrap_dj_fast_rad, with a second pass that converts every value
            // to degrees.
            int nPts = datain.Count;
            phaseU.Clear();
            phaseU.Add((double)datain[0].Arg());
            for (int ii = 1; ii < nPts; ii++)
            {
                double phaseDiff = datain[ii].Arg()- datain[ii - 1].Arg();
                double unwrap = phaseU[ii - 1] + phaseDiff;
                const double pi = System.Math.PI;
                const double pi2 = 2 * pi;
                // if phase difference is greater than pi, then need to subtract 2pi from unwrapped phase.
                if (phaseDiff > pi)
                {
                    unwrap = phaseU[ii - 1] - pi2 + phaseDiff;
                }
                    // if phase difference is less than -pi, then we need to increase unwrapped phase by 2pi
                else if (phaseDiff < -pi)
                {
                    unwrap = phaseU[ii - 1] + pi2 + phaseDiff;
                }
                // store unwrapped phase
                phaseU.Add(unwrap);
            }
            // Unwrapping must finish in radians first, because the pi thresholds above assume
            // radians. Converting per point earlier would mix units in phaseU[ii - 1].
            for (int ii = 0; ii < nPts; ii++)//convert to deg
            {
                phaseU[ii] = phaseU[ii] * 180 / System.Math.PI;
            }
        }

        /// <summary>
        /// The delta parameter is not read. Input and output are in the same angular unit, and the
        /// pi thresholds mean that unit must be radians.
        /// </summary>
        public static void unwrap_dj(DoubleVector phasein, out DoubleVector phaseU, double delta)
        {
            int nPts = phasein.Length;
            phaseU = new DoubleVector(nPts);
            DoubleVector phaseDiff = new DoubleVector(nPts);

            phaseU[0] = phasein[0];

            //Step 6. for k = 2 : m 
            for (int ii = 1; ii < nPts; ii++)
            {
                //Step 7. uU(k) = uX(k)-uX(k-1);
                phaseDiff[ii] = phasein[ii] - phasein[ii - 1];
                //Step 8. pU(k) = pU(k-1)+uU(k);
                phaseU[ii] = phaseU[ii - 1] + phaseDiff[ii];
                //Step 9. if uU(k) > pi;
                if (phaseDiff[ii] > System.Math.PI)
                {
                    //Step 10. pU(k) = pU(k-1) - 2*pi + (uX(k)-uX(k-1));
                    phaseU[ii] = phaseU[ii - 1] - 2 * System.Math.PI + phaseDiff[ii];
                }
                //Step 11. else if uU(k) < -pi;
                else if (phaseDiff[ii] < -System.Math.PI)
                {
                    //Step 12. pU(k) = pU(k-1) + 2*pi + (uX(k)-uX(k-1));
                    phaseU[ii] = phaseU[ii - 1] + 2 * System.Math.PI + phaseDiff[ii];
                }
                //Step 13. end if;
                //Step 14. end for;
            }
        }


        //////////  group delay related phase unwrap routine /////////////
        public static void unwrap_dj(List<double> phasein, out List<double> phaseU, double delta)
        {
            // The list version does the same steps as the DoubleVector version. The tentative
            // value is added first and then overwritten in place when a wrap is found.
            int nPts = phasein.Count;
            phaseU = new List<double>(nPts);
            phaseU.Add(phasein[0]);
            //Step 6. for k = 2 : m 
            for (int ii = 1; ii < nPts; ii++)
            {
                //Step 7. uU(k) = uX(k)-uX(k-1);
                double phaseDiff = phasein[ii] - phasein[ii - 1];
                //Step 8. pU(k) = pU(k-1)+uU(k);
                phaseU.Add(phaseU[ii - 1] + phaseDiff);
                //Step 9. if uU(k) > pi;
                if (phaseDiff > System.Math.PI)
                {
                    //Step 10. pU(k) = pU(k-1) - 2*pi + (uX(k)-uX(k-1));
                    phaseU[ii] = phaseU[ii - 1] - 2 * System.Math.PI + phaseDiff;
                }
                //Step 11. else if uU(k) < -pi;
                else if (phaseDiff < -System.Math.PI)
                {
                    //Step 12. pU(k) = pU(k-1) + 2*pi + (uX(k)-uX(k-1));
                    phaseU[ii] = phaseU[ii - 1] + 2 * System.Math.PI + phaseDiff;
                }
                //Step 13. end if;
                //Step 14. end for;
            }
        }

        /// <summary>
        /// Each frequency is scaled in place by sqrt(|dielectric - (cutoff/f)^2|). Example: cutoff
        /// 6, f 10 and dielectric 1 give 10*sqrt(1-0.36) = 8. A frequency of 0 divides by zero and
        /// gives Infinity or NaN.
        /// </summary>
        public static void AdjustWGFreq(List<double> rotFreq, double cutoffFreq, double dielectric)
        {
            int count = rotFreq.Count;
            for (int i = 0; i < count; i++)
            {
                double fc_div_fsWGDelay = cutoffFreq / rotFreq[i];
                double fc_div_fsWGDelay_Squared = fc_div_fsWGDelay * fc_div_fsWGDelay;
                // Abs keeps Sqrt off negative values when f is below the cutoff for the given
                // dielectric.
                double erDiffAbsValue = System.Math.Abs(dielectric - fc_div_fsWGDelay_Squared);
                rotFreq[i] = rotFreq[i] * System.Math.Sqrt(erDiffAbsValue);
            }
        }

        #endregion
    }
}
