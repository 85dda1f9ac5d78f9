/*
 * Carries the settings for one smoothing pass: the input and output complex-sample lists, point
 * counts, the smoothing window, a group-delay flag and a lock object. SmoothingProcessor copies
 * these into its state controller before it runs.
 */
using System.Collections.Generic;
using ZENDARO.VnaApp.CMath;

namespace ZENDARO.Vna.App.Components.Calibrations.Core
{
    public class SmoothingSetups
    {
        private readonly object _syncLock = new object();


        /// <summary>
        /// The two lists are stored by reference, so the caller and the smoother work on the same
        /// lists.
        /// </summary>
        public SmoothingSetups(List<FloatComplex> inBuffer, List<FloatComplex> outBuffer)
        {
            InBuffer = inBuffer;
            OutBuffer = outBuffer;

        }

        public int TotalNumOfPoints { get; set; }

        public int PointsToCollect { get; set; }

        public List<FloatComplex> InBuffer { get; internal set; }

        public List<FloatComplex> OutBuffer { get; internal set; }

        public List<double> SmthWindow { get; set; }

        public bool GroupDelayOn { get; set; }

        public object SyncLock
        {
            get { return _syncLock; }
        }
    }
}
