/*
 * A class that declares only an EventHandler event named OnUpdate.
 */
using System;
using System.Collections.Concurrent;

namespace ZENDARO.CommonGui.SharedComponents
{
    public class UpdateManager
    {
        public event EventHandler OnUpdate;
    }
}
