using System;
using System.Drawing;
using System.Windows.Forms;

namespace SonicControlPanelCE
{
    /// <summary>
    /// The controls of the debug window, laid out plainly: the frequency information list (with
    /// the text dump shown over it) on the left, and the tabs of the debug functions on the right.
    /// </summary>
    public partial class frmDebug : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components = null;
        private ListView listViewFrequencyInfo;
        private TextBox txtEepromDump;
        private TabControl Debug2;

        // PLL
        private TextBox textStartFrequency;
        private ListView lvProgrammingInfo;
        private TextBox txtFOSDac;
        private TextBox txtFREFDac;
        private Panel pnlControlBits;

        // Memory
        private TextBox txtOffsetMemoryAddress;
        private TextBox txtMemoryValue;
        private RadioButton rb16BitReadWrite;
        private RadioButton rb32BitReadWrite;

        // Monitors
        private CheckBox chkEnableVMON;
        private TextBox txtVMONUpdateRate;
        private ListView listView1;
        private TextBox txtTemperature;
        private TextBox tb_PMReading;
        private TextBox tb_Praw;
        private TextBox tb_temperature;
        private CheckBox chkLoopPMmeasurement;
        private CheckBox chkPausePowerMonitorService;

        // Detector
        private TextBox tb_Freq;
        private TextBox tb_Freq1;
        private TextBox tbFreq2;
        private TextBox tb_Intercept;
        private TextBox tbPActual;
        private TextBox tb_PInterp1;
        private TextBox tb_PInterp2;
        private TextBox tb_PMeas;
        private TextBox tb_Slope;
        private TextBox Test_tb;
        private TextBox textBox1;

        // EEPROM
        private TextBox txtEepromModelNum;
        private TextBox txtOptSN;
        private TextBox txtOptBrdID;
        private TextBox txtUsbSerialNumber;

        // Keypad and LCD
        private Button btnLedTest;
        private ListBox listBox1;
        private CheckBox chkLedBacklightEnable;
        private TextBox txtLedBacklightPWMValue;
        private TextBox txtKeypadRev;
        private NumericUpDown upDnLcdBrightness;

        // System
        private TextBox txtDatFilePath;
        private Label mount_label;
        private Label unmount_label;
        private Label erase_label;
        private Label f_erase_label;
        private TextBox txtShutdownDelay;
        private CheckBox optSuspendOS;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.SuspendLayout();

            this.listViewFrequencyInfo = new ListView();
            this.listViewFrequencyInfo.Location = new Point(5, 5);
            this.listViewFrequencyInfo.Name = "listViewFrequencyInfo";
            this.listViewFrequencyInfo.Size = new Size(330, 445);
            this.listViewFrequencyInfo.View = View.Details;
            this.listViewFrequencyInfo.FullRowSelect = true;
            this.listViewFrequencyInfo.Columns.Add("Item", 130, HorizontalAlignment.Left);
            this.listViewFrequencyInfo.Columns.Add("Value", 180, HorizontalAlignment.Left);

            this.txtEepromDump = new TextBox();
            this.txtEepromDump.Location = this.listViewFrequencyInfo.Location;
            this.txtEepromDump.Multiline = true;
            this.txtEepromDump.Name = "txtEepromDump";
            this.txtEepromDump.ReadOnly = true;
            this.txtEepromDump.ScrollBars = ScrollBars.Both;
            this.txtEepromDump.Size = this.listViewFrequencyInfo.Size;
            this.txtEepromDump.Visible = false;

            this.Debug2 = new TabControl();
            this.Debug2.Location = new Point(340, 5);
            this.Debug2.Name = "Debug2";
            this.Debug2.Size = new Size(455, 445);
            this.Debug2.SelectedIndexChanged += new EventHandler(this.Debug2_SelectedIndexChanged);

