/*
 * Holds one editable limit-line segment as numeric end points and display strings, and keeps the
 * two in step. Numeric setters reformat the text with the axis terminator; text setters parse the
 * text, pass the value through the axis validator and reformat it. Initialize must run first,
 * because it supplies the terminators, validators and limit-line collection that the text setters
 * and ValidateSegment use. ValidateSegment checks the segment against the other segments of the
 * upper or lower line, sorted by start X. It rejects a stop below the start or an X range that
 * overlaps a neighbour, while shared end points are allowed.
 */
using ZENDARO.Common.Comparison;
using static ZENDARO.Common.Terminator;
using ZENDARO.Common.Utilities;
using ZENDARO.Common.Validations;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Core.View;
using static ZENDARO.VnaApp.VnaEnum;
using System.Collections.Generic;

namespace ZENDARO.VnaGui.View
{
	[NotifyPropertyChanged]
	public class SampleLimitSegment : PropertyChangedInStep, ISampleLimitSegment
	{
		private IValidator<double>   _xValidator;
		private IValidator<float>    _yValidator;
		private IViewLimitLineCollection _limitColl;

		private double _startXValue;
		private double _stopXValue;
		private float  _startYValue;
		private float  _stopYValue;

		private string _startX;
		private string _startY;
		private string _stopX;
		private string _stopY;

		private TerminatorType _xTerminator;
		private TerminatorType _yTerminator;
		private LimitTestType  _limitType;

		private bool _coupledX;
		private bool _coupledY;

		#region LifeCycle
		/// <summary>
		/// The default strings are set directly rather than through Format, and the numeric fields
		/// stay 0 until Initialize or a setter runs.
		/// </summary>
		public SampleLimitSegment()
		{
			_startX  = "0,Hz";
			_stopX   = "0,Hz";
			_startY  = "0,dB";
			_stopY   = "0,dB";
		}
		#endregion // LifeCycle

		public void Initialize(
			IViewLimitLinePoint start,
			IViewLimitLinePoint  stop,
			LimitTestType type,
			bool coupledX,
			bool coupledY,
			ILimitLineController limitController)
		{
			// These orders matter as they are a functional dependency.
			XTerminator = limitController.XTerminatorType;
			// Both terminators are set before the value setters below, because those setters
			// format with XTerminator and YTerminator.
			YTerminator = limitController.YTerminatorType;
			_xValidator = limitController.XValidator;
			_yValidator = limitController.YValidator;
			_limitColl  = limitController.LimitLines;

			// Values set here are stored as given and are not passed through the validators,
			// unlike values set through the string properties.
			StartXValue = start.X;
			_startX     = TmUtilities.Format(_startXValue, XTerminator);
			StopXValue  = stop.X;
			_stopX      = TmUtilities.Format(_stopXValue, XTerminator);
			StartYValue = start.Y;
			_startY     = TmUtilities.Format(_startYValue, YTerminator);
			StopYValue  = stop.Y;
			_stopY      = TmUtilities.Format(_stopYValue, YTerminator);

			LimitType = type;
			CoupledX = coupledX;
			CoupledY = coupledY;
		}

		#region Public Properties
		/// <summary>
		/// Setting the number rewrites _startX with the current XTerminator and performs no
		/// validation; the other three numeric setters behave the same way on their own axis.
		/// </summary>
		public double StartXValue
		{
			get { return _startXValue; }
			set
			{
				_startXValue = value;
				_startX = TmUtilities.Format(_startXValue, XTerminator);
			}
		}


		public double StopXValue
		{
			get { return _stopXValue; }
			set
			{
				_stopXValue = value;
				_stopX = TmUtilities.Format(_stopXValue, XTerminator);
			}
		}


		public float StartYValue
		{
			get { return _startYValue; }
			set
			{
				_startYValue = value;
				_startY = TmUtilities.Format(_startYValue, YTerminator);
			}
		}


