/*
 * A channel display control lays out trace display windows in grid layouts, tracks which trace and
 * window are active, and supports zooming one window to a single-window layout. Painting is
 * double-buffered: RepaintGraphics fills the OffBitmap back buffer with the background and the
 * visible domain text labels, and Render draws the visible child controls before copying that
 * buffer to the screen through ForeGx. Layout changes are passed on by calling NotifyLayoutChanged
 * with GetLayoutContrains, which adds the active window index, the marker line count and the
 * marker table flag. The interface setters for trace count and trace layout post their work
 * through _context, and they leave zoom first when it is active. SetMarkerTableDependencies must
 * run before InitAll, or the marker table is not added as a child control.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using ZENDARO.Core.CrossCutting;
using ZENDARO.CommonGui.SharedComponents;
using ZENDARO.VnaApp.Events;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaGui.View;
using static ZENDARO.VnaGui.View.Enums;
using static ZENDARO.VnaGui.View.GuiEnum;
using static ZENDARO.Core.MTEnum;

using WindowLayoutEnum = ZENDARO.CommonGui.SharedComponents.WindowLayoutEnum;
using TraceLayoutEnum = ZENDARO.VnaGui.View.Enums.WindowLayoutEnum;
using ChannelEnum = ZENDARO.Core.MTEnum.ChannelEnum;
using ITrace = ZENDARO.CommonGui.SharedComponents.ITrace;
using WindowsFormsSynchronizationContext = ZENDARO.CommonGui.SharedComponents.WindowsFormsSynchronizationContext;



namespace ZENDARO.CommonGui.DisplayControl
{
    /// <summary>
    /// The channel is its own live trace collection, because LiveTrace returns this, and it is also
    /// the display channel and the manager of its display windows.
    /// </summary>
    public class ChannelWindow : DisplayWindowManager, IDisplayTraceCollection, IDisplayChannel, IDrawable, IDisplayWindow, IMarkerTableEventHandler
    {
        /// <summary>
        /// ForeGx draws on the control surface, OffBitmap is the back buffer sized to the control,
        /// and OffGx draws into that buffer. OnResize creates all three.
        /// </summary>
        protected Graphics ForeGx;
        protected Bitmap OffBitmap;
        protected Graphics OffGx;
        private int _numberOfDisplayTraces;
        /// <summary>
        /// _lastLayout and _lastNmberOfDisplayTraces are saved when zoom starts, and the registered
        /// zoom restore action reads them back.
        /// </summary>
        private WindowLayoutEnum _lastLayout;
        private int _lastNmberOfDisplayTraces;
        /// <summary>
        /// Set while one window is zoomed. The count and layout setters leave zoom before they
        /// apply their own change.
        /// </summary>
        private bool _isInZoomState;
        private TraceDisplayWindow _zoomWindow;
        /// <summary>
        /// The last applied size, kept so that a resize to the same dimensions does not rebuild the
        /// buffers.
        /// </summary>
        private int _lastWidth;
        private int _lastHeight;
        private TraceLayoutEnum traceLayout;
        /// <summary>
        /// Index into DrawableRepository and LiveTrace. It holds the enum's default value until
        /// SetActiveTraceImp changes it.
        /// </summary>
        private TraceEnum _activeTraceEnum;
        private IContainer components;

        public event EventHandler ActiveTraceChangedEvent;
        /// <summary>
        /// The count and trace layout setters post their updates through this context instead of
        /// running them inline.
        /// </summary>
        private readonly WindowsFormsSynchronizationContext _context
            = new WindowsFormsSynchronizationContext();

        public ChannelWindow()
        {
            this.InitializeComponent();
            Layout = WindowLayoutEnum.R1C1;
            // TextRectangle takes the client rectangle as it is at construction. The text
            // rectangle update handler redraws the labels when it changes later.
            TextRectangle = ClientRectangle;
        }
        
        public ChannelEnum ChannelEnum { get; set; }

        public int NumberOfDisplayTraces
        {
            get { return _numberOfDisplayTraces; }
            set
            {
                // An equal value returns early, so no reallocation or layout notification is
                // raised for it.
                if (value == _numberOfDisplayTraces)
                    return;
                SetNumberOfDisplayTrace(value);
            }
        }

        [PrecallTask]
        private void SetNumberOfDisplayTrace(int value)
        {
            // The base flag NumberOfTraceHasBeenChanged is raised before the count is stored and
            // the notifications go out.
            NumberOfTraceHasBeenChanged = true;
            SetNumberOfDisplayTracePrivate(value);
        }

        [CrossThreadMethod]
        private void SetNumberOfDisplayTracePrivate(int value)
        {
            _numberOfDisplayTraces = value;
            NotifyTraceReallocation();
            NotifyLayoutChanged(GetLayoutContrains());

        }

        /// <summary>
        /// After base initialisation, InitAll marks the trace at _activeTraceEnum as active, makes
        /// the window holding it active, and subscribes TraceWindowTouched on every display window.
        /// The index cast requires the enum value to lie within the repository count.
        /// </summary>
        public override void InitAll()
        {
            base.InitAll();
            Factory.Cast<ITrace>(DrawableRepository[(int) _activeTraceEnum]).IsActive = true;
            UpdateActiveWindow();
            DisplayWindows.ForEach(dw =>
                                       {
                                           dw.Touched +=
                                               TraceWindowTouched;
                                       });

            // MarkerTable is set only by SetMarkerTableDependencies, so that call has to come
            // before InitAll for the table to become a child control.
            if (MarkerTable != null)
            {
                Controls.Add(MarkerTable);
            }
        }

        /// <summary>
        /// Render sends visible children that implement IDrawable to their own Render. Other
        /// visible controls are invalidated and refreshed synchronously, and hidden ones are
        /// skipped. The child count is read once, when the loop starts.
        /// </summary>
        public void Render()
        {
            for (int j = Controls.Count, i = 0; i < j; i++)
            {
                Control control = Controls[i];

                if (control.Visible == false) continue;

                IDrawable draw = control as IDrawable;
                if (draw != null)
                    draw.Render();
                else
                {
                    control.Invalidate();
                    control.Refresh();
                }
            }

            // The back buffer, holding the background and labels, is copied at the origin after
            // the children are drawn.
            ForeGx.DrawImage(OffBitmap, 0, 0);
        }

        /// <summary>
        /// The context reaches only visible IDrawable children. Other controls are not touched.
        /// </summary>
        public void Update(object context)
        {
            for (int j = Controls.Count, i = 0; i < j; i++)
            {
                Control control = Controls[i];

                if (control.Visible == false) continue;

                IDrawable canvas = control as IDrawable;
                if (canvas != null)
                {
                    canvas.Update(context);
                }
            }
        }

        [CrossThreadMethod]
        protected override void ColorSchemeColorSchemeChanged(object sender, EventArgs e)
        {
            // The back buffer is rebuilt with the new BackColor and the control is invalidated, so
            // OnPaint shows the result.
            base.ColorSchemeColorSchemeChanged(sender, e);
            RepaintGraphics();
            Invalidate();
        }

        /// <summary>
        /// The size and location are copied into new structs. WindowIndex comes from the active
        /// window's Name, so window names must parse as integers, and int.Parse throws
        /// FormatException otherwise. For example, an active window named "2" gives WindowIndex 2.
        /// The result is wrapped in ChannelLayoutArgs carrying the marker line count and the table
        /// visibility.
        /// </summary>
        protected override LayoutArgs GetLayoutContrains()
        {
            LayoutArgs layoutArgs = base.GetLayoutContrains();
            layoutArgs.Size = new Size(layoutArgs.Size.Width, layoutArgs.Size.Height);
            layoutArgs.Location = new Point(layoutArgs.Location.X, layoutArgs.Location.Y);

            TraceDisplayWindow activeWin = ActiveWindow;
            if (activeWin != null)
                layoutArgs.WindowIndex = int.Parse(activeWin.Name);

            layoutArgs = new ChannelLayoutArgs(layoutArgs)
            {
                NumOfMarkers = _lastNumberOfDisplayLineValue,
                MarkerTableVisible = _markerTableShowed
            };
            return layoutArgs;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // The client area is filled black first. Render then draws the children and the back
            // buffer, and base.OnPaint raises Paint last.
            DrawWindowFrame(e.Graphics);
            Render();
            base.OnPaint(e);
        }

        protected override void OnResize(EventArgs e)
        {
            // Bitmap cannot be created with a zero dimension, so a collapsed control keeps its old
            // buffers.
            if (Width == 0 | Height == 0) return;
            // A resize to the same size returns before base.OnResize, so Resize subscribers do not
            // see it.
            if (_lastWidth == Width && _lastHeight == Height)
                return;

            _lastWidth = Width;
            _lastHeight = Height;
            
            // The previous bitmap and both Graphics objects are disposed before they are replaced.
            // The null check covers the first real resize, when no buffer exists yet.
            if (OffBitmap != null)
            {
                OffBitmap.Dispose();
                OffGx.Dispose();
                ForeGx.Dispose();
            }
            OffBitmap = new Bitmap(Width, Height);
            OffGx = Graphics.FromImage(OffBitmap);
            ForeGx = CreateGraphics();
            RepaintGraphics();
            base.OnResize(e);
        }

        [CrossThreadMethod]
        protected override void OnTextRectangleUpdate()
        {
            // The labels are redrawn into the new TextRectangle and the control is invalidated to
            // show them.
            RepaintGraphics();
            Invalidate();
        }

        [CrossThreadMethod(true)]
        protected override void OnTextUpdate()
        {
            base.OnTextUpdate();
            RepaintGraphics();
        }

        [CrossThreadMethod(true)]
        protected override void OnTextOnOff()
        {
            // Turning the text on or off changes the layout constraints, so a layout notification
            // is raised before the buffer is repainted.
            base.OnTextOnOff();
            NotifyLayoutChanged(GetLayoutContrains());
            RepaintGraphics();
        }
        private void DrawWindowFrame(Graphics g)
        {
            using (Brush brush = new SolidBrush(Color.Black))
            {
                g.FillRectangle(brush, ClientRectangle);
            }
        }

        /// <summary>
        /// RepaintGraphics does nothing until both the labels and the back buffer exist. It clears
        /// the whole bitmap to BackColor and renders only the labels with Show set. Nothing reaches
        /// the screen until the next Render.
        /// </summary>
        private void RepaintGraphics()
        {
            if (DomainTextLabels == null || OffGx == null)
                return;
            using (Brush brush = new SolidBrush(BackColor))
            {
                OffGx.FillRectangle(brush, new Rectangle(0, 0, Width, Height));
            }
            DomainTextLabels.Where(i => i.Show).ForEach(i => i.Render(OffGx, TextRectangle));

        }

        /// <summary>
        /// All windows are cleared first, so only the given window is left active. The argument
        /// must not be null, because IsActive is set on it directly.
        /// </summary>
        private void SetTaceWindowActive(TraceDisplayWindow activeDisplayWindow)
        {
            ActiveWindow = activeDisplayWindow;
            foreach (DisplayWindow displayWin in DisplayWindows)
            {
                displayWin.IsActive = false;
            }
            ActiveWindow.IsActive = true;
            NotifyActiveTraceChanged();

        }

        /// <summary>
        /// Zoom saves the layout and trace count, switches to the single-window StepGO23 layout,
        /// shows only the touched window's trace, and sets the icon to its minimised state. It then
        /// registers a restore action under the name "ZoomWindow".
        /// </summary>
        [PrecallTask]
        private void ZoomWindow(ChannelCallBackInfo e)
        {
            _isInZoomState = true;
            _lastLayout = Layout;
            _lastNmberOfDisplayTraces = NumberOfDisplayTraces;

            Layout = WindowLayoutEnum.StepGO23;
            _zoomWindow = e.ActiveWindow as TraceDisplayWindow;
            NotifyShowActiveTraceOnly(e.ActiveWindow as TraceDisplayWindow);
            e.SetIconToMin();
            PrecallTaskAttribute.SubmitPrecallTask("ZoomWindow",
                              () =>
                                  {
                                      _isInZoomState = false;
                                      NotifyShowAllTraces(ActiveWindow);
                                      SetWindowLayoutPrivate(_lastLayout);
                                      IDisplayTraceCollection self =
                                          this;
                                      // The count is first set to 1 and then to the saved value,
                                      // so the second assignment differs from the current count
                                      // and is not dropped by the equality check. For example,
                                      // with a saved count of 4 the channel goes 4 to 1 to 4, and
                                      // visibility and reallocation run both times. Zoom state is
                                      // already cleared, so these setters do not re-enter zoom.
                                      self.NumOfDisplayTraces = 1;
                                      self.NumOfDisplayTraces =
                                          _lastNmberOfDisplayTraces;
                                      e.SetIconToMax();
                                      // The active trace is passed so that the window holding it
                                      // becomes active again under the restored layout.
                                      SetWindowActiveByTrace(LiveTrace[(int) _activeTraceEnum] as UIElement);
                                  }
                );
        }

        /// <summary>
        /// The window is chosen from the trace name and the layout saved before zoom. Layouts other
        /// than R2C2, R2C1 and R3C1 leave the active window unchanged.
        /// </summary>
        private void SetWindowActiveByTrace(IUIElement targetTrace)
        {
            TraceDisplayWindow targetWindow = null;
            DisplayWindow displayWindow = null;
            if (_lastLayout == WindowLayoutEnum.R2C2)
                displayWindow = FindWindowForQuadMode(targetTrace);
            else if (_lastLayout == WindowLayoutEnum.R2C1)
                displayWindow = FindWindowFoDualMode(targetTrace);
            else if (_lastLayout == WindowLayoutEnum.R3C1)
                displayWindow = FindWindowForTriMode(targetTrace);
            targetWindow = displayWindow as TraceDisplayWindow;

            if (targetWindow != null)
            {
                SetTaceWindowActive(targetWindow);
            }
        }

        /// <summary>
        /// In the quad layout, traces Tr1 to Tr4 map to windows 0 to 3. Any other name gives null.
        /// </summary>
        private DisplayWindow FindWindowForQuadMode(IUIElement targetTrace)
        {
            DisplayWindow displayWindow = null;
            switch (targetTrace.Name)
            {
                case "Tr1":
                    displayWindow = DisplayWindows[0];
                    break;
                case "Tr2":
                    displayWindow = DisplayWindows[1];
                    break;
                case "Tr3":
                    displayWindow = DisplayWindows[2];
                    break;
                case "Tr4":
                    displayWindow = DisplayWindows[3];
                    break;
            }
            return displayWindow;
        }

        /// <summary>
        /// In the three-row layout, Tr4 shares the third window with Tr3.
        /// </summary>
        private DisplayWindow FindWindowForTriMode(IUIElement targetTrace)
        {
            DisplayWindow displayWindow = null;
            switch (targetTrace.Name)
            {
                case "Tr1":
                    displayWindow = DisplayWindows[0];
                    break;
                case "Tr2":
                    displayWindow = DisplayWindows[1];
                    break;
                case "Tr3":
                    displayWindow = DisplayWindows[2];
                    break;
                case "Tr4":
                    displayWindow = DisplayWindows[2];
                    break;
            }
            return displayWindow;
        }

        /// <summary>
        /// In the dual layout, Tr1 and Tr3 go to window 0 and Tr2 and Tr4 go to window 1. For
        /// example, Tr3 selects DisplayWindows[0].
        /// </summary>
        private DisplayWindow FindWindowFoDualMode(IUIElement targetTrace)
        {
            DisplayWindow displayWindow = null;
            switch (targetTrace.Name)
            {
                case "Tr1":
                case "Tr3":
                    displayWindow = DisplayWindows[0];
                    break;
                case "Tr2":
                case "Tr4":
                    displayWindow = DisplayWindows[1];
                    break;
            }
            return displayWindow;
        }

        /// <summary>
        /// Only SetActiveTrace and ZoomWindow change state here. Every action still raises the
        /// active-trace event and forwards the touch. With SetActiveTrace the event is raised
        /// twice, once inside SetTaceWindowActive and once below.
        /// </summary>
        private void TraceWindowTouched(object sender, ChannelCallBackInfo e)
        {
            switch (e.ActionPending)
            {
                case ActionEnum.SetActiveTrace:
                    SetTaceWindowActive(e.ActiveWindow as TraceDisplayWindow);
                    break;
                case ActionEnum.ZoomWindow:
                    ZoomWindow(e);
                    break;
            }
            NotifyActiveTraceChanged();
            NotifyTouchedEvent(e);
        }

        private void NotifyActiveTraceChanged()
        {
            if (ActiveWindow.DisplayTraces == null) return;
            // The active trace in the active window is preferred, with the window's first trace as
            // the fallback. The event sender is that trace's Name string, not this control.
            var targetTrace = ActiveWindow.DisplayTraces.FirstOrDefault(c => c.IsActive)
                ?? ActiveWindow.DisplayTraces.FirstOrDefault();


            UIElement target = targetTrace as UIElement;
            EventHandler handler;
            if (target != null && ((handler = ActiveTraceChangedEvent) != null))
                handler(target.Name, EventArgs.Empty);
        }

        public override void ResetToDefaultState()
        {
            base.ResetToDefaultState();
            // Only when zoomed, ZoomWindow is called with an empty callback info.
            if (_isInZoomState)
                ZoomWindow(new ChannelCallBackInfo());
        }
        #region Implementation of IDisplayTraceCollection

        IDisplayTrace IDisplayTraceCollection.ActiveTrace
        {
            // This goes through the indexer of LiveTrace, which is this object, at the active
            // trace index.
            get { return LiveTrace[(int) _activeTraceEnum]; }
        }

        TraceEnum IDisplayTraceCollection.ActiveTraceNumber
        {
            get { return _activeTraceEnum; }
            set
            {
                SetActiveTraceImp(value);
            }
        }

        int IDisplayTraceCollection.Count
        {
            // Counts every trace in the repository, not only the visible ones.
            get { return DrawableRepository.Count; }
        }

        int IDisplayTraceCollection.NumOfDisplayTraces
        {
            get { throw new NotImplementedException(); }
            set
            {
                // While zoomed, a value equal to the current count returns without leaving zoom. A
                // different value calls ZoomWindow before the update is posted.
                if (_isInZoomState)
                {
                    if (NumberOfDisplayTraces == value)
                        return;
                    ZoomWindow(new ChannelCallBackInfo());
                }
                _context.Post(() => SetNumberOfTraceImp(value));
            }
        }
        /// <summary>
        /// SetNumberOfTraceImp makes the first value traces visible, in repository order. For
        /// example, 2 with four traces shows the first two and hides the last two. The count is
        /// then stored through NumberOfDisplayTraces, which skips equal values.
        /// </summary>
        [PrecallTask]
        private void SetNumberOfTraceImp(int value)
        {
            int count = 0;
            foreach (IDisplayTrace trace in DrawableRepository)
            {
                trace.Visible = count < value;
                count++;
            }
            NumberOfDisplayTraces = value;
        }

        IDisplayTrace IDisplayTraceCollection.this[int index]
        {
            get { return Factory.Cast<IDisplayTrace>(DrawableRepository[index]); }
            set { throw new NotImplementedException(); }
        }

        TraceLayoutEnum IDisplayTraceCollection.TraceLayout
        {
            get { return traceLayout; }
            set
            {
                // Zoom is handled the same way as in the count setter: an unchanged layout keeps
                // the zoom, and any other layout calls ZoomWindow first.
                if (_isInZoomState)
                {
                    if (value == traceLayout)
                        return;
                    ZoomWindow(new ChannelCallBackInfo());

                }
                _context.Post(() =>
                {
                    traceLayout = value;
                    // Trace layout values map one to one onto window layouts, and unknown values
                    // fall back to R1C1. The active window is then recomputed for the new set of
                    // windows.
                    switch (traceLayout)
                    {
                        case TraceLayoutEnum.R1C1:
                            Layout = WindowLayoutEnum.R1C1;
                            break;
                        case TraceLayoutEnum.R2C1:
                            Layout = WindowLayoutEnum.R2C1;
                            break;
                        case TraceLayoutEnum.R1C2:
                            Layout = WindowLayoutEnum.R1C2;
                            break;
                        case TraceLayoutEnum.R3C1:
                            Layout = WindowLayoutEnum.R3C1;
                            break;
                        case TraceLayoutEnum.R2C2:
                            Layout = WindowLayoutEnum.R2C2;
                            break;
                        default:
                            Layout = WindowLayoutEnum.R1C1;
                            break;
                    }
                    UpdateActiveWindow();
                });
            }
        }

        /// <summary>
        /// Gives the same trace-to-window layout mapping as the setter's switch, including the R1C1
        /// fallback.
        /// </summary>
        private static WindowLayoutEnum TranslateWindowLayout(TraceLayoutEnum value)
        {
            switch (value)
            {
                case TraceLayoutEnum.R1C1: return WindowLayoutEnum.R1C1;

                case TraceLayoutEnum.R2C1: return WindowLayoutEnum.R2C1;

                case TraceLayoutEnum.R1C2: return WindowLayoutEnum.R1C2;

                case TraceLayoutEnum.R3C1: return WindowLayoutEnum.R3C1;
                case TraceLayoutEnum.R2C2: return WindowLayoutEnum.R2C2;


                default: return WindowLayoutEnum.R1C1;

            }
        }
        /// <summary>
        /// UpdateActiveWindow scans the first windows the layout uses: one for StepGO23, four for
        /// R2C2, two for R2C1, three for R3C1 and one otherwise. The inner break only leaves one
        /// window, so the last scanned window holding an active trace wins. If none holds one, the
        /// active window stays as it is.
        /// </summary>
        private void UpdateActiveWindow()
        {
            TraceDisplayWindow traceWindow = null;
            int numOfWindow = 1;
            if (Layout == WindowLayoutEnum.StepGO23)
                numOfWindow = 1;
            else if (Layout == WindowLayoutEnum.R2C2)
                numOfWindow = 4;
            else if (Layout == WindowLayoutEnum.R2C1)
                numOfWindow = 2;
            else if (Layout == WindowLayoutEnum.R3C1)
                numOfWindow = 3;
            int count = 0;
            foreach (DisplayWindow displayWindow in DisplayWindows)
            {
                if (count >= numOfWindow) break;
                count++;
                TraceDisplayWindow win = displayWindow as TraceDisplayWindow;
                if (win != null && win.DisplayTraces != null)
                    foreach (ITrace displayTrace in win.DisplayTraces)
                    {
                        if (displayTrace.IsActive)
                        {
                            traceWindow = win;
                            break;
                        }
                    }
            }
            if (traceWindow != null)
                SetTaceWindowActive(traceWindow);
        }


        void IDisplayTraceCollection.Add(IDisplayTrace trace)
        {
            throw new NotImplementedException();
        }



        IEnumerator<IDisplayTrace> IDisplayTraceCollection.GetEnumerator()
        {
            return DrawableRepository.Cast<IDisplayTrace>().GetEnumerator();
        }

        /// <summary>
        /// An unchanged value returns early. Otherwise every trace is deactivated before the chosen
        /// one is activated.
        /// </summary>
        private void SetActiveTraceImp(TraceEnum value)
        {
            if (_activeTraceEnum == value)
                return;
            _activeTraceEnum = value;
            DrawableRepository.ForEach(tr =>
            {
                (Factory.Cast<ITrace>(tr)).IsActive = false;
            });
            Factory.Cast<ITrace>(DrawableRepository[(int) value]).IsActive = true;

            // While zoomed, the zoom window's content is replaced by the chosen trace, its
            // graticule bitmap is marked invalid, and the trace is made visible. The event sender
            // here is the enum name, while outside zoom UpdateActiveWindow raises the event with
            // the trace's Name.
            if (_isInZoomState && _zoomWindow != null)
            {
                var trace = Factory.Cast<ZENDARO.CommonGui.SharedComponents.CompositeTrace>(DrawableRepository[(int) value]);
                trace.Gradicule.BitmapInvalid = true;
                _zoomWindow.DisplayTraces.Clear();
                _zoomWindow.DisplayTraces.Add(Factory.Cast<ITrace>(DrawableRepository[(int)value]));
                Factory.Cast<UIElement>(DrawableRepository[(int)value]).Visible = true;
                if (ActiveTraceChangedEvent != null)
                    ActiveTraceChangedEvent(_activeTraceEnum.ToString(), EventArgs.Empty);
            }
            else
                UpdateActiveWindow();
        }
        #endregion

        #region Overrides of DisplayWindowManager

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }

        #endregion
        #region Implementation of IDisplayChannel

        IEnumerable<IDisplayTraceWindow> IDisplayChannel.DisplayTraceWindows
        {
            get { return DisplayWindows.Cast<IDisplayTraceWindow>(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// The channel exposes itself as the live trace collection, so LiveTrace indexing uses this
        /// class's own indexer.
        /// </summary>
        public IDisplayTraceCollection LiveTrace
        {
            get { return this; }
            set { throw new NotImplementedException(); }
        }

        IDisplayTraceCollection IDisplayChannel.MemoryTrace
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// _lastNumberOfDisplayLineValue is the marker line count reported as NumOfMarkers. While
        /// it is zero, ShowMarkerTable does nothing.
        /// </summary>
        private int _lastNumberOfDisplayLineValue;
        private bool _markerTableShowed;
        private MarkerDisplayMode _displayMode;
        /// <summary>
        /// _lastAction holds the most recent marker table resize, built from the last line count
        /// set.
        /// </summary>
        private Action _lastAction;
        private IDisplayMarkerCollection _markerCollection;
        internal MarkerTable MarkerTable;

        public int NumberOfDisplayLine
        {
            set
            {
                // The count is stored even in modes that skip the resize, so later layout
                // constraints still report it.
                _lastNumberOfDisplayLineValue = value;
                // The resize is always stored, but in MarkerAndTableOff and MakerOnOnly modes it
                // is not run, so the table size is not applied to the layout in those modes.
                _lastAction = () => ResizeWindowForMarkerTable(value);
                if (_displayMode == MarkerDisplayMode.MarkerAndTableOff
                    | _displayMode == MarkerDisplayMode.MakerOnOnly)
                {
                    return;
                }
                _lastAction();
            }
        }

        [CrossThreadMethod]
        public void ShowMarkerTable()
        {
            // ShowMarkerTable does not check whether the table is already shown, so repeated calls
            // raise repeated layout notifications.
            if (_lastNumberOfDisplayLineValue == 0)
                return;

            _markerTableShowed = true;
            NotifyLayoutChanged(GetLayoutContrains());
        }

        [CrossThreadMethod]
        public void HideMarkerTable()
        {
            // Hiding an already hidden table returns without a layout notification.
            if (!_markerTableShowed)
                return;
            _markerTableShowed = false;
            NotifyLayoutChanged(GetLayoutContrains());
        }

        private void ResizeWindowForMarkerTable(int value)
        {
            // A positive line count shows the table, and zero or a negative count hides it.
            if (value > 0)
            {
                _lastNumberOfDisplayLineValue = value;
                ShowMarkerTable();
            }
            else
                HideMarkerTable();
        }

        #endregion
        
        /// <summary>
        /// The channel subscribes to each marker's on/off event and to the collection's
        /// active-marker event, and forwards them to the table. The collection must not be null,
        /// because it is enumerated directly.
        /// </summary>
        public void SetMarkerTableDependencies(IDisplayMarkerCollection collection, MarkerTable table)
        {
            MarkerTable = table;
            _markerCollection = collection;
            foreach (var marker in _markerCollection)
            {
                marker.MarkerIsOnEvent += MarkerMarkerIsOnEvent;
            }
            _markerCollection.ActiveMarkerNumEvent += MarkerCollectionActiveMarkerNumEvent;
        }

        private void MarkerCollectionActiveMarkerNumEvent(object sender, MarkerEventArgs<MarkerEnum> e)
        {
            MarkerTable.MarkerCollectionActiveMarkerNumEvent(sender, e);
        }

        private void MarkerMarkerIsOnEvent(object sender, MarkerEventArgs<bool> e)
        {
            MarkerTable.MarkerIsOnEvent(sender, e);
        }

        public void SetMarkerDisplayMode(MarkerDisplayMode displayMode)
        {
            // The mode is stored before the switch, so the NumberOfDisplayLine setter sees it. It
            // is stored even when an unknown value then throws.
            _displayMode = displayMode;

            switch (displayMode)
            {
                // Showing still depends on a nonzero line count. Both other modes hide the table.
                case MarkerDisplayMode.MarkerAndTableOn:
                    ShowMarkerTable();
                    break;
                case MarkerDisplayMode.MakerOnOnly:
                    HideMarkerTable();
                    break;
                case MarkerDisplayMode.MarkerAndTableOff:
                    HideMarkerTable();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
