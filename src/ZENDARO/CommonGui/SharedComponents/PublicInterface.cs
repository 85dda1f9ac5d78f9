using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZENDARO.CommonGui.SharedComponents.SupportLibrary;
using static ZENDARO.Core.MTEnum;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaGui.View;
using ITrace = ZENDARO.CommonGui.SharedComponents.ITrace;
using PointF = ZENDARO.CommonGui.SharedComponents.SupportLibrary.PointF;

namespace ZENDARO.CommonGui.SharedComponents {

    /// <summary>
    /// Anything that maps logical values to screen positions shares one IScaling, and replacing it
    /// changes how every later draw is mapped.
    /// </summary>
    public interface ITransformable {
        IScaling Scaling { get; set; }
    }

    public interface IGuiComponent { 
        String ComponentName { get; set; }
        ControlContainer HostContainer { get; set; }
        ControlContainer TopLevelContainer { get; }
    }

    /// <summary>
    /// Markers are cloneable so a copy can be drawn while the original is being dragged.
    /// </summary>
    public interface IMarker : ITransformable, ICloneable {        
        IDisplayMarker MarkerContext { get; set; }
        EnumMarkerState MarkerState { get; set; }
        DrawableMarker MarkerPainter { get; set; }
    }

    internal interface ILimitLineTestResult : IUIElement {
        Rectangle Frame { get; set; }
        bool Maximize { get; set; }
        bool DrawIcons { get; set; }
    }

    /// <summary>
    /// Locked is zero, so a default-initialised value is Locked, not Normal.
    /// </summary>
    internal enum MarkerStateEnum {
        Locked = 0,
        Normal = 1
    }

    /// <summary>
    /// InsideFrame is zero for both axes, so a default position counts as on screen.
    /// </summary>
    internal enum MarkerXLocation {
        InsideFrame = 0,
        OutsideRight = 1,
        OutsideLeft = 2
    }

    internal enum MarkerYLocation {
        InsideFrame = 0,
        AboveTop = 1,
        BelowBottom = 2
    }

    public interface IGradiculecs : ZENDARO.VnaGui.View.IGradiculecs, ITransformable {
        GraticuleType Type { get; set; }
        IAnnotation Annotation { get; set; }
        Pen OuterFramePen { get; set; }
        Pen GridLinePen { get; set; }
        /// <summary>
        /// backgroundGraphics receives what persists between frames, and graphics is the visible
        /// surface.
        /// </summary>
        void OnRender(Graphics graphics, Graphics backgroundGraphics);
        void OnResize(Size size);
        void DrawOuterFrame(Graphics graphics, Pen outerFramePen);

        /// <summary>
        /// BitmapInvalid and GraphInvalid are separate flags, so a change can force the cached
        /// bitmap to be redrawn without invalidating the whole graph, or the reverse.
        /// </summary>
        bool BitmapInvalid { get; set; }
        bool GraphInvalid { get; set; }
        bool IsPendingForTraceActive { get; set; }
        float TopMargin { get; set; }
        float BottomMargin { get; set; }

        void UnMarkReferenceLine(Graphics backGraphics);
    }

    public interface IScaling : ZENDARO.VnaGui.View.IScaling {
        int NumberOfGraphPoints { get; set; }
        PlatformSpecificOffset DrawSpec { get; set; }
        int NumberOfDivison { get; set; }
        float ReferenceValue { get; set; }

        MatrixX Transform { get; }
        /// <summary>
        /// Unlike Transform, this builds a matrix for a single data point index, so the result can
        /// vary from point to point.
        /// </summary>
        MatrixX TransformDynamicDatapoint(int dataPoint);

        // Probably should be moved off the interface 
        Rectangle GradiculeFrame { get; set; }
        /// <summary>
        /// The two point lists are passed first, then two integer arguments, and the clamped list
        /// is returned. Callers use the return value, not the inputs.
        /// </summary>
        Func<IList<PointF>, IList<PointF>, int, int, IList<PointF>> ClampData { get; }
        ActionRef<IRectiLinearTrace, IFinalData> DataScaler { get; }

