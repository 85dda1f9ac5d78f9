/*
 * A group of buttons that raises click events and resizes its buttons together.
 */
using System;
using System.Drawing;

namespace GuiFramework.Interfaces
{
    public interface IGuiButtonGroup
    {
        event EventHandler ButtonClick;
        void SetButtonSize(Size buttonSize);
    }
}
