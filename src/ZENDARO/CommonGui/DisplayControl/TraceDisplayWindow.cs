using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ZENDARO.Common;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.MessageCenters;
using ZENDARO.CommonGui.SharedComponents;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Core.Interfaces.Common.Generic;
using ZENDARO.VnaApp;
using ZENDARO.VnaGui.View;
using OpenNETCF.Drawing.Imaging;
using Bitmap = System.Drawing.Bitmap;
using Color = System.Drawing.Color;
using Graphics = System.Drawing.Graphics;
using ImageFactoryClass = OpenNETCF.Drawing.Imaging.ImagingFactoryClass;
using Pen = System.Drawing.Pen;
using PixelFormat = System.Drawing.Imaging.PixelFormat;
using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;
using SolidBrush = System.Drawing.SolidBrush;
using GraphicTools = ZENDARO.CommonGui.SharedComponents.GraphicTools;
using ITrace = ZENDARO.CommonGui.SharedComponents.ITrace;
using IScaling = ZENDARO.CommonGui.SharedComponents.IScaling;

namespace ZENDARO.CommonGui.DisplayControl
{
	/// <summary>
	///     Base class for display window
	/// </summary>
	public class TraceDisplayWindow : DisplayWindow, IDisplayTraceWindow
	{
        #region Fields
		/// <summary>
		/// Max Icon file name.
		/// </summary>
	    private const string MaxIcon = "ZENDARO.Gui.DisplayControl.Resources.Max Glass.png";
		/// <summary>
		/// Min Icon file name
		/// </summary>
	    private const string MinIcon = "ZENDARO.Gui.DisplayControl.Resources.Min Glass.png";
		/// <summary>
		/// Maximum time in milliseconds between two clicks to count as a double click.
		/// </summary>
	    private const int DoubleClickTime = 250;
		/// <summary>
		/// The back graphics of current window. This will be used to draw traces inside of the window.
		/// </summary>
		protected Graphics BackGraphics;
		/// <summary>
		/// The off bitmap of the window.
		/// </summary>
		protected Bitmap OffBitmap;
		/// <summary>
		/// The off graphics of the window.
		/// </summary>
		protected Graphics OffGx;
		/// <summary>
		/// Backup buffer for background
		/// </summary>
		private Bitmap _backBuffer;
		/// <summary>
		/// Last drwing area height. Only draw if anthing changed.
		/// </summary>
        private int _lastHeight;
		/// <summary>
		/// Last drwing area width.  Only draw if anthing changed.
		/// </summary>
        private int _lastWidth;
		/// <summary>
		/// holds the maximize windwo icon.
		/// </summary>
        private Bitmap _maxIcon;
		/// <summary>
		/// holds the minimize window icon.
		/// </summary>
        private Bitmap _minIcon;
		/// <summary>
		/// The tick count of the previous click. Use to detect double click.
		/// </summary>
        private int _previousClick;
		/// <summary>
		/// Information of the previous clicked location. Used to detect double click.
		/// </summary>
        private MouseEventArgs _previousLocation;
		/// <summary>
		/// Current active trace. In TraceDisplayWindow, this is always a trace.
		/// </summary>
		private ITrace _windowActiveTrace;
		/// <summary>
		/// Flag indicating that a zoom was requested and has to be logged after the next paint.
		/// </summary>
		private bool _zoomPending;
        #endregion

        #region Properties
		/// <summary>
		/// Collection of all traces displayed in the window
		/// </summary>
        internal List<ITrace> DisplayTraces { get; set; }

		IEnumerable<IDisplayTrace> IDisplayTraceWindow.DisplayTraces
		{
			get { return DisplayTraces.Cast<IDisplayTrace>(); }
			// Assigning through the interface is not supported; the list is replaced only by
			// UpdateDisplayTraces.
			set { throw new NotSupportedException(); }
		}
        #endregion

        #region Event Handler
		/// <summary>
		///     Occurs when [window active trace changed].
		/// </summary>
        public event EventHandler WindowActiveTraceNumChangedEvent;
        #endregion

        #region IDrawable impl
		/// <summary>
		///     Renders UI element.
		/// </summary>
        void IDrawable.Render()
        {
            Render();
		}