        bool IsResized { get; set; }
        /// <summary>
        /// A shared lock object for the point buffers. Trace rendering and rescaling must lock on
        /// this same instance, so replacing it while a draw is in progress splits the locking.
        /// </summary>
        object BufferLock { get; set; }
        double IntegerScaleFactor { get; set; }
        IList<LineDp> BuildHorizontalGridLines();
        Point ToScreenPosition(PointF logicalPosition);
        Point ToScreenPosition(Decimal x1, Decimal y1);
        IList<LineDp> BuildVerticalGridLines();
        double GetTopValue();
        double GetScalePerDivision();
        /// <summary>
        /// This fills tracePoints from realValue between start and stop. The array must already be
        /// allocated large enough for that range.
        /// </summary>
        void LogicalToScreenPosition(IList<float> realValue, System.Drawing.Point[] tracePoints, int start, int stop);
    }

    public interface ISynchronizationContext {
        void Post(Action d);
        void Send(Action d);
    }

    public interface IMouseEventsHandler {
        void OnMouseDown(MouseEventArgs e);
        void OnMouseUp(MouseEventArgs e);
        void OnMouseMove(MouseEventArgs e);
    }

    public interface IRectiLinearTrace {
        int NumOfDecimationPtsPerDataSlot { get; set; }
        IScaling Scaling { get; set; }
        /// <summary>
        /// Set to false when Scaling changes, so that TracePoints is rebuilt before the next
        /// render.
        /// </summary>
        bool IsTraceSyncWithScaling { get; set; }
        Point[] TracePoints { get; set; }
        Color Foreground { get; set; }
        IFinalData ViewFinalData { get; set; }
        bool ShowTrace { get; set; }
        bool ShowMarkers { get; set; }
        bool GraphTypeChange { get; set; }
        bool IsDownSamplingOn { get; set; }
        ICursor GraphCursor { get; }
        void Render(Graphics graphics);
        void Resize(Size size);
        void Update(ITraceContext context);
        void OnDrawLimitLines(Graphics graphics);
        /// <summary>
        /// ScaleTracePointsDelegate and ScaleAllTracePointsDelegate are exposed so scaling can be
        /// scheduled as work items. The first is limited by PointsToProcess, while the second
        /// rescales every point.
        /// </summary>
        Action ScaleTracePointsDelegate { get; }
        Action ScaleAllTracePointsDelegate { get; }
        int PointsToProcess { get; set; }
        Decimator Decimator { get; set; }
    }

    public interface IUIElement {
        IColorScheme ColorScheme { get; set; }
        Color Background { get; set; }
        Font Font { get; set; }
        Color Foreground { get; set; }        
        int PenWidth { get; set; }
        int Height { get; set; }
        int Left { get; set; }
        String Name { get; set; }
        /// <summary>
        /// A byte, so opacity runs from 0 to 255 and matches SourceConstantAlpha.
        /// </summary>
        byte Opacity { get; set; }
        Rectangle Rectangle { get; set; }
        int Top { get; set; }
        bool Visible { get; set; }

        int Width { get; set; }
        /// <summary>
        /// Hit test in the same coordinates as Rectangle.
        /// </summary>
        bool IsTouched(Point point);

        /// <summary>
        /// Generates the Click event for this element.
        /// This event may or may not be triggered by
        /// the rest of the system (eg. clicking with
        /// the mouse), so we must other wise need to
        /// pass Click events up from child elements
        /// where appropriate.
        /// </summary>
        /// <param name="e">Arguments</param>
        void OnClick(EventArgs e);
        /// <summary>
        /// The overload that takes an element lets a container redraw only the child that raised
        /// Invalidate.
        /// </summary>
        void OnInvalidate(UIElement element);
        void OnInvalidate();
        void OnKnobTurn(int step, bool isForward);
        void OnMouseDown(MouseEventArgs e);
        void OnMouseMove(MouseEventArgs e);
        void OnMouseUp(MouseEventArgs e);
        void Render(Graphics graphics);
        void Resize(Size size);

        void OnMouseDoubleClicked(MouseEventArgs e);
        event MouseEventHandler MouseDoubleClicked;

        /// <summary>
        /// Triggered when this element needs re-rendering.
        /// This may be because the state has changed, or
        /// potentially that part of the display (z-order)
        /// has been obscured.
        /// </summary>
        event EventHandler Invalidate;

        /// <summary>
        /// Triggered when this element has been clicked
        /// on / stroked with a pen - ie. when the UI action
        /// has been completed.
        /// </summary>
        event EventHandler Click;

        /// <summary>
        /// Stroke with a pen held down
        /// </summary>
        event MouseEventHandler MouseDown;
        event MouseEventHandler MouseMove;
        event MouseEventHandler MouseUp;
    }

