namespace ZENDARO.Gui.Common.Forms.Diagnostics
{
    partial class IFGainDiagnosticsForm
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.Title = new EvreRex.TransparentControls.TLabel();
            this.MenusPanel = new EvreRex.TransparentControls.TPanel();
            this.btnClose = new System.Windows.Forms.Button();
            this.PrimaryKeysPanel = new EvreRex.TransparentControls.TPanel();
            this.KeysPanel = new EvreRex.TransparentControls.TPanel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.bpnP2SettingsApply = new System.Windows.Forms.Button();
            this.txtP2SensitiveRF = new System.Windows.Forms.TextBox();
            this.txtP2NormalRf = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.rbSensitiveP2 = new System.Windows.Forms.RadioButton();
            this.rbNormalP2 = new System.Windows.Forms.RadioButton();
            this.rbAutoP2 = new System.Windows.Forms.RadioButton();
            this.label9 = new System.Windows.Forms.Label();
            this.Threshold1_panel = new System.Windows.Forms.Panel();
            this.btnP1SettingApply = new System.Windows.Forms.Button();
            this.txtP1SensitiveRF = new System.Windows.Forms.TextBox();
            this.txtP1NormalRF = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.rbSensitiveP1 = new System.Windows.Forms.RadioButton();
            this.rbNormalP1 = new System.Windows.Forms.RadioButton();
            this.rbAutoP1 = new System.Windows.Forms.RadioButton();
            this.label4 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnSetAttenP2 = new System.Windows.Forms.Button();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtP2Atten = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.attenuation_panel = new System.Windows.Forms.Panel();
            this.btnSetAttenLevel = new System.Windows.Forms.Button();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.lblB1B2Atten = new System.Windows.Forms.Label();
            this.txtAttenuationA = new System.Windows.Forms.TextBox();
            this.lblP1Atten = new System.Windows.Forms.Label();
            this.label_P1 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.KeysPanel.SuspendLayout();
            this.panel3.SuspendLayout();
            this.Threshold1_panel.SuspendLayout();
            this.panel1.SuspendLayout();
            this.attenuation_panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // Title
            // 
            this.Title.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.Title.Dock = System.Windows.Forms.DockStyle.Top;
            this.Title.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.Title.Location = new System.Drawing.Point(0, 0);
            this.Title.MarginLeftRight = 0;
            this.Title.MarginTopBottom = 0;
            this.Title.Name = "Title";
            this.Title.Size = new System.Drawing.Size(640, 33);
            this.Title.TabIndex = 3;
            this.Title.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // MenusPanel
            // 
            this.MenusPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.MenusPanel.Location = new System.Drawing.Point(527, 33);
            this.MenusPanel.Name = "MenusPanel";
            this.MenusPanel.Size = new System.Drawing.Size(113, 447);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(380, 393);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(69, 43);
            this.btnClose.TabIndex = 0;
            this.btnClose.Text = "Close";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // PrimaryKeysPanel
            // 
            this.PrimaryKeysPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.PrimaryKeysPanel.Location = new System.Drawing.Point(0, 446);
            this.PrimaryKeysPanel.Name = "PrimaryKeysPanel";
            this.PrimaryKeysPanel.Size = new System.Drawing.Size(527, 34);
            // 
            // KeysPanel
            // 
            this.KeysPanel.Controls.Add(this.btnClose);
            this.KeysPanel.Controls.Add(this.panel3);
            this.KeysPanel.Controls.Add(this.Threshold1_panel);
            this.KeysPanel.Controls.Add(this.panel1);
            this.KeysPanel.Controls.Add(this.attenuation_panel);
            this.KeysPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.KeysPanel.Location = new System.Drawing.Point(0, 33);
            this.KeysPanel.Name = "KeysPanel";
            this.KeysPanel.Size = new System.Drawing.Size(527, 413);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.bpnP2SettingsApply);
            this.panel3.Controls.Add(this.txtP2SensitiveRF);
            this.panel3.Controls.Add(this.txtP2NormalRf);
            this.panel3.Controls.Add(this.label7);
            this.panel3.Controls.Add(this.label8);
            this.panel3.Controls.Add(this.rbSensitiveP2);
            this.panel3.Controls.Add(this.rbNormalP2);
            this.panel3.Controls.Add(this.rbAutoP2);
            this.panel3.Controls.Add(this.label9);
            this.panel3.Location = new System.Drawing.Point(9, 212);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(321, 184);
            this.panel3.Visible = false;
            // 
            // bpnP2SettingsApply
            // 
            this.bpnP2SettingsApply.Location = new System.Drawing.Point(204, 125);
            this.bpnP2SettingsApply.Name = "bpnP2SettingsApply";
            this.bpnP2SettingsApply.Size = new System.Drawing.Size(100, 34);
            this.bpnP2SettingsApply.TabIndex = 12;
            this.bpnP2SettingsApply.Text = "Apply";
            this.bpnP2SettingsApply.Click += new System.EventHandler(this.bpnP2SettingsApply_Click);
            // 
            // txtP2SensitiveRF
            // 
            this.txtP2SensitiveRF.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.txtP2SensitiveRF.Location = new System.Drawing.Point(204, 75);
            this.txtP2SensitiveRF.Name = "txtP2SensitiveRF";
            this.txtP2SensitiveRF.Size = new System.Drawing.Size(100, 26);
            this.txtP2SensitiveRF.TabIndex = 8;
            // 
            // txtP2NormalRf
            // 
            this.txtP2NormalRf.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.txtP2NormalRf.Location = new System.Drawing.Point(204, 36);
            this.txtP2NormalRf.Name = "txtP2NormalRf";
            this.txtP2NormalRf.Size = new System.Drawing.Size(100, 26);
            this.txtP2NormalRf.TabIndex = 7;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(111, 81);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(100, 20);
            this.label7.Text = "Sensitive (dB)";
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(111, 42);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(100, 20);
            this.label8.Text = "Normal (dB)";
            // 
            // rbSensitiveP2
            // 
            this.rbSensitiveP2.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.rbSensitiveP2.Location = new System.Drawing.Point(3, 115);
            this.rbSensitiveP2.Name = "rbSensitiveP2";
            this.rbSensitiveP2.Size = new System.Drawing.Size(100, 25);
            this.rbSensitiveP2.TabIndex = 4;
            this.rbSensitiveP2.Text = "Sensitive";
            this.rbSensitiveP2.CheckedChanged += new System.EventHandler(this.rbSensitiveP2_CheckedChanged);
            // 
            // rbNormalP2
            // 
            this.rbNormalP2.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.rbNormalP2.Location = new System.Drawing.Point(5, 76);
            this.rbNormalP2.Name = "rbNormalP2";
            this.rbNormalP2.Size = new System.Drawing.Size(100, 25);
            this.rbNormalP2.TabIndex = 3;
            this.rbNormalP2.Text = "Normal";
            this.rbNormalP2.CheckedChanged += new System.EventHandler(this.rbNormalP2_CheckedChanged);
            // 
            // rbAutoP2
            // 
            this.rbAutoP2.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.rbAutoP2.Location = new System.Drawing.Point(3, 37);
            this.rbAutoP2.Name = "rbAutoP2";
            this.rbAutoP2.Size = new System.Drawing.Size(100, 25);
            this.rbAutoP2.TabIndex = 2;
            this.rbAutoP2.Text = "Auto";
            this.rbAutoP2.CheckedChanged += new System.EventHandler(this.rbAutoP2_CheckedChanged);
            // 
            // label9
            // 
            this.label9.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.label9.Location = new System.Drawing.Point(3, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(233, 20);
            this.label9.Text = "Gain Thresholds (Port 2):";
            this.label9.ParentChanged += new System.EventHandler(this.label9_ParentChanged);
            // 
            // Threshold1_panel
            // 
            this.Threshold1_panel.Controls.Add(this.btnP1SettingApply);
            this.Threshold1_panel.Controls.Add(this.txtP1SensitiveRF);
            this.Threshold1_panel.Controls.Add(this.txtP1NormalRF);
            this.Threshold1_panel.Controls.Add(this.label6);
            this.Threshold1_panel.Controls.Add(this.label5);
            this.Threshold1_panel.Controls.Add(this.rbSensitiveP1);
            this.Threshold1_panel.Controls.Add(this.rbNormalP1);
            this.Threshold1_panel.Controls.Add(this.rbAutoP1);
            this.Threshold1_panel.Controls.Add(this.label4);
            this.Threshold1_panel.Location = new System.Drawing.Point(9, 6);
            this.Threshold1_panel.Name = "Threshold1_panel";
            this.Threshold1_panel.Size = new System.Drawing.Size(321, 184);
            // 
            // btnP1SettingApply
            // 
            this.btnP1SettingApply.Location = new System.Drawing.Point(204, 138);
            this.btnP1SettingApply.Name = "btnP1SettingApply";
            this.btnP1SettingApply.Size = new System.Drawing.Size(100, 34);
            this.btnP1SettingApply.TabIndex = 12;
            this.btnP1SettingApply.Text = "Apply";
            this.btnP1SettingApply.Click += new System.EventHandler(this.btnP1SettingApply_Click);
            // 
            // txtP1SensitiveRF
            // 
            this.txtP1SensitiveRF.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.txtP1SensitiveRF.Location = new System.Drawing.Point(204, 75);
            this.txtP1SensitiveRF.Name = "txtP1SensitiveRF";
            this.txtP1SensitiveRF.Size = new System.Drawing.Size(100, 26);
            this.txtP1SensitiveRF.TabIndex = 8;
            // 
            // txtP1NormalRF
            // 
            this.txtP1NormalRF.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.txtP1NormalRF.Location = new System.Drawing.Point(204, 36);
            this.txtP1NormalRF.Name = "txtP1NormalRF";
            this.txtP1NormalRF.Size = new System.Drawing.Size(100, 26);
            this.txtP1NormalRF.TabIndex = 7;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(111, 81);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(100, 20);
            this.label6.Text = "Sensitive (dB)";
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(111, 42);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(100, 20);
            this.label5.Text = "Normal (dB)";
            // 
            // rbSensitiveP1
            // 
            this.rbSensitiveP1.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.rbSensitiveP1.Location = new System.Drawing.Point(3, 115);
            this.rbSensitiveP1.Name = "rbSensitiveP1";
            this.rbSensitiveP1.Size = new System.Drawing.Size(100, 25);
            this.rbSensitiveP1.TabIndex = 4;
            this.rbSensitiveP1.Text = "Sensitive";
            this.rbSensitiveP1.CheckedChanged += new System.EventHandler(this.rbSensitiveP1_CheckedChanged);
            // 
            // rbNormalP1
            // 
            this.rbNormalP1.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.rbNormalP1.Location = new System.Drawing.Point(5, 76);
            this.rbNormalP1.Name = "rbNormalP1";
            this.rbNormalP1.Size = new System.Drawing.Size(100, 25);
            this.rbNormalP1.TabIndex = 3;
            this.rbNormalP1.Text = "Normal";
            this.rbNormalP1.CheckedChanged += new System.EventHandler(this.rbNormalP1_CheckedChanged);
            // 
            // rbAutoP1
            // 
            this.rbAutoP1.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.rbAutoP1.Location = new System.Drawing.Point(3, 37);
            this.rbAutoP1.Name = "rbAutoP1";
            this.rbAutoP1.Size = new System.Drawing.Size(100, 25);
            this.rbAutoP1.TabIndex = 2;
            this.rbAutoP1.Text = "Auto";
            this.rbAutoP1.CheckedChanged += new System.EventHandler(this.rbAutoP1_CheckedChanged);
            // 
            // label4
            // 
            this.label4.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.label4.Location = new System.Drawing.Point(5, 3);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(233, 20);
            this.label4.Text = "Gain Thresholds :";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnSetAttenP2);
            this.panel1.Controls.Add(this.textBox2);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.txtP2Atten);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Location = new System.Drawing.Point(336, 196);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(166, 200);
            this.panel1.Visible = false;
            // 
            // btnSetAttenP2
            // 
            this.btnSetAttenP2.Location = new System.Drawing.Point(41, 146);
            this.btnSetAttenP2.Name = "btnSetAttenP2";
            this.btnSetAttenP2.Size = new System.Drawing.Size(77, 34);
            this.btnSetAttenP2.TabIndex = 36;
            this.btnSetAttenP2.Text = "Set Atten";
            // 
            // textBox2
            // 
            this.textBox2.Location = new System.Drawing.Point(95, 100);
            this.textBox2.Name = "textBox2";
            this.textBox2.Size = new System.Drawing.Size(37, 23);
            this.textBox2.TabIndex = 34;
            this.textBox2.Text = "31.0";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(18, 100);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(85, 32);
            this.label1.Text = "B2 Atten (dB)";
            // 
            // txtP2Atten
            // 
            this.txtP2Atten.Location = new System.Drawing.Point(95, 41);
            this.txtP2Atten.Name = "txtP2Atten";
            this.txtP2Atten.Size = new System.Drawing.Size(37, 23);
            this.txtP2Atten.TabIndex = 31;
            this.txtP2Atten.Text = "31.0";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(18, 41);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(85, 32);
            this.label2.Text = "P2 Atten (dB)";
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.label3.Location = new System.Drawing.Point(3, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(100, 20);
            this.label3.Text = "Port 2";
            // 
            // attenuation_panel
            // 
            this.attenuation_panel.Controls.Add(this.btnSetAttenLevel);
            this.attenuation_panel.Controls.Add(this.textBox1);
            this.attenuation_panel.Controls.Add(this.lblB1B2Atten);
            this.attenuation_panel.Controls.Add(this.txtAttenuationA);
            this.attenuation_panel.Controls.Add(this.lblP1Atten);
            this.attenuation_panel.Controls.Add(this.label_P1);
            this.attenuation_panel.Location = new System.Drawing.Point(339, 6);
            this.attenuation_panel.Name = "attenuation_panel";
            this.attenuation_panel.Size = new System.Drawing.Size(166, 187);
            this.attenuation_panel.Visible = false;
            // 
            // btnSetAttenLevel
            // 
            this.btnSetAttenLevel.Location = new System.Drawing.Point(41, 146);
            this.btnSetAttenLevel.Name = "btnSetAttenLevel";
            this.btnSetAttenLevel.Size = new System.Drawing.Size(77, 34);
            this.btnSetAttenLevel.TabIndex = 36;
            this.btnSetAttenLevel.Text = "Set Atten";
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(95, 100);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(37, 23);
            this.textBox1.TabIndex = 34;
            this.textBox1.Text = "31.0";
            // 
            // lblB1B2Atten
            // 
            this.lblB1B2Atten.Location = new System.Drawing.Point(18, 100);
            this.lblB1B2Atten.Name = "lblB1B2Atten";
            this.lblB1B2Atten.Size = new System.Drawing.Size(85, 32);
            this.lblB1B2Atten.Text = "B1 Atten (dB)";
            // 
            // txtAttenuationA
            // 
            this.txtAttenuationA.Location = new System.Drawing.Point(95, 41);
            this.txtAttenuationA.Name = "txtAttenuationA";
            this.txtAttenuationA.Size = new System.Drawing.Size(37, 23);
            this.txtAttenuationA.TabIndex = 31;
            this.txtAttenuationA.Text = "31.0";
            // 
            // lblP1Atten
            // 
            this.lblP1Atten.Location = new System.Drawing.Point(18, 41);
            this.lblP1Atten.Name = "lblP1Atten";
            this.lblP1Atten.Size = new System.Drawing.Size(85, 32);
            this.lblP1Atten.Text = "P1 Atten (dB)";
            // 
            // label_P1
            // 
            this.label_P1.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.label_P1.Location = new System.Drawing.Point(3, 0);
            this.label_P1.Name = "label_P1";
            this.label_P1.Size = new System.Drawing.Size(100, 20);
            this.label_P1.Text = "Port 1";
            // 
            // panel2
            // 
            this.panel2.Location = new System.Drawing.Point(9, 6);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(321, 184);
            // 
            // IFGainDiagnosticsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.ControlBox = false;
            this.Controls.Add(this.KeysPanel);
            this.Controls.Add(this.PrimaryKeysPanel);
            this.Controls.Add(this.MenusPanel);
            this.Controls.Add(this.Title);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.Name = "IFGainDiagnosticsForm";
            this.Text = "IFGainDiagnostics";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.IFGainDiagnosticsKeyDown);
            this.Load += new System.EventHandler(this.IFGainDiagnosticsForm_Load);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.IFGainDiagnosticsKeyPress);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.IFGainDiagnosticsClosing);
            this.KeysPanel.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.Threshold1_panel.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.attenuation_panel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private EvreRex.TransparentControls.TLabel Title;
        private EvreRex.TransparentControls.TPanel MenusPanel;
        private EvreRex.TransparentControls.TPanel PrimaryKeysPanel;
        private EvreRex.TransparentControls.TPanel KeysPanel;
        private System.Windows.Forms.Panel attenuation_panel;
        private System.Windows.Forms.TextBox txtAttenuationA;
        private System.Windows.Forms.Label lblP1Atten;
        private System.Windows.Forms.Label label_P1;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Label lblB1B2Atten;
        private System.Windows.Forms.Button btnSetAttenLevel;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnSetAttenP2;
        private System.Windows.Forms.TextBox textBox2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtP2Atten;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Panel Threshold1_panel;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.RadioButton rbNormalP1;
        private System.Windows.Forms.RadioButton rbAutoP1;
        private System.Windows.Forms.TextBox txtP1NormalRF;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtP1SensitiveRF;
        private System.Windows.Forms.RadioButton rbSensitiveP1;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.TextBox txtP2SensitiveRF;
        private System.Windows.Forms.TextBox txtP2NormalRf;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.RadioButton rbSensitiveP2;
        private System.Windows.Forms.RadioButton rbNormalP2;
        private System.Windows.Forms.RadioButton rbAutoP2;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Button btnP1SettingApply;
        private System.Windows.Forms.Button bpnP2SettingsApply;
        private System.Windows.Forms.Panel panel2;
    }
}
