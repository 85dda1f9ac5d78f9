namespace ZENDARO.Gui.Common.Forms.Dialogs.SaveRecall
{
    partial class SaveRecallControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            EvreRex.RowStyle rowStyle1 = new EvreRex.RowStyle();
            EvreRex.ItemStyleText itemStyleText1 = new EvreRex.ItemStyleText();
            this.FilenamePanel = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.FilenameTextbox = new ZENDARO.Gui.Common.Components.RoundTextBoxControl();
            this.FilenameLabel = new EvreRex.TransparentControls.TLabel();
            this.FilenameTouchList = new EvreRex.TouchList();
            this.FiletypePanel = new System.Windows.Forms.Panel();
            this.tLabel1 = new EvreRex.TransparentControls.TLabel();
            this.tLabel2 = new EvreRex.TransparentControls.TLabel();
            this.FilenameArrowButton = new EvreRex.TransparentControls.TPictureBox();
            this.FileTypeButton = new EvreRex.TransparentControls.TPictureBox();
            this.LocationPanel = new System.Windows.Forms.Panel();
            this.BreadCrumbControl = new ZENDARO.Gui.Common.Components.FileExplorer.Breadcrumb();
            this.LocationButton = new EvreRex.TransparentControls.TImageButton();
            this.BottomPanel = new System.Windows.Forms.Panel();
            this.touchFileExplorer1 = new ZENDARO.Gui.Common.Components.FileExplorer.Explorer();
            this.FilenamePanel.SuspendLayout();
            this.panel1.SuspendLayout();
            this.FiletypePanel.SuspendLayout();
            this.LocationPanel.SuspendLayout();
            this.BottomPanel.SuspendLayout();
            this.SuspendLayout();
            this.FilenameLabel.MarginLeftRight = 0;
            this.FilenameLabel.MarginTopBottom = 0;
            this.FilenameTouchList.GatheringItemEvent += new EvreRex.GatheringItemEventHandler(this.TouchList1GatheringItemEvent);
            this.tLabel1.MarginLeftRight = 0;
            this.tLabel1.MarginTopBottom = 0;
            this.tLabel2.MarginLeftRight = 0;
            this.tLabel2.MarginTopBottom = 0;
            itemStyleText1.Alignment = EvreRex.Common.Layout.Alignment.MiddleLeft;
            this.FilenameTouchList.RowItemClicked += new EvreRex.RowItemClickedEventHandler(this.FilenameTouchListRowItemClicked);
            this.LocationButton.WrapperMode = EvreRex.TransparentControls.WrapperMode.Stretch;
            this.FilenameLabel.TextAlignVertical = System.Drawing.StringAlignment.Center;
            this.tLabel1.TextAlignVertical = System.Drawing.StringAlignment.Center;
            this.tLabel2.TextAlignVertical = System.Drawing.StringAlignment.Center;
            this.FilenameArrowButton.ImageAlignment = EvreRex.Common.Layout.Alignment.MiddleCenter;
            this.FilenameArrowButton.ImageResx = "ZENDARO.Gui.Resources.ArrowDownButton.png";
            this.FileTypeButton.ImageAlignment = EvreRex.Common.Layout.Alignment.MiddleCenter;
            this.FileTypeButton.ImageResx = "ZENDARO.Gui.Resources.Corner-yellow-green-481-35.png";
            // 
            // FilenamePanel
            // 
            this.FilenamePanel.BackColor = System.Drawing.Color.FromArgb(201, 201, 201);
            this.FilenamePanel.Controls.Add(this.panel1);
            this.FilenamePanel.Controls.Add(this.FilenameLabel);
            this.FilenamePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.FilenamePanel.Location = new System.Drawing.Point(0, 0);
            this.FilenamePanel.Name = "FilenamePanel";
            this.FilenamePanel.Size = new System.Drawing.Size(586, 44);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.FilenameArrowButton);
            this.panel1.Controls.Add(this.FilenameTextbox);
            this.panel1.Location = new System.Drawing.Point(94, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(481, 35);
            // 
            // FilenameArrowButton
            // 
            this.FilenameArrowButton.Dock = System.Windows.Forms.DockStyle.Right;
            this.FilenameArrowButton.Location = new System.Drawing.Point(441, 0);
            this.FilenameArrowButton.Name = "FilenameArrowButton";
            this.FilenameArrowButton.Size = new System.Drawing.Size(40, 35);
            this.FilenameArrowButton.TabIndex = 2;
            this.FilenameArrowButton.Text = "";
            this.FilenameArrowButton.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FilenameArrowButtonMouseDown);
            this.FilenameArrowButton.MouseUp += new System.Windows.Forms.MouseEventHandler(this.FilenameArrowButtonMouseUp);
            // 
            // FilenameTextbox
            // 
            this.FilenameTextbox.BackColor = System.Drawing.Color.FromArgb(201, 201, 201);
            this.FilenameTextbox.BorderColor = System.Drawing.Color.FromArgb(88, 88, 88);
            this.FilenameTextbox.Dock = System.Windows.Forms.DockStyle.Left;
            this.FilenameTextbox.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.FilenameTextbox.Location = new System.Drawing.Point(0, 0);
            this.FilenameTextbox.Name = "FilenameTextbox";
            this.FilenameTextbox.Radius = 3;
            this.FilenameTextbox.Size = new System.Drawing.Size(442, 35);
            this.FilenameTextbox.TabIndex = 1;
            this.FilenameTextbox.Click += new System.EventHandler(this.FilenameTextboxClick);
            // 
            // FilenameLabel
            // 
            this.FilenameLabel.BackColor = System.Drawing.Color.FromArgb(201, 201, 201);
            this.FilenameLabel.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.FilenameLabel.Location = new System.Drawing.Point(5, 6);
            this.FilenameLabel.Name = "FilenameLabel";
            this.FilenameLabel.Size = new System.Drawing.Size(88, 32);
            this.FilenameLabel.Text = "Filename:";
            // 
            // FilenameTouchList
            // 
            this.FilenameTouchList.BackColor = System.Drawing.Color.White;
            this.FilenameTouchList.BackgroundEndColor = System.Drawing.Color.White;
            this.FilenameTouchList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.FilenameTouchList.CursorGradientBackground.Color1 = System.Drawing.Color.FromArgb(202, 226, 176);
            this.FilenameTouchList.CursorGradientBackground.Color2 = System.Drawing.Color.FromArgb(202, 226, 176);
            this.FilenameTouchList.CursorGradientBackground.Color3 = System.Drawing.Color.FromArgb(202, 226, 176);
            this.FilenameTouchList.CursorGradientBackground.Color4 = System.Drawing.Color.FromArgb(202, 226, 176);
            this.FilenameTouchList.Location = new System.Drawing.Point(94, 38);
            this.FilenameTouchList.Name = "FilenameTouchList";
            itemStyleText1.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular);
            itemStyleText1.Name = "ItemStyleText1";
            rowStyle1.ItemStyles.Add(itemStyleText1);
            rowStyle1.Name = "Normal";
            this.FilenameTouchList.RowStyles.Add(rowStyle1);
            this.FilenameTouchList.Size = new System.Drawing.Size(481, 100);
            this.FilenameTouchList.TabIndex = 3;
            this.FilenameTouchList.Visible = false;
            this.FilenameTouchList.EnterKeyPressed += new System.EventHandler(this.FilenameTouchListEnterKeyPressed);
            // 
            // FiletypePanel
            // 
            this.FiletypePanel.BackColor = System.Drawing.Color.FromArgb(201, 201, 201);
            this.FiletypePanel.Controls.Add(this.FileTypeButton);
            this.FiletypePanel.Controls.Add(this.tLabel1);
            this.FiletypePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.FiletypePanel.Location = new System.Drawing.Point(0, 44);
            this.FiletypePanel.Name = "FiletypePanel";
            this.FiletypePanel.Size = new System.Drawing.Size(586, 44);
            // 
            // FileTypeButton
            // 
            this.FileTypeButton.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.FileTypeButton.Location = new System.Drawing.Point(94, 3);
            this.FileTypeButton.Name = "FileTypeButton";
            this.FileTypeButton.Size = new System.Drawing.Size(481, 35);
            this.FileTypeButton.TabIndex = 2;
            this.FileTypeButton.Text = "Measurment";
            this.FileTypeButton.Click += new System.EventHandler(this.FileTypeButtonClick);
            // 
            // tLabel1
            // 
            this.tLabel1.BackColor = System.Drawing.Color.FromArgb(201, 201, 201);
            this.tLabel1.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.tLabel1.Location = new System.Drawing.Point(5, 6);
            this.tLabel1.Name = "tLabel1";
            this.tLabel1.Size = new System.Drawing.Size(88, 32);
            this.tLabel1.Text = "Filetype:";
            // 
            // LocationPanel
            // 
            this.LocationPanel.BackColor = System.Drawing.Color.FromArgb(201, 201, 201);
            this.LocationPanel.Controls.Add(this.BreadCrumbControl);
            this.LocationPanel.Controls.Add(this.LocationButton);
            this.LocationPanel.Controls.Add(this.tLabel2);
            this.LocationPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.LocationPanel.Location = new System.Drawing.Point(0, 88);
            this.LocationPanel.Name = "LocationPanel";
            this.LocationPanel.Size = new System.Drawing.Size(586, 44);
            // 
            // BreadCrumbControl
            // 
            this.BreadCrumbControl.AutoSize = false;
            this.BreadCrumbControl.BackColor = System.Drawing.Color.FromArgb(201, 201, 201);
            this.BreadCrumbControl.Delim = "|";
            this.BreadCrumbControl.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.BreadCrumbControl.Location = new System.Drawing.Point(94, 3);
            this.BreadCrumbControl.Name = "BreadCrumbControl";
            this.BreadCrumbControl.Size = new System.Drawing.Size(481, 35);
            this.BreadCrumbControl.TabIndex = 4;
            this.BreadCrumbControl.Text = "breadcrumb1";
            this.BreadCrumbControl.Visible = false;
            // 
            // LocationButton
            // 
            this.LocationButton.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.LocationButton.ImageResxNormal = "ZENDARO.Gui.Resources.3Dots-yellow-green-481-35.png";
            this.LocationButton.ImageResxPressed = "ZENDARO.Gui.Resources.RecessedGreen-481-35.png";
            this.LocationButton.Location = new System.Drawing.Point(94, 3);
            this.LocationButton.Name = "LocationButton";
            this.LocationButton.Size = new System.Drawing.Size(481, 35);
            this.LocationButton.TabIndex = 3;
            this.LocationButton.Text = "/Internal Memory/User/";
            this.LocationButton.Click += new System.EventHandler(this.LocationButtonClick);
            // 
            // tLabel2
            // 
            this.tLabel2.BackColor = System.Drawing.Color.FromArgb(201, 201, 201);
            this.tLabel2.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.tLabel2.Location = new System.Drawing.Point(5, 6);
            this.tLabel2.Name = "tLabel2";
            this.tLabel2.Size = new System.Drawing.Size(88, 32);
            this.tLabel2.Text = "Location:";
            // 
            // BottomPanel
            // 
            this.BottomPanel.Controls.Add(this.touchFileExplorer1);
            this.BottomPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.BottomPanel.Location = new System.Drawing.Point(0, 132);
            this.BottomPanel.Name = "BottomPanel";
            this.BottomPanel.Size = new System.Drawing.Size(586, 222);
            this.BottomPanel.Visible = false;
            // 
            // touchFileExplorer1
            // 
            this.touchFileExplorer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.touchFileExplorer1.HeaderFont = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.touchFileExplorer1.Location = new System.Drawing.Point(0, 0);
            this.touchFileExplorer1.Name = "touchFileExplorer1";
            this.touchFileExplorer1.Size = new System.Drawing.Size(586, 222);
            this.touchFileExplorer1.TabIndex = 0;
            // 
            // SaveRecallControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(201, 201, 201);
            this.Controls.Add(this.FilenameTouchList);
            this.Controls.Add(this.BottomPanel);
            this.Controls.Add(this.LocationPanel);
            this.Controls.Add(this.FiletypePanel);
            this.Controls.Add(this.FilenamePanel);
            this.Name = "SaveRecallControl";
            this.Size = new System.Drawing.Size(586, 354);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SaveRecallControlKeyDown);
            this.FilenamePanel.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.FiletypePanel.ResumeLayout(false);
            this.LocationPanel.ResumeLayout(false);
            this.BottomPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel FilenamePanel;
        private EvreRex.TransparentControls.TLabel FilenameLabel;
        private System.Windows.Forms.Panel FiletypePanel;
        private System.Windows.Forms.Panel LocationPanel;
        private ZENDARO.Gui.Common.Components.RoundTextBoxControl FilenameTextbox;
        private EvreRex.TransparentControls.TLabel tLabel1;
        private EvreRex.TransparentControls.TLabel tLabel2;
        private EvreRex.TransparentControls.TImageButton LocationButton;
        private ZENDARO.Gui.Common.Components.FileExplorer.Breadcrumb BreadCrumbControl;
        private System.Windows.Forms.Panel BottomPanel;
        private ZENDARO.Gui.Common.Components.FileExplorer.Explorer touchFileExplorer1;
        private EvreRex.TouchList FilenameTouchList;
        private System.Windows.Forms.Panel panel1;
        private EvreRex.TransparentControls.TPictureBox FilenameArrowButton;
        private EvreRex.TransparentControls.TPictureBox FileTypeButton;
    }
}
