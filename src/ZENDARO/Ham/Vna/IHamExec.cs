/*
 * Start and Stop take DspConst selectors, Hold and UnHold pair up, and raw display data arrives by
 * event.
 */
using System;
using ZENDARO.VnaHam.ManagedDspTypes;

namespace ZENDARO.Ham.Vna
{
    public interface IHamExec
    {        
        void Stop(DspConst.STOP_FUNCTION value);
        void Start(DspConst.START_FUNCTION value);
        void StartFactoryIFCal();
        void Hold();
        void UnHold();
        bool ZeroSensor();
        event EventHandler OnRawInfoDisplayData;
    }
}
