/*
 * A WinForms user control for editing one numeric parameter as text of the form "number unit" and
 * reporting the result. A bound parameter supplies the label, start value, unit and step sizes.
 * KeyPress filters typed characters, while arrow and page keys in KeyDown parse the leading
 * number, step it and rewrite the text. Only the Return key raises ValueChangedEvents with the
 * parsed number and the unit. Clicking the label shows or hides the status box below the entry by
 * restoring or shrinking the control height, which is tracked in _originalHeight; both key
 * handlers share one lock.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using ZENDARO.Gui.Common.Interfaces;
using ZENDARO.Common.Events;
using ZENDARO.Gui.Common;
using EvreRex.RoundTextBox;
using EvreRex.TransparentControls;

#pragma warning disable 1591
namespace ZENDARO.VnaGui
{
    public class NumericEntry : UserControl
    {
        // ==== DataMembers ================================
        private int _originalHeight;
        /// <summary>
        /// Starts visible, which matches the designer height that includes the status box.
        /// </summary>
        private ParamStatusView _statusView = ParamStatusView.Visibled;
        private IParameter _parameter;
        private decimal _numericValue;
        /// <summary>
        /// Cleared by the first accepted digit, sign or point, which wipes the shown text first;
        /// nothing sets it back to true, so this happens once per control.
        /// </summary>
        private bool _isFirstEntry = true;
        /// <summary>
        /// Step for the Up and Down keys, copied from the parameter when Parameter is set.
        /// </summary>
        private decimal _upIncrement;
        /// <summary>
        /// Step for the Left and Right keys.
        /// </summary>
        private decimal _leftIncrement;
        /// <summary>
        /// Step for the PageUp and PageDown keys.
        /// </summary>
        private decimal _twiddleIncrement;
        private string _currentUnitString;
        private string _currentValueString;
        private string _statusString = " ";
        /// <summary>
        /// Serialises the KeyDown and KeyPress handlers.
        /// </summary>
        private readonly object _lockObj = new object();

        private IContainer components;
        private TPanel tPanel1;
        private TextBox ValueTextBox;
        private TImageButton tImageButton1;
        private RoundTextBox StatusTextBox;
        private TLabel tLabel1;

        /// <summary>
        /// Raised only on Return, carrying the parsed number and the current unit.
        /// </summary>
        public event EventHandler<TwoParamEventArgs<decimal, string>> ValueChangedEvents;
        // ==== Construction ===============================

        /// <summary>
        /// NumericEntry.
        /// </summary>
        public NumericEntry(int expandedHeight)
        {

            // This call is required by the designer.
            InitializeComponent();

            // Height to restore when the status box is shown again; this overload lets the caller
            // give it instead of the designer height.
            _originalHeight = expandedHeight;
            // Add any constructor code after InitializeComponent call
        }

        public NumericEntry()
        {
            InitializeComponent();
            // Designer height of 95, i.e. with the status box shown.
            _originalHeight = Height;
        }

        // ==== Properties ================================

        public new Size Size
        {
            get { return base.Size;}
            set 
            {
                base.Size = value; 
                // Records the new height as the expanded one, so a later hide and show cycle
                // returns to it.
                _originalHeight = value.Height;
            }
        }
        public ParamStatusView StatusView
        {
            get { return _statusView; }
            set
            {
                var oldValue = _statusView; 
                _statusView = value;
                // Resizing runs only on a real change, so setting Invisibled twice cannot
                // overwrite the saved height with the collapsed one.
                if( _statusView != oldValue )
                {
                    UpdateStatusView();
                }
            }
        }

        public string CurrentValueString
        {
            get { return _currentValueString; }
            set
            {
                _currentValueString = value;
                // Writes straight to the box without reparsing; _numericValue keeps its old value
                // until the next key step or Return.
                ValueTextBox.Text = value;
            }
        }

        public string StatusString
        {
            get { return _statusString; }
            set 
            { 
                _statusString = value;
                StatusTextBox.Text = value;
            }
        }

        /// <summary>
        /// IParameter 
        /// </summary>
        internal IParameter Parameter
        {
            get { return _parameter; }
            set
            {
                _parameter = value;
                // The value is dereferenced straight away, so a null parameter is not accepted
                // here.
                _upIncrement = _parameter.KeyUpIncrement;
                _leftIncrement = _parameter.KeyLeftIncrement;
                _twiddleIncrement = _parameter.TwiddleIncrement;
                tLabel1.Text = _parameter.ParamLabel;
                _numericValue = _parameter.NumericValue;
                _currentUnitString = _parameter.TerminatorPrefix;               // Should come back from core!
                // Shown text is the invariant-culture number, a space, then the unit, e.g. 10.5
                // and "V" give "10.5 V"; GetNumericalValue relies on that space to split off the
                // number.
                _currentValueString = _numericValue.ToString(CultureInfo.InvariantCulture) + " " + _currentUnitString;
                ValueTextBox.Text = _currentValueString;  
                InputFocus(true);
            }
        }

        /// <summary>
        /// Can be set or looked at. 
        /// </summary>
        public string UnitString
        {
            get { return _currentUnitString; }
            set
            {
                _currentUnitString = value; 
                // Reparses the number from the text so only the unit part changes, e.g. "10.5 V"
                // with unit "mV" becomes "10.5 mV" with no scaling.
                _numericValue = GetNumericalValue();
                _currentValueString = _numericValue.ToString(CultureInfo.InvariantCulture) + " " + _currentUnitString;
                ValueTextBox.Text = _currentValueString;  
                // Passing false leaves focus as it is.
                InputFocus(false); 
            }
        }
       
        // ==== Helper Methods =============================
        //============ GUI Event Handlers =======================

        private void ValueTextBox_TextChanged(object sender, EventArgs e)
        {
        }

        private void NotifyResult()
        {
            if (ValueChangedEvents != null)
            {
                ValueChangedEvents(this, new TwoParamEventArgs<decimal, string>(_numericValue, _currentUnitString));
            }
        }
        /// <summary>
        /// Update the GUI
        /// </summary>
        private void UpdateStatusView()
        {
            // Since its a User control change size!
            switch (_statusView)
            {
                case ParamStatusView.Invisibled:
                    // Saves the expanded height, then collapses to the top panel height of 60 so
                    // the status box that fills the rest is cut off.
                    _originalHeight = Height;
                    Height = tPanel1.Height;
                   break;
                case ParamStatusView.Visibled:
                    // Restores the height saved on collapse or set through Size or the
                    // constructor.
                    Height = _originalHeight;
                    break;
            }
            Refresh();
        }

        private void TLabel1Click(object sender, EventArgs e)
        {
            if (_statusView == ParamStatusView.Invisibled)
            {
                StatusView = ParamStatusView.Visibled;
            }
            else
            {
                StatusView = ParamStatusView.Invisibled;
            }
        }

        private decimal GetNumericalValue()
        {
            // Split always returns at least one element, so parts[0] exists even for empty text. A
            // first token that isn't a number gives 0.
            var parts = ValueTextBox.Text.Split(' ');
            decimal value = 0;

            if (parts.Length >= 1)
            {
                decimal.TryParse(parts[0], NumberStyles.Number, CultureInfo.InvariantCulture, out value);
            }

            return value;
        }

        private void ValueTextBox_KeyDown(object sender, KeyEventArgs e)
        {

            // True means the key changes the value and the text is rebuilt below; false means the
            // key is passed on unhandled.
            var send2Base = true;
            lock(_lockObj)
            {
                switch (e.KeyCode)
            {
                case Keys.PageDown:                                                 // Twiddle knob back   
                {
                    // Each step parses the current text rather than reusing _numericValue, so
                    // digits typed since the last step are taken into account.
                    _numericValue = GetNumericalValue() - _twiddleIncrement;
                    break;
                }

                case Keys.Down:                                                     // Up key (Softkey)
                {
                    _numericValue = GetNumericalValue() - _upIncrement;
                    break;
                }

                case Keys.PageUp:                                                 // Twiddle Knob front
                {
                    _numericValue = GetNumericalValue() + _twiddleIncrement;
                    break;
                }

                case Keys.Up:                                                    // Down key (Softkey)
                {
                    // Example: text "10 V" with _upIncrement 0.5 gives 10.5 and, below, the text
                    // "10.5 V".
                    _numericValue = GetNumericalValue() + _upIncrement;
                    break;
                }
                case Keys.Left:
                {
                    // Left adds and Right subtracts _leftIncrement.
                    _numericValue = GetNumericalValue() + _leftIncrement;
                    break;
                }
                case Keys.Right:
                {
                    _numericValue = GetNumericalValue() - _leftIncrement;
                    break;
                }
                case Keys.Home:
                {
                    // Home and End are passed on so the caret can move within the text.
                    send2Base = false;
                    break;
                }
                case Keys.End:
                {
                    send2Base = false;
                    break;
                }

                    case Keys.Return: //is into the input - carriage return
                    {
                        // Return commits: the parsed value is stored and reported before the text
                        // is normalised below.
                        _numericValue = GetNumericalValue();
                        NotifyResult();
                        break;
                    }

                default:
                {
                    // Any other key, including digits, goes on to KeyPress filtering and normal
                    // text box handling.
                    send2Base = false;
                    break;
                }
            }
 
 
            if (!send2Base)
            {
                // Raises this control's own KeyDown; e stays unhandled so the text box still
                // processes the key.
                base.OnKeyDown(e);
            }
            else
            {
                _currentValueString = _numericValue.ToString(CultureInfo.InvariantCulture) + " " + _currentUnitString;
                ValueTextBox.Text = _currentValueString;
                // Marking it handled stops the text box from also acting on the arrow, page or
                // Return key.
                e.Handled = true;
            }       
            }
        }

        private void ValueTextBoxKeyPress(object sender, KeyPressEventArgs e)
        {
            // Characters are suppressed unless a case below sets send.
            var send = false;
            lock(_lockObj)
            {
                switch (e.KeyChar)
            {
                case '+':
                case '-':   
                case '.':
                case '0':
                case '1': 				
                case '2':
                case '3': 				
                case '4':
                case '5': 				
                case '6':
                case '7': 				
                case '8':
                case '9':                                   // Update checked & sent to over for update of the display control
                {
                    if( _isFirstEntry )
                    {
                        //Forget the original number
                        ValueTextBox.Text = "";
                        _isFirstEntry = false;
                    }
                    // Caps typed text at 13 characters; further digits are dropped.
                    if (ValueTextBox.Text.Length < 13)
                    {
                        send = true;
                        // Only one decimal point is allowed in the text.
                        if ((e.KeyChar.ToString() == ".") && (ValueTextBox.Text.IndexOf('.') >= 0))
                        {
                            send = false;
                        }

                        // Plus Minus Stuff..
                        if ((e.KeyChar.ToString() == "-") || (e.KeyChar.ToString() == "+"))
                        {
                            // Signs are not inserted where typed: the handler edits the text
                            // itself and the key is suppressed.
                            MinusKeyHandler(ValueTextBox, e.KeyChar);
                            send = false;
                        }
                    }

                    break;
                }

                case (char)Keys.Escape:
                {
                    // Escape is logged and then suppressed.
                    Console.WriteLine("Got Escape");
                    break;
                }
                case (char)Keys.Back:
                {
                    Console.WriteLine("Got Backspace");
                    // Backspace is let through so the box deletes as usual.
                    send = true;
                    break;
                }
                case ',':
                {
                    // Commas and slashes, like letters and any other character without a case, are
                    // suppressed.
                    break;
                }
                case '/':
                {
                    break;
                }
            }


                if (send)
                {
                    // Leaving e unhandled lets the text box insert the character.
                    base.OnKeyPress(e);
                }
                else
                {
                    e.Handled = true;
                } 
            }

        }
        
        /// <summary>
        /// A '-' toggles a leading minus, while a '+' changes nothing and only moves the caret to
        /// the end. On empty text TestString stays a single null char, so '-' just prefixes a
        /// minus.
        /// </summary>
        private void MinusKeyHandler(TextBox TextObj, char input)
        {
                     char[] TestString = new char[1];

             if (TextObj.Text.Length > 0)
             {
                 TestString = TextObj.Text.ToCharArray();
             }

             if (input == '-')
             {
                 if (TestString[0] == '-')
                 {
                     TextObj.Text = TextObj.Text.Remove(0, 1);
                     TextObj.Text = TextObj.Text ?? "";
                 }
                 else
                 {
                   TextObj.Text = "-" + TextObj.Text;
                 }
             }
             TextObj.SelectionStart = TextObj.Text.Length;

        }

        /// <summary>
        /// Forces the sign given by input: a leading '+' or '-' is replaced, otherwise the sign is
        /// prefixed, e.g. "-3" with '+' becomes "+3" and empty text becomes "+".
        /// </summary>
        private void PlusMinusKeyHandler(TextBox TextObj, char input)
        {
             char[] TestString = new char[1];

             if (TextObj.Text.Length > 0)
             {
                 TestString = TextObj.Text.ToCharArray();
             }

             if (input == '+')
             {
                 if (TestString[0] == '+')
                 {
                     TextObj.Text = TextObj.Text.Remove(0, 1);
                     TextObj.Text = "+" + TextObj.Text;
                 }
                 else if (TestString[0] == '-')
                 {
                     TextObj.Text = TextObj.Text.Remove(0, 1);
                     TextObj.Text = "+" + TextObj.Text;
                 }
                 else
                 {
                     TextObj.Text = "+" + TextObj.Text;
                 }
             }

             if (input == '-')
             {
                 if (TestString[0] == '+')
                 {
                     TextObj.Text = TextObj.Text.Remove(0, 1);
                     TextObj.Text = "-" + TextObj.Text;
                 }
                 else if (TestString[0] == '-')
                 {
                     TextObj.Text = TextObj.Text.Remove(0, 1);
                     TextObj.Text = "-" + TextObj.Text;
                 }
                 else
                 {
                     TextObj.Text = "-" + TextObj.Text;
                 }
             }
             TextObj.SelectionStart = TextObj.Text.Length;

        }

        private void ValueTextBox_GotFocus(object sender, EventArgs e)
        {

        }

        public void InputFocus(bool isFocus)
        {
            if (isFocus)
            {
                ValueTextBox.Focus();
            }
        }

        private void tImageButton1_Click(object sender, EventArgs e)
        {
            // Deletes the character left of the caret, like backspace; nothing happens with the
            // caret at position 0.
            if (ValueTextBox.Text.Length > 0 && ValueTextBox.SelectionStart > 0)
            {
                // Saved because assigning Text resets the caret; e.g. "123" with the caret at 3
                // becomes "12" with the caret at 2.
                var start = ValueTextBox.SelectionStart;
                ValueTextBox.Text = ValueTextBox.Text.Remove(ValueTextBox.SelectionStart - 1, 1);
                ValueTextBox.SelectionStart = start - 1;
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

        /// <summary>
        /// The 60-pixel top panel holds the 25-pixel label and the value box, with the 47-pixel
        /// back button docked right; the status box fills the remaining 35 pixels of the 95-pixel
        /// control.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(NumericEntry));
            tPanel1 = new TPanel();
            ValueTextBox = new TextBox();
            tLabel1 = new TLabel();
            tImageButton1 = new TImageButton();
            StatusTextBox = new RoundTextBox();
            tPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // tPanel1
            // 
            tPanel1.Controls.Add(ValueTextBox);
            tPanel1.Controls.Add(tLabel1);
            tPanel1.Controls.Add(tImageButton1);
            tPanel1.Dock = DockStyle.Top;
            tPanel1.EnableDoubleBuffering = true;
            tPanel1.Location = new Point(0, 0);
            tPanel1.Name = "tPanel1";
            tPanel1.Size = new Size(210, 60);
            // 
            // ValueTextBox
            // 
            ValueTextBox.Dock = DockStyle.Top;
            ValueTextBox.Font = new Font("Arial", 18F, FontStyle.Bold);
            ValueTextBox.Location = new Point(0, 25);
            ValueTextBox.MaxLength = 4000;
            ValueTextBox.Name = "ValueTextBox";
            ValueTextBox.Size = new Size(163, 34);
            ValueTextBox.TabIndex = 2;
            ValueTextBox.TextChanged += ValueTextBox_TextChanged;
            ValueTextBox.GotFocus += ValueTextBox_GotFocus;
            ValueTextBox.KeyDown += ValueTextBox_KeyDown;
            ValueTextBox.KeyPress += ValueTextBoxKeyPress;
            // 
            // tLabel1
            // 
            tLabel1.BackColorOpacity = 150;
            tLabel1.MarginLeftRight = 0;
            tLabel1.MarginTopBottom = 0;
            tImageButton1.ImageAlignment = EvreRex.Common.Layout.Alignment.MiddleCenter;
            tImageButton1.ImageDesignerIcon = (Bitmap)resources.GetObject("tImageButton1.ImageDesignerIcon");
            tImageButton1.ImageDesignerNormal = (Bitmap)resources.GetObject("tImageButton1.ImageDesignerNormal");
            tLabel1.Dock = DockStyle.Top;
            tLabel1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular);
            tLabel1.Location = new Point(0, 0);
            tLabel1.Name = "tLabel1";
            tLabel1.Size = new Size(163, 25);
            tLabel1.TabIndex = 1;
            tLabel1.Text = "tLabel1";
            tLabel1.Click += TLabel1Click;
            // 
            // tImageButton1
            // 
            tImageButton1.BackColor = Color.White;
            tImageButton1.Dock = DockStyle.Right;
            tImageButton1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular);
            tImageButton1.ImageResxNormal = "ZENDARO.Gui.Resources.back.png";
            tImageButton1.ImageResxPressed = "ZENDARO.Gui.Resources.back.png";
            tImageButton1.Location = new Point(163, 0);
            tImageButton1.Name = "tImageButton1";
            tImageButton1.Size = new Size(47, 60);
            tImageButton1.TabIndex = 0;
            tImageButton1.Text = "";
            tImageButton1.Click += tImageButton1_Click;
            // 
            // StatusTextBox
            // 
            StatusTextBox.Dock = DockStyle.Fill;
            StatusTextBox.Font = new Font("Arial", 12F, FontStyle.Regular);
            StatusTextBox.Location = new Point(0, 60);
            StatusTextBox.Name = "StatusTextBox";
            StatusTextBox.Radius = 0;
            StatusTextBox.Size = new Size(210, 35);
            StatusTextBox.TabIndex = 4;
            // 
            // NumericEntry
            // 
            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.White;
            BorderStyle = BorderStyle.FixedSingle;
            Controls.Add(StatusTextBox);
            Controls.Add(tPanel1);
            Name = "NumericEntry";
            Size = new Size(210, 95);
            tPanel1.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
#pragma warning restore 1591
