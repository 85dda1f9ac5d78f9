namespace ZENDARO.Gui.Common.Forms.Dialogs.MenuPage
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    partial class MenuPageForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private readonly object _lockObj = new Object();
        private ModeSelectorControl menuModeControl1;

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

        private void InitializeComponent()
        {
            this.menuModeControl1 = new ModeSelectorControl();
            this.SuspendLayout();
            // 
            // menuModeControl1
            // 
            this.menuModeControl1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
            this.menuModeControl1.Location = new System.Drawing.Point(32, 38);
            this.menuModeControl1.Name = "menuModeControl1";
            this.menuModeControl1.Size = new System.Drawing.Size(513, 181);
            this.menuModeControl1.TabIndex = 0;
            // 
            // MenuPageForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(201)))), ((int)(((byte)(201)))));
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.ControlBox = false;
            this.Controls.Add(this.menuModeControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.Name = "MenuPageForm";
            this.Text = "MenuPageForm";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.MenuPageFormLoad);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MenuPageFormKeyDown);
            this.ResumeLayout(false);
        }

        private void MenuPageFormKeyDown(object sender, KeyEventArgs e)
        {
            var isEnterDown = false;
            lock (_lockObj)
            {
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        {
                            isEnterDown = true;
                            Close();
                            break;
                        }
                }
            }

            if (isEnterDown)
            {
                e.Handled = true;
            }
        }

        private void MenuPageFormLoad(object sender, EventArgs e)
        {
            menuModeControl1.OnActivation();
        }
    }
}
