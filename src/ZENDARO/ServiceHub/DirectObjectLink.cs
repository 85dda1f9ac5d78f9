/*
 * Keeps one lazily created shared instance that passes a rotation direction to a single registered
 * callback and stores the integer it returns in LastPos. SetPosition does nothing until Registrate
 * has supplied a callback.
 */
using System;

namespace ZENDARO.ServiceHub
{
    public class DirectObjectLink
    {
        private static DirectObjectLink _directLink = null;
        private Func<Direction, int> _callBack = null;
        

        public int LastPos { get; set; }

        public enum Direction
        {
            clockwise,
            AntiClockwise
        };
        
        

        /// <summary>
        /// Each call replaces the previous callback, so only the latest one is called.
        /// </summary>
        public void Registrate(Func<Direction, int> callBack)
        {
            _callBack = callBack;
        }

        public static DirectObjectLink Instance()
        {
            if (_directLink == null)
                _directLink = new DirectObjectLink();

            return _directLink;
        }

        public void SetPosition(Direction dir)
        {
            if (_callBack != null)
            {
                // LastPos changes only here, and only when a callback is registered.
                LastPos = _callBack(dir);
            }
        }
    }
}
