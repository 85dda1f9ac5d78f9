/*
 * Select overloads that pick the single item whose identifying enum equals an untyped key, for
 * amplitudes, markers, traces, application views and channels. Each overload returns null for a
 * null collection, for no match, for more than one match, and for a key that cannot be cast to the
 * expected enum, because the exceptions from Single and from the cast are all caught.
 */
using System.Collections.Generic;
using System.Linq;
using static ZENDARO.Core.MTEnum;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.Core.View;

namespace ZENDARO.VnaGui.View
{
  public static class IEnumerableExtension
  {
    public static IAmplitude Select(this IEnumerable<IAmplitude> coll,
                                                   object key)
    {
      try
      {
        // The key is cast inside the predicate, so with an empty collection Single fails before
        // any cast is tried. Both failures end in the null below.
        return coll!=null ?
          coll.Single(i => i.AmplitudeType == (ScaleTypeEnum)key) : null;
      }
      catch
      {
        return null;
      }
    }

    public static IMarker Select(this IEnumerable<IMarker> coll, object key)
    {
      try
      {
        return coll != null ?
          coll.Single(i => i.MarkerNum == (MarkerEnum)key) : null;
      }
      catch
      {
        return null;
      }
    }

    public static ITrace Select(this IEnumerable<ITrace> coll, object key)
    {
      try
      {
        return coll != null ?  coll.Single(i => i.TraceNumber == (TraceEnum)key) : null;
      } catch
      {
        return null;
      }
    }

    public static IApplicationView Select(this IEnumerable<IApplicationView> coll,
      object key)
    {
      try
      {
        return coll != null ?
          coll.Single(i => i.ApplicationType == (CoreGuiEnum.ApplicationEnum)key) : null;
      } catch
      {
        return null;
      }
    }

    public static IChannel Select(this IEnumerable<IChannel> coll, object key)
    {
      try
      {
        return coll != null ? coll.Single(i => i.ChannelNumber == (ChannelEnum)key) : null;
      }
      catch
      {
        return null;
      }
    }
  }
}
