/*
 * Exposes two read-only delegates: a double-valued override for NaN display indices and a
 * double-to-double conversion.
 */
using System;

namespace ZENDARO.Vna.App.Components.LimitLines
{
    public interface IMediatorDelegates
    {
        Func<double> OverrideNaNDisplayIndexDelegate
        {
            get;
        }
        Func<double, double> ConversionDelegate
        {
            get;
        }
    }
}
