#region using


using System;
using System.Collections.Generic;
using System.Drawing;
using ZENDARO.VnaGui.View;
using ZENDARO.VnaApp.VnaEnum;
using ZENDARO.Common.Terminator;
using System.Windows.Forms;
using ZENDARO.CommonGui.SharedComponents.SupportLibrary;

#endregion

namespace ZENDARO.CommonGui.SharedComponents
{
    /// <summary>
    /// Trace Type Objct used to draw traces of rectilinear form
    /// </summary>
    public class RectiLinearTrace : UIElement
    {
        /// <summary>
        /// This short overload takes no default amplitude and no limit lines.
        /// </summary>
        public RectiLinearTrace(string name, Color color)
        {
        }

        /// <summary>
        /// Construct RectiLinearTrace
        /// </summary>
        public RectiLinearTrace(string name, Color color, float? defaultAmplitude, IDisplayLimitLine upperLimit, IDisplayLimitLine lowerLimit)
        {
        }

        /// <summary>
        /// boolean flag to redraw out side the gradicule frame.
        /// </summary>
        public bool IsOutsideGradiculeFrame { set; private get; }

        /// <summary>
        /// Penobject to draw gridline
        /// </summary>
        public Pen GridLinePen { set; private get; }
        
        /// <summary>
        /// Flag for scaling of trace.
        /// </summary>
        public bool IsTraceSyncWithScaling { set; private get; }
        
        /// <summary>
        /// set the Gradicule type.
        /// </summary>
        public GraticuleType Type { set; private get; }

        /// <summary>
        /// fat for pending for Trace Active
        /// </summary>
        public bool IsPendingForTraceActive { set; private get; }
        
        /// <summary>
        /// Default ampltude
        /// </summary>
        public float? DefaulfAmplitude { set; private get; }

        /// <summary>
        /// Returns the Iannotation object
        /// </summary>
        public IAnnotation Annotation { get; }

        /// <summary>
        /// Iscaling object
        /// </summary>
        public IScaling Scaling { set; private get; }

        /// <summary>
        /// flag to show Markers 
        /// </summary>
        public bool ShowMarkers { set; private get; }

        /// <summary>
        /// flag to display Traces
        /// </summary>
        public bool ShowTrace { set; private get; }

        /// <summary>
        /// bool flag to  show limit line
        /// </summary>
        public bool ShowLimitLines { set; private get; }

        /// <summary>
        /// flag to hold scaledpoints
        /// </summary>
        public Point[] TracePoints { set; private get; }

        /// <summary>
        ///  sets the coloir scheme property
        /// </summary>
        public override IColorScheme ColorScheme { set { } }

        /// <summary>
        /// Iradicule object
        /// </summary>
        public IGradiculecs Gradicule { set; private get; }

        /// <summary>
        /// flag for active
        /// </summary>
        public bool IsActive { set; private get; }

        /// <summary>
        /// Limitline controller object
        /// </summary>
        public IDisplayLimitLineController LimitLineController { get; }
        /// <summary>
        /// LineWidth and TouchCallBack have private getters, so they can be set from outside but
        /// not read.
        /// </summary>
        public int LineWidth { set; private get; }

        /// <summary>
        /// callback
        /// </summary>
        public Action<string, object> TouchCallBack { set;
            // The private get belongs to the TouchCallBack property above.
            private get; }

        /// <summary>
        /// Instance of IDisplayMarkerCollection
        /// </summary>
        public IDisplayMarkerCollection MarkerCollection { set; private get; }

        /// <summary>
        /// Instance of IFinalData
        /// </summary>
        public IFinalData ViewFinalData { set; private get; }

        /// <summary>
        /// Select grpup and display type
        /// </summary>
        public GraphTypeGroup GraphGroup { set; private get; }

        /// <summary>
        /// flag for change in graph type
        /// </summary>
        public bool GraphTypeChange { set; private get; }

        /// <summary>
        /// flag to set on down sampling
        /// </summary>
        public bool IsDownSamplingOn { set; private get; }

        /// <summary>
        /// ICursor instance
        /// </summary>
        public ICursor GraphCursor { get; }

        /// <summary>
        /// prop for no of decimated points
        /// </summary>
        public int NumOfDecimationPtsPerDataSlot { set; private get; }

        /// <summary>
        /// property for points to Process
        /// </summary>
        public int PointsToProcess { set; private get; }

        /// <summary>
        /// Actio for scaling trace
        /// </summary>
        public Action ScaleTracePointsDelegate { set; private get; }

        /// <summary>
        /// Actionto scale All tracepts
        /// </summary>
        public Action ScaleAllTracePointsDelegate { set; private get; }

        /// <summary>
        ///  Instance o Decimatro Object
        /// </summary>
        public Decimator Decimator { set; private get; }

        /// <summary>
        /// flag to invalid bitmap
        /// </summary>
        public bool BitmapInvalid { set; private get; }
        /// <summary>
        /// flag to invalid graph
        /// </summary>
        public bool GraphInvalid { set; private get; }

        /// <summary>
        /// Returns the dictionary obj holding limitline controller object mapped to key scale type
        /// </summary>
        public IDictionary<ScaleTypeEnum, IDisplayLimitLineController> LimitLineControlObjectMap { get; }


