/*
 * Keeps a calibration-correction on/off setting in step with a toggle button whose value is the
 * inverse of the bound value: a bound Off shows the button On, and a button Off writes On back.
 * When the user presses the button to turn correction on, the value handler compares the stored
 * calibration with the instrument and the current sweep. It refuses when the device does not
 * match, and otherwise may offer to restore the calibration's frequencies, point count and source
 * power. The view and dialog properties are read only on that press-driven path, so they must be
 * set before the user can press the button.
 */
using System.Windows.Forms;
using ZENDARO.CommonGui.SharedComponents;
using ZENDARO.Common.Comparison;
using ZENDARO.Common.Events;
using static ZENDARO.Common.Terminator;
using ZENDARO.Common.Utilities;
using ZENDARO.Core.View;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.VnaApp;
using ZENDARO.VnaGui.VnaGui;
using ZENDARO.VnaGui.View;
using static ZENDARO.VnaGui.View.GuiEnum;
using static ZENDARO.Gui.Common.Menus.Enumerations;

namespace ZENDARO.Gui.VnaGui.BindingItems
{
    public class CalCorrectionBindingHandler : BindingHandler
    {
        private readonly IButton _button;
        /// <summary>
        /// Set by a press and cleared at the end of the press-driven branch of the value handler,
        /// so value changes pushed from the bound data skip the checks.
        /// </summary>
        private bool _changeFromGui;

        public CalCorrectionBindingHandler(ZENDARO.CommonGui.SharedComponents.WindowsFormsSynchronizationContext context, IButton m1)
           : base(context)
        {
            _button = m1;
            _changeFromGui = false;
        }

        /// <summary>
        /// Inverts on the way to the button: a bound Off sets the button On, and any other value
        /// sets it Off.
        /// </summary>
        protected override void DataFormat(object sender, ConvertEventArgs e)
        {
            if (e.DesiredType == typeof(int))
            {
                e.Value = (int)e.Value;
                int state = (int)CoreGuiEnum.OnOffStatus.Off;
                if ((int)e.Value == (int)CoreGuiEnum.OnOffStatus.Off)
                {
                    state = (int)CoreGuiEnum.OnOffStatus.On;
                }
                SyncContext.Send(() => UpdateButtonValue(state));
            }
        }

        private void UpdateButtonValue(int value)
        {
            _button.IValue = value;
        }

        protected override void DataParse(object sender, ConvertEventArgs e)
        {
            if (e.DesiredType == typeof(CoreGuiEnum.OnOffStatus))
            {
                e.Value = (CoreGuiEnum.OnOffStatus)e.Value;
            }
        }

        /// <summary>
        /// Subscribing to ButtonPressedEvent as well is what lets the value handler tell user
        /// presses from data-driven updates.
        /// </summary>
        protected override void BindingButtons()
        {
            base.BindingButtons();
            _button.ValueChangedEvent += MainButtonValueChangedEvent;
            _button.ButtonPressedEvent += ButtonButtonPressedEvent;
        }

        private void ButtonButtonPressedEvent(object sender, ButtonEventArg e)
        {
            _changeFromGui = true;
        }

        protected override void UnbindingButtons()
        {
            base.UnbindingButtons();
            _button.ValueChangedEvent -= MainButtonValueChangedEvent;
            _button.ButtonPressedEvent -= ButtonButtonPressedEvent;
        }

        /// <summary>
        /// Writes the bound value with the same inversion: button On writes Off, anything else
        /// writes On. Only a press that moves the button to Off, meaning correction on, runs the
        /// checks. A device mismatch or Cancel calls CancelCalOn and returns before the write.
        /// </summary>
        protected void MainButtonValueChangedEvent(object sender, OneParamEventArg<int> e)
        {
            if (_changeFromGui)
            {
                if (e.Arg1 == (int)CoreGuiEnum.OnOffStatus.Off)
                {
                    // Without a stored user calibration, correction turns on with no prompt.
                    if (RFCalView.UserCalExist && RFCalView.ExistingCal != null)
                    {
                        if (!RFCalView.ExistingCal.IsDeviceMatch())
                        {
                            MsgBox.AutoCloseDelay = 0;
                            MsgBox.Title = "Cal On Not Allowed!";
                            MsgBox.Text = "Model and/or serial number of the device does not match calibration stored.  A new calibration is required.";
                            MsgBox.ShowDialog(ParentControl);
                            CancelCalOn();
                            return;
                        }
                        int dataPoints;

                        bool measureDifferent = CalFreqDiffThanCurrSetup(out dataPoints);
                          
                        // Because && binds tighter than ||, a differing source power prompts even
                        // when FlexCal is on, while a frequency or point-count difference prompts
                        // only when FlexCal is off.
                        if (RFCalView.ExistingCal.FlexCal == CoreGuiEnum.OnOffStatus.Off && measureDifferent
                              || RFCalView.ExistingCal.SrcPower != SweepView.SourcePower)
                        {
                            MsgBox.Buttons = new string[] { "Continue", "Cancel" };
                            MsgBox.AutoCloseDelay = 0;
                            MsgBox.Title = "Restore Cal Settings";
                            MsgBox.Text = "Turning Cal back on will \nrestore active Cal settings.\n";
                            MsgBox.ShowDialog(ParentControl);
                            // Any index other than 0 or 1 falls through and turns correction on
                            // without restoring.
                            switch (MsgBox.ClickedButtonIndex)
                            {
                                case 0:
                                    RestoreCalibrationConfig(dataPoints);
                                    break;
                                case 1:
                                    CancelCalOn();
                                    return;
                            }
                        }
                    }
                } 
                _changeFromGui = false;
            }

            CurrentValue = (e.Arg1 == (int)CoreGuiEnum.OnOffStatus.On)
                                  ? (int)CoreGuiEnum.OnOffStatus.Off
                                  : (int)CoreGuiEnum.OnOffStatus.On;
        }

