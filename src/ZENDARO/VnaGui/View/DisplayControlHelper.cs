/*
 * Extension methods that reach display elements by position: a channel's trace window by its
 * zero-based index in enumeration order, and a window's domain text label by its placement. Each
 * Set...Text or Set...OnOff helper looks up one placement label, changes its text, visibility or
 * style, and then commits the change. Plain text changes commit with CommitUpdates, while
 * visibility and style changes commit with CommitSizeChange. Several helpers share one placement,
 * so whichever helper runs last sets that label.
 */
using System.Drawing;
using System.Linq;

namespace ZENDARO.VnaGui.View
{
  public static class DisplayControlHelper
  {
    /// <summary>
    /// Counts from zero in the order DisplayTraceWindows enumerates. With three windows, index 3
    /// fails the first guard. A negative index passes the guard on a non-empty list, and First then
    /// throws InvalidOperationException because no position matches. Failures from these guards are
    /// raised as NullReferenceException, so callers that catch by exception type must catch that
    /// one.
    /// </summary>
    public static IDisplayTraceWindow GetTraceWindow(this IDisplayChannel channel, int windowIndex)
    {
      if (channel.DisplayTraceWindows.Count() - 1 < windowIndex)
        throw new System.NullReferenceException("index out of range");

      if (!channel.DisplayTraceWindows.Any())
        throw new System.NullReferenceException("no DisplayTraceWindow available");

      // The indexed Where overload keeps only the element at position windowIndex.
      var window = (from w in channel.DisplayTraceWindows.Where((w, i) => i == windowIndex)
                                select w).First();
      return window;
    }

    /// <summary>
    /// Matches by converting the DomainTextEnum value to PlacementEnum, so the pairing depends on
    /// the two enums sharing underlying numbers, not names. First throws InvalidOperationException
    /// when labels exist but none has that placement.
    /// </summary>
    public static IDomainTextLabel GetDomainTextLabel(this IDisplayWindow window, DomainTextEnum domainEnum)
    {
      if (! window.DomainTexts.Any())
        throw new System.NullReferenceException("no DomainText available");

      var label = (from l in window.DomainTexts
                   where l.Placement == (PlacementEnum)domainEnum
                   select l).First();
      return label;
    }

    /// <summary>
    /// Same lookup as above, taking the placement directly. Every setter below uses this overload.
    /// </summary>
    public static IDomainTextLabel GetDomainTextLabel(this IDisplayWindow window, PlacementEnum placement)
    {
      if (!window.DomainTexts.Any())
        throw new System.NullReferenceException("no DomainText available");

      var label = (from l in window.DomainTexts
                   where l.Placement == placement
                   select l).First();
      return label;
    }


    public static void SetStartFrequencyText(this IDisplayWindow window, string text)
    {
      // BottomLeft is also the label that SetStartDistanceText writes, so the start frequency text
      // and the start distance text replace each other.
      var label = window.GetDomainTextLabel(PlacementEnum.BottomLeft);
      label.Text = text;
      label.CommitUpdates();
    }

    public static void SetStopFrequencyText(this IDisplayWindow window, string text)
    {
      // BottomRight is shared with SetStopDistanceText in the same way.
      var label = window.GetDomainTextLabel(PlacementEnum.BottomRight);
      label.Text = text;
      label.CommitUpdates();
    }

    public static void SetStartFrequencyTextOnOff(this IDisplayWindow window, bool state)
    {
      IDomainTextLabel label = window.GetDomainTextLabel(PlacementEnum.BottomLeft);
      // Visibility changes commit with CommitSizeChange rather than the CommitUpdates used for
      // text.
      label.Show = state;
      label.CommitSizeChange();
    }

    public static void SetStopFrequencyTextOnOff(this IDisplayWindow window, bool state)
    {
      IDomainTextLabel label = window.GetDomainTextLabel(PlacementEnum.BottomRight);
      label.Show = state;
      label.CommitSizeChange();
    }

    public static void SetStartDistanceText(this IDisplayWindow window, string text)
    {
      var label = window.GetDomainTextLabel(PlacementEnum.BottomLeft);
      label.Text = text;
      label.CommitUpdates();
    }

    public static void SetStopDistanceText(this IDisplayWindow window, string text)
    {
      var label = window.GetDomainTextLabel(PlacementEnum.BottomRight);
      label.Text = text;
      label.CommitUpdates();
    }

    public static void SetCableInfoText(this IDisplayWindow window, string text)
    {
      // BottomCenter is shared with the signal-standard helpers below.
      var label = window.GetDomainTextLabel(PlacementEnum.BottomCenter);
      label.Text = text;
      label.CommitUpdates();
    }

    public static void SetCableInfoTextOnOff(this IDisplayWindow window, bool state)
    {
      var label = window.GetDomainTextLabel(PlacementEnum.BottomCenter);
      label.Show = state;
      label.CommitSizeChange();
    }

    public static void SetStartDistanceTextOnOff(this IDisplayWindow window, bool state)
    {
      var label = window.GetDomainTextLabel(PlacementEnum.BottomLeft);
      label.Show = state;
      label.CommitSizeChange();
    }

    public static void SetStopDistanceTextOnOff(this IDisplayWindow window, bool state)
    {
      var label = window.GetDomainTextLabel(PlacementEnum.BottomRight);
      label.Show = state;
      label.CommitSizeChange();
    }

    public static void SetSignalStandardText(this IDisplayWindow window, string text)
    {
      // Sets the text and also fixes the style to GreenYellow, size 12 and bold. SetCableInfoText
      // writes only Text on this same label and does not set these style properties back.
      var label = window.GetDomainTextLabel(PlacementEnum.BottomCenter);
      label.Text = text;
      label.Foreground = Color.GreenYellow;
      label.FontSize = 12;
      label.IsBold = true;
      label.CommitSizeChange();
    }

    public static void SetSignalStandardTextOnOff(this IDisplayWindow window, bool state)
    {
      var label = window.GetDomainTextLabel(PlacementEnum.BottomCenter);
      label.Show = state;
      label.CommitSizeChange();
    }

    public static void SetMeasurementTitleText(this IDisplayWindow window, string text)
    {
      var label = window.GetDomainTextLabel(PlacementEnum.TopRight);
      label.Text = text;
      label.CommitUpdates();
    }

    public static void SetMeasurementTitleTextOnOff(this IDisplayWindow window, bool state)
    {
      var label = window.GetDomainTextLabel(PlacementEnum.TopRight);
      label.Show = state;
      label.CommitSizeChange();
    }

    public static void SetApplicationTitleText(this IDisplayWindow window, string text, Color color)
    {
      // The caller chooses the colour, while size 12 and bold are fixed here.
      var label = window.GetDomainTextLabel(PlacementEnum.TopLeft);
      label.Text = text;
      label.Foreground = color;
      label.IsBold = true;
      label.FontSize = 12;
      label.CommitSizeChange();
    }

    public static void SetApplicationTitleTextOnOff(this IDisplayWindow window, bool state)
    {
      var label = window.GetDomainTextLabel(PlacementEnum.TopLeft);
      label.Show = state;
      label.CommitSizeChange();
    }
  }
}
