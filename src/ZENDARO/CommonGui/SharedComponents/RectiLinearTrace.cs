/*
 * Implements a trace view that draws either a rectangular grid, with value annotations, a
 * reference-line mark, the trace, markers and limit lines, or a polar or Smith grid built in a
 * -1..1 circular scaler. Scaling changes, colour-scheme changes and resizes invalidate the graph
 * and rebuild the drawing spec. RepaintGraph then redraws the background bitmap under the
 * scaling's buffer lock and rescales the trace. OnRender draws the trace through a delegate chosen
 * by graph group and limit-line state, then markers, then limit lines. Upper and lower limit
 * segments are kept sorted by start X, and adjoining segments are joined by link segments. The
 * mouse down and up handlers use the marker controller, which exists only after MarkerCollection
 * has been set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ZENDARO.CommonGui.SharedComponents;
using ZENDARO.Common;
using static ZENDARO.Common.Terminator;
using ZENDARO.Gui.SharedComponents.Components.CicularTrace;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaGui.View;

using Color = System.Drawing.Color;
using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;
using StringFormat = System.Drawing.StringFormat;
using StringFormatFlags = System.Drawing.StringFormatFlags;

namespace ZENDARO.CommonGui.SharedComponents
{
	public partial class RectiLinearTrace : UIElement, IAnnotation, ZENDARO.VnaGui.View.IAnnotation, IGradiculecs, ZENDARO.VnaGui.View.IGradiculecs, ITrace, ITransformable, IUIElement, ITouchCallback, ICursor, IRectiLinearTrace, ICircularGradiculecs, ZENDARO.VnaGui.View.ITouchControl, ZENDARO.VnaGui.View.IDisplayLimitLineController, ZENDARO.VnaGui.View.IDisplayPropertyStepChange, IMouseEventsHandler
	{
		/// <summary>
		/// Annotation colour shared by both Foreground setters; each assignment also replaces the
		/// annotation brush.
		/// </summary>
		private Color _annotationForeground = Color.White;
		/// <summary>
		/// Set true when ResizeGradicule applies a new size; read back only through BitmapInvalid.
		/// </summary>
		private bool _bitmapInvalid = true;
		private bool _graphInvalid = true;
		/// <summary>
		/// Guards only _isTraceSyncWithScaling, which is read and written from more than one
		/// thread.
		/// </summary>
		private readonly object _syncLock = new object();
		/// <summary>
		/// Cleared on resize and on every scaling property change except DataPoint.
		/// </summary>
		private bool _isTraceSyncWithScaling;
		private Pen _gridLinePen;
		private Color _gridLineColor = Color.FromArgb(120, 120, 120);
		private Pen _outerFramePen;
		private Color _outerFrameColor = Color.FromArgb(248, 0, 0);
		/// <summary>
		/// Rebuilt at the start of each RepaintGraph; the non-lost annotations read their values
		/// from the horizontal lines, so annotations need a repaint to have run first.
		/// </summary>
		private IList<LineDp> _horizontalLines;
		private IList<LineDp> _verticalLines;
		private Line _referenceLine;
		/// <summary>
		/// Pixel size of the white triangles that mark the ends of the reference line.
		/// </summary>
		private int triangleWidth = 10;
		private int triangleHalfHeight = 5;
		private bool _showMarkers = true;
		private bool _showTrace = true;
		private bool _isPendingForTraceActive;
		/// <summary>
		/// Starts with 251 points; ValidateTraceResource rebuilds the array only when it has been
		/// set to null.
		/// </summary>
		private Point[] _tracePoints = new Point[251];
		/// <summary>
		/// Draw strategies swapped at run time; the trace one is rebound by UpdateDrawDelegate
		/// whenever ShowLimitLines changes.
		/// </summary>
		private Action<Graphics, Graphics> _drawBackGroundDelegate;
		private Action _doUpdateDelegate;
		private Action<Graphics> _drawTraceDelegate;
		private IFinalData _finalData;
		private GraphTypeGroup _graphGroup;
		private IMarkerState _markerController;
		private MarkerLockedState _markerLockedState;
		private MarkerNormalState _markerNormalState;
		private IScaling _scaling;
		private Pen _cursorPen;
		private bool _graphTypeChange;
		private bool _showLimitLines;
		private CircularGraphType _circularGraph;
		private Decimator _decimator;
		private bool _isDownSamplingOn;
		/// <summary>
		/// Grid scaler over the logical square -1..1 on both axes, fitted to PlotRectangle.
		/// </summary>
		private CircularTraceScaler _circularScaling;
		private ImpedanceCircle _boundaryCircle;
		private CircularGradicule _circularGradicule;
		/// <summary>
		/// Screen ends of the horizontal axis of the circular grid, from logical (-1,0) to (1,0).
		/// </summary>
		private readonly Point[] _horizontalScreenPoints = new Point[2];
		/// <summary>
		/// Grid frame captured at the start of each limit-line draw and handed to every segment and
		/// to the result box.
		/// </summary>
		private Rectangle _frame;
		/// <summary>
		/// Each key is the later segment of an adjoining pair, and its value is the vertical link
		/// segment drawn between the two.
		/// </summary>
		private Dictionary<ZENDARO.VnaGui.View.IDisplayLimitLine, ZENDARO.VnaGui.View.IDisplayLimitLine> _upperLinkSegments;
		private Dictionary<ZENDARO.VnaGui.View.IDisplayLimitLine, ZENDARO.VnaGui.View.IDisplayLimitLine> _lowerLinkSegments;
		/// <summary>
		/// When false, mouse up no longer toggles the limit test result box.
		/// </summary>
		private bool _limitLineTouchEnabled = true;

		/// <summary>
		/// Delegates are set first so later property setters can use them. The private Foreground
		/// setter stores the colour as the annotation colour and brush. The collection names "U"
		/// and "L" appear in the pass/fail message.
		/// </summary>
		public RectiLinearTrace(string name, Color color)
		{
			SetDefaultDelegates();
			Foreground = color;
			Name = name;
			LineWidth = 1;
			Gradicule.Background = Color.Black;
			LimitLineTestResult = new LimitLineTestResult();
			UpperLimits = new DisplayLimitLineCollection{Name = "U"};
			LowerLimits = new DisplayLimitLineCollection{Name = "L"};

			// Installs the full-resolution scaling delegates.
			IsDownSamplingOn = false;
			_upperLinkSegments = new Dictionary<ZENDARO.VnaGui.View.IDisplayLimitLine, ZENDARO.VnaGui.View.IDisplayLimitLine>();
			_lowerLinkSegments = new Dictionary<ZENDARO.VnaGui.View.IDisplayLimitLine, ZENDARO.VnaGui.View.IDisplayLimitLine>();
		}

		/// <summary>
		/// Builds the same state as the other constructor and then adds one upper and one lower
		/// segment from the endpoint values of the given lines.
		/// </summary>
		public RectiLinearTrace(string name, Color color, float? defaulfAmplitude, IDisplayLimitLine lowerLimit, IDisplayLimitLine upperLimit)
		{
			SetDefaultDelegates();

			DefaulfAmplitude = defaulfAmplitude;

			Foreground = color;
			Name = name;
			LineWidth = 1;
			Gradicule.Background = Color.Black;
			LimitLineTestResult = new LimitLineTestResult();
			UpperLimits = new DisplayLimitLineCollection {Name = "U"};
			LowerLimits = new DisplayLimitLineCollection { Name = "L" };

			// The link dictionaries must exist before AddLimitLine, because consolidation clears
			// and fills them.
			_upperLinkSegments = new Dictionary<IDisplayLimitLine, IDisplayLimitLine>();
			_lowerLinkSegments = new Dictionary<IDisplayLimitLine, IDisplayLimitLine>();

			// Upper goes first, but each call only consolidates its own collection, so the order
			// has no effect on the result.
			AddLimitLine((float)upperLimit.X1.Value, (float)upperLimit.X2.Value, (float)upperLimit.Y1.Value, (float)upperLimit.Y2.Value, LimitTestType.Upper);
			AddLimitLine((float)lowerLimit.X1.Value, (float)lowerLimit.X2.Value, (float)lowerLimit.Y1.Value, (float)lowerLimit.Y2.Value, LimitTestType.Lower);

			IsDownSamplingOn = false;
		}


		public float? DefaulfAmplitude { get; set; }

		/// <summary>
		/// The trace serves as its own annotation, cursor, gradicule and limit-line controller;
		/// these properties just return this under the interface type.
		/// </summary>
		public IAnnotation Annotation
		{
			get { return this; }
		}

		internal ITrace ParentTrace { get; set; }

		protected ICursor Cursor
		{
			get { return this; }
		}


		private RectiLinearTrace Trace
		{
			get { return this; }
		}

		public bool IsOutsideGradiculeFrame { get; set; }

		#region IAnnotation Members

		/// <summary>
		/// Hides the base Foreground: it changes only the annotation colour and brush, and leaves
		/// base.Foreground, which the colour scheme uses for the trace pen, unchanged.
		/// </summary>
		private new Color Foreground
		{
			get { return _annotationForeground; }
			set
			{
				_annotationForeground = value;
				Annotation.Brush = new SolidBrush(value);
			}
		}

		/// <summary>
		/// A new font changes the annotation layout, so the graph is marked invalid.
		/// </summary>
		System.Drawing.Font ZENDARO.VnaGui.View.IAnnotation.Font
		{
			get { return Font; }
			set
			{
				Font = value;
				GraphInvalid = true;
			}
		}

		/// <summary>
		/// Same effect as the private Foreground setter, plus invalidating the graph so the
		/// annotations are redrawn.
		/// </summary>
		Color ZENDARO.VnaGui.View.IAnnotation.Foreground
		{
			get { return _annotationForeground; }
			set
			{
				_annotationForeground = value;
				Annotation.Brush = new SolidBrush(value);
				GraphInvalid = true;
			}
		}

		bool ZENDARO.VnaGui.View.IAnnotation.IsAnnotationAtLeft { get; set; }

		StringFormat ZENDARO.VnaGui.View.IAnnotation.StringFormat { get; set; }

		Brush IAnnotation.Brush { get; set; }

		/// <summary>
		/// Assignments through this interface are ignored; only the public Scaling setter replaces
		/// the scaling.
		/// </summary>
		IScaling ITransformable.Scaling
		{
			get { return Scaling; }
			set { }
		}

		/// <summary>
		/// Counts the decimal places needed to make value integral. For example, 2.375 gives 3 and 40
		/// gives 0.
		/// </summary>
		public static int GetNumberOfFractionDigits(decimal value)
		{
			// Uses multiply-and-round rather than string parsing, so trailing zeros in the decimal
			// do not count.
			int digits = 0;
			// 10^digits is computed in double and cast to decimal. The loop itself has no upper
			// bound, and ToNonLostMeasurementAnnotations clamps the result to 15.
			while (value * (decimal)Math.Pow(10d, digits) != Math.Round(value * (decimal)Math.Pow(10d, digits)))
			{
				digits++;
			}
			return digits;
		}

		/// <summary>
		/// Chooses the format from the source's scaling, but always reads this trace's own
		/// horizontal lines.
		/// </summary>
		public IEnumerable<string> ToAnnotationList(IAnnotation source)
		{
			if (!source.Scaling.IsLostType)
			{
				return ToNonLostMeasurementAnnotations(_horizontalLines);
			}
			return ToLostMeasurementAnnotations();
		}

		/// <summary>
		/// Labels run from the negated top value upward in steps of the scale per division.
		/// Example: top 10 and 5 per division give -10, -5, 0, and so on.
		/// </summary>
		public IEnumerable<string> ToLostMeasurementAnnotations()
		{
			double topValue = -Scaling.GetTopValue();
			// Left annotations get NumberOfDivison+1 labels and right ones one fewer. Example: 10
			// divisions give 11 labels on the left and 10 on the right.
			int numDiv = Annotation.IsAnnotationAtLeft ? Scaling.NumberOfDivison : Scaling.NumberOfDivison - 1;
			for (int i = 0; i <= numDiv; i++)
			{
				string text = GradiculesExtensions.ToEngineeringNotation(Convert.ToDouble(topValue));
				yield return text;
				topValue += Scaling.GetScalePerDivision();
			}
		}

		/// <summary>
		/// Gives one label per horizontal grid line, so the list must hold at least numDiv+1 lines
		/// or indexing throws.
		/// </summary>
		public IEnumerable<string> ToNonLostMeasurementAnnotations(IList<LineDp> horizontalLines)
		{
			var annotations = new List<string>();
			int numDiv = Annotation.IsAnnotationAtLeft ? Scaling.NumberOfDivison : Scaling.NumberOfDivison - 1;
			for (int i = 0; i <= numDiv; i++)
			{
				var formatter = new FormatStateController { ShowPrefix = Scaling.ShowPrefix };
				// Rounding each value to its own digit count removes binary noise without padding.
				// Example: 0.5 keeps one decimal and 20 keeps none.
				int fractionDigits = GetNumberOfFractionDigits(horizontalLines[i].p1.Y);
				if (fractionDigits > 15)
				{
					fractionDigits = 15;
				}
				// The cap keeps Math.Round within its allowed decimals for values whose expansion
				// is very long.
				decimal value = Math.Round(horizontalLines[i].p1.Y, fractionDigits);
				annotations.Add(formatter.FormatString((double)value));
			}
			return annotations;
		}

		/// <summary>
		/// Pairs label i with horizontal line i and places it at logical X 0 on that line's Y; the
		/// first label is consumed but never drawn.
		/// </summary>
		public void Draw(IAnnotation source, Graphics graphics, int xOffset, float yOffset)
		{
			List<LineDp> lines = _horizontalLines.ToList();
			int index = 0;
			using (Brush fillBrush = new SolidBrush(source.FillColor))
			{
				// The index still advances on the skipped label, so the remaining labels stay
				// aligned with their lines.
				bool skipFirst = true;
				foreach (string text in ToAnnotationList(Annotation))
				{
					if (!skipFirst)
					{
						Point position = source.Scaling.ToScreenPosition(0m, lines[index].p1.Y);
						graphics.DrawStringOpaque(source.Scaling, text, source.Font, source.Brush, position, source.StringFormat, xOffset, -(int)yOffset, fillBrush);
					}
					else
					{
						skipFirst = false;
					}
					index++;
				}
			}
		}

		/// <summary>
		/// Outside the frame, text is right-aligned and shifted 5 px left. Inside, it is shifted 10
		/// px right and by the font size less 2 vertically. Example: a 10 pt font gives an 8 px
		/// shift, passed negated to DrawStringOpaque.
		/// </summary>
		void IAnnotation.OnRender(Graphics graphics)
		{
			if (!AnnotationResourcesValid())
			{
				return;
			}

			// These offsets match the Far and Near alignments chosen in AnnotationResourcesValid.
			int xOffset = IsOutsideGradiculeFrame ? -5 : 10;
			float yOffset = IsOutsideGradiculeFrame ? 0f : Font.Size - 2f;
			Draw(Annotation, graphics, xOffset, yOffset);
		}

		/// <summary>
		/// Fills in a missing font (Arial 10), string format or brush, and always returns true.
		/// </summary>
		private bool AnnotationResourcesValid()
		{
			if (Font == null)
			{
				Font = new System.Drawing.Font("Arial", 10f, FontStyle.Regular);
			}

			// The alignment applies only when the format is first created, so a later change to
			// IsOutsideGradiculeFrame does not realign an existing format.
			StringAlignment alignment = IsOutsideGradiculeFrame ? StringAlignment.Far : StringAlignment.Near;
			if (Annotation.StringFormat == null)
			{
				Annotation.StringFormat = new StringFormat { Alignment = alignment, FormatFlags = StringFormatFlags.NoClip };
			}

			if (Annotation.Brush == null)
			{
				Annotation.Brush = new SolidBrush(Annotation.Foreground);
			}

			return true;
		}

		Color IAnnotation.FillColor { get; set; }

		#endregion

		int ICursor.StartIndex { get; set; }

		int ICursor.StopIndex { get; set; }

		#region ICursor Members

		/// <summary>
		/// Each assignment subscribes ScalingPropertyChanged to the new scaling's PropertyChanged;
		/// value must not be null.
		/// </summary>
		public IScaling Scaling
		{
			get { return _scaling; }
			set
			{
				_scaling = value;
				_scaling.PropertyChanged += ScalingPropertyChanged;
			}
		}

		public bool ShowMarkers
		{
			get { return _showMarkers; }
			set { _showMarkers = value; }
		}

		public bool ShowTrace
		{
			get { return _showTrace; }
			set { _showTrace = value; }
		}

		/// <summary>
		/// Repeated assignments of the same value return early, so the draw delegate is rebuilt
		/// only on a real change.
		/// </summary>
		public bool ShowLimitLines
		{
			get { return _showLimitLines; }
			set
			{
				if (_showLimitLines == value)
				{
					return;
				}

				_showLimitLines = value;
				UpdateDrawDelegate(_graphGroup, _showLimitLines);
			}
		}

		public Point[] TracePoints
		{
			get { return _tracePoints; }
			set { _tracePoints = value; }
		}

		/// <summary>
		/// Detaches from the previous scheme before attaching to the new one, so only one scheme
		/// drives the colours; value must not be null.
		/// </summary>
		public override ZENDARO.VnaGui.View.IColorScheme ColorScheme
		{
			get
			{
				return base.ColorScheme;
			}
			set
			{
				if (base.ColorScheme != null)
				{
					base.ColorScheme.ColorSchemeChanged -= ValueColorSchemeChanged;
				}
				base.ColorScheme = value;
				// The handler is only attached here. Colours change on the next
				// ColorSchemeChanged, not at assignment.
				base.ColorScheme.ColorSchemeChanged += ValueColorSchemeChanged;
			}
		}

		public IGradiculecs Gradicule
		{
			get { return this; }
			set { }
		}

		public bool IsActive
		{
			get;
			set;
		}


		public ZENDARO.VnaGui.View.IDisplayLimitLineController LimitLineController
		{
			get { return this; }
		}

		public int LineWidth
		{
			get;
			set;
		}

		public Action<string, object> TouchCallBack { get; set; }


		/// <summary>
		/// Builds new normal and locked marker states and a controller around them. The value must
		/// also implement ITouchControl. Scaling and ParentTrace are read now, so set them first.
		/// </summary>
		public ZENDARO.VnaGui.View.IDisplayMarkerCollection MarkerCollection
		{
			get
			{
				return _markerNormalState.MarkerCollection;
			}
			set
			{
				// Each assignment replaces the controller that the mouse handlers and OnRender
				// use.
				_markerNormalState = new MarkerNormalState(_scaling)
				{
					MarkerCollection = value
				};
				_markerNormalState.Touched += MarkerNormalStateTouched;
				_markerNormalState.ParentTrace = ParentTrace;
				_markerLockedState = new MarkerLockedState(_scaling) {MarkerCollection = value};
				_markerController = new MarkerController(_markerNormalState, _markerLockedState, (ZENDARO.VnaGui.View.ITouchControl)value);
			}
		}

		/// <summary>
		/// Ensures a normal marker state exists, so the MarkerCollection getter does not
		/// dereference null once data has been assigned.
		/// </summary>
		public ZENDARO.VnaGui.View.IFinalData ViewFinalData
		{
			get
			{
				return _finalData;
			}
			set
			{
				if (_markerNormalState == null)
				{
					_markerNormalState = new MarkerNormalState(Scaling);
				}

				_finalData = value;
			}
		}

		/// <summary>
		/// Applies the scheme's colour map to the trace pen, background, grid, frame, annotations,
		/// markers and cursor, disposing each old pen or brush before replacing it. The Daytime
		/// scheme then swaps in thicker pens and black bold marker readings.
		/// </summary>
		private void ValueColorSchemeChanged(object sender, EventArgs e)
		{
			var colorScheme = (ZENDARO.VnaGui.View.IColorScheme)sender;
			var colorMap = colorScheme.BasicColorSchemeEntries;
			// GetLiveTraceColor keeps the trace's own colour when the map's live-trace entry is
			// Yellow.
			ForegroundPen.Color = GetLiveTraceColor(base.Foreground, colorMap[ColorSchemEnum.LiveTraceColor]);
			ForegroundPen.Width = 1;
			Background = colorMap[ColorSchemEnum.BackgroundColor];
			// The gradicule Background setter also sets the annotation fill colour used behind
			// label text.
			Gradicule.Background = colorMap[ColorSchemEnum.BackgroundColor];
			Gradicule.GridLineColor = colorMap[ColorSchemEnum.GradiculesColor];
			Gradicule.OuterFrameColor = colorMap[ColorSchemEnum.ActiveFrameColor];
			// Must follow GridLineColor, because that setter also writes the annotation colour;
			// reversing the two lines would draw annotations in the grid colour.
			Annotation.Foreground = colorMap[ColorSchemEnum.AnnotationColor];

			// Old marker drawing resources are disposed before new ones are assigned, so repeated
			// scheme changes do not keep old GDI objects alive.
			if (DrawableMarker.MarkerPen != null)
			{
				DrawableMarker.MarkerPen.Dispose();
			}

			if (DrawableMarker.MarkerBrush != null)
			{
				DrawableMarker.MarkerBrush.Dispose();
			}

			if (DrawableMarker.MarkerReadingBrush != null)
			{
				DrawableMarker.MarkerReadingBrush.Dispose();
			}

			DrawableMarker.MarkerPen = new Pen(colorMap[ColorSchemEnum.MarkerThinLineColor]);
			DrawableMarker.MarkerBrush = new SolidBrush(colorMap[ColorSchemEnum.MarkerFrameColor]);
			DrawableMarker.MarkerReadingBrush = new SolidBrush(Color.FromArgb(0,255, 0));
			DrawableMarker.IsMarkerReadingBold = false;

			if (Cursor.CursorPen != null)
			{
				Cursor.CursorPen.Dispose();
			}
			Cursor.CursorPen = new Pen(colorMap[ColorSchemEnum.CursorColor]);

			if (Gradicule.OuterFramePen != null)
			{
				Gradicule.OuterFramePen.Dispose();
			}
			// Replaces the 2 px pen created by the OuterFrameColor setter with a default-width
			// pen; Daytime widens it again to 2.
			Gradicule.OuterFramePen = new Pen(colorMap[ColorSchemEnum.ActiveFrameColor]);
			// Daytime rebuilds the cursor, frame and reading resources already set above,
			// disposing them again first.
			if (colorScheme.CurrenColorScheme == GuiEnum.ColorScheme.Daytime)
			{
				ForegroundPen.Color = GetLiveTraceColor(base.Foreground, colorMap[ColorSchemEnum.LiveTraceColor]);
				ForegroundPen.Width = 2;

				if (Cursor.CursorPen != null)
				{
					Cursor.CursorPen.Dispose();
				}
				Cursor.CursorPen = new Pen(colorMap[ColorSchemEnum.CursorColor], 3);

				if (Gradicule.OuterFramePen != null)
				{
					Gradicule.OuterFramePen.Dispose();
				}
				Gradicule.OuterFramePen = new Pen(colorMap[ColorSchemEnum.ActiveFrameColor], 2);

				if (DrawableMarker.MarkerReadingBrush != null)
				{
					DrawableMarker.MarkerReadingBrush.Dispose();
				}
				DrawableMarker.MarkerReadingBrush = new SolidBrush(Color.FromArgb(0, 0, 0));
				DrawableMarker.IsMarkerReadingBold = true;
			}

			GraphInvalid = true;
		}

		#endregion

		/// <summary>
		/// Runs the limit-line handler first, then marker handling, and raises
		/// OnToggleFullSpanLimitLine on every press.
		/// </summary>
		public override void OnMouseDown(MouseEventArgs e)
		{
			((IMouseEventsHandler)this).OnMouseDown(e);
			_markerController.OnMouseDown(e);
			// The event is raised only when at least one handler is attached.
			if (OnToggleFullSpanLimitLine != null)
			{
				OnToggleFullSpanLimitLine(this, EventArgs.Empty);
			}
		}

		public override void OnMouseDoubleClicked(MouseEventArgs e)
		{
			_markerController.OnMouseDoubleClicked(e);
		}

		public override void OnMouseMove(MouseEventArgs e)
		{
			((IMouseEventsHandler)this).OnMouseMove(e);
			// Mouse moves are ignored until the marker collection has made the marker controller.
			if (_markerController == null)
			{
				return;
			}

			_markerController.OnMouseMove(e);
		}

		public override void OnMouseUp(MouseEventArgs e)
		{
			((IMouseEventsHandler)this).OnMouseUp(e);
			_markerController.OnMouseUp(e);
		}

		/// <summary>
		/// Holds the scaling's buffer lock so the background is not drawn while the scaling data is
		/// being changed.
		/// </summary>
		public void RenderBackground(Graphics graphics, Graphics backgroundGraphics)
		{
			lock (Scaling.BufferLock)
			{
				_drawBackGroundDelegate(graphics, backgroundGraphics);
			}
		}

		/// <summary>
		/// The context is not used; ResetInner does the reset.
		/// </summary>
		public void Reset(ITraceContext context)
		{
			this.ResetInner();
		}

		/// <summary>
		/// Draw order decides layering: trace at the bottom, then markers, then limit lines and the
		/// pass/fail box on top.
		/// </summary>
		protected override void OnRender(Graphics graphics)
		{
			if (ValidateTraceResource() && ShowTrace)
			{
				DrawTrace(graphics);
			}

			if (ShowMarkers && _markerController != null)
			{
				_markerController.Render(graphics);
			}

			if (ShowLimitLines)
			{
				OnDrawLimitLines(graphics);
			}
		}

		private void DrawTrace(Graphics graphics)
		{
			_drawTraceDelegate(graphics);
		}

		/// <summary>
		/// Marks the trace out of sync, resizes the grid, which rebuilds the drawing spec, flags
		/// the scaling as resized, resets the point count and resizes the limit lines.
		/// </summary>
		protected override void OnResize(Size size)
		{
			IsTraceSyncWithScaling = false;
			Gradicule.OnResize(size);
			Scaling.IsResized = true;
			this.SetDataPoints(Scaling.DataPoint);

			this.LimitResize();
		}

		private void MarkerNormalStateTouched(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Returns false until final data with real values exists, which suppresses the trace draw
		/// but not markers or limits.
		/// </summary>
		protected bool ValidateTraceResource()
		{
			if (ViewFinalData == null)
				return false;

			if (ViewFinalData.RealValues == null)
				return false;

			// A null point array is refilled with DataPoint points at (i, 200) as a flat
			// placeholder line.
			if (TracePoints == null)
			{
				TracePoints = new Point[Scaling.DataPoint];
				Enumerable.Range(0, Scaling.DataPoint).ForEach(i => TracePoints[i] = new Point(i, 200));
			}

			return true;
		}

		/// <summary>
		/// Any scaling change invalidates the graph, rebuilds the drawing spec from the current
		/// size and resizes the limit lines.
		/// </summary>
		private void ScalingPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            GraphInvalid = true;
			UpdateDrawSpec(new Size(width, Height));

			this.LimitResize();

			// A DataPoint-only change keeps the trace marked as in sync with the scaling.
			if (!e.PropertyName.Equals("DataPoint"))
			{
				IsTraceSyncWithScaling = false;
			}
		}

		/// <summary>
		/// Color equality in System.Drawing also compares the named-colour state, so only the named
		/// Yellow matches, not an ARGB value with the same channels.
		/// </summary>
		private Color GetLiveTraceColor(Color traceColor, Color colorSchemeColor)
		{
			if (colorSchemeColor == Color.Yellow)
				return traceColor;

			return colorSchemeColor;
		}

		#region ICursor Members

		/// <summary>
		/// Created lazily as a 2 px lime pen when no pen has been assigned.
		/// </summary>
		Pen ICursor.CursorPen
		{
			get
			{
				if (_cursorPen == null)
				{
					_cursorPen = new Pen(Color.Lime, 2);
				}
				return _cursorPen;
			}
			set { _cursorPen = value; }
		}


		#endregion

		/// <summary>
		/// Runs only the field initializers. No delegates, limit collections or result object are
		/// created.
		/// </summary>
		protected RectiLinearTrace()
		{
			
		}

		public GraphTypeGroup GraphGroup
		{
			get { return _graphGroup; }
		}

		/// <summary>
		/// Polar and circular groups always draw through the circular graph, whatever the
		/// limit-line state. Otherwise the limit-line aware overload is used only while limit lines
		/// are shown.
		/// </summary>
		private void UpdateDrawDelegate(GraphTypeGroup graphGroup, bool showLimitLine)
		{
			// _circularGraph must be set before a polar or circular group reaches this branch,
			// because its method is bound here.
			if ((graphGroup == GraphTypeGroup.Polar) || graphGroup.IsCircular())
			{
				_drawTraceDelegate = _circularGraph.DrawCircularTrace;
				return;
			}

			if (showLimitLine)
			{
				_drawTraceDelegate = (g) => this.Draw(LimitLineController, g, ForegroundPen);
				return;
			}
	
			_drawTraceDelegate = (g) => this.Draw(g, ForegroundPen);

		}

		public bool GraphTypeChange
		{
			get { return _graphTypeChange; }
			set { _graphTypeChange = value; }
		}

		/// <summary>
		/// Swaps both trace scaling delegates: decimated data indexed from 0, or raw final data
		/// over the cursor's start and stop indexes.
		/// </summary>
		public bool IsDownSamplingOn
		{
			get { return _isDownSamplingOn; }
			set
			{
				_isDownSamplingOn = value;
				if (_isDownSamplingOn)
				{
					// Decimated points start at 0, so the cursor's StartIndex is passed as the
					// offset back into full-resolution positions.
					ScaleTracePointsDelegate = () =>
					{
						try
						{
							// These three exception types come from the buffer changing during the
							// read; each is logged and that frame's rescale is dropped.
							var downSampleData = this.DownSampleData(_finalData.StartIndex, _finalData.StopIndex);
							this.ScaleTracePoints(downSampleData, 0, downSampleData.Count() - 1, GraphCursor.StartIndex);
						}
						catch (InvalidOperationException)
						{
							System.Diagnostics.Trace.WriteLine(
								"Got InvalidOperationException in ScaleTracePoints - Due to the timing differences when multiple threads accessing the data buffer - so let go");
						}
						catch (ArgumentOutOfRangeException)
						{
							System.Diagnostics.Trace.WriteLine(
								"Got OutOfRange exception in ScaleTracePoints - Due to the timing differences when multiple threads accessing the data buffer - so let go");
						}
						catch (IndexOutOfRangeException)
						{
							System.Diagnostics.Trace.WriteLine(
								"Got IndexOutOfRange exception in ScaleTracePoints - Due to the timing differences when multiple threads accessing the data buffer - so let go");
						}
					};
					// Does nothing while no decimator is assigned.
					ScaleAllTracePointsDelegate = () =>
					{
						if (Decimator != null)
						{
							var filteredPoints = Decimator.PeformDecimationOnAll(ViewFinalData.RealValues).ToList();
							this.ScaleTracePoints(filteredPoints, 0, filteredPoints.Count() - 1, 0);
						}
					};
				}
				else
				{
					// The cursor indexes are copied from the final data before scaling, so markers
					// and trace use the same span.
					ScaleTracePointsDelegate = () =>
					{
						GraphCursor.StartIndex = this._finalData.StartIndex;
						GraphCursor.StopIndex = this._finalData.StopIndex;
						this.ScaleTracePoints(_finalData.RealValues, _finalData.StartIndex, _finalData.StopIndex, 0);
					};
					// The cursor stop comes from NumPoints, but the scaled range comes from the
					// scaling's DataPoint, so the two should agree.
					ScaleAllTracePointsDelegate = () =>
					{
						GraphCursor.StartIndex = 0;
						GraphCursor.StopIndex = this._finalData.NumPoints - 1;
						this.ScaleTracePoints(_finalData.RealValues, 0, _scaling.DataPoint - 1, 0);
					};
				}
			}
		}

		public ICursor GraphCursor
		{
			get { return this; }
		}

		public int NumOfDecimationPtsPerDataSlot { get; set; }
		public int PointsToProcess { get; set; }

		public Action ScaleTracePointsDelegate { get; set; }
		public Action ScaleAllTracePointsDelegate { get; set; }

		public Decimator Decimator
		{
			get { return _decimator; }
			set { _decimator = value; }
		}

		public void DrawCursor(Graphics graphics)
		{
			Cursor.Draw(graphics);
		}

		#region ICircularGradiculecs Members

		void ICircularGradiculecs.RepaintGraph()
		{
		}

		#endregion

		#region ICircularGradiculecs Members

		void ICircularGradiculecs.RenderBackground(Graphics graphics)
		{
			
		}

		#endregion

		/// <summary>
		/// The unit-radius circle at the origin bounds the -1..1 chart, and Rescale maps it to
		/// screen points.
		/// </summary>
		private void CreateBoundaryCircle()
		{
			_boundaryCircle = new ImpedanceCircle(1, new SupportLibrary.PointF(0, 0));
			_boundaryCircle.Rescale(_circularScaling);
		}

		private void CreateCircularGradicules(Graphics graphics)
		{
			_circularGradicule = new CircularGradicule(IsInverted);
			_circularGradicule.ReScale(_circularScaling, graphics, IsInverted, Annotation.Brush);
		}

		/// <summary>
		/// The grid scaler follows IsInverted, which is set only for the admittance Smith chart.
		/// </summary>
		private void CreateGraticuleScaler(Rectangle plotRect)
		{
			_circularScaling = new CircularTraceScaler(plotRect, -1, 1, -1, 1)
			{
				IsInverted = IsInverted
			};
		}

		/// <summary>
		/// The trace gets its own scaler, which is never inverted, and it is set only when Scaling
		/// is a Scaler.
		/// </summary>
		private void CreateScaler(Rectangle plotRect)
		{
			CreateGraticuleScaler(plotRect);

			var circularScaling = new CircularTraceScaler(plotRect, -1, 1, -1, 1)
			{
				IsInverted = false
			};

			var scaler = Scaling as Scaler;
			if(scaler != null)
			{
				scaler.CirScaler = circularScaling;
			} 
		}

		protected bool IsInverted { get; set; }

		/// <summary>
		/// Builds a centred square of the client height, inset by a fifteenth of the height on each
		/// side. Example: a 600x300 client at (0,0) gives a margin of 20 and a 260 px square at
		/// (170, 20).
		/// </summary>
		private Rectangle PlotRectangle()
		{
			var cliRect = Scaling.DrawSpec.ClientRect;
			// Integer division: heights under 15 give a margin of 0.
			int margin = cliRect.Height /15;
			var rect = new Rectangle(cliRect.Left, cliRect.Top, cliRect.Height, cliRect.Height);
			rect.Inflate(-margin, -margin);
			// Re-centring after Inflate keeps the square in the middle of a wide client rectangle.
			rect.X = cliRect.Left + (cliRect.Width - rect.Width) / 2;
			rect.Y = cliRect.Top + (cliRect.Height - rect.Height) / 2;
			return rect;
		}

		private void DrawCircularGraicule(Graphics graphics)
		{
			_circularGradicule.GridLinePen = Gradicule.GridLinePen;
			_circularGradicule.Render(graphics);
		}

		/// <summary>
		/// The grid pen is shared, so it is switched to dashes only for this line and then set back
		/// to solid.
		/// </summary>
		private void DrawHorizontalLine(Graphics graphics)
		{
			var pen = Gradicule.GridLinePen;
			var point0 = _horizontalScreenPoints[0];
			var point1 = _horizontalScreenPoints[1];
			// Leaving the dash style set would dash every later grid line drawn with the same pen.
			pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
			graphics.DrawLine(pen, point0.X, point0.Y, point1.X, point1.Y);
			pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
		}

		/// <summary>
		/// Widens the shared grid pen to 2 for the boundary and then restores it to 1.
		/// </summary>
		private void DrawOuterCircle(Graphics graphics)
		{
			var pen = Gradicule.GridLinePen;
			pen.Width = 2;
			var points = _boundaryCircle.ScreenPoints;
			graphics.DrawLines(pen,points);
			pen.Width = 1;
		}

		/// <summary>
		/// Must run after the scaler exists, because the points come from _circularScaling.
		/// </summary>
		private void CreateHorizontalLine()
		{
			Point point0 = _circularScaling.ToScreenPoint(-1, 0);
			Point point1 = _circularScaling.ToScreenPoint(1, 0);
			_horizontalScreenPoints[0] = point0;
			_horizontalScreenPoints[1] = point1;
		}

		/// <summary>
		/// The scaler is created first because the boundary, gradicules and axis all map through
		/// it. The circular graph is then flagged to remap its trace points.
		/// </summary>
		private void RescaleAllElements(Graphics graphics)
		{
			CreateScaler(PlotRectangle());
			CreateBoundaryCircle();
			CreateCircularGradicules(graphics);
			CreateHorizontalLine();
			if (_circularGraph != null)
			{
				_circularGraph.IsRescaleCircularScreenPointsPending = true;
			}
		}

		/// <summary>
		/// Recreates only the scalers. Boundary, gradicules and axis are rebuilt on the next
		/// RepaintGraph.
		/// </summary>
		private void ResizeCircularGradicule()
		{
			Rectangle plotRect = PlotRectangle();
			CreateScaler(plotRect);
			if (_circularGraph != null)
			{
				_circularGraph.IsRescaleCircularScreenPointsPending = true;
			}	
		}

		#region IGradiculecs Members


		/// <summary>
		/// Also sets the annotation fill, so opaque labels blend with the background.
		/// </summary>
		Color ZENDARO.VnaGui.View.IGradiculecs.Background
		{
			get { return Background; }
			set
			{
				Background = value;
				Annotation.FillColor = value;
				GraphInvalid = true;
			}
		}

		/// <summary>
		/// A new pen is created each time, and the annotation colour follows the grid colour until
		/// it is set otherwise.
		/// </summary>
		Color ZENDARO.VnaGui.View.IGradiculecs.GridLineColor
		{
			get { return _gridLineColor; }
			set
			{
				_gridLineColor = value;
				Gradicule.GridLinePen = new Pen(value);
				Annotation.Foreground = value;
				GraphInvalid = true;
			}
		}

		/// <summary>
		/// Frame pens made here are 2 px wide.
		/// </summary>
		Color ZENDARO.VnaGui.View.IGradiculecs.OuterFrameColor
		{
			get { return _outerFrameColor; }
			set
			{
				_outerFrameColor = value;
				Gradicule.OuterFramePen = new Pen(value, 2.0f);
				GraphInvalid = true;
			}
		}

		/// <summary>
		/// Created lazily from the current grid colour.
		/// </summary>
		public System.Drawing.Pen GridLinePen
		{
			get { return _gridLinePen ?? (_gridLinePen = new Pen(_gridLineColor)); }
			set
			{
				_gridLinePen = value;
			}
		}

		/// <summary>
		/// Both accessors lock, so the flag is read and written atomically across threads.
		/// </summary>
		public bool IsTraceSyncWithScaling
		{
			get
			{
				lock (_syncLock)
					return _isTraceSyncWithScaling;
			}
			set
			{
				lock (_syncLock)
					_isTraceSyncWithScaling = value;

			}
		}

		public GraticuleType Type
		{
			get;
			set;
		}

		IAnnotation IGradiculecs.Annotation
		{
			get { return Annotation; }
			set { }
		}

		/// <summary>
		/// Created lazily as a 1 px red pen when none has been set.
		/// </summary>
		System.Drawing.Pen IGradiculecs.OuterFramePen
		{
			get { return _outerFramePen ?? (_outerFramePen = new Pen(Color.FromArgb(248, 0, 0))); }
			set { _outerFramePen = value; }
		}

		public bool BitmapInvalid
		{
			get { return _bitmapInvalid; }
			set
			{
				_bitmapInvalid = value;
			}
		}

		public bool GraphInvalid
		{
			get
			{
				return _graphInvalid;
			}
			set
			{
				_graphInvalid = value;
			}
		}

		float IGradiculecs.TopMargin
		{
			get;
			set;
		}

		float IGradiculecs.BottomMargin
		{
			get;
			set;
		}

		/// <summary>
		/// Repaints under the scaling's buffer lock, the same lock RenderBackground and
		/// ResizeGradicule take.
		/// </summary>
		void IGradiculecs.OnRender(Graphics graphics, Graphics backgroundGraphics)
		{
			lock (Scaling.BufferLock)
			{
				RepaintGraph(backgroundGraphics);
			}
		}
		
		
		/// <summary>
		/// A null background surface is ignored. Otherwise grid lines are rebuilt, the drawing spec
		/// is refreshed and the chart type picks the drawing path.
		/// </summary>
		protected virtual void RepaintGraph(Graphics backGraphics)
		{
			if (backGraphics == null)
			{
				return;
			}

			// Built before anything else, because the annotations index these lines.
			_horizontalLines = Gradicule.BuildHorizontalGridLines();
			_verticalLines = Gradicule.BuildVerticalGridLines();
			_referenceLine = Gradicule.BuildReferenceLine();


			// The draw spec must be current before the circular plot rectangle or the screen
			// positions are computed.
			UpdateDrawSpec(new Size(Width, Height));

			// Polar and Smith charts return early. Only the admittance Smith chart is drawn inverted, and
			// these charts skip the rectangular grid, the annotations and the trace rescale.
			if ((GraphGroup == GraphTypeGroup.Polar) || GraphGroup.IsCircular())
			{
				IsInverted = GraphGroup == GraphTypeGroup.SmithChartAdmitance;
				RescaleAllElements(backGraphics);
				DrawOuterCircle(backGraphics);
				DrawCircularGraicule(backGraphics);
				DrawHorizontalLine(backGraphics);
				return;
			}

			// The centre line is erased before the rest is drawn, so it is not left over from the
			// previous layout.
			Gradicule.EraseCenterHorizontalLine(backGraphics, _horizontalLines, Background);
			UpdateBackground(backGraphics);
			DrawGradicules(backGraphics);
			DrawAnnotations(backGraphics);
			if (Scaling.MarkReferenceLine)
			{
				MarkReferenceLine(backGraphics);
			}

			// The trace is rescaled last, after the new drawing spec and grid are in place.
			RescaleTrace();
		}

		protected virtual void RescaleTrace()
		{
			this.ReScaleTrace();
		}

		protected virtual void DrawAnnotations(Graphics backGraphics)
		{
			Annotation.OnRender(backGraphics);
		}

		protected virtual void DrawGradicules(Graphics backGraphics)
		{
			Gradicule.Draw(backGraphics, _horizontalLines, _verticalLines);
		}

		/// <summary>
		/// Draws white triangles pointing in from both ends of the reference line.
		/// </summary>
		private void MarkReferenceLine(Graphics backGraphics)
		{
			if (Scaling.MarkReferenceLine && _referenceLine != null)
			{
				backGraphics.FillLeftTriangle(Scaling, Color.White, _referenceLine.p1, triangleWidth, triangleHalfHeight);
				backGraphics.FillRightTriangle(Scaling, Color.White, _referenceLine.p2, triangleWidth, triangleHalfHeight);
			}
		}

		/// <summary>
		/// Clears only the right-end triangle by redrawing it in the background colour.
		/// </summary>
		public void UnMarkReferenceLine(Graphics backGraphics)
		{
			if (_referenceLine != null)
			{
				backGraphics.FillRightTriangle(Scaling, Background, _referenceLine.p2, triangleWidth, triangleHalfHeight);
			}
		}


		void IGradiculecs.OnResize(Size size)
		{
			ResizeGradicule(size);
		}

		void IGradiculecs.DrawOuterFrame(Graphics graphics, Pen outerFramePen)
		{
			graphics.DrawRectangle(outerFramePen, Scaling.DrawSpec.ClientRect);
		}
		/// <summary>
		/// Does nothing when the size has not changed, so repeated resizes with the same size skip
		/// the rebuild.
		/// </summary>
		protected virtual void ResizeGradicule(Size size)
		{
			// Compares the width field with the Height property; UpdateDrawSpec sets both fields.
			if (width == size.Width && Height == size.Height)
				return;

			lock (Scaling.BufferLock)
			{
				UpdateDrawSpec(size);
				BitmapInvalid = true;
			}

			ResizeCircularGradicule();
			base.OnResize(size);
		}

		/// <summary>
		/// Stores the size, then builds a new drawing spec with the gradicule margins. Scaling must
		/// be a Scaler or the cast throws. The grid frame is set to the new client rectangle.
		/// </summary>
		internal void UpdateDrawSpec(Size size)
		{
			width = size.Width;
			height = size.Height;

			((Scaler) Scaling).DrawSpec = new VnaDrawingSpec(this, Gradicule.TopMargin, Gradicule.BottomMargin);
			((Scaler)Scaling).GradiculeFrame = GetTraceWindowRect();
		}

		protected Rectangle GetTraceWindowRect()
		{
			return Scaling.DrawSpec.ClientRect;
		}

		protected void UpdateBackground(Graphics graphics)
		{
			graphics.FillRectangle(new SolidBrush(Background), new Rectangle(left, top, (width / 5 - 5), height));
		}
		#endregion
		#region IGradiculecs Members


		public bool IsPendingForTraceActive
		{
			get
			{
				return _isPendingForTraceActive;
			}
			set
			{
				_isPendingForTraceActive = value;
			}
		}

		#endregion

		internal ILimitLineTestResult LimitLineTestResult { get; set; }

		public IDisplayLimitLineCollection UpperLimits { get; set; }

		public IDisplayLimitLineCollection LowerLimits { get; set; }

		public IDictionary<ZENDARO.VnaGui.View.IDisplayLimitLine, ZENDARO.VnaGui.View.IDisplayLimitLine> UpperLinkSegments
		{
			get
			{
				return _upperLinkSegments;
			}
		}

		public IDictionary<ZENDARO.VnaGui.View.IDisplayLimitLine, ZENDARO.VnaGui.View.IDisplayLimitLine> LowerLinkSegments
		{
			get
			{
				return _lowerLinkSegments;
			}
		}

	    /// <summary>
	    /// One pixel's worth of value over half the grid height. Example: top 10, bottom -70 and a
	    /// 400 px frame give 80 / 200 = 0.4.
	    /// </summary>
	    public float ProposedStepSize
	    {
            get
            {
                var range = Math.Abs(Scaling.TopValue - Scaling.BottomValue);

                var windowRect = Scaling.GradiculeFrame;

                var pixelsPerHalf = windowRect.Height / 2;

                var ret = range / pixelsPerHalf;

                // Steps are never smaller than 0.01, even for a very narrow range.
                return ret > 0.01f ? ret : 0.01f;
            }

	        private set { }
	    }

		#region IDisplayLimitLineController Members

		ZENDARO.VnaGui.View.IDisplayLimitLine ZENDARO.VnaGui.View.IDisplayLimitLineController.ActiveLimitLine
		{
			get;
			set;
		}

		bool ZENDARO.VnaGui.View.IDisplayLimitLineController.IsOn
		{
			get;
			set;
		}

		bool ZENDARO.VnaGui.View.IDisplayLimitLineController.HasAlarm
		{
			get;
			set;
		}

		bool ZENDARO.VnaGui.View.IDisplayLimitLineController.ShowMessage
		{
			get;
			set;
		}

		public bool SingleLimitMode
		{
			get;
			set;
		}

		public TerminatorType TermType { get; set; }

		public bool UpdateLimitFailedPointsNeeded { get; set; }
		
		public bool EnableTraceFailPointsDraw { get; set; }

		void ZENDARO.VnaGui.View.IDisplayLimitLineController.NotifyScaleTypeChange(ZENDARO.VnaApp.VnaEnum.ScaleTypeEnum scaleType)
		{
		}

		void ZENDARO.VnaGui.View.IDisplayLimitLineController.NotifyResultReady()
		{
		}

		#endregion

		#region IMouseEventsHandler Members

		void IMouseEventsHandler.OnMouseDown(MouseEventArgs e)
		{
		}

		void IMouseEventsHandler.OnMouseMove(MouseEventArgs e)
		{
		}

		/// <summary>
		/// When touch is enabled, a release inside the result box toggles its maximized state.
		/// </summary>
		void IMouseEventsHandler.OnMouseUp(MouseEventArgs e)
		{
			if (!_limitLineTouchEnabled)
			{
				return;
			}

			// Hit-testing uses the result box's last rendered position.
			if (LimitLineTestResult.IsTouched(new Point(e.X, e.Y)))
			{
				LimitLineTestResult.Maximize = !LimitLineTestResult.Maximize;
			}
		}

		#endregion

		private static Rectangle GetGradiculeFrame(RectiLinearTrace source)
		{
			return source.Scaling.GradiculeFrame;
		}

		/// <summary>
		/// Draws nothing while the controller is off. Upper and lower collections are drawn only
		/// when enabled, followed by the result box.
		/// </summary>
		public void OnDrawLimitLines(Graphics graphics)
		{
			if (!LimitLineController.IsOn)
			{
				return;
			}

			// The frame is captured once, so every segment and the result box share it.
			_frame = GetGradiculeFrame(this);
			if (LimitLineController.UpperLimits.Enabled)
			{
				DrawLimitLines(graphics, LimitLineController.UpperLimits);
				DrawLinkSegments(graphics, _upperLinkSegments);
			}
			if (LimitLineController.LowerLimits.Enabled)
			{
				DrawLimitLines(graphics, LimitLineController.LowerLimits);
				DrawLinkSegments(graphics, _lowerLinkSegments);
			}
			DrawLimitLineTestResult(graphics);
		}

		/// <summary>
		/// Link segments carry no label and are coloured by the pass/fail result of their key, the
		/// later segment of the pair.
		/// </summary>
		private void DrawLinkSegments(Graphics graphics, Dictionary<IDisplayLimitLine, IDisplayLimitLine> linkSegments)
		{
			foreach (var item in linkSegments)
			{
				IDisplayLimitLine line = item.Value;
				((IDrawableLimitLine) line).TermType = TermType;
				((IDrawableLimitLine) line).Frame = _frame;
				((IUIElement) line).Name = string.Empty;
				((IUIElement) line).Foreground = GetLimitColor(item.Key);
				((IUIElement) line).Render(graphics);
			}
		}

		/// <summary>
		/// Each segment takes the terminator type and frame and is coloured by its own result. An
		/// InvalidOperationException while enumerating is logged, and the remaining segments are
		/// skipped for that frame.
		/// </summary>
		private void DrawLimitLines(Graphics graphics, IDisplayLimitLineCollection limitColl)
		{
			try
			{
				foreach (var limitLine in limitColl.Limits)
				{
					// In single-limit mode the label is blanked, so only the colour shows pass or
					// fail.
					Color limitColor = GetLimitColor(limitLine);
					((IDrawableLimitLine) limitLine).TermType = TermType;
					((IDrawableLimitLine) limitLine).Frame = _frame;
			
					((IUIElement) limitLine).Name = SingleLimitMode ? string.Empty : ((IDrawableLimitLine)limitLine).LimitAnnotation;
					((IUIElement) limitLine).Foreground = limitColor;
					((IUIElement) limitLine).Render(graphics);
				}
			}
			catch (InvalidOperationException ex)
			{
				System.Diagnostics.Trace.WriteLine(ex.Message);
			}
		}

		/// <summary>
		/// Red for failed data and lawn green otherwise.
		/// </summary>
		private Color GetLimitColor(IDisplayLimitLine limitLine)
		{
			return limitLine.Result.IsDataFailed ? Color.Red : Color.LawnGreen;
		}

		/// <summary>
		/// Shown only when ShowMessage is set. Example: with both collections failing and the names
		/// U and L, the text is "Fail (U,L)"; single-limit mode shows just "Fail".
		/// </summary>
		public void DrawLimitLineTestResult(Graphics graphics)
		{
			if (!LimitLineController.ShowMessage)
			{
				return;
			}

			bool isUpperDataPassed = IsLimitPassed(LimitLineController.UpperLimits);
			bool isLowerDataPassed = IsLimitPassed(LimitLineController.LowerLimits);

			bool isPass = isUpperDataPassed && isLowerDataPassed;
			string annotation = isPass ? "Pass" : "Fail";
			// Failing collection names are added only outside single-limit mode.
			if (!SingleLimitMode && !isPass)
			{
				if (!isUpperDataPassed && !isLowerDataPassed)
				{
					annotation = annotation + " (" + LimitLineController.UpperLimits.Name + "," + LimitLineController.LowerLimits.Name +
					             ")";
				}
				else if (!isUpperDataPassed)
				{
					annotation = annotation + " (" + LimitLineController.UpperLimits.Name + ")";
				}
				else if (!isLowerDataPassed)
				{
					annotation = annotation + " (" + LimitLineController.LowerLimits.Name + ")";
				}
			}

			LimitLineTestResult.Foreground = isPass ? Color.LawnGreen : Color.Red;
			LimitLineTestResult.Name = annotation;
			LimitLineTestResult.Frame = _frame;
			LimitLineTestResult.Render(graphics);
		}

		/// <summary>
		/// A disabled, null or empty collection passes. An InvalidOperationException during the
		/// check also counts as a pass.
		/// </summary>
		private bool IsLimitPassed(IDisplayLimitLineCollection limitColl)
		{
			try
			{
				if (limitColl.Enabled && (limitColl.Limits != null) && limitColl.Limits.Count > 0)
				{
					if (limitColl.Limits.Any(limit => limit.Result.IsDataFailed))
					{
						return false;
					}
				}
			}
			catch (InvalidOperationException)
			{
			}
			return true;
		}

		private SupportLibrary.PointF ToLogicalPosition(Point screenPosition)
		{
			return Scaling.ToLogicalPosition(screenPosition);
		}

		/// <summary>
		/// Creates the segment and appends it to the chosen collection, then re-derives labels and
		/// link segments for that collection.
		/// </summary>
		public void AddLimitLine(float x1, float x2, float y1, float y2, LimitTestType limitType)
		{
			// The segment gets a delegate rather than the scaling itself, so it always reads the
			// trace's current Scaling.
			var limit = new LimitLine(GetCurrentScaling)
						{
							X1 = x1,
							X2 = x2,
							Y1 = y1,
							Y2 = y2,
							LimitType = limitType,
							Result = new LimitLineResult()
						};
			var limitColl = limitType == LimitTestType.Upper ? UpperLimits : LowerLimits;
			var limits = limitColl.Limits;
			var segment = limitType == LimitTestType.Upper ? _upperLinkSegments : _lowerLinkSegments;
			limit.LimitAnnotation = limitColl.Name;
			limits.Add(limit);
			ConsolidateLimitAnnotation(limits, segment, limitColl.Name);
		}

		/// <summary>
		/// Sorts a copy by start X. When a segment ends exactly where the next begins, its label is
		/// cleared and a link from its end point to the next start point is keyed by the next
		/// segment. Example: [0,5] and [5,10] give a single label on the second segment and a link
		/// at x=5.
		/// </summary>
		private void ConsolidateLimitAnnotation(IList<IDisplayLimitLine> limits, IDictionary<IDisplayLimitLine, IDisplayLimitLine> linkSegment, string name)
		{
			linkSegment.Clear();

			var lst = new List<IDisplayLimitLine>(limits);
			// A lone segment always gets the collection name. An empty list skips the loop and
			// leaves the dictionary empty.
			if (lst.Count == 1)
			{
				((LimitLine)lst[0]).LimitAnnotation = name;
				return;
			}

			// Only the copy is sorted, so the collection keeps its insertion order for index-based
			// edits.
			lst.Sort(new SortOnStartX());

			for (int n = 0; n + 1 < lst.Count; n++)
			{
				int j = n + 1;
				// The match is exact equality, so ends that differ by any amount are not linked.
				if (lst[n].X2 == lst[j].X1)
				{
					((LimitLine) lst[n]).LimitAnnotation = string.Empty;
					var segment = new LimitLine(GetCurrentScaling, ((IUIElement)lst[0]).PenWidth)
					              {
					              	X1 = lst[n].X2,
					              	X2 = lst[j].X1,
					              	Y1 = lst[n].Y2,
					              	Y2 = lst[j].Y1,
					              	LimitType = lst[n].LimitType,
									Result = new LimitLineResult()
					              };
					// The check keeps one link per key if two segments share a start X.
					if (!linkSegment.ContainsKey(lst[j]))
					{
						linkSegment.Add(lst[j], segment);
					}
				}
				else
				{
					((LimitLine) lst[n]).LimitAnnotation = name;
				}
			}
		}

		private IScaling GetCurrentScaling()
		{
			return Scaling;
		}

		/// <summary>
		/// Orders by X1 ascending; a pair where either X1 is null compares as equal.
		/// </summary>
		internal class SortOnStartX : IComparer<IDisplayLimitLine>
		{
			public int Compare(IDisplayLimitLine l1, IDisplayLimitLine l2)
			{
				if (l1.X1 < l2.X1 && l1.X1 != null && l2.X1 != null)
				{
					return -1;
				}

				if (l1.X1 > l2.X1 && l1.X1 != null && l2.X1 != null)
				{
					return 1;
				}

				return 0;
			}
		}

		/// <summary>
		/// Indexes refer to the collection's insertion order, not the sorted order. Out-of-range
		/// indexes at or above the count are ignored.
		/// </summary>
		public void RemoveLimitLine(LimitTestType limitType, int index)
		{
			var limitColl = limitType == LimitTestType.Upper ? UpperLimits : LowerLimits;
			var limits = limitColl.Limits;
			var linkSegment = limitType == LimitTestType.Upper ? _upperLinkSegments : _lowerLinkSegments;
			// The links are rebuilt after removal, because the neighbours may now touch or no
			// longer touch.
			if (index >= limits.Count)
			{
				return;
			}
			limits.RemoveAt(index);
			ConsolidateLimitAnnotation(limits, linkSegment, limitColl.Name);
		}

		/// <summary>
		/// Replaces the link dictionary with a new instance instead of clearing it, so references
		/// taken earlier from the LinkSegments properties keep the old entries.
		/// </summary>
		public void ClearLimitSegments(LimitTestType limitType)
		{
			if (limitType == LimitTestType.Upper)
			{
				_upperLinkSegments = new Dictionary<IDisplayLimitLine, IDisplayLimitLine>();
				UpperLimits.Limits.Clear();
			}
			else
			{
				_lowerLinkSegments = new Dictionary<IDisplayLimitLine, IDisplayLimitLine>();
				LowerLimits.Limits.Clear();
			}
		}

		/// <summary>
		/// Overwrites all four endpoints, then reconsolidates, since adjacency and labels may have
		/// changed.
		/// </summary>
		public void EditLimitSegment(LimitTestType limitType, int index, float x1, float x2, float y1, float y2)
		{
			var limitColl = limitType == LimitTestType.Upper ? UpperLimits : LowerLimits;
			var limits = limitColl.Limits;
			var linkSegment = limitType == LimitTestType.Upper ? _upperLinkSegments : _lowerLinkSegments;
			if (index >= limits.Count)
			{
				return;
			}
			limits[index].X1 = x1;
			limits[index].X2 = x2;
			limits[index].Y1 = y1;
			limits[index].Y2 = y2;
			// Relinking runs even when the edit changed nothing.
			ConsolidateLimitAnnotation(limits, linkSegment, limitColl.Name);
		}

		/// <summary>
		/// Re-enables the result box toggle, shows its icons and fires the change event with true;
		/// DisableTouch does the reverse with false.
		/// </summary>
		void ZENDARO.VnaGui.View.ITouchControl.EnableTouch()
		{
			_limitLineTouchEnabled = true;
			LimitLineTestResult.DrawIcons = true;
			_touchEnablingChangedEvent.Fire(true, EventArgs.Empty);
		}

		void ZENDARO.VnaGui.View.ITouchControl.DisableTouch()
		{
			_limitLineTouchEnabled = false;
			LimitLineTestResult.DrawIcons = false;
			_touchEnablingChangedEvent.Fire(false, EventArgs.Empty);
		}
		
		/// <summary>
		/// Raised by OnMouseDown on every press, after the marker controller has handled it.
		/// </summary>
		public event EventHandler OnToggleFullSpanLimitLine;
	}
}