    public interface IUIElementCollection : IEnumerable<IUIElement> {
        /// <summary>
        /// Lookup by name or by position. Names should be unique within a collection, or the string
        /// indexer can reach only one of the duplicates.
        /// </summary>
        IUIElement this[String name] { get; }
        IUIElement this[int index] { get; }
    }

    public interface IUIContainer<T> : IEnumerable<T> {
        String Name { get; set; }
        /// <summary>
        /// Returns the element that was added, so that calls can be chained.
        /// </summary>
        T Add(T element);
        T this[String name] { get; }
        T this[int index] { get; }
        void Clear();
    }

    public interface IUIEventsHandler {
        void OnClick(EventArgs e);
        void OnKnobTurn(int step, bool isForward);
        void OnMouseDown(MouseEventArgs e);
        void OnMouseMove(MouseEventArgs e);
        void OnMouseUp(MouseEventArgs e);
        void Render(Graphics graphics);
        void Resize(Size size);
    }

    public interface IUIElementContainer {
        IUIElementCollection UIElements { get; }

        void Add(UIElement element);

        void InvalidateChild(IUIElement element);
        void Resize(Size size);
    }

    public enum LinearGradientMode {
        Horizontal = 0,
        Vertical = 1
    }


    public interface IGuiButtonGroup :  INotifyPropertyChanged {
        /// <summary>
        /// Raised for any button in the group. Selectable decides whether a press stays selected.
        /// </summary>
        event EventHandler ButtonClick;
        Boolean Selectable { get; set; }
        void SetButtonSize(Size buttonSize);
    }

    public interface IGuiChannel {
        ControlContainer ButtonArrayGroups { get; set; }
        ChannelEnum ChannelId { get; }
        string ChannelName { get; set; }
        GuiChannelThemeEnum ChannelTheme { get; set; }
        IGuiTraceDisplay TraceDisplay { get; set; }
        void Render();
    }

    public interface IMarkerState {

        event EventHandler Touched;
        IScaling Scaling { get; set; }
        void OnMouseMove(MouseEventArgs e);
        void OnMouseUp(MouseEventArgs e);
        void OnMouseDoubleClicked(MouseEventArgs e);
        void Render(Graphics graphics);
        void Resize(Size size);
        void OnMouseDown(MouseEventArgs e);
        //We using this flag to Lock all the events for the event queue.
        //This is required for when we are moving the active trading so that we can draw a replica of last active trace after
        //the mouse up. 
        //We need to lock the resource so that possibly another thread does not get hold of the resource
        //and modify the data while we are drawing a replica of last active trace. When the mouse goes up 
        //it will call the unlock function. It will also unlock the touch queue.
        bool IsTouchLocked { get; set; }
    }

    public interface ISlidingListItem {
        Bitmap Image { get; set; }
        Point Location { get; set; }
        String Name { get; set; }
        bool Pressed { get; set; }
        Rectangle Rectangle { get; }
        Size Size { get; set; }
        void CallClickAction();
        void Paint(Graphics graphics);
    }

    public interface ITrace : ITransformable, IUIElement, ITouchCallback {
        IGradiculecs Gradicule { get; set; }
        bool IsActive { get; set; }
        bool IsDownSamplingOn { get; set; }
        int LineWidth { get; set; }
        bool ShowLimitLines { get; set; }
        IDisplayMarkerCollection MarkerCollection { get; set; }
        IDisplayLimitLineController LimitLineController { get; }
        IFinalData ViewFinalData { get; set; }
        GraphTypeGroup GraphGroup { get; set; }
        /// <summary>
        /// Renders the trace to graphics and backgroundGraphics excluding the cursor.
        /// The graphics is an image of the backgroundGraphics but excludes the cursor.
        /// This makes it convenient for other controls to operate by drawing
        /// on top of the backgroundGraphics (including dragging marker).
        /// This method is used by markers.
        /// </summary>
        /// <param name="graphics">The image of the backgroundGraphics. Excludes the cursor.</param>
        /// <param name="backgroundGraphics">Trace, gradicule and annotation. </param>
        void RenderBackground(Graphics graphics, Graphics backgroundGraphics);
        /// <summary>
        /// This method is intended to be used by markers where a cursor is involved.
        /// RenderBackground() needs to be called prior to this method being called.
        /// </summary>
        /// <param name="graphics">The image of the backgroundGraphics. Excludes the cursor. </param>
        void DrawCursor(Graphics graphics);

