/*
 * Brightness control that does nothing: Brightness ignores writes and always reads 0, and the
 * changed event is never raised. The constructor subscribes an empty handler that the finalizer
 * removes again.
 */
using ZENDARO.Common.Events;

namespace ZENDARO.SysServices.LCDBrightness
{
    internal class FFLCDBrightness : ILCDBrightness
    {
        // Variable to hold value of event.
        private System.EventHandler<OneParamEventArg<int>>
            _brightnessChangedEvent;

        internal FFLCDBrightness()
        {
            _brightnessChangedEvent += FFLCDBrightness_BrightnessChangedEvent;
        }

        ~FFLCDBrightness()
        {
            _brightnessChangedEvent -= FFLCDBrightness_BrightnessChangedEvent;
        }

        private void FFLCDBrightness_BrightnessChangedEvent(object sender,
                                                            OneParamEventArg
                                                                <int> e)
        {
        }

        /// <summary>
        /// The setter stores nothing, so listeners never see a change and reads stay at 0.
        /// </summary>
        public int Brightness
        {
            set { }
            get { return 0; }
        }

        // Variable to hold value of event.
        public event System.EventHandler<OneParamEventArg<int>>
            BrightnessChangedEvent
        {
            add { _brightnessChangedEvent += value; }
            remove { _brightnessChangedEvent -= value; }
        }
    }
}
