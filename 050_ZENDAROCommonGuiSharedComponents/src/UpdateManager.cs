using System;
using System.Collections.Concurrent;
using ZENDARO.Core.Logging;

namespace ZENDARO.CommonGui.SharedComponents
{
    public class UpdateManager
    {
        public event EventHandler OnUpdate;
    }
}
