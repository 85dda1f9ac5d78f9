// Stand-in for the instrument's self test: VnaSelfTest, the device self test SelfTestFactory hands
// out. On the KittyHawk model it runs part 028's own KH_SelfTests against the stand-in hardware.
// The other models ran their self test in the FPGA driver, which is not here: for them it reads
// the supply rails, the main board temperature and the battery from the stand-in hardware and
// reports each as passed. A run is synchronous: RunSelfTest returns when the results are ready,
// after SelfTestResultsReady is raised with the overall result (SelfTestEventArgs). The overall
// byte is 0 when every test passed (the complement of the driver's TestResultEnum byte), as the
// self-test ham and its callers read it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using SonicHWLib;
using SonicHWLib.SonicVnaCommon;

namespace Vna_Self_Test
{
    public class VnaSelfTest : IVnaSelfTest, IDisposable
    {
        private static VnaSelfTest _instance;
        private static readonly object instanceLock = new object();

        private readonly object _lock = new object();
        private SelfTestConst.SelfTestItem[] _results = new SelfTestConst.SelfTestItem[0];
        private byte _overallResult = (byte)SelfTestConst.TestResultEnum.NotImplemented;

        public static VnaSelfTest Instance
        {
            get
            {
                lock (instanceLock)
                {
                    return _instance ?? (_instance = new VnaSelfTest());
                }
            }
        }

        public event EventHandler SelfTestResultsReady;

        /// <summary>
        /// The control panel disposes the self test when it closes; the stand-in holds nothing
        /// to release, and the instance stays usable.
        /// </summary>
        public void Dispose()
        {
        }

        public int RunSelfTest(SelfTestConst.SELF_TEST_LEVEL Level, out byte OverallResult)
        {
            var hwResult = new byte[1];
            var results = new SelfTestConst.SelfTestResultStruct();
            IVnaSelfTestHW hw = SonicHWLibFactory.InstrumentName == SonicHWLibFactory.InstrumentEnum.KittyHawk
                ? KH_SelfTests.Instance
                : (IVnaSelfTestHW)new PlainSelfTest();
            hw.RunVnaSelfTest(Level, ref hwResult);
            hw.GetSelfTestResults(ref results);
            lock (_lock)
            {
                _results = results.SelfTestResults ?? new SelfTestConst.SelfTestItem[0];
                _overallResult = (byte)~hwResult[0];
                OverallResult = _overallResult;
            }
            EventHandler handler = SelfTestResultsReady;
            if (handler != null)
            {
                handler(this, new SelfTestEventArgs(OverallResult == 0 ? "Pass" : "Fail", OverallResult));
            }
            return 0;
        }

        int IVnaSelfTest.RunSelfTest(SelfTestConst.SELF_TEST_LEVEL Level, ref byte OverallResult)
        {
            return RunSelfTest(Level, out OverallResult);
        }

        public bool GetSelfTestResults(ref SelfTestConst.SelfTestResultStruct SelfTestResults)
        {
            lock (_lock)
            {
                SelfTestResults.OverallResult = _overallResult == 0 ? "Pass" : "Fail";
                SelfTestResults.SelfTestResults = (SelfTestConst.SelfTestItem[])_results.Clone();
            }
            return true;
        }

        /// <summary>
        /// The results as text: one line per test (failed tests only unless verbose), after the
        /// overall result; the SCPI format separates the fields with commas.
        /// </summary>
        public void GetSelfTestResults(ref string strSelfTestResults, SelfTestConst.SELF_TEST_RESULT_FORMAT format, bool Verbose)
        {
            var results = new SelfTestConst.SelfTestResultStruct();
            GetSelfTestResults(ref results);
            bool scpi = format == SelfTestConst.SELF_TEST_RESULT_FORMAT.SCPI_FORMAT;
            var text = new StringBuilder(results.OverallResult);
            foreach (SelfTestConst.SelfTestItem item in results.SelfTestResults)
            {
                if (!Verbose && item.Result != SelfTestConst.TestResultEnum.Failed.ToString())
                {
                    continue;
                }
                string[] fields = { item.TestType, item.TestName, item.NominalValue, item.Tolerance, item.MeasuredValue, item.Result, item.ErrorCode };
                text.Append(scpi ? "," : "\r\n").Append(string.Join(scpi ? "," : "  ", fields));
            }
            strSelfTestResults = text.ToString();
        }

