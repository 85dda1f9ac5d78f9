using System;

namespace ZENDARO.CommonGui.DisplayControl
{
    /// <summary>
    /// The layout of a channel window: the window layout, plus the marker table under the graphs
    /// (its height in lines, NumOfMarkers) when it is shown.
    /// </summary>
    public class ChannelLayoutArgs : LayoutArgs
    {
        public ChannelLayoutArgs(LayoutArgs layoutArgs)
        {
            GraphLayout = layoutArgs.GraphLayout;
            TopText = layoutArgs.TopText;
            BottomText = layoutArgs.BottomText;
            Size = layoutArgs.Size;
            Location = layoutArgs.Location;
            WindowIndex = layoutArgs.WindowIndex;
        }

        public int NumOfMarkers { get; set; }

        public bool MarkerTableVisible { get; set; }
    }

    /// <summary>
    /// The layout of the main window: the window layout, and whether the power meter takes the
    /// whole window.
    /// </summary>
    public class MainWindowLayoutArgs : LayoutArgs
    {
        public MainWindowLayoutArgs(LayoutArgs layoutArgs)
        {
            GraphLayout = layoutArgs.GraphLayout;
            TopText = layoutArgs.TopText;
            BottomText = layoutArgs.BottomText;
            Size = layoutArgs.Size;
            Location = layoutArgs.Location;
            WindowIndex = layoutArgs.WindowIndex;
        }

        public bool PowerMeterVisible { get; set; }
    }
}