        void Update(ITraceContext context);
        /// <summary>
        /// Reset rebuilds the state from the context, while Update applies the new context to the
        /// existing state.
        /// </summary>
        void Reset(ITraceContext context);
        /// <summary>
        /// Clipping is triggered explicitly, so it runs only after Scaling and ViewFinalData are
        /// both up to date.
        /// </summary>
        void InvokeClipping();
    }

    public interface ITraceContext {
        IFinalData ViewFinalData { get; set; }
        IScaling Scaling { get; set; }
    }

    public interface ITraceWindowController<W> {
        ZENDARO.Core.MTEnum.ChannelEnum ChannelId { get; set; }
        WindowLayoutEnum ChannelLayout { get; set; }
        bool IsActive { get; set; }
        /// <summary>
        /// When IsTraceMax is set, LastActiveTrace is the trace shown on its own, and it is
        /// restored when the flag is cleared.
        /// </summary>
        bool IsTraceMax { get; set; }
        TraceEnum LargestTraceNumber { get; set; }
        ITrace LastActiveTrace { get; set; }
        String Title { get; set; }
        void Add(W window);
        void OnActiveTrace(ITrace trace);
        void OnActiveTrace(TraceEnum traceEnum);
        /// <summary>
        /// Triggered when the trace graph area (without the annotation)
        /// area has been double tapped.
        /// </summary>
        /// <param name="trace">The current trace.</param>
        void OnTraceDoubleClicked(ITrace trace);

        /// <summary>
        /// Triggered when the annotation area of a trace has been
        /// double tapped.
        /// </summary>
        /// <param name="trace">The current trace.</param>
        void OnTraceAnnotationDoubleClicked(ITrace trace);

    }

    public interface ITouchCallback {
        /// <summary>
        /// The string names the touch action and the object carries its data. A null callback means
        /// touches are not reported.
        /// </summary>
        Action<String, object> TouchCallBack { get; set; }
    }

    public interface IGuiTraceDisplay {
        int Height { get; }
        IUIElementContainer TraceCollection { get; set; }
        int Width { get; }
        ITrace GetTrace(TraceEnum traceNum);
        void HideProgress();
        void Render(PaintEventArgs e);
        void Render();
        void SetImage(Image image);
        void ShowProgress();
    }

    /// <summary>
    /// Defines the different available layout windows and their
    /// relative ordering.
    /// 
    /// Windows are defined as <c>RXCY</c>, where <c>X</c> is the
    /// number of rows from 1-5, and <c>Y</c> is the number of columns
    /// from 1-5.
    /// </summary>
    public enum WindowLayoutEnum {

        /// <summary>
        /// The minimum window value, equiv to R1C1.
        /// </summary>
        Min = R1C1,

        /// <summary>
        /// A single window, full screen.
        /// </summary>
        R1C1 = 0,

        /// <summary>
        /// Two windows across the top of the display.
        /// </summary>
        R1C2 = 1,

        /// <summary>
        /// Two windows across the display.
        /// </summary>
        R2C1 = 2,

        /// <summary>
        /// Three windows across the top of the display.
        /// </summary>
        R1C3 = 3,

        /// <summary>
        /// Three windows across the display.
        /// </summary>
        R3C1 = 4,

        /// <summary>
        /// One window across the top, two windows
        /// below in two columns.
        /// </summary>
        R2C2C1 = 5,

        /// <summary>
        /// Two windows in two columns across
        /// the top, one window across the bottom.
        /// </summary>
        R2C1C2 = 6,

        /// <summary>
        /// One window across the left column,
        /// two windows across in the right column.
        /// </summary>
        C2R2R1 = 7,

        /// <summary>
        /// One window across the left column,
        /// two windows across in the right column.
        /// </summary>
        C2R1R2 = 8,

        /// <summary>
        /// Four windows across the top of the display.
        /// </summary>
        R1C4 = 9,

        /// <summary>
        /// Four windows across the display.
        /// </summary>
        R4C1 = 10,

        /// <summary>
        /// Four windows arranged in 2x2 grid.
        /// </summary>
        R2C2 = 11,

        /// <summary>
        /// Six windows arranged in a 3x2 grid.
        /// </summary>
        R2C3 = 12,

        /// <summary>
        /// Six windows arranged in a 2x3 grid.
        /// </summary>
        R3C2 = 13,

        /// <summary>
        /// Eight windows arranged in a 2x4 grid.
        /// </summary>
        R2C4 = 14,

