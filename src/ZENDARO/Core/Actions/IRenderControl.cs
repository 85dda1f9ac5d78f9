/*
 * Holds two settable delegates for stopping and starting rendering.
 */
using System;

namespace ZENDARO.Core.Actions
{
    public interface IRenderControl
    {
        Action StopRender { get; set; }
        Action StartRender { get; set; }
    }
}
