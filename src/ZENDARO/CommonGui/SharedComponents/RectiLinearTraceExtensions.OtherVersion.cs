/*
 * Static helpers that act on a rectilinear trace passed in as the first argument. They draw it
 * with a pen, optionally with a limit line controller, and rescale and reset it. They also load
 * data points per decimation slot and scale float trace data between a start and a stop index for
 * a number of plot points. Others refresh data buffers and resize limits. The class declares no
 * fields, so it keeps no state of its own between calls.
 */
#region using

using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using ZENDARO.VnaGui.View;
using ZENDARO.VnaApp.VnaEnum;
using ZENDARO.Common.Terminator;
using ZENDARO.CommonGui.SharedComponents.SupportLibrary;
using ZENDARO.VnaGui.View.Enums;


#endregion

namespace ZENDARO.CommonGui.SharedComponents
{
    /// <summary>
    /// Abstract and holding static members only, so it cannot be instantiated directly but can
    /// still be derived from.
    /// </summary>
    public abstract class RectiLinearTraceExtensions
    {
        #region Public Methods - 9 Items

        public static void Draw(IRectiLinearTrace trace, Graphics g, Pen pen)
        {
        }

        public static void Draw(IRectiLinearTrace trace, IDisplayLimitLineController limitLineController, Graphics g, Pen pen)
        {
        }

        /// <summary>
        /// Takes the concrete RectiLinearTrace, while every other helper here takes the
        /// IRectiLinearTrace interface.
        /// </summary>
        public static void DrawDebugString(RectiLinearTrace trace, Graphics g)
        {
        }

        public static void ReScaleTrace(IRectiLinearTrace trace)
        {
        }


        public static void ResetInner(IRectiLinearTrace trace)
        {
        }

        /// <summary>
        /// Set Points
        /// </summary>
        /// <param name="theNumberOfDecimationPtsPerDataSlot">int object</param>
        public static void SetDataPoints(IRectiLinearTrace trace, int theNumberOfDecimationPtsPerDataSlot)
        {
        }

        /// <summary>
        /// Scales the trace.
        /// </summary>
        /// <param name="theTrace">trace variable</param>
        /// <param name="theStartIndex">start index num</param>
        /// <param name="theStopIndex">End Index num</param>
        /// <param name="theNumberOfTimesToPlot">defines the number of plotting points</param>
        public static void ScaleTracePoints(IRectiLinearTrace theTrace, IEnumerable<float> theTraceData,
                                            int theStartIndex, int theStopIndex, int theNumberOfTimesToPlot)
        {
        }

        /// <summary>
        /// UpdataTraceDataBuffers
        /// </summary>
        public static void UpdateTraceDataBuffers(IRectiLinearTrace trace)
        {
        }

        /// <summary>
        /// Limit Resize
        /// </summary>
        public static void LimitResize(IRectiLinearTrace trace)
        {
        }

        #endregion
    }
}
