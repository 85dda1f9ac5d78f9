namespace ZENDARO.PublicInterfaces
{
    using ZENDARO.CommonGui.SharedComponents;

    /// <summary>
    /// The tip of a drawn marker: the line from the marker's point on the trace to its label.
    /// </summary>
    public class MarkerTip
    {
        public Line Line { get; set; }
    }
}
