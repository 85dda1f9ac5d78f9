/*
 * Runs a hardware self-test for the VNA and collects one result item per check. RunVnaSelfTest
 * captures the current sweep settings and selects reflection high-frequency mode. It then runs the
 * hardware power-supply, board-ID and EEPROM records, the keypad controller (skipped when
 * headless), the battery and the factory-band sweeps, and at the extended level adds random sweeps
 * and two temperature readings. Each check appends items to a shared list and clears the shared
 * SelfTestPassed flag on failure; the settings are restored and a pass/fail byte goes back to the
 * caller. The sweep configure methods store start, stop and point count in properties that the
 * sweep runners then read.
 */
namespace Vna_Self_Test
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using System.Threading;

    using SonicHWLib;
    using SonicHWLib.DebugOutput;
    using ZENDARO.Common.MessageCenters;
    using SonicHWLib.Sonic_uWaveVnaNios;

    /// <summary>
    /// One instance is shared through Instance, and its run state (item list, pass flag, sweep
    /// properties) outlives each call, so a second RunVnaSelfTest replaces what the first one
    /// built.
    /// </summary>
    class KH_SelfTests : IVnaSelfTestHW
    {
        //-----------------------------------------------------------------------------
        // Enum Definitions
        //-----------------------------------------------------------------------------
        private enum LockFailEnum : short
        {
            /// <summary>
            /// Bit flags in the lock-fail word a sweep reports; GetLockFailInfo tests each bit on
            /// its own, so several can be named at once, and bits 0x20 and 0x40 have no member and
            /// are ignored.
            /// </summary>
            PLL1LockFail = 0x01,
            PLL2LockFail = 0x02,
            PLL3LockFail = 0x04,
            IFLockFail = 0x08,
            PLLVRLockFail = 0x10,
            IntegratorError = 0x80
        } ;

        // Constants
        private const int MaxSelfTestInFpga = 11;
        private const int OUTPUT_POWER_HIGH = 2;
        /// <summary>
        /// Written to the hardware in ConfigureCommonSelfTestSweepSettings and passed again with
        /// every frequency list the sweep engine sends.
        /// </summary>
        private const uint m_outputPowerLevel = OUTPUT_POWER_HIGH;
        private const uint PASSED = 1;
        private const uint FAILED = 1;

        //-----------------------------------------------------------------------------
        // Class Variables
        //-----------------------------------------------------------------------------
        static KH_SelfTests _instance;
        private ISonicPeripheralControl _peripheralControl;
        private IHwPowerMonitor _hwPowerMonitor;
        private INiosHWControl _IOControl;
        private IVnaConfigurationDetailed _vnaConfig;
        /// <summary>
        /// Supplies both the headless flag read in the constructor and the OMAP temperature
        /// reading.
        /// </summary>
        private ISonicHW _sonicHw;
        /// <summary>
        /// Read once in the constructor, so it holds the headless state from the first use of
        /// Instance.
        /// </summary>
        private bool _isHeadlessMode;
        /// <summary>
        /// Replaced with a new list at the start of each RunVnaSelfTest; GetSelfTestResults copies
        /// whatever it holds, which is an empty list before the first run.
        /// </summary>
        private List<SelfTestConst.SelfTestItem> _selfTestItemList = new List<SelfTestConst.SelfTestItem>();
        /// <summary>
        /// Shared by the configure methods, which send the frequency list, and the sweep runners,
        /// which sweep it and read CurrentFrequencyList back when reporting a failing point.
        /// </summary>
        private SonicHWLib.Sonic_uWaveVnaNios.SweepEngineUtility _sweepEngine =
            new SonicHWLib.Sonic_uWaveVnaNios.SweepEngineUtility();


        /// <summary>
        /// Binds each interface field to the KH singletons or the factory; none of these fields is
        /// reassigned anywhere else in the class.
        /// </summary>
        public KH_SelfTests()
        {
            _IOControl = SonicHWLib.Sonic_uWaveVnaNios.KH_HWLib.Instance;
            _vnaConfig = SonicHWLib.Sonic_uWaveVnaNios.VnaConfiguration_KH.Instance;

            _hwPowerMonitor = SonicHWLib.SonicHWLibFactory.GetHwPowerMonitorInterface();
            _peripheralControl = SonicHWLib.SonicHWLibFactory.GetSonicPeripheralControlInterface();
            _sonicHw = SonicHWLib.SonicHWLibFactory.GetSonicHwInterface();
            _isHeadlessMode = _sonicHw.HeadlessMode;
        }

        /// <summary>
        /// Creates the instance on the first read and hands back that same object on every later
        /// read.
        /// </summary>
        public static KH_SelfTests Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new KH_SelfTests();
                }

                return _instance;
            }
        }

        /// <summary>
        /// Returns true on every path; the verdict goes to byteDataOut[0], 255 when every check
        /// passed and 0 otherwise, so the caller must pass an array of at least one byte. Only
        /// SELFTEST_LEVEL_EXTENDED adds the random sweep and temperature steps.
        /// </summary>
        public bool RunVnaSelfTest(SelfTestConst.SELF_TEST_LEVEL enumSelfTestLevel, ref byte[] byteDataOut)
        {
            SonicHWLib.Sonic_uWaveVnaNios.VnaSettingCaptureRestore VnaSettingCapture = SonicHWLib.Sonic_uWaveVnaNios.VnaSettingCaptureRestore.Instance;


            // Resetting the list and the flag here makes each run start empty and passing, with
            // any failing check then clearing the flag.
            _selfTestItemList = new List<SelfTestConst.SelfTestItem>();
            SelfTestPassed = true;
            // Stays false below the extended level; RunOmapTemperatureTest returns true, so an
            // extended run always logs the temperatures.
            bool enableLogging = false;

            // Capture the existing sweep settings that we are going to override
            VnaSettingCapture.CaptureExistingSweepSettings();

            // Selects the same measurement mode the later sweep configuration sets, before the
            // power-supply test starts.
            SetupForVnaMode();

            // These items run a sweep internally, so VNA HW must be set up before running them
            RunPowerSupplyAndEepromTest(ref _selfTestItemList);
            // In headless mode no keypad item is added to the list.
            if (!_isHeadlessMode)
            {
                RunKeyPadControllerTest(ref _selfTestItemList);
            }
            RunBatteryTest(ref _selfTestItemList);

            // Factory sweeps run at every level and add one item per band in the configuration
            // table.
            RunFactoryFrequencySweep(ref _selfTestItemList);

            if (enumSelfTestLevel == SelfTestConst.SELF_TEST_LEVEL.SELFTEST_LEVEL_EXTENDED)
            {
                RunRandomFrequencySweep(ref _selfTestItemList);
                RunMainBoardTemperatureTest(ref _selfTestItemList);
                enableLogging = RunOmapTemperatureTest(ref _selfTestItemList);
            }

            // Runs after all checks and before the verdict is written; there is no try/finally, so
            // it is not reached if a check throws.
            VnaSettingCapture.RestoreSweepSettings();

            if (SelfTestPassed)
            {
                byteDataOut[0] = 255;
            }
            else
            {
                byteDataOut[0] = 0;
            }

            // Runs after the verdict is set and reads only the Temperature items already in the
            // list.
            if (enableLogging)
            {
                LogTemperatureReadings(ref _selfTestItemList);
            }

            return true;
        }

        /// <summary>
        /// Copies the list from the last run into the struct and always returns true.
        /// </summary>
        public bool GetSelfTestResults(ref SelfTestConst.SelfTestResultStruct SelfTestResults)
        {
            SelfTestResults.SelfTestResults = _selfTestItemList.ToArray();
            return true;
        }

        /// <summary>
        /// Puts the hardware into the fixed, uncalibrated state shared by both sweep kinds: FIFOs
        /// emptied, calibration and IF cal off, fixed gain and the output level set.
        /// </summary>
        private void ConfigureCommonSelfTestSweepSettings()
        {
            _IOControl.SetVnaMeasurementMode(SonicHWLib.VnaMeasurementMode.kReflectionHighFrequency);
            _IOControl.ResetUSBFifos();
            _IOControl.ResetFifo(SonicHWLib.Sonic_uWaveVnaNios.FifoOperation.FifoRead);
            _IOControl.ResetFifo(SonicHWLib.Sonic_uWaveVnaNios.FifoOperation.FifoWrite);
            _IOControl.WriteCalModeType(0);         // No calibration 
            _IOControl.WriteDoIFCal(0);             // turn off IF cal          
            _IOControl.WriteMeasurementType(3);     // Transmission Measurement using S21 receiver (x-axis)  
            _IOControl.WriteGainRangingType(0);		// Fixed Gain Level      
            _IOControl.WriteOutputLevel(m_outputPowerLevel);   
            // The sweep engine gets the same mode as the I/O layer above, so the two agree.
            _sweepEngine.SetMeasurementMode = SonicHWLib.VnaMeasurementMode.kReflectionHighFrequency;
        }


        /// <summary>
        /// Reads one band's row of FactoryCalFrequencies, using the configuration's column indices
        /// for start, stop and point count, and stores them in the properties
        /// RunFactoryFrequencySweep uses for sweep length and item name; always returns true.
        /// </summary>
        private Boolean ConfigureHardwareForFactorySelfTestSweep(int band)
        {
            ConfigureCommonSelfTestSweepSettings();

            Thread.Sleep(10);

            StartFrequency = _vnaConfig.FactoryCalFrequencies[band, _vnaConfig.StartFreqIndex];
            StopFrequency = _vnaConfig.FactoryCalFrequencies[band, _vnaConfig.StopFreqIndex];
            NumberOfPoints = (uint)_vnaConfig.FactoryCalFrequencies[band, _vnaConfig.NumPointsIndex];

            // Uses the same fixed arguments as the random sweep; the send result is not checked
            // here.
            _sweepEngine.CreateAndSendFrequencyList(StartFrequency, StopFrequency, NumberOfPoints,
                100, true, 3, 0, m_outputPowerLevel);

            return true;
        }

        /// <summary>
        /// Picks a random span inside the configured range and sends a 1000-point list, trying up
        /// to three times if sending throws. Returns the send result of the first attempt that does
        /// not throw, or false after three exceptions, which makes RunRandomFrequencySweep skip the
        /// band.
        /// </summary>
        private Boolean ConfigureHardwareForRandomFrequencySelfTestSweep()
        {
            // Start Off with a similar sweep configuration to the factory sweep
            ConfigureCommonSelfTestSweepSettings();
            Thread.Sleep(10);

            // The seed keeps only the low 16 bits of the clock ticks, so it takes at most 65536
            // values.
            Random r = new Random((int)DateTime.Now.Ticks & 0xFFFF);

            StartFrequency = r.Next((int)_vnaConfig.MinFrequency, (int)_vnaConfig.MaxFrequency);
            // Next excludes its upper bound and the stop is drawn from start upward, so
            // StopFrequency is never below StartFrequency; e.g. start at MaxFrequency - 1 gives
            // Next(start, start + 1), so stop equals start.
            StopFrequency = r.Next((int)StartFrequency, (int)_vnaConfig.MaxFrequency);
            NumberOfPoints = 1000;

            for (int i = 0; i <= 2; i++)
            {
                try
                {
                    bool listSent = _sweepEngine.CreateAndSendFrequencyList(StartFrequency, StopFrequency, NumberOfPoints, 
                        100, true, 3, 0, m_outputPowerLevel);

                    // Fast mode is set only after a list was sent without an exception.
                    _IOControl.SetFastMode();

                    return listSent;
                }
                catch (Exception ex)
                {
                    // The log carries the attempted span and the stack trace; the retry then
                    // resends the same span, since the frequencies are not redrawn.
                    string errorString = "StartFreq: " + StartFrequency.ToString() + "  StopFreq: " + 
                        StopFrequency.ToString() + ex.StackTrace;
                    SonicHWLib.DebugOutput.DriverLog.WriteLine(errorString, CategoryEnum.SelfTest);

                    // Try again
                    continue;
                }
               
            }

            return false;
        }


        /// <summary>
        /// Sweeps every band of the factory table, retrying each up to five times, and adds one
        /// item per band. Returns false if any band never completed a sweep; a lock failure alone
        /// clears SelfTestPassed but not the return value.
        /// </summary>
        private Boolean RunFactoryFrequencySweep(ref List<SelfTestConst.SelfTestItem> selfTestItemList)
        {
            Boolean returnValue = true;
            // The retry counter gives 5 tries for each band. triesLeft reaches 0 only when all 5
            // sweeps fail.
            int triesLeft = 5;

            // if sweep failed, go to next band
             for (int band = 0; band < _vnaConfig.NumFreqTableBands; band++)  
             {
                // Loads the band's span into the properties used for the sweep length here and the
                // test name below.
                ConfigureHardwareForFactorySelfTestSweep(band);

                // One LockInfo per band, passed by ref to each attempt, so after retries it holds
                // what the last attempt left in it.
                LockInfo lockInfo = new LockInfo();
                triesLeft = 5;
                // The sweep length is twice NumberOfPoints, e.g. 2000 for a 1000-point band, and
                // CancelSweep runs after each failed attempt before the next try.
                while ((triesLeft > 0) && (!_sweepEngine.SingleFullReversingSweep(NumberOfPoints * 2, ref lockInfo)))
                {
                    triesLeft -= 1;
                    _sweepEngine.CancelSweep();
                }

                // A band whose sweep never completed clears returnValue. It still adds an
                // item, which is recorded as failed.
                if (triesLeft == 0)
                {
                    returnValue = false;
                }
                SelfTestConst.SelfTestItem selfTestItem = new SelfTestConst.SelfTestItem();
                selfTestItem.TestType = SelfTestConst.TestTypeEnum.FactoryFrequencySweep.ToString();
                selfTestItem.TestName = "Band" + band.ToString() +
                                        " - " + StartFrequency.ToString("F6") + " MHz To " + StopFrequency.ToString("F6") + " MHz";

                // Fail points are checked before the retry result. A band with fail points is
                // marked Failed with the decoded flags and the frequency at PointNumber; e.g.
                // LockFailValue 0x05 with a list entry of 2.4E9 gives "LOCKFAIL: PLL3 (OS), PLL1
                // (RF) @  2400.000000 MHz".
                if (lockInfo.TotalFailPoints > 0)
                {
                    string errorText = GetLockFailInfo(lockInfo.LockFailValue);
                    errorText += (_sweepEngine.CurrentFrequencyList[lockInfo.PointNumber] / 1E6).ToString("F6") + " MHz";

                    selfTestItem.Result = SelfTestConst.TestResultEnum.Failed.ToString();
                    selfTestItem.MeasuredValue = errorText;

                    SelfTestPassed = false;
                }
                else if (triesLeft == 0)
                {
                    selfTestItem.Result = SelfTestConst.TestResultEnum.Failed.ToString();
                    // With no fail points but every attempt failed, the raw lock-fail word is
                    // shown as the measured value.
                    selfTestItem.MeasuredValue = lockInfo.LockFailValue.ToString();
                    SelfTestPassed = false;
                }
                else
                {
                    selfTestItem.Result = SelfTestConst.TestResultEnum.Passed.ToString();
                    selfTestItem.MeasuredValue = lockInfo.LockFailValue.ToString();
                }

                selfTestItem.NominalValue = "N/A";
                selfTestItem.Tolerance = "N/A";
                selfTestItem.ErrorCode = "0";

                selfTestItemList.Add(selfTestItem);
            }

            // Cancels any sweep still running once all bands are done.
            _sweepEngine.CancelSweep();
            return returnValue;
        }

        /// <summary>
        /// Runs one random-span sweep per band index of the factory table; the band number only
        /// labels the item, because the span does not depend on it. A band whose list could not be
        /// sent adds no item, and retries and the return value work as in RunFactoryFrequencySweep.
        /// </summary>
        private Boolean RunRandomFrequencySweep(ref List<SelfTestConst.SelfTestItem> selfTestItemList)
        {
            Boolean returnValue = true;

            // After the first failing band, any later band with a lock failure is recorded as
            // Passed unless its sweep never completed. Only the first lock failure is reported.
            Boolean resultsSoFarPassed = true;
            int triesLeft = 5;
            for (int band = 0; band < _vnaConfig.NumFreqTableBands; band++)  
            {
                if (!ConfigureHardwareForRandomFrequencySelfTestSweep())
                {
                    continue;
                }

                LockInfo lockInfo = new LockInfo();
                triesLeft = 5;
                while ((triesLeft > 0) && (!_sweepEngine.SingleFullReversingSweep(NumberOfPoints * 2, ref lockInfo)))
                {
                    triesLeft -= 1;
                    _sweepEngine.CancelSweep();
                }

                if (triesLeft == 0)
                {
                    returnValue = false;
                }


                SelfTestConst.SelfTestItem selfTestItem = new SelfTestConst.SelfTestItem();
                selfTestItem.TestType = SelfTestConst.TestTypeEnum.RandomFrequencySweep.ToString();
                selfTestItem.TestName = "Band" + band.ToString() +
                                        " - " + StartFrequency.ToString("F6") + " MHz To " + StopFrequency.ToString("F6") + " MHz";


                {
                    // This value is overwritten in every branch below.
                    UInt16 lockFailValue = lockInfo.LockFailValue;
                    selfTestItem.MeasuredValue =  lockFailValue.ToString();
                    if ((lockInfo.TotalFailPoints > 0) && (resultsSoFarPassed != false))
                    {
                        string errorText = GetLockFailInfo(lockInfo.LockFailValue);
                        errorText += (_sweepEngine.CurrentFrequencyList[lockInfo.PointNumber] / 1E6).ToString("F6") + " MHz";

                        selfTestItem.Result = SelfTestConst.TestResultEnum.Failed.ToString();
                        selfTestItem.MeasuredValue = errorText;

                        SelfTestPassed = false;
                        resultsSoFarPassed = false;
                    }
                    else if (triesLeft == 0)
                    {
                        selfTestItem.Result = SelfTestConst.TestResultEnum.Failed.ToString();
                        selfTestItem.MeasuredValue = lockInfo.LockFailValue.ToString();
                        SelfTestPassed = false;
                    }
                    else
                    {
                        selfTestItem.Result = SelfTestConst.TestResultEnum.Passed.ToString();
                        selfTestItem.MeasuredValue = lockInfo.LockFailValue.ToString();
                    }
                    selfTestItem.NominalValue = "N/A";
                    selfTestItem.Tolerance = "N/A";
                    selfTestItem.ErrorCode = "0";

                    selfTestItemList.Add(selfTestItem);
                }
            }
            // Cancels any sweep still running once all bands are done.
            _sweepEngine.CancelSweep();
            return returnValue;
        }

        /// <summary>
        /// Each set flag appends its name and ", ", checked in the order PLL3, PLL VR, PLL1, PLL2,
        /// IF, INTEGRATOR rather than bit order; the last ", " is then cut and " @  " appended so
        /// the caller can add the frequency.
        /// </summary>
        private string GetLockFailInfo(ushort lockFailValue)
        {
            string ret = "LOCKFAIL: ";

            if (((short)lockFailValue & (short)LockFailEnum.PLL3LockFail) == (short)LockFailEnum.PLL3LockFail)
            {
                ret += "PLL3 (OS), ";
            }

            if (((short)lockFailValue & (short)LockFailEnum.PLLVRLockFail) == (short)LockFailEnum.PLLVRLockFail)
            {
                ret += "PLL VR, ";
            }

            if (((short)lockFailValue & (short)LockFailEnum.PLL1LockFail) == (short)LockFailEnum.PLL1LockFail)
            {
                ret += "PLL1 (RF), ";
            }

            if (((short)lockFailValue & (short)LockFailEnum.PLL2LockFail) == (short)LockFailEnum.PLL2LockFail)
            {
                ret += "PLL2 (LO), ";
            }

            if (((short)lockFailValue & (short)LockFailEnum.IFLockFail) == (short)LockFailEnum.IFLockFail)
            {
                ret += "IF, ";
            }

            if (((short)lockFailValue & (short)LockFailEnum.IntegratorError) == (short)LockFailEnum.IntegratorError)
            {
                ret += "INTEGRATOR, ";
            }


            // When no known bit is set nothing was appended, so the cut removes the ": " of the
            // prefix instead and the result is "LOCKFAIL @  ".
            ret = ret.Remove(ret.Length - ", ".Length, ", ".Length) + " @  ";

            return ret;

        }

        /// <summary>
        /// Starts the hardware self-test, waits for it and decodes the returned bytes into
        /// MaxSelfTestInFpga records. The first nine records become voltage items, the tenth a
        /// board-ID item and the eleventh an EEPROM item. A record passes only when its
        /// _selftestVal is 1.
        /// </summary>
        private Boolean RunPowerSupplyAndEepromTest(ref List<SelfTestConst.SelfTestItem> selfTestItemList)
        {
            SelfTestConst.SelfTestInfoHw[] selfTestHw = new SelfTestConst.SelfTestInfoHw[MaxSelfTestInFpga];
            SelfTestConst.SelfTestItem selfTestItem = new SelfTestConst.SelfTestItem();

            Int32 dataLength = 0;
            Int32 idx = 0;
            Int32 byteOffset = 0;
            Boolean returnValue = true;

            // The buffer is sized from the marshalled struct size times the record count, while
            // the decoder below advances 32 bytes per record, eight 4-byte fields.
            dataLength = Marshal.SizeOf(typeof(SelfTestConst.SelfTestInfoHw)) * MaxSelfTestInFpga;
            byte[] myArray = new byte[dataLength];

            _IOControl.StartSelfTest();
            // The data is read whether or not the wait timed out; a timeout only makes the method
            // return false.
            returnValue = WaitOnBusy(10000);
            _IOControl.GetSelfTestData(ref myArray, ref dataLength);

            for (idx = 0; idx < MaxSelfTestInFpga; idx++)
            {
                // Each field is little-endian, with the byte at byteOffset least significant; e.g.
                // bytes 0x88 0x13 0x00 0x00 give 0x1388 = 5000.
                selfTestHw[idx]._hwType = ((uint)myArray[byteOffset + 3] << 24 |
                                           (uint)myArray[byteOffset + 2] << 16 |
                                           (uint)myArray[byteOffset + 1] << 8 |
                                           myArray[byteOffset]);
                byteOffset += sizeof(UInt32);

                selfTestHw[idx]._testName = ((uint)myArray[byteOffset + 3] << 24 |
                                             (uint)myArray[byteOffset + 2] << 16 |
                                             (uint)myArray[byteOffset + 1] << 8 |
                                             myArray[byteOffset]);
                byteOffset += sizeof(UInt32);

                // _maxLow, _maxHigh and _selftestVal2 are built as int expressions, without the
                // uint casts the other fields use.
                selfTestHw[idx]._maxLow = (myArray[byteOffset + 3] << 24 |
                                           myArray[byteOffset + 2] << 16 |
                                           myArray[byteOffset + 1] << 8 |
                                           myArray[byteOffset]);
                byteOffset += sizeof(Int32);                                                       
                                                                                                  
                selfTestHw[idx]._maxHigh = (myArray[byteOffset + 3] << 24 |
                                            myArray[byteOffset + 2] << 16 |
                                            myArray[byteOffset + 1] << 8 |
                                            myArray[byteOffset]);
                byteOffset += sizeof(Int32);

                selfTestHw[idx]._selftestVal = ((uint)myArray[byteOffset + 3] << 24 |
                                                (uint)myArray[byteOffset + 2] << 16 |
                                                (uint)myArray[byteOffset + 1] << 8 |
                                                myArray[byteOffset]);
                byteOffset += sizeof(UInt32);


                selfTestHw[idx]._selftestVal2 = (myArray[byteOffset + 3] << 24 |
                                                 myArray[byteOffset + 2] << 16 |
                                                 myArray[byteOffset + 1] << 8 |
                                                 myArray[byteOffset]);
                byteOffset += sizeof(Int32);                                                          

                selfTestHw[idx]._selftestVal3 = ((uint)myArray[byteOffset + 3] << 24 |
                                                 (uint)myArray[byteOffset + 2] << 16 |
                                                 (uint)myArray[byteOffset + 1] << 8 |
                                                 myArray[byteOffset]);
                byteOffset += sizeof(UInt32);

                selfTestHw[idx]._selftestVal4 = ((uint)myArray[byteOffset + 3] << 24 |
                                                 (uint)myArray[byteOffset + 2] << 16 |
                                                 (uint)myArray[byteOffset + 1] << 8 |
                                                 myArray[byteOffset]);
                byteOffset += sizeof(UInt32);

                // All eleven records are checked here, so any failing record clears both results
                // before the items are built.
                if (selfTestHw[idx]._selftestVal != 1)
                {
                    returnValue = false;
                    SelfTestPassed = false;
                }
                
            }

            // Log self test fails ( Voltage levels mostly )
            for (idx = 0; idx < 9; idx++)
            {
                // Records 0 to 8 are named by casting the index to PowerSupplyTestEnum, and their
                // values are divided by 1000 to show volts; e.g. limits 4750 and 5250 give nominal
                // 5 V and tolerance +/- 0.25 V.
                selfTestItem.TestType = SelfTestConst.TestTypeEnum.PowerSupply.ToString();
                selfTestItem.TestName = ((SelfTestConst.PowerSupplyTestEnum)((byte)(idx))).ToString();
                float nominal = (selfTestHw[idx]._maxHigh + selfTestHw[idx]._maxLow) / 2f / 1000f;
                selfTestItem.NominalValue = nominal + " V";
                float measuredValue = selfTestHw[idx]._selftestVal2 / 1000f;
                selfTestItem.MeasuredValue = measuredValue + " V";
                selfTestItem.Tolerance = "+/- " + ((selfTestHw[idx]._maxHigh - selfTestHw[idx]._maxLow) / 2000f) + " V";
                selfTestItem.Result = (selfTestHw[idx]._selftestVal == 1)? "Passed" : "Failed";
                selfTestItem.ErrorCode = "0";
                selfTestItemList.Add(selfTestItem);
            }

            // The loop leaves idx at 9, so record 9 is the board ID, and its limits and reading
            // are shown unscaled.
            selfTestItem.TestType = SelfTestConst.TestTypeEnum.BoardId.ToString();
            selfTestItem.TestName = ((SelfTestConst.PowerSupplyTestEnum)((byte)idx)).ToString(); ;
            float nominal2 = (selfTestHw[idx]._maxHigh + selfTestHw[idx]._maxLow) / 2f;
            selfTestItem.NominalValue = nominal2.ToString();
            selfTestItem.MeasuredValue = selfTestHw[idx]._selftestVal2.ToString();
            selfTestItem.Tolerance =  "+/- " + ((selfTestHw[idx]._maxHigh - selfTestHw[idx]._maxLow) / 2f);
            selfTestItem.Result = (selfTestHw[idx]._selftestVal == 1)? "Passed" : "Failed";
            if(selfTestItem.Result == "Failed") SelfTestPassed = false;
            selfTestItem.ErrorCode = "0";
            selfTestItemList.Add(selfTestItem);
            // Record 10 is the EEPROM check, shown in hex, with the nominal taken from _maxHigh
            // and the measured value from _selftestVal2.
            idx++;
            selfTestItem.TestType = SelfTestConst.TestTypeEnum.EEPROM.ToString();
            selfTestItem.TestName = ((SelfTestConst.PowerSupplyTestEnum)((byte)idx)).ToString();
            selfTestItem.NominalValue = "0x" + selfTestHw[idx]._maxHigh.ToString("x");
            selfTestItem.MeasuredValue = "0x" + selfTestHw[idx]._selftestVal2.ToString("x");
            selfTestItem.Tolerance = "N/A";
            selfTestItem.Result = (selfTestHw[idx]._selftestVal == 1) ? "Passed" : "Failed";
            if (selfTestItem.Result == "Failed") SelfTestPassed = false;
            selfTestItem.ErrorCode = "0";
            selfTestItemList.Add(selfTestItem);
            return returnValue;
        }
        
        /// <summary>
        /// An absent battery (Installed == 0) passes and shows 0 V; an installed one passes unless
        /// its voltage reads 0.
        /// </summary>
        private Boolean RunBatteryTest(ref List<SelfTestConst.SelfTestItem> selfTestItemList)
        {
            Boolean returnValue = true;
            SelfTestConst.SelfTestItem selfTestItem = new SelfTestConst.SelfTestItem();


            SmartBatteryInfoStruct batteryInfoStruct = new SmartBatteryInfoStruct();
            _hwPowerMonitor.GetSmartBatteryInfo(ref batteryInfoStruct);
            int voltage = 0;

            if (batteryInfoStruct.Installed == 0)
            {
                returnValue = true;
            }
            else
            {
                voltage = batteryInfoStruct.Voltage;

                if (voltage != 0)
                {
                    returnValue = true;
                }
                else
                {
                    returnValue = false;
                    SelfTestPassed = false;
                }
            }
            selfTestItem.TestType = SelfTestConst.TestTypeEnum.Battery.ToString();
            selfTestItem.TestName = "Battery Test";
            selfTestItem.NominalValue = "N/A";
            // The voltage is divided by 1000 for display, e.g. 7400 shows as "7.4 V".
            selfTestItem.MeasuredValue = ((voltage) / 1000f).ToString() + " V";
            selfTestItem.Tolerance = "N/A";
            selfTestItem.Result = returnValue ? "Passed" : "Failed"; 
            if (selfTestItem.Result == "Failed") SelfTestPassed = false;
            selfTestItem.ErrorCode = "0";

            selfTestItemList.Add(selfTestItem);

            return returnValue;
        }

        /// <summary>
        /// Passes unless the keypad reports its board ID as "Unknown"; the ID string becomes the
        /// measured value.
        /// </summary>
        private Boolean RunKeyPadControllerTest(ref List<SelfTestConst.SelfTestItem> selfTestItemList)
        {
            Boolean returnValue = true;
            SelfTestConst.SelfTestItem selfTestItem = new SelfTestConst.SelfTestItem();

            SonicHWLib.SonicVnaCommon.KeypadVersionID keypadIDInfo = _peripheralControl.GetKeypadVersionIDInfo();
            if (keypadIDInfo.BoardIDStr != "Unknown")
            {
                returnValue = true;
            }
            else
            {
                returnValue = false;
                SelfTestPassed = false;
            }
            selfTestItem.TestType = SelfTestConst.TestTypeEnum.KeypadController.ToString();
            selfTestItem.TestName = "Keypad Controller Test";
            selfTestItem.NominalValue = "N/A";
            selfTestItem.MeasuredValue = keypadIDInfo.BoardIDStr;
            selfTestItem.Tolerance = "N/A";
            selfTestItem.Result = returnValue ? "Passed" : "Failed";
            selfTestItem.ErrorCode = "0";

            selfTestItemList.Add(selfTestItem);

            return returnValue;
        } 
        
        /// <summary>
        /// Records the main-board temperature as an item that always passes, with nominal "0" and
        /// no tolerance, so the value is reported but not judged.
        /// </summary>
        private Boolean RunMainBoardTemperatureTest(ref List<SelfTestConst.SelfTestItem> selfTestItemList)
        {
            float temperature = (float)_IOControl.ReadTemperature();

            SelfTestConst.SelfTestItem selfTestItem = new SelfTestConst.SelfTestItem();
            selfTestItem.TestType = SelfTestConst.TestTypeEnum.Temperature.ToString();
            selfTestItem.TestName = SelfTestConst.TestIDEnum.Temperature_Sensor.ToString();
            selfTestItem.NominalValue = "0";
            selfTestItem.Tolerance = "N/A";
            selfTestItem.ErrorCode = "0";
            selfTestItem.Result = SelfTestConst.TestResultEnum.Passed.ToString();
            selfTestItem.MeasuredValue = temperature.ToString() + " C";
            selfTestItemList.Add(selfTestItem);

            return true;
        }

        /// <summary>
        /// Works like the main-board item but for the OMAP location; it returns true, which turns
        /// on temperature logging in RunVnaSelfTest.
        /// </summary>
        private Boolean RunOmapTemperatureTest(ref List<SelfTestConst.SelfTestItem> selfTestItemList)
        {
            // Starts at 0.0 and is reported as whatever GetTemperatureReading leaves in it.
            float temperature = 0.0f;
            _sonicHw.GetTemperatureReading(TemperatureMonitorLocation.OMAP, ref temperature);

            SelfTestConst.SelfTestItem selfTestItem = new SelfTestConst.SelfTestItem();
            selfTestItem.TestType = SelfTestConst.TestTypeEnum.Temperature.ToString();
            selfTestItem.TestName = SelfTestConst.TestIDEnum.OMAP_Temperature_Test.ToString();
            selfTestItem.NominalValue = "0";
            selfTestItem.Tolerance = "N/A";
            selfTestItem.ErrorCode = "0";
            selfTestItem.Result = SelfTestConst.TestResultEnum.Passed.ToString();
            selfTestItem.MeasuredValue = temperature.ToString() + " C";
            selfTestItemList.Add(selfTestItem);

            return true;
        }

        /// <summary>
        /// Sets only the measurement mode; the full sweep setup is done before each sweep by
        /// ConfigureCommonSelfTestSweepSettings.
        /// </summary>
        void SetupForVnaMode()
        {
            _IOControl.SetVnaMeasurementMode(SonicHWLib.VnaMeasurementMode.kReflectionHighFrequency);
        }

        /// <summary>
        /// The configure methods write these and the sweep runners read them for sweep length and
        /// item names, so each configure call must come before its sweep.
        /// </summary>
        internal uint NumberOfPoints { get; set; }
        internal double StartFrequency { get; set; }
        internal double StopFrequency { get; set; }
        /// <summary>
        /// Reset to true at the start of each run; any failing check sets it false, and nothing
        /// sets it back during the run.
        /// </summary>
        internal Boolean SelfTestPassed { get; set; }


        /// <summary>
        /// Polls Busy and returns true once it clears, or false when the StopWatch reports a
        /// timeout, calling Wait(1) between polls; a timeout of zero or less returns false at once
        /// without polling.
        /// </summary>
        private Boolean WaitOnBusy(Int64 timeoutValue_ms)
        {
            if (timeoutValue_ms <= 0)
            {
                return false;
            }

            StopWatch stopWatch = new StopWatch(timeoutValue_ms);

            stopWatch.Go();
            while (_IOControl.Busy())
            {
                stopWatch.Wait(1);
                if (true == stopWatch.TimedOut())
                {
                    return false;
                }
            }

            return true;
        }

        #region Logging
        /// <summary>
        /// Writes one debug message per Temperature item, in list order, made of the test name and
        /// the measured value.
        /// </summary>
        private void LogTemperatureReadings(ref List<SelfTestConst.SelfTestItem> testItemList)
        {
            foreach (SelfTestConst.SelfTestItem item in testItemList)
            {
                if (item.TestType == SelfTestConst.TestTypeEnum.Temperature.ToString())
                {
                    // Log it
                    MessageCenter.Instance.LogDebugMessage("SelfTest",
                        item.TestName + ":  " + item.MeasuredValue.ToString(), MessageTypeEnum.Info);
                }
            }
        }
        #endregion
    }
}