            // PLL: single frequency, programming words, DACs and control register bits.
            TabPage pll = this.AddPage("PLL");
            this.AddLabel(pll, "Frequency (MHz):", 5, 8);
            this.textStartFrequency = this.AddTextBox(pll, "textStartFrequency", 125, 5, 100);
            this.textStartFrequency.KeyPress += new KeyPressEventHandler(this.textStartFrequency_KeyPress);
            this.textStartFrequency.KeyDown += new KeyEventHandler(this.textStartFrequency_KeyDown);
            this.AddButton(pll, "Refresh", 235, 3, 90, this.btnRefreshCtrlBits_Click);
            this.lvProgrammingInfo = new ListView();
            this.lvProgrammingInfo.Location = new Point(5, 32);
            this.lvProgrammingInfo.Name = "lvProgrammingInfo";
            this.lvProgrammingInfo.Size = new Size(435, 100);
            this.lvProgrammingInfo.View = View.Details;
            this.lvProgrammingInfo.FullRowSelect = true;
            this.lvProgrammingInfo.Columns.Add("PLL", 60, HorizontalAlignment.Left);
            this.lvProgrammingInfo.Columns.Add("Registers", 370, HorizontalAlignment.Left);
            this.lvProgrammingInfo.SelectedIndexChanged += new EventHandler(this.lvProgrammingInfo_SelectedIndexChanged);
            pll.Controls.Add(this.lvProgrammingInfo);
            this.AddLabel(pll, "FOS DAC:", 5, 142);
            this.txtFOSDac = this.AddTextBox(pll, "txtFOSDac", 80, 139, 70);
            this.txtFOSDac.Validating += new System.ComponentModel.CancelEventHandler(this.txtFOSDac_Validating);
            this.AddLabel(pll, "FREF DAC:", 170, 142);
            this.txtFREFDac = this.AddTextBox(pll, "txtFREFDac", 250, 139, 70);
            this.txtFREFDac.Validating += new System.ComponentModel.CancelEventHandler(this.txtFREFDac_Validating);
            this.pnlControlBits = new Panel();
            this.pnlControlBits.Location = new Point(5, 168);
            this.pnlControlBits.Name = "pnlControlBits";
            this.pnlControlBits.Size = new Size(435, 240);
            string[] registers = { "VNA1", "VNA2", "Option" };
            for (int bit = 0; bit < 96; bit++)
            {
                int row = bit / 16;
                if ((bit % 16) == 0)
                {
                    this.AddLabel(this.pnlControlBits, registers[bit / 32] + " " + (bit % 32) + "-" + ((bit % 32) + 15), 0, (row * 36) + 4);
                }
                LinkLabel bitLabel = new LinkLabel();
                bitLabel.Location = new Point(5 + ((bit % 16) * 26), (row * 36) + 20);
                bitLabel.Name = "lblBit" + bit;
                bitLabel.Size = new Size(24, 14);
                bitLabel.Tag = bit;
                bitLabel.Text = (bit % 32).ToString();
                bitLabel.Click += new EventHandler(this.ControlReg_Click);
                this.pnlControlBits.Controls.Add(bitLabel);
            }
            pll.Controls.Add(this.pnlControlBits);

            // Memory: read and write the debug memory.
            TabPage memory = this.AddPage("Memory");
            this.AddLabel(memory, "Offset (hex):", 5, 8);
            this.txtOffsetMemoryAddress = this.AddTextBox(memory, "txtOffsetMemoryAddress", 110, 5, 100);
            this.txtOffsetMemoryAddress.Text = "0";
            this.txtOffsetMemoryAddress.Validating += new System.ComponentModel.CancelEventHandler(this.txtOffsetMemoryAddress_Validating);
            this.AddLabel(memory, "Value (hex):", 5, 38);
            this.txtMemoryValue = this.AddTextBox(memory, "txtMemoryValue", 110, 35, 100);
            this.txtMemoryValue.Text = "0";
            this.txtMemoryValue.Validating += new System.ComponentModel.CancelEventHandler(this.txtMemoryValue_Validating);
            this.rb16BitReadWrite = new RadioButton();
            this.rb16BitReadWrite.Checked = true;
            this.rb16BitReadWrite.Location = new Point(5, 65);
            this.rb16BitReadWrite.Name = "rb16BitReadWrite";
            this.rb16BitReadWrite.Size = new Size(80, 20);
            this.rb16BitReadWrite.Text = "16 bit";
            memory.Controls.Add(this.rb16BitReadWrite);
            this.rb32BitReadWrite = new RadioButton();
            this.rb32BitReadWrite.Location = new Point(90, 65);
            this.rb32BitReadWrite.Name = "rb32BitReadWrite";
            this.rb32BitReadWrite.Size = new Size(80, 20);
            this.rb32BitReadWrite.Text = "32 bit";
            memory.Controls.Add(this.rb32BitReadWrite);
            this.AddButton(memory, "Read", 5, 92, 90, this.btnReadMemory_Click);
            this.AddButton(memory, "Write", 105, 92, 90, this.btnWriteMemory_Click);

