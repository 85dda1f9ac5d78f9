/*
 * Renders a stored memory trace on a graph and picks a drawing routine by graph group: circular
 * and polar groups use the circular graph, and other groups draw rectilinearly, with or without
 * limit lines. Each visible render runs in a fixed order: a pending data update, then a rescale
 * when the trace is out of sync with scaling, then drawing. Scaling property changes, resizes and
 * graph group changes clear the sync flag so that the next render rescales. Setting
 * IsDownSamplingOn installs the pair of scaling delegates, which either decimate the data or scale
 * the final data range directly. The element serves as its own cursor, which spans the whole
 * graph.
 */
using System;
using System.Linq; 
using System.Windows.Forms; 
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaGui.View; 
using System.ComponentModel; 
using System.Drawing; 
using System.Timers; 

namespace ZENDARO.CommonGui.SharedComponents
{
    /// <summary>
    ///     Memory/Data trace interface - A memory trace is derived from UIElement.
    /// </summary>  
    public partial class MemoryTrace : UIElement, IRectiLinearTrace, IDisplayMemoryTrace, ICursor
    {
        #region Private Variables
 
        /// <summary>
        /// Supplies DrawCircularTrace, which UpdateDrawDelegate selects for circular and polar
        /// graph groups.
        /// </summary>
        private CircularGraphType _circularGraph;
        private Action _doRescaleTracePoints;
        private Action _doUpdateDelegate;
        /// <summary>
        /// Drawing routine chosen by UpdateDrawDelegate and called by OnRender with the render
        /// Graphics.
        /// </summary>
        private Action<Graphics> _drawTraceDelegate;
        private IFinalData _finalData; 
        private GraphTypeGroup _graphGroup;
        private bool _isTraceSyncWithScaling;
        private IScaling _scaling;
        private bool _showLimitLines; 
        private bool _isDownSamplingOn;
        /// <summary>
        /// Guards only _isTraceSyncWithScaling; the other fields are read and written without it.
        /// </summary>
        private readonly object _syncLock;
        private Point[] _tracePoints;
        #endregion Private Variables
       
        /// <summary>
        /// Both interfaces' ViewFinalData properties share _finalData, so a value set through one
        /// is seen through the other and by the scaling delegates.
        /// </summary>
        IFinalData IDisplayMemoryTrace.ViewFinalData
        {
            get { return _finalData; }
            set { _finalData = value; }
        }

        #region Interface IDisplayTrace implements
        /// <summary>
        /// When true, the next visible render runs the update delegate once and then clears the
        /// flag.
        /// </summary>
        public bool IsPendingUpdate { get; set; }
          
        /// <summary>
        /// False means the trace points no longer match the current scaling, so OnRender rescales
        /// them before drawing.
        /// </summary>
        public bool IsTraceSyncWithScaling
        {
            get
            {
                bool isSynced;
                lock (_syncLock)
                {
                    isSynced = _isTraceSyncWithScaling;
                }
                return isSynced;
            }
            set
            {
                lock (_syncLock)
                {
                    _isTraceSyncWithScaling = value;
                }
            }
        }

        public bool ShowLimitLines
        {
            get { return _showLimitLines; }
            set
            {
                // An unchanged value returns early, so the draw delegate is not rebuilt.
                if (_showLimitLines == value)
                    return;
                _showLimitLines = value;
                // The rectilinear draw delegate depends on whether limit lines are shown, so it
                // must be rebuilt when this flag changes.
                UpdateDrawDelegate(_graphGroup, _showLimitLines);
            }
        }

        public bool ShowMarkers
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public bool ShowTrace
        {
            // Maps onto Visible, and OnRender draws nothing while the element is hidden.
            get { return Visible; }
            set
            {
                Visible = value;
            }
        }
        #endregion

        #region Implementation of IRectiLinearTrace
        /// <summary>
        ///     Represents the graph xy elements scaling parameter
        /// </summary>
        IScaling IRectiLinearTrace.Scaling
        {
            get { return _scaling; }
            set
            {
                // Detaches from the previous scaling so that its later changes no longer mark this
                // trace stale.
                if (_scaling != null)
                    _scaling.PropertyChanged -= ScalingPropertyChanged;
                _scaling = value;
                // From now on, any property change on the new scaling clears the sync flag.
                _scaling.PropertyChanged += ScalingPropertyChanged;
            }
        }

        Point[] IRectiLinearTrace.TracePoints
        {
            get { return _tracePoints; }
            set
            {
              _tracePoints = value;
            }
        }

