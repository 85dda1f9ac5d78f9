using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using SonicHWLib;
using SonicHWLib.Sonic_RFVna;
using SonicHWLib.SonicVnaCommon;

namespace SonicControlPanelCE
{
    public partial class frmDebug : System.Windows.Forms.Form
    {
        /// <summary>
        /// The main board EEPROM test writes and reads 8 pages of PAGE_SIZE bytes.
        /// </summary>
        private const int PAGE_SIZE = 64;
        private const int MAX_SIZE_OF_EEPROM = 8 * PAGE_SIZE;

        /// <summary>
        /// Green marks a control register bit that is set.
        /// </summary>
        private static readonly Color BitSetColor = Color.FromArgb(0, 192, 0);

        private ushort m_busType;
        private ISonicHW SonicHW;
        private IHwPowerMonitor PowerMon;

        /// <summary>
        /// While true, the voltage monitor readings are read again every txtVMONUpdateRate ms.
        /// </summary>
        private bool bVmonEnable;
        private Timer vmonTimer;

        #region Windows CE Native Code
        [DllImport("coredll.dll")]
        static extern IntPtr GetCapture();

        [DllImport("coredll.dll")]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("coredll.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);
        #endregion

        public frmDebug(ushort BusType)
        {
            this.InitializeComponent();
            this.m_busType = BusType;
            this.SonicHW = SonicHWLibFactory.GetSonicHwInterface();
            this.PowerMon = SonicHWLibFactory.GetHwPowerMonitorInterface();
            this.vmonTimer = new Timer(this.components);
            this.vmonTimer.Tick += new EventHandler(this.vmonTimer_Tick);
            this.InitializeListView();
        }

        /// <summary>
        /// Shows the debug values of the current frequency and lists the keypad LED settings.
        /// </summary>
        private void frmDebug_Load(object sender, EventArgs e)
        {
            DebugData.GetDebugData(ref this.SonicHW);
            this.DisplayParameters();

            KeypadLEDBacklightValues[] ledValues = {KeypadLEDBacklightValues.AllOff,
                KeypadLEDBacklightValues.Power_On__Charge_Off,
                KeypadLEDBacklightValues.Power_Blink__Charge_Off,
                KeypadLEDBacklightValues.Power_Off__Charge_Yellow,
                KeypadLEDBacklightValues.Power_Off__Charge_Green,
                KeypadLEDBacklightValues.Power_On__Charge_Yellow,
                KeypadLEDBacklightValues.Power_On__Charge_Green,
                KeypadLEDBacklightValues.Power_Blink__Charge_Yellow,
                KeypadLEDBacklightValues.Power_Blink__Charge_Green};
            List<LED_ControlBytes> ledSettings = new List<LED_ControlBytes>();
            foreach (KeypadLEDBacklightValues ledValue in ledValues)
            {
                ledSettings.Add(new LED_ControlBytes(ledValue.ToString(), ((int)ledValue).ToString("X2")));
            }
            // Disabled while the list is bound, so binding sends no LED setting.
            this.listBox1.Enabled = false;
            this.listBox1.DataSource = ledSettings;
            this.listBox1.ValueMember = "SettingValue";
            this.listBox1.Enabled = true;
        }

        private void frmDebug_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.bVmonEnable = false;
            this.vmonTimer.Enabled = false;
        }

