/*
 * Static marker drawing helpers. touchedMarkerInfo binds to System.Tuple<int, bool> because this
 * namespace's non-generic Tuple has a different arity.
 */
#region using

using System;
using System.Drawing;
using ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaGui.View.Enums;
#endregion

namespace ZENDARO.CommonGui.SharedComponents
{
    public abstract class MarkerExtensions
    {

        public static void DrawMarkerReadout(IMarker marker, Graphics g, int index, Tuple<int, bool> touchedMarkerInfo, bool isActive)
        {

        }

        public static void DrawNumber(DrawableMarker marker, Graphics g, RectangleF rect, string text)
        {
        }
    }
}