        /// <summary>
        /// In CW mode the CW frequency takes the calibration's start frequency and the point count
        /// is left alone; swept mode sets start, stop and the count chosen by
        /// CalFreqDiffThanCurrSetup.
        /// </summary>
        private void RestoreCalibrationConfig(int dataPoints)
        {
            if (FreqView.IsCWFreq)
            {
                FreqView.CWFreq = RFCalView.ExistingCal.StartFreq;
            }
            else
            {
                FreqView.StartFrequency = RFCalView.ExistingCal.StartFreq;
                FreqView.StopFrequency = RFCalView.ExistingCal.StopFreq;
                SweepView.DataPoints = dataPoints;
            }
            SweepView.SourcePower = RFCalView.ExistingCal.SrcPower;
        }

        /// <summary>
        /// Forces the bound value Off and puts the button back to On, its inverted form, undoing
        /// the toggle.
        /// </summary>
        private void CancelCalOn()
        {
            CurrentValue = (int)CoreGuiEnum.OnOffStatus.Off;
            UpdateButtonValue((int)CoreGuiEnum.OnOffStatus.On);
        }

        /// <summary>
        /// Returns true when the calibration's frequency setup or point count differs from the
        /// current sweep, and outputs the point count to restore. Frequencies are parsed with
        /// MSKParse and compared with EssentiallyEqual.
        /// </summary>
        private bool CalFreqDiffThanCurrSetup(out int dataPoints)
        {
            bool freqSame;
            // In CW mode a calibration whose start and stop differ also counts as different.
            if (FreqView.IsCWFreq)
            {
                freqSame = !Comparison.EssentiallyEqual(TmUtilities.MSKParse(FreqView.CWFreq, TerminatorType.FreqUnit), TmUtilities.MSKParse(RFCalView.ExistingCal.StartFreq, TerminatorType.FreqUnit)) ||
                    !Comparison.EssentiallyEqual(TmUtilities.MSKParse(RFCalView.ExistingCal.StopFreq, TerminatorType.FreqUnit), TmUtilities.MSKParse(RFCalView.ExistingCal.StartFreq, TerminatorType.FreqUnit));
            }
            else
            {
                freqSame = !Comparison.EssentiallyEqual(TmUtilities.MSKParse(FreqView.StartFrequency, TerminatorType.FreqUnit), TmUtilities.MSKParse(RFCalView.ExistingCal.StartFreq, TerminatorType.FreqUnit))
                                  || !Comparison.EssentiallyEqual(TmUtilities.MSKParse(FreqView.StopFrequency, TerminatorType.FreqUnit), TmUtilities.MSKParse(RFCalView.ExistingCal.StopFreq, TerminatorType.FreqUnit));
            }

            int calDataPoints = (int)TmUtilities.MSKParse(RFCalView.ExistingCal.NumOfPoints, TerminatorType.UnitLessUnit);
            bool dataPointsDiff;
            // A sweep at the factory point count always counts as different and takes the
            // calibration's count.
            if (SweepView.DataPoints == SweepView.FactoryNumOfPoints)
            {
                dataPointsDiff = true;
                dataPoints = calDataPoints;
            }
            else
            {
                // Outside the VNA menu only having more points than the calibration counts; in VNA
                // mode any mismatch does. Example: with 201 calibration points, current 401 gives
                // true and 201; current 101 gives false and 101 outside VNA mode, but true and 201
                // in VNA mode.
                int currDataPoints = SweepView.DataPoints;
                dataPointsDiff = currDataPoints > calDataPoints;
                dataPoints = dataPointsDiff ? calDataPoints : currDataPoints;
                if (Main_Gui.AppMode == ApplicationMenus.MenuVna && !dataPointsDiff)
                {
                    dataPointsDiff = currDataPoints < calDataPoints;
                    dataPoints = dataPointsDiff ? calDataPoints : currDataPoints;
                }
            }
            return freqSame || dataPointsDiff;
        }

        #region Properties

        internal IRFCal RFCalView { get; set; }
        internal IFrequency FreqView { get; set;}
        internal ISweep SweepView { get; set; }
        internal MessageBoxHandler MsgBox { get; set; }
        internal Control ParentControl { get; set; }
        #endregion
    }
}
