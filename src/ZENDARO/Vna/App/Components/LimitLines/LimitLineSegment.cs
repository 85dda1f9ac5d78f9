using System;
using ZENDARO.Common.Events;
using ZENDARO.Common.Extensions;
using ZENDARO.Vna.App.LimitLines;

namespace ZENDARO.Vna.App.Components.LimitLines
{
    /// <summary>
    /// This class holds a pair of limit lines that represents a line segment
    /// of a limit line on the graph.
    /// </summary>
    internal class LimitLineSegment : ILimitLineSegment
    {
        #region ILimitLineSegment Members

        public event EventHandler<OneParamEventArg<bool>> EnableChanged;

        /// <summary>
        /// Gets and sets the enabled state of the limit line segment.
        /// If enabled, it is considered during sweep analysis.
        /// </summary>
        public bool Enabled
        {
            get
            {
                return _isEnabled;
            }
            set
            {
                _isEnabled = value;

                // The event fires on every set, even when the value does not change.
                EnableChanged.Fire(this, _isEnabled);
            }
        }

        /// <summary>
        /// Gets a reference to the start X-axis value.
        /// </summary>
        public ILimitLinePoint Start
        {
            get
            {
                return _startPoint;
            }
        }

        /// <summary>
        /// Gets a reference to the stop X-axis value.
        /// </summary>
        public ILimitLinePoint Stop
        {
            get
            {
                return _stopPoint;
            }
        }

        /// <summary>
        /// This method updates the start/stop indexes to the current display mapping. The display map
        /// may be compressed depending on the resolution of the graph.
        /// </summary>
        public void UpdateDisplayIndices()
        {
            // Both ends are re-mapped together so that the segment stays consistent with the
            // current display compression.
            _startPoint.UpdateIndex();
            _stopPoint.UpdateIndex();
        }


        #endregion

        #region Member Data

        private bool _isEnabled;
        private readonly ILimitLinePoint _startPoint, _stopPoint;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor for the limit line segment. Stores the start and stop indexes
        /// of the segment.
        /// </summary>
        /// <param name="start"></param>
        /// <param name="stop"></param>
        public LimitLineSegment(ILimitLinePoint start, ILimitLinePoint stop)
        {
            _startPoint = start;
            _stopPoint = stop;
            _isEnabled = true;
          
        }

        /// <summary>
        /// This is a deep copy of both points. Setting Enabled in the initializer fires
        /// EnableChanged only on the clone, which has no subscribers yet.
        /// </summary>
        public ILimitLineSegment Clone()
        {
            return new LimitLineSegment(_startPoint.Clone(), _stopPoint.Clone())
            {
                Enabled = _isEnabled
            };
        }
        #endregion
    }
}
