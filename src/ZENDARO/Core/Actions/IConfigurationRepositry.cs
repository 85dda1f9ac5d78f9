/*
 * Pairs DequeueProcessingEvent with a Fire method whose (sender, EventArgs) signature lets it
 * subscribe directly to another event.
 */
using System;

namespace ZENDARO.Core.Actions
{
    public interface IConfigurationRepositry
    {
        void UpdateLocalVariables();
        void FireDequeueProcessingEvent(object sender, EventArgs arg);
        event EventHandler DequeueProcessingEvent;
    }
}
