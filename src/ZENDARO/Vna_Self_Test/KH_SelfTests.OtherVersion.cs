/*
 * Runs a sequence of checks on the VNA and collects one SelfTestItem row per check. RunKh3SelfTest
 * first captures the sweep settings. It then runs the FPGA power-supply/EEPROM, keypad, battery
 * and factory frequency sweep tests, and at the extended level adds random sweeps and a
 * temperature reading. Finally it restores the settings and writes a single pass/fail byte. Every
 * test appends to the list passed by ref and can clear the shared SelfTestPassed flag. The sweep
 * tests also share StartFrequency, StopFrequency and NumberOfPoints, which the configure methods
 * set before each sweep, and GetSelfTestResults hands back the rows of the last run.
 */
using System;
using System.Collections.Generic;
using SonicHWLib;
using SonicHWLib.Sonic_uWaveVnaNios;
using System.Threading;

namespace Vna_Self_Test
{
    /// <summary>
    /// Keeps no results between runs other than _selfTestItemList, which each RunKh3SelfTest call
    /// replaces.
    /// </summary>
    class KH_SelfTests
    {
        /// <summary>
        /// Number of fixed-size records read from the FPGA self test: 9 supply rails, then board
        /// ID, then EEPROM.
        /// </summary>
        const int MaxSelfTestInFpga = 11;
        /// <summary>
        /// Value of a record's _selftestVal that marks a pass; the report rows compare against this
        /// constant, the decoding loop against the literal 1.
        /// </summary>
        const uint PASSED = 0x00000001;
        const uint FAILED = 0x00000001;
       
        SonicHWLib.ISonicPeripheralControl _peripheralControl;
        SonicHWLib.IHwPowerMonitor _hwPowerMonitor;
        /// <summary>
        /// Register-level access used for FIFO resets, sweep setup writes, the FPGA self test and
        /// the temperature read.
        /// </summary>
        INiosHWControl _IOControl;
        IVnaConfigurationDetailed _vnaConfig;
        /// <summary>
        /// Rows of the last run; before any run it is empty, so GetSelfTestResults then returns an
        /// empty array.
        /// </summary>
        List<SelfTestConst.SelfTestItem> _selfTestItemList = new List<SelfTestConst.SelfTestItem>();
        /// <summary>
        /// Builds and sends frequency lists and runs sweeps; its CurrentFrequencyList values are
        /// divided by 1,000,000 and labelled MHz in lock-fail rows.
        /// </summary>
        SweepEngineUtility _sweepEngine = new SweepEngineUtility();

        /// <summary>
        /// Constructor
        /// </summary>
        public KH_SelfTests()
        {
            // _IOControl and _vnaConfig come from static Instance properties and the other two
            // from the factory, rather than being created here.
            this._IOControl = KH_HWLib.Instance;
            this._vnaConfig = VnaConfiguration_KH.Instance;
            this._hwPowerMonitor = SonicHWLib.SonicHWLibFactory.GetHwPowerMonitorInterface();
            this._peripheralControl = SonicHWLib.SonicHWLibFactory.GetSonicPeripheralControlInterface();
        }

