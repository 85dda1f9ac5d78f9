/*
 * Holds a named, switchable set of display limit lines. The list is created once per instance and
 * handed out by reference, so callers add and remove lines on it directly.
 */
using System.Collections.Generic;
using ZENDARO.Core;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaGui.View;

namespace ZENDARO.CommonGui.SharedComponents
{
    class DisplayLimitLineCollection : IDisplayLimitLineCollection
    {
        private List<IDisplayLimitLine> _limits;
        private bool _enabled;

        internal DisplayLimitLineCollection()
        {
            _limits = new List<IDisplayLimitLine>();
        }

        public bool Enabled
        {
            get
            {
                return _enabled;
            }
            set
            {
                if (_enabled == value)
                    return;
                _enabled = value;
            }
        }

        /// <summary>
        /// Returns the live list, not a copy, so changes made through it are seen by every holder
        /// of this collection.
        /// </summary>
        public List<IDisplayLimitLine> Limits { get { return _limits; } }
        public string Name { get; set; }
    }
}
