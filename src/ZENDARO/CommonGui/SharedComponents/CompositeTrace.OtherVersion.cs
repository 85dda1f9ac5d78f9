#region using

using System;
using System.Collections.Generic;
using System.Drawing;
using ZENDARO.Common.Terminator;
using ZENDARO.VnaGui.View;
using ZENDARO.VnaApp.VnaEnum;
using ZENDARO.CommonGui.SharedComponents.SupportLibrary;
using System.Windows.Forms;
using ZENDARO.VnaGui.View.Enums;

#endregion

namespace ZENDARO.CommonGui.SharedComponents
{
    /// <summary>
    /// UIElement which acts as root composite Display Trace class
    /// </summary>
    public class CompositeTrace : UIElement
    {
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="name">name of  object</param>
        /// <param name="aTrace">Live trace UIElement object</param>
        public CompositeTrace(string name, ITrace aTrace)
        {
        }
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="name">name of object</param>
        /// <param name="traceMap">GraphType map</param>
        public CompositeTrace(string name, Dictionary<GraphTypeGroup, ITrace> traceMap)
        {
        }

        /// <summary>
        /// Show Markers
        /// </summary>
        public bool ShowMarkers { set; private get; }

        /// <summary>
        /// Show Limit Lines
        /// </summary>
        public bool ShowLimitLines { set; private get; }
        
        /// <summary>
        /// Show live Trace
        /// </summary>
        public bool ShowLiveTrace { set; private get; }
        
        /// <summary>
        /// Active Graph TYpe Display
        /// </summary>
        public GraphTypeGroup GraphGroup { set; private get; }

        /// <summary>
        /// Displaymemmory Trace member Object
        /// </summary>
        public IDisplayMemoryTrace MemoryTrace { private set; get; }
        
        /// <summary>
        /// Dictionary object holding Upper LimitSegments
        /// </summary>
        public IDictionary<IDisplayLimitLine, IDisplayLimitLine> UpperLinkSegments
        { private set; get; }

        /// <summary>
        /// Dictionary object holding Lower LimitSegments
        /// </summary>
        public IDictionary<IDisplayLimitLine, IDisplayLimitLine> LowerLinkSegments
        { private set; get; }

        /// <summary>
        /// object for trace label prints
        /// </summary>
        internal ITraceLabelManager TraceLabelManager { set; private get; }
        
        /// <summary>
        /// Boolean condtn for losstype.
        /// </summary>
        public bool IsLostType { set; private get; }

        /// <summary>
        /// Overridden so the scheme can be applied to the traces this composite holds.
        /// </summary>
        public override IColorScheme ColorScheme { set { } }

        /// <summary>
        /// Background color
        /// </summary>
        public override Color Background { set { } }

        /// <summary>
        /// Foreground color
        /// </summary>
        public override Color Foreground { set { } }

        /// <summary>
        /// Gradicule Object
        /// </summary>
        public IGradiculecs Gradicule { set; private get; }
        
        /// <summary>
        /// IScaling object
        /// </summary>
        public IScaling Scaling { set; private get; }

        /// <summary>
        /// Toucn callback 
        /// </summary>
        public Action<string, object> TouchCallBack { set; private get; }

        /// <summary>
        /// Fianldata to calculate points and transform
        /// </summary>
        public IFinalData ViewFinalData { set; private get; }

        /// <summary>
        /// flag active used to highlight trace
        /// </summary>
        public bool IsActive { set; private get; }
        
        /// <summary>
        /// flag for down sampling
        /// </summary>
        public bool IsDownSamplingOn { set; private get; }

        /// <summary>
        /// Trace line width
        /// </summary>
        public int LineWidth { set; private get; }

        /// <summary>
        /// DisplayMenuList
        /// </summary>
        public IDisplayMarkerCollection MarkerCollection { set; private get; }

        /// <summary>
        /// Returns the limitline controller
        /// </summary>
        public IDisplayLimitLineController LimitLineController
        {
            // Get-only, so callers cannot replace the controller; they can only use it.
            get;
        }

        /// <summary>
        /// Shows whwther the object is visible or not
        /// </summary>
        public override bool Visible { set { } }

