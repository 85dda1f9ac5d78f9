namespace ZENDARO.Gui.Common.Forms.MenuShortcuts
{
    public partial class MenuShortcutForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose (bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose ();
            }
            base.Dispose (disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent ()
        {
            this.Title = new EvreRex.TransparentControls.TLabel ();
            this.ModeSelectorPanel = new System.Windows.Forms.Panel ();
            this.MessagePanel = new System.Windows.Forms.Panel ();
            this.SystemPanel = new System.Windows.Forms.Panel ();
            this.HelpBtn = new EvreRex.TransparentControls.TImageButton ();
            this.EttButton = new EvreRex.TransparentControls.TImageButton ();
            this.ShortcutPanel1 = new System.Windows.Forms.Panel ();
            this.MenuShortcut1 = new MenuShortcutControl ();
            this.HeaderPanel = new System.Windows.Forms.Panel ();
            this.CloseButton = new EvreRex.TransparentControls.TImageButton ();
            this.MenuShortcut2 = new MenuShortcutControl ();
            this.ShortcutPanel1.SuspendLayout ();
            this.HeaderPanel.SuspendLayout ();
            this.SuspendLayout ();
            // 
            // Title
            // 
            this.Title.BackColor = System.Drawing.Color.FromArgb (88, 88, 88);
            this.Title.Dock = System.Windows.Forms.DockStyle.Left;
            this.Title.ForeColor = System.Drawing.SystemColors.Control;
            this.Title.Location = new System.Drawing.Point (0, 0);
            this.Title.Name = "Title";
            this.Title.MarginLeftRight = 0;
            this.Title.MarginTopBottom = 0;
            this.Title.TextAlignVertical = System.Drawing.StringAlignment.Center;
            this.Title.Size = new System.Drawing.Size (244, 24);
            this.Title.Text = "Menu Shortcut";
            // 
            // ModeSelectorPanel
            // 
            this.ModeSelectorPanel.BackColor = System.Drawing.Color.FromArgb (201, 201, 201);
            this.ModeSelectorPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.ModeSelectorPanel.Location = new System.Drawing.Point (86, 24);
            this.ModeSelectorPanel.Name = "ModeSelectorPanel";
            this.ModeSelectorPanel.Size = new System.Drawing.Size (468, 178);
            // 
            // MessagePanel
            // 
            this.MessagePanel.BackColor = System.Drawing.Color.FromArgb (201, 201, 201);
            this.MessagePanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.MessagePanel.Location = new System.Drawing.Point (0, 450);
            this.MessagePanel.Name = "MessagePanel";
            this.MessagePanel.Size = new System.Drawing.Size (640, 30);
            this.MessagePanel.Paint += new System.Windows.Forms.PaintEventHandler (this.MessagePanelPaint);
            // 
            // SystemPanel
            // 
            this.SystemPanel.BackColor = System.Drawing.Color.FromArgb (201, 201, 201);
            this.SystemPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.SystemPanel.Location = new System.Drawing.Point (554, 24);
            this.SystemPanel.Name = "SystemPanel";
            this.SystemPanel.Size = new System.Drawing.Size (86, 426);
            // 
            // HelpBtn
            // 
            this.HelpBtn.Location = new System.Drawing.Point (0, 0);
            this.HelpBtn.Name = "HelpButton";
            this.HelpBtn.Size = new System.Drawing.Size (100, 50);
            this.HelpBtn.TabIndex = 0;
            this.HelpBtn.Text = "TImageButton";
            this.HelpBtn.Click += new System.EventHandler (this.HelpButtonClick);
            // 
            // EttButton
            // 
            this.EttButton.Location = new System.Drawing.Point (0, 0);
            this.EttButton.Name = "EttButton";
            this.EttButton.Size = new System.Drawing.Size (100, 50);
            this.EttButton.TabIndex = 0;
            this.EttButton.Text = "TImageButton";
            this.EttButton.Click += new System.EventHandler (this.EttButtonClick);
            // 
            // ShortcutPanel1
            // 
            this.ShortcutPanel1.BackColor = System.Drawing.Color.FromArgb (201, 201, 201);
            this.ShortcutPanel1.Controls.Add (this.MenuShortcut1);
            this.ShortcutPanel1.Dock = System.Windows.Forms.DockStyle.Left;
            this.ShortcutPanel1.Location = new System.Drawing.Point (0, 24);
            this.ShortcutPanel1.Name = "ShortcutPanel1";
            this.ShortcutPanel1.Size = new System.Drawing.Size (86, 426);
            // 
            // MenuShortcut1
            // 
            this.MenuShortcut1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MenuShortcut1.Location = new System.Drawing.Point (0, 0);
            this.MenuShortcut1.Name = "MenuShortcut1";
            this.MenuShortcut1.Size = new System.Drawing.Size (86, 426);
            this.MenuShortcut1.TabIndex = 0;
            // 
            // HeaderPanel
            // 
            this.HeaderPanel.BackColor = System.Drawing.Color.FromArgb (88, 88, 88);
            this.HeaderPanel.Controls.Add (this.CloseButton);
            this.HeaderPanel.Controls.Add (this.Title);
            this.HeaderPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.HeaderPanel.Location = new System.Drawing.Point (0, 0);
            this.HeaderPanel.Name = "HeaderPanel";
            this.HeaderPanel.Size = new System.Drawing.Size (640, 24);
            // 
            // CloseButton
            // 
            this.CloseButton.Dock = System.Windows.Forms.DockStyle.Right;
            this.CloseButton.ImageResxNormal = "ZENDARO.Gui.Resources.X-Close_Window_Grey.png";
            this.CloseButton.ImageResxPressed = "ZENDARO.Gui.Resources.X-Close_Window_Green.png";
            this.CloseButton.Location = new System.Drawing.Point (584, 0);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size (56, 24);
            this.CloseButton.TabIndex = 1;
            this.CloseButton.Text = "";
            this.CloseButton.Click += new System.EventHandler (this.CloseButtonClick);
            // 
            // MenuShortcut2
            // 
            this.MenuShortcut2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MenuShortcut2.Location = new System.Drawing.Point (86, 202);
            this.MenuShortcut2.Name = "MenuShortcut2";
            this.MenuShortcut2.Size = new System.Drawing.Size (468, 248);
            this.MenuShortcut2.TabIndex = 7;
            // 
            // MenuShortcutForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF (96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size (640, 480);
            this.ControlBox = false;
            this.Controls.Add (this.MenuShortcut2);
            this.Controls.Add (this.SystemPanel);
            this.Controls.Add (this.ModeSelectorPanel);
            this.Controls.Add (this.ShortcutPanel1);
            this.Controls.Add (this.MessagePanel);
            this.Controls.Add (this.HeaderPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.Name = "MenuShortcutForm";
            this.Text = "MenuShortcutForm";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Deactivate += new System.EventHandler (this.MenuShortcutFormDeactivate);
            this.Activated += new System.EventHandler (this.MenuShortcutFormActivated);
            this.Closing += new System.ComponentModel.CancelEventHandler (this.MenuShortcutFormClosing);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler (this.MenuShortcutFormKeyPress);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler (this.MenuShortcutFormKeyDown);
            this.ShortcutPanel1.ResumeLayout (false);
            this.HeaderPanel.ResumeLayout (false);
            this.ResumeLayout (false);
        }

        #endregion

        private System.Windows.Forms.Panel ModeSelectorPanel;
        private System.Windows.Forms.Panel MessagePanel;
        private System.Windows.Forms.Panel SystemPanel;
        private System.Windows.Forms.Panel ShortcutPanel1;
        private System.Windows.Forms.Panel HeaderPanel;
        private EvreRex.TransparentControls.TImageButton CloseButton;
        private EvreRex.TransparentControls.TImageButton HelpBtn;
        private EvreRex.TransparentControls.TImageButton EttButton;
        private MenuShortcutControl MenuShortcut2;
        private MenuShortcutControl MenuShortcut1;
        private EvreRex.TransparentControls.TLabel Title;
    }
}
