using System.Collections.Generic;
using static ZENDARO.Core.Ham.DspConst;
using ZENDARO.VnaApp.CMath;

namespace ZENDARO.VnaApp.Calibrations.Core
{
    /// <summary>
    /// CalibrationSharedBuffers are prefilled arrays of values used
    ///     typically by calibration types which apply the same values
    ///     to multiple standards.
    /// </summary>
    internal class CalSharedBuffers
    {
        internal List<double> m_Freq;
        internal List<double> _freqIndexes;
        internal int[] m_freqMap;
        internal List<double> m_FreqAdjusted; // to store the calibration frequency, this is the adjusted duplicated trace frequency.

        /// <summary>
        /// Copies the frequencies and builds an identity map (entry i maps to i). For example,
        /// three frequencies give the map {0, 1, 2}. _freqIndexes and m_FreqAdjusted are left
        /// untouched.
        /// </summary>
        internal void Init(List<double> freqs)
        {
            var numFreqs = freqs.Count;

            m_Freq = new List<double>(numFreqs);
            for (int i = 0; i < numFreqs; i++)
            {
                m_Freq.Add(freqs[i]);
            }

            m_freqMap = new int[numFreqs];
            for (var i = 0; i < numFreqs; i++)
            {
                m_freqMap[i] = i;
            }
        }
    }
}
