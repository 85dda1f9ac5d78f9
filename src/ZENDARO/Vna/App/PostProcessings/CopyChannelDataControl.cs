/*
 * Copies per-port trace points from a source buffer into a destination buffer over the current
 * processing range, and can switch itself off after one pass.
 */
using System.Collections.Generic;
using static ZENDARO.Core.MTEnum;
using ZENDARO.Core.PostProcessings;
using ZENDARO.VnaApp.DataQueues;
using static ZENDARO.VnaApp.IntMTConstants;
using ZENDARO.VnaApp.PostProcessings;

namespace ZENDARO.Vna.App.PostProcessings
{
    internal class CopyChannelDataControl : PostProcessingControl
    {
        #region Private Fields

        /// <summary>
        /// Both dictionaries are keyed by port; the destination needs every key the source has,
        /// with lists long enough to be indexed up to StopProcessIndex.
        /// </summary>
        private Dictionary<PortNumberEnum, List<ITracePoint>> _srcBuffer;
        private Dictionary<PortNumberEnum, List<ITracePoint>> _destinationBuffer;
        private bool _autoReset;

        #endregion

        #region Public Methods

        public CopyChannelDataControl(
            IVnaPostProcessingParam postProcessingParam,
            Dictionary<PortNumberEnum, List<ITracePoint>> srcBuffer,
            Dictionary<PortNumberEnum, List<ITracePoint>> desBuffer,
            bool autoReset)

            : base(postProcessingParam, false)
        {
            _srcBuffer = srcBuffer;
            _destinationBuffer = desBuffer;
            _autoReset = autoReset;
        }

        #endregion

        #region Internal Properties

        internal ChannelProcessingEnum ID { get; set; }

        #endregion

        #region Public Methods

        public override void PerformProcessing()
        {
            var n = 0;
            ITracePoint source;

            foreach (var kvp in _srcBuffer)
            {
                // The range is inclusive at both ends: start 10 and stop 12 copy three points per
                // port, each into the same index it came from.
                for (n = StartProcessIndex; n <= StopProcessIndex; n++)
                {
                    source = kvp.Value[n];

                    _destinationBuffer[kvp.Key][n] = source.Clone(source);
                }
            }

            if (_autoReset)
            {
                // With autoReset the control turns IsOn off after its first pass, making it a
                // one-shot copy.
                IsOn = false;
            }
        }

        #endregion
    }
}
