namespace ZENDARO.Gui.Common.Menus.MenuItems
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using ZENDARO.Common.Events;
    using Forms;
    using ButtonState = ZENDARO.Gui.Common.Menus.Enumerations.ButtonState;
    using ButtonType = ZENDARO.Gui.Common.Menus.Enumerations.ButtonType;

    /// <summary>
    /// Represents the base menu item.
    /// </summary>
    public class BaseMenuButton : UserControl, IButton
    {
        /// <summary>
        /// The integer value of the button.
        /// </summary>
        protected int iValue;
        /// <summary>
        /// The maximum integer value.
        /// </summary>
        private int iMax = 10;
        private string subMenuName;
        private string dialogName;
        private string keyName;

        /// <summary>
        /// The header text.
        /// </summary>
        private string header = "";

        /// <summary>
        /// The initial value.
        /// </summary>
        private string initialValue;

        /// <summary>
        /// The string value.
        /// </summary>
        private string stringValue = "";

        /// <summary>
        /// The button type.
        /// </summary>
        private ButtonType type;

        /// <summary>
        /// The button state.
        /// </summary>
        private ButtonState state = ButtonState.Inactive;

        /// <summary>
        /// Whether the button can become active.
        /// </summary>
        private bool canBeActive = false;

        /// <summary>
        /// Whether the button value is editable.
        /// </summary>
        private bool isEditable = true;

        /// <summary>
        /// The data binding of the button.
        /// </summary>
        private Binding bindingData;

        private string _menuKeyName;
        private string[] imageResx;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Event raised when the integer value has changed.
        /// </summary>
        public event EventHandler<OneParamEventArg<int>> ValueChangedEvent;

        /// <summary>
        /// Event raised when the button state has changed.
        /// </summary>
        public event EventHandler<TwoParamEventArgs<ButtonType, ButtonState>> StateChangedEvent;

        /// <summary>
        /// Event for when the menu item is clicked.
        /// </summary>
        public event EventHandler<ButtonEventArg> ButtonClickedEvent; 

        /// <summary>
        /// Instance event for when self is clicked.
        /// </summary>
        public event EventHandler<ButtonEventArg> ButtonPressedEvent;
        
        /// <summary>
        /// Initializes a new instance of the BaseMenuButton object.
        /// </summary>
        public BaseMenuButton(string keyName, string header, ButtonType type)
        {
            // Both constructors default ShortcutAllowed to true. The parameterless one never sets
            // Type, so that button raises no StateChangedEvent until Type is assigned.
            InitializeComponent();
            ShortcutAllowed = true;
            KeyName = keyName;
            Header = header;
            Type = type;
        }

        /// <summary>
        /// Initializes a new instance of the BaseMenuButton object.
        /// </summary>
        public BaseMenuButton()
        {
            InitializeComponent();
            ShortcutAllowed = true;
        }

        #region Protected Methods
        /// <summary>
        /// Called when the menu is pressed.
        /// </summary>
        protected virtual void OnMenuButtonPressed()
        {
            // Default implementation: Do nothing
        }

        #endregion // Protected Methods

        #region Protected Methods

        /// <summary>
        /// Toggles the state between the values available in ButtonState.
        /// </summary>
        protected void ToggleState()
        {
            // Any state other than Inactive toggles to Inactive.
            if (state == ButtonState.Inactive) // Unpressed Action button
            {
                // Setting State raises StateChangedEvent through the setter.
                State = ButtonState.Active; // Send button pressed signal
            }
            else
            {
                State = ButtonState.Inactive; // Send ready state signal
            }
        }

        #endregion // Protected Methods

        #region Public Properties
        /// <summary>
        /// Gets or sets the menu names.
        /// </summary>
        public string[] MenuNames { get; set; }

        /// <summary>
        /// Gets or sets the menu key name; also sets the shortcut name if none is set.
        /// </summary>
        public string MenuKeyName
        {
            get
            {
                return _menuKeyName;
            }
            set
            {
                _menuKeyName = value;
                // The shortcut name follows the key name only while it is null. Set
                // MenuShortcutName first to keep a different shortcut; later key name changes
                // leave it unchanged.
                if (MenuShortcutName == null)
                {
                    MenuShortcutName = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the shortcut name.
        /// </summary>
        public string MenuShortcutName { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the shortcut is allowed.
        /// </summary>
        /// <remarks>
        /// This property is used to determine if a shortcut should get stored in the 
        /// shortcut repository. Disabling the shortcut is used for cyclic menu elements.
        /// </remarks>
        public bool ShortcutAllowed { get; set; }

        /// <summary>
        /// Gets or sets the button type.
        /// </summary>
        public ButtonType Type
        {
            get
            {
                return type;
            }
            set
            {
                type = value;

                // Only these four types can become active, and only ParameterEntry is editable.
                // Any other type raises no StateChangedEvent.
                switch (type)
                {
                    case ButtonType.NSubmenu:
                        canBeActive = true;
                        isEditable = false;
                        break;
                    case ButtonType.Action:
                        canBeActive = true;
                        isEditable = false;
                        break;
                    case ButtonType.ParameterEntry:
                        canBeActive = true;
                        isEditable = true;
                        break;
                    case ButtonType.Dialog:
                        canBeActive = true;
                        isEditable = false;
                        break;
                    default:
                        canBeActive = false;
                        isEditable = false;
                        break;
                }
            }
        }

        /// <summary>
        /// Gets or sets the button state.
        /// </summary>
        public virtual ButtonState State
        {
            get
            {
                return state;
            }
            set
            {
                // Value sanity check not needed
                state = value;

                // There is no equality check, so assigning the current state again still calls
                // OnMenuButtonPressed and raises StateChangedEvent. The override runs before
                // subscribers see the event.
                OnMenuButtonPressed(); // Virtual method again for user input & post processing             

                OnStateChanged(state); // Raise the ButtonPressed event, then update the button
            }
        }

        /// <summary>
        /// Gets or sets the integer value.
        /// </summary>
        public virtual int IValue
        {
            get
            {
                return iValue;
            }
            set
            {
                // Unlike State, this fires only on a real change, so assigning the same value
                // twice raises the event once.
                if (iValue != value)
                {
                    iValue = value;

                    OnMenuButtonPressed(); // Virtual method again for user input & post processing  

                    OnValueChanged(iValue); // Raise the ValueChanged event, then update the button
                }
            }
        }

        /// <summary>
        /// Gets or sets the string value.
        /// </summary>
        public virtual string StringValue
        {
            get
            {
                return stringValue;
            }
            // Setting StringValue raises no event, unlike IValue and State.
            set
            {
                stringValue = value;
            }
        }

        /// <summary>
        /// Gets or sets the maximum integer value.
        /// </summary>
        public int IMax
        {
            get
            {
                return iMax;
            }
            set
            {
                iMax = value;
            }
        }

        /// <summary>
        /// Gets or sets the header text.
        /// </summary>
        public virtual string Header
        {
            get
            {
                return header;
            }
            set
            {
                header = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the sub menu.
        /// </summary>
        public string SubMenuName
        {
            get
            {
                return subMenuName;
            }
            set
            {
                subMenuName = value;
            }
        }

        /// <summary>
        /// Gets or sets the dialog name.
        /// </summary>
        public string DialogName
        {
            get
            {
                return dialogName;
            }
            set
            {
                dialogName = value;
            }
        }

        /// <summary>
        /// Gets or sets the menu item's unique key name.
        /// </summary>
        public string KeyName
        {
            get
            {
                return keyName;
            }
            set
            {
                keyName = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the button can become active.
        /// </summary>
        public bool CanBeActive
        {
            get
            {
                return canBeActive;
            }
        }

        /// <summary>
        /// True only for ParameterEntry buttons.
        /// </summary>
        public bool IsEditable
        {
            get
            {
                return isEditable;
            }
        }

        /// <summary>
        /// Gets or sets the data binding.
        /// </summary>
        public Binding BindingData
        {
            get
            {
                return bindingData;
            }
            set
            {
                bindingData = value;
            }
        }

        /// <summary>
        /// Gets or sets the initial value.
        /// </summary>
        public string InitialValue
        {
            get
            {
                return initialValue;
            }
            set
            {
                initialValue = value;
            }
        }

        public string[] ImageResx
        {
            get
            {
                return imageResx;
            }
            set
            {
                imageResx = value;
            }
        }

        #endregion // Public Properties



        #region Protected Event Invoker

        /// <summary>
        /// Invokes the event.
        /// </summary>
        /// <param name="iValue">The integer value.</param>
        protected void OnValueChanged(int iValue)
        {
            if (ValueChangedEvent != null)
            {
                ValueChangedEvent(this, new OneParamEventArg<int>(iValue));
            }
        }

        /// <summary>
        /// Invokes the event.
        /// </summary>
        /// <param name="state">The state value.</param>
        protected void OnStateChanged(ButtonState state)
        {
            // When the type cannot become active, the state field still changes but no event is
            // raised.
            if (StateChangedEvent != null && canBeActive)
            {
                StateChangedEvent(this, new TwoParamEventArgs<ButtonType, ButtonState>(type, state));
            }
        }

        /// <summary>
        /// The event argument carries this button.
        /// </summary>
        protected void OnButtonClicked()
        {
            if (ButtonClickedEvent != null)
            {
                ButtonClickedEvent(this, new ButtonEventArg(this));
            }
        }
        #endregion // Protected Event Invoker
        #region IButton Members
        #region IButton Interface Not Implemented
        /// <summary>
        /// Sets the font of all button's item element.
        /// </summary>
        /// <value>The button font.</value>
        public List<Font> ButtonFont
        {
            // The assigned value is discarded.
            set { }
        }
        public event EventHandler<ButtonEventArg> PressAndHoldEvent;

        public void ActivateButtonClicked(int iValue)
        {
        }

        #endregion // IButton Members
        #endregion // IButton Property

        private bool _isInactive;

        public bool IsInactive
        {
            get
            {
                return _isInactive;
            }
            set
            {
                _isInactive = value;
                // Inactive maps to a disabled control, so the button stops taking input.
                SetInactive(value);
            }
        }

        private void SetInactive(bool isInactive)
        {
            Enabled = !isInactive;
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

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            BackColor = Color.Transparent;
            Font = new Font("Arial", 10F, FontStyle.Bold);
            Name = "BaseMenuButton";
            Size = new Size(113, 53);
            ResumeLayout(false);
        }
    }
}
