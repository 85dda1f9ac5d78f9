/*
 * Answers hardware queries for the emulated instrument with values derived from the shared sweep
 * settings or from fixed constants. The sweep frequency list follows SweepConfig, the band-switch
 * and factory lists use fixed tables, and IF gain and factory calibration queries return
 * zero-filled or empty data.
 */
using System;
using System.Collections.Generic;
using ZENDARO.VnaHam.ManagedDspTypes;

namespace ZENDARO.Ham.Vna
{
    internal class FakedHamQuery : IHamQuery
    {
        #region IHamQuery Members

        public void GetFrequencyList(ref DspConst.FREQ_LIST rtnList)
        {
            double startFreq = FakeSweepConfigStruct.GetInstance().StartFrequency;
            double stopFreq = FakeSweepConfigStruct.GetInstance().StopFrequency;
            int numPoints = (int)FakeSweepConfigStruct.GetInstance().NumberOfPoints;
            // Rounds the step up, unlike the nearest rounding in SetConfiguration: start 0, stop
            // 10 and 4 points give step 4 and frequencies 0, 4, 8 and 10, since the last point is
            // set to stopFreq. With 0 points the final assignment throws IndexOutOfRangeException.
            double frequencyStep = Math.Ceiling((stopFreq - startFreq) / (numPoints - 1));
            rtnList.Freq = new double[numPoints];
            for (int i = 0; i < numPoints - 1; i++)
            {
                rtnList.Freq[i] = startFreq + frequencyStep * i;
            }
            rtnList.Freq[numPoints - 1] = stopFreq;
        }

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
            // Fixed count used by both the factory frequency list and the factory IF gain data.
            numPoints = 530;
        }

        /// <summary>
        /// The factory points run evenly over the band-switch table's range.
        /// </summary>
        public void GetFactoryFrequencyList(ref DspConst.FREQ_LIST rtnList)
        {
            var bands = new DspConst.BND_SW_FREQ_LIST();
            GetBandswitchFrequencyList(ref bands);
            uint numPoints = 0;
            GetFactoryNumPoints(ref numPoints);
            rtnList.Freq = new double[numPoints];
            for (int i = 0; i < numPoints; i++)
            {
                // Linear spacing from the first band edge to the last: with 530 points, point 0 is
                // 34374999 and point 529 is 6000000000.
                rtnList.Freq[i] = bands.Freq[0] + (bands.Freq[bands.NumBands - 1] - bands.Freq[0]) * i / (numPoints - 1);
            }
        }

        /// <summary>
        /// No IF gain correction: a zero byte per point for each of the ports A and B.
        /// </summary>
        public void GetFactoryIFGainCalibrationData(ref List<byte>[] ifGainData)
        {
            uint numPoints = 0;
            GetFactoryNumPoints(ref numPoints);
            GetIFGainCalibrationData(ref ifGainData, (int)numPoints);
        }

        public void GetIFGainCalibrationData(ref List<byte>[] ifGainData, int numOfPts)
        {
            ifGainData = new[] { new List<byte>(new byte[numOfPts]), new List<byte>(new byte[numOfPts]) };
        }

        public double GetIFFrequency()
        {
            // Fixed IF frequency reported for the emulated hardware.
            return 300000.0;
        }

        /// <summary>
        /// There is no stored factory calibration.
        /// </summary>
        public byte[] GetFactoryDefaultCalibration(ref int numBytesRead)
        {
            numBytesRead = 0;
            return new byte[0];
        }

        #endregion
    }

}
