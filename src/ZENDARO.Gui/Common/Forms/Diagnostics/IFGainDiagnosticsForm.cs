/*
 * This form lets an operator view and set IF gain ranging for two ports through the IDiagnostics
 * object passed in. The constructor reads one shared gain ranging mode and checks the matching
 * radio button in both port groups. Load then fills four threshold boxes from the port threshold
 * properties. Radio changes send the mode back through SetGainRangingMode, and a flag stops the
 * constructor's own checking from echoing back. Apply buttons parse two whole numbers, store them
 * in the port's threshold property and then call the matching Set method.
 */
#region

using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using EvreRex.TransparentControls;
using ZENDARO.Configurable;
using ZENDARO.Core;
using ZENDARO.VnaGui.View;
using EvreRex.MessageBox;
using Convert = System.Convert;

#endregion

namespace ZENDARO.Gui.Common.Forms.Diagnostics
{
    public partial class IFGainDiagnosticsForm : TForm
    {
        /// <summary>
        /// Both key handlers hold this lock for their whole body. Monitor is reentrant, so a nested
        /// call on the same thread will not block.
        /// </summary>
        private readonly object _lockObj = new object();
        /// <summary>
        /// Set only while UpdateGainRangingRadioButtons checks buttons from code. While it is true,
        /// the CheckedChanged handlers return early instead of writing the same mode back to
        /// DiagnosticsView.
        /// </summary>
        private bool _disableGainRangingUpdate;

        public IFGainDiagnosticsForm(InstrumentEnum model, IDiagnostics diagnosticsView)
        {
            ModelId = model;
            DiagnosticsView = diagnosticsView;
            InitializeComponent();
            if (model == InstrumentEnum.NA)
            {
                DisableAllControls();
            }
            Title.Text = "3-82164 IF Gain Diagnostics";

            UpdateGainRangingRadioButtons(DiagnosticsView.GetGainRangingMode());
        }

        // Update radio button state
        private void UpdateGainRangingRadioButtons(uint gainMode)
        {
            // Example: gainMode 1 checks rbNormalP1 and rbNormalP2, and their CheckedChanged
            // events return at the flag check. A value other than 0, 1 or 2 leaves every button
            // unchanged.
            _disableGainRangingUpdate = true;
            if (gainMode == 0)
            {
                // There is only one mode value, so both port groups always show the same selection
                // after this call.
                rbAutoP1.Checked = rbAutoP2.Checked = true;
            }
            else if (gainMode == 1)
            {
                rbNormalP1.Checked = rbNormalP2.Checked = true;
            }
            else if (gainMode == 2)
            {
                rbSensitiveP1.Checked = rbSensitiveP2.Checked = true;
            }
            _disableGainRangingUpdate = false;
        }

        private void DisableAllControls()
        {
        }

        public InstrumentEnum ModelId { get; private set; }


        private void IFGainDiagnosticsKeyDown(object sender, KeyEventArgs e)
        {
            // keyProcessed starts true and is cleared only in the default case. closeForm is set
            // only for Escape.
            var keyProcessed = true;
            var closeForm = false;
            Monitor.Enter(_lockObj);
            try
            {
                var currentFocusControl = FindFocus();
                if (currentFocusControl == null || !(currentFocusControl is TextBox))
                {
                    // This return still runs the finally block, so the lock is released. Keys pass
                    // through untouched when focus is outside a TextBox in attenuation_panel.
                    return;
                }
                switch (e.KeyCode)
                {
                    case Keys.Up:
                    case Keys.F4:
                    case Keys.Down:
                    case Keys.F5:
                    case Keys.Left:
                    case Keys.Right:
                    case Keys.Home:
                    case Keys.Enter:
                    case Keys.ShiftKey:
                        // Navigation and Enter keys are marked handled and do nothing else, so the
                        // focused box never sees them.
                        break;
                    case Keys.Escape:
                        closeForm = true;
                        break;
                    default:
                        keyProcessed = false;
                        break;
                }

                if (keyProcessed)
                {
                    e.Handled = true;
                    if (closeForm)
                    {
                        // Close raises Closing, which unhooks these key handlers before the form
                        // goes away.
                        Close();
                    }
                }
            }
            finally
            {
                Monitor.Exit(_lockObj);
            }
        }

        private void HandleDisplay(Button button)
        {
            if (button != null)
            {
                button.BackColor = Color.GreenYellow;
                Invalidate();
            }
        }

        /// <summary>
        /// Only the direct children of attenuation_panel are searched. Focus in any other panel,
        /// including the threshold boxes, returns null, and the key handlers then ignore the key.
        /// </summary>
        private Control FindFocus()
        {
            foreach (Control con in attenuation_panel.Controls)
            {
                if (con.Focused)

                {
                    return con;
                }
            }
            return null;
        }

        private void IFGainDiagnosticsKeyPress(object sender, KeyPressEventArgs e)
        {
            bool invalidKey = false;
            Monitor.Enter(_lockObj);
            try
            {
                var currentFocusControl = FindFocus();
                if (currentFocusControl == null || !(currentFocusControl is TextBox))
                {
                    return;
                }
                switch (e.KeyChar)
                {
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
                    case '.':
                        // With a selection, the whole text is replaced, not just the selected
                        // part. Otherwise the character is appended at the end whatever the caret
                        // position. Example: "31.0" fully selected plus '5' gives "5"; with no
                        // selection it gives "31.05".
                        if (((TextBox)currentFocusControl).SelectionLength > 0)
                        {
                            currentFocusControl.Text =
                                e.KeyChar.ToString();
                        }
                        else
                        {
                            currentFocusControl.Text +=
                                e.KeyChar.ToString();
                        }
                        ((TextBox)currentFocusControl).SelectionStart =
                            ((TextBox)currentFocusControl).Text.Length;
                        currentFocusControl.Invalidate();
                        break;

                    case '-':
                    case '+':
                        // Signs are swallowed: they are marked handled and the text is left
                        // unchanged.
                        break;

                    default:
                        // Other characters, Backspace included, are left unhandled, so the TextBox
                        // processes them normally.
                        invalidKey = true;
                        break;
                }
                if (!invalidKey)
                {
                    e.Handled = true;
                }
            }
            finally
            {
                Monitor.Exit(_lockObj);
            }
        }

