/*
 * Stores a trace's time-domain response type and copies each assigned value into a lowpass or
 * bandpass slot, keeping the last choice of each kind. Without the lowpass time-domain option,
 * assignments are forced to None.
 */
using ZENDARO.Common;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Vna.Extensions; 
using ZENDARO.Configurable;
using OptionManager;

namespace ZENDARO.Vna.View
{
    /// <summary>
    /// This class implements the ITimeDomainTraceSetup interface.
    /// </summary>
    [NotifyPropertyChanged]
    class TimeDomainTraceSetup : ITimeDomainTraceSetup
    {
        [LogUserSetProperty(AspectPriority = 3)]
        public VnaApp.VnaEnum.TDResponseType ResponseType
        {
            get { return _responseType; }
            set
            {
                // Without the option the requested value is dropped, and the lowpass slot keeps
                // its prior value.
                if (!SystemConfigurable.IsOptionInstalled(SystemOptionBit.LowpassTimeDomain)) // no time domain option
                {
                    _responseType = VnaApp.VnaEnum.TDResponseType.None;
                    BPResponseType = VnaApp.VnaEnum.TDResponseType.None;
                }
                else 
                {
                    _responseType = value;

                    // Set either the bandpass or lowpass properties in kind with the ResponseType value .....

                    if (value.IsLowpassProcessing())
                        LPResponseType = value;
                    else
                        BPResponseType = value;
                }
            }
        }

        public VnaApp.VnaEnum.TDResponseType LPResponseType
        {
          get { return _lpResponseType; }
          set { _lpResponseType = value; }
        }
        /// <summary>
        /// Starts as Lowpass, while the other two fields start at the enum default.
        /// </summary>
        VnaApp.VnaEnum.TDResponseType _lpResponseType = VnaApp.VnaEnum.TDResponseType.Lowpass;

        public VnaApp.VnaEnum.TDResponseType BPResponseType
        {
            get { return _bpResponseType; }
            set { _bpResponseType = value; }
        }

        VnaApp.VnaEnum.TDResponseType _bpResponseType;
        VnaApp.VnaEnum.TDResponseType _responseType;
    }
}
