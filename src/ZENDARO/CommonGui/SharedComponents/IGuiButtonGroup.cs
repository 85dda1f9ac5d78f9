/*
 * Contract for a button group with a Selectable flag, a ButtonClick event and a method that sets
 * its buttons' Size.
 */
using System;
using ZENDARO.CommonGui.SharedComponents;

namespace ZENDARO.CommonGui.SharedComponents
{
    public interface IGuiButtonGroup
    {
        bool Selectable { get; set; }
        event EventHandler ButtonClick;
        void SetButtonSize(System.Drawing.Size btnSize);
    }
}
