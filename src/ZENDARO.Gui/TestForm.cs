/*
 * Drives an RF calibration through a step list. The form sets the active channel's calibration
 * object to SOLT and coaxial, lets the user pick a calibration type, and lists every
 * port/measurement pair that the calibration's MeasurementsCompletedTable reports. Pressing
 * Measure starts the current step's measurement and hides the form; the CalStepCompleted event
 * shows it again, marks that step done and moves the selection to the next step, wrapping to the
 * first. Done is enabled on a step completion once CompleteNeededMeasurementEvent has set a flag.
 * Changing the type or the response standard, or aborting, rebuilds the list and clears that flag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZENDARO.VnaApp.RFCalibration;
using static ZENDARO.Core.MTEnum;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaGui.View;
using ZENDARO.Builder;
using ZENDARO.Core.CrossCutting;


namespace ZENDARO.Gui
{
    public class TestForm : Form
    {
        /// <summary>
        /// Resolved on every access from the active channel's active application. That application
        /// must implement IVnaView, because the as-cast otherwise gives null and reading RFCal from
        /// it throws.
        /// </summary>
        internal IRFCal RFCal
        {
            get
            {
                return (SystemFactory.GetInstance().SystemView.ChannelCollection.ActiveChannel.ApplicationCollection.ActiveApplication as IVnaView).RFCal;
            }
        }

        public TestForm()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Static like _currentStep, so the list and the current step are shared by all TestForm
        /// instances. Index i holds the step whose StepNum is i + 1.
        /// </summary>
        private static List<Step> _calSteps;
        /// <summary>
        /// Set by CompleteNeededMeasurementEvent and copied to done.Enabled when a step completes.
        /// Cleared whenever the user rebuilds the step list.
        /// </summary>
        private bool _allCalStepsCompleted;

        /// <summary>
        /// Commits the calibration, then closes; closing runs TestForm_Closing.
        /// </summary>
        private void done_Click(object sender, EventArgs e)
        {
            RFCal.SetCalComplete();
            this.Close();
        }

        private void abort_Click(object sender, EventArgs e)
        {
            // Rebuilding replaces the ListViewItems, which drops every "...Done" suffix and
            // returns the selection to the first step.
            RFCal.AbortCal();
            PopulateCalSteps();
            _allCalStepsCompleted = false;
            done.Enabled = _allCalStepsCompleted;
        }


        private void TestForm_Load(object sender, EventArgs e)
        {
            RFCal.CalMethod = ZENDARO.VnaApp.VnaEnum.CalMethod.SOLT;
            RFCal.LineType = LineType.Coaxial;
  
            // Setting SelectedIndex to 0 raises calTypeSelection_SelectedIndexChanged, which
            // applies FullTwoPort and already builds the list; the call below then builds it
            // again.
            calTypeSelection.SelectedIndex = 0;

            done.Enabled = false;

           PopulateCalSteps();

           // Attached after the list exists, since the step-completed handler reads _currentStep
           // and _calSteps.
           RFCal.CalStepCompleted += new EventHandler<ZENDARO.Common.Events.TwoParamEventArgs<PortNumberEnum, CalMeasurementType>>(RFCal_CalStepCompleted);
           RFCal.CompleteNeededMeasurementEvent += new EventHandler(RFCal_CompleteNeededMeasurementEvent);
           
        }

        void RFCal_CompleteNeededMeasurementEvent(object sender, EventArgs e)
        {
            _allCalStepsCompleted = true;
        }

        /// <summary>
        /// Flattens the table into one step per (measurement type, port) pair in enumeration order.
        /// Each label is the port, a hyphen and the type, plus " (Optional)" for optional
        /// measurements, and StepNum counts from 1. Item 0 is selected unconditionally at the end,
        /// so the table must yield at least one pair.
        /// </summary>
        private void PopulateCalSteps()
        {
            stepListView.Items.Clear();
            _calSteps = new List<Step>();
            int j = 0;

            foreach (KeyValuePair<CalMeasurementType, ICalMeasurementCollection> pair1 in RFCal.MeasurementsCompletedTable)
            {
               
                foreach (KeyValuePair<PortNumberEnum, ICalMeasurement> pair2 in pair1.Value.Measurement)
                {
                  string Optional = (pair2.Value.IsOptional) ? " (Optional)" : "";
                  
                  ListViewItem item = new ListViewItem(pair2.Key + "-" + pair1.Key + Optional);
                  item.ForeColor = Color.Black;
                  Step st = new Step() { StepNum = j + 1, StepLabel = item, Port = pair2.Key, Measurement = pair1.Key };

                  _calSteps.Add(st);

                  this.stepListView.Items.Add(item);

                   j++;
                }
            }

            stepListView.Items[0].Selected = true;
            this.CurrentStep = _calSteps[0];
        }

      
        /// <summary>
        /// Marks the step held in _currentStep, not the port and type carried in e, and then
        /// advances. Because StepNum is 1-based, _calSteps[StepNum] is the following step: with 4
        /// steps, completing step 2 selects index 2 (step 3), and completing step 4 (4 &gt;= Count)
        /// wraps to index 0.
        /// </summary>
        [CrossThreadMethod]
        void RFCal_CalStepCompleted(object sender, ZENDARO.Common.Events.TwoParamEventArgs<PortNumberEnum, CalMeasurementType> e)
        {
           // Undoes the Hide done in measureButton_Click.
           this.Show();
           done.Enabled = _allCalStepsCompleted;

           // StepLabel is the row object in stepListView, so this edits the displayed text.
           _currentStep.StepLabel.Text += "...Done";
           if (_currentStep.StepNum >= _calSteps.Count)
           {
               stepListView.Items[0].Selected = true;
               CurrentStep = _calSteps[0];
           }
           else
           {
               stepListView.Items[_currentStep.StepNum].Selected = true;
               CurrentStep = _calSteps[_currentStep.StepNum];
           }
        }

        /// <summary>
        /// Indices follow the order of the items added in InitializeComponent. The response types
        /// (7 to 9) reset the standard to Open and show the Open/Short choice, while the others
        /// hide it. The trailing empty item (index 14) matches no case, so CalType stays as it was
        /// but the list is still rebuilt.
        /// </summary>
        private void calTypeSelection_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch (calTypeSelection.SelectedIndex)
            {
                case 0:
                    RFCal.CalType = GuiEnum.CalType.FullTwoPort;
                    openRB.Visible = shortRB.Visible = false;
                    break;
                case 1:
                   RFCal.CalType = GuiEnum.CalType.FullReflPort1;
                   openRB.Visible = shortRB.Visible = false;
                   break;
                case 2:
                   RFCal.CalType = GuiEnum.CalType.FullReflPort2;
                   openRB.Visible = shortRB.Visible = false;
                   break;
                case 3:
                   RFCal.CalType = GuiEnum.CalType.FullReflBothPorts;
                   openRB.Visible = shortRB.Visible = false;
                   break;
                case 4:
                   RFCal.CalType = GuiEnum.CalType.TFRForwardPath;
                   openRB.Visible = shortRB.Visible = false;
                   break;
                case 5:
                   RFCal.CalType = GuiEnum.CalType.TFRReversePath;
                   openRB.Visible = shortRB.Visible = false;
                   break;
                case 6:
                   RFCal.CalType = GuiEnum.CalType.TFRBothPaths;
                   openRB.Visible = shortRB.Visible = false;
                   break;
                case 7:
                   RFCal.CalType = GuiEnum.CalType.ResponsePort1;
                   RFCal.OSLResponseType = CalMeasurementType.Open;
                   openRB.Visible = shortRB.Visible = true;
                   break;
                case 8:
                   RFCal.CalType = GuiEnum.CalType.ResponsePort2;
                   RFCal.OSLResponseType = CalMeasurementType.Open;
                   openRB.Visible = shortRB.Visible = true;
                    break;
                case 9:
                   RFCal.CalType = GuiEnum.CalType.ResponseBothPorts;
                  RFCal.OSLResponseType = CalMeasurementType.Open;
                   openRB.Visible = shortRB.Visible = true;
                    break;
                case 10:
                   RFCal.CalType = GuiEnum.CalType.OnePathTwoPortForward;
                   openRB.Visible = shortRB.Visible = false;
                    break;
                case 11:
                   RFCal.CalType = GuiEnum.CalType.OnePathTwoPortReverse;
                   openRB.Visible = shortRB.Visible = false;
                    break;
                case 12:
                   RFCal.CalType = GuiEnum.CalType.OnePathTwoPortForwardSensor;
                   openRB.Visible = shortRB.Visible = false;
                    break;
                case 13:
                   RFCal.CalType = GuiEnum.CalType.TFRForwardSensor;
                   openRB.Visible = shortRB.Visible = false;
                    break;
            }
           // Runs after CalType and the response standard are set, so the table is read under the
           // new settings.
           PopulateCalSteps();
           _allCalStepsCompleted = false;
           done.Enabled = _allCalStepsCompleted;
        }

        internal Step CurrentStep
        {
            get { return _currentStep; }
            set
            {
                if (value == _currentStep)
                    return;

                _currentStep = value;
            }
        }
        private static Step _currentStep;

        /// <summary>
        /// Hides the form until CalStepCompleted shows it again.
        /// </summary>
        private void measureButton_Click(object sender, EventArgs e)
        {
            RFCal.Measure(_currentStep.Port, _currentStep.Measurement);
            this.Hide();
           
        }

        private void stepListView_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void TestForm_Closing(object sender, CancelEventArgs e)
        {
            // Detaches the step-completed handler so later completions no longer reach this form.
            RFCal.CalStepCompleted -= new EventHandler<ZENDARO.Common.Events.TwoParamEventArgs<PortNumberEnum, CalMeasurementType>>(RFCal_CalStepCompleted);
        }

        /// <summary>
        /// CheckedChanged fires on both radio buttons when the choice moves. Each handler therefore
        /// acts only for the button that became checked, then rebuilds the list under the new
        /// standard.
        /// </summary>
        private void openRB_CheckedChanged(object sender, EventArgs e)
        {
            if (!openRB.Checked)
                return;

            RFCal.OSLResponseType = CalMeasurementType.Open;
            PopulateCalSteps();
        }

        private void shortRB_CheckedChanged(object sender, EventArgs e)
        {

            if (!shortRB.Checked)
                return;

            RFCal.OSLResponseType = CalMeasurementType.Short;
            PopulateCalSteps();
        }

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.Button done;
        private System.Windows.Forms.Button abort;
        private System.Windows.Forms.ComboBox calTypeSelection;
        private System.Windows.Forms.Button measureButton;
        private System.Windows.Forms.ListView stepListView;
        private System.Windows.Forms.RadioButton openRB;
        private System.Windows.Forms.RadioButton shortRB;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Combo item order defines the indices handled in calTypeSelection_SelectedIndexChanged,
        /// so inserting or reordering items must be matched there. openRB starts checked, matching
        /// the Open default set for response types.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.done = new System.Windows.Forms.Button();
            this.abort = new System.Windows.Forms.Button();
            this.calTypeSelection = new System.Windows.Forms.ComboBox();
            this.measureButton = new System.Windows.Forms.Button();
            this.stepListView = new System.Windows.Forms.ListView();
            this.openRB = new System.Windows.Forms.RadioButton();
            this.shortRB = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // done
            // 
            this.done.Location = new System.Drawing.Point(560, 361);
            this.done.Name = "done";
            this.done.Size = new System.Drawing.Size(132, 51);
            this.done.TabIndex = 7;
            this.done.Text = "Done";
            this.done.Click += new System.EventHandler(this.done_Click);
            // 
            // abort
            // 
            this.abort.Location = new System.Drawing.Point(560, 191);
            this.abort.Name = "abort";
            this.abort.Size = new System.Drawing.Size(132, 58);
            this.abort.TabIndex = 8;
            this.abort.Text = "Abort";
            this.abort.Click += new System.EventHandler(this.abort_Click);
            // 
            // calTypeSelection
            // 
            this.calTypeSelection.Font = new System.Drawing.Font("Tahoma", 20F, System.Drawing.FontStyle.Regular);
            this.calTypeSelection.Items.Add("Full Two Ports");
            this.calTypeSelection.Items.Add("Full  Reflection Port 1");
            this.calTypeSelection.Items.Add("Full  Reflection Port 2");
            this.calTypeSelection.Items.Add("Full  Reflection Both Ports");
            this.calTypeSelection.Items.Add("Transmission Fwd");
            this.calTypeSelection.Items.Add("Transmission Rev");
            this.calTypeSelection.Items.Add("Transmission Both");
            this.calTypeSelection.Items.Add("Response Port 1 ");
            this.calTypeSelection.Items.Add("Response Port 2");
            this.calTypeSelection.Items.Add("Response Both Ports");
            this.calTypeSelection.Items.Add("OnePathTwoPortFwd");
            this.calTypeSelection.Items.Add("OnePathTwoPortRev");
            this.calTypeSelection.Items.Add("OnePathTwoPortFwd-Sensor");
            this.calTypeSelection.Items.Add("Transmission Fwd-Sensor");
            this.calTypeSelection.Items.Add("");
            this.calTypeSelection.Location = new System.Drawing.Point(46, 41);
            this.calTypeSelection.Name = "calTypeSelection";
            this.calTypeSelection.Size = new System.Drawing.Size(444, 39);
            this.calTypeSelection.TabIndex = 9;
            this.calTypeSelection.SelectedIndexChanged += new System.EventHandler(this.calTypeSelection_SelectedIndexChanged);
            // 
            // measureButton
            // 
            this.measureButton.Location = new System.Drawing.Point(560, 110);
            this.measureButton.Name = "measureButton";
            this.measureButton.Size = new System.Drawing.Size(132, 58);
            this.measureButton.TabIndex = 20;
            this.measureButton.Text = "Measure";
            this.measureButton.Click += new System.EventHandler(this.measureButton_Click);
            // 
            // stepListView
            // 
            this.stepListView.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.stepListView.Location = new System.Drawing.Point(46, 110);
            this.stepListView.Name = "stepListView";
            this.stepListView.Size = new System.Drawing.Size(444, 302);
            this.stepListView.TabIndex = 28;
            this.stepListView.View = System.Windows.Forms.View.Details;
            this.stepListView.SelectedIndexChanged += new System.EventHandler(this.stepListView_SelectedIndexChanged);
            // 
            // openRB
            // 
            this.openRB.Checked = true;
            this.openRB.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.openRB.Location = new System.Drawing.Point(540, 60);
            this.openRB.Name = "openRB";
            this.openRB.Size = new System.Drawing.Size(100, 20);
            this.openRB.TabIndex = 29;
            this.openRB.Text = "Open";
            this.openRB.CheckedChanged += new System.EventHandler(this.openRB_CheckedChanged);
            // 
            // shortRB
            // 
            this.shortRB.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.shortRB.Location = new System.Drawing.Point(634, 60);
            this.shortRB.Name = "shortRB";
            this.shortRB.Size = new System.Drawing.Size(100, 20);
            this.shortRB.TabIndex = 30;
            this.shortRB.TabStop = false;
            this.shortRB.Text = "Short";
            this.shortRB.CheckedChanged += new System.EventHandler(this.shortRB_CheckedChanged);
            // 
            // TestForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(769, 438);
            this.Controls.Add(this.shortRB);
            this.Controls.Add(this.openRB);
            this.Controls.Add(this.stepListView);
            this.Controls.Add(this.measureButton);
            this.Controls.Add(this.calTypeSelection);
            this.Controls.Add(this.abort);
            this.Controls.Add(this.done);
            this.Menu = this.mainMenu1;
            this.Name = "TestForm";
            this.Text = "RF Calibration";
            this.Load += new System.EventHandler(this.TestForm_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.TestForm_Closing);
            this.ResumeLayout(false);
        }
    }

    /// <summary>
    /// One row of the step list. StepNum is its 1-based position in _calSteps, and StepLabel is the
    /// same ListViewItem shown in stepListView, so editing its text updates the display.
    /// </summary>
    class Step
    {
        internal int StepNum { get; set; }
        internal ListViewItem StepLabel { get; set; }
        internal PortNumberEnum Port { get; set; }
        internal CalMeasurementType Measurement { get; set; }
    }
}
