/*
 * Turns a hardware self-test result structure into event arguments: the overall pass/fail text,
 * the numeric result code, and one SelfTestInfo per test item. The constructor copies every field
 * of each item, in array order, into a new SelfTestInfo. All setters are private, so the values
 * cannot change once the object is constructed.
 */
using System.Collections.Generic;
using System;
using ZENDARO.VnaHam;
using ZENDARO.VnaHam.ManagedDspTypes;

namespace ZENDARO.Vna.Events
{
    /// <summary>
    /// Provides information on the results of the VNA self tests
    /// </summary>
    public class SelfTestEventArgs : EventArgs
    {
        /// <summary>
        /// this overall result/error code of the self test.  0 if no errors or the error code(s).
        /// </summary>
        uint result;
        public uint Result { get { return result; } private set { result = value; } }

        /// <summary>
        /// Overall pass/fail result of the self test
        /// </summary>
        string overallPassFail;
        public string OverallPassFail { get { return overallPassFail; } private set { overallPassFail = value; } }

        /// <summary>
        /// Lists the indivual tests and the results of those tests
        /// </summary>
        IList<ISelfTestInfo> tests;
        public IList<ISelfTestInfo> Tests { get { return tests; } private set { tests = value; } }

        public SelfTestEventArgs(DspConst.SelfTestResultStruct selfTestStruct)
        {
            this.OverallPassFail = selfTestStruct.OverallResult;
            this.Result = selfTestStruct.ByteResult;
            // Sizes the list to the item count. A null SelfTestResults array throws
            // NullReferenceException here, while an empty array gives an empty Tests list.
            this.Tests = new List<ISelfTestInfo>(selfTestStruct.SelfTestResults.Length);

            foreach (DspConst.SelfTestItem selfTestItem in selfTestStruct.SelfTestResults)
            {
                // Argument order must match the SelfTestInfo constructor exactly. All seven
                // arguments are strings, so a swap would compile and quietly put values under the
                // wrong labels.
                this.Tests.Add(
                    new SelfTestInfo(
                        selfTestItem.TestType,
                        selfTestItem.TestName,
                        selfTestItem.NominalValue,
                        selfTestItem.Tolerance,
                        selfTestItem.MeasuredValue,
                        selfTestItem.Result,
                        selfTestItem.ErrorCode));
            }
        }
    }

    /// <summary>
    /// Read-only outside the class; each field keeps the string it was given, with no parsing of
    /// values, results or codes.
    /// </summary>
    public class SelfTestInfo : ISelfTestInfo
    {
        string testType;
        string testName;
        string nominalValue;
        string tolerance;
        string measuredValue;
        string result;
        string errorCode;

        public string TestType { get { return testType; }  private set { testType = value; } }

        public string TestName { get { return testName; } private set { testName = value; } }

        public string NominalValue { get { return nominalValue; } private set { nominalValue = value; } }

        public string Tolerance { get { return tolerance; } private set { tolerance = value; } }

        public string MeasuredValue { get { return measuredValue; } private set { measuredValue = value; } }
        
        public string Result { get { return result; } private set { result = value; } }

        public string ErrorCode { get { return errorCode; } private set { errorCode = value; } }


        /// <summary>
        /// Assigns each argument to the property in the same position without any checks, so null
        /// strings are stored as null.
        /// </summary>
        public SelfTestInfo(string testType, string testName, string nominalValue,
            string tolerance, string measuredValue, string result, string errorCode )
        {
            this.TestType = testType;
            this.TestName = testName;
            this.NominalValue = nominalValue;
            this.Tolerance = tolerance;
            this.MeasuredValue = measuredValue;
            this.Result = result;
            this.ErrorCode = errorCode;
        }
    }
}
