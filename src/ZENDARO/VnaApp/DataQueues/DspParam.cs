using ZENDARO.VnaHam.ManagedDspTypes;

namespace ZENDARO.VnaApp.DataQueues
{
    /// <summary>
    /// The sweep bookkeeping the signal processor reports with each trace of one port.
    /// </summary>
    internal class DspParam : IDspParam
    {
        public DspConst.MEAS_PARAM MeasTranslationParam { get; set; }

        public uint MtSweepCount { get; set; }

        public uint DspSweepCount { get; set; }

        public uint PwrSwp_FreqIndex { get; set; }

        public DspConst.DC_TYPE DCParam { get; set; }

        public uint TraceStartIndex { get; set; }

        public uint TraceStopIndex { get; set; }

        public int PointCount { get; set; }

        public bool SynchronizeDisplay { get; set; }
    }
}