		/// <summary>
		///     Updates the display traces with the specified context.
		/// </summary>
		/// <param name="context">Context.</param>
		void IDrawable.Update(object context)
        {
            if (DisplayTraces == null) return;
            foreach (var trace in DisplayTraces)
            {
                if (trace != null)
                {
					// Traces without final data are skipped, as the trailing comment notes;
					// invisible traces skip the scaling update too.
					if (trace.ViewFinalData == null || !trace.Visible) continue;	// Null data, can happen!

                    var dTrace = trace.ToTraceType<IDisplayTrace>();
                    var mTrace = dTrace.MemoryTrace;
                    if (dTrace.Visible)
                    {
                        // A zero point trace or memory trace skips Update entirely, so its scaling
                        // keeps the old point count.
                        if(trace.ViewFinalData.NumPoints <= 0)  continue;
                        if (trace.Scaling != null && trace.Scaling.DataPoint != trace.ViewFinalData.NumPoints)
                        {
                            trace.Scaling.DataPoint = trace.ViewFinalData.NumPoints;
                        }
                    }

                    // The memory trace's point count is applied after the data trace, so when both
                    // are visible the memory trace decides Scaling.DataPoint.
                    if (mTrace.Visible)
                    {
                        if (mTrace.ViewFinalData.NumPoints <= 0) continue;
                        if (trace.Scaling != null && trace.Scaling.DataPoint != mTrace.ViewFinalData.NumPoints)
                        {
                            trace.Scaling.DataPoint = mTrace.ViewFinalData.NumPoints;
                        }
                    }

					trace.Update(new TraceContext {Scaling = trace.Scaling});
                }
            }
        }

        private bool IsTraceVisible(ITrace trace)
        {
            var displayTrace = (IDisplayTrace)trace;
            return displayTrace.Visible;
        }

		/// <summary>
		///     Get a value indicating whether trace is overlayed
		/// </summary>
        public bool TraceOverlayed { get { return DisplayTraces.Count > 1; } }
        #endregion

        #region Fields
		/// <summary>
		/// Internal storage field for imaging factory
		/// </summary>
        private readonly ZENDARO.Core.Interfaces.Common.Generic.Lazy<ImageFactoryClass> _imageFactory = new ZENDARO.Core.Interfaces.Common.Generic.Lazy<ImageFactoryClass>(new ImageFactoryClass());
		/// <summary>
		/// Internal handler for rendering action. Subclass should assign this field.
		/// </summary>
		protected Action RenderAction = () => { };
		/// <summary>
		/// Action used when resizing trace elments .
		/// </summary>
		protected Action ResizeTraceElementsAction = () => { };
        #endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="TraceDisplayWindow" /> class.
		/// </summary>
		public TraceDisplayWindow()
		{
			InitializeComponent();
            ResizeTraceElementsAction = () => DrawableRepository.OfType<IUIElement>().ForEach(w => w.Resize(Size));
		}

        #region Properties
		/// <summary>
		///     Gets or sets a value indicting what type of arro icon should be drawed on the top right corner of the window.
		/// </summary>
		public MinMaxIocnState MinMaxIcon { get; set; }
        #endregion

        #region Rendering
		/// <summary>
		///     Renders all UI elments.
		/// </summary>
		/// <param name="e">The e.</param>
		private void RenderAllUiElments(PaintEventArgs e)
        {
            if (OffGx == null) return;
            if (DisplayTraces == null) return;
            IScaling scaling = null;
		    // Rebuilds the zoom icon hit area lazily, because the scaling frame may not be ready
		    // when the window is resized.
		    if (_maxWindowRect == Rectangle.Empty || !_isMaxWindowDetectRectValid)
		    {
		        UpdateMaxWindowDectectionRect();
		    }

            if (DisplayTraces.Count() > 0)
            {
                // Falls back to the first trace when none reports itself active, so an active
                // trace always exists while the list is not empty.
                WindowActiveTrace = (DisplayTraces.FirstOrDefault(trace => trace.IsActive) ?? DisplayTraces[0]);

                RenderBackground(DisplayTraces, OffGx);
               
                // The inactive window draws its frame with the grid line pen, and only the active
                // window uses the outer frame pen.
                var outerFramePen = WindowActiveTrace.Gradicule.GridLinePen;
                if (IsActive) outerFramePen = WindowActiveTrace.Gradicule.OuterFramePen;
				DrawOuterFrame(outerFramePen, WindowActiveTrace);

                foreach (var trace in DisplayTraces)
                {
                    // Only the last trace's scaling reaches the domain labels after the loop.
                    scaling = trace.Scaling;
                    if (trace.Visible) trace.Render(OffGx);
                }

                WindowActiveTrace.DrawCursor(OffGx);

                if (DomainLabelManager != null) DomainLabelManager.Render(OffGx, scaling);
            }
            else
            {
                RenderMock(OffGx);
            }

            // Everything is drawn into the off screen bitmap first and copied in one step to avoid
            // flicker; OnPaintBackground is empty for the same reason.
            e.Graphics.DrawImage(OffBitmap, 0, 0);
            // The applied zoom message is logged only after the first paint that follows the icon
            // tap, so the log entry matches what is on screen.
            if (_zoomPending)
            {
                MessageCenter.Instance.LogMessage(SourceEnum.Gui, MessageEnum.ApplicationZoomApplied);
                _zoomPending = false;
            }
        }

