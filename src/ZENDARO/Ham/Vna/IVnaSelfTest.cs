using System;
using DspConst = ZENDARO.Core.Ham.DspConst;


namespace ZENDARO.Ham.Vna
{
    /// <summary>
    /// This interface is used to define the attributes and functions
    /// that must be defined in any object that acts as a driver
    /// specifically for the VNA self-test commands.
    /// </summary>
    public interface IVnaSelfTest
    {
        #region Functions

        /// <summary>
        /// Execute the self-test
        /// </summary>
        /// <param name="Level">1=Quick, 2=Full</param>
        /// <returns>0 if all OK, negative otherwise. See the DspConst error codes</returns>
        int RunSelfTest(DspConst.SELF_TEST_LEVEL Level);
        #endregion
        #region Properties
        event System.EventHandler SelfTestResultsReady;
        /// <summary>
        /// Call after SelfTestResultsReady fires; the bool reports whether the struct was filled.
        /// </summary>
        bool GetSelfTestResults(ref DspConst.SelfTestResultStruct SelfTestResults);
        #endregion
    }
}
