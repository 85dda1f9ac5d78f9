/*
 * Declares limit line control for a trace: on, alarm and message flags, single-limit mode, and
 * upper and lower collections with an active segment. Two maps link segments to other segments.
 * Segments are added, edited, removed and cleared per LimitTestType, and two notify calls take in
 * results and scale type changes.
 */
using System;
using System.Collections.Generic;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaGui.View
{
  public interface IDisplayLimitLineController
  {
    bool IsOn { get; set; }
    bool HasAlarm { get; set; }
    bool ShowMessage { get; set; }
    bool SingleLimitMode { get; set; }

    IDisplayLimitLine ActiveLimitLine { get; set; }

    IDisplayLimitLineCollection UpperLimits { get; }
    IDisplayLimitLineCollection LowerLimits { get; }

    IDictionary<IDisplayLimitLine, IDisplayLimitLine> UpperLinkSegments { get; }
    IDictionary<IDisplayLimitLine, IDisplayLimitLine> LowerLinkSegments { get; }

    ZENDARO.Common.Terminator.TerminatorType TermType{ get; set;}   //used for converting Display pass to Dbm

    /// <summary>
    /// Parameters run X1, X2, Y1, Y2, unlike the segment properties X1, Y1, X2, Y2. A segment from
    /// (1, -10) to (5, -10) is therefore added as 1, 5, -10, -10.
    /// </summary>
    void AddLimitLine(float X1, float X2, float Y1, float Y2, LimitTestType limitType);
    /// <summary>
    /// Both the limit type and the index are needed to pick the segment.
    /// </summary>
    void RemoveLimitLine(LimitTestType limitType, int index);
    void ClearLimitSegments(LimitTestType limitType);
    /// <summary>
    /// Uses the same coordinate order as AddLimitLine: x1, x2, y1, y2.
    /// </summary>
    void EditLimitSegment(LimitTestType limitType, int index, float x1, float x2,float y1, float y2);

    // for trace to call when result is ready
    void NotifyResultReady();
    void NotifyScaleTypeChange(ScaleTypeEnum scaleType);

    bool EnableTraceFailPointsDraw { get; set;}

    event EventHandler OnToggleFullSpanLimitLine;
  }
}
