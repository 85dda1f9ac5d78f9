using EvreRex.TransparentControls;
using EvreRex.ToolBar;
namespace ZENDARO.Gui.Common.Components
{
    partial class SystemToolBar
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Timer clockTimer;
        private TImageButton LogoButton;
        private TImageButton TimeButton;
        private ToolBar MenuToolBar;
        private TPictureBox BatteryButton;
        private TPictureBox GPSButton;
        private TPictureBox LockScreenButton;
        private TLabel MenuLabel;
        private TLabel RemoteText;
        private TImage tImage35;
        private TImage tImage36;
        private TImage tImage37;
        private TImage tImage38;
        private TImage tImage39;
        private TImage tImage40;
        private TImage tImage41;
        private TImage tImage42;
        private TImage tImage43;
        private TImage tImage44;
        private TImage tImage45;
        private TImage tImage46;
        private TImage tImage47;
        private TImage tImage48;
        private TImage tImage49;
        private TImage tImage50;
        private TImage tImage51;

        protected override void Dispose(bool disposing)
        {
            OnDisposed();
            if (disposing && (components != null)) 
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            EvreRex.ToolBar.Tool tool1 = new EvreRex.ToolBar.Tool();
            EvreRex.ToolBar.Tool tool2 = new EvreRex.ToolBar.Tool();
            EvreRex.ToolBar.Tool tool3 = new EvreRex.ToolBar.Tool();
            EvreRex.ToolBar.Tool tool4 = new EvreRex.ToolBar.Tool();
            EvreRex.ToolBar.Tool tool5 = new EvreRex.ToolBar.Tool();
            EvreRex.ToolBar.Tool tool6 = new EvreRex.ToolBar.Tool();
            EvreRex.ToolBar.Tool tool7 = new EvreRex.ToolBar.Tool();
            this.tImage35 = new EvreRex.ToolBar.TImage();
            this.tImage36 = new EvreRex.ToolBar.TImage();
            this.tImage37 = new EvreRex.ToolBar.TImage();
            this.tImage38 = new EvreRex.ToolBar.TImage();
            this.tImage39 = new EvreRex.ToolBar.TImage();
            this.tImage40 = new EvreRex.ToolBar.TImage();
            this.tImage41 = new EvreRex.ToolBar.TImage();
            this.tImage42 = new EvreRex.ToolBar.TImage();
            this.tImage43 = new EvreRex.ToolBar.TImage();
            this.tImage44 = new EvreRex.ToolBar.TImage();
            this.tImage45 = new EvreRex.ToolBar.TImage();
            this.tImage46 = new EvreRex.ToolBar.TImage();
            this.tImage47 = new EvreRex.ToolBar.TImage();
            this.tImage48 = new EvreRex.ToolBar.TImage();
            this.tImage49 = new EvreRex.ToolBar.TImage();
            this.tImage50 = new EvreRex.ToolBar.TImage();
            this.tImage51 = new EvreRex.ToolBar.TImage();
            this.GPSButton = new EvreRex.TransparentControls.TPictureBox();
            this.BatteryButton = new EvreRex.TransparentControls.TPictureBox();
            this.LockScreenButton = new EvreRex.TransparentControls.TPictureBox();
            this.MenuLabel = new EvreRex.TransparentControls.TLabel();
            this.RemoteText = new EvreRex.TransparentControls.TLabel();
            this.clockTimer = new System.Windows.Forms.Timer();
            this.MenuToolBar = new EvreRex.ToolBar.ToolBar();
            this.TimeButton = new EvreRex.TransparentControls.TImageButton();
            this.LogoButton = new EvreRex.TransparentControls.TImageButton();
            this.SuspendLayout();
            // 
            // tImage35
            // 
            this.tImage35.Name = "none";
            // 
            // tImage36
            // 
            this.tImage36.ImageFromResx = "ZENDARO.Gui.Resources.preset.png";
            this.tImage36.Name = "preset";
            // 
            // tImage37
            // 
            this.tImage37.ImageFromResx = "ZENDARO.Gui.Resources.four-screens.png";
            this.tImage37.Name = "four-screens";
            // 
            // tImage38
            // 
            this.tImage38.ImageFromResx = "ZENDARO.Gui.Resources.full-screen.png";
            this.tImage38.Name = "full-screen";
            // 
            // tImage39
            // 
            this.tImage39.ImageFromResx = "ZENDARO.Gui.Resources.save.png";
            this.tImage39.Name = "save";
            // 
            // tImage40
            // 
            this.tImage40.ImageFromResx = "ZENDARO.Gui.Resources.snapshot.png";
            this.tImage40.Name = "snapshot";
            // 
            // tImage41
            // 
            this.tImage41.ImageFromResx = "ZENDARO.Gui.Resources.file.png";
            this.tImage41.Name = "file";
            // 
            // tImage42
            // 
            this.tImage42.ImageFromResx = "ZENDARO.Gui.Resources.error.png";
            this.tImage42.Name = "error";
            // 
            // tImage43
            // 
            this.tImage43.ImageFromResx = "ZENDARO.Gui.Resources.keyboard.png";
            this.tImage43.Name = "keyboard";
            // 
            // tImage44
            // 
            this.tImage44.ImageFromResx = "ZENDARO.Gui.Resources.autoscale.png";
            this.tImage44.Name = "autoscale";
            // 
            // tImage45
            // 
            this.tImage45.ImageFromResx = "ZENDARO.Gui.Resources.help.png";
            this.tImage45.Name = "help";
            // 
            // tImage46
            // 
            this.tImage46.ImageFromResx = "ZENDARO.Gui.Resources.hold.png";
            this.tImage46.Name = "hold";
            // 
            // tImage47
            // 
            this.tImage47.ImageFromResx = "ZENDARO.Gui.Resources.play.png";
            this.tImage47.Name = "play";
            // 
            // tImage48
            // 
            this.tImage48.ImageFromResx = "ZENDARO.Gui.Resources.redo-enabled.png";
            this.tImage48.Name = "redo-enabled";
            // 
            // tImage49
            // 
            this.tImage49.ImageFromResx = "ZENDARO.Gui.Resources.redo-disabled.png";
            this.tImage49.Name = "redo-disabled";
            // 
            // tImage50
            // 
            this.tImage50.ImageFromResx = "ZENDARO.Gui.Resources.undo-enabled.png";
            this.tImage50.Name = "undo-enabled";
            // 
            // tImage51
            // 
            this.tImage51.ImageFromResx = "ZENDARO.Gui.Resources.undo-disabled.png";
            this.tImage51.Name = "undo-disabled";
            // 
            // clockTimer
            // 
            this.clockTimer.Enabled = true;
            this.clockTimer.Interval = 5000;
            this.clockTimer.Tick += new System.EventHandler(this.ClockTimerTick);
            // 
            // MenuToolBar
            // 
            this.MenuToolBar.BackColor = System.Drawing.Color.Transparent;
            this.MenuToolBar.BorderColor = System.Drawing.Color.Transparent;
            this.MenuToolBar.BorderColorFocused = System.Drawing.Color.Transparent;
            this.MenuToolBar.DisplayCursor = false;
            this.MenuToolBar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MenuToolBar.Images.Add(this.tImage35);
            this.MenuToolBar.Images.Add(this.tImage36);
            this.MenuToolBar.Images.Add(this.tImage37);
            this.MenuToolBar.Images.Add(this.tImage38);
            this.MenuToolBar.Images.Add(this.tImage39);
            this.MenuToolBar.Images.Add(this.tImage40);
            this.MenuToolBar.Images.Add(this.tImage41);
            this.MenuToolBar.Images.Add(this.tImage42);
            this.MenuToolBar.Images.Add(this.tImage43);
            this.MenuToolBar.Images.Add(this.tImage44);
            this.MenuToolBar.Images.Add(this.tImage45);
            this.MenuToolBar.Images.Add(this.tImage46);
            this.MenuToolBar.Images.Add(this.tImage47);
            this.MenuToolBar.Images.Add(this.tImage48);
            this.MenuToolBar.Images.Add(this.tImage49);
            this.MenuToolBar.Images.Add(this.tImage50);
            this.MenuToolBar.Images.Add(this.tImage51);
            this.MenuToolBar.Location = new System.Drawing.Point(328, 0);
            this.MenuToolBar.Name = "MenuToolBar";
            this.MenuToolBar.BackgroundOpacityPercent = ((byte)(0));
            tool1.ImageAlignment = EvreRex.Common.Layout.Alignment.MiddleCenter;
            tool1.ImageIndex = 1;
            tool1.ImageMargins.Bottom = 0;
            tool1.ImageMargins.Left = 2;
            tool1.ImageMargins.Right = 2;
            tool1.ImageMargins.Top = 2;
            tool1.ImageSelectedIndex = 1;
            tool1.StretchImage = false;
            tool1.Text = null;
            tool1.TextMargins.Bottom = 2;
            tool1.TextMargins.Left = 2;
            tool1.TextMargins.Right = 2;
            tool1.TextMargins.Top = 0;
            tool2.ImageAlignment = EvreRex.Common.Layout.Alignment.MiddleCenter;
            tool2.ImageIndex = 2;
            tool2.ImageMargins.Bottom = 0;
            tool2.ImageMargins.Left = 2;
            tool2.ImageMargins.Right = 2;
            tool2.ImageMargins.Top = 2;
            tool2.ImageSelectedIndex = 2;
            tool2.StretchImage = false;
            tool2.Text = null;
            tool2.TextMargins.Bottom = 2;
            tool2.TextMargins.Left = 2;
            tool2.TextMargins.Right = 2;
            tool2.TextMargins.Top = 0;
            tool3.ImageAlignment = EvreRex.Common.Layout.Alignment.MiddleCenter;
            tool3.ImageIndex = 3;
            tool3.ImageMargins.Bottom = 0;
            tool3.ImageMargins.Left = 2;
            tool3.ImageMargins.Right = 2;
            tool3.ImageMargins.Top = 2;
            tool3.ImageSelectedIndex = 3;
            tool3.StretchImage = false;
            tool3.Text = null;
            tool3.TextMargins.Bottom = 2;
            tool3.TextMargins.Left = 2;
            tool3.TextMargins.Right = 2;
            tool3.TextMargins.Top = 0;
            tool4.ImageAlignment = EvreRex.Common.Layout.Alignment.MiddleCenter;
            tool4.ImageIndex = 4;
            tool4.ImageMargins.Bottom = 0;
            tool4.ImageMargins.Left = 2;
            tool4.ImageMargins.Right = 2;
            tool4.ImageMargins.Top = 2;
            tool4.ImageSelectedIndex = 4;
            tool4.StretchImage = false;
            tool4.Text = null;
            tool4.TextMargins.Bottom = 2;
            tool4.TextMargins.Left = 2;
            tool4.TextMargins.Right = 2;
            tool4.TextMargins.Top = 0;
            tool5.ImageAlignment = EvreRex.Common.Layout.Alignment.MiddleCenter;
            tool5.ImageIndex = 5;
            tool5.ImageMargins.Bottom = 0;
            tool5.ImageMargins.Left = 2;
            tool5.ImageMargins.Right = 2;
            tool5.ImageMargins.Top = 2;
            tool5.ImageSelectedIndex = 5;
            tool5.StretchImage = false;
            tool5.Text = null;
            tool5.TextMargins.Bottom = 2;
            tool5.TextMargins.Left = 2;
            tool5.TextMargins.Right = 2;
            tool5.TextMargins.Top = 0;
            tool6.ImageAlignment = EvreRex.Common.Layout.Alignment.MiddleCenter;
            tool6.ImageIndex = 10;
            tool6.ImageMargins.Bottom = 0;
            tool6.ImageMargins.Left = 2;
            tool6.ImageMargins.Right = 2;
            tool6.ImageMargins.Top = 2;
            tool6.ImageSelectedIndex = 10;
            tool6.StretchImage = false;
            tool6.Text = null;
            tool6.TextMargins.Bottom = 2;
            tool6.TextMargins.Left = 2;
            tool6.TextMargins.Right = 2;
            tool6.TextMargins.Top = 0;
            tool7.ImageAlignment = EvreRex.Common.Layout.Alignment.MiddleCenter;
            tool7.ImageMargins.Bottom = 0;
            tool7.ImageMargins.Left = 2;
            tool7.ImageMargins.Right = 2;
            tool7.ImageMargins.Top = 2;
            tool7.StretchImage = false;
            tool7.Text = null;
            tool7.TextMargins.Bottom = 2;
            tool7.TextMargins.Left = 2;
            tool7.TextMargins.Right = 2;
            tool7.TextMargins.Top = 0;
            this.MenuToolBar.Tools.Add(tool1);
            this.MenuToolBar.Tools.Add(tool2);
            this.MenuToolBar.Tools.Add(tool3);
            this.MenuToolBar.Tools.Add(tool4);
            this.MenuToolBar.Tools.Add(tool5);
            this.MenuToolBar.Tools.Add(tool6);
            this.MenuToolBar.Tools.Add(tool7);
            this.MenuToolBar.ShowToolsSeparators = false;
            this.MenuToolBar.Size = new System.Drawing.Size(264, 39);
            this.MenuToolBar.TabIndex = 1;
            this.MenuToolBar.ToolsPerPage = 7;
            this.MenuToolBar.UseGradientBackground = false;
            this.MenuToolBar.SelectedToolIndexChanged += new System.EventHandler(this.MenuToolBarSelectedToolIndexChanged);
            this.MenuToolBar.SelectedToolPressedAgain += new System.EventHandler(this.MenuToolBarSelectedToolPressedAgain);
            this.MenuToolBar.Paint += new System.Windows.Forms.PaintEventHandler(this.MenuToolBarPaint);
            // 
            // MenuLabel
            // 
            this.MenuLabel.BackColor = System.Drawing.Color.Transparent;
            this.MenuLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MenuLabel.Size = new System.Drawing.Size(264, 39);
            this.MenuLabel.Font = new System.Drawing.Font("Arial", 14.0F, System.Drawing.FontStyle.Bold);
            this.MenuLabel.MarginLeftRight = 8;
            this.MenuLabel.MarginTopBottom = 0;
            this.MenuLabel.Location = new System.Drawing.Point(328, 0);
            this.MenuLabel.Name = "MenuLabel";
            this.MenuLabel.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.MenuLabel.TextAlignVertical = System.Drawing.StringAlignment.Center;
            this.MenuLabel.Text = "Classic Mode";
            // 
            // RemoteText
            // 
            this.RemoteText.BackColor = System.Drawing.Color.FromArgb(201, 201, 201);
            this.RemoteText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.RemoteText.Font = new System.Drawing.Font("Arial", 18.0F, System.Drawing.FontStyle.Bold);
            this.RemoteText.Location = new System.Drawing.Point(0, 0);
            this.RemoteText.Name = "RemoteText";
            this.RemoteText.Size = new System.Drawing.Size(155, 39);
            this.RemoteText.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.RemoteText.TextAlignVertical = System.Drawing.StringAlignment.Center;
            this.RemoteText.Text = "| Remote |";
            this.RemoteText.Visible = false;
            // 
            // GPSButton
            // 
            this.GPSButton.Dock = System.Windows.Forms.DockStyle.Left;
            this.GPSButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
            this.GPSButton.ImageAlignment = EvreRex.Common.Layout.Alignment.MiddleCenter;
            this.GPSButton.ImageResx = "ZENDARO.Gui.Resources.GPS-green-check.png";
            this.GPSButton.Location = new System.Drawing.Point(216, 0);
            this.GPSButton.Name = "GPSButton";
            this.GPSButton.Size = new System.Drawing.Size(56, 39);
            this.GPSButton.TabIndex = 3;
            this.GPSButton.Text = "";
            this.GPSButton.Click += new System.EventHandler(this.GpsClick);
            // 
            // BatteryButton
            // 
            this.BatteryButton.BackColor = System.Drawing.Color.FromArgb(201, 201, 201);
            this.BatteryButton.Dock = System.Windows.Forms.DockStyle.Left;
            this.BatteryButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
            this.BatteryButton.ImageAlignment = EvreRex.Common.Layout.Alignment.MiddleCenter;
            this.BatteryButton.ImageResx = "ZENDARO.Gui.Resources.battery-charging-full.png";
            this.BatteryButton.Location = new System.Drawing.Point(156, 0);
            this.BatteryButton.Name = "BatteryButton";
            this.BatteryButton.Size = new System.Drawing.Size(60, 39);
            this.BatteryButton.TabIndex = 2;
            this.BatteryButton.Text = "";
            this.BatteryButton.Click += new System.EventHandler(this.BatteryClick);
            // 
            // TimeButton
            // 
            this.TimeButton.BackColor = System.Drawing.Color.FromArgb(201, 201, 201);
            this.TimeButton.Dock = System.Windows.Forms.DockStyle.Left;
            this.TimeButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
            this.TimeButton.ForeColor = System.Drawing.Color.GreenYellow;
            this.TimeButton.ImageAlignment = EvreRex.Common.Layout.Alignment.MiddleCenter;
            this.TimeButton.ImageResxNormal = "ZENDARO.Gui.Resources.clock-wider.png";
            this.TimeButton.ImageResxPressed = "ZENDARO.Gui.Resources.clock-wider.png";
            this.TimeButton.Location = new System.Drawing.Point(86, 0);
            this.TimeButton.Name = "TimeButton";
            this.TimeButton.Size = new System.Drawing.Size(70, 39);
            this.TimeButton.TabIndex = 1;
            this.TimeButton.Text = "";
            this.TimeButton.Click += new System.EventHandler(this.TimeButtonClick);
            this.TimeButton.Painted += new System.Windows.Forms.PaintEventHandler(this.TimeButtonPainted);
            // 
            // LogoButton
            // 
            this.LogoButton.BackColor = System.Drawing.Color.FromArgb(201, 201, 201);
            this.LogoButton.Dock = System.Windows.Forms.DockStyle.Left;
            this.LogoButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
            this.LogoButton.ImageAlignment = EvreRex.Common.Layout.Alignment.MiddleCenter;
            this.LogoButton.ImageResxNormal = "ZENDARO.Gui.Resources.Rendalor-Button-bulgeB.png";
            this.LogoButton.ImageResxPressed = "ZENDARO.Gui.Resources.Rendalor-Button-bulgeB-recessed.png";
            this.LogoButton.Location = new System.Drawing.Point(0, 0);
            this.LogoButton.Name = "LogoButton";
            this.LogoButton.Size = new System.Drawing.Size(86, 39);
            this.LogoButton.TabIndex = 0;
            this.LogoButton.Text = "";
            this.LogoButton.Click += new System.EventHandler(this.ImageButton1Click);
            this.LogoButton.Painted += new System.Windows.Forms.PaintEventHandler(this.LogoButtonPainted);
            // 
            // LockScreenButton
            // 
            this.LockScreenButton.Dock = System.Windows.Forms.DockStyle.Left;
            this.LockScreenButton.ImageAlignment = EvreRex.Common.Layout.Alignment.MiddleCenter;
            this.LockScreenButton.ImageResx = "ZENDARO.Gui.Resources.Lock_Screen.png";
            this.LockScreenButton.Location = new System.Drawing.Point(272, 0);
            this.LockScreenButton.Name = "LockScreenButton";
            this.LockScreenButton.Size = new System.Drawing.Size(56, 39);
            this.LockScreenButton.TabIndex = 4;
            this.LockScreenButton.Text = "";
            // 
            // SystemToolBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(201, 201, 201);
            this.Controls.Add(this.MenuLabel);
            this.Controls.Add(this.RemoteText);
            this.Controls.Add(this.MenuToolBar);
            this.Controls.Add(this.LockScreenButton);
            this.Controls.Add(this.GPSButton);
            this.Controls.Add(this.BatteryButton);
            this.Controls.Add(this.TimeButton);
            this.Controls.Add(this.LogoButton);
            this.Name = "SystemToolBar";
            this.Size = new System.Drawing.Size(592, 39);
            this.ResumeLayout(false);
        }
    }
}
