/*
 * Event arguments carrying one untyped payload that each handler must cast.
 */
using System;

namespace ZENDARO.Core.Ham
{
    public class GenericEventArgs : EventArgs
    {
        public object RawData { get; set; }
    }
}
