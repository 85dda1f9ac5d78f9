/*
 * Stands in for the hardware self test. RunSelfTest calls Fire on the results-ready handler and
 * returns 0, and GetSelfTestResults always reports "Pass" with a byte result of 0.
 */
using System;
using ZENDARO.Common.Extensions;
using ZENDARO.Core.Ham;

namespace ZENDARO.Ham
{
    public class MockSelfTestHam : IHamSelfTest
    {
        #region Instance Data

        EventHandler selfTestResultsReady;
        #endregion

        #region IHamSelfTest Members

        public int RunSelfTest(DspConst.SELF_TEST_LEVEL Level)
        {
           this.selfTestResultsReady.Fire(this);

            return 0;
        }

        public event EventHandler SelfTestResultsReady
        {
            add { selfTestResultsReady += value; }
            remove { selfTestResultsReady -= value; }
        }

        public bool GetSelfTestResults(ref DspConst.SelfTestResultStruct SelfTestResults)
        {
            // Only OverallResult and ByteResult are filled in here; no per-test items are
            // supplied.
            SelfTestResults = new DspConst.SelfTestResultStruct
                                  {
                                      OverallResult = "Pass",
                                      ByteResult = 0x00
                                  };
            return true;
        }
        #endregion
    }
}
