using System;
using System.Collections.Generic;
using System.Drawing;
using ZENDARO.Common.Events;
using ZENDARO.VnaApp.Datas;
using ZENDARO.VnaApp.Events;
using ZENDARO.VnaApp.Traces;
using MTEnum = ZENDARO.VnaApp.MTEnum;

namespace ZENDARO.VnaApp.Limits
{
    /// <summary>
    /// Limit lines of one trace: segments, display and pass/fail testing.
    /// </summary>
    public interface ILimitController
    {
        /// <summary>
        /// Index of the segment being edited.
        /// </summary>
        int ActiveLimitSegmentNum { get; set; }

        int Count { get; }

        MTEnum.GraphTypeEnum GraphType { get; set; }

        ITrace HostTrace { get; set; }

        bool IsDistanceAxis { get; }

        bool IsShowing { get; }

        bool IsTesting { get; }

        ILimitCollection LimitCollection { get; set; }

        Color LimitLineColor { get; set; }

        /// <summary>
        /// Add a limit segment where it points
        /// to the center of the trace.
        /// </summary>
        ILimitSegment AddLimitSegment();

        /// <summary>
        /// Handles the construction of a limit segment... User can
        /// set the default limit type.
        /// This will automatically put the point in sorted order
        /// by the X-Axis.
        /// </summary>
        ILimitSegment AddLimitSegment(
              double x1,
              float y1,
              double x2,
              float y2,
              MTEnum.LimitTestType testType);

        /// <summary>
        /// Utility method in which added a segment at
        /// a desired spot and also includes a sublimit.
        /// </summary>
        ILimitSegment AddLimitSegment(
                           double x1,
                           float y1,
                           double x2,
                           float y2,
                           float y1Sub,
                           float y2Sub,
                           MTEnum.LimitTestType testType);

        /// <summary>
        /// Add the limit segment at a defined position 
        /// and copies the parameters of the segment after the new segment i.e.(segnum+1)
        /// </summary>
        ILimitSegment AddLimitSegmentAt(int segNum);

        /// <summary>
        /// Add a number of limit segments 
        /// after the given segment....
        /// </summary>
        void AddLimitSegmentAt(int segNum, int numSeg);

        /// <summary>
        /// Removes every segment.
        /// </summary>
        void ClearAll();

        /// <summary>
        /// Deletes without an index; the overloads below take a 1-based index.
        /// </summary>
        void DeleteLimitSegment();

        /// <summary>
        /// Delet the specified segment at segment index.
        /// </summary>
        void DeleteLimitSegmentAt(int segNum);

        /// <summary>
        /// Removes the Limit segment from the collection and automatically
        /// applies the appropriate right flag to each segment...
        /// Note the Segment index is not zero based but 1 based, to conform
        /// with Network analyzer user response...
        /// </summary>
        void DeleteLimitSegmentAt(int segNum, int numSeg);

        /// <summary>
        /// Utility method that collects all the failed limit points and stores
        /// them in the argument.
        /// </summary>
        void GetFailedLimitPoints(ref List<ILimitFailPoint> dataPoints);

        /// <summary>
        /// Instructs the limit line to hide.
        /// </summary>
        void Hide();

        /// <summary>
        /// Tells the controller that limit mode changed.
        /// </summary>
        void InformLimitModeChange();

        /// <summary>
        /// Tests a trace's final data against the limits.
        /// </summary>
        void ProcessLimit(IFinalData traceData);

        void RecallLimit(string path);

        void SaveLimit(string path);

        /// <summary>
        /// Instructs the limit line to show.
        /// </summary>
        void Show();

        void TestOff();

        void TestOn();

        event EventHandler<OneParamEventArg<bool>> LimitLineIsShowingChanged;

        event EventHandler<ThreeParamEventArgs<ILimitSegment>>
            LimitSegmentUpdateAllEvent;
 
        event EventHandler<ThreeParamEventArgs<ILimitSegment>> LimitSegmentUpdated;
 
        /// <summary>
        /// Carries the testing state and an object argument.
        /// </summary>
        event EventHandler<TwoParamEventArgs<bool, object>> LimitTestStateChanged;
    }
}
