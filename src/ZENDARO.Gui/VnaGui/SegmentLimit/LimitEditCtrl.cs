/*
 * Edits one limit segment: an Upper/Lower choice and the start and stop X/Y values, which appear
 * as button captions. Clicking a value button raises ButtonClickedEvent and asks MenuCtrl to open
 * its parameter entry box, bound to the matching string property of the segment view. When the box
 * closes, the caption is read back from the view and, if that axis is coupled, the other end is
 * moved by the same amount. Between OnActivation and OnDeactivation, step events from the view
 * drive a shared Twiddle that nudges the bound value up or down. LimitSegmentView and MenuCtrl
 * must both be set before any value button is clicked.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using static ZENDARO.Common.Terminator;
using ZENDARO.Common.Utilities;
using ZENDARO.Core.View;
using ZENDARO.Gui.VnaGui.Components;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaGui.View;
using ZENDARO.Common.Events;
using EvreRex.TransparentControls;


namespace ZENDARO.Gui.VnaGui.SegmentLimit
{
	public partial class LimitEditCtrl : UserControl
	{
		#region variable
		/// <summary>
		/// Backing field for LimitSegmentView. The deactivate and twiddle code read it directly, so
		/// it must already be assigned when those run.
		/// </summary>
		private ISampleLimitSegment _limitSegmentView = null;
		/// <summary>
		/// Holds the object subscribed in OnActivation, so OnDeactivation unsubscribes from that
		/// same object even if LimitSegmentView has been replaced since.
		/// </summary>
		private IPropertyChangedInStep _propertyStep = null;
		/// <summary>
		/// One instance serves all four values. Its AcceleratorProc is replaced before every step
		/// to suit the axis being stepped.
		/// </summary>
		private ZENDARO.Common.Twiddler.Twiddle _twiddler;
		#endregion

		#region load

		/// <summary>
		/// Raised at the start of each value-button click. The argument says which of the four
		/// buttons was clicked.
		/// </summary>
		public event EventHandler<OneParamEventArg<ButtonTypeClick>> ButtonClickedEvent;

		/// <summary>
		/// The delegate is copied to a local first, so a handler removed between the null check and
		/// the call cannot cause a null invocation.
		/// </summary>
		public void OnButtonClickedEvent(OneParamEventArg<ButtonTypeClick> e)
		{
			var handler = ButtonClickedEvent;
			if (handler != null)
			{
				handler(this, e);
			}
		}

		public LimitEditCtrl()
		{
			InitializeComponent();

			// Two lines of on-screen help for the message panel docked below the value rows.
			this.messagePanel1.Message = new System.Collections.Generic.List<string>()
			{
				"Edit limit values and press Enter to save changes or ESC to close",
				"without saving."
			};
			this.messagePanel1.UpdateMessage();

			_twiddler = new ZENDARO.Common.Twiddler.Twiddle();
		}
		#endregion

		#region	properties

		/// <summary>
		/// The setter reads from the value at once, so assigning null throws. The X1, X2, Y1 and Y2
		/// snapshots taken here are the first baselines that coupling measures from; each completed
		/// edit takes them again.
		/// </summary>
		public ISampleLimitSegment LimitSegmentView
		{
			get
			{
				return _limitSegmentView;
			}

			set
			{
				_limitSegmentView = value;
				this.LimitType = _limitSegmentView.LimitType;
                this.StartX = _limitSegmentView.StartX.ToPresentationFormat();
                this.X1 = _limitSegmentView.StartXValue;
                this.StartY = _limitSegmentView.StartY.ToPresentationFormat();
                this.Y1 = Convert.ToSingle(_limitSegmentView.StartYValue);
                this.StopX = _limitSegmentView.StopX.ToPresentationFormat();
                this.X2 = _limitSegmentView.StopXValue;
                this.StopY = _limitSegmentView.StopY.ToPresentationFormat();
                this.Y2 = Convert.ToSingle(_limitSegmentView.StopYValue);
				this.CoupledX = _limitSegmentView.CoupledX;
				this.CoupledY = _limitSegmentView.CoupledY;
                // A newly loaded segment starts with no entry box marked as open.
                ParametryEntryActived = false;
			}
		}

		/// <summary>
		/// The four click handlers use this without a null check, so it has to be assigned before
		/// the control is used.
		/// </summary>
		public MenuController MenuCtrl { get; set; }
		public LimitEditMode EditMode { get; set; }

		/// <summary>
		/// Derived from the radio buttons: only a checked Lower reads as Lower, and everything else
		/// reads as Upper. The setter checks Lower for any value other than Upper.
		/// </summary>
		public LimitTestType LimitType
		{
			get
			{
				LimitTestType type = LimitTestType.Upper;
				if (this.radioButtonLower.Checked)
				{
					type = LimitTestType.Lower;
				}
				return type;
			}
			set
			{
				if (value == LimitTestType.Upper)
				{
					this.radioButtonUpper.Checked = true;
				}
				else
				{
					this.radioButtonLower.Checked = true;
				}
			}
		}

		/// <summary>
		/// Set true when the entry box reports Activated. Set false when it closes and when a new
		/// segment is assigned.
		/// </summary>
		public bool ParametryEntryActived { get; set; }
        /// <summary>
        /// The X baselines are doubles. The Y baselines are floats, filled through
        /// Convert.ToSingle.
        /// </summary>
        public double X1 { get; set; }
        public double X2 { get; set; }
        public float Y1 { get; set; }
        public float Y2 { get; set; }

		/// <summary>
		/// These four properties only read and write button captions. Setting one does not change
		/// the segment view.
		/// </summary>
		public string StartX
		{
			get { return this.StartXButton.Text; }
			set	{ this.StartXButton.Text = value; }
		}

		public string StartY
		{
			get { return this.StartYButton.Text; }
			set { this.StartYButton.Text = value; }
		}

		public string StopX
		{
			get { return this.StopXButton.Text; }
			set { this.StopXButton.Text = value; }
		}

		public string StopY
		{
			get { return this.StopYButton.Text; }
			set { this.StopYButton.Text = value; }
		}

		/// <summary>
		/// Setting this changes the checkbox. If the state actually changes, CheckStateChanged
		/// fires and writes the value back into the segment view.
		/// </summary>
		public bool CoupledX
		{
			get { return this.CoupledXBox.Checked; }
			set	{ this.CoupledXBox.Checked = value; }
		}

		public bool CoupledY
		{
			get { return this.CoupledYBox.Checked; }
			set { this.CoupledYBox.Checked = value; }
		}
		#endregion

		#region Method
		/// <summary>
		/// The null check covers toggles that happen before any segment view has been assigned.
		/// </summary>
		private void CoupledXBoxCheckStateChanged(object sender, EventArgs e)
		{
			if (null != this.LimitSegmentView)
			{
				this.LimitSegmentView.CoupledX = this.CoupledXBox.Checked;
			}
		}

		private void CoupledYBoxCheckStateChanged(object sender, EventArgs e)
		{
			if (null != this.LimitSegmentView)
			{
				this.LimitSegmentView.CoupledY = this.CoupledYBox.Checked;
			}
		}

		/// <summary>
		/// Handlers are attached before the box is activated, so an Activated event raised during
		/// activation is still caught. Each handler detaches itself when it fires, so one click
		/// covers one open/close cycle. The Binding writes the entered value straight into the
		/// view's StartX, and the deactivate handler reads it back from there.
		/// </summary>
		private void StartXButtonClick(object sender, EventArgs e)
		{
			this.OnButtonClickedEvent(new OneParamEventArg<ButtonTypeClick>(ButtonTypeClick.StartX));

			this.MenuCtrl.ParameterEntryBox.Deactivate += this.ParameterEntryBoxDeactivate;
			this.MenuCtrl.ParameterEntryBox.Activated += this.ParameterEntryBoxActivated;

			this.MenuCtrl.ActivateParameterEntryBox("Start X", 
			                                        new Binding("DataValue", LimitSegmentView, "StartX"), 
			                                        this.LimitSegmentView.XTerminator);
		}

		/// <summary>
		/// The active colour is the same green the designer uses for the buttons' pressed gradient.
		/// </summary>
		private void UpdateButtonColor(TVistaButton button, bool isActive)
		{
			button.BackColor = isActive? Color.FromArgb(202, 226, 176) : Color.White;
		}

		/// <summary>
		/// The box header tells which button opened it. These header strings must match those
		/// passed to ActivateParameterEntryBox, or no button is highlighted.
		/// </summary>
		private void ParameterEntryBoxActivated(object sender, EventArgs e)
		{
			this.ParametryEntryActived = true;
			this.MenuCtrl.ParameterEntryBox.Activated -= ParameterEntryBoxActivated;
			switch (this.MenuCtrl.ParameterEntryBox.Header)
			{
			case "Start X":
				this.UpdateButtonColor(this.StartXButton, true);
				break;

			case "Start Y":
				this.UpdateButtonColor(this.StartYButton, true);
				break;

			case "Stop X":
				this.UpdateButtonColor(this.StopXButton, true);
				break;

			case "Stop Y":
				this.UpdateButtonColor(this.StopYButton, true);
				break;
			}
		}

		/// <summary>
		/// Detaches itself, then acts according to the header. The caption is refreshed from the
		/// view that the binding updated, the coupled end is shifted, both baselines on that axis
		/// are taken again and the highlight is cleared. An unknown header only clears the flag.
		/// </summary>
		private void ParameterEntryBoxDeactivate(object sender, EventArgs e)
		{
			ParametryEntryActived = false;
			this.MenuCtrl.ParameterEntryBox.Deactivate -= this.ParameterEntryBoxDeactivate;
			switch (this.MenuCtrl.ParameterEntryBox.Header)
			{
			case "Start X":
				this.StartX = this._limitSegmentView.StartX.ToPresentationFormat();
				if (this.CoupledX)
			{
                    // X1 is the start X as of the last completed edit, so the stop end shifts by
                    // the change from that value. For example, start 1 GHz edited
                    // to 1.5 GHz gives a diff of 0.5 GHz, and stop 2 GHz becomes 2.5 GHz.
                    double diff = _limitSegmentView.StartXValue - this.X1;
                    this._limitSegmentView.StopX = TmUtilities.Format(_limitSegmentView.StopXValue + diff, _limitSegmentView.XTerminator);
					this.StopX = this._limitSegmentView.StopX.ToPresentationFormat();
				}
				// Both baselines are retaken after every edit, so the next coupled shift is
				// measured from the values as they now stand.
				this.X1 = _limitSegmentView.StartXValue;
				this.X2 = _limitSegmentView.StopXValue;
				this.UpdateButtonColor(this.StartXButton, false);
				break;

			case "Start Y":
				this.StartY = this._limitSegmentView.StartY.ToPresentationFormat();
				if (this.CoupledY)
			{
					// Same rule on the Y axis. For example, start -10 dB edited to -7 dB gives a
					// difference of 3, and a stop of -20 dB becomes -17 dB.
					float dif = _limitSegmentView.StartYValue - Y1;
                    this._limitSegmentView.StopY = TmUtilities.Format((_limitSegmentView.StopYValue + dif), _limitSegmentView.YTerminator);
					this.StopY = this._limitSegmentView.StopY.ToPresentationFormat();
				}
				this.Y1 = Convert.ToSingle(_limitSegmentView.StartYValue);
				this.Y2 = Convert.ToSingle(_limitSegmentView.StopYValue);
				this.UpdateButtonColor(this.StartYButton, false);
				break;

			case "Stop X":
				this.StopX = this._limitSegmentView.StopX.ToPresentationFormat();
				if (this.CoupledX)
			{
                    // Mirrors the Start X case: X2 is the stop X as of the last completed edit, and start
                    // shifts by the same amount the stop moved.
                    double diff = _limitSegmentView.StopXValue - X2;
                    this._limitSegmentView.StartX = TmUtilities.Format(_limitSegmentView.StartXValue + diff, _limitSegmentView.XTerminator);
					this.StartX = this._limitSegmentView.StartX.ToPresentationFormat();
				}
				this.X1 = _limitSegmentView.StartXValue;
				this.X2 = _limitSegmentView.StopXValue;
				this.UpdateButtonColor(this.StopXButton, false);
				break;

			case "Stop Y":
				this.StopY = this._limitSegmentView.StopY.ToPresentationFormat();
				if (this.CoupledY)
			{
                    // Mirrors Start Y: the start end moves by the amount the stop end moved since
                    // Y2 was taken.
                    float dif = _limitSegmentView.StopYValue - Y2;
                    this._limitSegmentView.StartY = TmUtilities.Format((_limitSegmentView.StartYValue + dif), _limitSegmentView.YTerminator);
					this.StartY = this._limitSegmentView.StartY.ToPresentationFormat();
				}
				this.Y1 = Convert.ToSingle(_limitSegmentView.StartYValue);
				this.Y2 = Convert.ToSingle(_limitSegmentView.StopYValue);
				this.UpdateButtonColor(this.StopYButton, false);
				break;
			}
		}

		/// <summary>
		/// Same sequence as StartXButtonClick, bound to StartY and parsed with the Y terminator.
		/// </summary>
		private void StartYButtonClick(object sender, EventArgs e)
		{
			this.OnButtonClickedEvent(new OneParamEventArg<ButtonTypeClick>(ButtonTypeClick.StartY));
			this.MenuCtrl.ParameterEntryBox.Deactivate += this.ParameterEntryBoxDeactivate;
			this.MenuCtrl.ParameterEntryBox.Activated += this.ParameterEntryBoxActivated;

			
			this.MenuCtrl.ActivateParameterEntryBox("Start Y", 
			                                        new Binding("DataValue", LimitSegmentView, "StartY"), 
			                                        this.LimitSegmentView.YTerminator);
		}

		/// <summary>
		/// Same sequence, bound to StopX with the X terminator.
		/// </summary>
		private void StopXButtonClick(object sender, EventArgs e)
		{
			this.OnButtonClickedEvent(new OneParamEventArg<ButtonTypeClick>(ButtonTypeClick.StopX));
			this.MenuCtrl.ParameterEntryBox.Deactivate += this.ParameterEntryBoxDeactivate;
			this.MenuCtrl.ParameterEntryBox.Activated += this.ParameterEntryBoxActivated;
			this.MenuCtrl.ActivateParameterEntryBox("Stop X", 
			                                        new Binding("DataValue", LimitSegmentView, "StopX"), 
			                                        this.LimitSegmentView.XTerminator);
		}

		/// <summary>
		/// Same sequence, bound to StopY with the Y terminator.
		/// </summary>
		private void StopYButtonClick(object sender, EventArgs e)
		{
			this.OnButtonClickedEvent(new OneParamEventArg<ButtonTypeClick>(ButtonTypeClick.StopY));
			this.MenuCtrl.ParameterEntryBox.Deactivate += this.ParameterEntryBoxDeactivate;
			this.MenuCtrl.ParameterEntryBox.Activated += this.ParameterEntryBoxActivated;
			this.MenuCtrl.ActivateParameterEntryBox("Stop Y", 
			                                        new Binding("DataValue", LimitSegmentView, "StopY"), 
			                                        this.LimitSegmentView.YTerminator);
		}

		private void RadioButtonUpperCheckedChanged(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Each handler is removed before it is added, so repeated activation leaves a single
		/// subscription per event.
		/// </summary>
		internal void OnActivation()
		{
			if (null != this.LimitSegmentView)
			{
				_propertyStep = this.LimitSegmentView;
				if (_propertyStep == null)
				{
					return;
				}

				_propertyStep.PropertyChangedInStep -= this.PropertyStepPropertyChangedInStep;
				_propertyStep.BindingChanged -= this.PropertyStepBindingChanged;
				_propertyStep.PropertyChangedInStep += this.PropertyStepPropertyChangedInStep;
                _propertyStep.BindingChanged += PropertyStepBindingChanged;
            }
		}

        /// <summary>
        /// The sender carries a bool rather than a source object. True starts the twiddler's
        /// deceleration thread and false stops it. Any sender that is not a bool makes the cast
        /// throw.
        /// </summary>
        private void PropertyStepBindingChanged(object sender, EventArgs e)
        {
            var state = (bool)sender;
            if (state)
            {
                _twiddler.StartDecelerateThread();
            }
            else
            {
                _twiddler.StopDecelerateThread();
            }
        }

        /// <summary>
        /// Only the two rotation directions are handled. Any other direction does nothing.
        /// </summary>
        private void PropertyStepPropertyChangedInStep(object sender, PropertyStepChangeArgs e)
		{
			switch (e.Direction)
			{
				case Direction.AntiClockwise:
					HandleTwiddle(sender, false);
					break;
				case Direction.Clockwise:
					HandleTwiddle(sender, true);
					break;
			}
		}

        /// <summary>
        /// The sender is the name of the property being stepped, and a non-string sender makes the
        /// cast throw. The step table is picked first: X uses the frequency table when XTerminator
        /// is FreqUnit and the distance table otherwise, while Y uses the amplitude table. An
        /// unknown name keeps the previous table and writes nothing.
        /// </summary>
        private void HandleTwiddle(object sender, bool isForward)
        {
            var entryCtrlName = (string)sender;
            if (null == entryCtrlName)
            {
                return;
            }

            double incrementValue = 0;
            switch (entryCtrlName)
            {
                case "StartX":
                case "StopX":
                    {
                        if (this.LimitSegmentView.XTerminator == TerminatorType.FreqUnit)
                        {
                            SetFrequencyForTwiddle();
                        }
                        else
                        {
                            SetDistanceForTwiddle();
                        }
                    }
                    break;
                case "StartY":
                case "StopY":
                    {
                        SetAmplitudeForTwiddle();
                    }
                    break;
            }

            // TwiddleForWard returns a delegate that is invoked at once. Its result is only a step
            // size, and SetValueToView applies the sign.
            incrementValue = _twiddler.TwiddleForWard()();

            switch (entryCtrlName)
            {
                case "StartX":
                    {
                        // The new string goes into the view property only. The button caption is
                        // not touched here.
                        this._limitSegmentView.StartX = SetValueToView(this._limitSegmentView.StartX, 
                            _limitSegmentView.XTerminator, incrementValue, isForward);
                    }
                    break;
                case "StopX":
                    {
                        this._limitSegmentView.StopX = SetValueToView(this._limitSegmentView.StopX,
                            _limitSegmentView.XTerminator, incrementValue, isForward);
                    }
                    break;
                case "StartY":
                    {
                        this._limitSegmentView.StartY = SetValueToView(this._limitSegmentView.StartY,
                            _limitSegmentView.YTerminator, incrementValue, isForward);
                    }
                    break;
                case "StopY":
                    {
                        this._limitSegmentView.StopY = SetValueToView(this._limitSegmentView.StopY,
                            _limitSegmentView.YTerminator, incrementValue, isForward);
                    }
                    break;
            }
        }

        /// <summary>
        /// Parses the text with its terminator, adds or subtracts the step, and formats the result
        /// back. For example, a parsed value of 5 with a step of 0.5 and isIncrease false gives
        /// 4.5.
        /// </summary>
        private string SetValueToView(String text, TerminatorType type, double incrementValue, bool isIncrease)
        {
            var value = TmUtilities.MSKParse(text, type);
            if (isIncrease)
            {
                value += incrementValue;
            }
            else
            {
                value -= incrementValue;
            }

            return TmUtilities.Format(value, type);
        }

		/// <summary>
		/// If OnActivation never subscribed anything, there is nothing to detach.
		/// </summary>
		internal void OnDeactivation()
		{
		    if (_propertyStep == null)
		    {
                return;
		    }
			_propertyStep.PropertyChangedInStep -= this.PropertyStepPropertyChangedInStep;
            _propertyStep.BindingChanged -= PropertyStepBindingChanged;
        }

        /// <summary>
        /// Step by level: 0.01 up to 10, 0.1 up to 20, 0.5 up to 40, and 1 up to 100. Level 1 or
        /// below and anything over 100 give 5. For example, level 15 gives 0.1. ToCeiling is set to
        /// pass values through unchanged.
        /// </summary>
        private void SetAmplitudeForTwiddle()
        {
            _twiddler.AcceleratorProc = (level) =>
            {
                return level > 1 && level <= 10 ? 0.01 :
                    level > 10 && level <= 20 ? 0.1 :
                    level > 20 && level <= 30 ? 0.5 :
                    level > 30 && level <= 40 ? 0.5 :
                    level > 40 && level <= 50 ? 1 :
                    level > 50 && level <= 60 ? 1 :
                    level > 60 && level <= 100 ? 1 :
                    5;
            };

            _twiddler.ToCeiling = val =>
            {
                return val;
            };
        }

        /// <summary>
        /// Steps grow from 1000 to 10000000 as the level rises to 100, and the fallback is 1000000.
        /// ToCeiling is not set here, so it keeps whatever was assigned last.
        /// </summary>
        private void SetFrequencyForTwiddle()
        {
            _twiddler.AcceleratorProc = (level) =>
            {
                return level > 1 && level <= 10 ? 1000 :
                        level > 10 && level <= 20 ? 10000 :
                        level > 20 && level <= 30 ? 10000 :
                        level > 30 && level <= 40 ? 10000 :
                        level > 40 && level <= 50 ? 100000 :
                        level > 50 && level <= 60 ? 1000000 :
                        level > 60 && level <= 100 ? 10000000 :
                        1000000;
            };
        }

        /// <summary>
        /// Steps rise from 0.1 to 0.9 up to level 100. Outside that range the fallback is 1000000,
        /// the same as in the frequency table. ToCeiling is set to pass values through unchanged.
        /// </summary>
        private void SetDistanceForTwiddle()
        {
            _twiddler.AcceleratorProc = (level) =>
            {
                return level > 1 && level <= 10 ? 0.1 :
                        level > 10 && level <= 20 ? 0.1 :
                        level > 20 && level <= 30 ? 0.2 :
                        level > 30 && level <= 40 ? 0.2 :
                        level > 40 && level <= 50 ? 0.5 :
                        level > 50 && level <= 60 ? 0.7 :
                        level > 60 && level <= 100 ? 0.9 :
                        1000000;
            };

            _twiddler.ToCeiling = val =>
            {
                return val;
            };
        }
		#endregion
	}
}