		public float StopYValue
		{
			get { return _stopYValue; }
			set
			{
				_stopYValue = value;
				_stopY = TmUtilities.Format(_stopYValue, YTerminator);
			}
		}


		/// <summary>
		/// Parses the text with XTerminator, then lets the validator correct the value. The
		/// corrected value replaces the parsed one only when Comparison.EqualTo, given the
		/// validator's step size, reports them unequal. The text is then rebuilt from the number,
		/// so the getter returns the formatted form, not the raw input. Before Initialize,
		/// _xValidator is null and this setter throws.
		/// </summary>
		public string StartX
		{
			get { return _startX; }
			set
			{
				_startX = value;
				_startXValue = TmUtilities.MSKParse( _startX, XTerminator );

				double tempX;
				_xValidator.Validate(_startXValue, out tempX);
				if (!Comparison.EqualTo(tempX, _startXValue, _xValidator.ValidationSpec.StepSize))
					_startXValue = tempX;

				_startX = TmUtilities.Format( _startXValue, XTerminator );
			}
		}


		/// <summary>
		/// Same flow as StartX, but on the float Y axis, and the validator's value is kept unless
		/// Comparison.EssentiallyEqual reports it equal, with no step size involved.
		/// </summary>
		public string StartY
		{
			get { return _startY; }
			set
			{
				_startY = value;
				_startYValue = (float) TmUtilities.MSKParse( _startY, YTerminator );

				float tempY;
				_yValidator.Validate(_startYValue, out tempY);
				if (!Comparison.EssentiallyEqual(tempY, _startYValue))
					_startYValue = tempY;

				_startY = TmUtilities.Format( _startYValue, YTerminator );
			}
		}


		/// <summary>
		/// Same parse, validate and reformat sequence as StartX, applied to the stop point.
		/// </summary>
		public string StopX
		{
			get { return _stopX; }
			set
			{
				_stopX = value;
				_stopXValue = TmUtilities.MSKParse( _stopX, XTerminator );

				double tempX;
				_xValidator.Validate(_stopXValue, out tempX);
				if (!Comparison.EqualTo(tempX, _stopXValue, _xValidator.ValidationSpec.StepSize))
					_stopXValue = tempX;

				_stopX = TmUtilities.Format( _stopXValue, XTerminator );
			}
		}


		/// <summary>
		/// Same parse, validate and reformat sequence as StartY, applied to the stop point.
		/// </summary>
		public string StopY
		{
			get { return _stopY; }
			set
			{
				_stopY = value;
				_stopYValue = (float) TmUtilities.MSKParse( _stopY, YTerminator );

				float tempY;
				_yValidator.Validate(_stopYValue, out tempY);
				if (!Comparison.EssentiallyEqual(tempY, _stopYValue))
					_stopYValue = tempY;
				_stopY = TmUtilities.Format( _stopYValue, YTerminator );
			}
		}


		/// <summary>
		/// Changing a terminator does not reformat the stored strings; it only affects later
		/// parsing and formatting.
		/// </summary>
		public TerminatorType XTerminator
		{
			get { return _xTerminator; }
			set { _xTerminator = value; }
		}


		public TerminatorType YTerminator
		{
			get { return _yTerminator; }
			set { _yTerminator = value; }
		}


		public LimitTestType LimitType
		{
			get { return _limitType; }
			set { _limitType = value; }
		}


		public bool CoupledX
		{
			get { return _coupledX; }
			set { _coupledX = value; }
		}


		public bool CoupledY
		{
			get { return _coupledY; }
			set { _coupledY = value; }
		}
		#endregion // Public Properties