        /// <summary>
        /// Performs the VNA self test.
        /// </summary>
        /// <param name="enumSelfTestLevel">Normal, Post, Extended</param>
        /// <param name="byteDataOut">Tests state bitmap.</param>
        /// <returns></returns>
        public bool RunKh3SelfTest(SelfTestConst.SELF_TEST_LEVEL enumSelfTestLevel, ref byte[] byteDataOut)
        {
            // Capture the existing sweep settings and restore before exiting.
            VnaSettingCaptureRestore vnaSettingsCapRest = new VnaSettingCaptureRestore();

            // A new list per run keeps earlier rows out, and arrays already handed out by
            // GetSelfTestResults are not affected.
            this._selfTestItemList = new List<SelfTestConst.SelfTestItem>();
            // Starts as passed; any failing test clears it and nothing sets it back to true until
            // the next run.
            SelfTestPassed = true;

            // Capture has to happen before the first test, because the sweep tests rewrite
            // frequencies, gain ranging and output level.
            vnaSettingsCapRest.CaptureExistingSweepSettings();

            // This order fixes the row order: FPGA records, keypad, battery, then one row per
            // factory sweep band. The bool results are ignored; pass/fail reaches the caller only
            // through SelfTestPassed.
            RunPowerSupplyAndEepromTest(ref this._selfTestItemList);
            RunKeyPadControllerTest(ref this._selfTestItemList);
            RunBatteryTest(ref this._selfTestItemList);
            RunFactoryFrequencySweep(ref this._selfTestItemList);

            // Normal and POST levels run the same four tests; only the extended level adds the
            // random sweeps and the temperature check.
            if (enumSelfTestLevel == SelfTestConst.SELF_TEST_LEVEL.SELFTEST_LEVEL_EXTENDED)
            {
                RunRandomFrequencySweep(ref this._selfTestItemList);
                RunMainBoardTemperatureTest(ref this._selfTestItemList);
            }
            
            // Restore the sweep settings pre self test
            vnaSettingsCapRest.RestoreSweepSettings();

            // byteDataOut must hold at least one element; only element 0 is written, using the
            // TestResultEnum byte values 0xff for pass and 0x00 for fail.
            if (SelfTestPassed)
                byteDataOut[0] = 0xff;
            else
                byteDataOut[0] = 0x00;
            
            // Always true even when tests fail; the outcome is in byteDataOut[0] and the rows.
            return true;

        }

        /// <summary>
        /// Gets the overall result of the self test. 
        /// </summary>
        /// <param name="SelfTestResults"></param>
        /// <returns></returns>
        public bool GetSelfTestResults(ref SelfTestConst.SelfTestResultStruct SelfTestResults)
        {
            // Only SelfTestResults is filled, so the caller's OverallResult is left as it was;
            // ToArray copies the rows, so a later run does not change the returned array.
            SelfTestResults.SelfTestResults = _selfTestItemList.ToArray();
            return true;
        }

        #region Private Methods

        /// <summary>
        /// Configures the HW for factory frequency self test sweep.
        /// </summary>
        /// <param name="band">The band.</param>
        /// <returns></returns>
        private bool ConfigureHardwareForFactorySelfTestSweep(int band)
        {
            // Test mode does not allow for sampler attenuator deactivaation so set to 0db.
            uint _levelIntoPort1 = 2;
            // Resets the USB, data and control FIFOs before any setup write. It then selects
            // uncalibrated mode, no IF cal, measurement type A, fixed high gain ranging and the
            // port 1 level.
            this._IOControl.ResetUSBFifos();
            this._IOControl.ResetFifo(FifoOperation.ResetDataFifo);
            this._IOControl.ResetFifo(FifoOperation.ResetControlFifo);
            this._IOControl.WriteCalModeType((byte)Enums.CalModeTypeEnum.UncalibratedMode);
            this._IOControl.WriteDoIFCal((byte)SonicVnaCommon.DoIFCalEnum.DoNotDoIFCal);
            this._IOControl.WriteMeasurementType((byte)Enums.MeasTypeEnum.A);
            this._IOControl.WriteGainRangingType((byte)Enums.GainRangingTypeEnum.HighGR);
            this._IOControl.WriteOutputLevel(_levelIntoPort1);
            Thread.Sleep(10);
            
            // Row band of FactoryCalFrequencies supplies start, stop and point count at the
            // configured column indexes. They go into the shared properties that
            // RunFactoryFrequencySweep reads for the sweep length and row name.
            this.StartFrequency = _vnaConfig.FactoryCalFrequencies[band, _vnaConfig.StartFreqIndex]; //  MHz.
            this.StopFrequency = _vnaConfig.FactoryCalFrequencies[band, _vnaConfig.StopFreqIndex]; //  MHz.
            this.NumberOfPoints = (uint)_vnaConfig.FactoryCalFrequencies[band, _vnaConfig.NumPointsIndex];

            // The same _levelIntoPort1 written to the hardware is passed with the frequency list;
            // the remaining arguments are the same literals the random sweep uses.
            _sweepEngine.CreateAndSendFrequencyList(this.StartFrequency, this.StopFrequency, this.NumberOfPoints, 100, 
                true, (ushort)3, 0, _levelIntoPort1);

            // Always true; the caller ignores it.
            return true;
        }

