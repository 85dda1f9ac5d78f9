/*
 * A coordinate in degrees, minutes and fractional seconds, with a reference direction character.
 */
using System;

namespace ZENDARO.Core.Interfaces.Common.Events
{
    public interface IGeoCoordinate
    {
        Char RefDirection { get; }
        Int32 Degrees { get; }
        Int32 Minutes { get; }
        Single Seconds { get; }
    }
}
