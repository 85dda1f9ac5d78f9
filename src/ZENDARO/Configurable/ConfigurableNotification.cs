/*
 * Holds one shared instance whose MaxSystemFreqChanged event is raised by SystemConfigurable's
 * MaxSystemFreq setter; subscribers attach through Instance.
 */
using System;

namespace ZENDARO.Configurable
{
    public class ConfigurableNotification
    {
        private static ConfigurableNotification _instance;
        public static ConfigurableNotification Instance
        {
            get
            {
                // The first read creates the instance, and later reads return that same object, so
                // attached handlers persist.
                return _instance ?? (_instance = new ConfigurableNotification());
            }
        }

        /// <summary>
        /// Event handler for notifying user that max system frequency is changed
        /// </summary>
        public event EventHandler MaxSystemFreqChanged;

        internal void NotifyMaxSystemFreqChange()
        {
            if (MaxSystemFreqChanged != null)
                MaxSystemFreqChanged(this, EventArgs.Empty);
        }
    }
}
