using System.Collections.Generic;

namespace ZENDARO.VnaGui.View
{
  // a collection of display limit lines with a bunch of flags
  public interface IDisplayLimitLineCollection
  {
    /// <summary>
    /// Turning off a collection keeps its segments.
    /// </summary>
    bool Enabled { get; set;}

    List<IDisplayLimitLine> Limits { get; }

    string Name { get; set; }
  }
}
