using System;
using ZENDARO.Common.Events;
using ZENDARO.Vna.Events;
using MTEnum = ZENDARO.VnaApp.MTEnum;

namespace ZENDARO.VnaApp.Diagnostics
{
    /// <summary>
    /// Runs the chosen self-test and reports its result rows and overall pass or fail.
    /// </summary>
    public interface ISelfTest
    {
        ZENDARO.SysServices.SSEnum.SelfTestType SelfTestType { get; set; }

        /// <summary>
        ///  Starts executing a SelfTest and blocks on the 
        ///  Thread till the resulting test is return or it timedout
        /// </summary>
        void Start();

        /// <summary>
        /// Stops a running self-test.
        /// </summary>
        void Abort();

        event EventHandler<SelfTestEventArgs> SelfTestResultsEvent;

        event EventHandler<OneParamEventArg<MTEnum.CalStatus>> SelfTestPassFailEvent;
        
    }
}
