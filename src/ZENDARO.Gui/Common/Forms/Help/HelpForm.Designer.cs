namespace ZENDARO.Gui.Common.Forms.Help
{
    partial class HelpForm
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.HeaderPanel = new System.Windows.Forms.Panel();
            this.CloseButton = new EvreRex.TransparentControls.TImageButton();
            this.tabControl1 = new EvreRex.ToolBar.TabControl();
            this.tabPage3 = new EvreRex.ToolBar.TabPage();
            this.tabPage2 = new EvreRex.ToolBar.TabPage();
            this.tabPage1 = new EvreRex.ToolBar.TabPage();
            this.threeColumnTouchList1 = new ZENDARO.Gui.Common.Components.TouchList.ThreeColumn.ThreeColumnTouchList();
            this.tImage1 = new EvreRex.ToolBar.TImage();
            this.tImage2 = new EvreRex.ToolBar.TImage();
            this.Title = new EvreRex.TransparentControls.TLabel();
            this.tLabel1 = new EvreRex.TransparentControls.TLabel();
            this.dualColorLine2 = new ZENDARO.Gui.Common.Components.DualColorLine();
            this.dualColorLine1 = new ZENDARO.Gui.Common.Components.DualColorLine();
            this.HeaderPanel.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.SuspendLayout();
            this.tabPage3.ImageAlignment = EvreRex.Common.Layout.Alignment.MiddleCenter;
            this.tabPage3.TitleAlignment = EvreRex.Common.Layout.Alignment.MiddleCenter;
            this.tabPage2.ImageAlignment = EvreRex.Common.Layout.Alignment.MiddleCenter;
            this.tabPage2.TitleAlignment = EvreRex.Common.Layout.Alignment.MiddleCenter;
            this.tabPage1.ImageAlignment = EvreRex.Common.Layout.Alignment.MiddleCenter;
            this.tabPage1.TitleAlignment = EvreRex.Common.Layout.Alignment.MiddleCenter;
            this.tLabel1.MarginLeftRight = 0;
            this.tLabel1.MarginTopBottom = 0;
            this.tLabel1.TextAlignHorizontal = System.Drawing.StringAlignment.Center;
            this.tabPage1.StretchImage = false;
            this.tabPage2.StretchImage = false;
            this.tabPage3.StretchImage = false;
            this.Title.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // tImage1
            // 
            this.tImage1.ImageFromResx = "ZENDARO.Gui.Resources.button-grey-108-50.png";
            this.tImage1.Name = "Normal";
            // 
            // tImage2
            // 
            this.tImage2.ImageFromResx = "ZENDARO.Gui.Resources.recessed-button-green-108-50.png";
            this.tImage2.Name = "Selected";
            // 
            // HeaderPanel
            // 
            this.HeaderPanel.BackColor = System.Drawing.Color.FromArgb(88, 88, 88);
            this.HeaderPanel.Controls.Add(this.Title);
            this.HeaderPanel.Controls.Add(this.CloseButton);
            this.HeaderPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.HeaderPanel.Location = new System.Drawing.Point(0, 0);
            this.HeaderPanel.Name = "HeaderPanel";
            this.HeaderPanel.Size = new System.Drawing.Size(640, 24);
            // 
            // Title
            // 
            this.Title.BackColor = System.Drawing.Color.FromArgb(88, 88, 88);
            this.Title.Dock = System.Windows.Forms.DockStyle.Left;
            this.Title.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.Title.ForeColor = System.Drawing.SystemColors.Control;
            this.Title.Location = new System.Drawing.Point(0, 0);
            this.Title.Name = "Title";
            this.Title.Size = new System.Drawing.Size(244, 24);
            this.Title.Text = "Help";
            this.Title.MarginLeftRight = 0;
            this.Title.MarginTopBottom = 0;
            // 
            // CloseButton
            // 
            this.CloseButton.Dock = System.Windows.Forms.DockStyle.Right;
            this.CloseButton.ImageResxNormal = "ZENDARO.Gui.Resources.X-Close_Window_Grey.png";
            this.CloseButton.ImageResxPressed = "ZENDARO.Gui.Resources.X-Close_Window_Green.png";
            this.CloseButton.Location = new System.Drawing.Point(584, 0);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(56, 24);
            this.CloseButton.TabIndex = 2;
            this.CloseButton.Text = "";
            this.CloseButton.Click += new System.EventHandler(this.CloseButtonClick);
            // 
            // tabControl1
            // 
            this.tabControl1.BackColor = System.Drawing.Color.FromArgb(201, 201, 201);
            this.tabControl1.BorderColor = System.Drawing.Color.Transparent;
            this.tabControl1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tabControl1.Images.Add(this.tImage1);
            this.tabControl1.Images.Add(this.tImage2);
            this.tabControl1.Location = new System.Drawing.Point(0, 418);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedTabIndex = 2;
            this.tabControl1.ShowSeparators = false;
            this.tabControl1.Size = new System.Drawing.Size(640, 62);
            this.tabControl1.TabBarHeight = 56;
            this.tabControl1.TabIndex = 1;
            this.tabControl1.TabPages.Add(this.tabPage1);
            this.tabControl1.TabPages.Add(this.tabPage2);
            this.tabControl1.TabPages.Add(this.tabPage3);
            this.tabControl1.TabsPerPage = 7;
            this.tabControl1.UseGradientBackground = false;
            this.tabControl1.SelectedTabIndexChanged += new System.EventHandler(this.TabControl1SelectedTabIndexChanged);
            // 
            // tabPage3
            // 
            this.tabPage3.BackColor = System.Drawing.Color.Transparent;
            this.tabPage3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabPage3.ImageSelectedIndex = 1;
            this.tabPage3.Location = new System.Drawing.Point(0, 0);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Size = new System.Drawing.Size(636, 2);
            this.tabPage3.StretchBackground = false;
            this.tabPage3.Title = "User Guide";
            this.tabPage3.TitleColor = System.Drawing.Color.Black;
            this.tabPage3.TitleColorSelected = System.Drawing.Color.Black;
            this.tabPage3.TitleFont = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.tabPage3.TitleFontSelected = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            // 
            // tabPage2
            // 
            this.tabPage2.BackColor = System.Drawing.Color.Transparent;
            this.tabPage2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabPage2.ImageSelectedIndex = 1;
            this.tabPage2.Location = new System.Drawing.Point(0, 0);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Size = new System.Drawing.Size(636, 58);
            this.tabPage2.StretchBackground = false;
            this.tabPage2.Title = "FAQ";
            this.tabPage2.TitleColor = System.Drawing.Color.Black;
            this.tabPage2.TitleColorSelected = System.Drawing.Color.Black;
            this.tabPage2.TitleFont = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.tabPage2.TitleFontSelected = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            // 
            // tabPage1
            // 
            this.tabPage1.BackColor = System.Drawing.Color.Transparent;
            this.tabPage1.Controls.Add(this.threeColumnTouchList1);
            this.tabPage1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabPage1.ImageSelectedIndex = 1;
            this.tabPage1.Location = new System.Drawing.Point(0, 0);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Size = new System.Drawing.Size(636, 58);
            this.tabPage1.StretchBackground = false;
            this.tabPage1.Title = "System Info";
            this.tabPage1.TitleColor = System.Drawing.Color.Black;
            this.tabPage1.TitleColorSelected = System.Drawing.Color.Black;
            this.tabPage1.TitleFont = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.tabPage1.TitleFontSelected = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            // 
            // threeColumnTouchList1
            // 
            this.threeColumnTouchList1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.threeColumnTouchList1.Location = new System.Drawing.Point(0, 0);
            this.threeColumnTouchList1.Name = "threeColumnTouchList1";
            this.threeColumnTouchList1.Size = new System.Drawing.Size(636, 58);
            this.threeColumnTouchList1.TabIndex = 3;
            // 
            // tLabel1
            // 
            this.tLabel1.BackColor = System.Drawing.Color.Transparent;
            this.tLabel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tLabel1.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold);
            this.tLabel1.ForeColor = System.Drawing.Color.White;
            this.tLabel1.Location = new System.Drawing.Point(0, 340);
            this.tLabel1.Name = "tLabel1";
            this.tLabel1.Size = new System.Drawing.Size(640, 76);
            this.tLabel1.Text = "Select one of the tabs below for more help.";
            // 
            // dualColorLine2
            // 
            this.dualColorLine2.ColorBottom = System.Drawing.Color.White;
            this.dualColorLine2.ColorTop = System.Drawing.Color.FromArgb(96, 96, 96);
            this.dualColorLine2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.dualColorLine2.Location = new System.Drawing.Point(0, 416);
            this.dualColorLine2.Name = "dualColorLine2";
            this.dualColorLine2.Size = new System.Drawing.Size(640, 2);
            this.dualColorLine2.TabIndex = 4;
            this.dualColorLine2.Text = "dualColorLine2";
            // 
            // dualColorLine1
            // 
            this.dualColorLine1.ColorBottom = System.Drawing.Color.White;
            this.dualColorLine1.ColorTop = System.Drawing.Color.Black;
            this.dualColorLine1.Dock = System.Windows.Forms.DockStyle.Top;
            this.dualColorLine1.Location = new System.Drawing.Point(0, 24);
            this.dualColorLine1.Name = "dualColorLine1";
            this.dualColorLine1.Size = new System.Drawing.Size(640, 2);
            this.dualColorLine1.TabIndex = 3;
            this.dualColorLine1.Text = "dualColorLine1";
            // 
            // HelpForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.BackColor = System.Drawing.Color.FromArgb(201, 201, 201);
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.ControlBox = false;
            this.Controls.Add(this.tLabel1);
            this.Controls.Add(this.dualColorLine2);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.dualColorLine1);
            this.Controls.Add(this.HeaderPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.Name = "HelpForm";
            this.Text = "HelpForm";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Activated += new System.EventHandler(this.HelpFormActivated);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.HelpFormClosing);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.HelpFormKeyPress);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.HelpFormKeyDown);
            this.HeaderPanel.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel HeaderPanel;
        private EvreRex.TransparentControls.TImageButton CloseButton;
        private EvreRex.ToolBar.TabControl tabControl1;
        private EvreRex.ToolBar.TabPage tabPage1;
        private EvreRex.ToolBar.TabPage tabPage2;
        private ZENDARO.Gui.Common.Components.TouchList.ThreeColumn.ThreeColumnTouchList threeColumnTouchList1;
        private ZENDARO.Gui.Common.Components.DualColorLine dualColorLine1;
        private ZENDARO.Gui.Common.Components.DualColorLine dualColorLine2;
        private EvreRex.ToolBar.TabPage tabPage3;
        private EvreRex.ToolBar.TImage tImage1;
        private EvreRex.ToolBar.TImage tImage2;
        private EvreRex.TransparentControls.TLabel Title;
        private EvreRex.TransparentControls.TLabel tLabel1;
    }
}
