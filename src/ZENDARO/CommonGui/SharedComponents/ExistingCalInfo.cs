/*
 * A Windows Forms dialog shows the settings of a stored RF calibration as pairs of fixed caption
 * labels and value labels. Callers create it, then pass an IExistingRFCalInfo to
 * UpdateExistingCal. That method copies eight values into private fields and calls UpdateForm,
 * which writes them into the value labels. Frequencies are scaled to MHz for display, and every
 * other value is shown through its own ToString. The private fields are the only state shared
 * between the update step and the label refresh.
 */
using System;
using System.Windows.Forms;
using static ZENDARO.VnaApp.VnaEnum;
using static ZENDARO.Core.MTEnum;
using ZENDARO.VnaApp.RFCalibration;

namespace ZENDARO.CommonGui.SharedComponents
{
	/// <summary>
	/// Form for displaying existing cal information stored in saved in a slot
	/// </summary>
    public class ExistingCalInfo : Form
    {
        #region Constructor(s)
      
        /// <summary>
        /// Constructor
        /// </summary>
        public ExistingCalInfo()
        {
            // This creates the value labels with "--" text, and UpdateForm writes to them, so it
            // must run before any update.
            InitializeComponent();
        }
        #endregion

        /// <summary>
        /// Public interface to allow upating of the existing cal infromation
        /// </summary>
        /// <param name="calInfo"></param>
        public void UpdateExistingCal(IExistingRFCalInfo calInfo)
        {
            // A null calInfo leaves the earlier values and labels as they were. Before the first
            // non-null update, the labels show "--".
            if (calInfo != null)
            {
                // UpdateForm reads only these fields, so they must all be assigned before it runs.
                _startFreq = calInfo.StartFrequency;
                _stopFreq = calInfo.StopFrequency;
                _numPts = calInfo.CalPoints;
                _refImpedance = calInfo.RefImpedance;
                _calMethod = calInfo.CalMethod;
                _lineType = calInfo.LineType;
                _calType = calInfo.CalType;
                _portSelection = calInfo.PortSelection;

                UpdateForm();
            }
        }

		/// <summary>
		/// Converts give double from MSK to specified scale
		/// </summary>
		/// <param name="val">Value to be converted</param>
		/// <param name="conversionScale">scale of the conversion</param>
		/// <returns></returns>
        private double convertMSKtoDisplayValue(double val, double conversionScale)
        {
            // This is double division, so a conversionScale of zero gives Infinity or NaN rather
            // than an exception.
            return (val/conversionScale);
        }

		/// <summary>
		/// Updates form by taking updated member variables and setting label values
		/// </summary>
        private void UpdateForm()
        {
            // Dividing by 1E6 matches the "(MHz)" captions: a stored 1500000000 is shown as 1500.
            // ToString uses the current culture, so the decimal separator follows the device
            // setting.
            startFreq.Text = convertMSKtoDisplayValue(_startFreq, 1E6).ToString();
            stopFreq.Text = convertMSKtoDisplayValue(_stopFreq, 1E6).ToString();
            // The point count and the impedance are shown unscaled; an impedance of 50.0 displays
            // as "50".
            numPts.Text = _numPts.ToString();
            refImpedance.Text = _refImpedance.ToString();
            // Enum ToString gives the member name, or the plain number if the stored value matches
            // no defined member.
            calMethod.Text = _calMethod.ToString();
            lineType.Text = _lineType.ToString();
            calType.Text = _calType.ToString();
            portSelection.Text = _portSelection.ToString();
        }


        #region IDisposable overrides

