/*
 * Declares a way to get a background drawn into an area of a Graphics, plus a graphics-changed
 * event.
 */
using System;
using System.Drawing;

namespace EvreRex.Common
{
    public delegate void GraphicsChangedEventHandler(object sender, EventArgs args);

    public interface IControlBitmap
    {
        void GetMyBackground(Graphics gfx, Rectangle area);
        event GraphicsChangedEventHandler GraphicsChanged;
    }
}