            // Monitors: voltages, temperatures, power monitor.
            TabPage monitors = this.AddPage("Monitors");
            this.chkEnableVMON = this.AddCheckBox(monitors, "chkEnableVMON", "Voltage monitor, every (ms):", 5, 5, 200);
            this.chkEnableVMON.CheckedChanged += new EventHandler(this.chkEnableVMON_CheckStateChanged);
            this.txtVMONUpdateRate = this.AddTextBox(monitors, "txtVMONUpdateRate", 210, 5, 70);
            this.txtVMONUpdateRate.Text = "1000";
            this.txtVMONUpdateRate.Validating += new System.ComponentModel.CancelEventHandler(this.txtVMONUpdateRate_Validating);
            this.listView1 = new ListView();
            this.listView1.Location = new Point(5, 32);
            this.listView1.Name = "listView1";
            this.listView1.Size = new Size(435, 140);
            this.listView1.View = View.Details;
            monitors.Controls.Add(this.listView1);
            this.AddButton(monitors, "Temperature", 5, 180, 120, this.btnTemperature_Click);
            this.txtTemperature = this.AddTextBox(monitors, "txtTemperature", 135, 185, 100);
            this.AddButton(monitors, "PM Reading", 5, 218, 120, this.btnPmReading_Click);
            this.tb_PMReading = this.AddTextBox(monitors, "tb_PMReading", 135, 223, 100);
            this.tb_Praw = this.AddTextBox(monitors, "tb_Praw", 245, 223, 100);
            this.AddButton(monitors, "PM Temperature", 5, 256, 120, this.btnPmTempReading_Click);
            this.tb_temperature = this.AddTextBox(monitors, "tb_temperature", 135, 261, 100);
            this.AddButton(monitors, "PM Loop", 5, 294, 120, this.btnPowerMonitorLoop_Click);
            this.chkLoopPMmeasurement = this.AddCheckBox(monitors, "chkLoopPMmeasurement", "Loop", 135, 299, 80);
            this.chkPausePowerMonitorService = this.AddCheckBox(monitors, "chkPausePowerMonitorService", "Pause power monitor service", 5, 336, 250);
            this.chkPausePowerMonitorService.CheckedChanged += new EventHandler(this.chkPausePowerMonitorService_CheckStateChanged);

            // Detector: option board power detector and its calibration.
            TabPage detector = this.AddPage("Detector");
            this.AddLabel(detector, "Freq (MHz):", 5, 8);
            this.tb_Freq = this.AddTextBox(detector, "tb_Freq", 100, 5, 80);
            this.AddButton(detector, "Calculate", 190, 3, 90, this.btn_DetectorFreqSet_Click);
            this.tb_Freq1 = this.AddLabeledBox(detector, "Freq1", "tb_Freq1", 0);
            this.tbFreq2 = this.AddLabeledBox(detector, "Freq2", "tbFreq2", 1);
            this.tb_Intercept = this.AddLabeledBox(detector, "Intercept", "tb_Intercept", 2);
            this.tbPActual = this.AddLabeledBox(detector, "PActual", "tbPActual", 3);
            this.tb_PInterp1 = this.AddLabeledBox(detector, "PInterp1", "tb_PInterp1", 4);
            this.tb_PInterp2 = this.AddLabeledBox(detector, "PInterp2", "tb_PInterp2", 5);
            this.tb_PMeas = this.AddLabeledBox(detector, "PMeas", "tb_PMeas", 6);
            this.tb_Slope = this.AddLabeledBox(detector, "Slope", "tb_Slope", 7);
            this.AddButton(detector, "Test", 5, 280, 90, this.Test_btn_Click);
            this.Test_tb = this.AddTextBox(detector, "Test_tb", 105, 285, 100);
            this.textBox1 = this.AddTextBox(detector, "textBox1", 215, 285, 100);
            this.AddButton(detector, "Det Cal Read", 5, 318, 105, this.btn_opt_eeprom_rd_Click);
            this.AddButton(detector, "Det Cal Write", 115, 318, 105, this.btn_opt_eeprom_wr_Click);
            this.AddButton(detector, "OSL Cal Read", 225, 318, 105, this.btn_OSLCalrd_Click);
            this.AddButton(detector, "OSL Cal Write", 335, 318, 105, this.btn_OSLCalwr_Click);
            this.AddButton(detector, "Hdr Read", 5, 356, 105, this.Read_debug2_Click);
            this.AddButton(detector, "Hdr Write", 115, 356, 105, this.write_debug2_Click);
            this.AddButton(detector, "Erase Opt", 225, 356, 105, this.btn_EraseOptEEPROM_Click);