        /// <summary>
        /// The results with their names as enum values and the leading number of each value text.
        /// </summary>
        public bool GetSelfTestResults_Raw(ref SelfTestConst.SelfTestResultStruct_Raw[] RawResults)
        {
            var results = new SelfTestConst.SelfTestResultStruct();
            GetSelfTestResults(ref results);
            RawResults = new SelfTestConst.SelfTestResultStruct_Raw[results.SelfTestResults.Length];
            for (int i = 0; i < RawResults.Length; i++)
            {
                SelfTestConst.SelfTestItem item = results.SelfTestResults[i];
                RawResults[i].TestType = Parse(item.TestType, SelfTestConst.TestTypeEnum.None);
                RawResults[i].TestID = Parse(item.TestName, default(SelfTestConst.TestIDEnum));
                RawResults[i].Result = Parse(item.Result, SelfTestConst.TestResultEnum.NotImplemented);
                RawResults[i].MeasuredValue = LeadingNumber(item.MeasuredValue);
                RawResults[i].NominalValue = LeadingNumber(item.NominalValue);
                RawResults[i].ValueUnits = item.MeasuredValue != null && item.MeasuredValue.EndsWith(" V") ? SelfTestConst.ValueUnitsEnum.Volts : SelfTestConst.ValueUnitsEnum.None;
            }
            return true;
        }

        private static T Parse<T>(string name, T otherwise) where T : struct
        {
            T value;
            return Enum.TryParse(name, out value) ? value : otherwise;
        }

        private static float LeadingNumber(string text)
        {
            float value;
            string first = (text ?? string.Empty).Trim().Split(' ')[0];
            return float.TryParse(first, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0f;
        }

        /// <summary>
        /// The readings of the stand-in hardware, each reported as passed.
        /// </summary>
        private sealed class PlainSelfTest : IVnaSelfTestHW
        {
            private readonly List<SelfTestConst.SelfTestItem> _items = new List<SelfTestConst.SelfTestItem>();

            public bool RunVnaSelfTest(SelfTestConst.SELF_TEST_LEVEL enumSelfTestLevel, ref byte[] byteDataOut)
            {
                var rails = new List<clsADCMonItem>();
                SonicHWLibFactory.GetSonicHwSystemInterface().GetVoltageMonitorReadings(ref rails);
                foreach (clsADCMonItem rail in rails)
                {
                    Add(SelfTestConst.TestTypeEnum.PowerSupply, rail.Description, rail.Reading + " V");
                }
                float temperature = 0;
                SonicHWLibFactory.GetSonicHwInterface().GetTemperatureReading(TemperatureMonitorLocation.MainBoard, ref temperature);
                Add(SelfTestConst.TestTypeEnum.Temperature, SelfTestConst.TestIDEnum.Temperature_Sensor.ToString(), temperature + " C");
                var battery = new SmartBatteryInfoStruct();
                SonicHWLibFactory.GetHwPowerMonitorInterface().GetSmartBatteryInfo(ref battery);
                Add(SelfTestConst.TestTypeEnum.Battery, "Battery Test", (battery.Voltage / 1000f) + " V");
                byteDataOut[0] = (byte)SelfTestConst.TestResultEnum.Passed;
                return true;
            }

            public bool GetSelfTestResults(ref SelfTestConst.SelfTestResultStruct SelfTestResults)
            {
                SelfTestResults.SelfTestResults = _items.ToArray();
                return true;
            }

            private void Add(SelfTestConst.TestTypeEnum type, string name, string measured)
            {
                _items.Add(new SelfTestConst.SelfTestItem
                {
                    TestType = type.ToString(),
                    TestName = name,
                    NominalValue = "N/A",
                    Tolerance = "N/A",
                    MeasuredValue = measured,
                    Result = SelfTestConst.TestResultEnum.Passed.ToString(),
                    ErrorCode = "0"
                });
            }
        }
    }
}
