namespace ZENDARO.Gui.VIP.AutoFilenameSettings
{
    partial class AutoSaveSettingsControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AutoSaveSettingsControl));
            this.LocationPanel = new System.Windows.Forms.Panel();
            this.LocationButton = new EvreRex.TransparentControls.TImageButton();
            this.LocationLabel = new EvreRex.TransparentControls.TLabel();
            this.SamleFilenameLabel = new EvreRex.TransparentControls.TLabel();
            this.StartNumberLabel2 = new EvreRex.TransparentControls.TLabel();
            this.FilePrefixLabel2 = new EvreRex.TransparentControls.TLabel();
            this.StartNumberLabel = new EvreRex.TransparentControls.TLabel();
            this.FilePrefixLabel = new EvreRex.TransparentControls.TLabel();
            this.SettingsPanel = new System.Windows.Forms.Panel();
            this.ExplorerPanel = new System.Windows.Forms.Panel();
            this.IncludeDateCheckBox = new EvreRex.TransparentControls.TCheckBox();
            this.LocationPanel.SuspendLayout();
            this.SettingsPanel.SuspendLayout();
            this.ExplorerPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // LocationButton
            // 
            this.LocationButton.ImageDesignerOnlyNormal = ((System.Drawing.Bitmap)(resources.GetObject("LocationButton.ImageDesignerOnlyNormal")));
            this.LocationButton.ImageResxNormal = "3Dots-yellow-green-481-35.png";
            this.LocationButton.ImageResxPressed = "RecessedGreen-481-35.png";
            this.LocationButton.Location = new System.Drawing.Point(115, 6);
            this.LocationButton.Name = "LocationButton";
            this.LocationButton.Size = new System.Drawing.Size(481, 35);
            this.LocationButton.TabIndex = 1;
            this.LocationButton.Text = "/Internal Memory/User/";
            this.LocationButton.WrapperMode = EvreRex.TransparentControls.WrapperMode.AutoWrapping;
            // 
            // LocationLabel
            // 
            this.LocationLabel.BackColor = System.Drawing.Color.Transparent;
            this.LocationLabel.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular);
            this.LocationLabel.Location = new System.Drawing.Point(5, 6);
            this.LocationLabel.Name = "LocationLabel";
            this.LocationLabel.Size = new System.Drawing.Size(112, 32);
            this.LocationLabel.Text = "Location";
            this.LocationLabel.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // IncludeDateCheckBox
            // 
            this.IncludeDateCheckBox.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular);
            this.IncludeDateCheckBox.ImageAlignment = EvreRex.Common.Layout.Alignment.Left;
            this.IncludeDateCheckBox.ImageResxChecked = "ZENDARO.Gui.Resources.checked.png";
            this.IncludeDateCheckBox.ImageResxUnchecked = "ZENDARO.Gui.Resources.unchecked.png";
            this.IncludeDateCheckBox.ImageUncheckedDesignerOnly = ((System.Drawing.Bitmap)(resources.GetObject("IncludeDateCheckBox.ImageUncheckedDesignerOnly")));
            this.IncludeDateCheckBox.ImageCheckedDesignerOnly = ((System.Drawing.Bitmap)(resources.GetObject("IncludeDateCheckBox.ImageCheckedDesignerOnly")));
            this.IncludeDateCheckBox.Location = new System.Drawing.Point(5, 102);
            this.IncludeDateCheckBox.Name = "IncludeDateCheckBox";
            this.IncludeDateCheckBox.Size = new System.Drawing.Size(191, 38);
            this.IncludeDateCheckBox.TabIndex = 7;
            this.IncludeDateCheckBox.Text = "Include Date";
            this.IncludeDateCheckBox.TextAlignHorizontal = System.Drawing.StringAlignment.Near;
            this.IncludeDateCheckBox.TextMarginLeft = 36;
            // 
            // StartNumberLabel2
            // 
            this.StartNumberLabel2.BackColor = System.Drawing.Color.White;
            this.StartNumberLabel2.Location = new System.Drawing.Point(115, 54);
            this.StartNumberLabel2.MarginLeftRight = 6;
            this.StartNumberLabel2.Name = "StartNumberLabel2";
            this.StartNumberLabel2.Size = new System.Drawing.Size(481, 32);
            this.StartNumberLabel2.Text = "1";
            this.StartNumberLabel2.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // FilePrefixLabel2
            // 
            this.FilePrefixLabel2.BackColor = System.Drawing.Color.White;
            this.FilePrefixLabel2.Location = new System.Drawing.Point(115, 6);
            this.FilePrefixLabel2.MarginLeftRight = 6;
            this.FilePrefixLabel2.Name = "FilePrefixLabel2";
            this.FilePrefixLabel2.Size = new System.Drawing.Size(481, 32);
            this.FilePrefixLabel2.Text = "VIP";
            this.FilePrefixLabel2.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // StartNumberLabel
            // 
            this.StartNumberLabel.BackColor = System.Drawing.Color.Transparent;
            this.StartNumberLabel.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular);
            this.StartNumberLabel.Location = new System.Drawing.Point(5, 54);
            this.StartNumberLabel.Name = "StartNumberLabel";
            this.StartNumberLabel.Size = new System.Drawing.Size(112, 32);
            this.StartNumberLabel.Text = "Start Number : ";
            this.StartNumberLabel.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // FilePrefixLabel
            // 
            this.FilePrefixLabel.BackColor = System.Drawing.Color.Transparent;
            this.FilePrefixLabel.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular);
            this.FilePrefixLabel.Location = new System.Drawing.Point(5, 6);
            this.FilePrefixLabel.Name = "FilePrefixLabel";
            this.FilePrefixLabel.Size = new System.Drawing.Size(112, 32);
            this.FilePrefixLabel.Text = "File Prefix : ";
            this.FilePrefixLabel.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // LocationPanel
            // 
            this.LocationPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(201)))), ((int)(((byte)(201)))));
            this.LocationPanel.Controls.Add(this.LocationButton);
            this.LocationPanel.Controls.Add(this.LocationLabel);
            this.LocationPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.LocationPanel.Location = new System.Drawing.Point(0, 0);
            this.LocationPanel.Name = "LocationPanel";
            this.LocationPanel.Size = new System.Drawing.Size(600, 54);
            // 
            // SamleFilenameLabel
            // 
            this.SamleFilenameLabel.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.SamleFilenameLabel.Location = new System.Drawing.Point(7, 171);
            this.SamleFilenameLabel.Name = "SamleFilenameLabel";
            this.SamleFilenameLabel.Size = new System.Drawing.Size(418, 41);
            this.SamleFilenameLabel.Text = "Filename";
            this.SamleFilenameLabel.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // SettingsPanel
            // 
            this.SettingsPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(201)))), ((int)(((byte)(201)))));
            this.SettingsPanel.Controls.Add(this.ExplorerPanel);
            this.SettingsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SettingsPanel.Location = new System.Drawing.Point(0, 54);
            this.SettingsPanel.Name = "SettingsPanel";
            this.SettingsPanel.Size = new System.Drawing.Size(600, 377);
            // 
            // ExplorerPanel
            // 
            this.ExplorerPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(201)))), ((int)(((byte)(201)))));
            this.ExplorerPanel.Controls.Add(this.SamleFilenameLabel);
            this.ExplorerPanel.Controls.Add(this.IncludeDateCheckBox);
            this.ExplorerPanel.Controls.Add(this.StartNumberLabel2);
            this.ExplorerPanel.Controls.Add(this.FilePrefixLabel2);
            this.ExplorerPanel.Controls.Add(this.StartNumberLabel);
            this.ExplorerPanel.Controls.Add(this.FilePrefixLabel);
            this.ExplorerPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ExplorerPanel.Location = new System.Drawing.Point(0, 0);
            this.ExplorerPanel.Name = "ExplorerPanel";
            this.ExplorerPanel.Size = new System.Drawing.Size(600, 377);
            // 
            // AutoSaveSettingsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.SettingsPanel);
            this.Controls.Add(this.LocationPanel);
            this.Name = "AutoSaveSettingsControl";
            this.Size = new System.Drawing.Size(600, 431);
            this.LocationPanel.ResumeLayout(false);
            this.SettingsPanel.ResumeLayout(false);
            this.ExplorerPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel LocationPanel;
        private System.Windows.Forms.Panel SettingsPanel;
        private System.Windows.Forms.Panel ExplorerPanel;
        private EvreRex.TransparentControls.TCheckBox IncludeDateCheckBox;
        private EvreRex.TransparentControls.TImageButton LocationButton;
        private EvreRex.TransparentControls.TLabel LocationLabel;
        private EvreRex.TransparentControls.TLabel FilePrefixLabel;
        private EvreRex.TransparentControls.TLabel StartNumberLabel2;
        private EvreRex.TransparentControls.TLabel FilePrefixLabel2;
        private EvreRex.TransparentControls.TLabel StartNumberLabel;
        private EvreRex.TransparentControls.TLabel SamleFilenameLabel;
    }
}
