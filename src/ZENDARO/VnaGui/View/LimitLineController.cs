/*
 * Holds the view's limit-line state: a dictionary with one collection of upper and lower segment
 * lines per limit-line mode, from which LimitLineMode picks the one that segment calls act on.
 * Add, edit and delete calls first change the local segment lists, then call the matching delegate
 * set from outside, and raise LimitSegmentsUpdatedEvent only when that delegate returns true; an
 * add the delegate rejects is undone, while rejected edits and deletes stay applied.
 * InitLimitLines rebuilds the current mode's collection from an application-side collection, and
 * LimitPreset empties every mode. The upper and lower offset strings are taken from a line's first
 * or only segment as segments change. Setting ActiveLimit or LimitLineMode raises its change event
 * on every assignment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENDARO.Common.Events;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.MessageCenters;
using static ZENDARO.Common.Terminator;
using ZENDARO.Common.Utilities;
using ZENDARO.Common.Validations;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Core.View;
using static ZENDARO.Core.View.CoreGuiEnum;
using ZENDARO.Vna.App.LimitLines;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaGui.View
{
    /// <summary>
    /// One object serves the controller, presenter, Advanced and Classic interfaces, so all of them
    /// read and change the same repository, offsets and mode.
    /// </summary>
    [NotifyPropertyChanged]
    internal class LimitLineController : PropertyChangedInStep, ILimitLineController, ILimitLineControllerPresenter, ILimitLineAdvanced, ILimitLineClassic
    {
        private ZENDARO.VnaApp.VnaEnum.LimitTestType _activeLimit;
        /// <summary>
        /// Offset text for each line, written straight to these fields by the segment methods below
        /// rather than through the properties.
        /// </summary>
        private string _upperLimitOffset;
        private string _lowerLimitOffset;
        private LimitLineMode _limitLineMode;

        /// <summary>
        /// One segment collection per mode; LimitLines and InitLimitLines both index it by mode,
        /// and reading a mode missing from an injected dictionary through LimitLines throws
        /// KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<ZENDARO.VnaApp.VnaEnum.LimitLineMode, IViewLimitLineCollection> _repo;

        public LimitLineController(Dictionary<ZENDARO.VnaApp.VnaEnum.LimitLineMode, IViewLimitLineCollection> repo)
        {
            // With no dictionary supplied, Single and Segmented get empty collections; None needs
            // no entry because LimitLines reads it as Single.
            if (repo == null)
            {
                _repo = new Dictionary<ZENDARO.VnaApp.VnaEnum.LimitLineMode, IViewLimitLineCollection>
                                                                    {
                                                                        { ZENDARO.VnaApp.VnaEnum.LimitLineMode.Single, new LimitLineCollection() },
                                                                        { ZENDARO.VnaApp.VnaEnum.LimitLineMode.Segmented, new LimitLineCollection() }
                                                                    };
            }
            else
            {
                // A supplied dictionary is kept by reference, so the caller and this controller
                // see the same entries.
                _repo = repo;
            }
        }

        public Dictionary<ZENDARO.VnaApp.VnaEnum.LimitLineMode, IViewLimitLineCollection> CloneLimitLines()
        {
            // Builds a new dictionary holding the same collection objects, so segment changes made
            // through either show in both, while replacing an entry (as InitLimitLines does)
            // affects only this controller's dictionary.
            return _repo.ToDictionary(element => element.Key, element => element.Value);
        }

        #region ILimitLineController Implementation

        #region Properties Implementation

        [LogUserSetProperty(AspectPriority = 3)]
        public OnOffStatus IsOn { get; set; }
        [LogUserSetProperty(AspectPriority = 3)]
        public OnOffStatus HasAlarm { get; set; }
        [LogUserSetProperty(AspectPriority = 3)]
        public OnOffStatus ShowMessage { get; set; }
        [LogUserSetProperty(false, AspectPriority = 3)]
        public string SingleLimitValue { get; set; }
        [LogUserSetProperty(AspectPriority = 3)]
        public OnOffStatus UpperIsOn { get; set; }
        [LogUserSetProperty(AspectPriority = 3)]
        public OnOffStatus LowerIsOn { get; set; }
        [LogUserSetProperty(AspectPriority = 3)]
        public string UpperLimitOffset
        {
            get { return _upperLimitOffset; }
            set { _upperLimitOffset = value; }
        }
        [LogUserSetProperty(AspectPriority = 3)]
        public string LowerLimitOffset
        {
            get { return _lowerLimitOffset; }
            set { _lowerLimitOffset = value; }
        }
        public IViewLimitLineCollection LimitLines
        {
            // This follows LimitLineMode, so every segment operation works on the current mode's
            // collection. None (no mode chosen, as the Classic view starts) is the single limit,
            // as the presenter takes it.
            get { return _repo[LimitLineMode == LimitLineMode.None ? LimitLineMode.Single : LimitLineMode]; }
            private set { }
        }
        public ISampleLimitSegment SampleLimitSegment { get; set; }
        public TerminatorType XTerminatorType { get; private set; }
        public TerminatorType YTerminatorType { get; private set; }
        /// <summary>
        /// YTerminatorType is what the delete methods use to format a recomputed offset.
        /// </summary>
        public void UpdateTerminatorType(TerminatorType xType, TerminatorType yType)
        {
            XTerminatorType = xType;
            YTerminatorType = yType;
        }
        public IValidator<double> XValidator { get; set; }
        public IValidator<float> YValidator { get; set; }
        public LimitLineResultEnum LimitLineResult { get; private set; }
        public IViewLimitLineSegment DefaultLimitSegment { get; set; }
        public LimitTestType ActiveLimit
        {
            get { return _activeLimit; }
            set
            {
                _activeLimit = value;
                // Raised on every assignment, including one that repeats the current value.
                ChangeActiveLimitTypeEvent.Fire(this, _activeLimit);
            }
        }
        public IViewLimitLinePoint CreateLimitPoint(double x, float y)
        {
            return new LimitLinePoint {X = x, Y = y};
        }
        #endregion

        #region Event Declarations
        public event EventHandler LimitTouchEnablingChangedEvent;
        public event EventHandler UpdateLimitLinesEvent
        {
            add { }
            remove { }
        }
        public event EventHandler<OneParamEventArg<LimitTestType>> ChangeActiveLimitTypeEvent;
        public event EventHandler<TwoParamEventArgs<LimitTestType, IViewLimitLineSegment>> GetDefaultLimitSegmentEvent;
        #endregion

        #region Delegates Declarations
        /// <summary>
        /// Each delegate returns true when the change is accepted; when one is null, its method
        /// returns false after its local change has already been made.
        /// </summary>
        public Func<ISampleLimitSegment, bool> AddLimitSegmentDelegate { get; set; }
        public Func<int, ISampleLimitSegment, bool> EditLimitSegmentDelegate { get; set; }
        public Func<int, ZENDARO.VnaApp.VnaEnum.LimitTestType, bool> DeleteLimitSegmentDelegate { get; set; }
        public Func<bool> PresetLimitsDelegate { get; set; }
        #endregion

        #endregion

        #region ILimitLineControllerPresenter Implementation

        #region Method Dispatch From UI Thread

        /// <summary>
        /// Local lists are emptied and ActiveLimit is reset before the delegate is checked, so with
        /// no delegate the lines stay cleared, the change event for ActiveLimit has fired, and the
        /// method returns false.
        /// </summary>
        [LogUserCalledMethod(AspectPriority = 2)]
        public bool LimitPreset()
        {
            // Clear all the Limit Lines including Classic and Advanced Limit Lines and set active limit to Upper
            foreach (KeyValuePair<ZENDARO.VnaApp.VnaEnum.LimitLineMode, IViewLimitLineCollection> element in _repo)
            {
                // Null checks cover collections built by InitLimitLines from a source lacking that
                // line.
                if (element.Value.Upper != null)
                {
                    element.Value.Upper.Segments.Clear();
                }

                if (element.Value.Lower != null)
                {
                    element.Value.Lower.Segments.Clear();
                }
            }
            ActiveLimit = LimitTestType.Upper;

            if (PresetLimitsDelegate == null)
            {
                return false;
            }
            bool presetLimitsResult = PresetLimitsDelegate();
            if (presetLimitsResult)
            {
                LimitSegmentsUpdatedEvent.Fire(this);
            }
            return presetLimitsResult;
        }

        public bool AddLimitSegment(ISampleLimitSegment segment)
        {
            // Works on the current mode's collection; any LimitType other than Upper goes to the
            // lower line.
            List<IViewLimitLineSegment> liveSegments = (segment.LimitType == LimitTestType.Upper) ? LimitLines.Upper.Segments : LimitLines.Lower.Segments;
            // A line holds at most 42 segments; the 43rd add is refused and logged without calling
            // the delegate.
            if (liveSegments.Count == 42)
            {
                MessageCenter.Instance.LogMessage(SourceEnum.Gui, MessageEnum.MaxSegmentLimitReached);
                return false;
            }

            LimitLineSegment viewSegment = new LimitLineSegment
                                            {
                                                Start = new LimitLinePoint { X = segment.StartXValue, Y = segment.StartYValue },
                                                Stop = new LimitLinePoint { X = segment.StopXValue, Y = segment.StopYValue }
                                            };

            // Deletes do not renumber KeyIds, so the count can collide: with 0-U and 2-U left
            // after deleting 1-U, index 2 is taken, the loop moves to 3, and the new segment gets
            // 3-U.
            var keyIndex = liveSegments.Count;
            var keySuffix = (segment.LimitType == LimitTestType.Upper) ? "-U" : "-L";
            while (liveSegments.Any(s => s.KeyId == keyIndex + keySuffix))
            {
                keyIndex++;
            }

            if (segment.LimitType == LimitTestType.Upper)
            {
                // KeyId is the segment's position when it is added, for example "2-U" for the
                // third upper segment. If that id is still held by another segment, the next free
                // number is used, so ids stay unique within a line.
                viewSegment.KeyId = keyIndex + "-U";
                LimitLines.Upper.Segments.Add(viewSegment);
            }
            else
            {
                viewSegment.KeyId = keyIndex + "-L";
                LimitLines.Lower.Segments.Add(viewSegment);
            }

            // The segment is already in the list here; with no delegate the method returns false
            // and the segment stays.
            if (AddLimitSegmentDelegate == null)
            {
                return false;
            }
            // The delegate gets the sample segment, not the view segment built above.
            bool addResult = AddLimitSegmentDelegate(segment);
            if (addResult)
            {
                if (segment.LimitType == LimitTestType.Upper)
                {
                    if (LimitLines.Upper.Segments.Count == 1) // Update the Limit Offset only when first segment is added
                    {
                        // Written to the field, so the UpperLimitOffset setter and its attribute
                        // do not run; the upper line takes the start Y text.
                        _upperLimitOffset = segment.StartY;
                    }
                }
                else
                {
                    if (LimitLines.Lower.Segments.Count == 1)
                    {
                        // The lower line takes the stop Y text instead.
                        _lowerLimitOffset = segment.StopY;
                    }
                }
                LimitSegmentsUpdatedEvent.Fire(this);
            }
            else
            {
                // A rejected add removes the segment again, so the list matches what the delegate
                // accepted.
                if (segment.LimitType == LimitTestType.Upper)
                {
                    LimitLines.Upper.Segments.Remove(viewSegment);
                }
                else
                {
                    LimitLines.Lower.Segments.Remove(viewSegment);
                }
            }
            return addResult;
        }

        public IViewLimitLineSegment GetLimitSegment(int index, LimitTestType testType)
        {
            IViewLimitLine viewLine = (testType == LimitTestType.Upper) ? LimitLines.Upper : LimitLines.Lower;
            // No range check: an index outside the list throws ArgumentOutOfRangeException.
            return viewLine.Segments[index];
        }

        public bool EditLimitSegment(int index, ISampleLimitSegment segment)
        {
            IViewLimitLine viewLine = (segment.LimitType == LimitTestType.Upper) ? LimitLines.Upper : LimitLines.Lower;
            // Points are changed in place before the delegate runs and stay changed if it is
            // missing or returns false; the index is not range checked.
            viewLine.Segments[index].Start.X = segment.StartXValue;
            viewLine.Segments[index].Start.Y = segment.StartYValue;
            viewLine.Segments[index].Stop.X = segment.StopXValue;
            viewLine.Segments[index].Stop.Y = segment.StopYValue;

            if (index == 0) // Reset the Limit Offset only when first segment is edited
            {
                // Upper offset comes from the start Y text and lower from the stop Y text, as in
                // AddLimitSegment.
                if (segment.LimitType == LimitTestType.Upper)
                {
                    _upperLimitOffset = segment.StartY;
                }
                else
                {
                    _lowerLimitOffset = segment.StopY;
                }
            }

            if (EditLimitSegmentDelegate == null)
            {
                return false;
            }
            bool editResult = EditLimitSegmentDelegate(index, segment);
            if (editResult)
            {
                LimitSegmentsUpdatedEvent.Fire(this);
            }
            return editResult;
        }

        public bool DeleteLimitSegment(int index, ZENDARO.VnaApp.VnaEnum.LimitTestType testType)
        {
            IViewLimitLine viewLine = (testType == ZENDARO.VnaApp.VnaEnum.LimitTestType.Upper) ? LimitLines.Upper : LimitLines.Lower;
            var removed = false;
            // An index at or past the end returns false without calling the delegate; a negative
            // index reaches RemoveAt and throws ArgumentOutOfRangeException.
            if (viewLine.Segments.Count > index)
            {
                // Remaining segments keep their KeyIds, which is why AddLimitSegment searches for
                // a free one.
                viewLine.Segments.RemoveAt(index);
                // The offset is reset only when exactly one segment is left: deleting from three
                // leaves two and keeps it, deleting again leaves one and formats that segment's
                // Start.Y with YTerminatorType. Both lines use Start.Y here.
                if (viewLine.Segments.Count == 1)
                {
                    if (testType == ZENDARO.VnaApp.VnaEnum.LimitTestType.Upper)
                    {
                        _upperLimitOffset = TmUtilities.Format(viewLine.Segments[0].Start.Y, YTerminatorType);
                    }
                    else
                    {
                        _lowerLimitOffset = TmUtilities.Format(viewLine.Segments[0].Start.Y, YTerminatorType);
                    }
                }

                if (DeleteLimitSegmentDelegate == null)
                {
                    return false;
                }
                // The delegate receives the removed position, which refers to the list as it was
                // before removal.
                removed = DeleteLimitSegmentDelegate(index, testType);
                if (removed)
                {
                    LimitSegmentsUpdatedEvent.Fire(this);
                }
            }
            return removed;
        }

        public bool DeleteLimitSegment(string keyId, LimitTestType testType)
        {
            IViewLimitLine viewLine = (testType == LimitTestType.Upper) ? LimitLines.Upper : LimitLines.Lower;
            List<IViewLimitLineSegment> viewSegments = viewLine.Segments;

            // Stays -1 unless a segment with the key is found.
            var segmentIndex = -1;
            var element = 0;
            var segmentExists = false;
            var removed = false;
            // The first KeyId match wins. KeyIds are unique within a line, so at most one segment
            // matches.
            foreach (IViewLimitLineSegment viewSegment in viewSegments)
            {
                if (viewSegment.KeyId.Equals(keyId))
                {
                    segmentExists = true;
                    segmentIndex = element;
                    break;
                }
                element++;
            }

            // An unknown keyId returns false without calling the delegate.
            if (segmentExists && (viewSegments.Count > segmentIndex))
            {
                viewLine.Segments.RemoveAt(segmentIndex);
                if (viewLine.Segments.Count == 1)
                {
                    if (testType == LimitTestType.Upper)
                    {
                        _upperLimitOffset = TmUtilities.Format(viewLine.Segments[0].Start.Y, YTerminatorType);
                    }
                    else
                    {
                        _lowerLimitOffset = TmUtilities.Format(viewLine.Segments[0].Start.Y, YTerminatorType);
                    }
                }

                if (DeleteLimitSegmentDelegate == null)
                {
                    return false;
                }
                // The delegate is told the position found, not the KeyId.
                removed = DeleteLimitSegmentDelegate(segmentIndex, testType);
                if (removed)
                {
                    LimitSegmentsUpdatedEvent.Fire(this);
                }
            }
            return removed;
        }

        public void SetLimitLinePassedFlag(ZENDARO.VnaApp.VnaEnum.LimitLineResultEnum limitPass)
        {
            LimitLineResult = limitPass;
        }

        public void InitLimitLines(ILimitLineCollection limitLines)
        {
            // A null source empties every mode's lines in place instead of rebuilding them.
            if (limitLines == null)
            {
                LimitLines = new LimitLineCollection();

                // Clear the segments of Upper and Lower limit lines in Classic and Advanced mode
                foreach (KeyValuePair<ZENDARO.VnaApp.VnaEnum.LimitLineMode, IViewLimitLineCollection> element in _repo)
                {
                    if (element.Value.Upper != null)
                    {
                        element.Value.Upper.Segments.Clear();
                    }

                    if (element.Value.Lower != null)
                    {
                        element.Value.Lower.Segments.Clear();
                    }
                }
            }
            else
            {
                // Builds new line objects and then replaces the whole collection stored under the
                // raw _limitLineMode key, so references to the old collection, such as those in a
                // CloneLimitLines result, no longer track it.
                LimitLine upperLine = null;
                LimitLine lowerLine = null;
                // Upper is the default; the Lower check runs second, so it wins whenever Current
                // is the lower line.
                LimitTestType currentLimit = LimitTestType.Upper;

                // Upper Limit Line - Populate
                if (limitLines.Upper != null)
                {
                    // The comparison is by reference, since == on interface types cannot be
                    // overloaded.
                    if (limitLines.Upper == limitLines.Current)
                    {
                        currentLimit = LimitTestType.Upper;
                    }

                    // A null source line leaves the view line null in the new collection.
                    upperLine = new LimitLine { Segments = new List<IViewLimitLineSegment>() };

                    var viewSegements = new List<LimitLineSegment>();
                    // KeyIds are renumbered from 0 by position, so gaps left by earlier deletes
                    // disappear, e.g. three source segments give 0-U, 1-U, 2-U.
                    var element = 0;
                    foreach (ZENDARO.Vna.App.LimitLines.ILimitLineSegment segment in limitLines.Upper.Segments)
                    {
                        viewSegements.Add(new LimitLineSegment
                        {
                            Start = new LimitLinePoint { X = segment.Start.X, Y = segment.Start.Y },
                            Stop = new LimitLinePoint { X = segment.Stop.X, Y = segment.Stop.Y },
                            KeyId = element + "-U"
                        });
                        element++;
                    }
                    upperLine.Segments.AddRange(viewSegements.ToArray());
                }

                // Lower Limit Line - Populate
                if (limitLines.Lower != null)
                {
                    if (limitLines.Lower == limitLines.Current)
                    {
                        currentLimit = LimitTestType.Lower;
                    }

                    lowerLine = new LimitLine { Segments = new List<IViewLimitLineSegment>() };

                    var viewSegments = new List<LimitLineSegment>();
                    var element = 0;
                    foreach (ZENDARO.Vna.App.LimitLines.ILimitLineSegment segment in limitLines.Lower.Segments)
                    {
                        viewSegments.Add(new LimitLineSegment
                        {
                            Start = new LimitLinePoint { X = segment.Start.X, Y = segment.Start.Y },
                            Stop = new LimitLinePoint { X = segment.Stop.X, Y = segment.Stop.Y },
                            KeyId = element + "-L"
                        });
                        element++;
                    }
                    lowerLine.Segments.AddRange(viewSegments.ToArray());
                }

                // Populate Limit Lines for Limit Line Mode
                _repo[_limitLineMode] = new LimitLineCollection(upperLine, lowerLine, currentLimit);
            }
        }

        public void EnableLimitTouch()
        {
            // Sends the enabled flag through the Fire helper; DisableLimitTouch below sends false.
            LimitTouchEnablingChangedEvent.Fire(true);
        }

        public void DisableLimitTouch()
        {
            LimitTouchEnablingChangedEvent.Fire(false);
        }

        #endregion
        #region Non-Dispatched Methods

        public IViewLimitLineSegment GetDefaultLimitSegment(LimitTestType limitType)
        {
            // The event carries a new empty segment; the method returns DefaultLimitSegment as it
            // stands after the event, not that segment.
            GetDefaultLimitSegmentEvent.Fire(this, limitType, new LimitLineSegment());
            return DefaultLimitSegment;
        }

        #region View Model To Presenter Event Declarations
        public event EventHandler LimitSegmentsUpdatedEvent;
        #endregion
        #endregion

        public LimitLineMode LimitLineMode
        {
            get { return _limitLineMode; }
            set
            {
                // LimitLines switches collection at once because it reads this value on every
                // access.
                _limitLineMode = value;
                // Raised on every assignment, even when the value is unchanged.
                FireLimitLineModeChangeEvent(value);
            }
        }

        [Async]
        private void FireLimitLineModeChangeEvent(LimitLineMode value)
        {
            if (LimitLineModeUpdatedEvent != null)
            {
                // The mode is passed as the sender, boxed, with empty args, so handlers must cast
                // sender to LimitLineMode.
                LimitLineModeUpdatedEvent(value, EventArgs.Empty);
            }
        }

        #region ViewModelToPresenterEventDeclarations
        public event EventHandler LimitLineModeUpdatedEvent;
        #endregion

        #endregion
    }
}
