/*
 * Shows a single-line edit dialog made of a label and a rounded text box in a panel, plus a
 * one-button menu. Editor fills the controls from an EditorItem and must be set before activation,
 * because OnActivation reads its ButtonName. While active, the control takes characters from the
 * on-screen keyboard, watches the text box's own changes and handles physical keys, and it warns
 * through a message box when text would pass the length limit. Saving, by the menu button or the
 * Enter key, raises TextChangedEvent with the item's Key and the current text, then closes the way
 * Escape does. OnDeactivation removes the handlers that OnActivation added.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZENDARO.Common.Events;
using ZENDARO.Gui.Common.Components.KeyboardControl;
using ZENDARO.Gui.Common.Forms.Dialogs;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.Component.Menus;
using ButtonState = ZENDARO.Gui.Common.Menus.Enumerations.ButtonState;

namespace ZENDARO.Gui.Common.Components.TextBoxControl
{
    public class TextBoxControl : DialogBaseControl
    {
        private EvreRex.TransparentControls.TLabel _Label;
        private RoundTextBoxControl _roundTextBoxControl;
        private Panel _textBoxPanel;

        private EditorItem _item;

        private TextBoxControlMenuController _menuCtrl;

        /// <summary>
        /// Length limit applied to typing; it is 120 until Editor copies the item's MaxLength.
        /// </summary>
        private int _maxTextLength;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Raised on save with Arg1 set to EditorItem.Key and Arg2 set to the text box's text, so a
        /// listener can tell which item was edited.
        /// </summary>
        public event EventHandler<TwoParamEventArgs<int, string>> TextChangedEvent;

        public void OnTextChangedEvent(TwoParamEventArgs<int, string> e)
        {
            // The delegate is copied first so a handler removed on another thread between the null
            // check and the call cannot leave a null to invoke.
            EventHandler<TwoParamEventArgs<int, string>> handler = TextChangedEvent;
            if (handler != null) 
                handler(this, e);
        }

        /// <summary>
        /// Guards DialogBaseControlKeyDown so its key handling runs one call at a time.
        /// </summary>
        private readonly object _lockObj = new object();

        public TextBoxControl()
        {
            InitializeComponent();

            // The panel spans the primary screen's width minus a 130-pixel strip. On a 1024-pixel
            // screen it is 894 wide, and it is placed 35 pixels down.
            int width = Screen.PrimaryScreen.Bounds.Width;
            int buttonWidth = 130;
            _textBoxPanel.Size = new Size(width - buttonWidth, 35);
            _textBoxPanel.Location = new Point(0, 35);

            AddControl(_textBoxPanel); // this will allow the textbox to get focus so it can process keyboard input

            // The menu controller keeps a reference back to this control, exposed through its
            // AppCtrl property.
            _menuCtrl = new TextBoxControlMenuController(this)
            {
                Dock = DockStyle.Fill,
            };

            AddMenu(_menuCtrl);

            _maxTextLength = 120;
        }

        public EditorItem Editor
        {
            get { return _item; }
            set
            {
                _item = value;
                // value must not be null, because its Label is read at once.
                _Label.Text = value.Label;

                // check the keyboard type needed
                _roundTextBoxControl.IsNumericOnly = (_item.KeyBoardFunction == KeyboardControl.KeyBoardFunction.Numeric);

                _roundTextBoxControl.Text = value.Text;
                DefaultMessage = value.Description;
                Title = value.Title;

                // The new limit applies to later keystrokes and text changes; text already placed
                // in the box is not trimmed here.
                _maxTextLength = _item.MaxLength;
            }
        }

        internal override void OnActivation()
        {
            base.OnActivation();

            // With all text selected, the first on-screen key takes the SelectionLength > 0 branch
            // of KeyboardCtrlKeyBoardEvent, which skips the length check.
            _roundTextBoxControl.SelectAll();

            // Removing the handler before adding it keeps exactly one subscription even if the
            // control is activated again without a deactivation in between.
            KeyboardCtrl.KeyBoardEvent -= KeyboardCtrlKeyBoardEvent;
            KeyboardCtrl.KeyBoardEvent += KeyboardCtrlKeyBoardEvent;

            _menuCtrl.MenuList.ActionButtonClickedEvent += MenuListActionButtonClickedEvent;
            // Needs Editor to have been set. The menu rebuilds its button only when this name
            // differs from the current one.
            _menuCtrl.UpdateButtonName(_item.ButtonName);

            _roundTextBoxControl.TextChanged += new EventHandler(RoundTextBoxControlTextChanged);
        }

        void RoundTextBoxControlTextChanged(object sender, EventArgs e)
        {
            // Catches text that reaches the box by paths other than the length-checked keyboard
            // branch, such as the append on a selection. When the length passes the limit, it
            // shows the warning and then calls Delete, the same call the keyboard's Delete key
            // makes.
            int numberOfChars = _roundTextBoxControl.Text.Length;

            // if the user is over max chars limit
            if (numberOfChars > _maxTextLength)
            {
                var msgBox = DialogMngr.MsgBox;
                msgBox.Text = "The text enterered exceeds the " + _maxTextLength + " characters limit.";
                msgBox.Title = "Max Text Length Limit";
                msgBox.Buttons = new string[] { "Dismiss" };
                msgBox.AutoCloseDelay = 5;
                msgBox.DefaultButton = 0;
                msgBox.ShowDialog(this);

                _roundTextBoxControl.Delete();
                return;
            }
        }

        void MenuListActionButtonClickedEvent(object sender, TwoParamEventArgs<string, ButtonState> e)
        {
            // Only the Clicked state saves; any other button state is ignored.
            if (e.Arg2 == ButtonState.Clicked)
            {
                HandleSavedClicked();
            }
        }

        void HandleSavedClicked()
        {
            // Listeners receive the key and text first. The base class's escape handling, the same
            // path the Escape key takes, runs only after they return.
            OnTextChangedEvent(new TwoParamEventArgs<int, string>(_item.Key, _roundTextBoxControl.Text));
            OnEscapeKeyPressed();
        }

        void KeyboardCtrlKeyBoardEvent(object sender, KeyboardEventArgs e)
        {
            _roundTextBoxControl.Focus();

            switch (e.KeyPressedActionType)
            {
                case KeyPressedActionTypeEnum.Space:
                    _roundTextBoxControl.Space();
                    break;
                case KeyPressedActionTypeEnum.Delete:
                    _roundTextBoxControl.Delete();
                    break;
                // On-screen Enter falls into the default case, so its key text is inserted like
                // any other key's. Only the physical Enter key saves.
                case KeyPressedActionTypeEnum.Enter:
                default:
                    // When text is selected, the key is appended without any length check.
                    if (_roundTextBoxControl.SelectionLength > 0)
                    {
                        _roundTextBoxControl.AppendText(e.KeyboardKeyPressed);
                    }
                    else
                    {
                        if (_roundTextBoxControl.Text.Length < _maxTextLength)
                        {
                            // Worked example with a limit of 120: at 119 characters, a
                            // one-character key gives 120, reduced to 119, which is below 120, so
                            // the key is appended and the text reaches 120. At 120 characters the
                            // outer check fails and the warning shows. A two-character key at 119
                            // gives 121, reduced to 120, so it is refused.
                            int possibleLength = _roundTextBoxControl.Text.Length + e.KeyboardKeyPressed.Length;
                            if (possibleLength > 0)
                                possibleLength--;   // adjust....0 based array length

                            if (possibleLength < _maxTextLength)
                            {
                                _roundTextBoxControl.AppendText(e.KeyboardKeyPressed);
                            }
                            else
                            {
                                var msgBox = DialogMngr.MsgBox;
                                msgBox.Text = "The text enterered exceeds the " + _maxTextLength + " characters limit.";
                                msgBox.Title = "Max Text Length Limit";
                                msgBox.Buttons = new string[] { "Dismiss" };
                                msgBox.AutoCloseDelay = 5;
                                msgBox.DefaultButton = 0;
                                msgBox.ShowDialog(this);
                            }
                        }
                        else
                        {
                            var msgBox = DialogMngr.MsgBox;
                            msgBox.Text = "The text enterered exceeds the " + _maxTextLength + " characters limit.";
                            msgBox.Title = "Max Text Length Limit";
                            msgBox.Buttons = new string[] { "Dismiss" };
                            msgBox.AutoCloseDelay = 5;
                            msgBox.DefaultButton = 0;
                            msgBox.ShowDialog(this);
                        }
                    }
                    break;
                    
            }
        }

        internal override void OnDeactivation()
        {
            // Removes each handler OnActivation added, before the base deactivation runs.
            _roundTextBoxControl.TextChanged -= new EventHandler(RoundTextBoxControlTextChanged);

            KeyboardCtrl.KeyBoardEvent -= KeyboardCtrlKeyBoardEvent;

            _menuCtrl.MenuList.ActionButtonClickedEvent -= MenuListActionButtonClickedEvent;

            base.OnDeactivation();
        }

        protected override void DialogBaseControlKeyDown(object sender, KeyEventArgs e)
        {
            // Keys named in the switch are marked handled; any other key is left for further
            // processing.
            bool processed = true;
            lock (_lockObj)
            {
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        OnEscapeKeyPressed();
                        break;
                    case Keys.Enter:
                        // Enter saves and closes, the same as the menu button.
                        HandleSavedClicked();
                        break;
                    // F5, F4, Up and Down are swallowed: they are marked handled and nothing else
                    // is done.
                    case Keys.F5:
                    case Keys.F4:
                    case Keys.Up:
                    case Keys.Down:
                        break;
                    default:
                        processed = false;
                        break;
                }

                // If the key was processed in our switch statement, set the
                // system key to true so no further action is taken.
                if (processed)
                    e.Handled = true;
            } // End lock
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._Label = new EvreRex.TransparentControls.TLabel();
            this._roundTextBoxControl = new RoundTextBoxControl();
            this._textBoxPanel = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            //
            // _mainlabel
            //
            this._Label.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(201)))), ((int)(((byte)(201)))));
            this._Label.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this._Label.Dock = System.Windows.Forms.DockStyle.Left;
            this._Label.Location = new System.Drawing.Point(0, 0);
            this._Label.Name = "tLabel1";
            this._Label.Size = new System.Drawing.Size(90, 32);
            this._Label.Text = "tLabel1";
            this._Label.MarginLeftRight = 2;
            this._Label.MarginTopBottom = 0;
            this._Label.TextAlignVertical = System.Drawing.StringAlignment.Center;
            //
            // _roundTextBox
            //
            this._roundTextBoxControl.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(201)))), ((int)(((byte)(201)))));
            this._roundTextBoxControl.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(88)))), ((int)(((byte)(88)))), ((int)(((byte)(88)))));
            this._roundTextBoxControl.Dock = System.Windows.Forms.DockStyle.Left;
            this._roundTextBoxControl.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this._roundTextBoxControl.Location = new System.Drawing.Point(0, 0);
            this._roundTextBoxControl.Name = "_roundTextBoxControl";
            this._roundTextBoxControl.Radius = 3;
            this._roundTextBoxControl.Size = new System.Drawing.Size(442, 35);
            this._roundTextBoxControl.TabIndex = 1;
            //
            // _textBoxPanel
            //
            this._textBoxPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(201)))), ((int)(((byte)(201)))));
            this._textBoxPanel.Controls.Add(this._roundTextBoxControl);
            this._textBoxPanel.Controls.Add(this._Label);
            this._textBoxPanel.Location = new System.Drawing.Point(94, 3);
            this._textBoxPanel.Name = "_textBoxPanel";
            this._textBoxPanel.Size = new System.Drawing.Size(481, 35);
            //
            // TextBoxControl
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Name = "TextBoxControl";
            this.Size = new System.Drawing.Size(684, 231);
            this.ResumeLayout(false);
        }


        #endregion


    }

}
