namespace ZENDARO.Gui.Common.Forms.Diagnostics
{
    partial class TouchDiagnosticForm
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Panel North;
        private System.Windows.Forms.Panel South;
        private System.Windows.Forms.Panel West;
        private System.Windows.Forms.Panel East;
        private System.Windows.Forms.Panel Center;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label labelXY;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.North = new System.Windows.Forms.Panel();
            this.South = new System.Windows.Forms.Panel();
            this.West = new System.Windows.Forms.Panel();
            this.East = new System.Windows.Forms.Panel();
            this.Center = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.labelXY = new System.Windows.Forms.Label();
            this.Center.SuspendLayout();
            this.SuspendLayout();
            // 
            // North
            // 
            this.North.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(201)))), ((int)(((byte)(201)))));
            this.North.Dock = System.Windows.Forms.DockStyle.Top;
            this.North.Location = new System.Drawing.Point(0, 0);
            this.North.Name = "North";
            this.North.Size = new System.Drawing.Size(640, 60);
            // 
            // South
            // 
            this.South.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(201)))), ((int)(((byte)(201)))));
            this.South.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.South.Location = new System.Drawing.Point(0, 420);
            this.South.Name = "South";
            this.South.Size = new System.Drawing.Size(640, 60);
            // 
            // West
            // 
            this.West.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(201)))), ((int)(((byte)(201)))));
            this.West.Dock = System.Windows.Forms.DockStyle.Left;
            this.West.Location = new System.Drawing.Point(0, 60);
            this.West.Name = "West";
            this.West.Size = new System.Drawing.Size(60, 360);
            // 
            // East
            // 
            this.East.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(201)))), ((int)(((byte)(201)))));
            this.East.Dock = System.Windows.Forms.DockStyle.Right;
            this.East.Location = new System.Drawing.Point(570, 60);
            this.East.Name = "East";
            this.East.Size = new System.Drawing.Size(70, 360);
            // 
            // Center
            // 
            this.Center.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(201)))), ((int)(((byte)(201)))));
            this.Center.Controls.Add(this.labelXY);
            this.Center.Controls.Add(this.label1);
            this.Center.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Center.Location = new System.Drawing.Point(60, 60);
            this.Center.Name = "Center";
            this.Center.Size = new System.Drawing.Size(510, 360);
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular);
            this.label1.Location = new System.Drawing.Point(33, 21);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(275, 32);
            this.label1.Text = "Press the ESC to exit out.";
            // 
            // labelXY
            // 
            this.labelXY.Location = new System.Drawing.Point(177, 232);
            this.labelXY.Name = "labelXY";
            this.labelXY.Size = new System.Drawing.Size(99, 33);
            this.labelXY.Text = "x:  y:";
            // 
            // TouchDiagnosticForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.ControlBox = false;
            this.Controls.Add(this.Center);
            this.Controls.Add(this.East);
            this.Controls.Add(this.West);
            this.Controls.Add(this.South);
            this.Controls.Add(this.North);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.Name = "TouchDiagnosticForm";
            this.Text = "TouchDiagnosticForm";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Activated += new System.EventHandler(this.TouchDiagnosticFormActivated);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TouchDiagnosticFormKeyDown);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.TouchDiagnosticFormClosing);
            this.Center.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
