/*
 * Extension methods that paint a marker on a Graphics surface: its body or a parking marker, a
 * vertical line through it, its readout text and its number. The marker drawing methods create a
 * DrawableMarker painter on first use and keep it on the marker. DrawMarker returns a clone whose
 * MarkerRectangle holds the painter's number frame, and DrawMarkerLine reads MarkerRectangle from
 * the marker it is given. Drawing the line on that clone therefore leaves a gap for the frame.
 */
extern alias PostSharpCF;
using System;
using System.Drawing;

using System.Linq;

using ZENDARO.CommonGui.SharedComponents.SupportLibrary;
using ZENDARO.VnaApp;
using PointF = ZENDARO.CommonGui.SharedComponents.SupportLibrary.PointF;




namespace ZENDARO.CommonGui.SharedComponents
{
  public static class MarkerExtensions
  {
    public static IMarker DrawMarker(this IMarker source, Graphics graphics, bool drawFrame, DrawableMarker.FrameShape frameShape)
    {
      if (source.MarkerPainter == null)
        source.MarkerPainter = new DrawableMarker(source);

      // InBound markers are updated and passed through CheckTopBottom and CheckLeftRight before
      // Compose and Draw. Markers outside the low or high bound get a parking marker, with the
      // last argument true for low and false for high. Other states draw nothing, but a clone is
      // still returned.
      switch (source.MarkerContext.ValidState)
      {
        case VnaEnum.MarkerValidState.InBound:
          source.MarkerPainter.Update();
          source.MarkerPainter.CheckTopBottom().CheckLeftRight().Compose(frameShape).Draw(graphics, drawFrame);
          break;
        case VnaEnum.MarkerValidState.OutOfLowBound:
          source.MarkerPainter.UpdateFrame();
          if (source.MarkerPainter.UpdateParkingMarkerDelegate != null)
            source.MarkerPainter.UpdateParkingMarkerDelegate();

          source.MarkerPainter.DrawParkingMarker(graphics, drawFrame, true);
          break;
        case VnaEnum.MarkerValidState.OutOfHighBound:
          source.MarkerPainter.UpdateFrame();
          if (source.MarkerPainter.UpdateParkingMarkerDelegate != null)
            source.MarkerPainter.UpdateParkingMarkerDelegate();

          source.MarkerPainter.DrawParkingMarker(graphics, drawFrame, false);
          break;
      }

      var clone = source.Clone();
      (clone as Marker).MarkerRectangle = source.MarkerPainter.MarkerNumFrameRect;
      return clone as IMarker;
    }



    public static IMarker DrawMarkerLine(this IMarker source, bool isActive, Graphics graphics)
    {
      if (source.MarkerPainter == null)
        source.MarkerPainter = new DrawableMarker(source);

      // Circular scaling draws no line.
      if (source.Scaling.IsCircularType)
        return source.Clone() as IMarker;

      var topDataPoint = new PointF(source.MarkerContext.MarkerDrawCoordinate, source.Scaling.TopValue);
      var bottomDataPoint = new PointF(source.MarkerContext.MarkerDrawCoordinate, source.Scaling.BottomValue);
      var topPosition = ScalingExtensions.ToScreenPositionFromDataPoint(source.Scaling, topDataPoint);
      var bottomPosition = ScalingExtensions.ToScreenPositionFromDataPoint(source.Scaling, bottomDataPoint);
      var pen = isActive ? source.MarkerPainter.MarkerThickPen : source.MarkerPainter.MarkerThinPen;

      // draw clipped Line
      using (var gradiculeFrame = new Region(source.GetGradiculeFrame()))
      {
        graphics.Clip = gradiculeFrame;
        var thisPosition = ScalingExtensions.ToScreenPositionFromDataPoint(source.Scaling, source.GetMarkerCurrentrPosition());

        // Upper vertical Line
        var yTop = (source as Marker).MarkerRectangle.Top;
        // The upper segment runs from the top of the scale to the frame top, or to the marker
        // point if that is higher. The lower segment starts at the marker point, or below the
        // frame when the point is at or above the frame top. Example: with frame top 100 and
        // height 20, a point at 130 gives lines to 100 and from 130; a point at 90 gives lines to
        // 90 and from 120.
        var yBottom = yTop;
        yBottom = yBottom > thisPosition.Y ? thisPosition.Y : yBottom;
        graphics.DrawLine(pen, topPosition.X, topPosition.Y, topPosition.X, yBottom);
        // Lower vertical Line
        yBottom = thisPosition.Y;
        if (yBottom <= yTop)
          yBottom = yTop + (source as Marker).MarkerRectangle.Height;
        graphics.DrawLine(pen, topPosition.X, yBottom, topPosition.X, bottomPosition.Y);

        // Clears the clip so later drawing on the same Graphics is not limited to the frame.
        graphics.ResetClip();
      }

      return source.Clone() as IMarker;
    }




