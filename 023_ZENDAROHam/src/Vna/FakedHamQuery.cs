using System;
using ZENDARO.VnaHam.ManagedDspTypes;

namespace ZENDARO.Ham.Vna
{
    internal class FakedHamQuery : IHamQuery
    {
        #region IHamQuery Members

        /// <summary>
        /// Rounds the step up instead of to the nearest integer: 0 to 10 with 4 points gives step 4
        /// and the list 0, 4, 8, 10. The last entry is always forced to stopFreq.
        /// </summary>
        public void GetFrequencyList(ref DspConst.FREQ_LIST rtnList)
        {
            double startFreq = FakeSweepConfigStruct.GetInstance().StartFrequency;
            double stopFreq = FakeSweepConfigStruct.GetInstance().StopFrequency;
            int numPoints = (int)FakeSweepConfigStruct.GetInstance().NumberOfPoints;
            double frequencyStep = Math.Ceiling((stopFreq - startFreq) / (numPoints - 1));
            rtnList.Freq = new double[numPoints];
            for (int i = 0; i < numPoints - 1; i++)
            {
                rtnList.Freq[i] = startFreq + frequencyStep * i;
            }
            rtnList.Freq[numPoints - 1] = stopFreq;
        }

        /// <summary>
        /// Returns a fixed table of 9 band edges, independent of the stored sweep setup.
        /// </summary>
        public void GetBandswitchFrequencyList(ref DspConst.BND_SW_FREQ_LIST rtnList)
        {
            rtnList.NumBands = 9;
            rtnList.Freq = new Double[rtnList.NumBands];
            rtnList.Freq[0] = 34374999.0;
            rtnList.Freq[1] = 137499999.0;
            rtnList.Freq[2] = 274999999.0;
            rtnList.Freq[3] = 549999999.0;
            rtnList.Freq[4] = 1099999999.0;
            rtnList.Freq[5] = 2199999999.0;
            rtnList.Freq[6] = 3999999999.0;
            rtnList.Freq[7] = 4399999999.0;
            rtnList.Freq[8] = 6000000000.0;
        }

        public void GetFreqRefDAC(ref UInt16 dacVal)
        {
            dacVal = 0;
        }

        public void GetFactoryNumPoints(ref UInt32 numPoints)
        {
            numPoints = 530;
        }

        #endregion
    }

}