        /// <summary>
        /// Configures the HW for random frequency self test sweep.
        /// </summary>
        /// <returns></returns>
        private bool ConfigureHardwareForRandomFrequencySelfTestSweep()
        {
           // Test mode does not allow for sampler attenuator deactivaation so set to 0db.
            uint _levelIntoPort1 = 2;

            this._IOControl.ResetUSBFifos();
            this._IOControl.ResetFifo(FifoOperation.ResetDataFifo);
            this._IOControl.ResetFifo(FifoOperation.ResetControlFifo);
            this._IOControl.WriteCalModeType((byte)Enums.CalModeTypeEnum.UncalibratedMode);
            this._IOControl.WriteDoIFCal((byte)SonicVnaCommon.DoIFCalEnum.DoNotDoIFCal);
            this._IOControl.WriteMeasurementType((byte)Enums.MeasTypeEnum.A);
            // Unlike the factory setup, gain ranging is automatic and frequencies come from rnd,
            // not the table.
            this._IOControl.WriteGainRangingType((byte)Enums.GainRangingTypeEnum.AutoGR);
            this._IOControl.WriteOutputLevel(_levelIntoPort1);
            Thread.Sleep(10);

            // Random.Next excludes its upper bound and the casts drop fractions. Start lies in
            // [MinFrequency, MaxFrequency-1] and stop in [start, MaxFrequency-1], so stop can
            // equal start; e.g. Min 2 and Max 6000 might give 1834 to 4410.
            this.StartFrequency = (double)rnd.Next((int)_vnaConfig.MinFrequency, (int)_vnaConfig.MaxFrequency); //  MHz.
            this.StopFrequency = (double)rnd.Next((int)this.StartFrequency, (int)_vnaConfig.MaxFrequency); //  MHz.
            // Fixed count for every random sweep, so each sweep call below asks for 2000.
            this.NumberOfPoints = 1000;

            _sweepEngine.CreateAndSendFrequencyList(this.StartFrequency, this.StopFrequency, this.NumberOfPoints, 100,
                true, (ushort)3, 0, _levelIntoPort1);

            return true;
        }

        /// <summary>
        /// One generator per instance, so each random sweep draws a new range.
        /// </summary>
        private Random rnd = new Random();