        /// <summary>
        /// Eight windows arranged in a 4x2 grid.
        /// </summary>
        R4C2 = 15,

        /// <summary>
        /// Nine windows arranged in a 3x3 grid.
        /// </summary>
        R3C3 = 16,

        /// <summary>
        /// Ten windows arranged in a 5x2 grid.
        /// </summary>
        R5C2 = 17,

        /// <summary>
        /// Ten windows arranged in a 2x5 grid.
        /// </summary>
        R2C5 = 18,

        /// <summary>
        /// Twelve windows arranged in a 4x3 grid.
        /// </summary>
        R4C3 = 19,

        /// <summary>
        /// Twelve windows arranged in a 3x4 grid.
        /// </summary>
        R3C4 = 20,

        /// <summary>
        /// Sixteen windows arranged in a 4x4 grid.
        /// </summary>
        R4C4 = 21,

        /// <summary>
        /// The maximum window value.
        /// </summary>
        Max = 22,

        /// <summary>
        /// None lies above Max, so range checks of the form value &lt; Max already exclude it.
        /// </summary>
        None = 23,

        /// <summary>
        /// The layouts by their step names: StepGO1 to StepGO22 are R1C1 to R4C4, in this order.
        /// </summary>
        StepGO1 = R1C1,
        StepGO2 = R1C2,
        StepGO3 = R2C1,
        StepGO4 = R1C3,
        StepGO5 = R3C1,
        StepGO6 = R2C2C1,
        StepGO7 = R2C1C2,
        StepGO8 = C2R2R1,
        StepGO9 = C2R1R2,
        StepGO10 = R1C4,
        StepGO11 = R4C1,
        StepGO12 = R2C2,
        StepGO13 = R2C3,
        StepGO14 = R3C2,
        StepGO15 = R2C4,
        StepGO16 = R4C2,
        StepGO17 = R3C3,
        StepGO18 = R5C2,
        StepGO19 = R2C5,
        StepGO20 = R4C3,
        StepGO21 = R3C4,
        StepGO22 = R4C4,

        /// <summary>
        /// The zoomed layout: one window fills the whole client area.
        /// </summary>
        StepGO23 = 24,

        /// <summary>
        /// Layouts of the window count list that have no RXCY counterpart: a big window on top, and
        /// four windows with the big one at the bottom left.
        /// </summary>
        BigTop = 25,
        QuadBotLeft = 26
    }


    public enum PixelFormat {
        /// <summary>
        /// These flag values sit at bit 16 and above, so they never collide with the index byte or
        /// the bits-per-pixel byte below them. Test them with a bitwise AND rather than by
        /// equality.
        /// </summary>
        Indexed = 0x00010000,
        GDI = 0x00020000,
        Alpha = 0x00040000,
        PAlpha = 0x00080000,
        Extended = 0x00100000,
        Canonical = 0x00200000,
        /// <summary>
        /// Undefined and DontCare share the value zero, so a switch or a Enum.ToString on zero
        /// cannot tell them apart.
        /// </summary>
        Undefined = 0,
        DontCare = 0,

        /// <summary>
        /// Each format packs an index in the low byte and the bits per pixel in the second byte,
        /// then ORs in the flag bits above. For example, F8bppIndexed is 3 | 0x0800 | 0x00010000 |
        /// 0x00020000 = 0x00030803.
        /// </summary>
        F1bppIndexed = 1 | (1 << 8) | Indexed | GDI,
        F4bppIndexed = 2 | (4 << 8) | Indexed | GDI,
        F8bppIndexed = 3 | (8 << 8) | Indexed | GDI,
        F16bppRGB555 = 5 | (16 << 8) | GDI,
        F16bppRGB565 = 6 | (16 << 8) | GDI,
        F16bppARGB1555 = 7 | (16 << 8) | Alpha | GDI,
        F24bppRGB = 8 | (24 << 8) | GDI,
        F32bppRGB = 9 | (32 << 8) | GDI,
        F32bppARGB = 10 | (32 << 8) | Alpha | GDI | Canonical,
        F32bppPARGB = 11 | (32 << 8) | Alpha | PAlpha | GDI,
        F48bppRGB = 12 | (48 << 8) | Extended,
        F64bppARGB = 13 | (64 << 8) | Alpha | Canonical | Extended,
        F64bppPARGB = 14 | (64 << 8) | Alpha | PAlpha | Extended,
        /// <summary>
        /// Max is one past the last index byte (14), not a flag combination. Compare it only
        /// against the low byte of a format, never against the full value.
        /// </summary>
        Max = 15
    }

