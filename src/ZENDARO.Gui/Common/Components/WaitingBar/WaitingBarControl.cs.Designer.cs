namespace ZENDARO.Gui.Common.Components.WaitingBar
{
    partial class WaitingBarControl
    {
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.waitingBar1 = new EvreRex.WaitingBar.WaitingBar();
            this.SuspendLayout();
            // 
            // waitingBar1
            // 
            this.waitingBar1.BackColorBottom = System.Drawing.Color.FromArgb(((int)(((byte)(88)))), ((int)(((byte)(88)))), ((int)(((byte)(88)))));
            this.waitingBar1.BackColorTop = System.Drawing.Color.FromArgb(((int)(((byte)(88)))), ((int)(((byte)(88)))), ((int)(((byte)(88)))));
            this.waitingBar1.BorderColor = System.Drawing.SystemColors.Control;
            this.waitingBar1.IndicatorColor = System.Drawing.Color.FromArgb(((int)(((byte)(202)))), ((int)(((byte)(226)))), ((int)(((byte)(176)))));
            this.waitingBar1.LineColor = System.Drawing.SystemColors.Control;
            this.waitingBar1.Radius = 2F;
            this.waitingBar1.SleepTime = 5;
            this.waitingBar1.TextMargins.Left = 5;
            this.waitingBar1.BackColor = System.Drawing.Color.Black;
            this.waitingBar1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.waitingBar1.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.waitingBar1.ForeColor = System.Drawing.SystemColors.Control;
            this.waitingBar1.Location = new System.Drawing.Point(0, 0);
            this.waitingBar1.Name = "waitingBar1";
            this.waitingBar1.Size = new System.Drawing.Size(291, 84);
            this.waitingBar1.TabIndex = 0;
            // 
            // WaitingCusrorControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Black;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.waitingBar1);
            this.Name = "WaitingCusrorControl";
            this.Size = new System.Drawing.Size(291, 84);
            this.ResumeLayout(false);

        }

        #endregion

        private System.ComponentModel.IContainer components;
        private EvreRex.WaitingBar.WaitingBar waitingBar1;
    }
}