		/// <summary>
		/// index is the position of the segment being edited in the chosen line; when it is in
		/// range, that entry is dropped from a copy so the segment is not compared with its old
		/// self. A negative or out-of-range index treats the segment as new. For example, with
		/// existing segments 0–1 and 2–3, a start of 1.5 gives pos 1; the previous stop of 1 is
		/// fine, but the next start of 2 is below a stop of 2.5, so RangeOverlap is returned with
		/// the 2–3 segment.
		/// </summary>
		public LimitSegValidationResult ValidateSegment(int index, LimitTestType limitType, out IViewLimitLineSegment overlapSegment)
		{
			overlapSegment = null;
			List<IViewLimitLineSegment> appSegments;
			if (limitType == LimitTestType.Upper)
				appSegments = _limitColl.Upper.Segments;
			else
				appSegments = _limitColl.Lower.Segments;

			LimitSegValidationResult status = CheckStartStopRange();
			if (status != LimitSegValidationResult.NoError)
				return status;

			// Sorting a copy leaves the order of the collection's own list untouched.
			List<IViewLimitLineSegment> segments = new List<IViewLimitLineSegment>(appSegments);
			if ((index < appSegments.Count) && (index >= 0))
				segments.RemoveAt(index);
			segments.Sort(new SortOnStartX());

			// A neighbour with the same start X lands before pos and is therefore checked as the
			// previous segment.
			int pos = segments.FindIndex(s => s.Start.X > StartXValue);
			if (pos == -1)
				pos = segments.Count;
			status = CheckSegmentOverlap(pos, segments, out overlapSegment);

			return status;
		}

		/// <summary>
		/// Equal start and stop values pass this check.
		/// </summary>
		private LimitSegValidationResult CheckStartStopRange()
		{
			return StopXValue < StartXValue
				? LimitSegValidationResult.StopLessThanStart
				: LimitSegValidationResult.NoError;
		}

		private LimitSegValidationResult CheckSegmentOverlap(int index,
			IList<IViewLimitLineSegment> segments,
			out IViewLimitLineSegment overlapSegment)
		{
			// Can overlap on end-points (i.e. segment x start = 1 and previous segment stop = 1
			// Error if start is less than the stop of the previous segment and > the start of the previous segment
			if (IsStartOverlapping(index, segments, StartXValue, out overlapSegment))
				return LimitSegValidationResult.RangeOverlap;

			// Can overlap on end-points (i.e. segment x stop = 2 and next segment start = 2)
			// Error if stop is greater than the start of the next segment
			if (IsStopOverlapping(index, segments, StopXValue, out overlapSegment))
				return LimitSegValidationResult.RangeOverlap;

			return LimitSegValidationResult.NoError;
		}

		/// <summary>
		/// With index 0 there is no previous segment; otherwise an overlap exists only when the
		/// previous segment's stop lies strictly past startX.
		/// </summary>
		private bool IsStartOverlapping(
			int index,
			IList<IViewLimitLineSegment> segments,
			double startX,
			out IViewLimitLineSegment overlapSegment)
		{
			overlapSegment = null;
			if (index < 1)
				return false;

			IViewLimitLineSegment segment = segments[index-1];
			if (segment.Stop.X <= startX)
				return false;

			overlapSegment = segment;
			return true;
		}

		/// <summary>
		/// When index equals the count, there is no next segment; otherwise an overlap exists only
		/// when stopX lies strictly past the next segment's start.
		/// </summary>
		private bool IsStopOverlapping(
			int index,
			IList<IViewLimitLineSegment> segments,
			double stopX,
			out IViewLimitLineSegment overlapSegment)
		{
			overlapSegment = null;
			if (index > segments.Count - 1)
				return false;

			IViewLimitLineSegment segment = segments[index];
			if (stopX <= segment.Start.X)
				return false;

			overlapSegment = segment;
			return true;
		}

		/// <summary>
		/// Orders segments by ascending start X; equal starts compare as 0, and List.Sort does not
		/// keep ties in their original order.
		/// </summary>
		internal class SortOnStartX : IComparer<IViewLimitLineSegment>
		{
			#region IComparer<IViewLimitLineSegment> Members
			public int Compare(IViewLimitLineSegment l1, IViewLimitLineSegment l2)
			{
				if (l1.Start.X < l2.Start.X) return -1;
				if (l1.Start.X > l2.Start.X) return 1;
				return 0;
			}
			#endregion
		}
	}
}
