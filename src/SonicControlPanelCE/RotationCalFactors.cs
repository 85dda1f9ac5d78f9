/*
 * Edits the six rotation-cal coefficients in a dialog. FactorNames, Read and the assignments in
 * btnOK_Click share one index order (offset_short, offset_open, c0 to c3), so each text box maps
 * to one coefficient. All six entries are parsed before any is stored, so one bad entry leaves
 * every coefficient as it was.
 */
namespace SonicControlPanelCE
{
    using System;
    using System.Drawing;
    using System.Globalization;
    using System.Windows.Forms;

    /// <summary>
    /// Shows and edits the factors of the one-port cal with rotation
    /// (RotationalCalFactorsCoefficients): the offset delays of the short and the open and the
    /// open's fringe capacitance coefficients c0 to c3. OK stores the values if all of them are
    /// numbers; otherwise it says which one is not and keeps the dialog open.
    /// </summary>
    public class RotationCalFactors : Form
    {
        private static readonly string[] FactorNames = { "offset_short", "offset_open", "c0", "c1", "c2", "c3" };
        private readonly TextBox[] _values = new TextBox[FactorNames.Length];
        private Button btnOK;
        private Button btnCancel;

        public RotationCalFactors()
        {
            this.InitializeComponent();
            double[] factors = Read();
            for (int i = 0; i < factors.Length; i++)
            {
                // Invariant culture keeps a decimal point whatever the device's locale, matching
                // the parse in btnOK_Click.
                this._values[i].Text = factors[i].ToString(CultureInfo.InvariantCulture);
            }
        }

        private static double[] Read()
        {
            return new double[]
            {
                RotationalCalFactorsCoefficients.offset_short, RotationalCalFactorsCoefficients.offset_open,
                RotationalCalFactorsCoefficients.c0, RotationalCalFactorsCoefficients.c1,
                RotationalCalFactorsCoefficients.c2, RotationalCalFactorsCoefficients.c3
            };
        }

        private void InitializeComponent()
        {
            this.btnOK = new Button();
            this.btnCancel = new Button();
            base.SuspendLayout();
            for (int i = 0; i < FactorNames.Length; i++)
            {
                Label label = new Label();
                label.Location = new Point(12, 14 + (i * 30));
                label.Size = new Size(100, 20);
                label.Text = FactorNames[i];
                this._values[i] = new TextBox();
                this._values[i].Location = new Point(118, 12 + (i * 30));
                this._values[i].Name = "txt_" + FactorNames[i];
                this._values[i].Size = new Size(150, 23);
                base.Controls.Add(label);
                base.Controls.Add(this._values[i]);
            }
            this.btnOK.Location = new Point(52, 196);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(80, 32);
            this.btnOK.Text = "OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(148, 196);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(80, 32);
            this.btnCancel.Text = "Cancel";
            base.CancelButton = this.btnCancel;
            base.ClientSize = new Size(280, 240);
            base.Controls.Add(this.btnOK);
            base.Controls.Add(this.btnCancel);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "RotationCalFactors";
            this.Text = "Cal Coefficients";
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            double[] factors = new double[FactorNames.Length];
            for (int i = 0; i < factors.Length; i++)
            {
                // Float accepts a sign, a decimal point and an exponent such as 1e-3, but no
                // thousands separators.
                if (!double.TryParse(this._values[i].Text, NumberStyles.Float, CultureInfo.InvariantCulture, out factors[i]))
                {
                    MessageBox.Show("Please enter a number for " + FactorNames[i] + ".", "Invalid Entry");
                    return;
                }
            }
            RotationalCalFactorsCoefficients.offset_short = factors[0];
            RotationalCalFactorsCoefficients.offset_open = factors[1];
            RotationalCalFactorsCoefficients.c0 = factors[2];
            RotationalCalFactorsCoefficients.c1 = factors[3];
            RotationalCalFactorsCoefficients.c2 = factors[4];
            RotationalCalFactorsCoefficients.c3 = factors[5];
            // Setting DialogResult closes the dialog when it is shown modally.
            base.DialogResult = DialogResult.OK;
        }
    }
}
