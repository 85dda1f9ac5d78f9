/*
 * Implements an image-drawn menu button as a user control that wraps one picture box and forwards
 * its mouse events to the control's own handlers. A press shows the pressed image and raises
 * ButtonPressedEvent. When ShortcutAllowed is set, it also starts a polling wait, and if that wait
 * runs 40 polls of 30 ms, about 1.2 s, without a release, PressAndHoldEvent fires. A release after
 * a hold only restores the image and raises ButtonClickedEvent, while a normal release or
 * ActivateButtonClicked runs the toggle rules on State. State, type and value changes are reported
 * through the other events, and the image follows State through ImageResx.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using ZENDARO.Common.Events;
using ZENDARO.Core.CrossCutting;
using EvreRex.TransparentControls;
using ZENDARO.Gui.Common.Forms;
using static ZENDARO.VnaGui.View.GuiEnum;

namespace ZENDARO.Gui.Common.Menus.MenuItems
{
    public class MenuButton : UserControl, IButton 
    {
        #region ImageResx

        /// <summary>
        /// Shown on every press regardless of ImageResx; it stays until OnMenuButtonPressed
        /// reapplies an ImageResx entry, which it does only once ImageResx has been set.
        /// </summary>
        private const string ImageResxPressed = @"ZENDARO.Gui.Resources.recessed-button-green-113-53.png";

        #endregion

        #region Constructors and Destructor
        /// <summary>
        /// Defaults are shortcuts allowed, Inactive state and ParameterEntry type. The two lambdas
        /// re-raise picture box mouse events as this control's MouseDown and MouseUp, which
        /// InitializeComponent wires to the press and release handlers, so clicks on the child
        /// image reach them.
        /// </summary>
        public MenuButton()
        {
            ShortcutAllowed = true;
            _buttonState = Enumerations.ButtonState.Inactive;
            Type = Enumerations.ButtonType.ParameterEntry;
            InitializeComponent();
            Font = new Font("Arial",10,FontStyle.Bold);
            PictureLocation = @"ZENDARO.Gui.Resources.button-grey-113-53.png";  //setting image
            
            tPictureBox1.MouseDown += (sender, e) => OnMouseDown(e);
            tPictureBox1.MouseUp += (sender, e) => OnMouseUp(e);
        }

        public MenuButton(Enumerations.ButtonType type) : this()
        {
            Type = type;
        }
        #endregion

        #region Instance Variables

        private string _header;
        private string _stringValue;
        private int _iValue;
        private Enumerations.ButtonType _buttonType;
        private Enumerations.ButtonState _buttonState;
        private string _result;
        private string[] _imageResx;

        /// <summary>
        /// When true, state changes still swap the image but raise no StateChangedEvent, presses
        /// beep, and releases always toggle a second time.
        /// </summary>
        private bool _isInactive;

        /// <summary>
        /// Set while a press-and-hold wait is pending; clearing it makes the wait loop exit early
        /// and skip its callback.
        /// </summary>
        private bool _isTimerStarted;
        /// <summary>
        /// Set when the hold fires so that the following release skips the toggle logic.
        /// </summary>
        private bool _pressAndHoldActivated;

        private string _menuKeyName;

        private System.ComponentModel.IContainer components = null;
        private TPictureBox tPictureBox1;
        #endregion

        #region Events

        public event EventHandler<OneParamEventArg<int>> ValueChangedEvent;

        public event EventHandler<TwoParamEventArgs<Enumerations.ButtonType, Enumerations.ButtonState>> StateChangedEvent;

        public event EventHandler<ButtonEventArg> ButtonClickedEvent;

        public event EventHandler<ButtonEventArg> PressAndHoldEvent;

        public event EventHandler<ButtonEventArg> ButtonPressedEvent;

        #endregion

        #region Properties

        /// <summary>
        /// Ignored once disposed; otherwise the font is copied onto the picture box so that its
        /// text uses it too.
        /// </summary>
        public Font Font
        {
            get
            {
                return base.Font;
            }
            set
            {
                if (!IsDisposed)
                {
                    base.Font = value;
                    tPictureBox1.Font = base.Font;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Write-only: shows the header and result on two lines and raises ValueChangedEvent with
        /// -1 rather than a numeric value.
        /// </summary>
        public string Result
        {
            set 
            { 
                _result = value;
                tPictureBox1.Text = _header + "\n" + _result;
                OnValueChanged(-1);
            }
        }

        public string StringValue
        {
            get
            {
                return _stringValue;
            }
            set
            {
                _stringValue = value;
                Result = value;
            }
        }

        /// <summary>
        /// Until a result has been set, the button shows the header alone; after that, both lines
        /// are kept.
        /// </summary>
        public string Header
        {
            get { return _header; }
            set
            {
                _header = value;
                if (_result != null)
                {
                    tPictureBox1.Text = _header + "\n" + _result;
                }
                else
                {
                    tPictureBox1.Text = value;
                }
            }
        }

        /// <summary>
        /// Submenu, action and dialog buttons can be active but not edited, and parameter entries
        /// can be both. Every other type, Toggle included, is neither, so such buttons never raise
        /// StateChangedEvent.
        /// </summary>
        public Enumerations.ButtonType Type
        {
            get { return _buttonType; }
            set
            {
                _buttonType = value;
                switch (_buttonType)
                {
                    case Enumerations.ButtonType.NSubmenu:
                    case Enumerations.ButtonType.Action:
                    case Enumerations.ButtonType.Dialog:
                        CanBeActive = true;
                        IsEditable = false;
                        break;
                    case Enumerations.ButtonType.ParameterEntry:
                        CanBeActive = true;
                        IsEditable = true;
                        break;
                    default:
                        CanBeActive = false;
                        IsEditable = false;
                        break;
                }
            }
        }

        /// <summary>
        /// Only a real change does anything: the image is reapplied first, then StateChangedEvent
        /// is raised unless IsInactive is set.
        /// </summary>
        public Enumerations.ButtonState State
        {
            get { return _buttonState; }
            set
            {
                if (_buttonState != value)
                {
                    _buttonState = value;
                    OnMenuButtonPressed();
                    if (_isInactive) return;
                    OnStateChanged(_buttonState);
                }
            }
        }

        public bool CanBeActive { get; private set; }

        public bool IsEditable { get; private set; }

        public bool IsInactive
        {
            get { return _isInactive; }
            set { _isInactive = value; }
        }

        /// <summary>
        /// Raises ValueChangedEvent only when the number actually changes.
        /// </summary>
        public int IValue
        {
            get { return _iValue; }
            set
            {
                if (_iValue != value)
                {
                    _iValue = value;
                    OnValueChanged(_iValue);
                }
            }

        }

        public string KeyName { get; set; }

        public System.Windows.Forms.Binding BindingData { get; set; }

        public string InitialValue { get; set; }
        public bool ShortcutAllowed { get; set; }

        /// <summary>
        /// The first key name also becomes the shortcut name while none is set; later key names
        /// leave an existing shortcut name alone.
        /// </summary>
        public string MenuKeyName
        {
            get { return _menuKeyName; }
            set
            {
                _menuKeyName = value;
                if (MenuShortcutName == null)
                {
                    MenuShortcutName = value;
                }
            }
        }
        public string MenuShortcutName { get; set; }
        public string[] MenuNames { get; set; }

        private string PictureLocation
        {
            get
            {
                return tPictureBox1.ImageResx;
            }
            set
            {
                tPictureBox1.ImageResx = value;
            }
        }
        #endregion

        #region Private Helpers

        /// <summary>
        /// Picks the image for the current state: entry 0 normally, and entry 1 only when Active
        /// and a second entry exists. With no ImageResx, the current image is kept. Update forces
        /// an immediate repaint.
        /// </summary>
        private void OnMenuButtonPressed()
        {
            if (_imageResx == null) return;
            var location = _imageResx[0];
            if (_imageResx.Length > 1 && _buttonState == Enumerations.ButtonState.Active)
            {
                location = _imageResx[1];
            }
            PictureLocation = location;  //setting image
            Update();
        }


        /// <summary>
        /// Flips between Active and Inactive through the State setter, so each flip also updates
        /// the image and may raise StateChangedEvent.
        /// </summary>
        private void ToggleState()
        {
            State = _buttonState == Enumerations.ButtonState.Inactive ? Enumerations.ButtonState.Active : Enumerations.ButtonState.Inactive;
        }

        /// <summary>
        /// The guard keeps a second press from starting another wait while one is still pending.
        /// </summary>
        private void TimerStart()
        {
            if (!_isTimerStarted)
            {
                _isTimerStarted = true;
                StartTimer(TimerTick);
            }
        }

        /// <summary>
        /// Sleeps in 30 ms steps up to 40 times, about 1.2 s, stopping early when the flag is
        /// cleared; the callback runs only if the full wait passed with the flag still set.
        /// Example: a release after 10 polls clears the flag, the loop exits at count 10 and
        /// nothing fires.
        /// </summary>
        [Async]
        private void StartTimer(Action doWork)
        {
            var count = 0;

            do
            {
                Thread.Sleep(30);
                count++;
            } while (_isTimerStarted && count < 40);

            if(_isTimerStarted && count >= 40)
                doWork();
        }


        private void TimerStop()
        {
            if (_isTimerStarted)
            {
                _isTimerStarted = false;
            }
        }
        
        /// <summary>
        /// Rechecks disposal and the flag because a release or Dispose may land after the wait has
        /// finished; the timer is stopped before PressAndHoldEvent is raised.
        /// </summary>
        [CrossThreadMethod]
        private void TimerTick()
        {
            if (IsDisposed) return;
            if (!_isTimerStarted) return;
            TimerStop();
            OnPressAndHoldEvent(new ButtonEventArg(this));
        }

        #endregion

        #region EventHandlers

        /// <summary>
        /// Inactive buttons still raise ButtonPressedEvent and can start a hold; the beep is the
        /// only difference for them here.
        /// </summary>
        private void PictureBox1MouseDown(object sender, MouseEventArgs e)
        {
            PictureLocation = ImageResxPressed;  //setting image
            Update();

            if (IsInactive)
            {
                GuiManagerFactory.Instance.GetDialogManager().Beep();
            }
            OnButtonPressedEvent(new ButtonEventArg(this));

            if (ShortcutAllowed)
            {
                TimerStart();
            }
        }

        /// <summary>
        /// Example for a non-Toggle button in the Inactive state: the first toggle makes it Active
        /// and the second returns it to Inactive, so it briefly paints the active image and reports
        /// two state changes. A Toggle button that is Inactive and not IsInactive ends up Active,
        /// because the second toggle is skipped.
        /// </summary>
        private void PictureBox1MouseUp(object sender, MouseEventArgs e)
        {
            TimerStop();

            // After a hold, the state is left alone; the image is restored and a click is still
            // reported.
            if (_pressAndHoldActivated)
            {
                _pressAndHoldActivated = false;
                OnMenuButtonPressed();
                OnButtonClicked();
                return;
            }
            if (_buttonState == Enumerations.ButtonState.Inactive)
            {
                ToggleState();
            }
            if (_buttonType != Enumerations.ButtonType.Toggle || IsInactive)
            {
                ToggleState();
            }
            OnButtonClicked();
            
        }

        #endregion

        #region Event Triggers

        private void OnValueChanged(int iValue)
        {
            if (ValueChangedEvent != null)
            {
                ValueChangedEvent(this, new OneParamEventArg<int>(iValue));
            }
        }

        /// <summary>
        /// Buttons that cannot be active never raise StateChangedEvent.
        /// </summary>
        private void OnStateChanged(Enumerations.ButtonState state)
        {
            if (StateChangedEvent != null && CanBeActive)
            {
                StateChangedEvent(this, new TwoParamEventArgs<Enumerations.ButtonType, Enumerations.ButtonState>(_buttonType, state));
            }
        }

        private void OnButtonClicked()
        {
            if (ButtonClickedEvent != null)
            {
                ButtonClickedEvent(this, new ButtonEventArg(this));
            }
        }

        private void OnButtonPressedEvent(ButtonEventArg e)
        {
            var handler = ButtonPressedEvent;
            if (handler != null) handler(this, e);
        }

        /// <summary>
        /// Marks the hold before raising the event so that the coming release takes the hold path.
        /// </summary>
        private void OnPressAndHoldEvent(ButtonEventArg e)
        {
            _pressAndHoldActivated = true;

            var handler = PressAndHoldEvent;
            if (handler != null) handler(this, e);
        }

        #endregion

        #region Button Interface Methods

        /// <summary>
        /// Performs a full click from code with the same toggle rules as a mouse release but
        /// without a hold timer; any pending hold is cancelled first.
        /// </summary>
        public void ActivateButtonClicked(int iValue)
        {
            TimerStop();
            OnButtonPressedEvent(new ButtonEventArg(this));
            PictureLocation = ImageResxPressed;  //setting image
            Update();
            if (_buttonState == Enumerations.ButtonState.Inactive)
            {
                ToggleState();
            }
            if (_buttonType != Enumerations.ButtonType.Toggle || IsInactive)
            {
                ToggleState();
            }
            OnButtonClicked();
        }

        /// <summary>
        /// Only the first font in the list is used; an empty list throws on the index.
        /// </summary>
        public List<Font> ButtonFont
        {
            set { Font = value[0]; }
        }

        /// <summary>
        /// Setting the images repaints right away with the entry that matches the current state.
        /// </summary>
        public string[] ImageResx
        {
            get
            {
                return _imageResx;
            }
            set
            {
                _imageResx = value;
                OnMenuButtonPressed();
            }
        }

        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Clearing the timer flag stops a pending hold wait from firing after disposal.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if(disposing && components != null)
            {
                components.Dispose();
            }
            TimerStop();
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            tPictureBox1 = new TPictureBox();
            tPictureBox1.ImageResx = "ZENDARO.Gui.Resources.button-grey-113-53.png";
            tPictureBox1.TextMarginBottom = 3;
            tPictureBox1.TextMarginLeft = 8;
            tPictureBox1.TextMarginRight = 8;
            tPictureBox1.TextMarginTop = 3;
            tPictureBox1.Dock = DockStyle.Fill;
            tPictureBox1.Location = new Point(0, 0);
            tPictureBox1.Name = "tPictureBox1";
            tPictureBox1.Size = new Size(113, 53);
            tPictureBox1.TabIndex = 0;
            tPictureBox1.Text = "";
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            BackColor = Color.Transparent;
            Controls.Add(tPictureBox1);
            Name = "MenuButton";
            Size = new Size(113, 53);
            MouseDown += PictureBox1MouseDown;
            MouseUp += PictureBox1MouseUp;
            ResumeLayout(false);
        }

        #endregion
    }
}