    	/// <summary>
    	/// Active Trace number in this window.
    	/// </summary>
    	public VnaApp.VnaEnum.TraceEnum WindowActiveTraceNum { get; private set; }

		/// <summary>
		///     Gets or sets the window active trace.
		/// </summary>
		public ITrace WindowActiveTrace
		{
			get { return _windowActiveTrace; }
	        set
	        {
	            // Reassigning the same trace is a no-op, so the labels are not copied again and
	            // the change event does not fire on every paint.
	            if (_windowActiveTrace == value) return;

	            _windowActiveTrace = value;
                // The trace's element name has to parse as a TraceEnum value.
                WindowActiveTraceNum = _windowActiveTrace.Name.ToEnum<VnaApp.VnaEnum.TraceEnum>();

                // Carry the text and visibility of the active trace's labels over to the window's domain text labels
                var traceLabels = ((IDisplayTrace)_windowActiveTrace).TraceLabelManager.TraceLabels;
                foreach (var label in traceLabels.ToList())
                {
                    var domainTextLabel = DomainTextLabels.FirstOrDefault(l => l.Placement == label.Placement);
                    if (domainTextLabel != null)
                    {
                        domainTextLabel.Text = label.Text;
                        domainTextLabel.Show = label.Show;
                    }
                }

                // Fired after the labels have been copied, so handlers see the new trace's label
                // text.
                WindowActiveTraceNumChangedEvent.Fire(this);
	        }
		}
        #endregion

        #region Properties
		/// <summary>
		///     Gets or sets the domain label manager.
		/// </summary>
        internal Gui.DisplayControl.DisplayTraceWindow.IDomainLabelManager DomainLabelManager
        {
            get;
            set;
        }
        #endregion

        #region Rendering
		/// <summary>
		///     Creates the bitmaps.
		/// </summary>
		/// <param name="w">The w.</param>
		/// <param name="h">The h.</param>
		private void CreateBitmaps(int w, int h)
        {
            // The old buffer and its Graphics are disposed before replacement because
            // CreateBitmaps runs again on each invalid background.
            if (_backBuffer != null)
            {
                _backBuffer.Dispose();
                BackGraphics.Dispose();
            }

            // A zero width or height would make Bitmap throw, so a 100 x 100 placeholder is made
            // until real sizes arrive.
            if (w == 0 | h == 0)
            {
                w = 100;
                h = 100;
            }

            _backBuffer = new Bitmap(w, h);
            BackGraphics = Graphics.FromImage(_backBuffer);
        }

		/// <summary>
		/// Flag to indicate that the number of traces changed and the background has to be redrawn
		/// </summary>
        private bool _isNumberOfTraceChanged;

		/// <summary>
		///     Renders the window background.
		/// </summary>
		/// <param name="traces">The traces.</param>
		/// <param name="offGx">The off gx.</param>
		private void RenderBackgroundForNumberOfTraceChanged(IList<ITrace> traces, Graphics offGx)
		{
            foreach (var trace in traces)
            {
                trace.Gradicule.IsPendingForTraceActive = true;
            }
            _isNumberOfTraceChanged = true;
	    }

