/*
 * Answers hardware queries through the shared hardware interface. These cover frequency lists with
 * built-in fallbacks, factory point counts, IF gain calibration bytes split per receiver channel,
 * the raw IF gain ratio struct, the IF frequency and the factory calibration image. Which
 * instrument is configured decides both the byte layout of the IF gain data and the available
 * operations. Several methods fill caller variables by reference and leave them untouched when the
 * hardware read fails.
 */
using System;
using ZENDARO.Configurable;
using ZENDARO.VnaHam;
using ZENDARO.VnaHam.ManagedDspTypes;
using SonicHWLib;
using SonicHWLib.SonicVnaCommon;
using System.Collections.Generic;

namespace ZENDARO.Ham.Vna
{
   internal class SonicHamQuery : IHamQuery
   {
      readonly ISonicHW _sonicHw;
      public SonicHamQuery()
      {
         _sonicHw = SonicHWLibFactory.GetSonicHwInterface();
      }

      #region IHamQuery Members
      /// <summary>
      /// On success the hardware fills rtnList.Freq in place. On failure it is replaced with a
      /// fixed three-point list.
      /// </summary>
      public void GetFrequencyList(ref DspConst.FREQ_LIST rtnList)
      {
         if (!_sonicHw.GetFrequencyList(QueriableDataEnum.HWSweepFrequencyList, ref rtnList.Freq))
         {
            rtnList.Freq = new double[3];
            rtnList.Freq[0] = 1985503876.0;
            rtnList.Freq[1] = 2001000000.0;
            rtnList.Freq[2] = 2016496124.0;
         }
      }
      /// <summary>
      /// On failure the factory list falls back to a single fixed frequency. The band-switch query
      /// below does the same.
      /// </summary>
      public void GetFactoryFrequencyList(ref DspConst.FREQ_LIST rtnList)
      {
         if (!_sonicHw.GetFrequencyList(QueriableDataEnum.FactoryCalFrequencyList, ref rtnList.Freq))
         {
            rtnList.Freq = new double[1];
            rtnList.Freq[0] = 2001000000.0;
         }
      }
      public void GetBandswitchFrequencyList(ref DspConst.BND_SW_FREQ_LIST rtnList)
      {
         if (!_sonicHw.GetFrequencyList(QueriableDataEnum.BandSwitchFrequencyList, ref rtnList.Freq))
         {
            rtnList.Freq = new double[1];
            rtnList.Freq[0] = 2001000000.0;
         }
      }
      public void GetFreqRefDAC(ref ushort dacVal)
      {
         _sonicHw.GetFRefCalValue(ref dacVal);
      }
      #endregion

      /// <summary>
      /// numPoints keeps the caller's value if the configuration read fails. Callers that pass 0
      /// then get 0.
      /// </summary>
      public void GetFactoryNumPoints(ref uint numPoints)
      {
         var hwConfig = new InstrumentConfiguration();
         if (!_sonicHw.GetInstrumentConfiguration(ref hwConfig)) return;
         numPoints = hwConfig.FactoryConfig.NumPoints;
      }

      /// <summary>
      /// Reads the factory IF gain bytes for the factory point count N. If that count reads as 0,
      /// numBytes is 0, nothing is read into the lists and all of them stay empty.
      /// </summary>
      public void GetFactoryIFGainCalibrationData(ref List<byte>[] ifGainData)
      {
         uint numSweepPoints = 0;
         GetFactoryNumPoints(ref numSweepPoints);

         int numBytes;
         if (SystemConfigurable.InstrumentName == InstrumentEnum.TTR)
         {
            numBytes = (int)numSweepPoints * 3 * 2; // 3 ports, 2 bytes per port per point
            ifGainData = new List<byte>[6]; // one port each for A, B, and R
            ifGainData[0] = new List<byte>((int)numSweepPoints);
            ifGainData[1] = new List<byte>((int)numSweepPoints);
            ifGainData[2] = new List<byte>((int)numSweepPoints);
            ifGainData[3] = new List<byte>((int)numSweepPoints);
            ifGainData[4] = new List<byte>((int)numSweepPoints);
            ifGainData[5] = new List<byte>((int)numSweepPoints);
             
            var rawData = new byte[numBytes];
            _sonicHw.ReadRegisterData(QueriableDataEnum.FactoryIFGainCalData, ref rawData, ref numBytes);

            // TTR data is laid out in six contiguous blocks of N bytes, and byte i goes to list
            // i/N. With N = 201, bytes 0 to 200 fill list 0 and bytes 1005 to 1205 fill list 5.
            // The loop bound is numBytes as updated by the read.
            for (var i = 0; i < numBytes; ++i)
            {
               ifGainData[i/numSweepPoints].Add(rawData[i]);
            }
         }
         else
         {
            numBytes = (int)numSweepPoints * 2; // 2 ports, 1 byte per port per point
            ifGainData = new List<byte>[2]; // one port each for A, and B
            ifGainData[0] = new List<byte>((int)numSweepPoints);
            ifGainData[1] = new List<byte>((int)numSweepPoints);

            var rawData = new byte[numBytes];
            _sonicHw.ReadRegisterData(QueriableDataEnum.FactoryIFGainCalData, ref rawData, ref numBytes);

            // Other instruments interleave the two channels byte by byte. Even offsets go to list
            // 0 and odd offsets to list 1, so bytes 0,1 form point 0 and bytes 2,3 form point 1.
            for (var i = 0; i < numBytes; i += 2)
            {
               ifGainData[0].Add(rawData[i]);
               ifGainData[1].Add(rawData[i + 1]);
            }
         }
      }

