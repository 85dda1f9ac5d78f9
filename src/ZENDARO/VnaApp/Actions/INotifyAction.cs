/*
 * A single parameterless ActionNeededEvent, inherited by several setup interfaces.
 */
using System;

namespace ZENDARO.VnaApp.Actions
{
    public interface INotifyAction
    {
        event EventHandler ActionNeededEvent;
    }
}