        /// <summary>
        /// set ActiveLimitLine object
        /// </summary>
        public IDisplayLimitLine ActiveLimitLine { private get; set; }

        /// <summary>
        /// flag whether limt alarm present or not
        /// </summary>
        public bool HasAlarm { set; private get; }

        /// <summary>
        /// flag whether limt alarm present or not
        /// </summary>
        public bool IsOn { set; private get; }

        /// <summary>
        /// boolean flag
        /// </summary>
        public bool SingleLimitMode { set; private get; }

        /// <summary>
        /// get Upperlimit
        /// </summary>
        public IDisplayLimitLineCollection UpperLimits { get; }
        /// <summary>
        /// get LowerLimits
        /// </summary>
        public IDisplayLimitLineCollection LowerLimits { get; }

        /// <summary>
        /// TermType and ShowMessage have private getters, so they can be set from outside but not
        /// read back.
        /// </summary>
        public TerminatorType TermType { set; private get; }
        public bool ShowMessage { set; private get; }

        /// <summary>
        /// Get-only from outside this class.
        /// </summary>
        public float ProposedStepSize { get; }
        public bool EnableTraceFailPointsDraw { set; private get; }

        /// <summary>
        /// Callers subscribe here to learn when full-span limit lines are toggled.
        /// </summary>
        public event EventHandler OnToggleFullSpanLimitLine;

        /// <summary>
        /// Selects the active menu, which touch input on the trace may depend on.
        /// </summary>
        public void SetActiveMenu(ActiveMenu activeMenu)
        {
        }

        public void InvokeClipping()
        {
        }


        /// <summary>
        /// The mouse overrides route touch input to the composite's contents.
        /// </summary>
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
        /// Rendering the background image
        /// </summary>
        /// <param name="theBitmapGraphicsObject">Bitmpa Delegate</param>
        /// <param name="theMemoryGraphicsObject">Memory Graphics object</param>
        public void RenderBackground(Graphics theBitmapGraphicsObject, Graphics theMemoryGraphicsObject)
        {
        }

        /// <summary>
        /// There are two Update overloads: a typed ITraceContext one and an untyped object one. The
        /// compiler picks by the static type of the argument.
        /// </summary>
        public void Update(ITraceContext context)
        {
        }

        public void Reset(ITraceContext context)
        {
        }

        /// <summary>
        /// OnRender
        /// </summary>
        protected override void OnRender(Graphics aG)
        {
        }

        /// <summary>
        /// OnResize
        /// </summary>
        /// <param name="theSize">Size param</param>
        protected override void OnResize(Size theSize)
        {
        }

        /// <summary>
        /// Render
        /// </summary>
        public void Render()
        {
        }

        /// <summary>
        /// An argument typed as object resolves here even if it is an ITraceContext at run time.
        /// </summary>
        public void Update(object data)
        {
        }

        /// <summary>
        /// Draws cursor
        /// </summary>
        /// <param name="g">object type GrahpCursor type</param>
        public void DrawCursor(Graphics g)
        {
        }

        /// <summary>
        /// Adds a segment from (startX, startY) to (stopX, stopY); limitTstType selects the
        /// collection that receives it.
        /// </summary>
        public void AddLimitLine(float startX, float startY, float stopX, float stopY, LimitTestType limitTstType)
        {
        }

        /// <summary>
        /// The index refers to a segment within the collection chosen by limitTstType.
        /// </summary>
        public void RemoveLimitLine(LimitTestType limitTstType, int limitSegmentIndex)
        {
        }

        public void ClearLimitSegments(LimitTestType limitTstType)
        {
        }

        /// <summary>
        /// Replaces the end points of the segment at limitSegmentIndex in the chosen collection.
        /// </summary>
        public void EditLimitSegment(LimitTestType limitTstType, int limitSegmentIndex, float startX, float startY, float stopX, float stopY)
        {
        }

        /// <summary>
        /// RectiLinearTrace keeps one limit-line controller per scale type, so a scale-type change
        /// may change the active controller.
        /// </summary>
        public void NotifyScaleTypeChange(ScaleTypeEnum scaleType)
        {
        }

        public void NotifyResultReady()
        {
        }
    }
}