        /// <summary>
        /// Runs the factory frequency sweep for each band.
        /// </summary>
        /// <returns></returns>
        private bool RunFactoryFrequencySweep(ref List<SelfTestConst.SelfTestItem> selfTestItemList)
        {
            bool ret = true;
            // ret turns false if any band uses up all its retries.
            int retryCount = 5;

            // Loop for each of the bands.
            for (int i = 0; i < _vnaConfig.NumFreqTableBands; i++)
            {
                // Must run before the sweep: it sets NumberOfPoints and the start/stop frequencies
                // used below.
                ConfigureHardwareForFactorySelfTestSweep(i);

                // Run the sweep multiple times to detect for lock fails.
                LockInfo _lockInfo = new LockInfo();
                // Up to five attempts per band, cancelling the sweep after each failed one. If the
                // third attempt succeeds retryCount is left at 3; if all five fail it reaches 0
                // and retryCount > 0 stops a sixth call.
                retryCount = 5;
                // The sweep length passed is twice NumberOfPoints; _lockInfo is created once per
                // band and passed to every attempt.
                while (retryCount > 0 && !_sweepEngine.SingleFullReversingSweep(this.NumberOfPoints*2, ref _lockInfo))
                {
                    retryCount--;
                    this._sweepEngine.CancelSweep();
                }

                // retryCount is 0 only when all five attempts returned false.
                if (retryCount == 0)
                {
                    ret = false;
                    this.SelfTestPassed = false;
                }

                SelfTestConst.SelfTestItem _selfTestItem = new SelfTestConst.SelfTestItem();
                _selfTestItem.TestType = SelfTestConst.TestTypeEnum.FactoryFrequencySweep.ToString();
                // Row name uses the band index and the configured start/stop at six decimals, e.g.
                // Band0 - 2.000000 MHz To 6000.000000 MHz.
                _selfTestItem.TestName = "Band" + i + " - " + StartFrequency.ToString("F6") + " MHz To " + StopFrequency.ToString("F6") + " MHz";

                // Any fail point fails the row regardless of the retry outcome, and the measured
                // value names the failed loops and the frequency of point PointNumber.
                if (_lockInfo.TotalFailPoints > 0)
                {
                    // E.g. LockFailValue 0x0005 with a point at 2450000000 gives LOCKFAIL: PLL3
                    // (OS), PLL1 (RF) @  2450.000000 MHz.
                    String str = GetLockFailInfo(_lockInfo.LockFailValue) +
                        (this._sweepEngine.CurrentFrequencyList[_lockInfo.PointNumber] / 1000000).ToString("F6") + " MHz";
                    _selfTestItem.Result = SelfTestConst.TestResultEnum.Failed.ToString();
                    _selfTestItem.MeasuredValue = str;
                    this.SelfTestPassed = false;
                }
                else
                {
                    // With no fail points the row passes unless every retry failed, and the raw
                    // LockFailValue is shown as the measured value.
                    _selfTestItem.Result = (retryCount == 0 ? SelfTestConst.TestResultEnum.Failed : SelfTestConst.TestResultEnum.Passed).ToString();
                    _selfTestItem.MeasuredValue = _lockInfo.LockFailValue.ToString();
                }
                _selfTestItem.NominalValue = "N/A";
                _selfTestItem.Tolerance = "N/A";
                _selfTestItem.ErrorCode = "0";

                selfTestItemList.Add(_selfTestItem);
            }
            
            return ret;
        }