    /// <summary>
    /// index is passed by reference so that successive calls lay windows out in order. Each call
    /// uses the current slot and advances it.
    /// </summary>
    public delegate void RePositionWindowDelegate(
                      RowColClass rowCol, int cx, int xOffset, int cy, int yOffset, ref int index);

    /// <summary>
    /// The declaration order is S11, S12, S22, S21, so the underlying values are not in numeric
    /// port order. Do not derive port numbers from them.
    /// </summary>
    public enum SParameters {
        S11,
        S12,
        S22,
        S21
    }

    /// <summary>
    /// Default is 0x01, not zero, so a TraceState of zero has no named member. Combined states such
    /// as NextActive | CurrentActive are allowed because the type is marked as flags.
    /// </summary>
    [Flags]
    public enum TraceState {
        Default = 0x01,
        NextActive = 0x02,
        CurrentActive = 0x04
    }

    public enum TextAlignment {
        Left = 0,
        Right = 1,
        Center = 2,
        Justify = 3
    }


    public enum TextWrapping {
        WrapWithOverflow = 0,
        NoWrap = 1,
        Wrap = 2
    }

    /// <summary>
    /// Hide is zero, so the default state shows no icon.
    /// </summary>
    public enum MinMaxIocnState {
        Hide,
        Max,
        Min,
        None = Hide,
        Maximized = Max,
        Minimized = Min
    }
}


namespace ZENDARO.CommonGui.SharedComponents.SupportLibrary {

/// <summary>
/// Defines how colors are combined for display.
/// </summary>
public enum CombineModeX
{
    /// <summary>
    /// One color is replaced by another color.
    /// </summary>
    Replace           = 0,

    /// <summary>
    /// Two colors are intersected to form a third color.
    /// </summary>
    Intersect         = 1,

    /// <summary>
    /// Two colors are unioned to form a third color.
    /// </summary>
    Union             = 2,

    /// <summary>
    /// Two colors are XORed to form a third color.
    /// </summary>
    Xor               = 3,

    /// <summary>
    /// One color is excluded from another color.
    /// </summary>
    Exclude           = 4,

    /// <summary>
    /// The complement of one color is excluded from another color.
    /// </summary>
    Complement        = 5
};


/// <summary>
/// Defines how compositing of source colors with the background occurs.
/// </summary>
public enum CompositingModeX
{
    /// <summary>
    /// Specifies that when a color is rendered, it overwrites the
    /// background color.
    /// </summary>
    SourceCopy        = 0x1,

    /// <summary>
    /// Specifies that when a color is rendered, it is blended with the
    /// background color. The blend is determined by the alpha component
    /// of the color being rendered.
    /// </summary>
    SourceOver        = 0x0
};

/// <summary>
/// Specifies in what way a figure's interior is determined.
/// </summary>
public enum FillModeX
{
    /// <summary>
    /// Alternate is zero, so an uninitialised fill mode uses the even-odd rule.
    /// </summary>
    Alternate            = 0,    // 0 is the default
    Winding              = 1 
}

/// <summary>
/// Specifies the style of line caps used at the beginning and end of lines drawn with a Pen object.
/// </summary>
public enum LineCapX
{
    Flat                 = 0, 
    Square               = 1, 
    Round                = 2,
    Triangle             = 3   
}


/// <summary>
/// Specifies the join style for lines in a path.
/// </summary>
public enum LineJoinX
{
    Miter                = 0,
    Bevel                = 1,
    Round                = 2

}


/// <summary>
/// Specifies the direction of a linear gradient.
/// </summary>
public enum LinearGradientModeX
{
    Horizontal           = 0,
    Vertical             = 1,
    ForwardDiagonal      = 2,
    BackwardDiagonal     = 3
}


/// <summary>
/// Specifies the order for matrix transform operations.
/// </summary>
public enum MatrixOrderX
{
    Prepend              = 0,
    Append               = 1
}


/// <summary>
/// Specifies the type of fill a Pen object uses to fill lines.
/// </summary>
public enum PenTypeX
{
    SolidColor          = 0, 
    HatchFill           = 1,
    TextureFill         = 2,
    PathGradient        = 3,
    LinearGradient      = 4  
}

/// <summary>
/// Specifies how repeated copies of an image are used to tile an area.
/// </summary>
public enum WrapModeX
{
    Tile                = 0,
    TileFlipX           = 1,
    TileFlipY           = 2,
    TileFlipXY          = 3,
    Clamp               = 4

}
}

