namespace SerialPortTest
{
    partial class MainForm
    {
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.MenuItem OpenPortMenuItem;
        private System.Windows.Forms.MenuItem ClosePortMenuItem;
        private System.Windows.Forms.MenuItem SendDataMenuItem;
        private System.Windows.Forms.TextBox reportBox;
        private System.Windows.Forms.ComboBox serialPortComboBox;
        private System.Windows.Forms.Button startTestButton;
        private System.Windows.Forms.Button stopTestButton;
        private System.Windows.Forms.Timer testTimer;
        private string[] theSerialPortNames;

        #region WindowsFormDesigner Code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && components != null)
                components.Dispose();
            base.Dispose( disposing );
        }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.OpenPortMenuItem = new System.Windows.Forms.MenuItem();
            this.ClosePortMenuItem = new System.Windows.Forms.MenuItem();
            this.SendDataMenuItem = new System.Windows.Forms.MenuItem();
            this.reportBox = new System.Windows.Forms.TextBox();
            this.serialPortComboBox = new System.Windows.Forms.ComboBox();
            this.startTestButton = new System.Windows.Forms.Button();
            this.stopTestButton = new System.Windows.Forms.Button();
            this.testTimer = new System.Windows.Forms.Timer();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.menuItem1);
            // 
            // menuItem1
            // 
            this.menuItem1.MenuItems.Add(this.OpenPortMenuItem);
            this.menuItem1.MenuItems.Add(this.ClosePortMenuItem);
            this.menuItem1.MenuItems.Add(this.SendDataMenuItem);
            this.menuItem1.Text = "Port";
            // 
            // OpenPortMenuItem
            // 
            this.OpenPortMenuItem.Text = "OpenPort";
            this.OpenPortMenuItem.Click += new System.EventHandler(this.OpenPortMenuItem_Click);
            // 
            // ClosePortMenuItem
            // 
            this.ClosePortMenuItem.Text = "ClosePort";
            this.ClosePortMenuItem.Click += new System.EventHandler(this.ClosePortMenuItem_Click);
            // 
            // SendDataMenuItem
            // 
            this.SendDataMenuItem.Text = "SendData";
            this.SendDataMenuItem.Click += new System.EventHandler(this.SendDataMenuItem_Click);
            // 
            // reportBox
            // 
            this.reportBox.AcceptsReturn = true;
            this.reportBox.AcceptsTab = true;
            this.reportBox.Location = new System.Drawing.Point(4, 75);
            this.reportBox.Multiline = true;
            this.reportBox.Name = "reportBox";
            this.reportBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.reportBox.Size = new System.Drawing.Size(288, 146);
            this.reportBox.TabIndex = 0;
            this.reportBox.Text = "textBox1";
            // 
            // serialPortComboBox
            // 
            this.serialPortComboBox.Location = new System.Drawing.Point(126, 46);
            this.serialPortComboBox.Name = "serialPortComboBox";
            this.serialPortComboBox.Size = new System.Drawing.Size(166, 23);
            this.serialPortComboBox.TabIndex = 1;
            // 
            // startTestButton
            // 
            this.startTestButton.Location = new System.Drawing.Point(14, 46);
            this.startTestButton.Name = "startTestButton";
            this.startTestButton.Size = new System.Drawing.Size(44, 22);
            this.startTestButton.TabIndex = 2;
            this.startTestButton.Text = "Start";
            this.startTestButton.Click += new System.EventHandler(this.startTestButton_Click);
            // 
            // stopTestButton
            // 
            this.stopTestButton.Location = new System.Drawing.Point(64, 47);
            this.stopTestButton.Name = "stopTestButton";
            this.stopTestButton.Size = new System.Drawing.Size(44, 22);
            this.stopTestButton.TabIndex = 3;
            this.stopTestButton.Text = "Stop";
            this.stopTestButton.Click += new System.EventHandler(this.stopTestButton_Click);
            // 
            // testTimer
            // 
            this.testTimer.Interval = 1000;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(295, 224);
            this.Controls.Add(this.stopTestButton);
            this.Controls.Add(this.startTestButton);
            this.Controls.Add(this.serialPortComboBox);
            this.Controls.Add(this.reportBox);
            this.Menu = this.mainMenu1;
            this.Name = "MainForm";
            this.Text = "SerialPortTest";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