        /// <summary>
        /// Runs the random frequency sweep for each band.
        ///  
        /// </summary>
        /// <returns></returns>
        private bool RunRandomFrequencySweep(ref List<SelfTestConst.SelfTestItem> selfTestItemList)
        {
            bool ret = true;
            // Limits the detailed lock-fail report to the first band with fail points. Later bands
            // with fail points take the else branch, so their result depends only on retryCount.
            bool reportResult = true;
            int retryCount = 5;

            // Loop for each of the bands.
            for (int i = 0; i < _vnaConfig.NumFreqTableBands; i++)
            {
                // Each band gets a fresh random range over the whole MinFrequency..MaxFrequency
                // span; the band index only labels the row.
                ConfigureHardwareForRandomFrequencySelfTestSweep();

                // Run the sweep multiple times to detect for lock fails.
                LockInfo _lockInfo = new LockInfo();
                retryCount = 5;
                while (retryCount > 0 && !_sweepEngine.SingleFullReversingSweep(this.NumberOfPoints * 2, ref _lockInfo))
                {
                    retryCount--;
                    this._sweepEngine.CancelSweep();
                }

                if (retryCount == 0)
                {
                    ret = false;
                    this.SelfTestPassed = false;
                }

                SelfTestConst.SelfTestItem _selfTestItem = new SelfTestConst.SelfTestItem();
                _selfTestItem.TestType = SelfTestConst.TestTypeEnum.RandomFrequencySweep.ToString();
                _selfTestItem.TestName = "Band" + i + " - " + StartFrequency.ToString("F6") + " MHz To " + StopFrequency.ToString("F6") + " MHz";
                // Default value, overwritten by both branches below.
                _selfTestItem.MeasuredValue = _lockInfo.LockFailValue.ToString();

                if (_lockInfo.TotalFailPoints > 0 && reportResult)
                {
                    String str = GetLockFailInfo(_lockInfo.LockFailValue) +
                        (this._sweepEngine.CurrentFrequencyList[_lockInfo.PointNumber] / 1000000).ToString("F6") + " MHz";
                    _selfTestItem.Result = SelfTestConst.TestResultEnum.Failed.ToString();
                    _selfTestItem.MeasuredValue = str;
                    this.SelfTestPassed = false;
                    // From here on, fail points in later bands neither fail their row nor clear
                    // SelfTestPassed.
                    reportResult = false;
                }
                else
                {
                    _selfTestItem.Result = (retryCount == 0 ? SelfTestConst.TestResultEnum.Failed : SelfTestConst.TestResultEnum.Passed).ToString();
                    _selfTestItem.MeasuredValue = _lockInfo.LockFailValue.ToString();
                }
                _selfTestItem.NominalValue = "N/A";
                _selfTestItem.Tolerance = "N/A";
                _selfTestItem.ErrorCode = "0";

                selfTestItemList.Add(_selfTestItem);
            }

            return ret;
        }

        /// <summary>
        /// Bit flags in the lock fail word; several can be set at once.
        /// </summary>
        private enum LockFailEnum : short
        {
            PLL1LockFail = 0x0001,
            PLL2LockFail = 0x0002,
            PLL3LockFail = 0x0004,
            IFLockFail = 0x0008,
            PLLVRLockFail = 0x0010,
        }

        /// <summary>
        /// Gets the lock fail info.
        /// </summary>
        /// <param name="lockFailValue">The lock fail value.</param>
        /// <returns></returns>
        private string GetLockFailInfo(ushort lockFailValue)
        {
            // Appends one label per set bit, checked in the order PLL3, PLL VR, PLL1, PLL2, IF. It
            // then drops the trailing ", " and adds " @  " so the caller can append a frequency.
            String str = "LOCKFAIL: ";

            if ((lockFailValue & (short)LockFailEnum.PLL3LockFail) == (short)LockFailEnum.PLL3LockFail)
                str = str + "PLL3 (OS), ";
            if ((lockFailValue & (ushort)LockFailEnum.PLLVRLockFail) == (short)LockFailEnum.PLLVRLockFail)
                str = str + "PLL VR, ";
            if ((lockFailValue & (ushort)LockFailEnum.PLL1LockFail) == (short)LockFailEnum.PLL1LockFail)
                str = str + "PLL1 (RF), ";
            if ((lockFailValue & (ushort)LockFailEnum.PLL2LockFail) == (short)LockFailEnum.PLL2LockFail)
                str = str + "PLL2 (LO), ";
            if (((lockFailValue) & (ushort)LockFailEnum.IFLockFail) == (short)LockFailEnum.IFLockFail)
                str = str + "IF, ";

            // With no bit set the string is still LOCKFAIL: , so this strips the ": " and the
            // result is LOCKFAIL @  .
            str = str.Remove(str.Length - ", ".Length, ", ".Length);
            str = str + " @  ";
            
            return str;
        }

