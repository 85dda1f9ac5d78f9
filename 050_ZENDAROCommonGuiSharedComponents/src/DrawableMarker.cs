#region using

using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using ZENDARO.CommonGui.SharedComponents.SupportLibrary;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaGui.View;
using StringFormat = System.Drawing.StringFormat;
using static ZENDARO.VnaGui.View.Enums;

#endregion

namespace ZENDARO.CommonGui.SharedComponents
{
    /// <summary>
    /// Wraps one IMarker with the rectangles, pens and fonts used to draw it.
    /// </summary>
    public class DrawableMarker 
    {
        public DrawableMarker(IMarker marker)
        {
        }

        /// <summary>
        /// MarkerNumRect and MarkerNumFrameRect can be read from outside but are set only inside
        /// this class.
        /// </summary>
        public Rectangle MarkerNumRect { get; private set; }
        public Rectangle MarkerNumFrameRect { get; private set; }

        public Rectangle MarkerNumberFrame { set; private get; }

        // Defines the triangle base under the marker
        public List<Point> MarkerNumTriangle { get; private set; }

        //Parking Marker
        internal ParkingMarker LeftParkingMarker { set; private get; }

        internal ParkingMarker RightParkingMarker { set; private get; }

        /// <summary>
        /// Static, so every DrawableMarker shares this brush and the bold setting; assigning either
        /// one affects all markers.
        /// </summary>
        public static Brush MarkerReadingBrush { set; private get; }
        public static bool IsMarkerReadingBold { set; private get; }

        /// <summary>
        /// Static pen shared by all markers; the thick and thin pens below belong to each instance.
        /// </summary>
        public static Pen MarkerPen { set; private get; }
        public Font MarkerFont { set; private get; }

        public static Brush MarkerBrush { set; private get; }

        public Pen MarkerThickPen { set; private get; }
        public Pen MarkerThinPen { set; private get; }

        public int MarkerRectHeight {set; private get;}

        public int MarkerRectWidth { set; private get; }

        public int LeftRightOffset { set; private get; }
        public int HalfFrameWidth { set; private get; }

        public int HalfFrameHeight { set; private get; }

        /// <summary>
        /// Named Dispose, but the class does not implement IDisposable.
        /// </summary>
        public void Dispose()
        {
        }

        public void UpdateParkingMarkers()
        {
        }

        public void Draw(Graphics g, bool isActive)
        {
        }

        public void DrawParkingMarker(Graphics g, bool drawLeft, bool drawRight)
        {
        }
    }

    /// <summary>
    /// Holds a parking marker's number rectangle, its line and its arrow lines.
    /// </summary>
    public class ParkingMarker
    {

        public ParkingMarker()
        {
        }
        /// <summary>
        /// Parking marker property to set MarkerNumRect
        /// </summary>
        public Rectangle MarkerNumRect { set; private get; }
        /// <summary>
        /// To draw Line
        /// </summary>
        public Line Line { set; private get; }
        /// <summary>
        /// To drap ArrowLines
        /// </summary>
        public List<Line> ArrowLines { set; private get; }
    }

    public class Line
    {
        /// <summary>
        /// Takes SupportLibrary.PointF, which is a class, so a Line made from shared points shares
        /// those instances.
        /// </summary>
        public Line(SupportLibrary.PointF start, SupportLibrary.PointF end)
        {
        }

        public Line()
        {
        }
    }
}
