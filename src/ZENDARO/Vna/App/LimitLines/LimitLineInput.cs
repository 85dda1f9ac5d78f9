using ZENDARO.VnaApp.Datas;
using ZENDARO.Vna.App.Datas;
using ZENDARO.Vna.App.TraceMath;
using ZENDARO.VnaApp.Scalings;
using ZENDARO.VnaApp.Sweeps;
using ZENDARO.VnaApp.Traces;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.Vna.App.LimitLines
{
    /// <summary>
    /// Gathers what limit-line testing needs from a trace, its sweep context and its hold state;
    /// trace members are read on each access.
    /// </summary>
    public class LimitLineInput : ILimitLineInput
    {
        #region Private Members

        private readonly IITrace _trace;
        private readonly ISweepContext _context;
        private readonly IHold _hold;

        #endregion

        #region Public Constructors

        public LimitLineInput(IITrace trace, ISweepContext sweepContext, IHold sweepMode)
        {
            _trace = trace;
            _context = sweepContext;
            _hold = sweepMode;
        }

        #endregion

        #region Public Members

        /// <summary>
        /// The final data object for the trace data being viewed, not necessarily
        /// the data that is being updated on each sweep.
        /// </summary>
        public IFinalData TraceDataBeingViewed
        {
            // Uses ActiveFinalData, so limit tests check the data being shown, which may differ
            // from the data each sweep updates.
            get { return _trace.ActiveFinalData; }
        }

        /// <summary>
        /// The measurement context for the trace.
        /// </summary>
        public ISweepContext SweepContext
        {
            get { return _context; }
        }

        /// <summary>
        /// The HOLD state object.
        /// </summary>
        public IHold SweepMode
        {
            get { return _hold; }
        }

        /// <summary>
        /// The scaling application to be using for limit testing.
        /// </summary>
        public IScaling CurrentScaling
        {
            // Read from the trace on each call, so a scaling change shows up at once.
            get { return _trace.Scaling; }
        }

        /// <summary>
        /// The trace math object.
        /// </summary>
        public ITraceMathOperation TraceMath
        {
            get { return _trace.TraceMath; }
        }

        /// <summary>
        /// The trace memory buffer.
        /// </summary>
        public IMemoryBuffer MemoryBuffer
        {
            get { return _trace.MemoryBuffer; }
        }

        /// <summary>
        /// The sweep domain type.
        /// </summary>
        public SweepDomainEnum SweepDomain
        {
            get { return _trace.SweepDomain; }
        }

        #endregion
    }
}
