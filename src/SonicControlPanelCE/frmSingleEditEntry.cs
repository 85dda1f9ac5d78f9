/*
 * A one-value edit dialog: the constructor fills the caption, the label and the text box and keeps
 * the anchor point, and on Load the form is placed with its top centre on that point.
 */
namespace SonicControlPanelCE
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Edits one value: the description above a text box that starts with the current value,
    /// with OK and Cancel, shown with its top centre at the given point. EntryValue is the text
    /// as it was when the dialog closed.
    /// </summary>
    public class frmSingleEditEntry : Form
    {
        private Label lblEntryDescription;
        private TextBox txtValue;
        private Button btnOK;
        private Button btnCancel;
        private Point _location;

        public frmSingleEditEntry(string entryDescription, string entryValue, Point location)
        {
            this.InitializeComponent();
            this.Text = entryDescription;
            this.lblEntryDescription.Text = entryDescription;
            this.txtValue.Text = entryValue;
            this._location = location;
        }

        public string EntryValue
        {
            // Spaces at either end are cut on every read, so " 12 " reads as "12" and a value of
            // only spaces reads as an empty string.
            get { return this.txtValue.Text.Trim(); }
        }

        private void InitializeComponent()
        {
            this.lblEntryDescription = new Label();
            this.txtValue = new TextBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            base.SuspendLayout();
            this.lblEntryDescription.Location = new Point(12, 10);
            this.lblEntryDescription.Name = "lblEntryDescription";
            this.lblEntryDescription.Size = new Size(256, 20);
            this.txtValue.Location = new Point(12, 34);
            this.txtValue.Name = "txtValue";
            this.txtValue.Size = new Size(256, 23);
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(52, 68);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(80, 32);
            this.btnOK.Text = "OK";
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(148, 68);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(80, 32);
            this.btnCancel.Text = "Cancel";
            base.AcceptButton = this.btnOK;
            base.CancelButton = this.btnCancel;
            base.ClientSize = new Size(280, 112);
            base.Controls.Add(this.lblEntryDescription);
            base.Controls.Add(this.txtValue);
            base.Controls.Add(this.btnOK);
            base.Controls.Add(this.btnCancel);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.StartPosition = FormStartPosition.Manual;
            base.Name = "frmSingleEditEntry";
            base.Load += new EventHandler(this.frmSingleEditEntry_Load);
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        private void frmSingleEditEntry_Load(object sender, EventArgs e)
        {
            base.Location = new Point(this._location.X - (base.Width / 2), this._location.Y);
            // With the whole value selected, the first key pressed replaces it rather than adding
            // to it.
            this.txtValue.SelectAll();
        }
    }
}
