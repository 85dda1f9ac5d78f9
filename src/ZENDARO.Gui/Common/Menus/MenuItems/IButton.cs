using System;
using System.Collections.Generic;
using System.Windows.Forms;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using System.Drawing;
using ZENDARO.Common.Events;

namespace ZENDARO.Gui.Common.Menus.MenuItems
{
    /// <summary>
    /// Inerface for gui Button
    /// </summary>
    public interface IButton
    {
        /// <summary>
        /// Button Type property
        /// </summary>
        ButtonType Type { get; set; }

        /// <summary>
        /// Button State property
        /// </summary>
        Enumerations.ButtonState State { get; set; }

        /// <summary>
        /// Button max value
        /// </summary>
        int IValue { get; set; }

        /// <summary>
        /// String valut of Button
        /// </summary>
        string StringValue { get; set; }

        /// <summary>
        /// ImageList ResxValues
        /// </summary>
        string[] ImageResx { get; set; }

        /// <summary>
        /// MenuName List
        /// </summary>
        string[] MenuNames { get; set; }

        /// <summary>
        /// The Flag to indicate if a shortcut is allowed to be assigned to it or not
        /// </summary>
        bool ShortcutAllowed { get; set; }

        /// <summary>
        /// Gets/sets Html content of given widget as
        /// a string. Can be assigned.
        /// </summary>

        string Header { get; set; }

        /// <summary>
        /// Gets/sets Menu Shortcut Name
        /// </summary>
        string MenuShortcutName { get; set; }

        /// <summary>
        /// Gets/sets Menu Key Name
        /// </summary>
        string MenuKeyName { get; set; }

        /// <summary>
        /// Gets/sets Key name
        /// </summary>
        string KeyName { get; set; }

        /// <summary>
        /// Gets the flag if the button
        /// can be active (with a blue background)
        /// </summary>
        bool CanBeActive { get; }

        /// <summary>
        /// Gets the flag if the button
        /// contains editable control
        /// </summary>
        bool IsEditable { get; }

        /// <summary>
        /// Sets and gets binding between data and gui.
        /// </summary>
        Binding BindingData { get; set; }

        /// <summary>
        /// Sets the the inital text value of button
        /// </summary>
        string InitialValue { get; set; }

        /// <summary>
        /// Gets or sets true if no functional
        /// </summary>
        bool IsInactive { get; set; }

        /// <summary>
        /// Sets the list of fonts that will be used to display the text
        /// that will accommodate the label text
        /// </summary>
        List<Font> ButtonFont { set; }

        /// <summary>
        /// Do any activation required
        /// for this button
        /// </summary>
        /// <param name="iValue"></param>
        void ActivateButtonClicked(int iValue);        

        /// <summary>
        /// Value changed Event.
        /// </summary>
        event EventHandler<OneParamEventArg<int>> ValueChangedEvent;

        /// <summary>
        /// State changed Event.
        /// </summary>
        event EventHandler<TwoParamEventArgs<ButtonType,
            Enumerations.ButtonState>> StateChangedEvent;

        /// <summary>
        /// Activate Event.
        /// </summary>
        event EventHandler<ButtonEventArg> ButtonClickedEvent;

        /// <summary>
        /// Button Press Event.
        /// </summary>
        event EventHandler<ButtonEventArg> ButtonPressedEvent;

        /// <summary>
        /// Button Press & Hold down event;
        /// </summary>
        event EventHandler<ButtonEventArg> PressAndHoldEvent;
    }
}
