using System.Windows.Forms;
using ZENDARO.CommonGui.SharedComponents;
using ZENDARO.Common;
using ZENDARO.Common.Events;
using ZENDARO.Common.Utilities;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.Gui.VnaGui.VnaCalibration;
using ZENDARO.VnaGui.View;
using ZENDARO.VnaGui.VnaGui;
using WindowsFormsSynchronizationContext = ZENDARO.CommonGui.SharedComponents.WindowsFormsSynchronizationContext;

namespace ZENDARO.Gui.VnaGui.BindingItems
{
    /// <summary>
    /// Binds the sweep's data-point count to two buttons. The selection button holds an index from
    /// 0 to 7 and the main button shows the matching text. Counts of 2065 and above go through a
    /// calibration check before they are applied.
    /// </summary>
    public class DataPointsBindingHandler : BindingHandler
    {
        public DataPointsBindingHandler(WindowsFormsSynchronizationContext context, IButton m1, IButton m2) : base(context)
        {
            _mainButton = m1;
            _selectionButton = m2;
            _buttonPressed = false;
        }

        internal ISweep SweepView { get; set; }
        internal IRFCal RFCalView { get; set; }

        internal MessageBoxHandler MsgBox { get; set; }
        internal Control ParentControl { get; set; }

        internal VnaCalibrationHandler VnaCalHandler { get; set; }

		// This is the action function executed under the WindowsFormsSynchronizationContext
        void HandleDataPointsFormat()
        {
			// Check over the supported options of the ViewModel and
			// set the values to the corresponding buttons accordingly.
            switch (SweepView.DataPoints)
            {
                // Each supported count maps to a menu index, and that index also picks the
                // MenuEnum.DataPointsString entry, so both lists must keep the same order. Any
                // other count shows -1 and "--".
                case 130:
                    _selectionButton.IValue = 0;
                    _mainButton.StringValue = MenuEnum.DataPointsString[0];
                    break;
                case 259:
                    _selectionButton.IValue = 1;
                    _mainButton.StringValue = MenuEnum.DataPointsString[1];
                    break;
                case 517:
                    _selectionButton.IValue = 2;
                    _mainButton.StringValue = MenuEnum.DataPointsString[2];
                    break;
                case 1033:
                    _selectionButton.IValue = 3;
                    _mainButton.StringValue = MenuEnum.DataPointsString[3];
                    break;
				case 2065:
					_selectionButton.IValue = 4;
					_mainButton.StringValue = MenuEnum.DataPointsString[4];
					break;
				case 4129:
					_selectionButton.IValue = 5;
					_mainButton.StringValue = MenuEnum.DataPointsString[5];
					break;
				case 8257:
					_selectionButton.IValue = 6;
					_mainButton.StringValue = MenuEnum.DataPointsString[6];
					break;
				case 16513:
					_selectionButton.IValue = 7;
					_mainButton.StringValue = MenuEnum.DataPointsString[7];
					break;
                default:
                    _selectionButton.IValue = -1;
                    _mainButton.StringValue = "--";
                    break;
            }
        }

        /// <summary>
        /// Converts from the value in the control format to the value in the dataobject format.  IE Boolean int
        /// </summary>
        protected override void DataFormat(object sender, ConvertEventArgs e)
        {
            if (e.DesiredType == typeof(int))
            {
                e.Value = (int)e.Value;
                // Post queues the update and returns without waiting. The queued action reads
                // SweepView.DataPoints when it runs, not e.Value, so the buttons show whatever
                // count the view holds at that time.
                SyncContext.Post(HandleDataPointsFormat);
            }
        }

        /// <summary>
        /// Converts from the value in the dataobject format to the control format if necessary.  IE from a Boolean int to an on or off string.
        /// </summary>
        protected override void DataParse(object sender, ConvertEventArgs e)
        {
            if (e.DesiredType == typeof(int))
            {
                e.Value = (int)e.Value;
            }
        }

        private readonly IButton _mainButton;
        private readonly IButton _selectionButton;
 
        /// <summary>
        /// Set by ButtonPressedEvent and cleared after every value change, so only a change that
        /// follows a press can show the calibration prompt.
        /// </summary>
        private bool _buttonPressed;

