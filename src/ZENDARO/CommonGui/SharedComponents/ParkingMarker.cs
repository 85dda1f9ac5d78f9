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
        public Rectangle MarkerNumRect { get; set; }
        /// <summary>
        /// To draw Line
        /// </summary>
        public Line Line { get; set; }
        /// <summary>
        /// To drap ArrowLines
        /// </summary>
        public List<Line> ArrowLines { get; set; }
    }

}
