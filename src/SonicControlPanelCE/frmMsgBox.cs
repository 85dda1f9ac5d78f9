/*
 * A fixed-size OK/Cancel prompt: the constructor keeps the caption, the message and the anchor
 * point, and the Load handler places the form only then, once its width is known.
 */
namespace SonicControlPanelCE
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// A prompt with OK and Cancel, shown with its top centre at the given point (the sweep window
    /// centres it over its display). ShowDialog answers DialogResult.OK or DialogResult.Cancel.
    /// </summary>
    public class frmMsgBox : Form
    {
        private Label lblMessage;
        private Button btnOK;
        private Button btnCancel;
        private Point _location;

        public frmMsgBox(string message, string caption, Point location)
        {
            this.InitializeComponent();
            this.Text = caption;
            this.lblMessage.Text = message;
            this._location = location;
        }

        private void InitializeComponent()
        {
            this.lblMessage = new Label();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            base.SuspendLayout();
            this.lblMessage.Location = new Point(12, 12);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new Size(336, 60);
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(92, 82);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(80, 32);
            this.btnOK.Text = "OK";
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(188, 82);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(80, 32);
            this.btnCancel.Text = "Cancel";
            base.AcceptButton = this.btnOK;
            base.CancelButton = this.btnCancel;
            base.ClientSize = new Size(360, 126);
            base.Controls.Add(this.lblMessage);
            base.Controls.Add(this.btnOK);
            base.Controls.Add(this.btnCancel);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.StartPosition = FormStartPosition.Manual;
            base.Name = "frmMsgBox";
            base.Load += new EventHandler(this.frmMsgBox_Load);
            base.ResumeLayout(false);
        }

        private void frmMsgBox_Load(object sender, EventArgs e)
        {
            // With the anchor at X 400 and a form 360 wide, the left edge is 400 - 180 = 220, so
            // the anchor is the top centre.
            base.Location = new Point(this._location.X - (base.Width / 2), this._location.Y);
        }
    }
}
