using System;

namespace ZENDARO.CommonGui
{
    /// <summary>
    /// Declares Post and Send, each taking a parameterless Action delegate.
    /// </summary>
    public interface ISynchronizationContext
    {
        void Post(Action d);
        void Send(Action d);
    }
}