        /// <summary>
        /// Gets the Power supply test results from the Selftest run in fpga.
        /// </summary>
        /// <param name="selfTestItemList">The self test item list.</param>
        /// <returns></returns>
        private unsafe bool RunPowerSupplyAndEepromTest(ref List<SelfTestConst.SelfTestItem> selfTestItemList)
        {
            SelfTestConst.SelfTestInfoHw[] selfTestItems = new SelfTestConst.SelfTestInfoHw[MaxSelfTestInFpga];
            SelfTestConst.SelfTestItem selfTestItem = new SelfTestConst.SelfTestItem();

            int dataLength = 0;
            int i = 0;
            int index = 0;
            bool ret = true;

            // unsafe is needed for sizeof on the struct; eight 4-byte fields make 32 bytes, so 352
            // bytes for 11 records.
            dataLength = (sizeof(SelfTestConst.SelfTestInfoHw) * MaxSelfTestInFpga);
            byte[] data = new byte[dataLength];

            // Starts the FPGA self test and polls Busy() in a tight loop, with no delay or
            // timeout, until it reports done; only then is the record block read.
            _IOControl.StartSelfTest();
            do { }
            while (_IOControl.Busy());

            _IOControl.GetSelfTestData(ref data, ref dataLength);

            for (i = 0; i < MaxSelfTestInFpga; i++)
            {
                // Each field is a little-endian 32-bit value with byte 0 least significant. Fields
                // declared int come out signed, e.g. bytes 18 FC FF FF give -1000 for _maxLow,
                // while a uint field would hold 4294966296.
                selfTestItems[i]._hwType = ((uint)data[3 + index] << 24) + ((uint)data[2 + index] << 16) + ((uint)data[1 + index] << 8) + data[0 + index];
                // index advances 4 per field and 32 per record, matching the struct layout.
                index += 4;
                selfTestItems[i]._testName = ((uint)data[3 + index] << 24) + ((uint)data[2 + index] << 16) + ((uint)data[1 + index] << 8) + data[0 + index];
                index += 4;
                selfTestItems[i]._maxLow = ((int)data[3 + index] << 24) + ((int)data[2 + index] << 16) + ((int)data[1 + index] << 8) + data[0 + index];
                index += 4;
                selfTestItems[i]._maxHigh = ((int)data[3 + index] << 24) + ((int)data[2 + index] << 16) + ((int)data[1 + index] << 8) + data[0 + index];
                index += 4;
                selfTestItems[i]._selftestVal = ((uint)data[3 + index] << 24) + ((uint)data[2 + index] << 16) + ((uint)data[1 + index] << 8) + data[0 + index];
                index += 4;
                selfTestItems[i]._selftestVal2 = ((int)data[3 + index] << 24) + ((int)data[2 + index] << 16) + ((int)data[1 + index] << 8) + data[0 + index];
                index += 4;
                selfTestItems[i]._selftestVal3 = ((uint)data[3 + index] << 24) + ((uint)data[2 + index] << 16) + ((uint)data[1 + index] << 8) + data[0 + index];
                index += 4;
                selfTestItems[i]._selftestVal4 = ((uint)data[3 + index] << 24) + ((uint)data[2 + index] << 16) + ((uint)data[1 + index] << 8) + data[0 + index];
                index += 4;

                // Any record not reporting 1, board ID and EEPROM included, clears the run result
                // here before any row is built.
                if (selfTestItems[i]._selftestVal != 1)
                {
                    ret = false;
                    SelfTestPassed = false;
                }

            }

            // Records 0-8 are supply rails named by PowerSupplyTestEnum; the loop leaves i at 9,
            // which the board ID row below reuses.
            for (i = 0; i < 9; i++)
            {
                selfTestItem.TestType = SelfTestConst.TestTypeEnum.PowerSupply.ToString();
                selfTestItem.TestName = ((SelfTestConst.PowerSupplyTestEnum)i).ToString();
                // Limits and reading are in mV: maxLow 3200 and maxHigh 3400 give nominal 3.3 V
                // and tolerance +/- 0.1 V, and _selftestVal2 3310 shows as 3.31 V.
                float nominal = ((selfTestItems[i]._maxHigh + selfTestItems[i]._maxLow) / 2f) / 1000f;
                selfTestItem.NominalValue = nominal.ToString() + " V";
                float measValue = (selfTestItems[i]._selftestVal2 / (float)1000);
                selfTestItem.MeasuredValue = measValue.ToString() + " V";
                selfTestItem.Tolerance = "+/- " + (((selfTestItems[i]._maxHigh - selfTestItems[i]._maxLow) / (float)2000)).ToString() + " V";
                selfTestItem.Result = selfTestItems[i]._selftestVal == PASSED ? "Passed" : "Failed";
                selfTestItem.ErrorCode = "0";

                // SelfTestItem is a struct, so Add stores a copy and reusing the local for the
                // next row leaves earlier rows unchanged.
                selfTestItemList.Add(selfTestItem);
            }

            // Board Id
            selfTestItem.TestType = SelfTestConst.TestTypeEnum.BoardId.ToString();
            // Record 9 uses the same midpoint and half-range as the rails, but without the /1000
            // scaling or a unit.
            selfTestItem.TestName = ((SelfTestConst.PowerSupplyTestEnum)i).ToString();
            float nominalValue = (selfTestItems[i]._maxHigh + selfTestItems[i]._maxLow) / 2f;
            selfTestItem.NominalValue = nominalValue.ToString();
            selfTestItem.MeasuredValue = (selfTestItems[i]._selftestVal2).ToString();
            selfTestItem.Tolerance = "+/- " + ((selfTestItems[i]._maxHigh - selfTestItems[i]._maxLow) / 2f).ToString();
            selfTestItem.Result = selfTestItems[i]._selftestVal == PASSED ? "Passed" : "Failed";
            if (selfTestItem.Result == "Failed")
            {
                SelfTestPassed = false;
            }
            selfTestItem.ErrorCode = "0";
            selfTestItemList.Add(selfTestItem);

            // Eeprom Test.
            i++;
            // i is now 10, the EEPROM record; only _maxHigh and _selftestVal2 are shown, in hex.
            selfTestItem.TestType = SelfTestConst.TestTypeEnum.EEPROM.ToString();
            selfTestItem.TestName = ((SelfTestConst.PowerSupplyTestEnum)i).ToString();
            selfTestItem.NominalValue = "0x" + selfTestItems[i]._maxHigh.ToString("x");
            selfTestItem.MeasuredValue = "0x" + selfTestItems[i]._selftestVal2.ToString("x");
            selfTestItem.Tolerance = "N/A";
            selfTestItem.Result = selfTestItems[i]._selftestVal == PASSED ? "Passed" : "Failed";
            if (selfTestItem.Result == "Failed")
            {
                SelfTestPassed = false;
            }
            selfTestItem.ErrorCode = "0";
            selfTestItemList.Add(selfTestItem);
            
            return ret;
        }