		/// <summary>
		///     Renders the window background.
		/// </summary>
		/// <param name="traces">The traces.</param>
		/// <param name="offGx">The off gx.</param>
		private void RenderBackground(IList<ITrace> traces, Graphics offGx)
        {
            // The shared background bitmap is rebuilt only when some trace's graticule bitmap or
            // graph is marked invalid, or the zoom icon changed; otherwise the cached buffer is
            // reused as is.
            bool invalid = traces.Any(t => t.Gradicule.BitmapInvalid || t.Gradicule.GraphInvalid);
            if (invalid || _iconUpdated)
            {
                _iconUpdated = false;
                IUIElement gradientBase = (IUIElement)traces[0].Gradicule;
                CreateBitmaps(gradientBase.Width, gradientBase.Height);
                UpdateBackground(BackGraphics, traces[0].Background, new Rectangle(gradientBase.Left, gradientBase.Top, gradientBase.Width, gradientBase.Height));
                // The icon is drawn into the background buffer, so changing MinMaxIcon has no
                // visible effect until _iconUpdated or an invalid graticule forces this rebuild.
                DrawIcon(BackGraphics, traces[0].Scaling.GradiculeFrame);

                if(traces.Count == 1)
                    traces[0].RenderBackground(offGx, BackGraphics);
                else
                    RenderOverlayTraces(traces, offGx, BackGraphics);
                // Flags are cleared only after every trace has drawn its background, so a trace
                // marked invalid during rendering would be reset here without a redraw.
                foreach (var t in traces)
                {
                    t.Gradicule.BitmapInvalid = false;
                    t.Gradicule.GraphInvalid = false;
                }
            }

            // Set when the trace list changes. Clears the buffer area and redraws the icon without
            // recreating the bitmaps, which assumes CreateBitmaps already ran at least once.
            if (_isNumberOfTraceChanged)
            {
                var gradientBase = (IUIElement)traces[0].Gradicule;
                UpdateBackground(BackGraphics, traces[0].Background, new Rectangle(gradientBase.Left, gradientBase.Top, gradientBase.Width, gradientBase.Height));
                DrawIcon(BackGraphics, traces[0].Scaling.GradiculeFrame);
                _isNumberOfTraceChanged = false;
            }

            // Each trace flagged by a trace count change triggers a full overlay redraw, so with N
            // flagged traces the overlay is drawn N times in this paint.
            foreach (var t in traces)
            {
                if (t.Gradicule.IsPendingForTraceActive)
                {
                    t.Gradicule.IsPendingForTraceActive = false; 
                    RenderOverlayTraces(traces, offGx, BackGraphics);
                }
            }

            offGx.DrawImage(_backBuffer, 0, 0);
        }

		/// <summary>
		///     Renders the overlay traces.
		/// </summary>
		/// <param name="traces">The traces.</param>
		/// <param name="offGx">The off gx.</param>
		/// <param name="backGraphics">The back graphics.</param>
        private void RenderOverlayTraces(IList<ITrace> traces, Graphics offGx, Graphics backGraphics)
        {
	        // The single graticule trace is remembered so that, after any up-converted overlay
	        // draws, it can supply the one common grid.
	        var upConvTrace = traces.FirstOrDefault(trace => trace.Gradicule.Type == GraticuleType.Single);
	        ITrace singleTrace = null;
            var rendered = false;
	        foreach(var trace in traces)
	        {
		        if(trace.Gradicule.Type == GraticuleType.OverlayUpConverted)
		        {
			        rendered = true;
			        trace.RenderBackground(offGx, backGraphics);
                    // Once an up-converted overlay has drawn, the single graticule trace is drawn
                    // on top of it, unless an active trace was already chosen earlier in the loop.
                    if (upConvTrace != null && singleTrace == null) singleTrace = upConvTrace;
		        }
		        else if(trace.IsActive)
			        singleTrace = trace;
		        else
		        {
			        // Inactive non-overlay traces only resize and remove their reference line
			        // marking; their grid is not drawn, so the grid belongs to one trace only.
			        trace.Gradicule.OnResize(Size);
			        trace.Gradicule.UnMarkReferenceLine(backGraphics);
		        }
	        }

            // When nothing up-converted was drawn and no trace is active, the single graticule
            // trace is used as a fallback so the overlay still gets a grid.
            if (!rendered && singleTrace == null) singleTrace = upConvTrace;
	        if(singleTrace != null)
		        singleTrace.RenderBackground(offGx, backGraphics);
        }
        #endregion

		/// <summary>
		///     Updates the background.
		/// </summary>
		/// <param name="graphics">The graphics.</param>
		/// <param name="background">The background.</param>
		/// <param name="rectangle">The rectangle.</param>
		protected void UpdateBackground(Graphics graphics, Color background, Rectangle rectangle)
        {
            graphics.FillRectangle(new SolidBrush(background), rectangle);
        }

