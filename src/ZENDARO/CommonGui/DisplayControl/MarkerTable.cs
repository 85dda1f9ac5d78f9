/*
 * Shows the readouts of the switched-on markers of the channel's active trace in a list control,
 * either all of them (Full) or a window of at most four (Compact). Marker and trace events rebuild
 * the visible marker sequence, report the table's required pixel height through
 * MarktableSizeChanged, and refill the list rows. Painting copies each visible marker's
 * ReadoutString into the row with the same index. Clicking a clipped table toggles between Full
 * and Compact by rotating a two-entry state queue. The state, the marker list and the visible
 * sequence are fields shared by all of these paths.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using ZENDARO.Common.Extensions;
using ZENDARO.CommonGui.SharedComponents;
using ZENDARO.Core.CrossCutting;
using ZENDARO.VnaApp.Events;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaGui.View;
using static ZENDARO.VnaGui.View.GuiEnum;

namespace ZENDARO.CommonGui.DisplayControl
{
    [CrossThreadInstance]
    public class MarkerTable : CtMenu, IMarkerAnnotations, IRenderaAble, IMarkerTable, IDrawable
    {
        /// <summary>
        /// Row limit for Compact mode; clipping applies once more than this many markers are
        /// switched on.
        /// </summary>
        private const int ViewableMarkerNumber = 4;
        private readonly System.Windows.Forms.Timer _timer;
        private object sync = new object();
        /// <summary>
        /// Holds the two view states in rotation: OnClick dequeues the front state, applies it and
        /// enqueues it again at the back, so successive clicks alternate.
        /// </summary>
        private readonly Queue<MarkerTableState> _markerTableViewStates = new Queue<MarkerTableState>(2);

        #region Private Field

        private Rectangle _outFrameRect;
        private Graphics _foreGraphics;

        private MarkerTableState _currentState;

        private bool _isMarkerTableClipped;

        private IDisplayMarkerCollection _markerCollection;

        private List<IDisplayMarker> _markerList;
        private IEnumerable<IDisplayMarker> _viewableMarkers;
        private readonly IDisplayChannel _channel;

        private Action<MarkerDisplayMode> _displayModeHandler;

        #endregion

        /// <summary>
        /// Insets the frame by 1/64 of the width and 1/12 of the height on each side, using integer
        /// division; for example 640×120 gives (10, 10, 620, 100).
        /// </summary>
        private Rectangle OuterFrameRect
        {
            get
            {
                var horEdge = Width/64;
                var verEdge = Height/12;
                var recHeight = Height - 2*verEdge;
                var recWidth = Width - 2*horEdge;
                _outFrameRect = new Rectangle(horEdge, verEdge, recWidth, recHeight);
                return _outFrameRect;
            }
        }

        #region Interface Implementation

        IMarkerUIElement IMarkerAnnotations.Content { get; set; }

        IMarkerUIElement IMarkerAnnotations.Title { get; set; }

        #region IRenderaAble member

        void IRenderaAble.Render(System.Drawing.Graphics graphics)
        {
        }

        #endregion

        #region IDrawable member

        #region Event Handling

        protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
        {
            if (!Focused)
            {
                Focus();
            }
        }

        protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
        {
            Capture = false;
            base.OnMouseUp(e);
        }

        protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
        {
        }

        /// <summary>
        /// Builds the full visible list lazily on first paint, then copies the readouts into the
        /// rows before the base control draws them.
        /// </summary>
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            if (_viewableMarkers == null)
            {
                BuildMarkerViewList(true);
            }
            PopulateItemsContent();

            base.OnPaint(e);

        }

        #endregion

        
        private void CompactMarkerViewList()
        {
            // Compaction anchors on the active marker, or on the first non-null marker when none
            // is active; First throws if the list holds no non-null marker.
            IDisplayMarker activeMarker = _markerList.FirstOrDefault(m => m.IsActive) ?? _markerList.First(m => m != null);
            MarkerEnum startIndex = activeMarker.MarkerNum;
            // Nothing is trimmed when four or fewer markers are visible.
            if (_viewableMarkers.Count() > ViewableMarkerNumber)
            {
                do
                {
                    _viewableMarkers = _viewableMarkers.Where(m => m.MarkerNum >= startIndex);
                    if (_viewableMarkers.Count() >= ViewableMarkerNumber)
                    {
                        return;
                    }
                    startIndex = startIndex - 1;

                } while (startIndex >= 0);

                throw new InvalidOperationException("No valid marker in range found");
            }
        }

        /// <summary>
        /// Only switched-on markers are shown; the query is lazy, so it reflects IsOn values at the
        /// time it is enumerated.
        /// </summary>
        private void BuildMarkerViewList(bool isFullView)
        {
            _viewableMarkers = _markerList.Where(m => m.IsOn);
            if (!isFullView)
                CompactMarkerViewList();
        }

        public void Render(Graphics graphics, Rectangle rect)
        {
            OnPaint(new System.Windows.Forms.PaintEventArgs(_foreGraphics, ClientRectangle));
        }

        #endregion

        #endregion

        #region class Constructors

        public MarkerTable(IDisplayChannel channel, Action<MarkerDisplayMode> displayModeHandler)
        {
            // Pre-creates eight empty rows so PopulateItemsContent can assign rows by index
            // instead of adding them.
            Enumerable.Range(0, 8).ForEach(i => Items.Add(string.Empty));

            // Ten-second timer, created disabled; each tick acts as a click and then disables
            // itself.
            _timer = new System.Windows.Forms.Timer {Interval = 10000};
            _timer.Tick += TimerTick;
            _timer.Enabled = false;

            // Full is enqueued first, so the first click on a clipped table applies Full.
            _markerTableViewStates.Enqueue(MarkerTableState.Full);
            _markerTableViewStates.Enqueue(MarkerTableState.Compact);
            _displayModeHandler = displayModeHandler;
            _channel = channel;

            // Starts on trace 0's marker collection until an active-trace change switches it.
            MarkerCollection = _channel.LiveTrace[0].MarkerCollection;
            MarkerCollection.MarkerDisplayModeChanged += MarkerCollectionMarkerDisplayModeChanged;
            channel.LiveTrace.ActiveTraceChangedEvent += LiveTraceActiveTraceChangedEvent;
        }

        void MarkerCollectionMarkerDisplayModeChanged(object sender, EventArgs e)
        {
            _displayModeHandler((MarkerDisplayMode)sender);
        }

        /// <summary>
        /// The sender carries the trace name, which is converted to TraceEnum and used as the
        /// LiveTrace index.
        /// </summary>
        void LiveTraceActiveTraceChangedEvent(object sender, EventArgs e)
        {
            var activeTraceName = sender as string;
            var activeTrace = activeTraceName.ToEnum<TraceEnum>();

            // Unsubscribes from the old collection before replacing it, so its display-mode
            // changes no longer reach the handler and the new collection is not subscribed twice.
            MarkerCollection.MarkerDisplayModeChanged -= MarkerCollectionMarkerDisplayModeChanged;
            MarkerCollection = _channel.LiveTrace[(int)activeTrace].MarkerCollection;
            MarkerCollection.MarkerDisplayModeChanged += MarkerCollectionMarkerDisplayModeChanged;
           
            ConsolidateMarkerTable();
            // Reports the new collection's current mode immediately, since switching traces raises
            // no mode-change event of its own.
            _displayModeHandler(MarkerCollection.DisplayMode);
        }

        #endregion

        #region Public properties

        #region Event Handling

        [field : NonSerialized]
        public event EventHandler<MarkertableSizeArgs> MarktableSizeChanged;

        #endregion

        #region Data-Bound property

        public IDisplayMarkerCollection MarkerCollection
        {
            set
            {
                _markerCollection = value;
                // Takes a list snapshot of the collection; markers added to or removed from it
                // later are not seen until the property is set again.
                _markerList = _markerCollection.ToList();
            }
            get { return _markerCollection; }
        }

        #endregion

        #endregion

        #region Private properties

        IMarkerAnnotations IMarkerTable.MarkerAnnotation
        {
            get { return MarkerAnnotation; }
        }

        IEnumerable<IMarkerTableItem> IMarkerTable.MarkerTableItems { get; set; }
        private IMarkerAnnotations MarkerAnnotation { get { return this;} }

        #endregion

        #region Event Definition

        public void MarkerCollectionActiveMarkerNumEvent(object sender, MarkerEventArgs<MarkerEnum> e)
        {
            UpdateMarkerTable();
        }

        public void MarkerIsOnEvent(object sender, MarkerEventArgs<bool> e)
        {
            ConsolidateMarkerTable();
        }

        /// <summary>
        /// Rebuilds the view for the current state, announces the resulting table height,
        /// recomputes the clipped flag, then refreshes the selection and row text.
        /// </summary>
        private void ConsolidateMarkerTable()
        {
            if (_currentState == MarkerTableState.Full)
            {
                BuildMarkerViewList(true);
                FireMarkerLineEventNoClip();
            }
            else
            {
                BuildMarkerViewList(false);
                FireMarkerLineEventWithClip();
            }
            _isMarkerTableClipped = IsMarkerViewClipped();

            UpdateMarkerTable();
        }

        #endregion

        #region Public methods

        public void Render()
        {
            OnPaint(new System.Windows.Forms.PaintEventArgs(_foreGraphics, ClientRectangle));
        }

        public void Update(Object context)
        {
        }

        #endregion

        #region Private mehtods

        /// <summary>
        /// Draws the overflow hint: "▼" on the first row in Full mode, "▼..." on the fourth (last
        /// compact) row in Compact mode, 40 pixels left of the right edge, and only when more than
        /// four markers are on.
        /// </summary>
        protected override void DrawSymbol(OpenNETCF.Windows.FormsPlus.DrawItemEventArgs e, ref Rectangle rc, System.Drawing.SolidBrush textBrush, ref int index)
        {
            if (_isMarkerTableClipped && _currentState == MarkerTableState.Full && index == 0)
            {
                e.Graphics.DrawString("▼", e.Font, textBrush, rc.Width - 40, rc.Y);
                return;
            }
            if (_isMarkerTableClipped && _currentState == MarkerTableState.Compact && index == ViewableMarkerNumber - 1)
            {
                e.Graphics.DrawString("▼...", e.Font, textBrush, rc.Width - 40, rc.Y);
            }
        }

        /// <summary>
        /// Clicks change the view only while the table is clipped; the active row is reselected
        /// either way.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            if (_isMarkerTableClipped)
            {
                _currentState = _markerTableViewStates.Dequeue();
                if (_currentState == MarkerTableState.Full)
                {
                    BuildMarkerViewList(true);
                    FireMarkerLineEventNoClip();
                }
                else
                {
                    BuildMarkerViewList(false);
                    FireMarkerLineEventWithClip();
                    _timer.Enabled = false;
                }
                _markerTableViewStates.Enqueue(_currentState);
            }
            CalculateActiveMarkerRowIndex();
        }

        /// <summary>
        /// The cached Graphics belongs to the control's current surface, so it is disposed and
        /// recreated on every resize before Render uses it.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            if (_foreGraphics != null)
                _foreGraphics.Dispose();
            _foreGraphics = CreateGraphics();
            base.OnResize(e);
        }

        [CrossThreadMethod]
        private void CalculateActiveMarkerRowIndex()
        {
            var activeMarker = _viewableMarkers ?? _viewableMarkers.ToArray();
            // Pairs each visible marker with its position so the active marker's position becomes
            // the selected row.
            var activeMarkerArray = activeMarker.Select((m, i) => new {m, i});
            var item = activeMarkerArray.FirstOrDefault(n => n.m.IsActive);
            if (item != null)
            {
                SelectedIndex = item.i;
            }
        }

        private void FireMarkerLineEventNoClip()
        {
            var tableHeight = 0;
            // Adds one ItemHeight per switched-on marker, so the event carries a pixel height, not
            // a line count.
            _markerList.Where(t => t.IsOn).ForEach(t => tableHeight += ItemHeight);
            MarktableSizeChanged.Fire(this, new MarkertableSizeArgs(){NumberOfLines = tableHeight});
        }

        private void FireMarkerLineEventWithClip()
        {
            // Caps the height at four rows; for example ItemHeight 20 with six markers on gives
            // 120, capped to 80.
            var tableHeight = _markerList.Where(t => t.IsOn).Count()*ItemHeight;
            if (tableHeight >= ItemHeight * ViewableMarkerNumber)
            {
                tableHeight = ItemHeight*ViewableMarkerNumber;
            }

            MarktableSizeChanged.Fire(this, new MarkertableSizeArgs() { NumberOfLines = tableHeight });
        }

        private bool IsMarkerViewClipped()
        {
            var isClipped = false;
            var activeMarkerCount = _markerList.Where(m => m.IsOn).Count();
            if (activeMarkerCount > ViewableMarkerNumber)
            {
                isClipped = true;
            }
            return isClipped;
        }

        private void PopulateItemsContent()
        {
            // Row i receives the readout of the i-th visible marker; rows beyond the visible count
            // keep their previous text.
            _viewableMarkers.Select((m, i) => new{m, i}).ForEach(n =>
               {
                   Items[n.i] = n.m.ReadoutString;
               });
        }

        private void UpdateMarkerTable()
        {
            // Rebuilds the visible list for the current state before selecting and filling rows,
            // so all three steps use the same sequence.
            BuildMarkerViewList(_currentState == MarkerTableState.Full);
            CalculateActiveMarkerRowIndex();
            PopulateItemsContent();
        }
        #endregion

        void TimerTick(object sender, EventArgs e)
        {
            // A tick performs the same toggle as a user click.
            OnClick(EventArgs.Empty);
            _timer.Enabled = false;
        }
    }
}