        /// <summary>
        /// When disposing is false, the method is running from the finalizer, so only the base
        /// class cleanup runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // InitializeComponent never assigns components, so it can still be null here.
                if (components != null) components.Dispose();
            }
            // The base call disposes the form and the controls added to its Controls collection,
            // including all sixteen labels.
            base.Dispose(disposing);
        }
        #endregion

        /// <summary>
        /// These start at their defaults, but UpdateForm only runs after all of them are assigned,
        /// so a default is never displayed.
        /// </summary>
        private CalMethod _calMethod;
        private CalType _calType;
        private LineType _lineType;
        private int _numPts;
        private PortNumberEnum _portSelection;
        private double _refImpedance;
        private double _startFreq;
        private double _stopFreq;

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// This is set as the form's Menu, but no items are added to it here.
        /// </summary>
        private MainMenu mainMenu1;
        /// <summary>
        /// Caption labels keep the fixed text set in InitializeComponent.
        /// </summary>
        private Label startFreqLabel;
        private Label stopFreqLabel;
        private Label numPtsLabel;
        private Label lineTypeLabel;
        private Label calMethodLabel;
        private Label calTypeLabel;
        private Label portSelectionLabel;
        private Label refImpedanceLabel;
        /// <summary>
        /// Value labels sit at x = 200 beside their captions, and only UpdateForm changes their
        /// text.
        /// </summary>
        private Label refImpedance;
        private Label portSelection;
        private Label calType;
        private Label calMethod;
        private Label lineType;
        private Label numPts;
        private Label stopFreq;
        private Label startFreq;

        #region Windows Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.startFreqLabel = new System.Windows.Forms.Label();
            this.stopFreqLabel = new System.Windows.Forms.Label();
            this.numPtsLabel = new System.Windows.Forms.Label();
            this.lineTypeLabel = new System.Windows.Forms.Label();
            this.calMethodLabel = new System.Windows.Forms.Label();
            this.calTypeLabel = new System.Windows.Forms.Label();
            this.portSelectionLabel = new System.Windows.Forms.Label();
            this.refImpedanceLabel = new System.Windows.Forms.Label();
            this.refImpedance = new System.Windows.Forms.Label();
            this.portSelection = new System.Windows.Forms.Label();
            this.calType = new System.Windows.Forms.Label();
            this.calMethod = new System.Windows.Forms.Label();
            this.lineType = new System.Windows.Forms.Label();
            this.numPts = new System.Windows.Forms.Label();
            this.stopFreq = new System.Windows.Forms.Label();
            this.startFreq = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // startFreqLabel
            // 
            this.startFreqLabel.Location = new System.Drawing.Point(48, 47);
            this.startFreqLabel.Name = "startFreqLabel";
            this.startFreqLabel.Size = new System.Drawing.Size(116, 20);
            this.startFreqLabel.Text = "Start Freq (MHz)";
            // 
            // stopFreqLabel
            // 
            this.stopFreqLabel.Location = new System.Drawing.Point(48, 89);
            this.stopFreqLabel.Name = "stopFreqLabel";
            this.stopFreqLabel.Size = new System.Drawing.Size(116, 20);
            this.stopFreqLabel.Text = "Stop Freq (MHz)";
            // 
            // numPtsLabel
            // 
            this.numPtsLabel.Location = new System.Drawing.Point(48, 134);
            this.numPtsLabel.Name = "numPtsLabel";
            this.numPtsLabel.Size = new System.Drawing.Size(116, 20);
            this.numPtsLabel.Text = "Number of Points";
            // 
            // lineTypeLabel
            // 
            this.lineTypeLabel.Location = new System.Drawing.Point(48, 241);
            this.lineTypeLabel.Name = "lineTypeLabel";
            this.lineTypeLabel.Size = new System.Drawing.Size(116, 20);
            this.lineTypeLabel.Text = "Line Type";
            // 
            // calMethodLabel
            // 
            this.calMethodLabel.Location = new System.Drawing.Point(48, 280);
            this.calMethodLabel.Name = "calMethodLabel";
            this.calMethodLabel.Size = new System.Drawing.Size(116, 20);
            this.calMethodLabel.Text = "Cal Method";
            // 
            // calTypeLabel
            // 
            this.calTypeLabel.Location = new System.Drawing.Point(48, 320);
            this.calTypeLabel.Name = "calTypeLabel";
            this.calTypeLabel.Size = new System.Drawing.Size(116, 20);
            this.calTypeLabel.Text = "Cal Type";
            // 
            // portSelectionLabel
            // 
            this.portSelectionLabel.Location = new System.Drawing.Point(48, 361);
            this.portSelectionLabel.Name = "portSelectionLabel";
            this.portSelectionLabel.Size = new System.Drawing.Size(116, 20);
            this.portSelectionLabel.Text = "Port Selection";
            // 
            // refImpedanceLabel
            // 
            this.refImpedanceLabel.Location = new System.Drawing.Point(48, 178);
            this.refImpedanceLabel.Name = "refImpedanceLabel";
            this.refImpedanceLabel.Size = new System.Drawing.Size(116, 20);
            this.refImpedanceLabel.Text = "Ref Impedance";
            // 
            // refImpedance
            // 
            this.refImpedance.Location = new System.Drawing.Point(200, 178);
            this.refImpedance.Name = "refImpedance";
            this.refImpedance.Size = new System.Drawing.Size(116, 20);
            this.refImpedance.Text = "--";
            // 
            // portSelection
            // 
            this.portSelection.Location = new System.Drawing.Point(200, 361);
            this.portSelection.Name = "portSelection";
            this.portSelection.Size = new System.Drawing.Size(116, 20);
            this.portSelection.Text = "--";
            // 
            // calType
            // 
            this.calType.Location = new System.Drawing.Point(200, 320);
            this.calType.Name = "calType";
            this.calType.Size = new System.Drawing.Size(116, 20);
            this.calType.Text = "--";
            // 
            // calMethod
            // 
            this.calMethod.Location = new System.Drawing.Point(200, 280);
            this.calMethod.Name = "calMethod";
            this.calMethod.Size = new System.Drawing.Size(116, 20);
            this.calMethod.Text = "--";
            // 
            // lineType
            // 
            this.lineType.Location = new System.Drawing.Point(200, 241);
            this.lineType.Name = "lineType";
            this.lineType.Size = new System.Drawing.Size(116, 20);
            this.lineType.Text = "--";
            // 
            // numPts
            // 
            this.numPts.Location = new System.Drawing.Point(200, 134);
            this.numPts.Name = "numPts";
            this.numPts.Size = new System.Drawing.Size(116, 20);
            this.numPts.Text = "--";
            // 
            // stopFreq
            // 
            this.stopFreq.Location = new System.Drawing.Point(200, 89);
            this.stopFreq.Name = "stopFreq";
            this.stopFreq.Size = new System.Drawing.Size(116, 20);
            this.stopFreq.Text = "--";
            // 
            // startFreq
            // 
            this.startFreq.Location = new System.Drawing.Point(200, 47);
            this.startFreq.Name = "startFreq";
            this.startFreq.Size = new System.Drawing.Size(116, 20);
            this.startFreq.Text = "--";
            // 
            // ExistingCalInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(401, 438);
            this.Controls.Add(this.refImpedance);
            this.Controls.Add(this.portSelection);
            this.Controls.Add(this.calType);
            this.Controls.Add(this.calMethod);
            this.Controls.Add(this.lineType);
            this.Controls.Add(this.numPts);
            this.Controls.Add(this.stopFreq);
            this.Controls.Add(this.startFreq);
            this.Controls.Add(this.refImpedanceLabel);
            this.Controls.Add(this.portSelectionLabel);
            this.Controls.Add(this.calTypeLabel);
            this.Controls.Add(this.calMethodLabel);
            this.Controls.Add(this.lineTypeLabel);
            this.Controls.Add(this.numPtsLabel);
            this.Controls.Add(this.stopFreqLabel);
            this.Controls.Add(this.startFreqLabel);
            this.Menu = this.mainMenu1;
            this.Name = "ExistingCalInfo";
            this.Text = "Existing Cal Info";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