		/// <summary>
		///     Creates the min max icon.
		/// </summary>
		/// <returns></returns>
		protected Bitmap CreateMinMaxIcon(string iconName)
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            string[] resouceStreamName = assembly.GetManifestResourceNames();
            int totalNameCount = resouceStreamName.Length;
            int position = 0;
            bool found = false;
            for (int i = 0; i < totalNameCount; i++)
            {
                if (iconName.Equals(resouceStreamName[i]))
                {
                    position = i;
                    found = true;
                    break;
                }
            }

            // The icon name must match a manifest resource name exactly.
            if (!found) throw new FileNotFoundException("Could not found icon resource");

            StreamOnFile stream = new StreamOnFile(GetType().Assembly.GetManifestResourceStream(resouceStreamName[position]));
            IImage iconImage;
            _imageFactory.Value.CreateImageFromStream(stream, out iconImage);
            ImageInfo imageInfo;
            iconImage.GetImageInfo(out imageInfo);
            var image = new Bitmap((int)imageInfo.Width, (int)imageInfo.Height, PixelFormat.Format32bppArgb);
            // The bitmap is cleared to transparent before the image is drawn, so areas the PNG
            // leaves uncovered stay transparent when the icon is placed on the grid.
            image.TransparentClearBitmap();
            using (var graphics = Graphics.FromImage(image))
            {
                IntPtr hdc = graphics.GetHdc();
                iconImage.Draw(hdc, new RECT(0, 0, image.Width, image.Height), null);
                graphics.ReleaseHdc(hdc);
            }

            return image;
        }

		/// <summary>
		///     Draws the icon.
		/// </summary>
		/// <param name="graphics">The graphics.</param>
		/// <param name="rect">The rect.</param>
		private void DrawIcon(Graphics graphics, Rectangle rect)
        {
            if (MinMaxIcon == MinMaxIocnState.None) return;
            if (_maxIcon == null || _minIcon == null)
            {
                try
                {
                    _maxIcon = CreateMinMaxIcon(MaxIcon);
                    _minIcon = CreateMinMaxIcon(MinIcon);
                }
                catch (COMException)
                {
                    _maxIcon = null;
                    _minIcon = null;
                    return;
                }
            }
            var icon = _maxIcon;
            // The maximized icon is the default; only the Minimized state selects the other image.
            if (MinMaxIcon == MinMaxIocnState.Minimized) icon = _minIcon;
            GraphicTools.DrawTransparentBitmap(graphics, icon, new Rectangle(rect.Right - icon.Width, rect.Top, icon.Width, icon.Height), new Rectangle(0, 0, icon.Width, icon.Height));
        }

		/// <summary>
		///     Draws the outer frame.
		/// </summary>
		/// <param name="outerFramePen">The outer frame pen.</param>
		/// <param name="activeTrace">The active trace.</param>
		private void DrawOuterFrame(Pen outerFramePen, ITrace activeTrace)
        {
            activeTrace.Gradicule.DrawOuterFrame(OffGx, outerFramePen);
        }

		/// <summary>
		///     Determines whether [is double clicked] [the specified e    ].
		/// </summary>
		/// <param name="e">The e.</param>
		/// <returns>
		///     <c>true</c> if [is double clicked] [the specified e    ]; otherwise,
		///     <c>false</c>.
		/// </returns>
		protected bool IsDoubleClicked(MouseEventArgs e)
        {
            // The first tap ever only records the location and returns false without storing a
            // tick count, so the second tap is compared against a stored time of zero and is
            // judged by the current tick count alone.
            if (_previousLocation == null)
            {
                _previousLocation = e;
                return false;
            }

            var clickTime = Environment.TickCount;
            // Environment.TickCount wraps around; the difference of two wrapped values is still
            // correct for short gaps as long as the subtraction is not checked for overflow.
            var gap = clickTime - _previousClick;

            if (gap <= DoubleClickTime)
            {
                // Pushes the stored time back by the window so the very next tap cannot also count
                // as a double click: a third quick tap after a double click starts a new pair
                // instead of forming another one.
                _previousClick = clickTime - DoubleClickTime;
                _previousLocation = e;
                return true;
            }

            _previousClick = clickTime;
            _previousLocation = e;
            return false;
        }
        #region Event Handler Imp
		/// <summary>
		///     Called when [layout update].
		/// </summary>
		[CrossThreadMethod]
        internal override void OnLayoutUpdate()
        {
            base.OnLayoutUpdate();
            MinMaxIcon = MinMaxIocnState.Maximized;
        }
        #endregion

