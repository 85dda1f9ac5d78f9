/*
 * Enumerates the VIP states, including three wait-for-completion states.
 */
namespace ZENDARO.VIP.App
{
    public enum VipStateEnums
    {
        /// <summary>
        /// Value 0, the default.
        /// </summary>
        NotReady, 
        CaptureAnalyze,
        Live,
        WaitForCaptureCompleted,
        WaitForAnalyzingCompleted,
        WaitForSwithingToLiveCompleted
    }
}
