using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using EvreRex.TransparentControls;

namespace ZENDARO.Gui.Common.Forms.Dialogs.SaveRecall
{
	partial class ImagePreviewForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;

		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			if (_image != null)
			{
				_image.Dispose();
				_image = null;
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Center = new System.Windows.Forms.Panel();
			this.CtrlPanel = new System.Windows.Forms.Panel();
			this.ImageArea = new System.Windows.Forms.PictureBox();
			this.CtrlSeparator = new System.Windows.Forms.Panel();
			this.MenuSeparator = new System.Windows.Forms.Panel();
			this.MenuPanel = new System.Windows.Forms.Panel();
			this.MessagePanel = new System.Windows.Forms.Panel();
			this.MessageSeparator = new System.Windows.Forms.Panel();
			this.BasePanel = new System.Windows.Forms.Panel();
			this.BaseCtrlPanel = new System.Windows.Forms.Panel();
			this.OuterCenter = new System.Windows.Forms.Panel();
			this.CloseButton = new EvreRex.TransparentControls.TImageButton();
			this.HeaderPanel = new System.Windows.Forms.Panel();
			this.TitleLabel = new EvreRex.TransparentControls.TLabel();
			this.Center.SuspendLayout();
			this.CtrlPanel.SuspendLayout();
			this.BasePanel.SuspendLayout();
			this.BaseCtrlPanel.SuspendLayout();
			this.OuterCenter.SuspendLayout();
			this.HeaderPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// Center
			// 
			this.Center.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
			this.Center.AutoScroll = true;
			this.Center.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(201)))), ((int)(((byte)(201)))));
			this.Center.Controls.Add(this.CtrlPanel);
			this.Center.Controls.Add(this.MenuPanel);
			this.Center.Location = new System.Drawing.Point(2, 2);
			this.Center.Name = "Center";
			this.Center.Size = new System.Drawing.Size(616, 402);
			// 
			// CtrlPanel
			// 
			this.CtrlPanel.AutoScroll = true;
			this.CtrlPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(201)))), ((int)(((byte)(201)))));
			this.CtrlPanel.Controls.Add(this.ImageArea);
			this.CtrlPanel.Controls.Add(this.CtrlSeparator);
			this.CtrlPanel.Controls.Add(this.MenuSeparator);
			this.CtrlPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.CtrlPanel.Location = new System.Drawing.Point(0, 0);
			this.CtrlPanel.Name = "CtrlPanel";
			this.CtrlPanel.Size = new System.Drawing.Size(486, 402);
			this.CtrlPanel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.CtrlPanelMouseMove);
			this.CtrlPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.CtrlPanelMouseDown);
			// 
			// ImageArea
			// 
			this.ImageArea.Location = new System.Drawing.Point(3, 4);
			this.ImageArea.Name = "ImageArea";
			this.ImageArea.Size = new System.Drawing.Size(100, 50);
			this.ImageArea.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ImageAreaMouseMove);
			this.ImageArea.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ImageAreaMouseDown);
			// 
			// CtrlSeparator
			// 
			this.CtrlSeparator.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(201)))), ((int)(((byte)(201)))));
			this.CtrlSeparator.Dock = System.Windows.Forms.DockStyle.Right;
			this.CtrlSeparator.Location = new System.Drawing.Point(465, 0);
			this.CtrlSeparator.Name = "CtrlSeparator";
			this.CtrlSeparator.Size = new System.Drawing.Size(20, 402);
			this.CtrlSeparator.Visible = false;
			// 
			// MenuSeparator
			// 
			this.MenuSeparator.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(96)))), ((int)(((byte)(96)))), ((int)(((byte)(96)))));
			this.MenuSeparator.Dock = System.Windows.Forms.DockStyle.Right;
			this.MenuSeparator.Location = new System.Drawing.Point(485, 0);
			this.MenuSeparator.Name = "MenuSeparator";
			this.MenuSeparator.Size = new System.Drawing.Size(1, 402);
			// 
			// MenuPanel
			// 
			this.MenuPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(201)))), ((int)(((byte)(201)))));
			this.MenuPanel.Dock = System.Windows.Forms.DockStyle.Right;
			this.MenuPanel.Location = new System.Drawing.Point(486, 0);
			this.MenuPanel.Name = "MenuPanel";
			this.MenuPanel.Size = new System.Drawing.Size(130, 402);
			// 
			// MessagePanel
			// 
			this.MessagePanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(201)))), ((int)(((byte)(201)))));
			this.MessagePanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.MessagePanel.Location = new System.Drawing.Point(0, 438);
			this.MessagePanel.Name = "MessagePanel";
			this.MessagePanel.Size = new System.Drawing.Size(620, 30);
			this.MessagePanel.Paint += new System.Windows.Forms.PaintEventHandler(this.MessagePanelPaint);
			// 
			// MessageSeparator
			// 
			this.MessageSeparator.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(88)))), ((int)(((byte)(88)))), ((int)(((byte)(88)))));
			this.MessageSeparator.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.MessageSeparator.Location = new System.Drawing.Point(0, 430);
			this.MessageSeparator.Name = "MessageSeparator";
			this.MessageSeparator.Size = new System.Drawing.Size(620, 8);
			// 
			// BasePanel
			// 
			this.BasePanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(88)))), ((int)(((byte)(88)))), ((int)(((byte)(88)))));
			this.BasePanel.Controls.Add(this.BaseCtrlPanel);
			this.BasePanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.BasePanel.Location = new System.Drawing.Point(0, 0);
			this.BasePanel.Name = "BasePanel";
			this.BasePanel.Size = new System.Drawing.Size(640, 480);
			this.BasePanel.Paint += new System.Windows.Forms.PaintEventHandler(this.BasePanelPaint);
			// 
			// BaseCtrlPanel
			// 
			this.BaseCtrlPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
			this.BaseCtrlPanel.AutoScroll = true;
			this.BaseCtrlPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(88)))), ((int)(((byte)(88)))), ((int)(((byte)(88)))));
			this.BaseCtrlPanel.Controls.Add(this.OuterCenter);
			this.BaseCtrlPanel.Controls.Add(this.MessageSeparator);
			this.BaseCtrlPanel.Controls.Add(this.MessagePanel);
			this.BaseCtrlPanel.Controls.Add(this.HeaderPanel);
			this.BaseCtrlPanel.Location = new System.Drawing.Point(10, 2);
			this.BaseCtrlPanel.Name = "BaseCtrlPanel";
			this.BaseCtrlPanel.Size = new System.Drawing.Size(620, 468);
			// 
			// OuterCenter
			// 
			this.OuterCenter.AutoScroll = true;
			this.OuterCenter.BackColor = System.Drawing.Color.Yellow;
			this.OuterCenter.Controls.Add(this.Center);
			this.OuterCenter.Dock = System.Windows.Forms.DockStyle.Fill;
			this.OuterCenter.Location = new System.Drawing.Point(0, 24);
			this.OuterCenter.Name = "OuterCenter";
			this.OuterCenter.Size = new System.Drawing.Size(620, 406);
			this.OuterCenter.Paint += new System.Windows.Forms.PaintEventHandler(this.OuterCenterPaint);
			// 
			// CloseButton
			// 
			this.HeaderPanel.Controls.Add(this.CloseButton);
			this.CloseButton.ImageAlignment = EvreRex.Common.Layout.Alignment.Center;
			this.CloseButton.Dock = System.Windows.Forms.DockStyle.Right;
			this.CloseButton.ImageResxNormal = "ZENDARO.Gui.Resources.X-Close_Window_Grey.png";
			this.CloseButton.ImageResxPressed = "ZENDARO.Gui.Resources.X-Close_Window_Green.png";
			this.CloseButton.Location = new System.Drawing.Point(560, 0);
			this.CloseButton.Name = "CloseButton";
			this.CloseButton.Size = new System.Drawing.Size(80, 24);
			this.CloseButton.TabIndex = 3;
			this.CloseButton.Text = "";
			this.CloseButton.Click += new System.EventHandler(this.CloseButtonClick);
			// 
			// TitleLabel
			// 
			this.TitleLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.TitleLabel.WrapperMode = EvreRex.TransparentControls.WrapperMode.WordWarp;
			this.TitleLabel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(88)))), ((int)(((byte)(88)))), ((int)(((byte)(88)))));
			this.TitleLabel.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
			this.TitleLabel.ForeColor = System.Drawing.SystemColors.Control;
			this.TitleLabel.Location = new System.Drawing.Point(0, 0);
			this.TitleLabel.Name = "TitleLabel";
			this.TitleLabel.Size = new System.Drawing.Size(620, 24);
			this.TitleLabel.MarginLeftRight = 0;
			this.TitleLabel.MarginTopBottom = 0;
			this.TitleLabel.TextAlignVertical = System.Drawing.StringAlignment.Center;
			this.TitleLabel.Text = "tLabel1";
			// 
			// HeaderPanel
			// 
			this.HeaderPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(88)))), ((int)(((byte)(88)))), ((int)(((byte)(88)))));
			this.HeaderPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.HeaderPanel.Location = new System.Drawing.Point(0, 0);
			this.HeaderPanel.Name = "HeaderPanel";
			this.HeaderPanel.Size = new System.Drawing.Size(640, 24);
			this.HeaderPanel.Controls.Add(this.TitleLabel);
			// 
			// ImagePreviewForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.AutoScrollMargin = new System.Drawing.Size(2, 2);
			this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(88)))), ((int)(((byte)(88)))), ((int)(((byte)(88)))));
			this.ClientSize = new System.Drawing.Size(640, 480);
			this.ControlBox = false;
			this.Controls.Add(this.BasePanel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ImagePreviewForm";
			this.Text = "ImagePreviewForm";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Load += new System.EventHandler(this.ImagePreviewFormLoad);
			this.Activated += new System.EventHandler(this.ImagePreviewFormActivated);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ImagePreviewFormKeyDown);
			this.Center.ResumeLayout(false);
			this.CtrlPanel.ResumeLayout(false);
			this.BasePanel.ResumeLayout(false);
			this.BaseCtrlPanel.ResumeLayout(false);
			this.OuterCenter.ResumeLayout(false);
			this.HeaderPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		private Panel Center;
		private Panel CtrlPanel;
		private Panel MenuPanel;
		private Panel CtrlSeparator;
		private Panel MessagePanel;
		private Panel MessageSeparator;
		private Panel BasePanel;
		private Panel BaseCtrlPanel;
		private Panel OuterCenter;
		private Panel MenuSeparator;
		private PictureBox ImageArea;
		private TImageButton CloseButton;
		private Panel HeaderPanel;
		private TLabel TitleLabel;
	}
}