		#region Mouse Event Handler

		/// <summary>
		///     Handles the trace display minimum maximum icon clicked event.
		/// </summary>
		private void HandleTraceDisplayMinMaxIconClicked()
        {
            // Marks the zoom so RenderAllUiElments logs its application after the next paint.
            _zoomPending = true;
            MessageCenter.Instance.LogMessage(SourceEnum.Gui, MessageEnum.KeyInputZoomResults);
            // The window's trace is made active before the zoom request, so the zoom applies to
            // this window.
            SignalTouched(new ChannelCallBackInfo
            {
                ActionPending = ActionEnum.SetActiveTrace,
                ActiveWindow = this
            });
            SignalTouched(new ChannelCallBackInfo
            {
                ActionPending = ActionEnum.ZoomWindow,
                ActiveWindow = this,
                SetIconToMax = () => { MinMaxIcon = MinMaxIocnState.Maximized; _iconUpdated = true; },
                SetIconToMin = () => { MinMaxIcon = MinMaxIocnState.Minimized; _iconUpdated = true; }
            });
        }
        #endregion

        #region Class local method and Properties
        private Rectangle _maxWindowRect = Rectangle.Empty;

        private bool _isMaxWindowDetectRectValid;

        /// <summary>
        /// Updates the maximum zoom window detection rectangle.
        /// </summary>
        private void UpdateMaxWindowDectectionRect()
        {
            if (DisplayTraces == null) return;
            if (DisplayTraces.Count <= 0) return;  
            if(DisplayTraces[0].Scaling == null) return;

            var rect = DisplayTraces[0].Scaling.GradiculeFrame;
            // The detection square is one fifth of the graticule frame, capped at 100 pixels. For
            // example, a frame 400 wide and 300 high gives a 80 x 60 area at its top right corner;
            // a frame 800 wide gives 100.
            var rectWidth = (rect.Width / 5 > 100) ? 100 : rect.Width / 5;
            var rectHeight = (rect.Height / 5 > 100) ? 100 : rect.Height / 5;
      
            _maxWindowRect = new Rectangle(rect.Right - rectWidth, rect.Top, rectWidth, rectHeight);
            // The rectangle counts as valid only when its left edge lies beyond x = 200, so a very
            // narrow or not yet laid out frame leaves the flag false and the rectangle is rebuilt
            // on the next paint or mouse up.
            _isMaxWindowDetectRectValid = _maxWindowRect.X > 200;
        }
        #endregion

        #region Drawing event handling
		/// <summary>
		///     Renders this instance.
		/// </summary>
		public void Render()
        {
            Invalidate();
        }
        #endregion

        #region Mouse Event Handler
		/// <summary>
		///     Raises the <see cref="E:System.Windows.Forms.Control.MouseDown" />
		///     event.
		/// </summary>
		/// <param name="e">
		///     A <see cref="T:System.Windows.Forms.MouseEventArgs" /> that contains the
		///     event data.
		/// </param>
		protected override void OnMouseDown(MouseEventArgs e)
        {
            // Taps are ignored while there are no traces, which leaves the double click state
            // untouched.
            if (DisplayTraces.Count == 0) return;
            if (ClientRectangle.Contains(new Point(e.X, e.Y)))
            {
                SignalTouched(new ChannelCallBackInfo
                {
                    ActionPending = ActionEnum.SetActiveTrace,
                    ActiveWindow = this
                });
            }

            // A tap counted as a double click goes to the elements only as a double click, without
            // a separate mouse down.
            if (IsDoubleClicked(e))
            {
                DrawableRepository.OfType<IUIElement>().ForEach(c => c.OnMouseDoubleClicked(e));
            }
            else
            {
                DrawableRepository.OfType<IUIElement>().ForEach(c => c.OnMouseDown(e));
            }
        }

		/// <summary>
		///     Raises the <see cref="E:System.Windows.Forms.Control.MouseMove" />
		///     event.
		/// </summary>
		/// <param name="e">
		///     A <see cref="T:System.Windows.Forms.MouseEventArgs" /> that contains the
		///     event data.
		/// </param>
		protected override void OnMouseMove(MouseEventArgs e)
        {
            // Exceptions from element move handlers are swallowed so a drag never brings the
            // window down.
            try
            {
                if (DisplayTraces.Count == 0) return;
                var selectedItems = DrawableRepository.OfType<IUIElement>();
                selectedItems.ForEach(c => c.OnMouseMove(e));
                Invalidate();
            }
            catch (Exception)
            {
            }
        }

