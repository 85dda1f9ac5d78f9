/*
 * Event data carrying the status item that raised a click. MenuKeyName and HardKeyId read through
 * to that item on each access, so they report its current values rather than its values when the
 * event was raised.
 */
using System;

namespace ZENDARO.Gui.Common.Components.StatusInfoBar
{
    public class StatusBarInfoItemEventArg : EventArgs
    {
        private readonly IStatusItem _item;

        public StatusBarInfoItemEventArg(IStatusItem sender)
        {
            _item = sender;
        }

        public IStatusItem Item
        {
            get
            {
                return _item;
            }
        }

        public string MenuKeyName
        {
            get
            {
                return _item.MenuKeyName;
            }
        }

        public int HardKeyId
        {
            get
            {
                return _item.HardKeyId;
            }
        }
    }
}
