/*
 * Read-back queries that mostly fill ref parameters: frequency lists, the DAC value, point counts
 * and IF gain calibration bytes. GetIFFrequency returns its value directly.
 * GetFactoryDefaultCalibration returns a byte array and reports its length through numBytesRead.
 */
using System.Collections.Generic;
using ZENDARO.VnaHam.ManagedDspTypes;

namespace ZENDARO.Ham.Vna
{
    public interface IHamQuery
    {
        void GetFrequencyList(ref DspConst.FREQ_LIST rtnList);
        void GetFactoryFrequencyList(ref DspConst.FREQ_LIST rtnList);
        void GetBandswitchFrequencyList(ref DspConst.BND_SW_FREQ_LIST rtnList);
        void GetFreqRefDAC(ref ushort dacVal);
        void GetFactoryNumPoints(ref uint numPoints);
        void GetFactoryIFGainCalibrationData(ref List<byte>[] ifGainData);
        void GetIFGainCalibrationData(ref List<byte>[] ifGainData, int numOfPts);
        double GetIFFrequency();
        byte[] GetFactoryDefaultCalibration(ref int numBytesRead);
    }
}
