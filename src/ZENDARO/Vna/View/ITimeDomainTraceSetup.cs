/*
 * View-side time domain response settings: the current ResponseType plus separate LPResponseType
 * and BPResponseType values.
 */
using ZENDARO.Common.Events;
using ZENDARO.Vna.App.TimeDomains;
using static ZENDARO.VnaApp.VnaEnum;


namespace ZENDARO.Vna.View
{
    public interface ITimeDomainTraceSetup
    {
        TDResponseType ResponseType { get; set; }
        TDResponseType LPResponseType { get; set; }
        TDResponseType BPResponseType { get; set; }
    }
}