            // EEPROM: main board configuration, option board fields, USB serial number.
            TabPage eeprom = this.AddPage("EEPROM");
            this.AddButton(eeprom, "Read EEPROM", 5, 5, 120, this.btn_EEPROMRead_Click);
            this.AddButton(eeprom, "Write EEPROM", 5, 43, 120, this.btn_WriteEEPROM_Click);
            this.AddLabel(eeprom, "Model:", 135, 51);
            this.txtEepromModelNum = this.AddTextBox(eeprom, "txtEepromModelNum", 195, 48, 120);
            this.AddButton(eeprom, "Erase MB", 5, 81, 120, this.btn_EraseMB_Eeprom_Click);
            this.AddButton(eeprom, "Read Opt", 5, 119, 120, this.btnReadOptFields_Click);
            this.AddButton(eeprom, "Write Opt", 5, 157, 120, this.btnWriteOptFields_Click);
            this.AddLabel(eeprom, "Opt S/N:", 135, 127);
            this.txtOptSN = this.AddTextBox(eeprom, "txtOptSN", 195, 124, 120);
            this.AddLabel(eeprom, "Opt ID:", 135, 165);
            this.txtOptBrdID = this.AddTextBox(eeprom, "txtOptBrdID", 195, 162, 120);
            this.AddButton(eeprom, "USB S/N", 5, 195, 120, this.btnSetUsbSerialNumber_Click);
            this.txtUsbSerialNumber = this.AddTextBox(eeprom, "txtUsbSerialNumber", 135, 200, 180);

            // Keypad and LCD: LEDs, backlight, keypad revision, LCD brightness.
            TabPage keypad = this.AddPage("Keypad");
            this.btnLedTest = this.AddButton(keypad, "LED Test", 5, 5, 120, this.btnLedTest_Click);
            this.listBox1 = new ListBox();
            this.listBox1.Location = new Point(135, 5);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new Size(300, 150);
            this.listBox1.SelectedIndexChanged += new EventHandler(this.listBox1_SelectedIndexChanged);
            keypad.Controls.Add(this.listBox1);
            this.chkLedBacklightEnable = this.AddCheckBox(keypad, "chkLedBacklightEnable", "Backlight", 5, 165, 120);
            this.chkLedBacklightEnable.Checked = true;
            this.chkLedBacklightEnable.CheckedChanged += new EventHandler(this.chkLedBacklightEnable_CheckStateChanged);
            this.AddButton(keypad, "Set PWM", 5, 193, 120, this.btnSetKeypadPWMValue_Click);
            this.txtLedBacklightPWMValue = this.AddTextBox(keypad, "txtLedBacklightPWMValue", 135, 198, 80);
            this.txtLedBacklightPWMValue.Text = "128";
            this.txtLedBacklightPWMValue.Validating += new System.ComponentModel.CancelEventHandler(this.txtLedBacklightPWMValue_Validating);
            this.AddButton(keypad, "Keypad Rev", 5, 231, 120, this.btnKeypadRev_Click);
            this.txtKeypadRev = this.AddTextBox(keypad, "txtKeypadRev", 135, 236, 120);
            this.AddLabel(keypad, "LCD brightness:", 5, 277);
            this.upDnLcdBrightness = new NumericUpDown();
            this.upDnLcdBrightness.Location = new Point(135, 274);
            this.upDnLcdBrightness.Maximum = 255;
            this.upDnLcdBrightness.Name = "upDnLcdBrightness";
            this.upDnLcdBrightness.Size = new Size(80, 23);
            this.upDnLcdBrightness.Value = 200;
            this.upDnLcdBrightness.ValueChanged += new EventHandler(this.upDnLcdBrightness_ValueChanged);
            keypad.Controls.Add(this.upDnLcdBrightness);