		// This is the function which will be called according to the binding initialization from the
		// Interface function in the ViewModel.
        protected override void BindingButtons()
        {
            base.BindingButtons();
            // Reset on bind so a press recorded before an earlier unbind cannot trigger the
            // prompt.
            _buttonPressed = false;
            _selectionButton.ValueChangedEvent += SelectionButtonValueChangedEvent;
            _selectionButton.ButtonPressedEvent += SelectionButtonButtonPressedEvent;
        }

        private void SelectionButtonButtonPressedEvent(object sender, ButtonEventArg e)
        {
            _buttonPressed = true;
        }

        protected override void UnbindingButtons()
        {
            base.UnbindingButtons();
            _buttonPressed = false;
            _selectionButton.ValueChangedEvent -= SelectionButtonValueChangedEvent;
            _selectionButton.ButtonPressedEvent -= SelectionButtonButtonPressedEvent;
        }

        /// <summary>
        /// Updates the SweepView with the Data points based on the values associated with the different buttons.
        /// </summary>
		// This is the function which will be triggered by GUI events (Button manipulation).
        protected void SelectionButtonValueChangedEvent(object sender, OneParamEventArg<int> e)
        {
            // Indices 0 to 3 set the count directly, and 4 to 7 go through HandleCalPoints. Any
            // other index leaves CurrentValue unchanged, but the press flag is still cleared
            // below.
            switch (e.Arg1)
            {
                case 0:
                    CurrentValue = 130;
                    break;
                case 1:
                    CurrentValue = 259;
                    break;
                case 2:
                    CurrentValue = 517;
                    break;
                case 3:
                    CurrentValue = 1033;
                    break;
				case 4:
					HandleCalPoints(2065);
					break;
				case 5:
					HandleCalPoints(4129);
					break;
				case 6:
					HandleCalPoints(8257);
					break;
				case 7:
					HandleCalPoints(16513);
					break;
            }

            // Each later change needs a fresh press to count as user-driven.
            _buttonPressed = false;
        }

        /// <summary>
        /// Applies the count directly unless the change came from a press and
        /// RFCalView.FreqChangeAllowed is false. In that case a stored cal with too few points
        /// prompts the user. Continue resets the user cal status, applies the count and starts a
        /// cal if a handler is set. Cancel restores the buttons and keeps the old count.
        /// </summary>
        private void HandleCalPoints(int newPointNumber)
        {
        	if (_buttonPressed && !RFCalView.FreqChangeAllowed)
            {
				// Check if the existing cal points are enough for the new points.
				// If not, ask the user to run a new one.
                var numberOfPointsInCal = TmUtilities.MSKParse(RFCalView.ExistingCal.NumOfPoints, Terminator.TerminatorType.UnitLessUnit);
                // 2065 is the smallest count that reaches this method. For example, a 1033-point
                // cal prompts on a switch to 4129, while a 2065-point cal switches to 16513
                // without a prompt.
                if (numberOfPointsInCal < 2065)
                {
                    MsgBox.Buttons = new[] { "Continue with Cal", "Cancel" };
                    MsgBox.AutoCloseDelay = 0;
                    MsgBox.Title = "Insufficent Cal Points!";
                    MsgBox.Text = "A new Cal is required for switching to " + newPointNumber + " points.\n";

                    MsgBox.ShowDialog(ParentControl);
                    // Index 0 is "Continue with Cal", following the order of the Buttons array.
                    if (MsgBox.ClickedButtonIndex == 0)
                    {
                        RFCalView.UserCalStatus = Core.View.CoreGuiEnum.OnOffStatus.Off;
                        CurrentValue = newPointNumber;
                        if (VnaCalHandler != null)
                        {
							VnaCalHandler.DialogMode = GuiEnum.CalModeType.Standard;
                            VnaCalHandler.StartCal();
                        }
                    }
                    else
                    {
                        // CurrentValue was not touched, so rewriting both buttons from
                        // SweepView.DataPoints moves the selection back to the count still in use.
                        HandleDataPointsFormat();
                    }
                }
                else CurrentValue = newPointNumber;
            }
			else CurrentValue = newPointNumber;
        }
    }
}
