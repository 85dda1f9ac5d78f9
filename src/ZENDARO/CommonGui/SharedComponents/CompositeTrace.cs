/*
 * Wraps a primary worker trace and a magenta memory trace so that they act as one trace on screen.
 * Most reads and single-target calls go to the primary worker, and limit-line calls go to that
 * worker cast to a limit-line controller. Some setters copy a value to every worker in the
 * dictionary, and some also copy it to the memory trace. Touch callbacks from the workers are
 * re-raised with the composite's name and the composite itself. When rendering, limit lines are
 * drawn on the live trace or on the memory trace, never both, and the memory trace is drawn
 * underneath.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using static ZENDARO.Common.Terminator;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaGui.View;
using static ZENDARO.VnaGui.View.Enums;

namespace ZENDARO.CommonGui.SharedComponents
{
    public class CompositeTrace : UIElement, IDisplayTrace, ITrace, ITransformable, IUIElement, ITouchCallback, IDrawable, ITouchControl, IDisplayLimitLineController, IDisplayPropertyStepChange
    {
        /// <summary>
        /// Graph-type-keyed workers; stays null when the single-worker constructor is used.
        /// </summary>
        private readonly Dictionary<GraphTypeGroup, ITrace> _workerTraces;

        /// <summary>
        /// Owned by the composite: it is rendered, resized and given settings here alongside the
        /// primary worker.
        /// </summary>
        private readonly MemoryTrace _memoryTrace = new MemoryTrace { Foreground = Color.Magenta};
        /// <summary>
        /// The worker that getters, mouse events, updates and limit-line calls are sent to.
        /// </summary>
        private readonly ITrace _workerTrace;
        private bool _isActive;
        private bool _visible = true;

        public CompositeTrace(string name, ITrace workerTrace)
        {
            Name = name;
            _workerTrace = workerTrace;
            // LimitLineController casts _workerTrace, so this must come after _workerTrace is
            // assigned. The memory trace then shares the worker's limit lines.
            _memoryTrace.LimitLineController = LimitLineController;
            // The lambda ignores the worker's sender and argument and reads Name and TouchCallBack
            // when it fires. A callback set after construction is therefore used, but it must be
            // set before a worker raises a touch.
            workerTrace.TouchCallBack = (s, o) => TouchCallBack(Name, this);
            ((RectiLinearTrace) workerTrace).ParentTrace = this;
        }

        public CompositeTrace(string name, Dictionary<GraphTypeGroup, ITrace> workerTraces)
        {
            Name = name;
            _workerTraces = workerTraces;
            foreach (var workerTrace in workerTraces)
            {
                // Every worker in the dictionary reports touches as this composite, whichever
                // graph type raised them.
                workerTrace.Value.TouchCallBack = (s, o) => TouchCallBack(Name, this);
                ((RectiLinearTrace)workerTrace.Value).ParentTrace = this;
            }

            // The dictionary must contain this key, or the Dictionary indexer throws
            // KeyNotFoundException. This worker becomes the target of every single-worker call.
            _workerTrace = _workerTraces[GraphTypeGroup.RectilinearTopGreaterThanBottom];

            // Runs after _workerTrace is chosen, because LimitLineController reads it.
            _memoryTrace.LimitLineController = LimitLineController;
        }

        #region Members of IDisplayTrace

        ZENDARO.VnaGui.View.IAnnotation IDisplayTrace.Annotation
        {
            // The annotation belongs to the primary worker's graticule, not to the composite.
            get { return _workerTrace.Gradicule.Annotation; }
            set { throw new NotImplementedException(); }
        }

        ZENDARO.VnaGui.View.IGradiculecs IDisplayTrace.Gradicule
        {
            get { return _workerTrace.Gradicule; }
            set { throw new NotImplementedException(); }
        }

        bool IDisplayTrace.IsActive
        {
            get { return _isActive; }
            set { _isActive = value; }
        }

        bool IDisplayTrace.IsDownSamplingOn
        {
            get { return _workerTrace.IsDownSamplingOn; }
            set
            {
                _workerTrace.IsDownSamplingOn = value;
                // Applied to the memory trace as well, so that both traces downsample the same
                // way.
                _memoryTrace.IsDownSamplingOn = value;
            }
        }

        int IDisplayTrace.LineWidth
        {
            get { return 1; }
            set { throw new NotImplementedException(); }
        }

        IDisplayMarkerCollection IDisplayTrace.MarkerCollection
        {
            get { return _workerTrace.MarkerCollection; }
            set { _workerTrace.MarkerCollection = value; }
        }

        ZENDARO.VnaGui.View.IScaling IDisplayTrace.Scaling
        {
            get { return _workerTrace.Scaling; }
            set { _workerTrace.Scaling = (IScaling)value; }
        }

        Color IDisplayTrace.TraceColor
        {
            get { return _workerTrace.Foreground; }
            set { _workerTrace.Foreground = value; }
        }

        IFinalData IDisplayTrace.ViewFinalData
        {
            get { return _workerTrace.ViewFinalData; }
            set { _workerTrace.ViewFinalData = value; }
        }

        #endregion

        public IDisplayMemoryTrace MemoryTrace
        {
            get { return _memoryTrace; }
        }

        #region Members of ITrace

        public void SetActiveMenu(ActiveMenu activeMenu)
        {
            throw new NotImplementedException();
        }
        #endregion

        public bool ShowMarkers { get; set; }

        public bool ShowLimitLines
        {
            get
            {
                // Derived from the collections rather than stored: limit lines count as shown
                // while either the upper or the lower set is enabled.
                return LimitLineController.UpperLimits.Enabled || LimitLineController.LowerLimits.Enabled;
            }
            set { }
        }

        public bool ShowLiveTrace
        {
            get
            {
                var rectiLinearTrace = _workerTrace as IRectiLinearTrace;
                // Returns false when the worker is not an IRectiLinearTrace, and the setter then
                // does nothing.
                return rectiLinearTrace != null && rectiLinearTrace.ShowTrace;
            }
            set
            {
                var rectiLinearTrace = _workerTrace as IRectiLinearTrace;
                if (rectiLinearTrace != null) rectiLinearTrace.ShowTrace = value;
            }
        }

        public GraphTypeGroup GraphGroup
        {
            get { return _workerTrace.GraphGroup; }
            set
            {
                _workerTrace.GraphGroup = value;
                // Only the primary worker and the memory trace are changed; the other dictionary
                // workers keep their group.
                _memoryTrace.GraphGroup = value;
            }
        }

        public IDictionary<IDisplayLimitLine, IDisplayLimitLine> UpperLinkSegments { get { return _workerTrace.LimitLineController.UpperLinkSegments; } }

        public IDictionary<IDisplayLimitLine, IDisplayLimitLine> LowerLinkSegments { get { return _workerTrace.LimitLineController.LowerLinkSegments; } }
        public bool IsLostType
        {
            // Reads and writes the primary worker's scaling object.
            get { return Scaling.IsLostType; }
            set { Scaling.IsLostType = value; }
        }

        public ITraceLabelManager TraceLabelManager { get; internal set; }

        #region Member of UIElement

        public override IColorScheme ColorScheme
        {
            get { return _workerTrace.ColorScheme; }
            set
            {
                // Each dictionary worker receives the scheme, including the primary one, which is
                // also a dictionary value.
                foreach (var workerTrace in _workerTraces)
                    workerTrace.Value.ColorScheme = value;
                _memoryTrace.ColorScheme = value;
            }
        }

        public override Color Background
        {
            get { return _workerTrace.Background; }
            set { foreach (var workerTrace in _workerTraces) workerTrace.Value.Background = value; }
        }

        public override Color Foreground
        {
            get { return _workerTrace.Foreground; }
            set { foreach (var workerTrace in _workerTraces) workerTrace.Value.Foreground = value; }
        }

        public IGradiculecs Gradicule
        {
            get { return _workerTrace.Gradicule; }
            set { _workerTrace.Gradicule = value; }
        }

        public bool IsActive
        {
            get { return _isActive; }
            set
            {
                var isPendingTraceActiveChanged = false;
                // Only a false-to-true change marks the graticule. Setting true again, or setting
                // false, leaves it alone.
                if (value && !_isActive)
                {
                    isPendingTraceActiveChanged = true;
                }

                _isActive = value;
                foreach (var workerTrace in _workerTraces)
                    workerTrace.Value.IsActive = value;

                if (isPendingTraceActiveChanged)
                {
                    // Set after all the workers are updated. Gradicule is the primary worker's
                    // graticule.
                    Gradicule.IsPendingForTraceActive = true;
                }
            }
        }

        public bool IsDownSamplingOn
        {
            get { return _workerTrace.IsDownSamplingOn; }
            set { throw new NotImplementedException(); }
        }

        public int LineWidth
        {
            get { return 1; }
            set { }
        }

        public IDisplayMarkerCollection MarkerCollection
        {
            get { return _workerTrace.MarkerCollection; }
            set { foreach (var workerTrace in _workerTraces) workerTrace.Value.MarkerCollection = value; }
        }

        public IScaling Scaling
        {
            get { return _workerTrace.Scaling; }
            set { foreach (var workerTrace in _workerTraces) workerTrace.Value.Scaling = value; }
        }

        public Action<string, object> TouchCallBack { get; set; }

        public IFinalData ViewFinalData
        {
            get { return _workerTrace.ViewFinalData; }
            set { foreach (var workerTrace in _workerTraces) workerTrace.Value.ViewFinalData = value; }
        }

        /// <summary>
        /// Each limit-line member in this class goes through this cast of the primary worker.
        /// </summary>
        public IDisplayLimitLineController LimitLineController { get { return (IDisplayLimitLineController)_workerTrace; } }

        public void InvokeClipping()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Mouse input goes only to the primary worker. Because base is not called, the composite's
        /// own MouseDown, MouseMove, MouseUp and MouseDoubleClicked events are not raised.
        /// </summary>
        public override void OnMouseDown(MouseEventArgs e) { _workerTrace.OnMouseDown(e); }

        public override void OnMouseDoubleClicked(MouseEventArgs e) { _workerTrace.OnMouseDoubleClicked(e); }

        public override void OnMouseMove(MouseEventArgs e) { _workerTrace.OnMouseMove(e); }

        public override void OnMouseUp(MouseEventArgs e) { _workerTrace.OnMouseUp(e); }

        public void RenderBackground(Graphics graphics, Graphics backgroundGraphics)
        {
            _workerTrace.RenderBackground(graphics, backgroundGraphics);
        }

        public void Update(ITraceContext context)
        {
            if (context != null)
            {
                // Replaces the context's scaling with the worker's own before passing it on. A
                // null context is passed through unchanged.
                context.Scaling = _workerTrace.Scaling;
            }
            _workerTrace.Update(context);
        }

        public void Reset(ITraceContext context) { _workerTrace.Reset(context); }

        /// <summary>
        /// Stored in a field of this class, which starts as true, instead of the base class field.
        /// </summary>
        public override bool Visible { get { return _visible; } set { _visible = value; } }

        protected override void OnRender(Graphics graphics)
        {
            // Limit lines are drawn on exactly one trace. If the live trace is shown they go on
            // the worker; otherwise they go on the memory trace. If neither limit set is enabled,
            // both traces draw none.
            if (ShowLimitLines)
            {
                if (((IRectiLinearTrace)_workerTrace).ShowTrace)
                {
                    _workerTrace.ShowLimitLines = true;
                    _memoryTrace.ShowLimitLines = false;
                }
                else
                {
                    _workerTrace.ShowLimitLines = false;
                    _memoryTrace.ShowLimitLines = true;
                }
            }
            else
            {
                _workerTrace.ShowLimitLines = false;
                _memoryTrace.ShowLimitLines = false;
            }

            // The memory trace is drawn first, so the live worker trace is painted over it.
            _memoryTrace.Render(graphics);
            _workerTrace.Render(graphics);

        }

        protected override void OnResize(Size size)
        {
            // With a dictionary, every worker is resized; otherwise only the single worker is
            // resized. The memory trace is resized in both cases.
            if (_workerTraces != null)
                foreach (var workerTrace in _workerTraces) workerTrace.Value.Resize(size);
            else
                _workerTrace.Resize(size);
            _memoryTrace.Resize(size);
        }

        #endregion

        #region Members of IUIElement

        public void Render() { throw new NotImplementedException(); }

        public void Update(object context) { throw new NotImplementedException(); }
        #endregion Members of IUIElement

        #region Members of IDrawable
        public void DrawCursor(Graphics graphics)
        {
            // Only the primary worker draws the cursor.
            _workerTrace.DrawCursor(graphics);
        }
        #endregion Members of IDrawable

        #region Members of IDisplayLimitLineController

        public IDisplayLimitLine ActiveLimitLine
        {
            get { return LimitLineController.ActiveLimitLine; }
            set { LimitLineController.ActiveLimitLine = value; }
        }

        public bool HasAlarm
        {
            get { return LimitLineController.HasAlarm; }
            set { LimitLineController.HasAlarm = value; }
        }

        public bool IsOn
        {
            get { return LimitLineController.IsOn; }
            set { LimitLineController.IsOn = value; }
        }

        public bool SingleLimitMode
        {
            get { return LimitLineController.SingleLimitMode; }
            set { LimitLineController.SingleLimitMode = value; }
        }

        public IDisplayLimitLineCollection UpperLimits
        {
            get { return LimitLineController.UpperLimits; }
        }

        public IDisplayLimitLineCollection LowerLimits
        {
            get { return LimitLineController.LowerLimits; }
        }

        public TerminatorType TermType
        {
            get { return LimitLineController.TermType; }
            set { LimitLineController.TermType = value; }
        }

        public void AddLimitLine(float X1, float X2, float Y1, float Y2, LimitTestType limitType)
        {
            LimitLineController.AddLimitLine(X1, X2, Y1, Y2, limitType);
        }

        public void RemoveLimitLine(LimitTestType limitType, int index)
        {
            LimitLineController.RemoveLimitLine(limitType, index);
        }

        public void ClearLimitSegments(LimitTestType limitType)
        {
            LimitLineController.ClearLimitSegments(limitType);
        }

        public void EditLimitSegment(LimitTestType limitType, int index, float x1, float x2, float y1, float y2)
        {
            LimitLineController.EditLimitSegment(limitType, index, x1, x2, y1, y2);
        }

        public bool ShowMessage
        {
            get { return LimitLineController.ShowMessage; }
            set { LimitLineController.ShowMessage = value; }
        }

        public void NotifyScaleTypeChange(ScaleTypeEnum scaleType)
        {
            LimitLineController.NotifyScaleTypeChange(scaleType);
        }

        public void NotifyResultReady()
        {
            LimitLineController.NotifyResultReady();
        }
        #endregion

        #region Members of IDisplayPropertyStepChange

        public float ProposedStepSize
        {
            get
            {
                var stepChange = _workerTrace as IDisplayPropertyStepChange;
                // Reports 0 when the worker does not offer step changes.
                return stepChange == null ? 0 : stepChange.ProposedStepSize;
            }
        }

        #endregion

        #region Members of ITouchControl

        void ITouchControl.EnableTouch()
        {
            var touchControlTrace = _workerTrace as ITouchControl;
            // Does nothing when the worker does not support touch control.
            if (touchControlTrace != null) touchControlTrace.EnableTouch();
        }

        void ITouchControl.DisableTouch()
        {
            var touchControlTrace = _workerTrace as ITouchControl;
            if (touchControlTrace != null) touchControlTrace.DisableTouch();
        }

        event EventHandler ITouchControl.TouchEnablingChangedEvent
        {
            add { throw new NotImplementedException(); }
            remove { throw new NotImplementedException(); }
        }

        #endregion

        public bool EnableTraceFailPointsDraw
        {
            // Stored on the primary worker's limit-line controller.
            get { return LimitLineController.EnableTraceFailPointsDraw; }
            set { LimitLineController.EnableTraceFailPointsDraw = value; }
        }

        public event EventHandler OnToggleFullSpanLimitLine
        {
            add {  }
            remove {  }
        }
    }

}
