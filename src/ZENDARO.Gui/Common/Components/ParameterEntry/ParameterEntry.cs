/*
 * A popup form for editing one parameter value, with a header label, a right-aligned value box, a
 * read-only units box, a backspace button and an error box. Key presses limit input to digits, one
 * sign and one decimal point. Enter and Escape commit or restore the value, while arrows and F4/F5
 * either step it through a Twiddle accelerator or ask the handler to step it. Values reach the
 * handler as "number,units" strings, and farad and henry values are scaled between display and
 * view magnitudes chosen by ViewPropertyName. Handler, MenuCtrl and IsMouseCursorEnabled are used
 * without null checks on activation and key paths, so they must be set first.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using ZENDARO.Common.Events;
using static ZENDARO.Common.Terminator;
using ZENDARO.Common.Twiddler;
using ZENDARO.Common.Utilities;
using ZENDARO.Core.View;
using ZENDARO.Gui.Common.Menus;
using EvreRex.RoundTextBox;
using EvreRex.TransparentControls;

namespace ZENDARO.Gui.Common.Components.ParameterEntry
{
	
	
	public class ParameterEntry : Form
	{		
		
		#region field
		
		private const string userImport = "coredll.dll";
		
		
		/// <summary>
		/// Written on every NumericValue read; a parse failure stores 0.
		/// </summary>
		private decimal _dNumber;

		
		/// <summary>
		/// Units text shown after the number. SetDisplayToValue takes it from the part after the
		/// comma, and outgoing values get it appended after a comma.
		/// </summary>
		private string _defaultUnits;

		
		private ParameterHandler _handler;

		
		/// <summary>
		/// While true, the next digit, sign or point key clears the box before inserting, so typing
		/// replaces the shown value instead of extending it.
		/// </summary>
		private bool _isFirstEntry = true;
		
		private string _initialValue;
		
		/// <summary>
		/// Set once typing starts; while true, arrow and F4/F5 stepping is ignored.
		/// </summary>
		private bool _unitMenuActivated;

		
		private int _originalHeight;
		
		/// <summary>
		/// Created on activation only when the handler does not step the property itself; stopped
		/// and dropped on deactivation.
		/// </summary>
		private ZENDARO.Common.Twiddler.Twiddle _twiddler;

		
		private TerminatorType _tmType = TerminatorType.NONE;

		
		/// <summary>
		/// Serializes the two key handlers so text edits and IsTwiddling changes do not interleave.
		/// </summary>
		private readonly object _lockObj = new object();

		private IContainer components;

		private TPanel tPanel1;

		private RoundTextBox ParamError;

		private TImageButton tImageButton1;

		private TLabel ParamLabel;

		private TextBox ParamValue;

		private TextBox Units;

		
		#endregion
		
		#region constructor

		
		
		/// <summary>
		/// The given height is kept as the expanded height; the form starts collapsed to the panel
		/// plus 8 pixels, which leaves the error box outside the visible area.
		/// </summary>
		public ParameterEntry(int height)
		{
			InitializeComponent();
			Height = tPanel1.Height + 8;
			ExpandedHeight = height;
		}

		
		public ParameterEntry()
		{
			InitializeComponent();
			Height = tPanel1.Height + 8;
			// With the designer sizes this is 52 + 29 + 8 = 89, enough to show the error box below
			// the panel.
			ExpandedHeight = tPanel1.Height + ParamError.Height + 8;
		}
		#endregion
		
		#region Event register

		public event EventHandler<OneParamEventArg<bool>> OnStateChangedEvent;

		#endregion
		
		#region property
		
		public Func<bool> IsMouseCursorEnabled { get; set; }
	  
		
		public int ExpandedHeight
		{
			set
			{
				_originalHeight = value;
				Invalidate();
			}
		}

	   
		
		/// <summary>
		/// A null value is ignored. Replacing a handler unsubscribes from the old one first, so it
		/// no longer raises state changes here.
		/// </summary>
		public ParameterHandler Handler
		{
			set
			{
				if (value != null)
				{
					if (_handler != null)
					{
						_handler.OnBounded -= handler_OnBounded;
					}
					_handler = value;
					_handler.OnBounded += handler_OnBounded;
				}
			}
		}
		
		public string Header
		{
			get { return ParamLabel.Text; }

			set { ParamLabel.Text = value; }
		}

		
		/// <summary>
		/// Also kept as the fallback that SetDisplayToValue(null) restores after Escape, empty text
		/// or a parse failure.
		/// </summary>
		public string InitialValue
		{
			set
			{
				_initialValue = value;
				SetDisplayToValue(value);
			}
		}

		public bool IsFirstEntry
		{
			get { return _isFirstEntry; }
			// The backspace button is hidden while in first-entry mode and shown once typing
			// begins.
			private set
			{
				tImageButton1.Visible = !value;
				_isFirstEntry = value;
			}
		}
		
		
		public bool IsTwiddling { get; private set; }

		public BaseMenuController MenuCtrl { get; set; }

		
		public string MenuKeyName { get; set; }

		public int MaxLength
		{
			get
			{
				return ParamValue.MaxLength;
			}
			set
			{
				ParamValue.MaxLength = value;
			}
		}

		
		/// <summary>
		/// Parses the text before the first space with the invariant culture: "12.5 x" gives 12.5,
		/// "abc" gives 0. Split always yields at least one element, so the parse always runs.
		/// </summary>
		public decimal NumericValue
		{
			get
			{
				var temp = ParamValue.Text.Split(new[] { ' ' });
				if (temp.Length >= 1) 
				{
					try
					{
						_dNumber =
							Convert.ToDecimal(temp[0], CultureInfo.InvariantCulture.NumberFormat);
					}
					catch (FormatException)
					{
						_dNumber = 0;
					}
				}
				return _dNumber;
			}
		}

		
		
		public TerminatorType TerminatorType
		{
			get { return _tmType; }
			set { _tmType = value; }
		}

		
		
		public string UnitKeyName { get; set; }

		
		/// <summary>
		/// With TerminatorType NONE the units are forced to empty. After updating the display, the
		/// current text is committed again through OnDataValueChanged.
		/// </summary>
		internal string UnitString
		{
			get { return _defaultUnits; }

			set
			{
				_defaultUnits = TerminatorType == TerminatorType.NONE ? "" : value;
				Units.Text = " " + _defaultUnits;
				OnDataValueChanged();
			}
		}

		
		public string ViewPropertyName { get; set; }

		#endregion
		
		#region method
		/// <summary>
		/// Deactivation is allowed only when a handler exists and is not bounded; otherwise the
		/// form takes focus back and stays active.
		/// </summary>
		protected override void OnDeactivate(EventArgs e)
		{
			if ((_handler != null) && (!_handler.IsBounded))
			{
				base.OnDeactivate(e);
			}
			else Focus();
		}

		
		/// <summary>
		/// Divides by a scale chosen by ViewPropertyName: under C0, 2e-15 becomes 2. Any other name
		/// returns 0.
		/// </summary>
		internal double ConvertFaradUnitToGui(double val)
		{
			var rslt = 0d;
			switch (ViewPropertyName)
			{
				case "C0":
					rslt = val / 1e-15;
					break;

				case "C1":
					rslt = val / 1e-27;
					break;

				case "C2":
					rslt = val / 1e-36;
					break;

				case "C3":
					rslt = val / 1e-45;
					break;
			}
			return rslt;
		}

		
		/// <summary>
		/// Inverse of ConvertFaradUnitToGui: under C0, 2 becomes 2e-15. Unknown names return 0.
		/// </summary>
		internal double ConvertFaradUnitToView(double val)
		{
			var rslt = 0d;
			switch (ViewPropertyName)
			{
				case "C0":
					rslt = val * 1e-15;
					break;

				case "C1":
					rslt = val * 1e-27;
					break;

				case "C2":
					rslt = val * 1e-36;
					break;

				case "C3":
					rslt = val * 1e-45;
					break;
			}
			return rslt;
		}

		
		/// <summary>
		/// Same scheme as the farad conversion, using L0 to L3: under L0, 3e-12 becomes 3. Unknown
		/// names return 0.
		/// </summary>
		internal double ConvertHenryUnitToGui(double val)
		{
			var rslt = 0d;
			switch (ViewPropertyName)
			{
				case "L0":
					rslt = val / 1e-12;
					break;

				case "L1":
					rslt = val / 1e-24;
					break;

				case "L2":
					rslt = val / 1e-33;
					break;

				case "L3":
					rslt = val / 1e-42;
					break;
			}
			return rslt;
		}

		
		/// <summary>
		/// Inverse of ConvertHenryUnitToGui; unknown names return 0.
		/// </summary>
		internal double ConvertHenryUnitToView(double val)
		{
			var rslt = 0d;
			switch (ViewPropertyName)
			{
				case "L0":
					rslt = val * 1e-12;
					break;

				case "L1":
					rslt = val * 1e-24;
					break;

				case "L2":
					rslt = val * 1e-33;
					break;


				case "L3":
					rslt = val * 1e-42;
					break;
			}
			return rslt;
		}
		/// <summary>
		/// Only a false argument is passed on, as a state change to inactive; true is ignored.
		/// </summary>
		private void handler_OnBounded(object sender, OneParamEventArg<bool> e)
		{
			if (e.Arg1 == false)
			{
				OnStateChanged(false);

			}
		}

		
		/// <summary>
		/// Acts only while the value box has focus and is not empty. With the caret moved to the
		/// end and nothing selected, the character before it is removed, so "123" becomes "12".
		/// </summary>
		private void ImageButton1Click(object sender, EventArgs e)
		{
			if (ParamValue.Text.Length > 0 && (ParamValue.Focused))
			{
				ParamValue.SelectionStart = ParamValue.Text.Length;
				var index =
					ParamValue.SelectionStart;
				var len =
					ParamValue.SelectionLength;
				var refIndex = index;
				if (len == 0)
				{
					len = 1;
					index -= 1;
					refIndex = index;
				}
				if (index >= 0)
				{
					ParamValue.Text =
						ParamValue.Text.Remove(index, len);
					ParamValue.SelectionStart = refIndex;
				}
				InputFocus();
			}
		}

		
		private void ImageButton1GotFocus(object sender, EventArgs e)
		{
			InputFocus();
		}

		
		/// <summary>
		/// The focus handlers on the form, button and units box all route here, so keyboard input
		/// always lands in the value box.
		/// </summary>
		private void InputFocus()
		{
			if (!ParamValue.Focused)
			{
				ParamValue.Focus();
			}
		}

		
		private void Label1Click(object sender, EventArgs e)
		{

		}

		
		/// <summary>
		/// Toggles a leading minus: "5" becomes "-5" and "-5" becomes "5". For empty text the
		/// one-element array holds '\0', so a minus is prefixed. A '+' input only moves the caret
		/// to the end.
		/// </summary>
		private void MinusKeyHandler(TextBox textObj, char input)
		{
			if (textObj != null)
			{
				var inputArray = new char[1];
				if (textObj.Text.Length > 0)
				{
					inputArray = textObj.Text.ToCharArray();
				}
				if (input == '-')
				{
					if (inputArray[0] == '-')
					{
						textObj.Text =
							textObj.Text.Remove(0, 1);
						textObj.Text = textObj.Text ?? "";
					}
					else textObj.Text = '-' + textObj.Text;

				}
				textObj.SelectionStart = textObj.Text.Length;
			}
		}

		
		/// <summary>
		/// Empty text restores the initial display and commits nothing. Otherwise the number is
		/// scaled to view units and sent as "value,units", or as "value, " under NONE. Example: "2"
		/// under Farad with C0 and units "x" gives "2E-15,x". If the units were never set, the raw
		/// text is sent unscaled. With isUpdateOnly the handler value is only written. Otherwise a
		/// result equal to the handler's DataValue closes the panel instead.
		/// </summary>
		private void OnDataValueChanged(bool isUpdateOnly)
		{
			if (ParamValue.Text.Length == 0)
			{
				SetDisplayToValue(null);
				return;
			}
			var temp = ParamValue.Text;
			try
			{
				var d = Convert.ToDouble(temp, CultureInfo.InvariantCulture.NumberFormat);
				if (TerminatorType == TerminatorType.Farad)
				{
					d = ConvertFaradUnitToView(d);
				}
				else if (TerminatorType == TerminatorType.Henry)
				{
					d = ConvertHenryUnitToView(d);
				}
				if (_defaultUnits != null)
				{
					var s = d.ToString(CultureInfo.InvariantCulture);
					temp = TerminatorType == TerminatorType.NONE ? s + ", " : (s + "," + _defaultUnits);
				}
			}
			catch (FormatException)
			{
				SetDisplayToValue(null);
				temp = ParamValue.Text;
				if (_defaultUnits != null)
				{
					temp = TerminatorType == TerminatorType.NONE ? temp + ", " : (temp + "," + _defaultUnits);
				}

			}
			if (isUpdateOnly)
			{
				_handler.CurrentValue = temp;
				return;
			}
			if (temp.Equals(_handler.DataValue))
			{
				MenuCtrl.DeactivateAllCurrentPanel(MenuKeyName);

			}
			else
			{
				_handler.CurrentValue = temp;
			}
		}

		
		/// <summary>
		/// Full commit; UnitString and Enter use this.
		/// </summary>
		private void OnDataValueChanged()
		{
			OnDataValueChanged(false);
		}

		
		private void OnStateChanged(bool isActived)
		{
			if (OnStateChangedEvent != null)
			{
				OnStateChangedEvent(this, new OneParamEventArg<bool>(isActived));
			}
		}

		
		/// <summary>
		/// Showing and hiding run the same logic as activation and deactivation, so state events
		/// and the twiddler lifecycle also follow visibility.
		/// </summary>
		private void ParameterEntryVisibleChanged(object sender, EventArgs e)
		{
			if (Visible)
			{
				ParameterEntryActivated(this, new EventArgs());

			}
			else
			{
				ParameterEntryDeactivate(this, new EventArgs());
			}


		}

		
		/// <summary>
		/// First-entry mode is reset only when the menu controller's active key is this entry's own
		/// key. A twiddler is built only once per activation, and only when the view does not
		/// handle stepping.
		/// </summary>
		private void ParameterEntryActivated(object sender, EventArgs e)
		{
			InputFocus();
			OnStateChanged(true);
			if (MenuCtrl.ActiveMenuKeyName.Equals(MenuKeyName))
			{
				IsFirstEntry = true;
				_unitMenuActivated = false;
			}
			if (_twiddler == null && !_handler.ViewHasTwiddlerHandling)
			{
				_twiddler = new Twiddle();
				SetDefaultTwiddle(); // set default acceleration logic
				_twiddler.StartDecelerateThread();
			}
		}

		
		/// <summary>
		/// Maps an acceleration level to a step size: level 2 gives 1, level 20 gives 100, and
		/// level 55 gives 3000. Levels of 1 or less, or above 100, fall through to 10000.
		/// </summary>
		private void SetDefaultTwiddle()
		{
			_twiddler.AcceleratorProc = level =>
			                            	{
			                            		var factor = 10000;
			                            		if (level > 1 && level <= 3)
			                            		{
			                            			factor = 1;
			                            		}

			                            		if (level > 3 && level <= 8)
			                            		{
			                            			factor = 5;
			                            		}

			                            		if (level > 8 && level <= 15)
			                            		{
			                            			factor = 10;
			                            		}

			                            		if (level > 15 && level <= 30)
			                            		{
			                            			factor = 100;
			                            		}

			                            		if (level > 30 && level <= 50)
			                            		{
			                            			factor = 200;
			                            		}

			                            		if (level > 50 && level <= 60)
			                            		{
			                            			factor = 3000;
			                            		}

			                            		if (level > 60 && level <= 100)
			                            		{
			                            			factor = 6000;
			                            		}

			                            		return factor;
			                            	};
		}

		
		private void ParameterEntryClosing(object sender, CancelEventArgs e)
		{
			OnStateChanged(false);
		}

		
		/// <summary>
		/// Dropping the twiddler here makes the next activation build a fresh one and restart its
		/// decelerate thread.
		/// </summary>
		private void ParameterEntryDeactivate(object sender, EventArgs e)
		{

			OnStateChanged(false);
			if (_twiddler != null)
			{
				_twiddler.StopDecelerateThread();
				_twiddler = null;
			}
		}
		
		private void ParameterEntryGotFocus(object sender, EventArgs e)
		{
			InputFocus();
		}

		
		/// <summary>
		/// Clears through a separate Graphics, then draws a 2-pixel grey border on the paint
		/// surface. Every repaint also pulls focus back to the value box.
		/// </summary>
		private void ParameterEntryPaint(object sender, PaintEventArgs e)
		{
			using (var mPen = new Pen(Color.Black, 2))
			{
				using (var g = CreateGraphics())
				{
					g.Clear(BackColor);
					mPen.Color = Color.FromArgb(201, 201, 201);
					e.Graphics.DrawRectangle(mPen, 0, 0, Width + 2, Height);
					InputFocus();
				}
			}
		}

		
		private void ParameterValueTextChanged(object sender, EventArgs e)
		{

		}

		
		/// <summary>
		/// Hides the native caret while the value box has focus; ParamValueLostFocus shows it
		/// again.
		/// </summary>
		private void ParamValueGotFocus(object sender, EventArgs e)
		{
			HideCaret(ParamValue.Handle);
		}

		/// <summary>
		/// IsTwiddling is reset for every key, so it stays true only after a step key that actually
		/// stepped. Step keys are ignored while the mouse cursor is enabled or typing is in
		/// progress. Handled keys are marked handled; all others go to the base handler.
		/// </summary>
		public void ParamValueKeyDown(object sender, KeyEventArgs e)
		{
			var isSucceed = true;
			lock (_lockObj)
			{
				IsTwiddling = false;
				switch (e.KeyCode)
				{
					case Keys.Enter:
						OnDataValueChanged();
						// While the unit menu is active, Enter also returns the menu to this
						// entry's key and re-arms first-entry mode.
						if (MenuCtrl.ActiveMenuKeyName.Equals(UnitKeyName))
						{
							IsFirstEntry = true;
							MenuCtrl.ActiveMenuKeyName = MenuKeyName;
							_unitMenuActivated = false;
						}
						break;

					case Keys.F4:
						if ((!_unitMenuActivated) && (!IsMouseCursorEnabled()))
						{
							IsTwiddling = true;
							SignalTwiddleServices(Direction.Clockwise);
						}
						break;

					case Keys.F5:
						if ((!_unitMenuActivated) && (!IsMouseCursorEnabled()))
						{
							IsTwiddling = true;
							SignalTwiddleServices(Direction.AntiClockwise);
						}
						break;

					case Keys.Up:
						if ((!IsMouseCursorEnabled()) && (!_unitMenuActivated))
						{
							var direction = Direction.Clockwise;
							IsTwiddling = true;
							SignalTwiddleServices(direction);
						}
						break;

					case Keys.Down:
						if ((!IsMouseCursorEnabled())
							&& (!_unitMenuActivated))
						{
							var direction = Direction.AntiClockwise;
							IsTwiddling = true;
							SignalTwiddleServices(direction);
						}
						break;

					default:
						isSucceed = false;
						break;
				}

				if (!isSucceed)
				{
					base.OnKeyDown(e);
				}
				else
				{
					e.Handled = true;
				}
			}
		}

		/// <summary>
		/// The first accepted key clears the value and units and switches the menu to the unit
		/// menu. The box holds at most 15 characters, and a second point is rejected. Signs go
		/// through MinusKeyHandler instead of being typed.
		/// </summary>
		public void ParamValueKeyPress(object sender, KeyPressEventArgs e)
		{
			
			var bPerformBase = false;
			lock (_lockObj)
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
					case '9':
						if (IsFirstEntry)
						{
							ParamValue.Text = "";
							ParamValue.SelectionStart = 0;
							Units.Text = "";
							MenuCtrl.ActiveMenuKeyName = UnitKeyName;
							_unitMenuActivated = true;
							IsFirstEntry = false;
						}
						if (ParamValue.Text.Length < 15)
						{
							bPerformBase = true;
							if ((e.KeyChar == '.') && (ParamValue.Text.IndexOf('.') >= 0))
							{
								bPerformBase = false;
							}
							if ((e.KeyChar == '-') || (e.KeyChar == '+'))
							{
								MinusKeyHandler(ParamValue, e.KeyChar);
								bPerformBase = false;
							}


						}
						break;
					// An empty units box means typing has started, so Escape restores the initial
					// value. Otherwise Escape closes the panel.
					case (char)(Keys.Escape):
						if (Units.Text.Length == 0)
						{
							SetDisplayToValue(null);
							MenuCtrl.ActiveMenuKeyName = MenuKeyName;
							_unitMenuActivated = false;
						}
						else
						{
							MenuCtrl.DeactivateAllCurrentPanel(MenuKeyName);
						}
						break;
					// Backspace is passed through; every character not listed, including ',' and
					// '/', is swallowed.
					case (char)(Keys.Back):
						bPerformBase = true;
						break;
						
					case ',':
						break;
						
					case '/':
						break;
				}
				if (bPerformBase)
				{
					base.OnKeyPress(e);
				}
				else
				{
					e.Handled = true;
				}
			}
		}

		private void ParamValueLostFocus(object sender, EventArgs e)
		{
			ShowCaret(ParamValue.Handle);
		}

		
		/// <summary>
		/// Forces the sign instead of toggling it: '+' on "-5" gives "+5", and '-' on "5" gives
		/// "-5". Empty text gets the sign prefixed.
		/// </summary>
		private void PlusMinusKeyHandler(TextBox textObj, char input)
		{
			var inputArray = new char[1];
			if (textObj.Text.Length > 0)
			{
				inputArray = textObj.Text.ToCharArray();
			}
			if (input == '+')
			{
				if (inputArray[0] == '+')
				{
					textObj.Text =
						textObj.Text.Remove(0, 1);
					textObj.Text = '+' + textObj.Text;
				}
				else if (inputArray[0] == '-')
				{
					textObj.Text =
						textObj.Text.Remove(0, 1);
					textObj.Text = '+' + textObj.Text;
				}
				else
				{
					textObj.Text = '+' + textObj.Text;
				}
			}
			if (input == '-')
			{
				if (inputArray[0] == '+')
				{
					textObj.Text = textObj.Text.Remove(0, 1);
					textObj.Text = '-' + textObj.Text;
				}
				else if (inputArray[0] == '-')
				{
					textObj.Text =
						textObj.Text.Remove(0, 1);
					textObj.Text = '-' + textObj.Text;
				}
				else
				{
					textObj.Text = '-' + textObj.Text;
				}
			}
			textObj.SelectionStart = textObj.Text.Length;
		}

		
		/// <summary>
		/// Formats through ToPresentationString and splits on the comma, giving the number first
		/// and the units second. A null value uses the initial value and re-arms first-entry mode.
		/// Farad and henry numbers are parsed and scaled into display magnitude. With no comma, the
		/// units are empty.
		/// </summary>
		private void SetDisplayToValue(string value)
		{

			string[] temp;
			if (value == null)
			{
				temp =
							FormatExtension.ToPresentationString(_initialValue, TerminatorType)
							.Split(new[] { ',' });
				IsFirstEntry = true;
			}
			else
			{
				temp = 
							FormatExtension.ToPresentationString(value, TerminatorType)
							.Split(new[] { ',' });
			}
			if (TerminatorType == TerminatorType.Farad)
			{
				var d = ConvertFaradUnitToGui(Convert.ToDouble(temp[0], CultureInfo.InvariantCulture.NumberFormat));
				ParamValue.Text = d.ToString(CultureInfo.InvariantCulture);
			}
			else if (TerminatorType == TerminatorType.Henry)
			{
				var d = ConvertHenryUnitToGui(Convert.ToDouble(temp[0], CultureInfo.InvariantCulture.NumberFormat));
				ParamValue.Text = d.ToString(CultureInfo.InvariantCulture);
			}
			else
			{
				ParamValue.Text = temp[0];
			}
			_defaultUnits = (temp.Length > 1) ? temp[1] : "";
			Units.Text = " " + _defaultUnits;
		}

		
		/// <summary>
		/// When the view handles stepping, only a step request by property name is sent. Otherwise
		/// the twiddler's factor, negated for anticlockwise, is added to the shown number: a factor
		/// of 5 turns "10" into "15". The result is sent to the handler, but the box is not updated
		/// here.
		/// </summary>
		private void SignalTwiddleServices(Direction direction)
		{
			if (_handler.ViewHasTwiddlerHandling)
			{
				_handler.RequestPropertyChangeInStep(ViewPropertyName, direction);
				return;
			}

			var temp = ParamValue.Text;
			try
			{
				var d = Convert.ToDouble(temp, CultureInfo.InvariantCulture.NumberFormat);
				double factor = 1;
				if (direction == Direction.Clockwise)
				{
					factor = _twiddler.TwiddleForWard()();
				}
				else
				{
					factor = _twiddler.TwiddleBackward()();
					factor = -factor;

				}
				d = d + factor;
				if (TerminatorType == TerminatorType.Farad)
				{
					d = ConvertFaradUnitToView(d);
				}
				else if (TerminatorType == TerminatorType.Henry)
				{
					d = ConvertHenryUnitToView(d);
				}
				temp = d.ToString(CultureInfo.InvariantCulture);
				if ((_defaultUnits != null) && (_tmType != TerminatorType.NONE))
				{
					temp = temp + "," + _defaultUnits;
				}
			}
			catch (FormatException)
			{
				// On unparsable text the initial display is restored, and that restored text is
				// sent instead.
				SetDisplayToValue(null);
				temp = ParamValue.Text;
				if ((_defaultUnits != null) && (_tmType != TerminatorType.NONE))
				{
					temp = temp + "," + _defaultUnits;
				}
			}
			_handler.CurrentValue = temp;
		}
		
		private void UnitsGotFocus(object sender, EventArgs e)
		{
			InputFocus();
		}

		#endregion
		
		#region Unmanaged code
		/// <summary>
		/// Native caret calls loaded from coredll.dll, used by the focus handlers of the value box.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("coredll.dll", EntryPoint = "HideCaret")]
		private static extern bool HideCaret(IntPtr hwnd);

		[System.Runtime.InteropServices.DllImport("coredll.dll", EntryPoint = "ShowCaret")]
		private static extern bool ShowCaret(IntPtr hwnd);

		#endregion
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Designer

		/// <summary>
		/// KeyPreview and the handlers on ParamValue carry the input logic; the designer ClientSize
		/// is overridden by the constructors' Height.
		/// </summary>
		private void InitializeComponent()
		{
			var resources = new ComponentResourceManager(typeof(ParameterEntry));
			tPanel1 = new TPanel();
			ParamValue = new TextBox();
			Units = new TextBox();
			tImageButton1 = new TImageButton();
			ParamLabel = new TLabel();
			ParamError = new RoundTextBox();
			tPanel1.SuspendLayout();
			SuspendLayout();
			// 
			// tPanel1
			// 
			tPanel1.BackColor = Color.White;
			tPanel1.Controls.Add(ParamValue);
			tPanel1.Controls.Add(Units);
			tPanel1.Controls.Add(tImageButton1);
			tPanel1.Controls.Add(ParamLabel);
			tPanel1.EnableDoubleBuffering = true;
			tPanel1.Location = new Point(4, 3);
			tPanel1.Name = "tPanel1";
			tPanel1.Size = new Size(330, 52);
			// 
			// ParamValue
			// 
			ParamValue.BackColor = Color.White;
			ParamValue.BorderStyle = BorderStyle.None;
			ParamValue.Dock = DockStyle.Fill;
			ParamValue.Font = new Font("Arial", 16F, FontStyle.Bold);
			ParamValue.Location = new Point(0, 24);
			ParamValue.Multiline = true;
			ParamValue.Name = "ParamValue";
			ParamValue.Size = new Size(189, 28);
			ParamValue.TabIndex = 0;
			ParamValue.TextAlign = HorizontalAlignment.Right;
			ParamValue.TextChanged += ParameterValueTextChanged;
			ParamValue.GotFocus += ParamValueGotFocus;
			ParamValue.KeyDown += ParamValueKeyDown;
			ParamValue.KeyPress += ParamValueKeyPress;
			ParamValue.LostFocus += ParamValueLostFocus;
			// 
			// Units
			// 
			Units.BackColor = Color.White;
			Units.BorderStyle = BorderStyle.None;
			Units.Dock = DockStyle.Right;
			Units.Font = new Font("Arial", 16F, FontStyle.Bold);
			Units.Location = new Point(189, 24);
			Units.MaxLength = 8;
			Units.Multiline = true;
			Units.Name = "Units";
			Units.ReadOnly = true;
			Units.Size = new Size(90, 28);
			Units.TabIndex = 3;
			Units.Text = "Ghz";
			Units.GotFocus += UnitsGotFocus;
			// 
			// tImageButton1
			// 
			tImageButton1.BackColor = Color.White;
			tImageButton1.Dock = DockStyle.Right;
			tImageButton1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular);
			tImageButton1.ImageAlignment = EvreRex.Common.Layout.Alignment.MiddleCenter;
			tImageButton1.ImageDesignerNormal = (Bitmap)resources.GetObject("tImageButton1.ImageDesignerNormal");
			ParamLabel.TextAlignVertical = StringAlignment.Center;
			tImageButton1.ImageResxNormal = "ZENDARO.Gui.Resources.Backspace.png";
			tImageButton1.ImageResxPressed = "ZENDARO.Gui.Resources.Backspace_recessed.png";
			tImageButton1.Location = new Point(279, 24);
			tImageButton1.Name = "tImageButton1";
			tImageButton1.Size = new Size(51, 28);
			tImageButton1.TabIndex = 2;
			tImageButton1.Text = "";
			tImageButton1.Click += ImageButton1Click;
			tImageButton1.GotFocus += ImageButton1GotFocus;
			// 
			// ParamLabel
			// 
			ParamLabel.BackColor = Color.YellowGreen;
			ParamLabel.Dock = DockStyle.Top;
			ParamLabel.Font = new Font("Arial", 10F, FontStyle.Bold);
			ParamLabel.Location = new Point(0, 0);
			ParamLabel.MarginLeftRight = 0;
			ParamLabel.MarginTopBottom = 0;
			ParamLabel.Name = "ParamLabel";
			ParamLabel.Size = new Size(330, 24);
			ParamLabel.TabIndex = 1;
			ParamLabel.Text = "tLabel1";
			ParamLabel.Click += Label1Click;
			// 
			// ParamError
			// 
			ParamError.BackColor = Color.Transparent;
			ParamError.BorderColor = Color.White;
			ParamError.Font = new Font("Arial", 10F, FontStyle.Bold);
			ParamError.Location = new Point(4, 61);
			ParamError.Name = "ParamError";
			ParamError.Radius = 0;
			ParamError.ReadOnly = true;
			ParamError.Size = new Size(330, 29);
			ParamError.TabIndex = 2;
			// 
			// ParameterEntry
			// 
			AutoScaleDimensions = new SizeF(96F, 96F);
			AutoScaleMode = AutoScaleMode.Dpi;
			BackColor = Color.FromArgb(88, 88, 88);
			ClientSize = new Size(338, 94);
			ControlBox = false;
			Controls.Add(tPanel1);
			Controls.Add(ParamError);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			KeyPreview = true;
			Name = "ParameterEntry";
			StartPosition = FormStartPosition.Manual;
			Deactivate += ParameterEntryDeactivate;
			Activated += ParameterEntryActivated;
			VisibleChanged += ParameterEntryVisibleChanged;
			Paint += ParameterEntryPaint;
			GotFocus += ParameterEntryGotFocus;
			Closing += ParameterEntryClosing;
			tPanel1.ResumeLayout(false);
			ResumeLayout(false);
		}

		#endregion
	}
}
