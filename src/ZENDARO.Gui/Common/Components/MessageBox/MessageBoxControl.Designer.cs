namespace ZENDARO.Gui.Common.Components.MessageBox
{
    public partial class MessageBoxControl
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

        private void InitializeComponent()
        {
            this.DisplayPanel = new System.Windows.Forms.Panel();
            this.TextLabel = new EvreRex.TransparentControls.TLabel();
            this.TitleLabel = new EvreRex.TransparentControls.TLabel();
            this.DisplayPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // DisplayPanel
            // 
            this.DisplayPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.DisplayPanel.BackColor = System.Drawing.Color.FromArgb(201, 201, 201);
            this.DisplayPanel.Controls.Add(this.TextLabel);
            this.DisplayPanel.Controls.Add(this.TitleLabel);
            this.DisplayPanel.Location = new System.Drawing.Point(2, 2);
            this.DisplayPanel.Name = "DisplayPanel";
            this.DisplayPanel.Size = new System.Drawing.Size(324, 163);
            // 
            // TextLabel
            // 
            this.TextLabel.BackColor = System.Drawing.Color.Transparent;
            this.TextLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TextLabel.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular);
            this.TextLabel.Location = new System.Drawing.Point(0, 42);
            this.TextLabel.MarginLeftRight = 10;
            this.TextLabel.MarginTopBottom = 10;
            this.TextLabel.TextAlignHorizontal = System.Drawing.StringAlignment.Center;
            this.TextLabel.TextAlignVertical = System.Drawing.StringAlignment.Center;
            this.TitleLabel.MarginLeftRight = 0;
            this.TitleLabel.MarginTopBottom = 0;
            this.TitleLabel.TextAlignHorizontal = System.Drawing.StringAlignment.Center;
            this.TitleLabel.TextAlignVertical = System.Drawing.StringAlignment.Center;
            this.TextLabel.Name = "TextLabel";
            this.TextLabel.Size = new System.Drawing.Size(324, 121);
            this.TextLabel.Text = "";
            // 
            // TitleLabel
            // 
            this.TitleLabel.BackColor = System.Drawing.Color.Transparent;
            this.TitleLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.TitleLabel.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold);
            this.TitleLabel.Location = new System.Drawing.Point(0, 0);
            this.TitleLabel.Name = "TitleLabel";
            this.TitleLabel.Size = new System.Drawing.Size(324, 42);
            this.TitleLabel.Text = "";
            // 
            // MessageBoxControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(88, 88, 88);
            this.Controls.Add(this.DisplayPanel);
            this.Name = "MessageBoxControl";
            this.Size = new System.Drawing.Size(328, 167);
            this.DisplayPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel DisplayPanel;
        private EvreRex.TransparentControls.TLabel TextLabel;
        private EvreRex.TransparentControls.TLabel TitleLabel;
    }
}
