/*
 * Builds the display tree for the main window: one MainWindow, with one ChannelWindow for each
 * configured channel, and for each channel one trace and one trace display window per configured
 * trace, plus a marker table and a single power meter. The window is built once and cached for
 * GetGraphWindow, but calling BuildDisplayControl again replaces the cached instance. Each
 * channel's TraceManager and ChannelLayoutManager, and the main window's MainWindowLayoutManager
 * and ColorSchemeManager, are kept alive only by the event handlers they attach, and react when
 * those events fire. TraceManager shares visible traces out among visible windows whenever a
 * channel asks for reallocation. The file also defines the ColorScheme, the label and the PointF
 * types used by this namespace.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using ZENDARO.Common.Parameters;
using ZENDARO.Configurable;
using static ZENDARO.Core.MTEnum;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaGui.View;
using static ZENDARO.VnaGui.View.GuiEnum;
using ZENDARO.CommonGui.SharedComponents;
using ITrace = ZENDARO.CommonGui.SharedComponents.CompositeTrace;
using ChannelEnum = ZENDARO.Core.MTEnum.ChannelEnum;
using IScaling = ZENDARO.VnaGui.View.IScaling;

namespace ZENDARO.CommonGui.DisplayControl
{
    public class DisplayControlFactory
    {
        /// <summary>
        /// Static cache shared by GetGraphWindow and BuildDisplayControl; each BuildDisplayControl
        /// call overwrites it with the new window.
        /// </summary>
        private static MainWindow _mainWindow;
        private static DisplayControlFactory _instance;

        /// <summary>
        /// Builds the window on the first call only; later calls return the same MainWindow.
        /// </summary>
        public static MainWindow GetGraphWindow()
        {
            return _mainWindow ??
                   (_mainWindow = Instance.BuildDisplayControl());
        }

        /// <summary>
        /// Created on first read and reused after that.
        /// </summary>
        public static DisplayControlFactory Instance
        {
            get { return _instance ??
                         (_instance = new DisplayControlFactory()); }
        }

        public MainWindow BuildDisplayControl()
        {
            _mainWindow = new MainWindow
                              {
                                  BackColor = Color.FromArgb(192, 192, 192),
                                  Dock = DockStyle.Fill
                              };

            // The main window and every channel window share the one scheme built for Tr1, while
            // each trace window below gets a scheme of its own.
            var colorScheme = GetColorScheme(TraceEnum.Tr1);
            _mainWindow.ColorScheme = colorScheme;
            // Channel indexes run from 0 to MaxNumChannels - 1 and are cast directly to
            // ChannelEnum, so the enum must have a member for each index.
            for (var indexChannel = 0; indexChannel < SystemConfigurable.MaxNumChannels; indexChannel++)
            {
                var chanWnd = GetChannelWindow((ChannelEnum)indexChannel);
                chanWnd.ColorScheme = colorScheme;
                _mainWindow.ChannelWindows.Add(chanWnd);
                var traces = new List<ITrace>();
                // Trace i and trace window i are paired: the window's active trace is the trace,
                // and the trace's label manager points back at that window. Because both are added
                // in the same order, DisplayWindows[i] lines up with traces[i].
                for (int indexTrace = 0; indexTrace < SystemConfigurable.MaxNumTraces; indexTrace++)
                {
                    var tw = GetTraceWindow(indexTrace);
                    var trace = GetTrace((TraceEnum) indexTrace);
                    tw.ColorScheme = GetColorScheme((TraceEnum)indexTrace);
                    // The trace gets the same scheme object as its window, not a separate one.
                    trace.ColorScheme = tw.ColorScheme;
                    tw.WindowActiveTrace = trace;
                    trace.TraceLabelManager.DisplayWindow = tw;
                    // Each trace gets its own marker collection, sized to the configured maximum
                    // number of markers.
                    trace.MarkerCollection = 
                        Factory.CreateDisplayMarkerCollection(ZENDARO.Configurable.VnaConfigurable.MaxNumMarkers);
                    traces.Add(trace);
                    chanWnd.Add(trace);
                    chanWnd.DisplayWindows.Add(tw);
                }

                // At start only window 0 holds a trace (trace 0); the other windows stay empty
                // until TraceManager redistributes traces.
                chanWnd.DisplayWindows[0].Add(traces[0]);

                // Each channel gets its own TraceManager over its own traces and windows. The
                // managers' static repository, which the UI composer reads, holds the first
                // channel's list (the channel shown by default).
                var traceManager = new TraceManager(traces, chanWnd.DisplayWindows);
                // These handlers are the only link from the channel to its TraceManager, so the
                // manager lives as long as the channel keeps the subscriptions.
                chanWnd.TraceReallocationNeeded += traceManager.NotifyTraceReallocation;
                chanWnd.ShowActiveTraceOnly += traceManager.NotifyShowActiveTraceOnly;
                chanWnd.ShowAllTraces += traceManager.NotifyShowAllTrace;

                // Runs after the trace loop, so the channel already holds its traces when
                // GetMarkerTable walks LiveTrace.
                var markerTable = GetMarkerTable(chanWnd);
                chanWnd.MarkerTable = markerTable;

                // A new layout manager is made for each channel and is kept alive only through the
                // LayoutChangedEvent subscription.
                var layoutManager = new ChannelLayoutManager();    
                layoutManager.AddMarkerTable(markerTable);
                chanWnd.LayoutChangedEvent += layoutManager.NotifyLayoutChanged;                            
            }

            var pm = GetPowerWindow();
            _mainWindow.PM = pm;
            var mainLayoutManager = new MainWindowLayoutManager();
            mainLayoutManager.AddPowerMeter(pm);
            // The main window's layout manager handles only the power meter; the channel layout
            // managers handle the channels.
            _mainWindow.LayoutChangedEvent += mainLayoutManager.NotifyLayoutChanged;
            ColorSchemeManager colorSchemeManager = new ColorSchemeManager();
            _mainWindow.ColorSchemeModeChangedEvent += colorSchemeManager.NotifyColorSchemeModeChanged;
            // Called last, after every child window, the power meter and every handler are
            // attached.
            _mainWindow.InitAll();
            return _mainWindow;
        }

        /// <summary>
        /// The channel must also implement IMarkerTableEventHandler, or ArgumentNullException is
        /// thrown (this also covers a null channel). Marker-collection links are set only when the
        /// channel is a ChannelWindow, and only for the traces in LiveTrace at this moment. The
        /// table reports size changes through MarktableSizeChanged, which copies the line count
        /// into the handler's NumberOfDisplayLine.
        /// </summary>
        public MarkerTable GetMarkerTable(ZENDARO.VnaGui.View.IDisplayChannel channel)
        {
            var markerTablleEventHandler =channel as IMarkerTableEventHandler;
            if (markerTablleEventHandler == null)
                throw new ArgumentNullException("channel");
            var cw = markerTablleEventHandler as ChannelWindow;
            var table = new MarkerTable(channel, markerTablleEventHandler.SetMarkerDisplayMode);
            if (cw != null)
            {
                foreach (var trace in channel.LiveTrace)
                {
                    cw.SetMarkerTableDependencies(trace.MarkerCollection, table);
                }
            }
            // The lambda captures the handler, so the table stays connected to this channel for as
            // long as the subscription lasts.
            table.MarktableSizeChanged += (o, e) => markerTablleEventHandler.NumberOfDisplayLine = e.NumberOfLines;
            return table;
        }

        /// <summary>
        /// Returns a new meter with fixed settings: a -100 to 100 scale, 11 divisions, 9
        /// subdivisions, and a starting reading of -93 dBm.
        /// </summary>
        public PowerMeter GetPowerWindow()
        {
            return new PowerMeter {
                                     BackColor = Color.Black,
                                     BodyColor = Color.DodgerBlue,
                                     Location = new Point(2, 44),
                                     MaxValue = 100D,
                                     MinValue = -100D,
                                     Name = "lbAnalogMeter2",
                                     ScaleColor = Color.GreenYellow,
                                     ScaleDivisions = 11,
                                     ScaleSubDivisions = 9,
                                     Size = new Size(223, 189),
                                     TabIndex = 9,
                                     ValueInDBM = -93D,
                                     ViewGlass = true,
                                     Dock = DockStyle.Fill
                                 };

        }

        /// <summary>
        /// Traces start inactive and hidden. DistributeTraces looks only at visible traces, so none
        /// of them is placed until something makes it visible.
        /// </summary>
        private ITrace GetTrace(TraceEnum traceNum)
        {
            var trace = (ITrace)Factory.GetDefaultTrace(traceNum);
            trace.IsActive = false;
            trace.Visible = false;
            return trace;
        }

        /// <summary>
        /// The window is named after the channel enum, and all six of its domain labels start
        /// hidden.
        /// </summary>
        private ChannelWindow GetChannelWindow(ChannelEnum chanNum)
        {
            return new ChannelWindow(){
                Name = chanNum.ToString(),
                ChannelEnum = chanNum,
                BackColor = Color.Black,
                DomainTextLabels = new List<IDomainTextLabel>()
                                        {
                                                  new DomainTextLabel() {Placement = PlacementEnum.BottomLeft, Show = false, Text = "BottomLeft"},
                                                  new DomainTextLabel() {Placement = PlacementEnum.BottomRight, Show = false, Text = "BottomRight"},   
                                                  new DomainTextLabel() {Placement = PlacementEnum.TopLeft, Show = false, Text = "TopLeft"}, 
                                                  new DomainTextLabel() {Placement = PlacementEnum.TopRight, Show = false, Text = "TopRight"},
                                                  new DomainTextLabel() {Placement = PlacementEnum.TopCenter, Show = false, Text = "TopCenter"},
                                                  new DomainTextLabel() {Placement = PlacementEnum.BottomCenter, Show = false, Text = "BottomCenter"}  
                                              }
                   };
                  
                }

        /// <summary>
        /// Only window 0 starts active. The label manager gets the same list instance as
        /// DomainTextLabels, so a change through either is seen by both.
        /// </summary>
        private TraceDisplayWindow GetTraceWindow(int windowIndex)
        {
            var domainTextLabels = CreateTraceLabels();
            return new TraceDisplayWindow
                     {
                         Name = windowIndex.ToString(CultureInfo.InvariantCulture),
                         BackColor = Color.Black,
                         IsActive = windowIndex == 0,
                         DomainTextLabels = domainTextLabels,
                         DomainLabelManager = new ZENDARO.Gui.DisplayControl.DisplayTraceWindow.DomainLabelManager(domainTextLabels)
                     };
        }

        /// <summary>
        /// Returns a new list on each call, so trace windows never share label objects. The four
        /// corner labels are shown and the two centre labels are hidden.
        /// </summary>
        private List<IDomainTextLabel> CreateTraceLabels()
        {
            return new List<IDomainTextLabel>
                       {
                           new DomainTextLabel {Placement=PlacementEnum.BottomLeft,Show = true, Text = "BottomLeft"},
                           new DomainTextLabel {Placement=PlacementEnum.BottomRight,Show = true, Text = "BottomRight"},
                           new DomainTextLabel {Placement = PlacementEnum.TopLeft, Show = true, Text = "TopLeft"},
                           new DomainTextLabel {Placement = PlacementEnum.TopRight, Show = true, Text = "TopRight"},
                           new DomainTextLabel {Placement = PlacementEnum.TopCenter, Show = false, Text = "TopCenter"},
                           new DomainTextLabel {Placement = PlacementEnum.BottomCenter, Show = false, Text = "BottomCenter"}
                       };}

        /// <summary>
        /// The live and memory trace colours are read from the TraceAttribute arrays at
        /// (int)traceNum, so every trace index used must be within those arrays. All other entries
        /// are the same for every trace.
        /// </summary>
        private IColorScheme GetColorScheme(TraceEnum traceNum)
        {
            var scheme = new ColorScheme
                             {
                                 DomainTextColors = new Dictionary<PlacementEnum, Color>
                                                    {
                                                        {PlacementEnum.TopLeft, Color.Red},
                                                        {PlacementEnum.TopRight, Color.White},
                                                        {PlacementEnum.TopCenter,Color.White},
                                                        {PlacementEnum.BottomLeft, Color.White},
                                                        {PlacementEnum.BottomCenter, Color.White},
                                                        {PlacementEnum.BottomRight, Color.White}
                                                    },
                                 BasicColorSchemeEntries = new Dictionary<ColorSchemEnum, Color>()
                                                    {
                                                        {ColorSchemEnum.BackgroundColor,Color.Black},
                                                        {ColorSchemEnum.LiveTraceColor, TraceAttribute.DataTraceColor[(int)traceNum]},
                                                        {ColorSchemEnum.MemoryTraceColor, TraceAttribute.MemoryTraceColor[(int)traceNum]},
                                                        {ColorSchemEnum.MarkerTextColor, Color.FromArgb(254, 100,100)},
                                                        {ColorSchemEnum.AnnotationColor,Color.FromArgb(254, 100,100)},
                                                        {ColorSchemEnum.ActiveFrameColor, Color.FromArgb(248,0,0)},
                                                        {ColorSchemEnum.GradiculesColor,Color.White},
                                                        {ColorSchemEnum.MarkerThinLineColor,Color.White},
                                                        {ColorSchemEnum.MarkerFrameColor,Color.White},
                                                        {ColorSchemEnum.CursorColor,Color.Lime}
                                                    }
                             };
            return scheme;
        }
    }

    /// <summary>
    /// Switches the main window between the power meter and the normal window layout.
    /// </summary>
    internal class MainWindowLayoutManager : LayoutManager
    {
        private Control _pm;
    
        internal MainWindowLayoutManager()
        {
            // Ignores events whose args are not MainWindowLayoutArgs. Otherwise it updates the
            // controls from the sender first, then shows or hides the meter according to
            // PowerMeterVisible.
            NotifyLayoutChanged = (s, e) =>
                                      {
                                          var layoutArgs = e as MainWindowLayoutArgs;
                                          if (layoutArgs == null)
                                              return;
                                          UpdateControls(s);
                                          if (layoutArgs.PowerMeterVisible)
                                              ShowPowerMeter(layoutArgs);
                                          else
                                              HidePowerMeter(layoutArgs);
                                      };
        }

        internal void AddPowerMeter(Control pm)
        {
            _pm = pm;
            // Registers the meter under the "PowerMeter" key with the base LayoutManager, in
            // addition to keeping it in _pm.
            this.Configitem(pm, "PowerMeter");
        }

        /// <summary>
        /// Hides every control the base class manages, then places and shows the meter. Because the
        /// meter is shown last, it ends up visible even if it is among those controls.
        /// </summary>
        public void ShowPowerMeter(MainWindowLayoutArgs layoutArgs)
        {
            for (var i = 0; i < Controls.Count; i++)
            {
                Controls[i].Hide();
            }
            if (_pm != null)
            {
                _pm.Location = layoutArgs.Location;
                _pm.Size = layoutArgs.Size;
                _pm.Show();
            }
        }

        /// <summary>
        /// The reverse of ShowPowerMeter: shows every managed control and hides the meter, then
        /// lays out the window chosen by WindowIndex.
        /// </summary>
        public void HidePowerMeter(MainWindowLayoutArgs layoutArgs)
        {
            for (var i = 0; i < Controls.Count; i++)
            {
                Controls[i].Show();
            }
            if (_pm != null)
            {
                _pm.Hide();
            }
            LayoutWindow(layoutArgs, layoutArgs.WindowIndex);
        }
    }

    public class TraceManager
    {
        /// <summary>
        /// Static and shared by all instances: the first TraceManager constructed sets it, and
        /// later ones leave it unchanged.
        /// </summary>
        public static List<ITrace> _traceRepositry;
        private readonly List<ITrace> _traces;
        private readonly List<DisplayWindow> _traceWindows;

        internal TraceManager(List<ITrace> traceRepositry, List<DisplayWindow> traceWindows)
        {
            _traces = traceRepositry;
            // The ?? keeps the list from the first TraceManager; each instance still works on its
            // own _traces.
            _traceRepositry = _traceRepositry ?? traceRepositry;
            _traceWindows = traceWindows;
            // Reallocation requests from the channel are answered by recomputing the whole layout
            // from the current visibility.
            NotifyTraceReallocation = (s, e) => DistributeTraces();
            NotifyShowActiveTraceOnly = (s, e) =>
                                            {
                                                // Senders that are not a TraceDisplayWindow are
                                                // ignored.
                                                var tw = s as TraceDisplayWindow;
                                                if (tw != null)
                                                    tw.ShowSingleTraceForZoomWindow();
                                            };
            NotifyShowAllTrace = (s, e) =>
                                     {
                                         var tw = s as TraceDisplayWindow;
                                         if (tw != null)
                                             tw.ShowAllTraceForZoomWindow();
                                     };
        }

        /// <summary>
        /// Chooses a distribution by comparing counts: equal counts get one trace per window;
        /// exactly 3 windows and 4 traces puts the extra trace in the last window; any other case
        /// with more traces than windows deals traces round-robin; fewer traces fill the first
        /// windows one each. Afterwards every visible window redraws its traces.
        /// </summary>
        private void DistributeTraces()
        {
            var visibleWindows = VisibleWindows;
            var visibleTraces = VisibleTraces;
            if (visibleTraces.Count == VisibleWindows.Count)
            {//trace# == window#, distribute evenly
                DistributeTraceEvenly(visibleTraces, visibleWindows);
            }
            else if (visibleTraces.Count > VisibleWindows.Count)
            {
                if (visibleWindows.Count == 3 && visibleTraces.Count == 4)
                {
                    DistributeMoreTracesOnTheLastWindow(visibleTraces, visibleWindows);
                }else
                {
                    DistributeTraceWithLimitedWindowsEvenly(visibleTraces, visibleWindows);   
                }
                
            }
            else
            {
                DistributeTraceWithLimitedTraces(visibleTraces, visibleWindows);
            }
            // Each visible window is cast to TraceDisplayWindow, so a visible window of another
            // DisplayWindow type would throw InvalidCastException here.
            visibleWindows.ForEach(w =>((TraceDisplayWindow)w).UpdateDisplayTraces());
        }

        public EventHandler NotifyTraceReallocation {get;set;}
        public EventHandler NotifyShowActiveTraceOnly { get; set; }
        public EventHandler NotifyShowAllTrace { get; set; }

        /// <summary>
        /// Each read returns a new filtered list, taken at that moment.
        /// </summary>
        public List<DisplayWindow> VisibleWindows
        {
            get { return _traceWindows.Where(tw => tw.Visible).ToList(); }
        }

        internal List<ITrace> VisibleTraces
        {
            get { return _traces.Where(tw => tw.Visible).ToList(); }
        }

        /// <summary>
        /// Clears each window and gives window i trace i, retargeting the trace's label manager to
        /// that window. Both counts are equal here, so the indexes match.
        /// </summary>
        private void DistributeTraceEvenly(IList<ITrace> visibleTraces, IList<DisplayWindow> visibleWindows)
        {
            for (var i = 0; i < visibleWindows.Count; i++)
            {
                visibleWindows[i].Clear();
                visibleWindows[i].Add(visibleTraces[i]);
                visibleTraces[i].TraceLabelManager.DisplayWindow = (IDisplayTraceWindow)visibleWindows[i];
            }
        }

        /// <summary>
        /// With 3 windows and 4 traces, windows 0, 1 and 2 get traces 0, 1 and 2, and trace 3 also
        /// goes into window 2. Every window is cleared first, so earlier assignments do not remain.
        /// </summary>
        private void DistributeMoreTracesOnTheLastWindow(IList<ITrace> visibleTraces, IList<DisplayWindow> visibleWindows)
        {
            if (visibleWindows.Count == 0)
                return;

            visibleWindows.ForEach(tw => tw.Clear());
           
            for (var i = 0; i < visibleWindows.Count; i++)
            {
                visibleWindows[i].Add(visibleTraces[i]);
                visibleTraces[i].TraceLabelManager.DisplayWindow = (IDisplayTraceWindow)visibleWindows[i];
            }
            for (var i = visibleWindows.Count; i < visibleTraces.Count; i++)
            {
                visibleWindows[visibleWindows.Count-1].Add(visibleTraces[i]);
                visibleTraces[i].TraceLabelManager.DisplayWindow = (IDisplayTraceWindow)visibleWindows[visibleWindows.Count-1];
            }
        }

        /// <summary>
        /// Deals traces round-robin. For example, with 5 traces and 2 windows, quotient = 5 % 2 = 1
        /// and 5 / 2 = 2, giving 3 rounds. tracesArrayIndex takes the values 0, 2 and 4, so window
        /// 0 gets traces 0, 2 and 4, and window 1 gets traces 1 and 3.
        /// </summary>
        private void DistributeTraceWithLimitedWindowsEvenly(IList<ITrace> visibleTraces, IList<DisplayWindow> visibleWindows)
        {
            if (visibleWindows.Count == 0)
                return;
            // Holds the remainder; a non-zero remainder adds one more partial round, so
            // numIteration ends up as the ceiling of traces / windows.
            var quotient = visibleTraces.Count%visibleWindows.Count;
            var numIteration = visibleTraces.Count/visibleWindows.Count;
            numIteration = quotient != 0 ? numIteration + 1 : numIteration;
            var tracesArrayIndex = 0;
            visibleWindows.ForEach(tw => tw.Clear());

            for (var i = 0; i < numIteration; i++)
            {
                for (var j = 0; j < visibleWindows.Count; j++)
                {
                    // Stops the last partial round once the traces run out, so no index past the
                    // list is read.
                    if (j + tracesArrayIndex >= visibleTraces.Count)
                        break;
                    visibleWindows[j].Add(visibleTraces[j + tracesArrayIndex]);
                    visibleTraces[j + tracesArrayIndex].TraceLabelManager.DisplayWindow = (IDisplayTraceWindow)visibleWindows[j];
                }
                tracesArrayIndex += visibleWindows.Count;
                
            }
            
        }

        /// <summary>
        /// Every window is cleared, then the first windows get one trace each; windows beyond the
        /// trace count are left empty. With no visible traces, every visible window ends up empty.
        /// </summary>
        private void DistributeTraceWithLimitedTraces(IList<ITrace> visibleTraces, IList<DisplayWindow> visibleWindows)
        {
            visibleWindows.ForEach(tw => tw.Clear());
            
            for (var i = 0; i < visibleTraces.Count; i++)
            {
                visibleWindows[i].Add(visibleTraces[i]);
                visibleTraces[i].TraceLabelManager.DisplayWindow = (IDisplayTraceWindow)visibleWindows[i];
            }
        }
    }

    /// <summary>
    /// Setting the dictionaries does not raise ColorSchemeChanged; callers call CommitColorChange
    /// after editing so listeners can react.
    /// </summary>
    internal class ColorScheme : IColorScheme
    {
        public event EventHandler ColorSchemeChanged;

        #region IColorScheme Members

        public IDictionary<PlacementEnum, Color> DomainTextColors { get; set; }

        public IDictionary<ColorSchemEnum, Color> BasicColorSchemeEntries { get; set; }

        public ZENDARO.VnaGui.View.GuiEnum.ColorScheme CurrenColorScheme { get; set; }

        public void CommitColorChange()
        {
            if (ColorSchemeChanged != null)
                ColorSchemeChanged(this, EventArgs.Empty);
        }

        #endregion

    }


    #region Interface
    /// <summary>
    /// A label with lazily created brush and font state. Foreground and IsBold mark the brush as
    /// out of date through _update.
    /// </summary>
    public class DomainTextLabel2 : IDomainTextLabel, IRenderaAble
    {
        private Brush _brush;
        private Font _font = new Font("Arial", 10);
        private Color _foreground = Color.FromArgb(255, 255, 255);
        private bool _isBold;
        private bool _update = true;
        public Brush Brush
        {
            // Built from the current foreground on the first read. A later Foreground change does
            // not replace an existing brush unless Update runs or Brush is set directly.
            get { return _brush ?? (_brush = new SolidBrush(_foreground)); }
            set { _brush = value; }
        }

        public Font Font
        {
            get { return _font; }
            set { _font = value; }
        }

        public Color Foreground
        {
            get { return _foreground; }
            set { _foreground = value; _update = true; }
        }

        public bool IsAnnotationAtLeft { get; set; }

        /// <summary>
        /// The size of the label's font; setting it makes a font of that size.
        /// </summary>
        public float FontSize
        {
            get { return _font.Size; }
            set { _font = new Font(_font.FontFamily, value, _font.Style); }
        }

        public PlacementEnum Placement { get; set; }

        public IScaling Scaling { get; set; }

        public bool Show { get; set; }

        public StringFormat StringFormat { get; set; }

        public string Text { get; set; }

        public float TextWidth { get; set; }
        public float TextHeight { get; set; }

        public void OnRender(Graphics graphics)
        { }

        public void OnRender(Graphics graphics, float maxWidth)
        { }

        public event EventHandler TextUpdatedEvent;
        public event EventHandler TextOnOffEvent;

        public void CommitUpdates()
        {
            TextUpdatedEvent.Fire(this, new EventArgs());
        }

        public void CommitSizeChange()
        {
            TextOnOffEvent.Fire(this, new EventArgs());
        }

        /// <summary>
        /// Rebuilds the brush only when the flag is set, then clears the flag, so repeated calls
        /// create no new brushes.
        /// </summary>
        private void Update()
        {
            if (_update)
            {
                Brush = new SolidBrush(_foreground);
                _update = false;
            }
            
        }

        public void Render(Graphics graphics)
        {
            OnRender(graphics);
        }

        public void Render(Graphics graphics, Rectangle rect)
        {
            this.Draw(graphics, rect);
        }

        public bool IsBold
        {
            get { return _isBold; }
            set { _isBold = value; _update = true; }
        }
    }

    /// <summary>
    /// Inside this namespace, this struct takes precedence over System.Drawing.PointF from the
    /// using directive, so an unqualified PointF here means this type.
    /// </summary>
    public struct PointF
    {
        /// <summary>
        /// Left at the default value, so it is (0, 0).
        /// </summary>
        public static readonly PointF Empty;

        private float cx;
        private float cy;
        public PointF(float x, float y)
        {
            cx = x;
            cy = y;
        }

        public bool IsEmpty
        {
            // True only when both coordinates are exactly 0.
            get { return cx == 0 && cy == 0; }
        }

        public float X
        {
            get { return cx; }
            set { cx = value; }
        }

        public float Y
        {
            get { return cy; }
            set { cy = value; }
        }

        /// <summary>
        /// Compares coordinates with float equality, so a point with a NaN coordinate is unequal
        /// even to itself.
        /// </summary>
        public static bool operator !=(PointF pt_a, PointF pt_b)
        {
            return (pt_a.X != pt_b.X || pt_a.Y != pt_b.Y);
        }

        public static PointF operator +(PointF pt, Size sz)
        {
            return new PointF(pt.X + sz.Width, pt.Y + sz.Height);
        }

        public static PointF operator -(PointF pt, Size sz)
        {
            return new PointF(pt.X - sz.Width, pt.Y - sz.Height);
        }

        public static bool operator ==(PointF pt_a, PointF pt_b)
        {
            return (pt_a.X == pt_b.X && pt_a.Y == pt_b.Y);
        }

        public override bool Equals(object o)
        {
            // Any object that is not a PointF, including null, compares unequal.
            if (o is PointF == false) return false;
            return this == (PointF)o;
        }

        public override int GetHashCode()
        {
            // Truncates each coordinate to int and XORs them, so equal points hash equally but
            // many points collide: (1.2, 3.7) and (1.9, 3.1) both hash to 1 ^ 3 = 2, and (2, 2)
            // and (5, 5) both hash to 0.
            return (int)cx ^ (int)cy;
        }

        public override string ToString()
        {
            // The doubled braces print as literal braces, so (1, 2) formats as "{X=1, Y=2}".
            return string.Format("{{X={0}, Y={1}}}", cx, cy);
        }
    }

    #endregion Interface

}
