/*
 * Builds a status panel of four trace blocks and keeps them in step with the live trace views.
 * Each block is a StatusItem of seven rows wrapped by a VnaTraceInfo that fills those rows. The
 * constructor builds the blocks. OnActivation then resolves the views, subscribes to system, view
 * and click events, and marks one block active. UpdateView rewires the per-trace subscriptions.
 * After that, events drive the highlight, visibility, colour scheme, reference impedance,
 * amplitude and font. OnDeactivation drops the click handlers, and RemovedEvents drops every other
 * subscription made during activation.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using System.ComponentModel;
using ZENDARO.Builder;
using ZENDARO.Common.Parameters;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Gui.VnaGui.Components;
using ZENDARO.VnaApp;
using ZENDARO.VnaGui.View;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Components.StatusInfoBar;
using ZENDARO.Gui.Common.Menus;
using TraceEnum = ZENDARO.VnaApp.VnaEnum.TraceEnum;
namespace ZENDARO.Gui.VnaGui
{
    /// <summary>
    /// Status bar control holding one block per trace, Tr1 to Tr4, with exactly one block flagged
    /// active once activated.
    /// </summary>
    public class VnaTraceStatusInfo : StatusInfoControl
    {
        ///<summary>
        ///     Constructor define by user
        ///</summary>
        public VnaTraceStatusInfo(BaseMenuController menuController, MenuKeyControl menuKeyController)
            : base(menuController, menuKeyController)
        {
            // Docking is set before the blocks are built.
            InitializeComponent();
            // The blocks and wrappers must exist before OnActivation, which reads and writes them
            // without null checks.
            InitializedItem();
        }

        #region Variables
        /// <summary>
        /// One StatusItem per trace, each holding seven rows created in InitializedItem.
        /// </summary>
        private StatusItem _trace1Item;
        private StatusItem _trace2Item;
        private StatusItem _trace3Item;
        private StatusItem _trace4Item;
        /// <summary>
        /// Resolved in UpdateView by matching TraceNumber inside the live trace collection, and
        /// stays null until then.
        /// </summary>
        private ITrace _trace1View;
        private ITrace _trace2View;
        private ITrace _trace3View;
        private ITrace _trace4View;
        /// <summary>
        /// Live trace collection. It is null until the first UpdateView, and that is the condition
        /// the guards in UpdateView and RemovedEvents test before unsubscribing.
        /// </summary>
        private ITraceCollection _traceLiveView;
        /// <summary>
        /// Active amplitude of each trace, re-read by UpdateAmplitudeView and by the matching
        /// per-trace change handler.
        /// </summary>
        private IAmplitude _amplitude1View;
        private IAmplitude _amplitude2View;
        private IAmplitude _amplitude3View;
        private IAmplitude _amplitude4View;
        /// <summary>
        /// Wrappers that write trace data into the rows of the matching StatusItem. They are built
        /// with indexes 0 to 3.
        /// </summary>
        private VnaTraceInfo _trace1Info;
        private VnaTraceInfo _trace2Info;
        private VnaTraceInfo _trace3Info;
        private VnaTraceInfo _trace4Info;
        /// <summary>
        /// The wrapper currently flagged IsActive. Both UpdateActiveItem overloads clear it before
        /// switching, so only one flag is set at a time.
        /// </summary>
        private VnaTraceInfo _activeTraceInfo;
        private IRFCal _rfCalView;
        private IVnaView _vnaView;
        #endregion Variables

        #region User Properties

        /// <summary>
        /// Fetched from ServiceFactory on every access, so subscribing and unsubscribing reach
        /// whatever instance GetView returns at that moment.
        /// </summary>
        private ISystemControl SystemControlView
        {
            get { return ServiceFactory.GetInstance().GetView(); }
        }

        #endregion User Properties

        /// <summary>
        ///     Call this function when activate
        /// </summary>
        internal override void OnActivation()
        {
            base.OnActivation();
            // Paired with the removal in RemovedEvents; without that removal, each activation
            // would add another handler.
            ResourceManager.Instance.CultureChanged += InstanceCultureChanged;
            UpdateColorScheme();
            _rfCalView = ((MenuController)MenuController).VnaView.RFCal;
            _vnaView = ((MenuController)MenuController).VnaView;
            // All four flags are cleared so that only the block chosen from ActiveTraceNumber ends
            // up highlighted.
            _trace1Info.IsActive = false;
            _trace2Info.IsActive = false;
            _trace3Info.IsActive = false;
            _trace4Info.IsActive = false;

            // Click handlers live only while the control is active; OnDeactivation removes these
            // four.
            _trace1Item.ItemClickedEvent += Trace1ItemItemClickedEvent;
            _trace2Item.ItemClickedEvent += Trace2ItemItemClickedEvent;
            _trace3Item.ItemClickedEvent += Trace3ItemItemClickedEvent;
            _trace4Item.ItemClickedEvent += Trace4ItemItemClickedEvent;
            // ActiveTraceNumber is expected to be Tr1 to Tr4. Any other value makes
            // GetTraceInfoByTraceNumber return null, and the next line then dereferences it.
            _activeTraceInfo = GetTraceInfoByTraceNumber(_vnaView.LiveTraces.ActiveTraceNumber);
            _activeTraceInfo.IsActive = true;

            ((INotifyPropertyChanged)SystemControlView).PropertyChanged += SystemViewPropertyChanged;
            ((INotifyPropertyChanged)_vnaView).PropertyChanged += VnaViewPropertyChanged;
            _vnaView = ((MenuController)MenuController).VnaView;
            _rfCalView = _vnaView.RFCal;
            // UpdateView wires traces, amplitudes, RF cal, visibility, content and per-trace
            // events. The next two calls push the current reference impedance and the culture font
            // into the blocks.
            UpdateView();
            UpdateRefImpedance();
            UpdateFont();
        }

        /// <summary>
        /// Raised by the live trace collection, which UpdateView subscribes to. It defers to the
        /// overload that reads the number back from the collection.
        /// </summary>
        [CrossThreadMethod(true)]
        private void LiveTracesActiveTraceChangedEvent(object sender, EventArgs e)
        {
            UpdateActiveItem();
        }

        /// <summary>
        /// Only RefImpedance is handled; every other property name falls through the switch
        /// untouched.
        /// </summary>
        private void VnaViewPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "RefImpedance":
                    UpdateRefImpedance();
                    break;
            }
        }

        /// <summary>
        /// Returns early when the highlight already matches the collection. Otherwise it clears the
        /// old flag and sets the new one. Example: Tr2 is highlighted and the collection reports
        /// Tr3, so _trace2Info.IsActive becomes false and _trace3Info.IsActive becomes true.
        /// </summary>
        private void UpdateActiveItem()
        {
            if (_activeTraceInfo.TraceView.TraceNumber == _traceLiveView.ActiveTraceNumber)
                return;
            _activeTraceInfo.IsActive = false;
            _activeTraceInfo = GetTraceInfoByTraceNumber(_traceLiveView.ActiveTraceNumber);
            _activeTraceInfo.IsActive = true;
        }

        /// <summary>
        /// Click path: the highlight moves to the clicked trace before the collection is updated.
        /// When the collection then reports the change, the parameterless overload sees a match and
        /// returns.
        /// </summary>
        private void UpdateActiveItem(TraceEnum traceNumber)
        {
            if(_activeTraceInfo.TraceView.TraceNumber == traceNumber)
                return;
            _activeTraceInfo.IsActive = false;
            _activeTraceInfo = GetTraceInfoByTraceNumber(traceNumber);
            _activeTraceInfo.IsActive = true;
        }

        /// <summary>
        /// The body only invokes doWork. Click handlers route the collection write through here
        /// rather than calling it inline.
        /// </summary>
        [Async]
        private void StartTimer(Action doWork)
        {
            doWork();
        }

        /// <summary>
        /// Writes the collection's active trace; this is the second half of a click, after the
        /// local highlight has already moved.
        /// </summary>
        [CrossThreadMethod(true)]
        private void SetViewActiveTrace(ITraceCollection traceView, TraceEnum traceNumber)
        {
            traceView.ActiveTraceNumber = traceNumber;
        }

        /// <summary>
        /// Each click handler follows the same two steps: move the highlight locally, then hand the
        /// new number to the live trace collection.
        /// </summary>
        private void Trace4ItemItemClickedEvent(object sender, StatusBarInfoItemEventArg e)
        {
            UpdateActiveItem(TraceEnum.Tr4);
            StartTimer(() => SetViewActiveTrace(_traceLiveView, TraceEnum.Tr4));
        }

        private void Trace3ItemItemClickedEvent(object sender, StatusBarInfoItemEventArg e)
        {
            UpdateActiveItem(TraceEnum.Tr3);
            StartTimer(() => SetViewActiveTrace(_traceLiveView, TraceEnum.Tr3));
        }

        private void Trace2ItemItemClickedEvent(object sender, StatusBarInfoItemEventArg e)
        {
            UpdateActiveItem(TraceEnum.Tr2);
            StartTimer(() => SetViewActiveTrace(_traceLiveView, TraceEnum.Tr2));
        }

        private void Trace1ItemItemClickedEvent(object sender, StatusBarInfoItemEventArg e)
        {
            UpdateActiveItem(TraceEnum.Tr1);
            StartTimer(() => SetViewActiveTrace(_traceLiveView, TraceEnum.Tr1));
        }

        /// <summary>
        ///     Call this function when deactivate
        /// </summary>
        internal override void OnDeactivation()
        {
            // Only the click handlers are removed here. View, culture and per-trace subscriptions
            // stay until RemovedEvents runs.
            base.OnDeactivation();
            _trace1Item.ItemClickedEvent -= Trace1ItemItemClickedEvent;
            _trace2Item.ItemClickedEvent -= Trace2ItemItemClickedEvent;
            _trace3Item.ItemClickedEvent -= Trace3ItemItemClickedEvent;
            _trace4Item.ItemClickedEvent -= Trace4ItemItemClickedEvent;

        }

        private void UpdateColorScheme()
        {
            // Black is the default for every scheme not listed. Only Daytime gives a near-white
            // background.
            var bkGroundColor = Color.Black;
            switch (SystemControlView.ColorScheme)
            {
                case GuiEnum.ColorScheme.Daytime:
                    bkGroundColor = Color.FromArgb(254, 254, 254);
                    break;
                case GuiEnum.ColorScheme.Nighttime:
                    bkGroundColor = Color.Black;
                    break;
                case GuiEnum.ColorScheme.Standard:
                    bkGroundColor = Color.Black;
                    break;
            }
            // The same background is applied to all four wrappers and to this control.
            _trace1Info.BackColor = bkGroundColor;
            _trace2Info.BackColor = bkGroundColor;
            _trace3Info.BackColor = bkGroundColor;
            _trace4Info.BackColor = bkGroundColor;
            BackColor = bkGroundColor;
        }

        /// <summary>
        /// Reacts only to ColorScheme. After recolouring, every block's rows are refreshed through
        /// UpdateItemContent.
        /// </summary>
        [CrossThreadMethod(true)]
        private void SystemViewPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ColorScheme")
            {
                UpdateColorScheme();
                UpdateItemContent();
            }
        }

        ///<summary>
        ///     Call this function when remove all activate events
        ///</summary>
        protected override void RemovedEvents()
        {
            // Undoes the subscriptions made in OnActivation and UpdateView.
            base.RemovedEvents();
            ((INotifyPropertyChanged)SystemControlView).PropertyChanged -= SystemViewPropertyChanged;
            ((INotifyPropertyChanged)_vnaView).PropertyChanged -= VnaViewPropertyChanged;
            ResourceManager.Instance.CultureChanged -= InstanceCultureChanged;
            // The per-trace views are assigned together with _traceLiveView in UpdateView, so this
            // one null check covers them too.
            if (_traceLiveView != null)
            {
                _traceLiveView.ActiveTraceChangedEvent -= LiveTracesActiveTraceChangedEvent;
                ((INotifyPropertyChanged)_traceLiveView).PropertyChanged -= TraceViewPropertyChanged;
                _trace1View.AmplitudeCollection.ActiveAmplitudeChangedEvent -= Trace1AmplitudeCollectionActiveAmplitudeChangedEvent;
                _trace2View.AmplitudeCollection.ActiveAmplitudeChangedEvent -= Trace2AmplitudeCollectionActiveAmplitudeChangedEvent;
                _trace3View.AmplitudeCollection.ActiveAmplitudeChangedEvent -= Trace3AmplitudeCollectionActiveAmplitudeChangedEvent;
                _trace4View.AmplitudeCollection.ActiveAmplitudeChangedEvent -= Trace4AmplitudeCollectionActiveAmplitudeChangedEvent;
            }

            // Each wrapper drops its own subscriptions.
            _trace1Info.RemoveEvents();
            _trace2Info.RemoveEvents();
            _trace3Info.RemoveEvents();
            _trace4Info.RemoveEvents();
        }

        /// <summary>
        /// Reads the active amplitude from each trace's collection and hands it to the matching
        /// wrapper. It needs the trace views set first, which UpdateView does before calling it.
        /// </summary>
        private void UpdateAmplitudeView()
        {
            _amplitude1View = _trace1View.AmplitudeCollection.ActiveAmplitude;
            _amplitude2View = _trace2View.AmplitudeCollection.ActiveAmplitude;
            _amplitude3View = _trace3View.AmplitudeCollection.ActiveAmplitude;
            _amplitude4View = _trace4View.AmplitudeCollection.ActiveAmplitude;
            _trace1Info.AmplitudeView = _amplitude1View;
            _trace2Info.AmplitudeView = _amplitude2View;
            _trace3Info.AmplitudeView = _amplitude3View;
            _trace4Info.AmplitudeView = _amplitude4View;
        }

        /// <summary>
        /// Refreshes only the first block when its trace switches amplitude; the other three
        /// handlers do the same for their own trace.
        /// </summary>
        [CrossThreadMethod(true)]
        private void Trace1AmplitudeCollectionActiveAmplitudeChangedEvent(object sender, EventArgs e)
        {
            _amplitude1View = _trace1View.AmplitudeCollection.ActiveAmplitude;
            _trace1Info.AmplitudeView = _amplitude1View;
            _trace1Info.UpdateItemContent();
        }

        [CrossThreadMethod(true)]
        private void Trace2AmplitudeCollectionActiveAmplitudeChangedEvent(object sender, EventArgs e)
        {
            _amplitude2View = _trace2View.AmplitudeCollection.ActiveAmplitude;
            _trace2Info.AmplitudeView = _amplitude2View;
            _trace2Info.UpdateItemContent();
        }

        [CrossThreadMethod(true)]
        private void Trace3AmplitudeCollectionActiveAmplitudeChangedEvent(object sender, EventArgs e)
        {
            _amplitude3View = _trace3View.AmplitudeCollection.ActiveAmplitude;
            _trace3Info.AmplitudeView = _amplitude3View;
            _trace3Info.UpdateItemContent();
        }

        [CrossThreadMethod(true)]
        private void Trace4AmplitudeCollectionActiveAmplitudeChangedEvent(object sender, EventArgs e)
        {
            _amplitude4View = _trace4View.AmplitudeCollection.ActiveAmplitude;
            _trace4Info.AmplitudeView = _amplitude4View;
            _trace4Info.UpdateItemContent();
        }

        /// <summary>
        /// Re-entrant rewiring: it first unhooks from the previous collection and traces so that
        /// repeated calls do not stack handlers. It then resolves fresh views, pushes them into the
        /// wrappers, refreshes, and subscribes last.
        /// </summary>
        private void UpdateView()
        {
            if (_traceLiveView != null)
            {
                // This branch is skipped on the first call because _traceLiveView is still null.
                _traceLiveView.ActiveTraceChangedEvent -= LiveTracesActiveTraceChangedEvent;
                ((INotifyPropertyChanged)_traceLiveView).PropertyChanged -= TraceViewPropertyChanged;
                _trace1View.AmplitudeCollection.ActiveAmplitudeChangedEvent -= Trace1AmplitudeCollectionActiveAmplitudeChangedEvent;
                _trace2View.AmplitudeCollection.ActiveAmplitudeChangedEvent -= Trace2AmplitudeCollectionActiveAmplitudeChangedEvent;
                _trace3View.AmplitudeCollection.ActiveAmplitudeChangedEvent -= Trace3AmplitudeCollectionActiveAmplitudeChangedEvent;
                _trace4View.AmplitudeCollection.ActiveAmplitudeChangedEvent -= Trace4AmplitudeCollectionActiveAmplitudeChangedEvent;
            }
                
            _traceLiveView = _vnaView.LiveTraces;
            // Single throws unless the collection holds exactly one trace with this number, so all
            // four trace numbers must be present.
            _trace1View = ((MenuController)MenuController).VnaView.LiveTraces.Traces.Single(t => t.TraceNumber == TraceEnum.Tr1);
            _trace2View = ((MenuController)MenuController).VnaView.LiveTraces.Traces.Single(t => t.TraceNumber == TraceEnum.Tr2);
            _trace3View = ((MenuController)MenuController).VnaView.LiveTraces.Traces.Single(t => t.TraceNumber == TraceEnum.Tr3);
            _trace4View = ((MenuController)MenuController).VnaView.LiveTraces.Traces.Single(t => t.TraceNumber == TraceEnum.Tr4);
            _trace1Info.TraceView = _trace1View;
            _trace2Info.TraceView = _trace2View;
            _trace3Info.TraceView = _trace3View;
            _trace4Info.TraceView = _trace4View;
            // Runs after TraceView is set, because it reads each trace's AmplitudeCollection.
            UpdateAmplitudeView();
            _trace1Info.RFCalView = _rfCalView;
            _trace2Info.RFCalView = _rfCalView;
            _trace3Info.RFCalView = _rfCalView;
            _trace4Info.RFCalView = _rfCalView;
            // Visibility and content are refreshed after the wrappers have their views, so the
            // rows reflect the newly resolved traces.
            UpdateDisplayed();
            UpdateItemContent();
            ((INotifyPropertyChanged)_traceLiveView).PropertyChanged += TraceViewPropertyChanged;
            _trace1View.AmplitudeCollection.ActiveAmplitudeChangedEvent += Trace1AmplitudeCollectionActiveAmplitudeChangedEvent;
            _trace2View.AmplitudeCollection.ActiveAmplitudeChangedEvent += Trace2AmplitudeCollectionActiveAmplitudeChangedEvent;
            _trace3View.AmplitudeCollection.ActiveAmplitudeChangedEvent += Trace3AmplitudeCollectionActiveAmplitudeChangedEvent;
            _trace4View.AmplitudeCollection.ActiveAmplitudeChangedEvent += Trace4AmplitudeCollectionActiveAmplitudeChangedEvent;
            // Subscriptions are attached after the refresh.
            _traceLiveView.ActiveTraceChangedEvent += LiveTracesActiveTraceChangedEvent;
        }

        private void UpdateItemContent()
        {
            _trace1Info.UpdateItemContent();
            _trace2Info.UpdateItemContent();
            _trace3Info.UpdateItemContent();
            _trace4Info.UpdateItemContent();
        }

        /// <summary>
        /// NumOfDisplayTraces shows a leading run of blocks. For example, 3 shows TR1 to TR3 and
        /// hides TR4. A value outside 1 to 4 matches no case and leaves visibility unchanged.
        /// </summary>
        private void UpdateDisplayed()
        {
            switch (_traceLiveView.NumOfDisplayTraces)
            {
                case 1:
                    _trace1Info.UpdateItemVisiblity(true);
                    _trace2Info.UpdateItemVisiblity(false);
                    _trace3Info.UpdateItemVisiblity(false);
                    _trace4Info.UpdateItemVisiblity(false);
                    break;
                case 2:
                    _trace1Info.UpdateItemVisiblity(true);
                    _trace2Info.UpdateItemVisiblity(true);
                    _trace3Info.UpdateItemVisiblity(false);
                    _trace4Info.UpdateItemVisiblity(false);
                    break;
                case 3:
                    _trace1Info.UpdateItemVisiblity(true);
                    _trace2Info.UpdateItemVisiblity(true);
                    _trace3Info.UpdateItemVisiblity(true);
                    _trace4Info.UpdateItemVisiblity(false);
                    break;
                case 4:
                    _trace1Info.UpdateItemVisiblity(true);
                    _trace2Info.UpdateItemVisiblity(true);
                    _trace3Info.UpdateItemVisiblity(true);
                    _trace4Info.UpdateItemVisiblity(true);
                    break;
            }
        }

        [CrossThreadMethod(true)]
        private void UpdateRefImpedance()
        {
            // All four blocks get the same value read from _vnaView.
            _trace1Info.ReferenceImpedance = _vnaView.RefImpedance;
            _trace2Info.ReferenceImpedance = _vnaView.RefImpedance;
            _trace3Info.ReferenceImpedance = _vnaView.RefImpedance;
            _trace4Info.ReferenceImpedance = _vnaView.RefImpedance;
        }

        [CrossThreadMethod(true)]
        private void TraceViewPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only NumOfDisplayTraces is handled; it triggers the visibility update.
            switch (e.PropertyName)
            {
                case "NumOfDisplayTraces":
                    UpdateDisplayed();
                    break;
            }
        }

        private void InitializeComponent()
        {
            Dock = DockStyle.Fill;
        }

        private void InstanceCultureChanged(object sender, EventArgs e)
        {
            // A culture change can change the font returned by the factory, so the fonts are
            // reloaded.
            UpdateFont();
        }

        private void UpdateFont()
        {
            // One Regular9 font from the factory is shared by all four blocks. Each block is then
            // invalidated so it repaints with the new font.
            var statusFont = FontFactoryController.Instance.GetFont(FontCulturedEnum.Regular9);
            _trace1Item.UpdateFont(statusFont);
            _trace1Item.Invalidate();
            _trace2Item.UpdateFont(statusFont);
            _trace2Item.Invalidate();
            _trace3Item.UpdateFont(statusFont);
            _trace3Item.Invalidate();
            _trace4Item.UpdateFont(statusFont);
            _trace4Item.Invalidate();
        }

        /// <summary>
        /// Maps a trace number to its wrapper. Values other than Tr1 to Tr4 return null.
        /// </summary>
        private VnaTraceInfo GetTraceInfoByTraceNumber(TraceEnum traceNumber)
        {
            VnaTraceInfo vnaTraceInfo = null;
            switch (traceNumber)
            {
                case TraceEnum.Tr1:
                    vnaTraceInfo = _trace1Info;
                    break;
                case TraceEnum.Tr2:
                    vnaTraceInfo = _trace2Info;
                    break;
                case TraceEnum.Tr3:
                    vnaTraceInfo = _trace3Info;
                    break;
                case TraceEnum.Tr4:
                    vnaTraceInfo = _trace4Info;
                    break;
            }
            return vnaTraceInfo;
        }

        /// <summary>
        /// Initializeds the item.
        /// </summary>
        private void InitializedItem()
        {
            // Colour tables are indexed by the enum's integer value. The live colour is reused for
            // six rows, while the first row takes the memory trace colour.
            var liveTraceColor = TraceColor.Instance.LiveTrace[(int)TraceEnum.Tr1];
            // Each block is 150 by 125 and docked to the top. It is keyed by the enum's integer
            // value.
            _trace1Item = new StatusItem((int)TraceEnum.Tr1)
            {
                Dock = DockStyle.Top,
                Size = new Size(150, 125),
                ItemName = "TR1"
            };
            // Every row starts with a "--" placeholder until the wrapper writes real content.
            _trace1Item.AddItem(new StatusItemProperties("M1")
            {
                Content = "M1: --",
                ColorType = TraceColor.Instance.MemoryTrace[(int)TraceEnum.Tr1]
            });
            _trace1Item.AddItem(new StatusItemProperties("TR1")
            {
                Content = "TR1: --",
                ColorType = liveTraceColor
            });
            _trace1Item.AddItem(new StatusItemProperties("GraphType")
            {
                Content = "GraphType: --",
                ColorType = liveTraceColor
            });
            _trace1Item.AddItem(new StatusItemProperties("Smoothing")
            {
                Content = "Smoothing: --",
                ColorType = liveTraceColor
            });
            _trace1Item.AddItem(new StatusItemProperties("CalStatus")
            {
                Content = "CalStatus: --",
                ColorType = liveTraceColor
            });
            // The two scale rows are the only rows with CheckBestFit set.
            _trace1Item.AddItem(new StatusItemProperties("Scale1")
            {
                Content = "Scale1: --",
                ColorType = liveTraceColor,
                CheckBestFit = true
            });
            _trace1Item.AddItem(new StatusItemProperties("Scale2")
            {
                Content = "Scale2: --",
                ColorType = liveTraceColor,
                CheckBestFit = true
            });
            // The wrapper receives a zero-based index, 0 to 3, while the StatusItem above receives
            // the enum's integer value.
            _trace1Info = new VnaTraceInfo(0,_trace1Item);
            // The same seven-row layout is repeated for Tr2, Tr3 and Tr4, each with its own colour
            // and row names.
            liveTraceColor = TraceColor.Instance.LiveTrace[(int)TraceEnum.Tr2];
            _trace2Item = new StatusItem((int)TraceEnum.Tr2)
            {
                Dock = DockStyle.Top,
                Size = new Size(150, 125),
                ItemName = "TR2"
            };
            _trace2Item.AddItem(new StatusItemProperties("M2")
            {
                Content = "M2: --",
                ColorType = TraceColor.Instance.MemoryTrace[(int)TraceEnum.Tr2]
            });
            _trace2Item.AddItem(new StatusItemProperties("TR2")
            {
                Content = "TR2: --",
                ColorType = liveTraceColor
            });
            _trace2Item.AddItem(new StatusItemProperties("GraphType")
            {
                Content = "GraphType: --",
                ColorType = liveTraceColor
            });
            _trace2Item.AddItem(new StatusItemProperties("Smoothing")
            {
                Content = "Smoothing: --",
                ColorType = liveTraceColor
            });
            _trace2Item.AddItem(new StatusItemProperties("CalStatus")
            {
                Content = "CalStatus: --",
                ColorType = liveTraceColor
            });
            _trace2Item.AddItem(new StatusItemProperties("Scale1")
            {
                Content = "Scale1: --",
                ColorType = liveTraceColor,
                CheckBestFit = true
            });
            _trace2Item.AddItem(new StatusItemProperties("Scale2")
            {
                Content = "Scale2: --",
                ColorType = liveTraceColor,
                CheckBestFit = true
            });
            _trace2Info = new VnaTraceInfo(1,_trace2Item);
            liveTraceColor = TraceColor.Instance.LiveTrace[(int)TraceEnum.Tr3];
            _trace3Item = new StatusItem((int)TraceEnum.Tr3)
            {
                Dock = DockStyle.Top,
                Size = new Size(150, 125),
                ItemName = "TR3"
            };
            _trace3Item.AddItem(new StatusItemProperties("M3")
            {
                Content = "M3: --",
                ColorType = TraceColor.Instance.MemoryTrace[(int)TraceEnum.Tr3]
            });
            _trace3Item.AddItem(new StatusItemProperties("TR3")
            {
                Content = "TR3: --",
                ColorType = liveTraceColor
            });
            _trace3Item.AddItem(new StatusItemProperties("GraphType")
            {
                Content = "GraphType: --",
                ColorType = liveTraceColor
            });
            _trace3Item.AddItem(new StatusItemProperties("Smoothing")
            {
                Content = "Smoothing: --",
                ColorType = liveTraceColor
            });
            _trace3Item.AddItem(new StatusItemProperties("CalStatus")
            {
                Content = "CalStatus: --",
                ColorType = liveTraceColor
            });
            _trace3Item.AddItem(new StatusItemProperties("Scale1")
            {
                Content = "Scale1: --",
                ColorType = liveTraceColor,
                CheckBestFit = true
            });
            _trace3Item.AddItem(new StatusItemProperties("Scale2")
            {
                Content = "Scale2: --",
                ColorType = liveTraceColor,
                CheckBestFit = true
            });
            _trace3Info = new VnaTraceInfo(2,_trace3Item);
            liveTraceColor = TraceColor.Instance.LiveTrace[(int)TraceEnum.Tr4];
            _trace4Item = new StatusItem((int)TraceEnum.Tr4)
            {
                Dock = DockStyle.Top,
                Size = new Size(150, 125),
                ItemName = "TR4"
            };
            _trace4Item.AddItem(new StatusItemProperties("M4")
            {
                Content = "M4: --",
                ColorType = TraceColor.Instance.MemoryTrace[(int)TraceEnum.Tr4]
            });
            _trace4Item.AddItem(new StatusItemProperties("TR4")
            {
                Content = "TR4: --",
                ColorType = liveTraceColor
            });
            _trace4Item.AddItem(new StatusItemProperties("GraphType")
            {
                Content = "GraphType: --",
                ColorType = liveTraceColor
            });
            _trace4Item.AddItem(new StatusItemProperties("Smoothing")
            {
                Content = "Smoothing: --",
                ColorType = liveTraceColor
            });
            _trace4Item.AddItem(new StatusItemProperties("CalStatus")
            {
                Content = "CalStatus: --",
                ColorType = liveTraceColor
            });
            _trace4Item.AddItem(new StatusItemProperties("Scale1")
            {
                Content = "Scale1: --",
                ColorType = liveTraceColor,
                CheckBestFit = true
            });
            _trace4Item.AddItem(new StatusItemProperties("Scale2")
            {
                Content = "Scale2: --",
                ColorType = liveTraceColor,
                CheckBestFit = true
            });
            _trace4Info = new VnaTraceInfo(3,_trace4Item);
            // Blocks are added from Tr4 down to Tr1, the reverse of creation. Keep this order when
            // changing blocks, since the four are stacked by DockStyle.Top.
            ControlAdd(_trace4Item);
            ControlAdd(_trace3Item);
            ControlAdd(_trace2Item);
            ControlAdd(_trace1Item);
        }

    }
}
