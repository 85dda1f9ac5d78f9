using System.Drawing;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.CommonGui.SharedComponents
{
    /// <summary>
    /// The memory trace's construction: its lock, its drawing and update delegates.
    /// </summary>
    public partial class MemoryTrace
    {
        /// <summary>
        /// The memory trace stays hidden until data is stored to it and it is shown; a pending
        /// update scales the stored data into the trace points (or, on a circular graph, into the
        /// circular graph's points).
        /// </summary>
        public MemoryTrace()
        {
            _syncLock = new object();
            _tracePoints = new Point[0];
            _circularGraph = new CircularGraphType { ParentTrace = this };
            _doRescaleTracePoints = RescaleRectiLinearTrace;
            _doUpdateDelegate = () =>
            {
                if (_graphGroup.IsCircular() || _graphGroup == GraphTypeGroup.Polar)
                {
                    _circularGraph.ForegroundPen = ForegroundPen;
                    _circularGraph.OnUpdateCircularTrace();
                }
                else
                {
                    this.UpdateTraceDataBuffers();
                }
            };
            UpdateDrawDelegate(_graphGroup, _showLimitLines);
            IsDownSamplingOn = false;
            Visible = false;
        }
    }
}