    public static void DrawMarkerReadout(this IMarker source, Graphics graphics, int yOffset, Tuple<int, bool> drawSpec, bool full)
    {

      if (source == null)
        return;

      var fontSize = drawSpec.Item1;
      var readout = source.MarkerContext.ReadoutString;
      // With full, every ';' becomes a space; otherwise only the text before the first ';' is
      // shown, so "A;B" gives "A".
      readout = full ? readout.Replace(';', ' ') : readout.Split(";".ToCharArray()).First();

      var origin = new Point(source.Scaling.DrawSpec.ClientRect.Left, source.Scaling.DrawSpec.ClientRect.Top);
      // A new font is created for each call and disposed afterwards; Item1 is the size and Item2
      // selects bold.
      using (var font = new Font("Arial", fontSize, drawSpec.Item2 ? FontStyle.Bold : FontStyle.Regular))
      {
        var brush = DrawableMarker.MarkerReadingBrush;

        var mkrReadoutFont = MarkerReadoutFontSize;
        // The frame is exactly the MarkerReadoutFontSize box, so the centring below yields x =
        // Left and y = Top. The text is placed 4 pixels right of the client rectangle and yOffset
        // − 10 below its top.
        var frameRect = new Rectangle(origin.X + 4, origin.Y + yOffset - 10, mkrReadoutFont.Width, mkrReadoutFont.Height);
        float x = (frameRect.Width / 2) - (mkrReadoutFont.Width / 2) + frameRect.Left;
        float y = (frameRect.Height / 2) - (mkrReadoutFont.Height / 2) + frameRect.Top;

        graphics.DrawString(readout, font, brush, x, y);
      }
    }





    public static void DrawNumber(this DrawableMarker source, Graphics graphics, RectangleF markerNumRect, string number)
    {
      var mkrReadoutFont = MarkerReadoutFontSize;
      // Centres a MarkerReadoutFontSize cell in markerNumRect: with the default 9×19, Left 50 and
      // Width 21 give x = 10.5 − 4.5 + 50 = 56.
      var x = (markerNumRect.Width / 2) - ((float)mkrReadoutFont.Width / 2) + markerNumRect.Left;
      var y = (markerNumRect.Height / 2) - ((float)mkrReadoutFont.Height / 2) + markerNumRect.Top;

      graphics.DrawString(number, source.MarkerFont, DrawableMarker.MarkerBrush, x, y);
    }




    /// <summary>
    /// Character cell size used to place readout and number text; it is a public static field, so
    /// any change affects both.
    /// </summary>
    public static Size MarkerReadoutFontSize = new Size(9, 19);

    public static Func<Rectangle, Point, int, bool> IsMarkerDrawnBeyondTopOfTheGradiculeFrame = (surface, screenPoint, markerRectHeight) =>
    {
      // Tests a point 2·height−1 above screenPoint. Example: Y 50 and height 20 give rectTop 31
      // and rectBottom 11, which is above a surface top of 15, so the result is true.
      var rectTop = screenPoint.Y - (markerRectHeight - 1);
      var rectBottom = rectTop - markerRectHeight;

      if (rectBottom < surface.Top)
        return true;

      return false;
    };





    public static Rectangle GetGradiculeFrame(this IMarker source)
    {
      return source.Scaling.GradiculeFrame;
    }




    public static PointF GetMarkerCurrentrPosition(this IMarker source)
    {
      // A MarkerValue that is not a float counts as 0. Circular scaling uses the real and
      // imaginary parts, and the lost type negates the vertical value.
      var verticalValue = source.MarkerContext.MarkerValue is float ? (float)source.MarkerContext.MarkerValue : 0f;
      if (source.Scaling.IsCircularType)
        return new PointF(source.MarkerContext.MarkerRealValue, source.MarkerContext.MarkerImagValue);
      if (source.Scaling.IsLostType)
        return new PointF(source.MarkerContext.MarkerDrawCoordinate, -verticalValue);

      return new PointF(source.MarkerContext.MarkerDrawCoordinate, verticalValue);
    }

  }
}
