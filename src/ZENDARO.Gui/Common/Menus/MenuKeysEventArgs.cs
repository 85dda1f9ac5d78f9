/*
 * Event data for a menu key. The key code and gesture are fixed at construction, with the gesture
 * KEY_DOWN unless one is given, while Handled starts false and any holder can set it.
 */
using System;

namespace ZENDARO.Gui.Common.Menus
{
    public class MenuKeysEventArgs : EventArgs
    {
        private readonly MenuKeysCode _keyCode;
        private bool _handled;
        private MenuKeysCode _keyGesture = MenuKeysCode.KEY_DOWN;

        public MenuKeysEventArgs(MenuKeysCode code)
        {
            _keyCode = code;
        }

        public MenuKeysEventArgs(MenuKeysCode code, MenuKeysCode gesture)
        {
            _keyCode = code;
            _keyGesture = gesture;
        }

        /// <summary>
        /// Nothing in this class acts on the flag; it only stores the value.
        /// </summary>
        public bool Handled
        {
            get
            {
                return _handled; 
            }
            set
            { 
                _handled = value; 
            }
        }

        public MenuKeysCode KeyCode
        {
            get 
            { 
                return _keyCode; 
            }
        }

        public MenuKeysCode KeyGesture
        {
            get 
            { 
                return _keyGesture; 
            }
        }
    }
}
