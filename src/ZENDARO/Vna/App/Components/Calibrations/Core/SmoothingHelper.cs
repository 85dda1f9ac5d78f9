/*
 * Smooths one complex point by multiplying each buffer entry by the matching window weight and
 * summing. The magnitude is the window-weighted sum of the first buffer in every overload. The
 * phase is a weighted sum of phases passed through Helper.unwrap_dj, a phase the caller supplies,
 * or zero in the group-delay forms. The result is built in polar form and narrowed to single
 * precision.
 */
using System;
using System.Collections.Generic;
using ZENDARO.VnaApp.CMath;

namespace ZENDARO.Vna.App.Components.Calibrations.Core
{
    internal static class SmoothingHelper
    {
        internal static FloatComplex CalculateSmoothing(List<double> smthMagBuffer, List<double> smthPhaseBuffer, List<double> smthWindow)
        {
            double PI = Math.PI;
            double tmpMag = 0, tmpPhase = 0;

            // The window must have at least as many entries as the buffer, or the indexer throws.
            // For example, magnitudes [1,2,3] with window [0.25,0.5,0.25] give 0.25+1+0.75 = 2,
            // and an empty buffer gives 0.
            for (int i = 0; i < smthMagBuffer.Count; i++)
            {
                tmpMag = tmpMag + smthMagBuffer[i] * smthWindow[i];
            }
            List<double> unsphase;
            Helper.unwrap_dj(smthPhaseBuffer, out unsphase, PI);
            for (int i = 0; i < smthPhaseBuffer.Count; i++)
            {
                tmpPhase = tmpPhase + unsphase[i] * smthWindow[i];
            }
            return FloatComplex.FromPolar(Convert.ToSingle(tmpMag), Convert.ToSingle(tmpPhase));
        }
        internal static FloatComplex CalculateSmoothing(List<double> smthMagBuffer, List<double> smthPhaseBuffer, List<double> smthWindow, double thisPhase)
        {
            double tmpMag = 0;

            for (int i = 0; i < smthMagBuffer.Count; i++)
            {
                tmpMag = tmpMag + smthMagBuffer[i] * smthWindow[i];
            }
           
            return FloatComplex.FromPolar(Convert.ToSingle(tmpMag), Convert.ToSingle(thisPhase));
        }

        internal static FloatComplex CalculateGDSmoothing(List<double> smthRealBuffer, List<double> smthImagBuffer, List<double> smthWindow)
        {
            double tmpMag = 0;
            for (int i = 0; i < smthRealBuffer.Count; i++)
            {
                tmpMag = tmpMag + smthRealBuffer[i] * smthWindow[i];
            }
            var tmpPhase = 0;
            return FloatComplex.FromPolar(Convert.ToSingle(tmpMag), Convert.ToSingle(tmpPhase));
        }
        internal static FloatComplex CalculateGDSmoothing(List<double> smthRealBuffer, List<double> smthImagBuffer, List<double> smthWindow,double previousPhase)
        {
           return  CalculateGDSmoothing(smthRealBuffer, smthImagBuffer, smthWindow);
            
        }
 
    }
}
