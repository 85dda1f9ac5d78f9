/*
 * Immutable event data for a keyboard press: the action type and the key string, both fixed by the
 * constructor and exposed read-only. StandardKeyboard raises it with the String action type and
 * the pressed button's caption.
 */
using System;

namespace ZENDARO.Gui.Common.Components.KeyboardControl
{
    public class KeyboardEventArgs : EventArgs
   {
       private readonly string _strKeyPressed;
       private readonly KeyPressedActionTypeEnum _keyPressedAction;

       public KeyboardEventArgs(KeyPressedActionTypeEnum type, string keyPressed)
       {
           _keyPressedAction = type;
           _strKeyPressed = keyPressed;
       }

       public KeyPressedActionTypeEnum KeyPressedActionType
       {
           get { return _keyPressedAction; }
       }

       public string KeyboardKeyPressed
       {
           get { return _strKeyPressed; }
       }
   }
}