		/// <summary>
		///     Gets or sets a value indicating whether [draw maximum sign].
		/// </summary>
		/// <value>
		///     <c>true</c> if [draw maximum sign]; otherwise,
		///     <c>false</c>.
		/// </value>
		public override bool DrawMaxSign
		{
            get
            {
                return base.DrawMaxSign;
            }
			set
            {
                // Turning the sign off also hides the icon. Turning it on leaves MinMaxIcon as it
                // was.
                if (value == false) MinMaxIcon = MinMaxIocnState.None;
				base.DrawMaxSign = value;
			}
		}

		/// <summary>
		///     Raises the <see cref="E:System.Windows.Forms.Control.MouseUp" />
		///     event.
		/// </summary>
		/// <param name="e">
		///     A <see cref="T:System.Windows.Forms.MouseEventArgs" /> that contains the
		///     event data.
		/// </param>
		protected override void OnMouseUp(MouseEventArgs e)
        {
            if (DisplayTraces.Count == 0) return;
            var point = new Point(e.X, e.Y);

            if (DrawMaxSign)
            {
                if (!_isMaxWindowDetectRectValid)
                {
                    UpdateMaxWindowDectectionRect();
                }
                
                // A release inside the icon area is consumed by the zoom toggle and never reaches
                // the drawn elements.
                if (_maxWindowRect.Contains(point))
                {
                    HandleTraceDisplayMinMaxIconClicked();
                    return;
                }
            }

			DrawableRepository.OfType<IUIElement>().ForEach(c => c.OnMouseUp(e));
		}
        #endregion

        #region Paint event 

		/// <summary>
		///     Raises the <see cref="E:System.Windows.Forms.Control.PaintBackground" />
		///     event.
		/// </summary>
		/// <param name="e">
		///     A <see cref="T:System.Windows.Forms.PaintEventArgs" /> that contains the
		///     event data.
		/// </param>
		protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

		/// <summary>
		///     Raises the <see cref="E:System.Windows.Forms.Control.Paint" /> event.
		/// </summary>
		/// <param name="e">
		///     A <see cref="T:System.Windows.Forms.PaintEventArgs" /> that contains the
		///     event data.
		/// </param>
		protected override void OnPaint(PaintEventArgs e)
        {
            RenderAllUiElments(e);
        }

		/// <summary>
		///     Raises the <see cref="E:System.Windows.Forms.Control.Resize" /> event.
		/// </summary>
		/// <param name="e">
		///     An <see cref="T:System.EventArgs" /> that contains the event data.
		/// </param>
		protected override void OnResize(EventArgs e)
        {
            // The bitmaps are recreated only when the size really changes and is not zero, so
            // repeated layout passes cost nothing.
            if (Width == 0 | Height == 0) return;
            if (_lastWidth == Width && _lastHeight == Height)
            {
                return;
            }


            _lastWidth = Width;
            _lastHeight = Height;
            if (OffBitmap != null)
            {
                OffBitmap.Dispose();
                OffGx.Dispose();
            }
            // OffGx must exist before painting; RenderAllUiElments draws nothing while it is null.
            OffBitmap = new Bitmap(Width, Height);
            OffGx = Graphics.FromImage(OffBitmap);

            ResizeTraceElementsAction.Invoke();
            RepaintGraphics();
            base.OnResize(e);

            // Runs after base.OnResize so the detection area uses the new graticule frame.
            UpdateMaxWindowDectectionRect();
        }

    	/// <summary>
    	///     Repaints the graphics.
    	/// </summary>
    	private void RepaintGraphics()
        {
        }
        #endregion
        #region Event Handlers

		/// <summary>
		/// Colors the scheme color scheme changed.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
		[CrossThreadMethod]
        protected override void ColorSchemeColorSchemeChanged(object sender, EventArgs e)
        {
            base.ColorSchemeColorSchemeChanged(sender, e);
            RepaintGraphics();
            Invalidate();
        }
        #endregion

        #region Text Margin Property changed handling
		/// <summary>
		///     Called when [text update].
		/// </summary>
		[CrossThreadMethod]
        protected override void OnTextUpdate()
        {
            base.OnTextUpdate();
            if (DisplayTraces == null) return;
            var topMargin = IsTopTextStripVisible ? TopTextMargin : 0;
            var bottomMargin = IsBottomTextStripVisible ? BottomTextMargin : 0;

            DisplayTraces.ForEach(t =>
            {
                var gradicule = t.Gradicule;
                gradicule.TopMargin = topMargin;
                gradicule.BottomMargin = bottomMargin;
            });
            RepaintGraphics();
            Invalidate();
        }

