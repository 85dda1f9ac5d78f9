using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaGui.View
{
  // single line segment
  public interface IDisplayLimitLine
  {
    // pair of x and y values
    float? X1 { get; set; }
    /// <summary>
    /// Each end point is nullable, so a segment may be only partly defined. Check HasValue before
    /// drawing.
    /// </summary>
    float? Y1 { get; set; }
    float? X2 { get; set; }
    float? Y2 { get; set; }

    /// <summary>
    /// Decides whether the segment belongs to the upper or lower set.
    /// </summary>
    LimitTestType LimitType { get; set; }

    // part of limit line
    IDisplayLimitLineResult Result { get; }
  }
}