      /// <summary>
      /// Same layout as the factory read above, but the point count comes from the caller. It reads
      /// the current calibration rather than the factory one.
      /// </summary>
      public void GetIFGainCalibrationData(ref List<byte>[] ifGainData, int numOfPts)
      {
         int numBytes; // number of bytes per port

         if (SystemConfigurable.InstrumentName == InstrumentEnum.TTR)
         {
            numBytes = numOfPts * 3 * 2; // 3 ports, 2 byte per port per point
            ifGainData = new List<byte>[6]; // one port each for A, B, and R
            ifGainData[0] = new List<byte>(numOfPts);
            ifGainData[1] = new List<byte>(numOfPts);
            ifGainData[2] = new List<byte>(numOfPts);
            ifGainData[3] = new List<byte>(numOfPts);
            ifGainData[4] = new List<byte>(numOfPts);
            ifGainData[5] = new List<byte>(numOfPts);

            var rawData = new byte[numBytes];
            _sonicHw.ReadRegisterData(QueriableDataEnum.IFGainCalData, ref rawData, ref numBytes);

            for (var i = 0; i < numBytes; i++)
            {
               ifGainData[i/numOfPts].Add(rawData[i]);
            }
         }
         else
         {
            numBytes = numOfPts * 2; // 2 ports, 1 byte per port per point
            ifGainData = new List<byte>[2]; // one port each for A, and B
            ifGainData[0] = new List<byte>(numOfPts);
            ifGainData[1] = new List<byte>(numOfPts);

            var rawData = new byte[numBytes];
            _sonicHw.ReadRegisterData(QueriableDataEnum.IFGainCalData, ref rawData, ref numBytes);

            for (var i = 0; i < numBytes; i += 2)
            {
               ifGainData[0].Add(rawData[i]);
               ifGainData[1].Add(rawData[i + 1]);
            }
         }
      }

      /// <summary>
      /// The two named instruments throw. For the rest, up to sizeof(IFCalGainRatioData) bytes are
      /// read and copied byte by byte into the caller's struct while it is pinned. The copy stops
      /// at the byte count the read reports. If the read fails, gainRatioData is left as passed in.
      /// </summary>
      public unsafe void GetFactoryIFGainRatioValues(ref DspConst.IFCalGainRatioData gainRatioData)
      {
         if(SystemConfigurable.InstrumentName == InstrumentEnum.ME7808A || SystemConfigurable.InstrumentName == InstrumentEnum.E5061B) throw new NotImplementedException();
         var numBytes = sizeof(DspConst.IFCalGainRatioData);
         var rawData = new byte[numBytes];
         if (_sonicHw.ReadRegisterData(QueriableDataEnum.IFGainRatioVals, ref rawData, ref numBytes))
         {
            fixed (DspConst.IFCalGainRatioData* ir200Ptr = &gainRatioData)
            {
               var p = (byte*)ir200Ptr;
               for (var i = 0; i < numBytes; ++i)
               {
                  *p = rawData[i];
                  p++;
               }
            }
         }
      }

      /// <summary>
      /// ME7808A always uses 200 kHz. Other instruments use 400 kHz on revision 2 hardware and 300
      /// kHz otherwise.
      /// </summary>
      public double GetIFFrequency()
      {
         if (SystemConfigurable.InstrumentName == InstrumentEnum.ME7808A) return 200000.0;
         return _sonicHw.IsRev2HW ? 400000.0 : 300000.0;
      }

      /// <summary>
      /// Requires the hardware interface to also implement ISonicHWSystem, otherwise the cast
      /// throws. numBytesRead is filled by the read.
      /// </summary>
      public byte[] GetFactoryDefaultCalibration(ref int numBytesRead)
      {
         var hwSystem = (ISonicHWSystem)_sonicHw;
         return hwSystem.ReadFactoryCal(ref numBytesRead);
      }

      /// <summary>
      /// Same pattern as GetFactoryNumPoints, but reads the active sweep configuration's point
      /// count instead of the factory one.
      /// </summary>
      void GetCurrentNumSweepPoints(ref uint numPoints)
      {
         var hwConfig = new InstrumentConfiguration();
         if (!_sonicHw.GetInstrumentConfiguration(ref hwConfig)) return;
         numPoints = hwConfig.SweepConfig.baseConfig.NumberOfPoints;
      }
   }
}
