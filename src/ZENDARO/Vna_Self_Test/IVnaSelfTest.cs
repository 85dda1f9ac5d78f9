/*
 * Declares a disposable VNA self test that runs at a chosen level, reports an overall result byte,
 * raises SelfTestResultsReady, and returns results as text, raw structs or items.
 */
using System;

namespace Vna_Self_Test
{
    public interface IVnaSelfTest:IDisposable
    {
        Int32 RunSelfTest(SonicSelfTest.SELF_TEST_LEVEL Level, ref Byte OverallResult);

        void GetSelfTestResults(ref string strSelfTestResults, SonicSelfTest.SELF_TEST_RESULT_FORMAT format, Boolean Verbose);

        event System.EventHandler SelfTestResultsReady;

        bool GetSelfTestResults_Raw(ref SonicSelfTest.SelfTestResultStruct_Raw[] RawResults);

        bool GetSelfTestResults(ref SonicSelfTest.SelfTestResultStruct selfTestResults);
    }
}
