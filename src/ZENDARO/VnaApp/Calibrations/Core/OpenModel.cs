using System;
using System.Collections.Generic;
using ZENDARO.VnaApp.CMath;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaApp.Calibrations.Core
{
    /// <summary>
    /// Calkit open model
    /// </summary>
    internal class OpenModel: CalStandardModel
    {
        /// <summary>
        /// Number of parameters
        /// </summary>
        private const int NumOfParams = 5;

        /// <summary>
        /// Speed of light in m/s
        /// </summary>
        private const double SpeedOfLight = 2.99792458e8;

        /// <summary>
        /// Constructor
        /// </summary>
        public OpenModel()
		{
            // The open's length is stored under L0, and the parser's "length" value is expected to
            // map there.
            _params = new Dictionary<StdParam, double>(NumOfParams)
            { 
                {StdParam.L0, 0.0},
                {StdParam.C0, 0.0},
                {StdParam.C1, 0.0},
                {StdParam.C2, 0.0},
                {StdParam.C3, 0.0}
            };
        }

        /// <summary>
        /// Coefficients are insentive to the absolute number 
        /// of frequency points used in the sweep. The first
        /// thing done in this function is to correct our selection
        /// of frequencies based on the maximum available frequency.
        /// The actual data (the S-parameters) are then modification using
        /// this function and an expected standard.
        /// Modified measured data
        /// </summary>
        /// <param name="freqAdjusted">Adjusted frequency points</param>
        /// <returns></returns>
        public override FloatComplex[] ModelOut(List<double> freqAdjusted)
        {
            // Measured characterisation data overrides the polynomial model completely.
            if(CharacterizedData)
            {
                return Model.ToArray();
            }

            int numOfPoints = freqAdjusted.Count;
            var s11OpenTemp = new FloatComplex[numOfPoints];
            double w;
            double fDelay;
            double phase;
            double capacitance;
            double phaseLength = _params[StdParam.L0];
            // Impedance is normalised: the capacitor reactance is scaled by RefImpedance against a
            // unit z0.
            double z0 = 1.0;
            var capParams = new []{ _params[StdParam.C0], 
                                                        _params[StdParam.C1],
                                                        _params[StdParam.C2],
                                                        _params[StdParam.C3]
                                                       };

            for (int i = 0; i < numOfPoints; i++)
            {
                w = 2 * Math.PI * freqAdjusted[i];
                fDelay = w / SpeedOfLight;

                // Capacitance is the cubic C0 + C1·f + C2·f² + C3·f³, built from running powers of
                // f.
                capacitance = capParams[0];
                var freqPower = freqAdjusted[i];
                capacitance += capParams[1] * freqPower;

                freqPower *= freqAdjusted[i];
                capacitance += capParams[2] * freqPower;

                freqPower *= freqAdjusted[i];
                capacitance += capParams[3] * freqPower;

                // The reflection has unit magnitude with phase −2·(ωL/c + atan(ωCZ)). For example,
                // with C = 0 and L = 0.01 m at 1 GHz the phase is about −0.419 rad.
                phase = NMathFunctions.Atan2(w * capacitance * RefImpedance, z0);
                phase = -2.0 * (fDelay * phaseLength + phase);
                s11OpenTemp[i] = new FloatComplex(0.0, phase);
                s11OpenTemp[i] = NMathFunctions.Exp(s11OpenTemp[i]);
            }
            return s11OpenTemp;
        }

        /// <summary>
        /// Model output phase
        /// </summary>
        /// <param name="freqAdjusted">Freq adjusted</param>
        /// <returns>Phase of standards model</returns>
        public override FloatComplex[] PhaseOut(List<double> freqAdjusted)
        {
            int numOfPoints = freqAdjusted.Count;
            var s11OpenTemp = new FloatComplex[numOfPoints];
            double w;
            double fDelay;
            double phaseLength = _params[StdParam.L0];

            for (int i = 0; i < numOfPoints; i++)
            {
                w = 2 * Math.PI * freqAdjusted[i];
                fDelay = w / SpeedOfLight;

                // This gives only the positive round-trip delay phase 2ωL/c, with no capacitance
                // term, and the opposite sign from ModelOut.
                fDelay = 2 * fDelay * phaseLength;

                s11OpenTemp[i] = new FloatComplex(0.0, fDelay);
                s11OpenTemp[i] = NMathFunctions.Exp(s11OpenTemp[i]);
            }
            return s11OpenTemp;
        }

        /// <summary>
        /// Is complex model
        /// </summary>
        /// <returns>Is complex model</returns>
        public override bool IsComplexModel()
        {
            return false;
        }
    }
}
