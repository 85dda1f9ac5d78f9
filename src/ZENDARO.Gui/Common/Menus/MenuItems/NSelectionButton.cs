/*
 * User control that lays out one picture button per name, in a row or a column, and tracks one
 * selected index (IValue, where -1 means none). Setting NItemsName rebuilds the buttons when the
 * count changes and only relabels them when it does not. The layout is sized from the first image
 * resource, so ImageResx must be set first. Selection is drawn by swapping a button's image
 * between the first (off) and second (on) resource entries. Mouse down records the pressed index
 * and may start a two-second press-and-hold wait; mouse up cancels that wait and, unless a hold
 * fired, selects the released button. StateChangedEvent subscriptions are discarded.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ZENDARO.Common.Events;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Gui.Common.Utilities;
using EvreRex.TransparentControls;

namespace ZENDARO.Gui.Common.Menus.MenuItems
{
    using ZENDARO.Gui.Properties;

    public class NSelectionButton : UserControl, IButton
    {
        #region Fields (17) 

        /// <summary>
        /// Gap in pixels added once per button to the control's total width or height.
        /// </summary>
        private const int ButtonSpace = 4;
        /// <summary>
        /// Compared against elapsed TotalSeconds in StartTimer.
        /// </summary>
        private const int PressHoldTime = 2; //seconds
        private string[] _buttonNames;
        private string _menuKeyName;
        private bool _isCreated;
        private bool _isTimerStarted;
        /// <summary>
        /// Set when a press-and-hold fired, so the next mouse up does not change the selection.
        /// </summary>
        private bool _pressAndHoldActivated;
        private string[] _imageResx;
        private int _iValue;
        /// <summary>
        /// Index captured on mouse down and reported with the press-and-hold event.
        /// </summary>
        private int _selValue;
        private Size _buttonSize;
        private readonly Enumerations.ButtonType _buttonType;
        private readonly Enumerations.ButtonState _buttonState;
        private readonly List<TPictureBox> _buttonList;
        private bool _isInactive;
        private System.ComponentModel.IContainer components;


        #endregion Fields 

        #region Events (4) 

        // Raised when Value changed
        public event EventHandler<OneParamEventArg<int>> ValueChangedEvent;

        // Raised when the State of the Button changes
        public event EventHandler<TwoParamEventArgs<Enumerations.ButtonType, Enumerations.ButtonState>> StateChangedEvent
        {
            // Handlers are discarded, so subscribers to this event never run.
            add { }
            remove { }
        }

        // Raised when the Button is clicked.
        public event EventHandler<ButtonEventArg> ButtonClickedEvent;

        // Raised when the Button is pressed.
        public event EventHandler<ButtonEventArg> ButtonPressedEvent;

        //Raise when button had been pressed and help for minimun time
        public event EventHandler<ButtonEventArg> PressAndHoldEvent;

        #endregion Events 

        #region Constructors (1) 

        public NSelectionButton()
        {
            InitializeComponent();
            _buttonList = new List<TPictureBox>();
            _buttonType = Enumerations.ButtonType.NSelection;
            _buttonState = Enumerations.ButtonState.Inactive;
            // -1 means nothing is selected; UpdateImage ignores negative indexes.
            _iValue = -1;
            ShortcutAllowed = true;
            Orientation = Orientation.Vertical;
        }

        #endregion Constructors 

        #region Properties (23) 

        public Orientation Orientation { get; set; }

        public string[] NItemsName
        {
            get { return _buttonNames; }
            set
            {
                _buttonNames = value;
                // Example: with 2 buttons, 2 names relabel them and 3 names rebuild them. A null
                // array throws here.
                if (_buttonNames.Length == _buttonList.Count)
                {
                    UpdateText();
                }
                else
                {
                    InitializeControl();
                }
                Invalidate();
            }
        }

        public Enumerations.ButtonType Type
        {
            get { return _buttonType; }
            // Assignments are ignored; the type is fixed in the constructor.
            set { }
        }

        public Enumerations.ButtonState State
        {
            get { return _buttonState; }
            // Assignments are ignored; the state is fixed in the constructor.
            set { }
        }

        public int IValue
        {
            get { return _iValue; }
            set
            {
                // Setting the current value again raises nothing. Example: going from 0 to 1 turns
                // button 0 off and button 1 on, then raises ValueChangedEvent with 1. Out-of-range
                // values are stored and raised, but no image changes.
                if (_iValue != value)
                {
                    //set unselected( off) current image 
                    UpdateImage(_iValue, false);
                    _iValue = value;

                    //set selected( on) new image 
                    UpdateImage(_iValue, true);
                    OnValueChanged(_iValue);
                }
            }
        }

        public string StringValue
        {
            get
            {
                // Returns an empty string for -1 and for indexes at or beyond the button count.
                return _iValue < _buttonList.Count ? ( _iValue == -1 ?  "" : _buttonList[_iValue].Text) : "";
            }
            set { }
        }

        public string[] ImageResx
        {
            get { return _imageResx; }
            set { _imageResx = value; }
        }

        public string[] MenuNames
        {
            get;
            set;
        }

        public bool ShortcutAllowed
        {
            get;
            set;
        }

        public string Header
        {
            get;
            set;
        }

        public string MenuKeyName
        {
            get { return _menuKeyName; }
            set
            {
                _menuKeyName = value;
                // MenuShortcutName defaults to the first MenuKeyName unless it was already set.
                if (MenuShortcutName == null)
                {
                    MenuShortcutName = value;
                }        
            }
        }

        public string MenuShortcutName
        {
            get;
            set;
        }

        public string KeyName
        {
            get;
            set;
        }

        public bool CanBeActive
        {
            get { return false; }
        }

        public bool IsEditable
        {
            get { return false; }
        }

        public Binding BindingData
        {
            get;
            set;
        }

        public string InitialValue
        {
            get;
            set;
        }

        public List<Font> ButtonFont
        {
            set
            {
                // Only the first font is used, so the list needs at least one entry.
                Font = value[0];
                if (_buttonList.Count > 0)
                    foreach (var tb in _buttonList)
                        tb.Font = value[0];
            }
        }

        #endregion Properties 

        #region Methods (18) 
        //internal methods with event
        public void ActivateButtonClicked(int iValue)
        {
            // Indexes beyond the button count are ignored. A pending hold is cancelled first so it
            // cannot fire after this programmatic click.
            if (iValue >= _buttonList.Count)
                return;
            TimerStop();
            OnButtonPressedEvent(new ButtonEventArg(this));
            IValue = iValue;
            OnButtonClickedEvent(new ButtonEventArg(this));
        }

        // Update Text of Button
        internal void UpdateText(int index, string name)
        {
            if (_buttonList.Count > 0 && index < _buttonList.Count && index >= 0)
                _buttonList[index].Text = name;
        }

        internal string[] UpdateItems
        {
            set
            {
                // After the buttons are built, only the texts change, and UpdateText skips the
                // update when there are more names than buttons. Before that, the names go through
                // NItemsName, which builds the buttons.
                if (_isCreated)
                {
                    _buttonNames = value;
                    UpdateText();
                }
                else
                {
                    NItemsName = value;
                }
            }
        }

        public bool IsInactive
        {
            get
            {
                return _isInactive;
            }
            set
            {
                _isInactive = value;
            }
        }

        [Async, CrossThreadMethod]
        private void StartTimer(Action doWork)
        {
            // Polls every 30 ms until two seconds have passed or _isTimerStarted is cleared, then
            // runs doWork only if the wait was not cancelled.
            var start = DateTime.Now;
            do
            {
                System.Threading.Thread.Sleep(30);
            } while (((DateTime.Now - start).TotalSeconds < PressHoldTime) && _isTimerStarted);
            if (_isTimerStarted)
                doWork();
        }

        [Async, CrossThreadMethod]
        private void TimerTick()
        {
            // when we are destroyed, we just quit
            if (IsDisposed) return;

            //when Timer was stopped , new event should be set on 
            if (!_isTimerStarted) return;
            // Stops the timer before raising the event, so the following mouse up is not treated
            // as cancelling a running hold.
            TimerStop();

            //Raise Event here
            OnPressAndHoldEvent(new ButtonEventArg(this) { IValue = _selValue });
        }

        private void TimerStart()
        {
            // A second start is ignored while a wait is pending.
            if (_isTimerStarted) return;

            _isTimerStarted = true;
            StartTimer(TimerTick);
        }

        private void TimerStop()
        {
            if (!_isTimerStarted) return;

            // Clearing the flag is the only way the polling loop in StartTimer is told to stop.
            _isTimerStarted = false;
        }

        //Clear all buttons on the selection
        private void ClearButton()
        {
            if (_buttonList == null || _buttonList.Count == 0)
                return;
            // Handlers are detached before each box is removed, so removed boxes no longer call
            // back.
            foreach (var button in _buttonList)
            {
                button.MouseDown -= ButtonMouseDown;
                button.MouseUp -= ButtonMouseUp;
                Controls.Remove(button);
            }
            // Resetting this makes UpdateItems rebuild through NItemsName.
            _isCreated = false; //when trying to unselect box (only happen while create)
            _buttonList.Clear();
        }

        //Update buttons images
        private void UpdateImage(int index, bool selected)
        {
            // Nothing is drawn when there are no buttons or the index is out of range, -1
            // included.
            if (_buttonList.Count <= 0 || index >= _buttonList.Count || index < 0) return;
            // Requires at least two image entries: index 0 is the unselected image and index 1 the
            // selected one.
            _buttonList[index].ImageResx = selected ? _imageResx[1] : _imageResx[0];
            Update();
        }

        private void InitializeControl()
        {
            // Starts from the current Size; only its width and height are recalculated.
            Size size = Size;

            //no names , no buttons, return
            if (_buttonNames == null) return;

            //clear the control before start
            ClearButton();

            //get number of buttons
            int n = _buttonNames.Length;
            // With no images or zero names, the old buttons are cleared, none are built and
            // _isCreated stays false.
            if (_imageResx != null && n > 0)
            {
                // The image is loaded only to read its dimensions.
                using (var img = new Bitmap(GetType().Assembly.GetManifestResourceStream(_imageResx[0])))
                {
                    _isCreated = true; //needed to clean images
                    //calculate width and height
                    var space = ButtonSpace * _buttonNames.Length;
                    // Example with a 100x50 image and 3 names: vertical gives a size of 104x162
                    // and buttons of 104x54; horizontal gives 312x54 and buttons of 104x54.
                    var height = img.Height * _buttonNames.Length;
                    if (Orientation == Orientation.Vertical)
                    {
                        size.Width = img.Width + ButtonSpace;
                        size.Height = height + space;
                    }
                    else
                    {
                        size.Width = img.Width * _buttonNames.Length + space;
                        size.Height = img.Height + ButtonSpace;
                    }
                    Size = size;
                    _buttonSize = Orientation == Orientation.Horizontal ? new Size(Width / n, Height) : new Size(Width, Height / n);
                    var left = 0;
                    var top = 0;
                    for (int i = 0; i < _buttonNames.Length; i++)
                    {
                        var bname = _buttonNames[i];
                        //Create new Picture Button
                        var picBut = new TPictureBox { ImageResx = _imageResx[0], TextAlignHorizontal = StringAlignment.Center, Font = Font };
                        picBut.MouseDown += ButtonMouseDown;
                        picBut.MouseUp += ButtonMouseUp;
                        picBut.Text = bname;
                        // TabIndex doubles as the button's index and is read back in the mouse
                        // handlers.
                        picBut.TabIndex = i;
                        picBut.Size = _buttonSize;
                        picBut.TextMarginLeft = 8;
                        picBut.TextMarginRight = 8;
                        picBut.ImageAlignment = EvreRex.Common.Layout.Alignment.Center;
                        picBut.Location = new Point(left, top);
                        Controls.Add(picBut);
                        _buttonList.Add(picBut);
                        //Change left or top, depend of orienation
                        if (Orientation == Orientation.Horizontal)
                        {
                            left += _buttonSize.Width;
                        }
                        else
                        {
                            top += _buttonSize.Height;
                        }
                    }
                    img.Dispose();
                    // All buttons were created with the off image, so the current selection is
                    // highlighted again.
                    UpdateImage(_iValue, true);
                }
            }
        }

        private Image GetImage(String strImage)
        {
            switch (strImage)
            {
                case "ZENDARO.Gui.Resources.1N-grey-113-53.PNG":
                    return Resources._1N_grey_113_53; 
                case "ZENDARO.Gui.Resources.1N-yellow-green-113-53.png":
                    return Resources._1N_yellow_green_113_53; 
                case "ZENDARO.Gui.Resources.1N-grey-113-48.png":
                    return Resources._1N_grey_113_48; 
                case "ZENDARO.Gui.Resources.1N-yellow-green-113-48.png":
                    return Resources._1N_yellow_green_113_48; 
            }

            return null;
        }

        private void OnButtonPressedEvent(ButtonEventArg e)
        {
            if (ButtonPressedEvent != null)
                ButtonPressedEvent(this, e);
        }

        private void OnButtonClickedEvent(ButtonEventArg e)
        {
            if (ButtonClickedEvent != null)
                ButtonClickedEvent(this, e);
        }

        protected void OnValueChanged(int iValue)
        {
            if (ValueChangedEvent != null)
                ValueChangedEvent(this, new OneParamEventArg<int>(iValue));
        }

        private void OnPressAndHoldEvent(ButtonEventArg e)
        {
            // The flag is set before subscribers run.
            _pressAndHoldActivated = true;
            if (PressAndHoldEvent != null)
                PressAndHoldEvent(this, e);
        }

        private void ButtonMouseUp(object sender, MouseEventArgs e)
        {
            // Releasing cancels any pending hold before it can fire.
            TimerStop();
            //To handle this event we have to set _pressAndHoldActivated
            if (_pressAndHoldActivated)
            {
                _pressAndHoldActivated = false;
            }
            else
            {
                // An inactive control beeps and keeps its selection.
                if (_isInactive)
                {
                    Sounds.Beep();
                }
                else
                {
                    IValue = ((TPictureBox)sender).TabIndex;
                }
            }
            // Raised on every release, including after a hold or while inactive.
            OnButtonClickedEvent(new ButtonEventArg(this));
        }

        private void ButtonMouseDown(object sender, MouseEventArgs e)
        {
            // Stored before the timer starts so TimerTick can report which button was held.
            _selValue = ((TPictureBox)sender).TabIndex;
            OnButtonPressedEvent(new ButtonEventArg(this));
            // With shortcuts disabled, no press-and-hold is possible.
            if (ShortcutAllowed)
            {
                TimerStart();
            }
        }

        //Update the text on the buttons , when count of buttons did not change
        private void UpdateText()
        {
            // When there are fewer names than buttons, only the first buttons are relabelled.
            // Example: with 3 buttons and 2 names, button 2 keeps its old text.
            if (_buttonNames == null || _buttonList.Count <= 0 || _buttonNames.Length > _buttonList.Count)
                return;

            var n = 0;
            foreach (var s in _buttonNames)
            {
                _buttonList[n].Text = s;
                n++;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            AutoScaleMode = AutoScaleMode.Dpi;
        }

        #endregion Methods 
    }
}
