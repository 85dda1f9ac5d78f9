/*
 * A single ImmediateActionNeededEvent, kept apart from the ActionNeededEvent of INotifyAction.
 */
using System;

namespace ZENDARO.VnaApp.Actions
{
    public interface INotifyImmediateAction
    {
        event EventHandler ImmediateActionNeededEvent;
    }
}
