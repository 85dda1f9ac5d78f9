/*
 * Application entry and exit, a liveness check, and a raw trace data event.
 */
using System;

namespace ZENDARO.Ham.Vna
{
    public interface ISweepController
    {
        bool IsAlive();
        void EnterApplication();
        void ExitApplication();
        event EventHandler OnRawTraceData;
    }
}
