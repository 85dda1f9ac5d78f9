/*
 * Startup dialog with a fixed border and no control box that shows large "Setting up USB
 * interface..." and "Please Wait" labels. On load it clears the public FirmwareLoaded flag and
 * enables a one-second timer.
 */
namespace SonicControlPanelCE
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class frmStartup : Form
    {
        private IContainer components;
        /// <summary>
        /// Public so the owner can read it after the dialog; it is reset to false on every load.
        /// </summary>
        public bool FirmwareLoaded;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private Timer StartupTimer;

        public frmStartup()
        {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void frmStartup_Load(object sender, EventArgs e)
        {
            this.FirmwareLoaded = false;
            // 1000 ms, so the tick fires about one second after load.
            this.StartupTimer.Interval = 1000;
            this.StartupTimer.Enabled = true;
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.label2 = new Label();
            this.label3 = new Label();
            this.label4 = new Label();
            this.StartupTimer = new Timer();
            base.SuspendLayout();
            this.label1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.label1.Font = new Font("Arial", 24f, FontStyle.Regular);
            this.label1.Location = new Point(3, 0);
            this.label1.Name = "label1";
            this.label1.Size = new Size(0x114, 0x2d);
            this.label1.Text = "Setting up USB interface...";
            this.label1.TextAlign = ContentAlignment.TopCenter;
            this.label2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.label2.Font = new Font("Arial", 24f, FontStyle.Regular);
            this.label2.Location = new Point(3, 0x2d);
            this.label2.Name = "label2";
            this.label2.Size = new Size(0x124, 0x2d);
            this.label2.Text = "Please Wait";
            this.label2.TextAlign = ContentAlignment.TopCenter;
            this.label3.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.label3.Font = new Font("Arial", 24f, FontStyle.Regular);
            this.label3.Location = new Point(3, 0x2d);
            this.label3.Name = "label3";
            this.label3.Size = new Size(0x1ce, 0x2d);
            this.label3.Text = "Please Wait";
            this.label3.TextAlign = ContentAlignment.TopCenter;
            this.label4.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.label4.Font = new Font("Arial", 24f, FontStyle.Regular);
            this.label4.Location = new Point(3, 0);
            this.label4.Name = "label4";
            this.label4.Size = new Size(0x1d1, 0x2d);
            this.label4.Text = "Setting up USB interface...";
            this.label4.TextAlign = ContentAlignment.TopCenter;
            this.StartupTimer.Interval = 1000;
            base.AutoScaleDimensions = new SizeF(96f, 96f);
            base.AutoScaleMode = AutoScaleMode.Dpi;
            base.ClientSize = new Size(0x1d4, 0x5b);
            base.ControlBox = false;
            base.Controls.Add(this.label4);
            base.Controls.Add(this.label3);
            base.Controls.Add(this.label1);
            base.Controls.Add(this.label2);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "frmStartup";
            base.ResumeLayout(false);
        }

        private void StartupTimer_Tick(object sender, EventArgs e)
        {
            // Disabling the timer inside its own tick makes it one-shot, so the handler runs once
            // per enable.
            this.StartupTimer.Enabled = false;
        }
    }
}
