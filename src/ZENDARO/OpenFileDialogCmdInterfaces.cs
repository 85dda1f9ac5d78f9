/*
 * Declares a contract that returns normal and selected icon bitmaps, along with delegate types
 * that each follow the sender-plus-typed-args event pattern.
 */
using System.Drawing;
using System.Windows.Forms;
using EvreRex.TransparentControls;

internal interface ImageHostControl {
    Bitmap GetNormalIcon();
    Bitmap GetSelectedIcon();
}

internal delegate void GestureEventHandler(object sender, CellEventArgs e);

internal delegate void StateChangedHandler(object sender, ChangeEventArgs e);

internal delegate void ItemActivatedHandler(object sender, StateEventArgs e);

internal delegate void ItemsChangedHandler(object sender, ListItemsEventArgs e);

internal delegate void LinkClickedHandler(object sender, ClickArgs e);
