/*
 * Turns a self-test result struct into event arguments for the GUI. The overall verdict and result
 * word are copied straight across, and each per-test entry becomes an ISelfTestInfo, kept in the
 * same order.
 */
#region Using Directives (Required)

using System;
using System.Collections.Generic;
using ZENDARO.Core.Ham;

#endregion Using Directives (Required)

namespace ZENDARO.Common.Events
{
    /// <summary>
    /// To let GUI know to popup Self Test Dialog
    /// </summary>
    public class SelfTestEventArgs : EventArgs
    {
        public SelfTestEventArgs(DspConst.SelfTestResultStruct selfTestStruct)
        {
            OverallPassFail = selfTestStruct.OverallResult;
            Result = selfTestStruct.ByteResult;
            // Capacity is set to the number of entries, so the list fills without resizing; an
            // empty result array gives an empty list.
            Tests = new List<ISelfTestInfo>(selfTestStruct.SelfTestResults.Length);
            foreach (var selfTest in selfTestStruct.SelfTestResults)
            {
                // Every field goes across as the same string, with no parsing of the nominal,
                // tolerance or measured values.
                Tests.Add(new SelfTestInfo(selfTest.TestType, selfTest.TestName, selfTest.NominalValue,
                    selfTest.Tolerance, selfTest.MeasuredValue, selfTest.Result, selfTest.ErrorCode));
            }
        }

        /// <summary>
        /// Copied from the struct's ByteResult; only the constructor sets it.
        /// </summary>
        public uint Result { get; private set; }

        public string OverallPassFail { get; private set; }

        public IList<ISelfTestInfo> Tests { get; private set; }
    }

    /// <summary>
    /// Read-only holder for one test's strings, all set once by its constructor.
    /// </summary>
    public class SelfTestInfo : ISelfTestInfo
    {
        public SelfTestInfo(string testType, string testName, string nominalValue, string tolerance, string measuredValue, string result, string errorCode)
        {
            TestType = testType;
            TestName = testName;
            NominalValue = nominalValue;
            Tolerance = tolerance;
            MeasuredValue = measuredValue;
            Result = result;
            ErrorCode = errorCode;
        }

        #region ISelfTestInfo Members

        public string TestType { get; private set; }

        public string TestName { get; private set; }

        public string NominalValue { get; private set; }

        public string Tolerance { get; private set; }

        public string MeasuredValue { get; private set; }

        public string Result { get; private set; }

        public string ErrorCode { get; private set; }

        #endregion
    }
}