        /// <summary>
        /// Shows what DebugData read: the synthesizer settings of the frequency in the frequency
        /// list, the SRC, LO, FREF and VR programming words as hex (the PLL register editor edits
        /// them), the presteer DACs, and each control register bit green when set.
        /// </summary>
        private unsafe void DisplayParameters()
        {
            this.listViewFrequencyInfo.Items.Clear();
            object frequencyValues = DebugData.DebugFrequencyValues;
            foreach (FieldInfo field in typeof(DebugFrequencyStruct).GetFields())
            {
                AddToListview(this.listViewFrequencyInfo, field.Name, field.GetValue(frequencyValues).ToString());
            }

            string src = "", lo = "", fref = "", vr = "";
            for (int i = 0; i < 6; i++)
            {
                src += DebugData.DebugParameterValuesSonic.SRCProgrammingData[i].ToString("X8") + " ";
                lo += DebugData.DebugParameterValuesSonic.LOProgrammingData[i].ToString("X8") + " ";
                fref += DebugData.DebugParameterValuesSonic.FREFProgrammingData[i].ToString("X8") + " ";
            }
            for (int i = 0; i < 8; i++)
            {
                vr += DebugData.DebugParameterValuesSonic.VRProgrammingData[i].ToString("X8") + " ";
            }
            this.lvProgrammingInfo.Items.Clear();
            AddToListview(this.lvProgrammingInfo, "SRC", src.Trim());
            AddToListview(this.lvProgrammingInfo, "LO", lo.Trim());
            AddToListview(this.lvProgrammingInfo, "FREF", fref.Trim());
            AddToListview(this.lvProgrammingInfo, "VR", vr.Trim());

            this.txtFOSDac.Text = DebugData.DebugParameterValuesSonic.FOSPresteerDAC.ToString();
            this.txtFREFDac.Text = DebugData.DebugParameterValuesSonic.FREFPresteerDAC.ToString();

            UInt32[] registers = { DebugData.DebugParameterValuesSonic.VNA1ControlRegister,
                DebugData.DebugParameterValuesSonic.VNA2ControlRegister,
                DebugData.DebugParameterValuesSonic.OptionControlRegister };
            foreach (Control control in this.pnlControlBits.Controls)
            {
                LinkLabel bitLabel = control as LinkLabel;
                if (bitLabel != null)
                {
                    int bit = Convert.ToInt32(bitLabel.Tag);
                    bool set = ((registers[bit / 32] >> (bit % 32)) & 1) != 0;
                    bitLabel.ForeColor = set ? BitSetColor : Color.Black;
                    bitLabel.LinkColor = bitLabel.ForeColor;
                }
            }
        }

        /// <summary>
        /// Tunes the hardware to the frequency in textStartFrequency (MHz), a sweep of one point,
        /// and shows the debug values it programmed for it.
        /// </summary>
        private void SetSingleFrequency()
        {
            double frequency;
            try
            {
                frequency = Convert.ToDouble(this.textStartFrequency.Text) * 1000000.0;
            }
            catch (FormatException)
            {
                MessageBox.Show("Please re-enter value correctly", "Invalid Entry");
                return;
            }
            SweepConfigStruct config = new SweepConfigStruct();
            config.baseConfig.StartFrequency = frequency;
            config.baseConfig.StopFrequency = frequency;
            config.baseConfig.NumberOfPoints = 1;
            config.baseConfig.SamplesPerPoint = 1;
            config.SweepType = 1;
            this.SonicHW.WriteConfiguration(config);
            this.SonicHW.SetSingleFrequency();
            DebugData.GetDebugData(ref this.SonicHW);
            this.DisplayParameters();
        }

        /// <summary>
        /// Lists the voltage monitor readings and, while the monitor is enabled, reads them again
        /// after the update rate.
        /// </summary>
        private void VMonUpdate()
        {
            List<clsADCMonItem> readings = new List<clsADCMonItem>();
            if (this.SonicHW.GetVoltageMonitorReadings(ref readings))
            {
                this.listView1.Items.Clear();
                foreach (clsADCMonItem reading in readings)
                {
                    AddToListview(this.listView1, reading.Description, reading.Reading);
                }
            }
            if (this.bVmonEnable)
            {
                this.vmonTimer.Interval = Convert.ToInt32(this.txtVMONUpdateRate.Text);
                this.vmonTimer.Enabled = true;
            }
        }

        private void vmonTimer_Tick(object sender, EventArgs e)
        {
            this.vmonTimer.Enabled = false;
            if (this.bVmonEnable)
            {
                this.VMonUpdate();
            }
        }
    }
}