        /// <summary>
        /// Runs the battery test.
        /// </summary>
        /// <param name="selfTestItemList">The self test item list.</param>
        /// <returns></returns>
        private bool RunBatteryTest(ref List<SelfTestConst.SelfTestItem> selfTestItemList)
        {
            bool ret = true;
            SelfTestConst.SelfTestItem selfTestItem = new SelfTestConst.SelfTestItem();
            SonicHWLib.SmartBatteryInfoStruct batteryStruct = new SonicHWLib.SmartBatteryInfoStruct();
            _hwPowerMonitor.GetSmartBatteryInfo(ref batteryStruct);

            int val = 0;
            // No battery installed counts as a pass with val left at 0, so the row shows 0 V. An
            // installed battery fails only when it reports 0, and the voltage is in mV, e.g. 7400
            // shows 7.4 V.
            if (batteryStruct.Installed == 0)
            {
                ret = true;
            }
            else
            {
                val = batteryStruct.Voltage;

                if (val != 0)
                    ret = true;
                else
                {
                    ret = false;
                    SelfTestPassed = false;
                }
            }

            selfTestItem.TestType = SelfTestConst.TestTypeEnum.Battery.ToString();
            selfTestItem.TestName = "Battery Test";
            selfTestItem.NominalValue = "N/A";
            selfTestItem.MeasuredValue = (((float)val) / 1000).ToString() + " V";
            selfTestItem.Tolerance = "N/A";
            selfTestItem.Result = ret == true ? "Passed" : "Failed";
            if (selfTestItem.Result == "Failed")
            {
                SelfTestPassed = false;
            }
            selfTestItem.ErrorCode = "0";
            selfTestItemList.Add(selfTestItem);

            return ret;
        }

