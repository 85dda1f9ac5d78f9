namespace ZENDARO.Gui.VIP.VIPDisplay
{
    partial class VIPDisplayControl
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.StillImageBox = new OpenNETCF.Windows.Forms.ImageViewer();
            this.FileLabel = new EvreRex.TransparentControls.TLabel();
            this.TitleLabel = new EvreRex.TransparentControls.TLabel();
            this.DisplayPanel = new System.Windows.Forms.Panel();
            this.VideoPanel = new System.Windows.Forms.Panel();
            this.HeaderPanel = new System.Windows.Forms.Panel();
            this.DisplayPanel.SuspendLayout();
            this.HeaderPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // DisplayPanel
            // 
            this.DisplayPanel.BackColor = System.Drawing.Color.Black;
            this.DisplayPanel.Controls.Add(this.VideoPanel);
            this.DisplayPanel.Controls.Add(this.StillImageBox);
            this.DisplayPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.DisplayPanel.Location = new System.Drawing.Point(0, 28);
            this.DisplayPanel.Name = "DisplayPanel";
            this.DisplayPanel.Size = new System.Drawing.Size(505, 334);
            this.DisplayPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // VideoPanel
            // 
            this.VideoPanel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.VideoPanel.Location = new System.Drawing.Point(35, 5);
            this.VideoPanel.Name = "VideoPanel";
            this.VideoPanel.Size = new System.Drawing.Size(433, 325);
            // 
            // StillImageBox
            // 
            this.StillImageBox.BackColor = System.Drawing.Color.FromArgb(0, 0, 255);
            this.StillImageBox.Location = new System.Drawing.Point(35, 5);
            this.StillImageBox.Name = "StillImageBox";
            this.StillImageBox.Size = new System.Drawing.Size(433, 325);
            this.StillImageBox.TabIndex = 0;
            // 
            // HeaderPanel
            // 
            this.HeaderPanel.BackColor = System.Drawing.Color.Black;
            this.HeaderPanel.Controls.Add(this.FileLabel);
            this.HeaderPanel.Controls.Add(this.TitleLabel);
            this.HeaderPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.HeaderPanel.Location = new System.Drawing.Point(0, 0);
            this.HeaderPanel.Name = "HeaderPanel";
            this.HeaderPanel.Size = new System.Drawing.Size(505, 28);
            this.FileLabel.MarginLeftRight = 10;
            this.FileLabel.TextAlignVertical = System.Drawing.StringAlignment.Center;
            this.TitleLabel.MarginLeftRight = 2;
            this.TitleLabel.TextAlignHorizontal = System.Drawing.StringAlignment.Center;
            this.StillImageBox.Center = true;
            // 
            // FileLabel
            // 
            this.FileLabel.BackColor = System.Drawing.Color.Black;
            this.FileLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.FileLabel.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular);
            this.FileLabel.ForeColor = System.Drawing.Color.Red;
            this.FileLabel.Location = new System.Drawing.Point(0, 0);
            this.FileLabel.Name = "FileLabel";
            this.FileLabel.Size = new System.Drawing.Size(390, 28);
            this.FileLabel.TabIndex = 0;
            // 
            // TitleLabel
            // 
            this.TitleLabel.BackColor = System.Drawing.Color.Transparent;
            this.TitleLabel.Dock = System.Windows.Forms.DockStyle.Right;
            this.TitleLabel.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.TitleLabel.ForeColor = System.Drawing.Color.White;
            this.TitleLabel.Location = new System.Drawing.Point(390, 0);
            this.TitleLabel.Name = "TitleLabel";
            this.TitleLabel.Size = new System.Drawing.Size(115, 28);
            this.TitleLabel.TabIndex = 1;
            // 
            // VIPDisplayControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.DisplayPanel);
            this.Controls.Add(this.HeaderPanel);
            this.Name = "VIPDisplayControl";
            this.Size = new System.Drawing.Size(505, 479);
            this.DisplayPanel.ResumeLayout(false);
            this.HeaderPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel DisplayPanel;
        private System.Windows.Forms.Panel HeaderPanel;
        public System.Windows.Forms.Panel VideoPanel;
        private EvreRex.TransparentControls.TLabel TitleLabel;
        private EvreRex.TransparentControls.TLabel FileLabel;
        internal OpenNETCF.Windows.Forms.ImageViewer StillImageBox;
    }
}
