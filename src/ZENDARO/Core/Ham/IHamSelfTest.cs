using System;
using static ZENDARO.Core.Ham.DspConst;

namespace ZENDARO.Core.Ham
{
    /// <summary>
    /// Starts the hardware self test and reports its results.
    /// </summary>
    public interface IHamSelfTest
    {
        /// <summary>
        /// Configure the Level of the Self Test to be performed, signal
        /// the NiSelfTestResultNotification so as to kick start the test and
        /// returns status of the test start.
        /// 
        /// NOTE: This call is not block...self test starts in a background thread.
        /// 
        /// </summary>
        /// <param name="Level">Desired level of testing</param>
        /// <returns>0 = Success, else Error</returns>
        Int32 RunSelfTest(SELF_TEST_LEVEL Level);


        /// <summary>
        /// This property is an event that can be bound to the results of a 
        /// triggered self test.
        /// </summary>
        event EventHandler SelfTestResultsReady;


        /// <summary>
        /// From the message class, configure param structure SelfTestResults.
        /// </summary>
        /// <param name="SelfTestResults">Self Test Rwsults</param>
        /// <returns>True if successful</returns>
        Boolean GetSelfTestResults(ref SelfTestResultStruct SelfTestResults);
    }
}