namespace Microsoft.Drawing {
/// <summary>
/// Only AC_SRC_ALPHA is defined. Leaving this byte zero means the bitmap's per-pixel alpha is
/// ignored.
/// </summary>
public enum AlphaFormat : byte {
    /// <summary>
    /// This flag is set when the bitmap has an Alpha channel (that is, per-pixel alpha).
    /// Note that the APIs use premultiplied alpha, which means that the red,
    /// green and blue channel values in the bitmap must be premultiplied with
    /// the alpha channel value. For example, if the alpha channel value is x,
    /// the red, green and blue channels must be multiplied by x and divided
    /// by 0xff.
    /// </summary>
    AC_SRC_ALPHA = 0x01, // per-pixel alpha
}

public enum BlendFlags : byte {
    /// <summary>
    /// BlendFlags is a single reserved byte, and Zero is its only member.
    /// </summary>
    Zero = 0x00, // This flag must be zero
}

/// <summary>
/// The four fields are bytes in the order BlendOp, BlendFlags, SourceConstantAlpha, AlphaFormat,
/// as the native BLENDFUNCTION has them. Reordering them changes the struct's sequential layout
/// and so what any native blend call receives.
/// </summary>
public struct BlendFunction {
    public byte BlendOp;
    public byte BlendFlags;
    /// <summary>
    /// SourceConstantAlpha runs from 0, fully transparent, to 255, opaque, as named in the
    /// SourceConstantAlpha enum. It is applied on top of the per-pixel alpha when AC_SRC_ALPHA is
    /// set.
    /// </summary>
    public byte SourceConstantAlpha;
    public byte AlphaFormat;
}

/// <summary>
/// The only blend operation currently supported is AC_SRC_OVER. 
/// The rest of the values are reserved and must be set to 
/// zero (AC_SRC_OVER is zero).
/// </summary>
public enum BlendOperation : byte {
    /// <summary>
    /// The source bitmap is placed over the destination, 
    /// using the per-pixel alpha values (if available) 
    /// for each pixel.
    /// </summary>
    AC_SRC_OVER = 0x00,
}

public enum FillDirection {
    LeftToRight = 0,
    TopToBottom = 1,
}

/// <summary>
/// The bounds a BlendFunction.SourceConstantAlpha byte can take. Values between them give partial
/// transparency.
/// </summary>
public enum SourceConstantAlpha : byte {
    Transparent = 0,
    Opaque = 255,
}
/// <summary>
/// Each value packs a raster-operation code in the high word and an operation index in the low
/// word. They are passed through unchanged, so none of the values may be edited.
/// </summary>
public enum TernaryRasterOperations : uint {
    /// <summary>dest = source</summary>
    SRCCOPY = 0x00CC0020,
    /// <summary>dest = source OR dest</summary>
    SRCPAINT = 0x00EE0086,
    /// <summary>dest = source AND dest</summary>
    SRCAND = 0x008800C6,
    /// <summary>dest = source XOR dest</summary>
    SRCINVERT = 0x00660046,
    /// <summary>dest = source AND (NOT dest)</summary>
    SRCERASE = 0x00440328,
    /// <summary>dest = (NOT source)</summary>
    NOTSRCCOPY = 0x00330008,
    /// <summary>dest = (NOT src) AND (NOT dest)</summary>
    NOTSRCERASE = 0x001100A6,
    /// <summary>dest = (source AND pattern)</summary>
    MERGECOPY = 0x00C000CA,
    /// <summary>dest = (NOT source) OR dest</summary>
    MERGEPAINT = 0x00BB0226,
    /// <summary>dest = pattern</summary>
    PATCOPY = 0x00F00021,
    /// <summary>dest = DPSnoo</summary>
    PATPAINT = 0x00FB0A09,
    /// <summary>dest = pattern XOR dest</summary>
    PATINVERT = 0x005A0049,
    /// <summary>dest = (NOT dest)</summary>
    DSTINVERT = 0x00550009,
    /// <summary>dest = BLACKNESS</summary>
    BLACKNESS = 0x00000042,
    /// <summary>dest = WHITE</summary>
    WHITENESS = 0x00FF0062,
}
}
