/*
 * A three-position toggle control. Each click on its picture or on any of its three labels moves
 * an integer position one step, 0 to 1 to 2 and back to 0, through IValue. IValue records the
 * matching label text, swaps the displayed image and raises ValueChangedEvent, and only then does
 * the click raise ButtonClickedEvent. Images come from manifest resource names assigned to
 * ImageResx and are cached by position index. The StateChanged, ButtonPressed and PressAndHold
 * events accept subscribers but keep none.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ZENDARO.Common.Events;

namespace ZENDARO.Gui.Common.Menus.MenuItems
{
    public class TriToggleButton : UserControl, IButton, EvreRex.TransparentControls.IControlBackground, INotifyPropertyChanged
    {
        #region Private Fields

        private string _header;
        private string _stringValue;
        private string _menuKeyName;
        private int _iValue;

        private readonly Enumerations.ButtonType _buttonType;
        private readonly Enumerations.ButtonState _buttonState;

        /// <summary>
        /// Holds one bitmap per ImageResx entry, keyed by that entry's index as a string ("0", "1",
        /// "2"), so the current position's ToString selects its image.
        /// </summary>
        private readonly Dictionary<string, Bitmap> _imageDict = new Dictionary<string, Bitmap>();

        #endregion

        public TriToggleButton()
        {
            InitializeComponent();
            _iValue = 0;
            _buttonType = Enumerations.ButtonType.Toggle;
            _buttonState = Enumerations.ButtonState.Inactive;
            // MenuShortcutName is still null here, so the first MenuKeyName assigned also becomes
            // the shortcut name.
            ShortcutAllowed = true;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler<OneParamEventArg<int>> ValueChangedEvent;

        public event EventHandler<TwoParamEventArgs<Enumerations.ButtonType, Enumerations.ButtonState>> StateChangedEvent
        {
            add
            {
            }
            remove
            {
            }
        }

        public event EventHandler<ButtonEventArg> ButtonClickedEvent;

        public event EventHandler<ButtonEventArg> ButtonPressedEvent
        {
            add
            {
            }
            remove
            {
            }

        }

        public string[] MenuNames { get; set; }

        public string MenuKeyName
        {
            get { return _menuKeyName; }
            set
            {
                _menuKeyName = value;
                // The key name is copied only while no shortcut name exists, so a shortcut name
                // set earlier survives later key-name changes; one set afterwards overwrites the
                // copy.
                if (MenuShortcutName == null)
                {
                    MenuShortcutName = value;
                }
            }
        }

        public string MenuShortcutName { get; set; }

        public bool ShortcutAllowed { get; set; }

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

        public string Name3
        {
            get { return tLabel3.Text; }
            set { tLabel3.Text = value; }
        }

        /// <summary>
        /// Type and State always report Toggle and Inactive from the constructor, because the
        /// backing fields are readonly and both setters discard their value.
        /// </summary>
        public Enumerations.ButtonType Type
        {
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
        /// The control never reports itself as able to become active or editable, whatever its
        /// current position.
        /// </summary>
        public bool CanBeActive
        {
            get { return false; }
        }

        public bool IsEditable
        {
            get { return false; }
        }

        public Binding BindingData { get; set; }

        public string InitialValue { get; set; }

        /// <summary>
        /// Only 0, 1 and 2 are acted on; any other value, or the current one again, changes nothing
        /// and raises no event. The value and label text are stored before the image update and the
        /// event, so handlers read the new state. For example, setting 1 while at 0 gives
        /// StringValue Name2, shows image "1" and raises ValueChangedEvent with 1.
        /// </summary>
        public int IValue
        {
            get { return _iValue; }
            set
            {
                //if val has not changed then dont update status
                if (value == _iValue)
                    return;

                if (value == 0)
                {
                    _iValue = value;
                    _stringValue = Name1;
                    OnMenuButtonPressed();
                    OnValueChanged(_iValue);
                }
                else if (value == 1)
                {
                    _iValue = value;
                    _stringValue = Name2;
                    OnMenuButtonPressed();
                    OnValueChanged(_iValue);
                }
                else if (value == 2)
                {
                    _iValue = value;
                    _stringValue = Name3;
                    OnMenuButtonPressed();
                    OnValueChanged(_iValue);
                }
            }
        }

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
            get
            {
                // When no text is cached, it is derived from the current position: 1 gives Name2,
                // 2 gives Name3, and anything else gives Name1.
                if (_stringValue == null)
                {
                    _stringValue = Name1;
                    if (_iValue == 1)
                    {
                        _stringValue = Name2;
                    }
                    else if (_iValue == 2)
                    {
                        _stringValue = Name3;
                    }
                }
                return _stringValue;
            }
            set { _stringValue = value; }
        }

        public string[] ImageResx
        {
            get { return _imageResx; }
            set
            {
                // Reloading is skipped when every old entry also appears in the new array, in any
                // order. For example, old {a,b,c} and new {c,b,a} keeps the old array and its
                // images.
                if (_imageResx != null &&
                    _imageResx.All(item => Array.IndexOf(value, item) != -1))
                    return;
                _imageResx = value;
                _imageDict.Clear();

                for (var i = 0; i < _imageResx.Length; i++)
                {
                    // Each bitmap is decoded from this control's own assembly resources, and its
                    // position in the array becomes its key.
                    _imageDict.Add(i.ToString(), new Bitmap(GetType().Assembly.GetManifestResourceStream(_imageResx[i])));
                }

                // The array needs an entry for the current position, or this lookup finds no key.
                OffscreenImage = _imageDict[_iValue.ToString()];
                OnMenuButtonPressed();
            }
        }

        /// <summary>
        /// Reads always return null. Writes only replace OffscreenImage, which the next position
        /// change or ImageResx load overwrites again.
        /// </summary>
        public Bitmap BackgroundImage
        {
            get
            {
                return null;
            }
            set
            {
                OffscreenImage = value;
            }
        }

        public Bitmap OffscreenImage { get; private set; }

        private string[] _imageResx;

        private void NotifyPropertyChanged(String p)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(p));
        }

        private void OnMenuButtonPressed()
        {
            var bkey = _iValue.ToString();

            // Does nothing until ImageResx has been set. After that, it points the picture box at
            // the resource for the current position and raises PropertyChanged, using that
            // resource name as the property name.
            if (_imageResx == null) return;

            tPictureBox1.ImageResx = _imageResx[_iValue];
            OffscreenImage = _imageDict[bkey];
            NotifyPropertyChanged(tPictureBox1.ImageResx);
        }

        private void ToggleValue()
        {
            // Any position other than 0 or 1 wraps to 0. Going through IValue makes the image swap
            // and ValueChangedEvent happen.
            if (_iValue == 0)
                IValue = 1;
            else if (_iValue == 1)
                IValue = 2;
            else 
                IValue = 0;
        }

        /// <summary>
        /// Whichever part is clicked, the position advances one step. The click event fires after
        /// the toggle, so its subscribers see the new value.
        /// </summary>
        private void PictureBox1Click(object sender, EventArgs e)
        {
            ToggleValue();
            OnButtonClicked();
        }

        private void Label1Click(object sender, EventArgs e)
        {
            ToggleValue();
            OnButtonClicked();
        }

        private void Label2Click(object sender, EventArgs e)
        {
            ToggleValue();
            OnButtonClicked();
        }

        private void Label3Click(object sender, EventArgs e)
        {
            ToggleValue();
            OnButtonClicked();
        }

        private void OnValueChanged(int iValue)
        {
            if (ValueChangedEvent != null)
                ValueChangedEvent(this, new OneParamEventArg<int>(iValue));
        }

        private void OnButtonClicked()
        {
            if (ButtonClickedEvent != null)
                ButtonClickedEvent(this, new ButtonEventArg(this));
        }

        public List<Font> ButtonFont
        {
            set
            {
                // The list needs at least two fonts: the first is for the header picture box and
                // the second for all three labels.
                if (IsDisposed) return;

                tPictureBox1.Font = value[0];
                tLabel1.Font = value[1];
                tLabel2.Font = value[1];
                tLabel3.Font = value[1];
            }
        }

        public event EventHandler<ButtonEventArg> PressAndHoldEvent
        {
            add
            {
            }
            remove
            {
            }
        }

        public void ActivateButtonClicked(int iValue)
        {
        }

        private bool _isInactive;
        
        public bool IsInactive {
            get
            {
                return _isInactive;
            }
            set {
                _isInactive = value;
                // Setting this to true disables the whole control, so clicks stop advancing the
                // value until it is cleared.
                SetInactive(value);
            }
        }

        private void SetInactive(bool isInactive)
        {
            Enabled = !isInactive;
        }

        #region Designer

        private IContainer components = null;
        private EvreRex.TransparentControls.TPictureBox tPictureBox1;
        private EvreRex.TransparentControls.TLabel tLabel1;
        private EvreRex.TransparentControls.TLabel tLabel2;
        private EvreRex.TransparentControls.TLabel tLabel3;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The three labels sit in a strip at x 2, 39 and 75 over the full-size picture box.
        /// Because they are added before the picture box, they draw in front of it and receive
        /// their own clicks.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TriToggleButton));
            this.tPictureBox1 = new EvreRex.TransparentControls.TPictureBox();
            this.tLabel1 = new EvreRex.TransparentControls.TLabel();
            this.tLabel2 = new EvreRex.TransparentControls.TLabel();
            this.tLabel3 = new EvreRex.TransparentControls.TLabel();
            this.SuspendLayout();
            this.tLabel1.TextAlignHorizontal = System.Drawing.StringAlignment.Center;
            this.tLabel1.TextAlignVertical = System.Drawing.StringAlignment.Center;
            this.tLabel2.TextAlignHorizontal = System.Drawing.StringAlignment.Center;
            this.tLabel2.TextAlignVertical = System.Drawing.StringAlignment.Center;
            this.tLabel3.TextAlignHorizontal = System.Drawing.StringAlignment.Center;
            this.tLabel3.TextAlignVertical = System.Drawing.StringAlignment.Center;
            this.tPictureBox1.TextAlignVertical = System.Drawing.StringAlignment.Near;
            this.tPictureBox1.TextMarginTop = 5;
            // 
            // tLabel1
            // 
            this.tLabel1.MarginLeftRight = 0;
            this.tLabel1.MarginTopBottom = 0;
            this.tLabel1.BackColor = System.Drawing.Color.Transparent;
            this.tLabel1.Location = new System.Drawing.Point(2, 29);
            this.tLabel1.Name = "tLabel1";
            this.tLabel1.Size = new System.Drawing.Size(36, 15);
            this.tLabel1.TabIndex = 1;
            this.tLabel1.Text = "A";
            this.tLabel1.Click += new System.EventHandler(this.Label1Click);
            // 
            // tLabel2
            // 
            this.tLabel2.MarginLeftRight = 0;
            this.tLabel2.MarginTopBottom = 0;
            this.tLabel2.BackColor = System.Drawing.Color.Transparent;
            this.tLabel2.Location = new System.Drawing.Point(39, 29);
            this.tLabel2.Name = "tLabel2";
            this.tLabel2.Size = new System.Drawing.Size(35, 15);
            this.tLabel2.TabIndex = 2;
            this.tLabel2.Text = "B";
            this.tLabel2.Click += new System.EventHandler(this.Label2Click);
            // 
            // tLabel3
            // 
            this.tLabel3.MarginLeftRight = 0;
            this.tLabel3.MarginTopBottom = 0;
            this.tLabel3.BackColor = System.Drawing.Color.Transparent;
            this.tLabel3.Location = new System.Drawing.Point(75, 29);
            this.tLabel3.Name = "tLabel3";
            this.tLabel3.Size = new System.Drawing.Size(35, 15);
            this.tLabel3.TabIndex = 3;
            this.tLabel3.Text = "C";
            this.tLabel3.Click += new System.EventHandler(this.Label3Click);
            // 
            // tPictureBox1
            // 
            this.tPictureBox1.ImageAlignment = EvreRex.Common.Layout.Alignment.MiddleCenter;
            this.tPictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.tPictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tPictureBox1.Location = new System.Drawing.Point(0, 0);
            this.tPictureBox1.Name = "tPictureBox1";
            this.tPictureBox1.Size = new System.Drawing.Size(113, 53);
            this.tPictureBox1.TabIndex = 0;
            this.tPictureBox1.Text = "";
            this.tPictureBox1.Click += new System.EventHandler(this.PictureBox1Click);
            // 
            // TriToggleButton
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.tLabel3);
            this.Controls.Add(this.tLabel2);
            this.Controls.Add(this.tLabel1);
            this.Controls.Add(this.tPictureBox1);
            this.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular);
            this.Name = "TriToggleButton";
            this.Size = new System.Drawing.Size(113, 53);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
