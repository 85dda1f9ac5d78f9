/*
 * Simulates a VNA channel without hardware, keeping sweep point bookkeeping and the config, exec
 * and query objects it is given. The NumPoints setter runs under ChannelLock. It caps
 * NumProcessPoints at 21 and resets StartIndex and StopIndex to span the processed points.
 * IsAlive, EnterApplication and ExitApplication do no hardware work.
 */
using System;

namespace ZENDARO.Ham.Vna
{
    internal class FakedHamChannel : Core.Ham.HamChannel , IVnaHamChannel
    {
        private const Int32 NUM_TRACE_POINTS = 21;
        private Int32 numPoints = 257;
        private object synObject = new object();

        public FakedHamChannel(IHamConfig config, IHamExec exec, IHamQuery query) 
        {
            // ChannelLock is assigned before NumPoints because the NumPoints setter locks on it,
            // and locking on a null object throws.
            IHamConfig = config;
            IHamQuery = query;
            IHamExec = exec;
            ChannelLock = new object();
            
            // NumProcessPoints is still 0 here, so setting 257 raises it to Math.Min(257, 21) = 21
            // and sets StopIndex to 20.
            NumPoints = 257;
            NumProcessPoints = NUM_TRACE_POINTS;
            StartIndex = 0;
            // This overwrites the StopIndex the setter chose, so after construction StopIndex is
            // 256 while NumProcessPoints is 21.
            StopIndex = NumPoints - 1;
            TracePointOffset = 0;
        }

        public EventHandler NotifyStart { get; set; }
        public EventHandler NotifyStop { get; set; }
        public object ChannelLock { get; set; }
        public override Int32 NumPoints
        {
            get { return numPoints; }
            set
            {
                lock (ChannelLock)
                {
                        numPoints = value;

                        // A smaller point count shrinks processing to match. For example,
                        // NumPoints 5 gives NumProcessPoints 5 and StopIndex 4.
                        if (numPoints < NumProcessPoints)
                        {
                            NumProcessPoints = numPoints;
                        }

                        // A larger point count raises processing to at most 21 points, e.g. NumPoints
                        // 257 gives StopIndex 20.
                        if (numPoints > NumProcessPoints)
                        {
                            NumProcessPoints = Math.Min(numPoints, NUM_TRACE_POINTS);
                        }

                        StartIndex = 0;
                        StopIndex = NumProcessPoints - 1;

                        if (StopIndex >= numPoints)
                        {
                            throw new Exception();
                        }

               }
            }
        }

        public Int32 NumProcessPoints { get; set; }
        public Int32 StartIndex { get; set; }
        public Int32 StopIndex { get; set; }
        public Int32 SweepCount { get; set; }
        public Int32 TracePointOffset { get; set; }
        public IHamConfig IHamConfig { get; set; }
        public IHamExec IHamExec { get; set; }
        public IHamQuery IHamQuery { get; set; }
        public Vna.IVnaControl VnaControl { get; internal set; }
        /// <summary>
        /// The simulated channel always reports itself as alive.
        /// </summary>
        public bool IsAlive()
        {
            return true;
        }

        /// <summary>
        /// Enter Application 
        /// </summary>
        public override void EnterApplication()
        {
            // No-Op
        }

        /// <summary>
        /// Exit Application
        /// </summary>
        public override void ExitApplication()
        {
            // No-Op
        }

    }
}