        private void RemoveEventListener()
        {

            // Only Closing, KeyPress and KeyDown are unhooked. Load, Click and CheckedChanged
            // handlers stay attached.
            Closing -= IFGainDiagnosticsClosing;
            KeyPress -= IFGainDiagnosticsKeyPress;
            KeyDown -= IFGainDiagnosticsKeyDown;
        }

        private void IFGainDiagnosticsClosing(object sender, CancelEventArgs e)
        {
            RemoveEventListener();

        }

        private void btnSetAttenLevel_Click(object sender, EventArgs e)
        {
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void label9_ParentChanged(object sender, EventArgs e)
        {

        }

        private void btnP1SettingApply_Click(object sender, EventArgs e)
        {
            // Each field must hold a whole number from 0 to uint.MaxValue. Empty text or a decimal
            // point (for example "12.5") or a value too large is rejected and nothing is applied.
            // SetPort1GainThresholds takes no arguments, so the thresholds are
            // assigned to the property first.
            uint p1Normal, p1Sensitive;
            if (!uint.TryParse(txtP1NormalRF.Text, out p1Normal) || !uint.TryParse(txtP1SensitiveRF.Text, out p1Sensitive))
            {
                return;
            }
            DiagnosticsView.Port1GainThresholds = new NormalSensitiveGainArgs(p1Normal, p1Sensitive);
            DiagnosticsView.SetPort1GainThresholds();
        }

        public IDiagnostics DiagnosticsView { get; set; }

        private void IFGainDiagnosticsForm_Load(object sender, EventArgs e)
        {
            // Both ports' thresholds are read here, after construction. Editing these boxes
            // changes nothing until the matching Apply button is pressed.
            txtP1NormalRF.Text = DiagnosticsView.Port1GainThresholds.NormalGainThreshold.ToString();
            txtP1SensitiveRF.Text = DiagnosticsView.Port1GainThresholds.SensitiveGainThreshold.ToString();
            txtP2NormalRf.Text = DiagnosticsView.Port2GainThresholds.NormalGainThreshold.ToString();
            txtP2SensitiveRF.Text = DiagnosticsView.Port2GainThresholds.SensitiveGainThreshold.ToString();

        }

        private void rbAutoP1_CheckedChanged(object sender, EventArgs e)
        {
            UpdateP1GainRangingValue();
        }

        private void rbNormalP1_CheckedChanged(object sender, EventArgs e)
        {
            UpdateP1GainRangingValue();
        }

        private void rbSensitiveP1_CheckedChanged(object sender, EventArgs e)
        {
            UpdateP1GainRangingValue();
        }

        void UpdateP1GainRangingValue()
        {
            // When both the unchecked and the newly checked button raise CheckedChanged, this may
            // run twice in one click. Each run sends whichever mode is checked at that moment.
            if (_disableGainRangingUpdate) return;
            // Only the port 1 group is read, but the mode is shared. The port 2 buttons are not
            // re-checked here.
            if (rbAutoP1.Checked)
            {
                DiagnosticsView.SetGainRangingMode(0);
            }
            else if (rbNormalP1.Checked)
            {
                DiagnosticsView.SetGainRangingMode(1);
            }
            else if (rbSensitiveP1.Checked)
            {
                DiagnosticsView.SetGainRangingMode(2);
            }
        }

        void UpdateP2GainRangingValue()
        {
            // Same guard and mapping as the port 1 version: Auto is 0, Normal is 1 and Sensitive
            // is 2. Only the port 2 group is read.
            if (_disableGainRangingUpdate) return;

            if (rbAutoP2.Checked)
            {
                DiagnosticsView.SetGainRangingMode(0);
            }
            else if (rbNormalP2.Checked)
            {
                DiagnosticsView.SetGainRangingMode(1);
            }
            else if (rbSensitiveP2.Checked)
            {
                DiagnosticsView.SetGainRangingMode(2);
            }
        }

        private void rbAutoP2_CheckedChanged(object sender, EventArgs e)
        {
            UpdateP2GainRangingValue();
        }

        private void rbNormalP2_CheckedChanged(object sender, EventArgs e)
        {
            UpdateP2GainRangingValue();
        }

        private void rbSensitiveP2_CheckedChanged(object sender, EventArgs e)
        {
            UpdateP2GainRangingValue();
        }

        private void bpnP2SettingsApply_Click(object sender, EventArgs e)
        {
            uint p2Normal, p2Sensitive;
            // Same rules as port 1: each box must parse as a whole uint. If either fails, nothing
            // is stored or sent.
            if (!uint.TryParse(txtP2NormalRf.Text, out p2Normal) || !uint.TryParse(txtP2SensitiveRF.Text, out p2Sensitive))
            {
                return;
            }
            // The thresholds are stored on the property first because SetPort2GainThresholds takes
            // no arguments.
            DiagnosticsView.Port2GainThresholds = new NormalSensitiveGainArgs(p2Normal, p2Sensitive);
            DiagnosticsView.SetPort2GainThresholds();
        }
    }
}