        IFinalData IRectiLinearTrace.ViewFinalData
        {
            get { return _finalData; }
            set { _finalData = value; }
        }
        #endregion

        #region Override UIELement Methods
        protected override void OnResize(Size size)
        {
            base.OnResize(size);
            // A new size changes the pixel mapping, so the points must be rescaled on the next
            // render.
            IsTraceSyncWithScaling = false;
        }

        private void ScalingPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            IsTraceSyncWithScaling = false;
        }

        void IRectiLinearTrace.Resize(Size size)
        {
            throw new NotImplementedException();
        }

        void IRectiLinearTrace.Update(ITraceContext context)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Hands limit line drawing to LimitLineController through its IRectiLinearTrace interface;
        /// the cast throws InvalidCastException if the controller does not implement it.
        /// </summary>
        public void OnDrawLimitLines(Graphics graphics)
        {
            ((IRectiLinearTrace)LimitLineController).OnDrawLimitLines(graphics);
        }

        #endregion

        #region Rendering Override
        protected override void OnRender(Graphics graphics)
        { 
              if (Visible)
              {
                    // The update runs before the rescale and the draw, so drawing uses points
                    // computed from the latest data.
                    if (IsPendingUpdate)
                    {
                        _doUpdateDelegate();
                        IsPendingUpdate = false;
                    }
                    if (!IsTraceSyncWithScaling)
                    {
                        _doRescaleTracePoints(); 
                    }
                    // Only drawing and limit lines are inside this try: an
                    // ArgumentOutOfRangeException there is logged and the frame is skipped, while
                    // the update and rescale steps above are not covered.
                    try
                    {  
                        _drawTraceDelegate(graphics);  
                        if (ShowLimitLines)
                            OnDrawLimitLines(graphics);    
                    }
                    catch (ArgumentOutOfRangeException argumentOutOfRangeException)
                    {
                        System.Diagnostics.Trace.WriteLine(argumentOutOfRangeException.Message);
                    }
              }
        }

        #endregion

        /// <summary>
        /// Forwards to ReScaleTrace.
        /// </summary>
        private void RescaleRectiLinearTrace()
        {
            this.ReScaleTrace();
        }

        public GraphTypeGroup GraphGroup
        {
            get { return _graphGroup; }
            set
            {
                // The point layout depends on the graph type, so a new group selects a new draw
                // delegate and forces a rescale.
                _graphGroup = value;
                UpdateDrawDelegate(_graphGroup, _showLimitLines);
                IsTraceSyncWithScaling = false;
            }
        }

        private void UpdateDrawDelegate(GraphTypeGroup graphGroup, bool showLimitLine)
        {
            // Circular and polar groups use the circular routine whatever showLimitLine is, so the
            // limit line choice affects only rectilinear groups.
            if (graphGroup.IsCircular() || (graphGroup == GraphTypeGroup.Polar))
            {
                _drawTraceDelegate = _circularGraph.DrawCircularTrace;
                return;
            }
            // The lambdas read LimitLineController and ForegroundPen each time they run, so later
            // changes to either take effect without rebuilding the delegate.
            if (showLimitLine)
                _drawTraceDelegate = g => this.Draw(LimitLineController, g, ForegroundPen);
            else
                _drawTraceDelegate = g => this.Draw(g, ForegroundPen);
        }

       

        #region IDisplayMemoryTrace  
       
        public bool GraphTypeChange { get; set; }

