/*
 * Adapts the VnaSelfTest module to IHamSelfTest. RunSelfTest subscribes to the module's completion
 * event, starts the test and keeps the overall byte result that the module returns through its out
 * parameter. On completion the handler unsubscribes itself and forwards the module's sender and
 * arguments to this class's subscribers. GetSelfTestResults copies the module's result struct into
 * the DspConst types, pairing it with the stored byte result.
 */
using System;
using ZENDARO.Core.Ham;
using Vna_Self_Test;
using ZENDARO.Common.DebugTool;

namespace ZENDARO.Sys.Ham
{
  
    /// <summary>
    /// system wide hand off point to Hardware self tests
    /// </summary>
        
    public class SelfTest : IHamSelfTest
    {
        #region Instance Data
        private EventHandler selfTestResultsReady; //private delegate

        /// <summary>
        /// Starts at 1 and is overwritten by each RunSelfTest, so results read before any run carry
        /// 1.
        /// </summary>
        private byte overallByteResult = 1;
        #endregion

        /// <summary>
        /// creates the self test module
        /// </summary>
        internal SelfTest()
        {
            SelfTestModule = SelfTestFactory.GetVnaSelfTest();
        }

        #region Properties
        internal VnaSelfTest SelfTestModule
        {
            get;
            set;
        }

        #endregion
        #region IHamSelfTest Members

        public int RunSelfTest(DspConst.SELF_TEST_LEVEL Level)
        {
            DebugOutput.WriteLine("--Start Self Test--", CategoryEnum.SELF_TEST);
            SelfTestModule.SelfTestResultsReady += SelfTestModule_SelfTestResultsReady;
            // The level is cast through byte into the module's enum, so both enums must use the
            // same numeric values.
            return SelfTestModule.RunSelfTest((SelfTestConst.SELF_TEST_LEVEL) (byte)Level, out overallByteResult);
       
        }

        private void SelfTestModule_SelfTestResultsReady(object sender, EventArgs e)
        {
            DebugOutput.WriteLine("Received Self Test Completed Confirmation", CategoryEnum.SMU);
            // Pairs with the subscription in RunSelfTest, so a finished run leaves no handler
            // behind and each completion is forwarded once.
            SelfTestModule.SelfTestResultsReady-= SelfTestModule_SelfTestResultsReady;
            if (selfTestResultsReady != null)
            {
                selfTestResultsReady(sender, e);
            }
        }


        public bool GetSelfTestResults(ref DspConst.SelfTestResultStruct SelfTestResults)
        {
            SelfTestConst.SelfTestResultStruct selfTestResult = new SelfTestConst.SelfTestResultStruct();
            if (SelfTestModule.GetSelfTestResults(ref selfTestResult))
            {
                SelfTestResults.OverallResult = selfTestResult.OverallResult;
                SelfTestResults.ByteResult = overallByteResult;
                // A fresh array of the same length is built and filled item by item, e.g. 3 module
                // items give 3 new DspConst items.
                int len = selfTestResult.SelfTestResults.Length;
                SelfTestResults.SelfTestResults =
                    new DspConst.SelfTestItem[len];
                for (int i = 0; i < len; i++)
                {
                    SelfTestConst.SelfTestItem item1 = selfTestResult.SelfTestResults[i];
                    SelfTestResults.SelfTestResults[i]=
                    new DspConst.SelfTestItem {ErrorCode = item1.ErrorCode,
                                       MeasuredValue = item1.MeasuredValue,
                                       NominalValue = item1.NominalValue,
                                       Result = item1.Result,
                                       TestName = item1.TestName,
                                       TestType = item1.TestType,
                                       Tolerance = item1.Tolerance};

                }
                return true;
            }
            // On failure the caller's struct is left untouched.
            return false;
        }

        public event EventHandler SelfTestResultsReady
        {
            add { selfTestResultsReady += value; }
            remove { selfTestResultsReady -= value; }
        }
        #endregion
    }
}
