/*
 * Holds one limit line: its segments, its test type, enabled and continuous flags, and the latest
 * test result. Setting Enabled or IsContinuous raises the matching changed event. Result is read
 * and written under a private lock, so a result can be posted from another thread while it is
 * being read. Clone copies each segment, but the new line gets the same event subscribers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENDARO.Common.Extensions;
using ZENDARO.Vna.App.LimitLines;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.Common.Events;

namespace ZENDARO.Vna.App.Components.LimitLines
{
	internal class LimitLine : ILimitLine
	{
        private readonly object _syncObject = new object();

	    public LimitLine(List<ILimitLineSegment> limitLineSegments, LimitTestType limitLineType, bool isEnabled,
            bool isContinuous)
	    {
	        // Keeps the caller's list itself, not a copy, so later changes to that list show
	        // through Segments.
	        _segments = limitLineSegments;
	        LimitType = limitLineType;
	        _isEnabled = isEnabled;
	        _isContinuous = isContinuous;
            _validationResult = null;
	    }

	    /// <summary>
	    /// The shorter constructors set IsContinuous to true, and the two-argument one also starts
	    /// the line disabled.
	    /// </summary>
	    public LimitLine(List<ILimitLineSegment> limitLineSegments, LimitTestType limitLineType, bool isEnabled)
            : this(limitLineSegments, limitLineType, isEnabled, true)
	    {
	    }

        public LimitLine(List<ILimitLineSegment> limitLineSegments, LimitTestType limitLineType)
            : this(limitLineSegments, limitLineType, false, true)
        {
        }

        private bool _isEnabled;
	    public event EventHandler<OneParamEventArg<bool>> EnableChanged;
	    public event EventHandler<OneParamEventArg<bool>> IsContinuousChanged;

		public bool Enabled
		{
            get { return _isEnabled; }
			set
			{
                _isEnabled = value;
                // Fires on every set, even when the value does not change.
                EnableChanged.Fire(this, _isEnabled);
			}
		}

	    private bool _isContinuous;
		public bool IsContinuous
		{
            get { return _isContinuous; }
			set
			{
                _isContinuous = value;
                IsContinuousChanged.Fire(this, _isContinuous);
			}
		}

        public LimitTestType LimitType { get; set; }

	    readonly List<ILimitLineSegment> _segments;
		public List<ILimitLineSegment> Segments
		{
            get { return _segments; }
		}

        private ILimitLineResult _validationResult;
	    public ILimitLineResult Result
	    {
	        get
	        {
	            lock (_syncObject)
	            {
	                return _validationResult;
	            }
	        }
	        set
	        {
	            lock (_syncObject)
	            {
	                _validationResult = value;
	            }
	        }
	    }

	    /// <summary>
	    /// Segments are cloned one by one, but the event delegates are assigned as they are, so
	    /// handlers attached to this line also hear changes made on the clone.
	    /// </summary>
	    public ILimitLine Clone()
	    {
	        return new LimitLine(Segments.Select(segment => segment.Clone()).ToList(), LimitType, _isEnabled, _isContinuous)
                {
                    IsContinuousChanged = IsContinuousChanged,
                    EnableChanged = EnableChanged
                };
	    }
	}
}
