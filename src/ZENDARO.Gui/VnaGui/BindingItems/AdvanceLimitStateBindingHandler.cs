/*
 * Keeps a limit line state button pair in step with the active upper or lower limit line and
 * applies user selections back to it. SelectionButton indexes 0, 1 and 2 stand for off, single and
 * segmented, and MainButton shows the matching localised text. OnActivation subscribes to the
 * line's property changes and the controller's mode updates and refreshes the buttons;
 * OnDeactivation removes those subscriptions, while BindingButton and UnBindingButton attach and
 * detach the button handlers. Upper and lower lines share one LimitLineMode on the controller, so
 * a press that would leave the two lines with different types raises a choice dialog.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using ZENDARO.Core.CrossCutting;
using static ZENDARO.Core.View.CoreGuiEnum;
using ZENDARO.Common.Events;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Menus.MenuItems;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaGui.View;

namespace ZENDARO.Gui.VnaGui.BindingItems
{
    //
    // * * Test Limit Graphic Line State Binding Handler * * //

    public class AdvanceLimitStateBindingHandler  
    {
        /// <summary>
        /// Set by a ButtonPressedEvent on the selection button and cleared after each value change
        /// and on activation, so the type mismatch check only applies to changes that follow a
        /// press.
        /// </summary>
        private bool _buttonIsPressed;

        public IButton MainButton { get; set; }
        public IButton SelectionButton { get; set; }
        /// <summary>
        /// Write-only controller. It must also implement ILimitLineAdvanced, and that view must
        /// implement INotifyPropertyChanged, or the casts in OnActivation and the value change
        /// handler throw InvalidCastException.
        /// </summary>
        public ILimitLineController LimitLineController { private get; set; }
        public ILimitLineAdvanced AdvanceLimitLine { get; private set; }  
      
        
        /// <summary>
        /// Needed for the mismatch dialog: DialogsManager.MsgBox is read on every selection change,
        /// and ParentControl is the dialog owner.
        /// </summary>
        internal IDialogsManager DialogsManager { get; set; }
        internal System.Windows.Forms.Control ParentControl { get; set; }     

        public AdvanceLimitStateBindingHandler(IButton m1, IButton m2)
        {
            MainButton = m1;
            SelectionButton = m2;
        }

        private void SelectionButtonButtonPressedEvent(object sender, ButtonEventArg e)
        {
            _buttonIsPressed = true;
        }

        /// <summary>
        /// Attaches the selection button handlers independently of OnActivation; UnBindingButton
        /// detaches the same pair.
        /// </summary>
        public void BindingButton()
        {
            SelectionButton.ValueChangedEvent += SelectionButtonValueChangedEvent;
            SelectionButton.ButtonPressedEvent += SelectionButtonButtonPressedEvent;
        }

        public void UnBindingButton()
        {
            SelectionButton.ValueChangedEvent -= SelectionButtonValueChangedEvent;
            SelectionButton.ButtonPressedEvent -= SelectionButtonButtonPressedEvent;
        } 

        /// <summary>
        /// With no controller set, nothing is subscribed and the buttons are not refreshed. The
        /// handler is removed from the previously cached line before the new one is cached, and the
        /// mode handler is removed before it is added, so repeated activations do not stack
        /// duplicate subscriptions.
        /// </summary>
        public void OnActivation()
        {
            _buttonIsPressed = false;
            if (LimitLineController == null)
            {
                return;
            }

            if (AdvanceLimitLine != null)
            {
                ((INotifyPropertyChanged)AdvanceLimitLine).PropertyChanged -= AdvanceLimitLinePropertyChanged;
            }
            AdvanceLimitLine = (ILimitLineAdvanced)LimitLineController;
            ((INotifyPropertyChanged)AdvanceLimitLine).PropertyChanged += AdvanceLimitLinePropertyChanged;
            LimitLineController.LimitLineModeUpdatedEvent -= LimitLineControllerLimitLineModeUpdatedEvent;
            LimitLineController.LimitLineModeUpdatedEvent += LimitLineControllerLimitLineModeUpdatedEvent;
            HandleGuiUpdate();
        }
        // Release the linkage between the view model and the properties of the GUI controls that are using this model
        public void OnDeactivation()
        {   
            if (AdvanceLimitLine != null)
                ((INotifyPropertyChanged)AdvanceLimitLine).PropertyChanged -= AdvanceLimitLinePropertyChanged;

            if (LimitLineController != null)
                LimitLineController.LimitLineModeUpdatedEvent -= LimitLineControllerLimitLineModeUpdatedEvent;
        }

        /// <summary>
        /// A mode change on the controller refreshes both buttons.
        /// </summary>
        private void LimitLineControllerLimitLineModeUpdatedEvent(object sender, EventArgs e)
        {
            HandleGuiUpdate();
        }

        [CrossThreadMethod]
        [SuppressMessage("Microsoft.Performance", "CA1809:AvoidExcessiveLocals")]
        [SuppressMessage("Microsoft.Performance", "CA1818:DoNotConcatenateStringsInsideLoops")]
        private void HandleGuiUpdate()
        {
            // The defaults "--" and -1 remain when the active line is on but the mode is neither
            // Single nor Segmented.
            var stateKey = "--";
            int state = -1;

            // Reads the on/off state of whichever line is active. For example, ActiveLimit Upper,
            // UpperIsOn On and mode Segmented give the text for "Segmented" and SelectionButton
            // index 2. An off line gives "Off" and 0 whatever the mode.
            OnOffStatus on_off = (LimitLineController.ActiveLimit == LimitTestType.Upper)
                                ? AdvanceLimitLine.UpperIsOn
                                : AdvanceLimitLine.LowerIsOn;
            if (on_off == OnOffStatus.Off)
            {
                stateKey = "Off";
                state = 0;
            }
            else
            {
                switch (LimitLineController.LimitLineMode)
                {
                    case LimitLineMode.Single:
                        stateKey = "Single";
                        state = 1;
                        break;
                    case LimitLineMode.Segmented:
                        stateKey = "Segmented";
                        state = 2;
                        break;
                }
            }

            MainButton.StringValue = ResourceManager.Instance.GetString(stateKey);
            SelectionButton.IValue = state;
        }

        /// <summary>
        /// Index 0 turns the active line off. Indexes 1 and 2 set the shared mode to Single or
        /// Segmented and turn the active line on. After a press, if the other line is on and the
        /// mode differs from the chosen one, nothing is changed yet and the mismatch dialog is
        /// shown instead. Without a preceding press, the mode is set directly.
        /// </summary>
        private void SelectionButtonValueChangedEvent(object sender, OneParamEventArg<int> e)
        {
            var mlli = (ILimitLineAdvanced)LimitLineController;
            MessageBoxHandler messageBox = DialogsManager.MsgBox;
            bool lineTypeMismatch = false;
            switch (e.Arg1)
            {
                case 0:
                    if (LimitLineController.ActiveLimit == LimitTestType.Upper)
                    {
                        mlli.UpperIsOn = OnOffStatus.Off;
                    }
                    else
                    {
                        mlli.LowerIsOn = OnOffStatus.Off;
                    }
                    break;
                case 1:
                    if (LimitLineController.ActiveLimit == LimitTestType.Upper)
                    {
                        if ((_buttonIsPressed) &&
                            (mlli.LowerIsOn == OnOffStatus.On) &&
                            (LimitLineController.LimitLineMode != LimitLineMode.Single))
                        {
                            lineTypeMismatch = true;
                        }
                        else
                        {
                            LimitLineController.LimitLineMode = LimitLineMode.Single;
                            mlli.UpperIsOn = OnOffStatus.On;
                        }
                    }
                    else
                    {
                        if ((_buttonIsPressed) &&
                            (mlli.UpperIsOn == OnOffStatus.On) &&
                            (LimitLineController.LimitLineMode != LimitLineMode.Single))
                        {
                            lineTypeMismatch = true;
                        }
                        else
                        {
                            LimitLineController.LimitLineMode = LimitLineMode.Single;
                            mlli.LowerIsOn = OnOffStatus.On;
                        }
                    }
                    break;
                case 2:
                    if (LimitLineController.ActiveLimit == LimitTestType.Upper)
                    {
                        if ((_buttonIsPressed)
                            && (mlli.LowerIsOn == OnOffStatus.On)
                            && (LimitLineController.LimitLineMode != LimitLineMode.Segmented))
                        {
                            lineTypeMismatch = true;
                        }
                        else
                        {
                            LimitLineController.LimitLineMode = LimitLineMode.Segmented;
                            mlli.UpperIsOn = OnOffStatus.On;
                        }
                    }
                    else
                    {
                        if ((_buttonIsPressed)
                            && (mlli.UpperIsOn == OnOffStatus.On)
                            && (LimitLineController.LimitLineMode != LimitLineMode.Segmented))
                        {
                            lineTypeMismatch = true;
                        }
                        else
                        {
                            LimitLineController.LimitLineMode = LimitLineMode.Segmented;
                            mlli.LowerIsOn = OnOffStatus.On;
                        }
                    }
                    break;
            }
            if (lineTypeMismatch)
            {
                // The dialog offers Single, Segmented and Cancel, with Cancel as the default. For
                // example, with Upper active, Lower on and mode Single, a press on index 2 leads
                // here. Choosing Segmented then sets the shared mode to Segmented and turns the
                // upper line on, so both lines end up segmented, while Cancel or any other index
                // changes nothing.
                messageBox.Buttons = new[]
                                     {
                                         "Single",
                                         "Segmented",
                                         "Cancel"
                                     };
                messageBox.DefaultButton = 2;
                messageBox.AutoCloseDelay = 0;
                messageBox.Title = "Limit Line Type Mismatch";
                messageBox.Text = "Both upper and lower limit lines must have the\n"
                                  + "same type. Change both to be either single or segmented.\n";
                messageBox.ShowDialog(ParentControl);
                switch (messageBox.ClickedButtonIndex)
                {
                    case 0:
                        {
                            LimitLineController.LimitLineMode = LimitLineMode.Single;
                            if (LimitLineController.ActiveLimit == LimitTestType.Upper)
                            {
                                mlli.UpperIsOn = OnOffStatus.On;
                            }
                            else
                            {
                                mlli.LowerIsOn = OnOffStatus.On;
                            }
                            break;
                        }
                    case 1:
                        {
                            LimitLineController.LimitLineMode = LimitLineMode.Segmented;
                            if (LimitLineController.ActiveLimit == LimitTestType.Upper)
                            {
                                mlli.UpperIsOn = OnOffStatus.On;
                            }
                            else
                            {
                                mlli.LowerIsOn = OnOffStatus.On;
                            }
                            break;
                        }
                }
            }
            // Cleared on every path, so the next value change skips the mismatch check unless
            // another press comes first.
            _buttonIsPressed = false;
        }


        /// <summary>
        /// Refreshes the buttons only when the changed on/off property belongs to the active line;
        /// other property names are ignored.
        /// </summary>
        private void AdvanceLimitLinePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "UpperIsOn":
                {
                    if (LimitLineController.ActiveLimit == LimitTestType.Upper)
                    {
                            HandleGuiUpdate();                       
                    }
                    break;
                }
                case "LowerIsOn":
                {
                    if (LimitLineController.ActiveLimit == LimitTestType.Lower)
                    {
                            HandleGuiUpdate();                      
                    }
                    break;
                }
            }
        }
    }
}