            // System: FPGA programming, user partition, shutdown.
            TabPage system = this.AddPage("System");
            this.AddButton(system, "Program FPGA", 5, 5, 120, this.btn_ProgramFPGA_Click);
            this.txtDatFilePath = this.AddTextBox(system, "txtDatFilePath", 135, 10, 300);
            this.AddButton(system, "Mount", 5, 43, 120, this.mount_button_Click);
            this.mount_label = this.AddLabel(system, "", 135, 51);
            this.AddButton(system, "Unmount", 5, 81, 120, this.unmount_button_Click);
            this.unmount_label = this.AddLabel(system, "", 135, 89);
            this.AddButton(system, "Erase", 5, 119, 120, this.erase_button_Click);
            this.erase_label = this.AddLabel(system, "", 135, 127);
            this.AddButton(system, "Full Erase", 5, 157, 120, this.f_erase_button_Click);
            this.f_erase_label = this.AddLabel(system, "", 135, 165);
            this.AddButton(system, "Shutdown Delay", 5, 195, 120, this.btnShutdownDelay_Click);
            this.txtShutdownDelay = this.AddTextBox(system, "txtShutdownDelay", 135, 200, 80);
            this.AddButton(system, "Power Off", 5, 233, 120, this.btnPowerOff_Click);
            this.optSuspendOS = this.AddCheckBox(system, "optSuspendOS", "Suspend", 135, 238, 120);
            this.AddButton(system, "Warm Boot", 5, 271, 120, this.btnWarmBootValue_Click);

            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(800, 455);
            this.Controls.Add(this.txtEepromDump);
            this.Controls.Add(this.listViewFrequencyInfo);
            this.Controls.Add(this.Debug2);
            this.Name = "frmDebug";
            this.Text = "Debug";
            this.Load += new EventHandler(this.frmDebug_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmDebug_Closing);
            this.ResumeLayout(false);
        }

        private TabPage AddPage(string text)
        {
            TabPage page = new TabPage(text);
            this.Debug2.TabPages.Add(page);
            return page;
        }

        private Label AddLabel(Control parent, string text, int x, int y)
        {
            Label label = new Label();
            label.AutoSize = true;
            label.Location = new Point(x, y);
            label.Text = text;
            parent.Controls.Add(label);
            return label;
        }

        private TextBox AddTextBox(Control parent, string name, int x, int y, int width)
        {
            TextBox box = new TextBox();
            box.Location = new Point(x, y);
            box.Name = name;
            box.Size = new Size(width, 23);
            parent.Controls.Add(box);
            return box;
        }

        private TextBox AddLabeledBox(Control parent, string text, string name, int row)
        {
            this.AddLabel(parent, text + ":", 5, 41 + (row * 29));
            return this.AddTextBox(parent, name, 100, 38 + (row * 29), 150);
        }

        private CheckBox AddCheckBox(Control parent, string name, string text, int x, int y, int width)
        {
            CheckBox box = new CheckBox();
            box.Location = new Point(x, y);
            box.Name = name;
            box.Size = new Size(width, 22);
            box.Text = text;
            parent.Controls.Add(box);
            return box;
        }

        private Button AddButton(Control parent, string text, int x, int y, int width, EventHandler click)
        {
            Button button = new Button();
            button.Location = new Point(x, y);
            button.Size = new Size(width, 32);
            button.Text = text;
            button.Click += click;
            parent.Controls.Add(button);
            return button;
        }
    }
}
