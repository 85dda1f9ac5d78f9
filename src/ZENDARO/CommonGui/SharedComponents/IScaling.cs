/*
 * Contract for mapping trace data onto the screen. It holds the graph point count, number of
 * divisions, reference value, graticule frame, a MatrixX transform, a resize flag, an integer
 * scale factor and a BufferLock object. It converts logical points or decimal pairs to screen
 * Points, fills a Point array from float values, builds horizontal and vertical grid lines as
 * LineDp lists, and reports the top value and the scale per division.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using ZENDARO.Common.SCPI.SCPIConstants;
using ZENDARO.CommonGui.SharedComponents.SupportLibrary;
using ZENDARO.VnaGui.View;

namespace ZENDARO.CommonGui.SharedComponents
{
    public interface IScaling
    {
        int NumberOfGraphPoints { get; set; }
        PlatformSpecificOffset DrawSpec { get; set; }
        int NumberOfDivison { get; set; }
        float ReferenceValue { get; set; }
        MatrixX Transform { get; }
        Rectangle GradiculeFrame { get; set; }
        Func<IList<SupportLibrary.PointF>, IList<SupportLibrary.PointF>, int, int, IList<SupportLibrary.PointF>> ClampData { get; }
        /// <summary>
        /// Pairs an IRectiLinearTrace with IFinalData, which is the type of that trace's
        /// ViewFinalData.
        /// </summary>
        ActionRef<IRectiLinearTrace, IFinalData> DataScaler { get; }
        bool IsResized { get; set; }
        object BufferLock { get; set; }
        double IntegerScaleFactor { get; set; }
        MatrixX TransformDynamicDatapoint(int channelTracePointNumber);
        IList<LineDp> BuildHorizontalGridLines();
        Point ToScreenPosition(SupportLibrary.PointF logicalPoint);
        Point ToScreenPosition(decimal x, decimal y);
        IList<LineDp> BuildVerticalGridLines();
        double GetTopValue();
        double GetScalePerDivision();
        /// <summary>
        /// Returns nothing and takes a start index and a count, so one call can cover just a slice
        /// of the dataValues list and the dataPoints array.
        /// </summary>
        void LogicalToScreenPosition(IList<float> dataValues, Point[] dataPoints, int startIndexToProcess, int numOfPoints);
    }
}
