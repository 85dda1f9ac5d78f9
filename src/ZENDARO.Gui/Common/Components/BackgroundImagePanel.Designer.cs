namespace ZENDARO.Gui.Common.Components
{
    partial class BackgroundImagePanel
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.BackgroundPanel = new EvreRex.TransparentControls.TPanel();
            this.tPictureBox1 = new EvreRex.TransparentControls.TPictureBox();
            this.BackgroundPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // BackgroundPanel
            // 
            this.BackgroundPanel.Controls.Add(this.tPictureBox1);
            this.BackgroundPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.BackgroundPanel.Location = new System.Drawing.Point(0, 0);
            this.BackgroundPanel.Name = "BackgroundPanel";
            this.BackgroundPanel.Size = new System.Drawing.Size(332, 150);
            // 
            // tPictureBox1
            // 
            this.tPictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tPictureBox1.ImageAlignment = EvreRex.Common.Layout.Alignment.Center;
            this.tPictureBox1.Location = new System.Drawing.Point(0, 0);
            this.tPictureBox1.Name = "tPictureBox1";
            this.tPictureBox1.Size = new System.Drawing.Size(332, 150);
            this.tPictureBox1.TabIndex = 0;
            this.tPictureBox1.Text = "tPictureBox1";
            this.tPictureBox1.TextAlignHorizontal = System.Drawing.StringAlignment.Near;
            this.tPictureBox1.TextAlignVertical = System.Drawing.StringAlignment.Far;
            // 
            // BackgroundImagePanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.BackgroundPanel);
            this.Name = "BackgroundImagePanel";
            this.Size = new System.Drawing.Size(332, 150);
            this.BackgroundPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private EvreRex.TransparentControls.TPanel BackgroundPanel;
        private EvreRex.TransparentControls.TPictureBox tPictureBox1;
    }
}
