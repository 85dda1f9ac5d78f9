/*
 * A limit line drawn as a UIElement. It is built from integer end points and a LimitTestType, or
 * from a delegate that yields an IScaling, with or without a limit id. It carries logical and
 * screen end points, nullable float coordinates, a frame, an annotation, a test result, a
 * terminator type and per-point failure flags. LimitLineResult holds whether data failed and the
 * indices of the failed points.
 */
using ZENDARO.Common;
using ZENDARO.Common.Terminator;
using ZENDARO.CommonGui.SharedComponents.SupportLibrary;
using ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaGui.View;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace ZENDARO.CommonGui.SharedComponents
{
    public class LimitLine: UIElement
    {
        public LimitLine(int x1, int y1, int x2, int y2, LimitTestType limitType) { }
        public LimitTestType LimitType { set { } }
        public IDisplayLimitLineResult Result { set { } }
        /// <summary>
        /// Nullable, so each coordinate can be left without a value rather than set to zero.
        /// </summary>
        public float? X1 { set { } }
        public float? Y1 { set { } }
        public float? X2 { set { } }
        public float? Y2 { set { } }
        public SupportLibrary.PointF LogicalStart { set { } }
        public SupportLibrary.PointF LogicalStop { set { } }
        public Point ScreenStart { set { } }
        public Point ScreenStop { set { } }
        public IScaling Scaling { get; }
        public LimitLine(Func<IScaling> scalingDel) { }
        public LimitLine(Func<IScaling> scalingDel, int limitId) { }
        public Rectangle Frame { set { } }
        public string LimitAnnotation { set { } }
        protected override void OnRender(Graphics g) { }
        public override Rectangle Rectangle { get; }
        public List<bool> TracePointsFailed { set { } }
        public TerminatorType TermType { set { } }
        protected void set_Direction(string value) { }
        public void OnFrameChanged() { }
    }
    public class LimitLineResult
    {
        public bool IsDataFailed { set { } }
        public List<int> FailedPoints { set { } }
        public LimitLineResult() { }
    }
}
