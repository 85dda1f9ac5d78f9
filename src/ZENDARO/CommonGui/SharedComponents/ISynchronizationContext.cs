/*
 * Contract with Post and Send for an Action; WindowsFormsSynchronizationContext offers the same
 * pair, built on BeginInvoke and Invoke.
 */
using System;

namespace ZENDARO.CommonGui.SharedComponents
{
    public interface ISynchronizationContext
    {
        void Post(Action action);
        void Send(Action action);
    }
}