        /// <summary>
        ///   Downsampling flag.  The trace should use this flag to determine the downsampling algorithm to be used.
        /// </summary>
        public bool IsDownSamplingOn
        {
            get { return _isDownSamplingOn; }
            set
            {
                _isDownSamplingOn = value;
                // Both scaling delegates are replaced on every assignment, even when the value
                // does not change.
                if (_isDownSamplingOn)
                {
                    // These handlers run inside the delegate body, so exceptions thrown while
                    // scaling are caught when the delegate is invoked.
                    ScaleTracePointsDelegate = () =>
                    {
                        try
                        {
                            // Decimated values between the final data's start and stop indices are
                            // scaled over their full range; with 500 values this calls
                            // ScaleTracePoints(values, 0, 499, 0), because this cursor's
                            // StartIndex is 0.
                            var values = this.DownSampleData(_finalData.StartIndex, _finalData.StopIndex);
                            this.ScaleTracePoints(values, 0, values.Count() - 1, GraphCursor.StartIndex);
                        }
                        catch (InvalidOperationException ex)
                        {
                            // These three exception types are logged and swallowed, so a failed
                            // rescale leaves the previous trace points in place.
                            System.Diagnostics.Trace.WriteLine("Got InvalidOperationException in ScaleTracePoints - Due to the timing differences when multiple threads accessing the data buffer - so let go");
                        }
                        catch (ArgumentOutOfRangeException argumentOutOfRangeException)
                        {
                            System.Diagnostics.Trace.WriteLine("Got OutOfRange exception in ScaleTracePoints - Due to the timing differences when multiple threads accessing the data buffer - so let go");
                        }
                        catch (IndexOutOfRangeException indexOutOfRangeException)
                        {
                            System.Diagnostics.Trace.WriteLine("Got IndexOutOfRange exception in ScaleTracePoints - Due to the timing differences when multiple threads accessing the data buffer - so let go");
                        }
                    };
                    ScaleAllTracePointsDelegate = () =>
                                                  {
                                                      // Decimates every real value and scales the whole
                                                      // decimated list, starting at index 0.
                                                      var data = Decimator.PeformDecimationOnAll(_finalData.RealValues).ToList();
                                                      this.ScaleTracePoints(data, 0, data.Count() - 1, 0);
                                                  };
                }
                else
                {
                    ScaleTracePointsDelegate = () =>
                    {
                        // This class's cursor setters discard these values, so scaling depends
                        // only on the final data's own start and stop indices.
                        GraphCursor.StartIndex = _finalData.StartIndex;
                        GraphCursor.StopIndex = _finalData.StopIndex;
                        this.ScaleTracePoints(_finalData.RealValues, _finalData.StartIndex, _finalData.StopIndex, 0);
                    };

                    ScaleAllTracePointsDelegate = () =>
                    {
                        // With no final data, whole-range scaling returns without changing any
                        // points.
                        if (_finalData == null)
                            return;
                        GraphCursor.StartIndex = 0;
                        GraphCursor.StopIndex = _finalData.NumPoints - 1;
                        // The upper index comes from the scaling's DataPoint, not NumPoints; with
                        // DataPoint 1001, points 0 to 1000 are scaled.
                        this.ScaleTracePoints(_finalData.RealValues, 0, _scaling.DataPoint - 1, 0);
                    };
                    
                }
            }
        }

        /// <summary>
        /// Returns this element, so cursor reads give StartIndex 0 and StopIndex from the scaling.
        /// </summary>
        public ICursor GraphCursor
        {
            get { return this; }
        }

      
        public int NumOfDecimationPtsPerDataSlot { get; set; }

        public int PointsToProcess { get; set; }
 
        public Action ScaleTracePointsDelegate { get; set; }

        public Action ScaleAllTracePointsDelegate { get; set; }

        public IDisplayLimitLineController LimitLineController { get; set; }

        public override IColorScheme ColorScheme
        {
            get
            {
                return base.ColorScheme;
            }
            set
            {
                // Detaches from the old scheme so that its changes stop updating this pen.
                if (base.ColorScheme != null)
                {
                    base.ColorScheme.ColorSchemeChanged -= ValueColorSchemeChanged;
                }
                base.ColorScheme = value;
                // Only later scheme changes update the pen; this assignment does not apply any
                // colors itself.
                base.ColorScheme.ColorSchemeChanged += ValueColorSchemeChanged;  
            }
        }

        private void ValueColorSchemeChanged(object sender, EventArgs e)
        {
            var scheme = (IColorScheme)sender;
            var entries = scheme.BasicColorSchemeEntries;
            // Pen color comes from the memory trace entry, and the width is 2 in the Daytime
            // scheme and 1 in all other schemes.
            ForegroundPen.Color = entries[ColorSchemEnum.MemoryTraceColor]; 
            ForegroundPen.Width = scheme.CurrenColorScheme == GuiEnum.ColorScheme.Daytime ? 2 : 1;
        }

        #endregion 

        #region ICursor

        public Pen CursorPen
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Fixed at 0, and the setter ignores any value it is given.
        /// </summary>
        public int StartIndex
        {
            get { return 0; }
            set
            {
            }
        }

        public int StopIndex
        {
            // The last graph point index, so 401 graph points give 400; this needs _scaling to be
            // set.
            get { return _scaling.NumberOfGraphPoints - 1; }
            set
            {
            }
        }

        IScaling ICursor.Scaling
        {
            get
            {
                return _scaling;
            }
            set
            {
                throw new NotImplementedException();
            }
        } 
        #endregion ICursor

        /// <summary>
        /// Only the down-sampling whole-range delegate uses this, and it reads the property each
        /// time that delegate runs.
        /// </summary>
        public Decimator Decimator { get; set; }
    }
}
