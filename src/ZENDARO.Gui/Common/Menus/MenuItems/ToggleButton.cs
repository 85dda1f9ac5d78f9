/*
 * Implements a two-position toggle button whose value IValue is 0 or 1, showing one of two labels
 * and a state image loaded from embedded resources. A mouse down on the picture or on either label
 * raises ButtonPressedEvent and shows the pressed image. When shortcuts are allowed, it also
 * starts a 1.2-second hold wait. On mouse up the control ends a completed hold, beeps when
 * inactive, or flips the value, and then raises ButtonClickedEvent. Flipping goes through the
 * IValue setter, which redraws and raises ValueChangedEvent; images are pushed out through
 * OffscreenImage, which raises PropertyChanged.
 */
using ZENDARO.Common.Events;
using ZENDARO.Core.CrossCutting;
using EvreRex.TransparentControls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace ZENDARO.Gui.Common.Menus.MenuItems
{
    public class ToggleButton : UserControl, IButton, IControlBackground, INotifyPropertyChanged
    {
        /// <summary>
        /// Embedded resource that is loaded along with every ImageResx set and shown while the
        /// button is held down.
        /// </summary>
        private const string ImageResxPressed = "ZENDARO.Gui.Resources.recessed-button-green-113-53.png";

        /// <summary>
        /// Keys are "0", "1", ... for each ImageResx entry, plus ImageResxPressed for the pressed
        /// bitmap.
        /// </summary>
        private readonly Dictionary<string, Bitmap> _imageDict = new Dictionary<string, Bitmap>();

        #region private notify variables

        private Bitmap _bmp;
        private string _header;
        private int _iValue;
        private readonly Enumerations.ButtonType _buttonType;
        private readonly Enumerations.ButtonState _buttonState;
        private bool _isInactive;

        /// <summary>
        /// Pressed shows the pressed image; Right pairs with IValue 0 and Left with IValue 1.
        /// </summary>
        enum EnumToggleState
        {
            Pressed,
            Right,
            Left
        }

        private EnumToggleState _toggleState;

        #endregion

        #region private variables

        /// <summary>
        /// Clearing this flag ends the wait loop in StartTimer before press-and-hold can fire.
        /// </summary>
        private bool _isTimerStarted;
        /// <summary>
        /// Set when press-and-hold fires, so the following mouse up restores the image instead of
        /// toggling.
        /// </summary>
        private bool _pressAndHoldActivated;

        #endregion

        #region property

        /// <summary>
        /// Constructor
        /// </summary>
        public ToggleButton()
        {
            InitializeComponent();

            _buttonType = Enumerations.ButtonType.Toggle;
            _buttonState = Enumerations.ButtonState.Inactive;
            _iValue = 0;
            // Starts at value 0, whose resting state is Right.
            _toggleState = EnumToggleState.Right;
            ShortcutAllowed = true;
        }

        public string MenuKeyName
        {
            get { return _menuKeyName; }
            // MenuShortcutName copies the key name only while it is still null; later key names
            // leave it unchanged.
            set
            {
                _menuKeyName = value;
                if (MenuShortcutName == null)
                    MenuShortcutName = value;
            }
        }
        private string _menuKeyName;

        public string MenuShortcutName { get; set; }
        public bool ShortcutAllowed { get; set; }
        public string[] MenuNames { get; set; }

        public string Name1
        {
            get { return tLabel1.Text; }
            set { tLabel1.Text = value; }
        }

        public string Name2
        {
            get { return tLabel2.Text; }
            set { tLabel2.Text = value; }
        }
        #endregion

        #region public accesors

        public int IValue
        {
            get { return _iValue; }
            // Ignores repeats, any value other than 0 or 1, and every change while inactive. An
            // accepted value sets the resting state, redraws and raises ValueChangedEvent; for
            // example, 0 to 1 sets Left, shows image index 1 and fires with 1.
            set
            {
                if (value != _iValue && !_isInactive)
                {
                    if (value == 0)
                    {
                        _iValue = value;
                        _toggleState = EnumToggleState.Right;
                        OnMenuButtonPressed();
                        OnValueChanged(_iValue);
                    }
                    else if (value == 1)
                    {
                        _iValue = value;
                        _toggleState = EnumToggleState.Left;
                        OnMenuButtonPressed();
                        OnValueChanged(_iValue);
                    }
                }
            }
        }

        /// <summary>
        /// This event is triggered when the iValue gets changed
        /// </summary>
        public event EventHandler<OneParamEventArg<int>> ValueChangedEvent;

        public string Header
        {
            get { return _header; }
            set
            {
                _header = value;
                tPictureBox1.Text = value;
            }
        }

        public string StringValue
        {
            // return the translated string, based on the values e1 or e2
            get
            {
                // Value 1 reads Name2 from tLabel2 and any other value reads Name1; the setter
                // discards its input.
                if (_iValue == 1)
                    return Name2;
                return Name1;
            }
            set
            {
            }
        }

        public Enumerations.ButtonType Type
        {
            // Always Toggle; the setters of Type and State discard their values, and State stays
            // Inactive.
            get { return _buttonType; }
            set { }
        }

        public Enumerations.ButtonState State
        {
            get { return _buttonState; }
            set { }
        }

        public string KeyName { get; set; }

        /// <summary>
        /// This event is not used here
        /// </summary>
        public event EventHandler<TwoParamEventArgs<Enumerations.ButtonType, Enumerations.ButtonState>> StateChangedEvent
        {
#pragma warning disable 67, 168
            // The accessors store nothing, so subscribers are never called.
            add { }
            remove { }
#pragma warning restore 67, 168
        }

        /// <summary>
        /// This event is triggered when the button has been clicked
        /// </summary>
        public event EventHandler<ButtonEventArg> ButtonClickedEvent;

        public bool CanBeActive
        {
            get { return false; }
        }

        public bool IsEditable
        {
            get { return false; }
        }

        public Binding BindingData { get; set; }

        // Initial value used when the menu system is reset
        public string InitialValue { get; set; }

        /// <summary>
        /// This event is triggered when the button has been pressed and held for about 1.2 seconds
        /// </summary>
        public event EventHandler<ButtonEventArg> PressAndHoldEvent;

        /// <summary>
        /// This event is triggered when the button has been pressed in non-support of shortcut function
        /// </summary>
        public event EventHandler<ButtonEventArg> ButtonPressedEvent;
        #endregion

        #region internal property

        public string[] ImageResx
        {
            get { return _imageResx; }
            set
            {
                // Reloads only when no images are loaded yet or when some current entry is missing
                // from the new array. For example, current {a,b} and new {b,a,c} keeps the loaded
                // bitmaps and the old array. A reload fills the dictionary with one bitmap per
                // entry plus the pressed bitmap and then redraws.
                if ((_imageResx == null) || (!_imageResx.All(item => Array.IndexOf(value, item) != -1)))
                {
                    _imageResx = value;

                    //get all off image bitmap into list
                    _imageDict.Clear();
                    for (var i = 0; i < _imageResx.Length; i++)
                        _imageDict.Add(i.ToString(System.Globalization.CultureInfo.InvariantCulture), new Bitmap(GetType().Assembly.GetManifestResourceStream(_imageResx[i])));
                    if (_imageDict != null) _imageDict.Add(ImageResxPressed, new Bitmap(GetType().Assembly.GetManifestResourceStream(ImageResxPressed)));
                    OnMenuButtonPressed();
                }
            }
        }

        private string PictureLocation
        {
            // Resource name shown by the picture box; it is also used as the property name in
            // PropertyChanged.
            get { return tPictureBox1.ImageResx; }
            set { tPictureBox1.ImageResx = value; }
        }

        #endregion

        #region Public property

        public bool IsInactive
        {
            get { return _isInactive; }
            set { _isInactive = value; }
        }

        #endregion

        string[] _imageResx;
        private readonly IContainer components = null;
        private TPictureBox tPictureBox1;
        private TLabel tLabel1;
        private TLabel tLabel2;

        /// <summary>
        /// Compute the image based on violation and map what will be displayed on the menu....
        /// </summary>
        private void OnMenuButtonPressed()
        {
            // The pressed key is the default, so the Pressed branch also sets the pressed bitmap
            // as OffscreenImage.
            var defaultImageResx = ImageResxPressed;
            // Nothing is drawn until ImageResx has been set.
            if (_imageResx != null)
            {
                if (_toggleState == EnumToggleState.Pressed)
                {
                    PictureLocation = ImageResxPressed;
                }
                else if (_toggleState == EnumToggleState.Right || _toggleState == EnumToggleState.Left)
                {
                    // Resting states index both the resource array and the dictionary by IValue,
                    // so ImageResx needs at least two entries once IValue can be 1.
                    defaultImageResx = _iValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    PictureLocation = _imageResx[_iValue];
                }
                OffscreenImage = _imageDict[defaultImageResx];
            }
        }

        private void ToggleValue()
        {
            // Flips between 0 and 1 through the IValue setter, so the inactive check and the
            // change notifications still apply.
            IValue = (_iValue == 0) ? 1 : 0;
        }

        private void NotifyPropertyChanged(string name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this,  new PropertyChangedEventArgs(name));
        }


        /// <summary>
        /// The IValue is updated
        /// </summary>
        /// <param name="iValue"></param>
        private void OnValueChanged(int iValue)
        {
            if (ValueChangedEvent != null)
            {
                ValueChangedEvent(this, new OneParamEventArg<int>(iValue));
            }
        }

        /// <summary>
        /// This event is triggered when the has been clicked
        /// </summary>
        private void OnButtonClicked()
        {
            if (ButtonClickedEvent != null)
            {
                ButtonClickedEvent(this, new ButtonEventArg(this));
            }
        }

        /// <summary>
        /// The button has been pressed, but not released
        /// No calling here, but allow Parent controller to insert a triggered event as checking
        /// </summary>
        /// <param name="e"></param>
        private void OnButtonPressedEvent(ButtonEventArg e)
        {
            // Raised before any change, so listeners can record the value that was in place before
            // the toggle.
            var handler = ButtonPressedEvent;
            if (handler != null) handler(this, e);
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region IControlBackground Members

        /// <summary>
        /// Not used
        /// </summary>
        public Bitmap BackgroundImage
        {
            get { return null; }
            // The getter always returns null, but the setter writes the same bitmap field that
            // OffscreenImage reads.
            set { _bmp = value; }
        }

        /// <summary>
        /// The new image based on the value of the entire button
        /// </summary>
        public Bitmap OffscreenImage
        {
            get { return _bmp; }
            set
            {
                // A null value is ignored and the previous bitmap is kept; otherwise
                // PropertyChanged is raised with PictureLocation as the property name.
                if (value == null) return;
                _bmp = value;
                NotifyPropertyChanged(PictureLocation);
            }
        }
        #endregion

        #region TimerUtil

        private void TimerStart()
        {
            // The guard keeps a second mouse down from starting another wait while one is running.
            if (!_isTimerStarted)
            {
                _isTimerStarted = true;

                StartTimer(TimerTick);
            }
        }

        private void TimerStop()
        {
            if (_isTimerStarted)
            {
                // Only clears the flag; the waiting loop sees the change at its next 30 ms check.
                _isTimerStarted = false;
            }
        }

        [Async]
        private void StartTimer(Action doWork)
        {
            // Polls every 30 ms for up to 40 rounds, about 1.2 seconds, and runs the work only if
            // the flag stayed set through all 40. For example, a release after 300 ms ends the
            // loop at round 10 without firing.
            int count = 0;
            do
            {
                System.Threading.Thread.Sleep(30);
                count++;
            } while (_isTimerStarted && count < 40);
            if (_isTimerStarted && count >= 40)
            {
                doWork();
            }
        }

        [CrossThreadMethod]
        private void TimerTick()
        {
            // Returns when disposed, so no event fires from a control that was closed during the
            // hold.
            if (IsDisposed)
            {
                return;
            }

            // Checks the flag again because a release may have cleared it after the wait ended.
            if (_isTimerStarted)
            {
                TimerStop();
                OnPressAndHoldEvent(new ButtonEventArg(this));
            }
        }

        private void OnPressAndHoldEvent(ButtonEventArg e)
        {
            // The flag is set before handlers run and is consumed by the next mouse up.
            _pressAndHoldActivated = true;
            EventHandler<ButtonEventArg> handler = PressAndHoldEvent;
            if (handler != null) handler(this, e);
        }

        #endregion

        #region G-Force switching key pressed

        /// <summary>
        /// Also wired to both labels, so a press anywhere on the button arrives here.
        /// </summary>
        private void PictureBox1MouseDown(object sender, MouseEventArgs e)
        {
            OnButtonPressedEvent(new ButtonEventArg(this));

            // If not allowed for Shortcut - no timer shall be started
            if (ShortcutAllowed) TimerStart();

            // The pressed image replaces the resting one until mouse up restores it.
            _toggleState = EnumToggleState.Pressed;
            OnMenuButtonPressed();
        }

        private void PictureBox1MouseUp(object sender, MouseEventArgs e)
        {
            // Stopping first keeps a release just before 1.2 seconds from firing press-and-hold.
            TimerStop();
            // After a hold the value stays unchanged; only the resting image for the current value
            // is restored.
            if (_pressAndHoldActivated)
            {
                _pressAndHoldActivated = false;
                _toggleState = _iValue == 0 ? EnumToggleState.Right : EnumToggleState.Left;
                OnMenuButtonPressed();
            }
            else if (_isInactive)
            {
                // An inactive button beeps and restores its image without changing the value.
                ZENDARO.Gui.Common.Utilities.Sounds.Beep();
                _toggleState = (_iValue == 0) ? EnumToggleState.Right : EnumToggleState.Left;
                OnMenuButtonPressed();
            }
            else
            {
                ToggleValue();
                
            }
            // Raised on every release, including after a hold and while inactive.
            OnButtonClicked();
        }

        #region public utility

        // internal function - to support Capture and Fabricate
        public void ActivateButtonClicked(int iValue)
        {
           // Stop timer first - to avoid press and hold
            TimerStop();
            // Replays a full click without mouse input: pressed event, pressed image, then a flip
            // or, when inactive, a restored image, and finally ButtonClickedEvent; no hold wait is
            // started.
            OnButtonPressedEvent(new ButtonEventArg(this));

            _toggleState = EnumToggleState.Pressed;
            OnMenuButtonPressed();
            if (_isInactive)
            {
                _toggleState = (_iValue == 0) ? EnumToggleState.Right : EnumToggleState.Left;
                OnMenuButtonPressed();
            }
            else
            {
                ToggleValue();
            }
            OnButtonClicked();
        }
        #endregion
        #endregion

        #region internal settings

        /// <summary>
        /// Sets default font 
        /// </summary>
        /// <remarks>
        /// Default Font is img[0]
        /// Default RegionFont is img[1]
        /// </remarks>
        public List<Font> ButtonFont
        {
            set
            {
                if (!IsDisposed)
                {
                    // Index 0 sets the header font on the picture box and index 1 sets the font of
                    // both labels, so the list needs at least two fonts; the setter does nothing
                    // after disposal.
                    tPictureBox1.Font = value[0];
                    tLabel1.Font = value[1];
                    tLabel2.Font = value[1];
                }
            }
        }
        #endregion




        #region Designer Folding

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Both labels sit over the 113×53 picture box and share its mouse handlers. The picture
        /// box starts with the left-toggle resource until OnMenuButtonPressed sets another.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ToggleButton));
            this.tPictureBox1 = new EvreRex.TransparentControls.TPictureBox();
            this.tLabel1 = new EvreRex.TransparentControls.TLabel();
            this.tLabel2 = new EvreRex.TransparentControls.TLabel();
            this.SuspendLayout();
            // 
            // tPictureBox1
            // 
            this.tPictureBox1.ImageInDesignTime = ((System.Drawing.Bitmap)(resources.GetObject("tPictureBox1.ImageInDesignTime")));
            this.tPictureBox1.ImageAlignment = EvreRex.Common.Layout.Alignment.Top;
            this.tPictureBox1.ImageResx = "ZENDARO.Gui.Resources.Bi-Toggle-LEFT-yellow-green-113-53.png";
            this.tPictureBox1.TextAlignVertical = System.Drawing.StringAlignment.Near;
            this.tPictureBox1.TextMarginTop = 5;
            this.tPictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.tPictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tPictureBox1.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.tPictureBox1.Location = new System.Drawing.Point(0, 0);
            this.tPictureBox1.Name = "tPictureBox1";
            this.tPictureBox1.Size = new System.Drawing.Size(113, 53);
            this.tPictureBox1.TabIndex = 0;
            this.tPictureBox1.Text = "tPictureBox1";
            this.tPictureBox1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PictureBox1MouseDown);
            this.tPictureBox1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.PictureBox1MouseUp);
            // 
            // tLabel1
            // 
            this.tLabel1.BackColor = System.Drawing.Color.Transparent;
            this.tLabel1.Location = new System.Drawing.Point(1, 29);
            this.tLabel1.MarginLeftRight = 0;
            this.tLabel1.MarginTopBottom = 0;
            this.tLabel1.Name = "tLabel1";
            this.tLabel1.TextAlignHorizontal = System.Drawing.StringAlignment.Center;
            this.tLabel1.TextAlignVertical = System.Drawing.StringAlignment.Center;
            this.tLabel1.Size = new System.Drawing.Size(54, 15);
            this.tLabel1.TabIndex = 1;
            this.tLabel1.Text = "A";
            this.tLabel1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PictureBox1MouseDown);
            this.tLabel1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.PictureBox1MouseUp);
            // 
            // tLabel2
            // 
            this.tLabel2.BackColor = System.Drawing.Color.Transparent;
            this.tLabel2.Location = new System.Drawing.Point(58, 29);
            this.tLabel2.MarginLeftRight = 0;
            this.tLabel2.MarginTopBottom = 0;
            this.tLabel2.Name = "tLabel2";
            this.tLabel2.TextAlignHorizontal = System.Drawing.StringAlignment.Center;
            this.tLabel2.TextAlignVertical = System.Drawing.StringAlignment.Center;
            this.tLabel2.Size = new System.Drawing.Size(54, 15);
            this.tLabel2.TabIndex = 2;
            this.tLabel2.Text = "A";
            this.tLabel2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PictureBox1MouseDown);
            this.tLabel2.MouseUp += new System.Windows.Forms.MouseEventHandler(this.PictureBox1MouseUp);
            // 
            // ToggleButton
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.tLabel2);
            this.Controls.Add(this.tLabel1);
            this.Controls.Add(this.tPictureBox1);
            this.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular);
            this.Name = "ToggleButton";
            this.Size = new System.Drawing.Size(113, 53);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
