namespace ZENDARO.Gui.VnaGui.SegmentLimit
{
	partial class LimitEditCtrl
	{
		private System.ComponentModel.IContainer components = null;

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
			this.StartYLabel = new EvreRex.TransparentControls.TLabel();
			this.StartXLabel = new EvreRex.TransparentControls.TLabel();
			this.StopYLabel = new EvreRex.TransparentControls.TLabel();
			this.StopXLabel = new EvreRex.TransparentControls.TLabel();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LimitEditCtrl));
			this.LimitTypePanel = new System.Windows.Forms.Panel();
			this.radioButtonLower = new System.Windows.Forms.RadioButton();
			this.radioButtonUpper = new System.Windows.Forms.RadioButton();
			this.StartPanel = new System.Windows.Forms.Panel();
			this.StartYButton = new EvreRex.TransparentControls.TVistaButton();
			this.StartXButton = new EvreRex.TransparentControls.TVistaButton();
			this.CouplePanel = new System.Windows.Forms.Panel();
			this.CoupledYBox = new EvreRex.TransparentControls.TCheckBox();
			this.CoupledXBox = new EvreRex.TransparentControls.TCheckBox();
			this.StopPanel = new System.Windows.Forms.Panel();
			this.StopYButton = new EvreRex.TransparentControls.TVistaButton();
			this.StopXButton = new EvreRex.TransparentControls.TVistaButton();
			this.messagePanel1 = new ZENDARO.Gui.Common.Components.MessagePanel();
			this.LimitTypePanel.SuspendLayout();
			this.StartPanel.SuspendLayout();
			this.CouplePanel.SuspendLayout();
			this.StopPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// LimitTypePanel
			// 
			this.LimitTypePanel.BackColor = System.Drawing.Color.FromArgb(201, 201, 201);
			this.LimitTypePanel.Controls.Add(this.radioButtonLower);
			this.LimitTypePanel.Controls.Add(this.radioButtonUpper);
			this.LimitTypePanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.LimitTypePanel.Location = new System.Drawing.Point(0, 0);
			this.LimitTypePanel.Name = "LimitTypePanel";
			this.LimitTypePanel.Size = new System.Drawing.Size(510, 25);
			// 
			// radioButtonLower
			// 
			this.radioButtonLower.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)));
			this.radioButtonLower.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold);
			this.radioButtonLower.ForeColor = System.Drawing.Color.Black;
			this.radioButtonLower.Location = new System.Drawing.Point(179, 0);
			this.radioButtonLower.Name = "radioButtonLower";
			this.radioButtonLower.Size = new System.Drawing.Size(100, 25);
			this.radioButtonLower.TabIndex = 1;
			this.radioButtonLower.Text = "Lower";
			// 
			// radioButtonUpper
			// 
			this.radioButtonUpper.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)));
			this.radioButtonUpper.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold);
			this.radioButtonUpper.ForeColor = System.Drawing.Color.Black;
			this.radioButtonUpper.Location = new System.Drawing.Point(4, 0);
			this.radioButtonUpper.Name = "radioButtonUpper";
			this.radioButtonUpper.Size = new System.Drawing.Size(100, 25);
			this.radioButtonUpper.TabIndex = 0;
			this.radioButtonUpper.Text = "Upper";
			this.radioButtonUpper.CheckedChanged += new System.EventHandler(this.RadioButtonUpperCheckedChanged);
			// 
			// StartPanel
			// 
			this.StartPanel.BackColor = System.Drawing.Color.FromArgb(201, 201, 201);
			this.StartPanel.Controls.Add(this.StartYButton);
			this.StartPanel.Controls.Add(this.StartYLabel);
			this.StartPanel.Controls.Add(this.StartXButton);
			this.StartPanel.Controls.Add(this.StartXLabel);
			this.StartPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.StartPanel.Location = new System.Drawing.Point(0, 25);
			this.StartPanel.Name = "StartPanel";
			this.StartPanel.Size = new System.Drawing.Size(510, 50);
			// 
			// StartYButton
			// 
			this.StartYButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.StartYButton.BackColor = System.Drawing.Color.White;
			this.StartYButton.BorderColor = System.Drawing.Color.Black;
			this.StartYButton.BorderColorDisabled = System.Drawing.Color.Black;
			this.StartYButton.BorderColorFocused = System.Drawing.Color.Black;
			this.StartYButton.BorderColorPressed = System.Drawing.Color.Black;
			this.StartYButton.GradientBackground.Color1 = System.Drawing.Color.White;
			this.StartYButton.GradientBackground.Color2 = System.Drawing.Color.White;
			this.StartYButton.GradientBackground.Color3 = System.Drawing.Color.White;
			this.StartYButton.GradientBackground.Color4 = System.Drawing.Color.White;
			this.StartYButton.GradientBackgroundDisabled.Color1 = System.Drawing.Color.White;
			this.StartYButton.GradientBackgroundDisabled.Color2 = System.Drawing.Color.White;
			this.StartYButton.GradientBackgroundDisabled.Color3 = System.Drawing.Color.White;
			this.StartYButton.GradientBackgroundDisabled.Color4 = System.Drawing.Color.White;
			this.StartYButton.GradientBackgroundFocused.Color1 = System.Drawing.Color.White;
			this.StartYButton.GradientBackgroundFocused.Color2 = System.Drawing.Color.White;
			this.StartYButton.GradientBackgroundFocused.Color3 = System.Drawing.Color.White;
			this.StartYButton.GradientBackgroundFocused.Color4 = System.Drawing.Color.White;
			this.StartYButton.GradientBackgroundPressed.Color1 = System.Drawing.Color.FromArgb(202, 226, 176);
			this.StartYButton.GradientBackgroundPressed.Color2 = System.Drawing.Color.FromArgb(202, 226, 176);
			this.StartYButton.GradientBackgroundPressed.Color3 = System.Drawing.Color.FromArgb(202, 226, 176);
			this.StartYButton.GradientBackgroundPressed.Color4 = System.Drawing.Color.FromArgb(202, 226, 176);
			this.StartYButton.Name = "StartYButton";
			this.StartYButton.Radius = 0F;
			this.StartYButton.TabIndex = 18;
			this.StartYButton.Text = "5 dB";
			this.StartYButton.TextMarginLeft = 4;
			this.StartYButton.Click += new System.EventHandler(this.StartYButtonClick);
			// 
			// StartYLabel
			// 
			this.StartYLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.StartYLabel.BackColor = System.Drawing.Color.Transparent;
			this.StartYLabel.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
			this.StartYLabel.Name = "StartYLabel";
			this.StartYLabel.Size = new System.Drawing.Size(68, 35);
			this.StartYLabel.Text = "Start Y";
			// 
			// StartXButton
			// 
			this.StartXButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)));
			this.StartXButton.BackColor = System.Drawing.Color.White;
			this.StartXButton.BorderColor = System.Drawing.Color.Black;
			this.StartXButton.BorderColorDisabled = System.Drawing.Color.Black;
			this.StartXButton.BorderColorFocused = System.Drawing.Color.Black;
			this.StartXButton.BorderColorPressed = System.Drawing.Color.Black;
			this.StartXButton.GradientBackground.Color1 = System.Drawing.Color.White;
			this.StartXButton.GradientBackground.Color2 = System.Drawing.Color.White;
			this.StartXButton.GradientBackground.Color3 = System.Drawing.Color.White;
			this.StartXButton.GradientBackground.Color4 = System.Drawing.Color.White;
			this.StartXButton.GradientBackgroundDisabled.Color1 = System.Drawing.Color.White;
			this.StartXButton.GradientBackgroundDisabled.Color2 = System.Drawing.Color.White;
			this.StartXButton.GradientBackgroundDisabled.Color3 = System.Drawing.Color.White;
			this.StartXButton.GradientBackgroundDisabled.Color4 = System.Drawing.Color.White;
			this.StartXButton.GradientBackgroundFocused.Color1 = System.Drawing.Color.White;
			this.StartXButton.GradientBackgroundFocused.Color2 = System.Drawing.Color.White;
			this.StartXButton.GradientBackgroundFocused.Color3 = System.Drawing.Color.White;
			this.StartXButton.GradientBackgroundFocused.Color4 = System.Drawing.Color.White;
			this.StartXButton.GradientBackgroundPressed.Color1 = System.Drawing.Color.FromArgb(202, 226, 176);
			this.StartXButton.GradientBackgroundPressed.Color2 = System.Drawing.Color.FromArgb(202, 226, 176);
			this.StartXButton.GradientBackgroundPressed.Color3 = System.Drawing.Color.FromArgb(202, 226, 176);
			this.StartXButton.GradientBackgroundPressed.Color4 = System.Drawing.Color.FromArgb(202, 226, 176);
			this.StartXButton.Location = new System.Drawing.Point(73, 6);
			this.StartXButton.Name = "StartXButton";
			this.StartXButton.Radius = 0F;
			this.StartXButton.Size = new System.Drawing.Size(170, 35);
			this.StartXButton.TabIndex = 6;
			this.StartXButton.Text = "2 GHz";
			this.StartXButton.TextMarginLeft = 4;
			this.StartXButton.Click += new System.EventHandler(this.StartXButtonClick);
			// 
			// StartXLabel
			// 
			this.StartXLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)));
			this.StartXLabel.BackColor = System.Drawing.Color.Transparent;
			this.StartXLabel.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
			this.StartXLabel.Location = new System.Drawing.Point(4, 6);
			this.StartXLabel.Name = "StartXLabel";
			this.StartXLabel.Size = new System.Drawing.Size(68, 35);
			this.StartXLabel.Text = "Start X";
			// 
			// CouplePanel
			// 
			this.CouplePanel.BackColor = System.Drawing.Color.FromArgb(201, 201, 201);
			this.CouplePanel.Controls.Add(this.CoupledYBox);
			this.CouplePanel.Controls.Add(this.CoupledXBox);
			this.CouplePanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.CouplePanel.Location = new System.Drawing.Point(0, 125);
			this.CouplePanel.Name = "CouplePanel";
			this.CouplePanel.Size = new System.Drawing.Size(510, 42);
			this.CouplePanel.Visible = false;
			// 
			// CoupledYBox
			// 
			this.CoupledYBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.CoupledYBox.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
			this.CoupledYBox.ImageResxChecked = "checked.png";
			this.CoupledYBox.ImageResxUnchecked = "unchecked.png";
			this.CoupledYBox.Location = new System.Drawing.Point(358, 2);
			this.CoupledYBox.Name = "CoupledYBox";
			this.CoupledYBox.Size = new System.Drawing.Size(137, 34);
			this.CoupledYBox.TabIndex = 1;
			this.CoupledYBox.Text = "Couple Y";
			this.CoupledYBox.TextMarginLeft = 20;
			this.CoupledYBox.TextMarginRight = 6;
			this.CoupledYBox.CheckStateChanged += new System.EventHandler(this.CoupledYBoxCheckStateChanged);
			// 
			// CoupledXBox
			// 
			this.CoupledXBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)));
			this.CoupledXBox.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
			this.CoupledXBox.ImageResxChecked = "checked.png";
			this.CoupledXBox.ImageResxUnchecked = "unchecked.png";
			this.CoupledXBox.Location = new System.Drawing.Point(73, 3);
			this.CoupledXBox.Name = "CoupledXBox";
			this.CoupledXBox.Size = new System.Drawing.Size(137, 34);
			this.CoupledXBox.TabIndex = 0;
			this.CoupledXBox.Text = "Couple X";
			this.CoupledXBox.TextMarginLeft = 20;
			this.CoupledXBox.TextMarginRight = 6;
			this.CoupledXBox.CheckStateChanged += new System.EventHandler(this.CoupledXBoxCheckStateChanged);
			// 
			// StopPanel
			// 
			this.StopPanel.BackColor = System.Drawing.Color.FromArgb(201, 201, 201);
			this.StopPanel.Controls.Add(this.StopYButton);
			this.StopPanel.Controls.Add(this.StopXButton);
			this.StopPanel.Controls.Add(this.StopYLabel);
			this.StopPanel.Controls.Add(this.StopXLabel);
			this.StopPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.StopPanel.Location = new System.Drawing.Point(0, 75);
			this.StopPanel.Name = "StopPanel";
			this.StopPanel.Size = new System.Drawing.Size(510, 50);
			// 
			// StopYButton
			// 
			this.StopYButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.StopYButton.BackColor = System.Drawing.Color.White;
			this.StopYButton.BorderColor = System.Drawing.Color.Black;
			this.StopYButton.BorderColorDisabled = System.Drawing.Color.Black;
			this.StopYButton.BorderColorFocused = System.Drawing.Color.Black;
			this.StopYButton.BorderColorPressed = System.Drawing.Color.Black;
			this.StopYButton.GradientBackground.Color1 = System.Drawing.Color.White;
			this.StopYButton.GradientBackground.Color2 = System.Drawing.Color.White;
			this.StopYButton.GradientBackground.Color3 = System.Drawing.Color.White;
			this.StopYButton.GradientBackground.Color4 = System.Drawing.Color.White;
			this.StopYButton.GradientBackgroundDisabled.Color1 = System.Drawing.Color.White;
			this.StopYButton.GradientBackgroundDisabled.Color2 = System.Drawing.Color.White;
			this.StopYButton.GradientBackgroundDisabled.Color3 = System.Drawing.Color.White;
			this.StopYButton.GradientBackgroundDisabled.Color4 = System.Drawing.Color.White;
			this.StopYButton.GradientBackgroundFocused.Color1 = System.Drawing.Color.White;
			this.StopYButton.GradientBackgroundFocused.Color2 = System.Drawing.Color.White;
			this.StopYButton.GradientBackgroundFocused.Color3 = System.Drawing.Color.White;
			this.StopYButton.GradientBackgroundFocused.Color4 = System.Drawing.Color.White;
			this.StopYButton.GradientBackgroundPressed.Color1 = System.Drawing.Color.FromArgb(202, 226, 176);
			this.StopYButton.GradientBackgroundPressed.Color2 = System.Drawing.Color.FromArgb(202, 226, 176);
			this.StopYButton.GradientBackgroundPressed.Color3 = System.Drawing.Color.FromArgb(202, 226, 176);
			this.StopYButton.GradientBackgroundPressed.Color4 = System.Drawing.Color.FromArgb(202, 226, 176);
			this.StopYButton.Name = "StopYButton";
			this.StopYButton.Radius = 0F;
			this.StopYButton.TabIndex = 28;
			this.StopYButton.Text = "5 dB";
			this.StopYButton.TextMarginLeft = 4;
			this.StopYButton.Click += new System.EventHandler(this.StopYButtonClick);
			// 
			// StopXButton
			// 
			this.StopXButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)));
			this.StopXButton.BackColor = System.Drawing.Color.White;
			this.StopXButton.BorderColor = System.Drawing.Color.Black;
			this.StopXButton.BorderColorDisabled = System.Drawing.Color.Black;
			this.StopXButton.BorderColorFocused = System.Drawing.Color.Black;
			this.StopXButton.BorderColorPressed = System.Drawing.Color.Black;
			this.StopXButton.GradientBackground.Color1 = System.Drawing.Color.White;
			this.StopXButton.GradientBackground.Color2 = System.Drawing.Color.White;
			this.StopXButton.GradientBackground.Color3 = System.Drawing.Color.White;
			this.StopXButton.GradientBackground.Color4 = System.Drawing.Color.White;
			this.StopXButton.GradientBackgroundDisabled.Color1 = System.Drawing.Color.White;
			this.StopXButton.GradientBackgroundDisabled.Color2 = System.Drawing.Color.White;
			this.StopXButton.GradientBackgroundDisabled.Color3 = System.Drawing.Color.White;
			this.StopXButton.GradientBackgroundDisabled.Color4 = System.Drawing.Color.White;
			this.StopXButton.GradientBackgroundFocused.Color1 = System.Drawing.Color.White;
			this.StopXButton.GradientBackgroundFocused.Color2 = System.Drawing.Color.White;
			this.StopXButton.GradientBackgroundFocused.Color3 = System.Drawing.Color.White;
			this.StopXButton.GradientBackgroundFocused.Color4 = System.Drawing.Color.White;
			this.StopXButton.GradientBackgroundPressed.Color1 = System.Drawing.Color.FromArgb(202, 226, 176);
			this.StopXButton.GradientBackgroundPressed.Color2 = System.Drawing.Color.FromArgb(202, 226, 176);
			this.StopXButton.GradientBackgroundPressed.Color3 = System.Drawing.Color.FromArgb(202, 226, 176);
			this.StopXButton.GradientBackgroundPressed.Color4 = System.Drawing.Color.FromArgb(202, 226, 176);
			this.StopXButton.Location = new System.Drawing.Point(73, 7);
			this.StopXButton.Name = "StopXButton";
			this.StopXButton.Radius = 0F;
			this.StopXButton.Size = new System.Drawing.Size(170, 35);
			this.StopXButton.TabIndex = 27;
			this.StopXButton.Text = "2 GHz";
			this.StopXButton.TextMarginLeft = 4;
			this.StopXButton.Click += new System.EventHandler(this.StopXButtonClick);
			// 
			// StopYLabel
			// 
			this.StopYLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.StopYLabel.BackColor = System.Drawing.Color.Transparent;
			this.StopYLabel.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
			this.StopYLabel.Name = "StopYLabel";
			this.StopYLabel.Size = new System.Drawing.Size(68, 35);
			this.StopYLabel.Text = "Stop Y";
			// 
			// StopXLabel
			// 
			this.StopXLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)));
			this.StopXLabel.BackColor = System.Drawing.Color.Transparent;
			this.StopXLabel.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
			this.StopXLabel.Location = new System.Drawing.Point(4, 6);
			this.StopXLabel.Name = "StopXLabel";
			this.StopXLabel.Size = new System.Drawing.Size(68, 35);
			this.StopXLabel.Text = "Stop X";
			// 
			// messagePanel1
			// 
			this.messagePanel1.BackColor = System.Drawing.Color.FromArgb(201, 201, 201);
			this.messagePanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.messagePanel1.Location = new System.Drawing.Point(0, 167);
			this.messagePanel1.Name = "messagePanel1";
			this.messagePanel1.Size = new System.Drawing.Size(510, 33);
			this.StartYButton.Size = new System.Drawing.Size(110, 35);
			this.StopYButton.Size = new System.Drawing.Size(110, 35);
			this.StartYLabel.Location = new System.Drawing.Point(291, 6);
			this.StopYLabel.Location = new System.Drawing.Point(291, 6);
			this.StartYButton.Location = new System.Drawing.Point(358, 6);
			this.StopYButton.Location = new System.Drawing.Point(358, 6);
			this.StartYButton.TextAlignHorizontal = System.Drawing.StringAlignment.Near;
			this.StartXButton.TextAlignHorizontal = System.Drawing.StringAlignment.Near;
			this.StopYButton.TextAlignHorizontal = System.Drawing.StringAlignment.Near;
			this.StopXButton.TextAlignHorizontal = System.Drawing.StringAlignment.Near;
			this.StartYLabel.TextAlignVertical = System.Drawing.StringAlignment.Center;
			this.StartXLabel.TextAlignVertical = System.Drawing.StringAlignment.Center;
			this.StopYLabel.TextAlignVertical = System.Drawing.StringAlignment.Center;
			this.StopXLabel.TextAlignVertical = System.Drawing.StringAlignment.Center;
			this.CoupledYBox.ImageCheckedDesignerOnly = ((System.Drawing.Bitmap)(resources.GetObject("CoupledYBox.ImageCheckedDesignerOnly")));
			this.CoupledYBox.ImageUncheckedDesignerOnly = ((System.Drawing.Bitmap)(resources.GetObject("CoupledYBox.ImageUncheckedDesignerOnly")));
			this.CoupledXBox.ImageCheckedDesignerOnly = ((System.Drawing.Bitmap)(resources.GetObject("CoupledXBox.ImageCheckedDesignerOnly")));
			this.CoupledXBox.ImageUncheckedDesignerOnly = ((System.Drawing.Bitmap)(resources.GetObject("CoupledXBox.ImageUncheckedDesignerOnly")));
			// 
			// LimitEditCtrl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.FromArgb(201, 201, 201);
			this.Controls.Add(this.messagePanel1);
			this.Controls.Add(this.CouplePanel);
			this.Controls.Add(this.StopPanel);
			this.Controls.Add(this.StartPanel);
			this.Controls.Add(this.LimitTypePanel);
			this.Name = "LimitEditCtrl";
			this.Size = new System.Drawing.Size(510, 200);
			this.LimitTypePanel.ResumeLayout(false);
			this.StartPanel.ResumeLayout(false);
			this.CouplePanel.ResumeLayout(false);
			this.StopPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.Panel LimitTypePanel;
		private System.Windows.Forms.RadioButton radioButtonUpper;
		private System.Windows.Forms.Panel StartPanel;
		private System.Windows.Forms.RadioButton radioButtonLower;
		private EvreRex.TransparentControls.TVistaButton StartXButton;
		private System.Windows.Forms.Panel CouplePanel;
		private EvreRex.TransparentControls.TVistaButton StartYButton;
		private System.Windows.Forms.Panel StopPanel;
		private EvreRex.TransparentControls.TCheckBox CoupledXBox;
		private EvreRex.TransparentControls.TCheckBox CoupledYBox;
		private EvreRex.TransparentControls.TVistaButton StopYButton;
		private EvreRex.TransparentControls.TVistaButton StopXButton;
		private ZENDARO.Gui.Common.Components.MessagePanel messagePanel1;
		private EvreRex.TransparentControls.TLabel StartXLabel;
		private EvreRex.TransparentControls.TLabel StartYLabel;
		private EvreRex.TransparentControls.TLabel StopYLabel;
		private EvreRex.TransparentControls.TLabel StopXLabel;
	}
}