        /// <summary>
        /// Runs the keypad controller test.
        /// </summary>
        /// <param name="selfTestItemList"></param>
        /// <returns></returns>
        private bool RunKeyPadControllerTest(ref List<SelfTestConst.SelfTestItem> selfTestItemList)
        {
            bool ret = true;
            SelfTestConst.SelfTestItem selfTestItem = new SelfTestConst.SelfTestItem();
            SonicHWLib.SonicVnaCommon.KeypadVersionID boardIdInfo = _peripheralControl.GetKeypadVersionIDInfo();

            // Fails only when the board ID string is exactly Unknown; any other string, empty or
            // null included, passes.
            if (boardIdInfo.BoardIDStr != "Unknown")
                ret = true;
            else
            {
                ret = false;
                SelfTestPassed = false;
            }

            selfTestItem.TestType = SelfTestConst.TestTypeEnum.KeypadController.ToString();
            selfTestItem.TestName = "Keypad Controller Test";
            selfTestItem.NominalValue = "N/A";
            selfTestItem.MeasuredValue = boardIdInfo.BoardIDStr;
            selfTestItem.Tolerance = "N/A";
            selfTestItem.Result = ret ==true ? "Passed" : "Failed";
            selfTestItem.ErrorCode = "0";
            selfTestItemList.Add(selfTestItem);

            return ret;
        }

        /// <summary>
        /// Runs the main board temperature test.
        /// </summary>
        /// <param name="selfTestItemList">The self test item list.</param>
        /// <returns></returns>
        private bool RunMainBoardTemperatureTest(ref List<SelfTestConst.SelfTestItem> selfTestItemList)
        {
            float temperature = (float)this._IOControl.ReadTemperature();
            SelfTestConst.SelfTestItem selfTestItem = new SelfTestConst.SelfTestItem();
            
            selfTestItem.TestType = SelfTestConst.TestTypeEnum.Temperature.ToString();
            selfTestItem.TestName = SelfTestConst.TestIDEnum.Temperature_Sensor.ToString();
            selfTestItem.NominalValue = "0";
            selfTestItem.Tolerance = "N/A";
            selfTestItem.ErrorCode = "0";

            // The window is open at both ends, so 90.0 or -40.0 fails. The outcome is written only
            // to the row: this method leaves SelfTestPassed unchanged and always returns true.
            if (temperature > -40 && temperature < 90)
                selfTestItem.Result = SelfTestConst.TestResultEnum.Passed.ToString();
            else
                selfTestItem.Result = SelfTestConst.TestResultEnum.Failed.ToString();

            selfTestItem.MeasuredValue = temperature.ToString() + " C";
            selfTestItemList.Add(selfTestItem);

            return true;
        }

        #endregion

        #region private variables

        /// <summary>
        /// Set by the configure methods and read by the sweep tests for the sweep length and row
        /// names; after a run they hold the last sweep's values.
        /// </summary>
        internal uint NumberOfPoints { get; set; }
        internal double StartFrequency { get; set; }
        internal double StopFrequency { get; set; }
        /// <summary>
        /// Reset to true by RunKh3SelfTest and cleared by failing tests; it decides byteDataOut[0].
        /// </summary>
        internal bool SelfTestPassed { get; set; }

        #endregion
    } // End of Class
} // End of Namespace
