/*
 * System-level hardware contract whose only member is a raw info display event.
 */
using System;
using ZENDARO.Common;

namespace ZENDARO.Core.Ham
{
    public interface IHamSystem
    {
        event EventHandler OnRawInfoDisplayData;
    }
}