		/// <summary>
		///     Called when [text update].
		/// </summary>
		[CrossThreadMethod]
        protected override void OnTextOnOff()
        {
            base.OnTextOnOff();
            NotifyLayoutChanged(GetLayoutContrains());
            RepaintGraphics();
        }
        #endregion

        #region Event Subscribers
		/// <summary>
		///     Renders the mock.
		/// </summary>
		/// <param name="graphics">The graphics.</param>
        private void RenderMock(Graphics graphics)
        {
            graphics.Clear(BackColor);
            graphics.DrawRectangle(new Pen(Color.Black, 3), ClientRectangle);
        }
        #endregion

        #region Control of Display Traces
		/// <summary>
		///     Updates the display traces.
		/// </summary>
		internal void UpdateDisplayTraces()
        {
            DisplayTraces = DrawableRepository.OfType<ITrace>().ToList();
            var topMargin = IsTopTextStripVisible ? TopTextMargin : 0;
            var bottomMargin = IsBottomTextStripVisible ? BottomTextMargin : 0;

            DisplayTraces.ForEach(t =>
            {
                var gradicule = t.Gradicule;
                gradicule.TopMargin = topMargin;
                gradicule.BottomMargin = bottomMargin;
            });

            if (DisplayTraces.Count > 0)
            {
                if (IsMinLayout)
                {
                    // In the minimum layout, a window with one trace has nothing to zoom and shows
                    // no icon; several traces get the maximize icon.
                    if (DisplayTraces.Count == 1)
                    {
                        DrawMaxSign = false;
                        MinMaxIcon = MinMaxIocnState.None;
                    }
                    else
                    {
                        DrawMaxSign = true;
                        MinMaxIcon = MinMaxIocnState.Maximized;
                    }
                }

                // Flags every graticule so the next paint clears the buffer and draws the new
                // overlay.
                RenderBackgroundForNumberOfTraceChanged(DisplayTraces, OffGx);
                WindowActiveTrace = DisplayTraces.FirstOrDefault(trace => trace.IsActive) ?? DisplayTraces[0];
            }
        }
		/// <summary>
		///     Adds the specified item.
		/// </summary>
		/// <param name="item">The item.</param>
		public override void Add(IDrawable item)
        {
		    var uiElement = item as IUIElement;
            if (item is IUIElement) uiElement.Resize(Size);
			base.Add(item);

		    var trace = item as ITrace;
            if (trace == null) return;
		    // A trace that is active when added becomes the zoom target; until one is, the
		    // first added trace stands in for ShowSingleTraceForZoomWindow.
		    if (trace.IsActive || _lastActiveTraceForZoomWindow == null) _lastActiveTraceForZoomWindow = trace;
		}

		/// <summary>
		///     Shows the single trace for zoom window.
		/// </summary>
		public void ShowSingleTraceForZoomWindow()
        {
            // Replaces the list with the one remembered trace. ShowAllTraceForZoomWindow only
            // makes the listed traces visible, so the full list has to come back through
            // UpdateDisplayTraces.
            DisplayTraces.Clear();
            DisplayTraces.Add(_lastActiveTraceForZoomWindow);
            _lastActiveTraceForZoomWindow.Visible = true;
        }

		/// <summary>
		///     Back to multiple traces when exit zoom window.
		/// </summary>
		public void ShowAllTraceForZoomWindow()
        {
            DisplayTraces.ForEach(c => c.Visible = true);
        }
        #endregion

        #region Private fields
		/// <summary>
		/// Last active trace when we enter zoom window
		/// </summary>
		private ITrace _lastActiveTraceForZoomWindow;

		/// <summary>
		/// Flag indicating the min max icon changed and the background has to be redrawn.
		/// </summary>
        private bool _iconUpdated;
		#endregion

		#region Designer generated codes

		/// <summary>
		///     Required designer variable.
		/// </summary>
		private IContainer components = null;

		/// <summary>
		///     Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">
		///     true if managed resources should be
		///     disposed; otherwise, false.
		/// </param>
		protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

		/// <summary>
		///     Required method for Designer support - do not modify
		///     the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
        {
            components = new Container();
        }
		#endregion
	}
}
