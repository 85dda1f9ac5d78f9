/*
 * Defines three EventArgs types that only carry data: a pair of gain thresholds, a fixed
 * calibration selection, and mutable channel state with two callback delegates; none contains
 * logic.
 */
using System;
using static ZENDARO.Core.MTEnum;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaGui.View
{
  /// <summary>
  /// The parameterless constructor leaves both thresholds at zero.
  /// </summary>
  public class NormalSensitiveGainArgs : EventArgs
  {
    public uint SensitiveGainThreshold { get; set;  }

    public uint NormalGainThreshold { get; set;  }

    /// <summary>
    /// Arguments come normal first, then sensitive, the reverse of the property declaration order,
    /// and both are uint, so swapped arguments compile silently.
    /// </summary>
    public NormalSensitiveGainArgs(uint normalThreshold,
                                                    uint sensitiveThreshold)
    {
      NormalGainThreshold = normalThreshold;
      SensitiveGainThreshold = sensitiveThreshold;
    }

    public NormalSensitiveGainArgs()
    {
    }
  }

  /// <summary>
  /// Values are fixed at construction and read only afterwards.
  /// </summary>
  public class CalKitEventArgs : EventArgs
  {
    public CalKitEventArgs(CalMethod calMethod, LineType lineType, GuiEnum.CalType calType)
    {
      CalMethod = calMethod;
      LineType = lineType;
      CalType  = calType;
    }

    public CalMethod CalMethod { get; private set; }

    public LineType LineType { get; private set; }

    public GuiEnum.CalType CalType { get; private set; }
  }

  /// <summary>
  /// Has no constructor, so every property starts at its default until set; the two Action
  /// properties stay null unless assigned.
  /// </summary>
  public class ChannelCallBackInfo : EventArgs
  {
    public ChannelEnum Channel { get; set; }

    public IDisplayTraceWindow ActiveWindow { get; set; }

    public TraceEnum Trace { get; set; }

    public ActionEnum ActionPending { get; set; }

    public Action SetIconToMax { get; set; }

    public Action SetIconToMin { get; set; }
  }
}
