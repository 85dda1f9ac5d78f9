/*
 * Holds what a circular graph draws with: the scaling objects it exposes, and a parent rectilinear
 * trace, foreground pen and pending-rescale flag that callers set. It has entry points to update
 * the trace, draw it onto a caller's Graphics, and rescale its screen points.
 */
#region using

using System.Drawing;
using ZENDARO.CommonGui.SharedComponents.SupportLibrary;
using ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaGui.View;
using ZENDARO.CommonGui.SharedComponents;
using ZENDARO.Gui.SharedComponents.Components.CicularTrace;

#endregion

namespace ZENDARO.CommonGui.SharedComponents
{
    public class CircularGraphType
    {
        #region Constructors and Destructors

        public CircularGraphType()
        {
        }

        #endregion
       
        #region Public Properties - 6 Items

        public IScaling Scaling { get; }

        public IFinalData ViewFinalData { get; }

        /// <summary>
        /// Write-only to callers. The getter is private, so only this class can read the parent
        /// trace it is handed.
        /// </summary>
        public IRectiLinearTrace ParentTrace { set; private get; }

        public CircularTraceScaler CircularScaling { get; }

        public Pen ForegroundPen { set; private get; }

        public bool IsRescaleCircularScreenPointsPending { set; private get; }

        #endregion

        #region Public Methods - 3 Items

        public void OnUpdateCircularTrace()
        {
        }

        /// <summary>
        /// Paints onto the Graphics supplied by the caller.
        /// </summary>
        public void DrawCircularTrace(Graphics g)
        {
        }

        // Indicate only rescale circular trace logical points to screen points needed
        // Perform inverted unit circle clip if needed
        public void RescaleCircularScreenPoints()
        {
        }

        #endregion
    }
}