        /// <summary>
        /// upper limits
        /// </summary>
        public IDisplayLimitLineCollection UpperLimits { set; private get; }

        /// <summary>
        /// gets the collection of lower limit lines
        /// </summary>
        public IDisplayLimitLineCollection LowerLimits { set; private get; }

        /// <summary>
        /// Dictionary object of LimitSegments for Upper Limits
        /// </summary>
        public IDictionary<IDisplayLimitLine, IDisplayLimitLine> UpperLinkSegments
        {
            // Get-only; callers can change the dictionary's entries but cannot replace the
            // dictionary.
            get;
        }

        /// <summary>
        /// Dictionary object of LimitSegments for Lower Limits
        /// </summary>
        public IDictionary<IDisplayLimitLine, IDisplayLimitLine> LowerLinkSegments
        {
            get;
        }
        /// <summary>
        /// The setter is private, so only this class sets the step size; CompositeTrace exposes a
        /// read-only value with the same name.
        /// </summary>
        public float ProposedStepSize { private set; get; }

        /// <summary>
        /// flag to show one limit line
        /// </summary>
        public bool SingleLimitMode { set; private get; }

        /// <summary>
        /// Terminator type
        /// </summary>
        public TerminatorType TermType { set; private get; }

        /// <summary>
        /// flag to update LimitFailed
        /// </summary>
        public bool UpdateLimitFailedPointsNeeded { set; private get; }
        /// <summary>
        /// Write-only from outside this class.
        /// </summary>
        public bool EnableTraceFailPointsDraw { set; private get; }
        public event EventHandler OnToggleFullSpanLimitLine;
        /// <summary>
        /// ondraw limit lines
        /// </summary>
        public void OnDrawLimitLines(Graphics g)
        {
        }

        /// <summary>
        /// Draws the pass/fail result of the limit test.
        /// </summary>
        public void DrawLimitLineTestResult(Graphics g)
        {
        }

        /// <summary>
        /// Adds a segment from (startX, startY) to (stopX, stopY) to the collection that limitType
        /// selects.
        /// </summary>
        public void AddLimitLine(float startX, float startY, float stopX, float stopY, LimitTestType limitType)
        {
        }

        public void RemoveLimitLine(LimitTestType limitType, int limitSegmentIndex)
        {
        }

        public void ClearLimitSegments(LimitTestType limitType)
        {
        }

        public void EditLimitSegment(LimitTestType limitType, int limitSegmentIndex, float startX, float startY, float stopX, float stopY)
        {
        }


        public override void OnMouseDown(MouseEventArgs e)
        {
        }

        public override void OnMouseDoubleClicked(MouseEventArgs e)
        {
        }

        public override void OnMouseMove(MouseEventArgs e)
        {
        }

        public override void OnMouseUp(MouseEventArgs e)
        {
        }

        /// <summary>
        /// Renders the background image of the graph
        /// </summary>
        /// <param name="theBitmapGraphicsObject">bitmap object</param>
        /// <param name="theMemoryGraphicsObject">Memory Graphics bject</param>
        public void RenderBackground(Graphics theBitmapGraphicsObject, Graphics theMemoryGraphicsObject)
        {
        }

        /// <summary>
        /// Reset and Update both take an ITraceContext. Update is virtual, so subclasses can extend
        /// it; Reset is not.
        /// </summary>
        public void Reset(ITraceContext context)
        {
        }

        public virtual void Update(ITraceContext context)
        {
        }

        /// <summary>
        /// OnRender
        /// </summary>
        protected override void OnRender(Graphics g)
        {

        }

        /// <summary>
        /// OnResize
        /// </summary>
        protected override void OnResize(Size size)
        {
        }

        /// <summary>
        /// Invoke clipping
        /// </summary>
        public void InvokeClipping()
        {
        }

        /// <summary>
        /// Draws cursor
        /// </summary>
        public void DrawCursor(Graphics g)
        {
        }

        /// <summary>
        /// flag for inverted display
        /// </summary>
        protected bool IsInverted { set; private get; }

        /// <summary>
        /// Draws one annotation at the given index with the given value.
        /// </summary>
        public void Draw(IAnnotation annotation, Graphics g, int index, float value)
        {
        }

        /// <summary>
        /// Repaints the grpah on memory image.
        /// </summary>
        /// <param name="theMemoryGraphicsObject"></param>
        protected virtual void RepaintGraph(Graphics theMemoryGraphicsObject)
        {
        }

        /// <summary>
        /// RescaleTrace, DrawAnnotations, DrawGradicules, RepaintGraph and ResizeGradicule are
        /// virtual hooks for subclasses.
        /// </summary>
        protected virtual void RescaleTrace()
        {
        }

        protected virtual void DrawAnnotations(Graphics g)
        {
        }

        protected virtual void DrawGradicules(Graphics g)
        {
        }

        public void UnMarkReferenceLine(Graphics g)
        {
        }

        public void Render(Graphics graphics, Rectangle rectangle)
        {
        }

        protected virtual void ResizeGradicule(Size size)
        {
        }

        /// <summary>
        /// Protected and not virtual, so subclasses can call it but cannot override it.
        /// </summary>
        protected void UpdateBackground(Graphics g)
        {
        }
    }
}
