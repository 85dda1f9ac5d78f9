/*
 * Main control panel form for the Sonic hardware. On load it picks the instrument through
 * SonicHWLibFactory, connects, and prepares power calibration. It then starts a timer that polls
 * until the board stops being busy and shows its version numbers and board ID. A background thread
 * copies the mouse position into a label until it is stopped. The Sweep and Debug buttons each
 * open a dialog that is created once, reused and given the chosen bus type; on the KittyHawk
 * driver the Debug button offers an OS reboot instead. Closing shuts the child dialogs down before
 * closing the hardware connection.
 */
namespace SonicControlPanelCE
{
    using SonicHWLib;
    using SonicVnaCommon = SonicHWLib.SonicVnaCommon;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Threading;
    using System.Windows.Forms;

    public class frmMain : Form
    {
        /// <summary>
        /// Loop flag for CursorMonitorThread: 1 keeps it running, and any other value makes it exit
        /// at its next check. It is static, so every frmMain instance shares it.
        /// </summary>
        private static int monitorCursor;
        private static bool m_bIsUSB;
        /// <summary>
        /// Set in frmMain_Load from SONIC_BUS_TYPES and handed to the sweep and debug dialogs when
        /// they are first created.
        /// </summary>
        private ushort m_busType;

        private System.ComponentModel.IContainer components = null;
        private Label lblBoardID;
        private Label lblMousePosition;
        private frmDebug myFormDebug;
        private frmSweep myFormSweep;
        /// <summary>
        /// Same values as SONIC_BUS_TYPES, which frmMain_Load uses when setting m_busType.
        /// </summary>
        public const ushort TYPE_USB_BUS = 1;
        public const ushort TYPE_FPGA_BUS = 2;

        private Label label2;
        private Label label1;
        private Button btnSweep;
        private Button btnDebug;
        private Label labelStatus;
        private Label labelRainbowVersion;
        private Label labelUSBVersion;
        private Thread cursorPositionThread;
        private IHwPowerMonitor PowerMon;
        private Label label3;
        private ISonicHWSystem _sonicHwSystem;
        private ISonicHW SonicHW;
        private System.Windows.Forms.Timer timer1;

        public frmMain()
        {
            this.InitializeComponent();
        }

        private void AbortCursorThread()
        {
            // Clearing the flag first lets the loop end on its own at its next check; Abort then
            // ends the thread even if it is blocked in Invoke or Sleep.
            monitorCursor = 0;
            if (this.cursorPositionThread != null)
            {
                this.cursorPositionThread.Abort();
            }
        }

        private void btnDebug_Click(object sender, EventArgs e)
        {
            // The text is "Restart" only after frmMain_Load chose the KittyHawk driver, which is
            // also the only branch that assigns PowerMon.
            if (this.btnDebug.Text == "Restart")
            {
                MessageBoxIcon icon = MessageBoxIcon.Hand;
                // Default button is No, so pressing Enter does not reboot.
                MessageBoxDefaultButton button1 = MessageBoxDefaultButton.Button2;
                if (MessageBox.Show("Restart the OS?", "Restart?", MessageBoxButtons.YesNo, icon, button1) == DialogResult.Yes)
                {
                    this.PowerMon.TriggerOSShutdown(OS_ShutdownExtent.msdFullReboot);
                }
            }
            else
            {
                // Created once and reused on later clicks, so its state persists between openings;
                // frmMain_Closing shuts it down and disposes it.
                if (this.myFormDebug == null)
                {
                    this.myFormDebug = new frmDebug(this.m_busType);
                }
                // The cursor thread is stopped before this form is hidden and is started only in
                // frmMain_Load, so the mouse label is not updated after the dialog returns.
                this.AbortCursorThread();
                base.Visible = false;
                // ShowDialog blocks here until the debug dialog closes.
                this.myFormDebug.ShowDialog();
                Thread.Sleep(100);
                base.Visible = true;
            }
        }

        private void btnSweep_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.myFormSweep == null)
                {
                    this.myFormSweep = new frmSweep(this.m_busType);
                }
                // Disabled for the duration of the modal sweep dialog and re-enabled after it
                // returns.
                this.btnSweep.Enabled = false;
                this.AbortCursorThread();
                base.Visible = false;
                this.myFormSweep.ShowDialog();
                Thread.Sleep(100);
                base.Visible = true;
                this.btnSweep.Enabled = true;
            }
            catch (Exception exception1)
            {
                // Message, inner exception and stack trace are joined with CRLF breaks; a null
                // InnerException contributes nothing between its breaks.
                object[] textArray1 = new object[] { exception1.Message, "\r\n", exception1.InnerException, "\r\n", exception1.StackTrace };
                MessageBox.Show(string.Concat(textArray1), "frmMain:btnSweep Exception");
            }
        }

        private void CursorMonitorThread()
        {
            // Polls about every millisecond while monitorCursor is 1.
            for (; monitorCursor == 1; Thread.Sleep(1))
            {
                Point mousePosition = Control.MousePosition;
                // Invoke marshals the update onto the UI thread, because Windows Forms controls
                // may only be touched from the thread that created them, and it blocks until
                // UpdateText has run. Example: a pointer at (30, 85) yields "X: 30    Y: 85".
                lblMousePosition.Invoke(new UpdateTextCallback(this.UpdateText), new object[] { "X: " + mousePosition.X + "    Y: " + mousePosition.Y });
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void frmMain_Closing(object sender, CancelEventArgs e)
        {
            // Order matters: the cursor thread and both child dialogs are shut down first, and the
            // hardware connection is closed last.
            this.AbortCursorThread();
            if (this.myFormSweep != null)
            {
                this.myFormSweep.Shutdown();
                this.myFormSweep.Dispose();
                this.myFormSweep = null;
            }
            if (this.myFormDebug != null)
            {
                this.myFormDebug.Shutdown();
                this.myFormDebug.Dispose();
                this.myFormDebug = null;
            }
            this.SonicHW.CloseConnection();
        }

        private void frmMain_Load(object sender, EventArgs e)
        {
            Rectangle bounds = Screen.PrimaryScreen.Bounds;
            // Centers the form horizontally but puts its bottom edge at the screen's vertical
            // middle. Example: a 240x320 screen and a 213x159 form give (120-106, 160-159) = (14,
            // 1).
            base.Location = new Point((bounds.Width / 2) - (base.Width / 2), (bounds.Height / 2) - base.Height);
            
            if (m_bIsUSB)
            {
                label1.Text = "NIOS SW Version:";
                label2.Text = "FPGA Core Version:";
                label3.Text = "Board ID:";
                m_busType = SONIC_BUS_TYPES.TYPE_USB_BUS;
            }
            else
            {   // FPGA direct connection
                // The instrument is set before the factory getters below are called, and it is
                // read again after connecting. KittyHawk also gets a power monitor and turns the
                // Debug button into a reboot button.
                if (Settings.Settings.AppStartupDriver == "KittyHawk")
                {
                    SonicHWLibFactory.InstrumentName = SonicHWLibFactory.InstrumentEnum.KittyHawk;
                    this.PowerMon = SonicHWLibFactory.GetHwPowerMonitorInterface();
                    this.btnDebug.Text = "Restart";
                }
                else
                {
                    SonicHWLibFactory.InstrumentName = SonicHWLibFactory.InstrumentEnum.Sonic;
                }

                this.SonicHW = SonicHWLibFactory.GetSonicHwInterface();
                this._sonicHwSystem = SonicHWLibFactory.GetSonicHwSystemInterface();
                label1.Text = "FPGA Major:";
                label2.Text = "FPGA Minor:";
                label3.Text = "Board ID:";
                
                m_busType = SONIC_BUS_TYPES.TYPE_FPGA_BUS;
            }

            // On failure the timer is stopped and the application is asked to exit; the return
            // keeps the cursor thread from being started.
            if (!this.SonicHW.ConnectToSonic())
            {
                MessageBox.Show("Could not connect to Sonic.");
                this.timer1.Enabled = false;
                Application.Exit();
                return;
            }

            // Initialize power cal data
            SonicHW.InitPowerCalData();

            // ValidatePowerCal runs at this point and reads both ports' calibration stamps; its
            // bool result, not the method, is passed on.
            if (SonicHWLibFactory.InstrumentName == SonicHWLibFactory.InstrumentEnum.KittyHawk)
            {
                _sonicHwSystem.EstablishInterpolationDelegate(ValidatePowerCal());
            }


            this.SonicHW.Port1IsOnLeft = true;
            
            // Enabling the timer starts the busy polling in timer1_Tick. The cursor flag is set
            // before Start so that the thread's first loop check passes.
            this.timer1.Enabled = true;
            this.cursorPositionThread = new Thread(new ThreadStart(this.CursorMonitorThread));
            monitorCursor = 1;
            this.cursorPositionThread.Start();
        }

        private void InitializeComponent()
        {
            this.labelRainbowVersion = new System.Windows.Forms.Label();
            this.labelUSBVersion = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.btnSweep = new System.Windows.Forms.Button();
            this.btnDebug = new System.Windows.Forms.Button();
            this.labelStatus = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer();
            this.label3 = new System.Windows.Forms.Label();
            this.lblBoardID = new System.Windows.Forms.Label();
            this.lblMousePosition = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // labelRainbowVersion
            // 
            this.labelRainbowVersion.Location = new System.Drawing.Point(142, 64);
            this.labelRainbowVersion.Name = "labelRainbowVersion";
            this.labelRainbowVersion.Size = new System.Drawing.Size(57, 14);
            this.labelRainbowVersion.Text = "0";
            this.labelRainbowVersion.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // labelUSBVersion
            // 
            this.labelUSBVersion.Location = new System.Drawing.Point(142, 51);
            this.labelUSBVersion.Name = "labelUSBVersion";
            this.labelUSBVersion.Size = new System.Drawing.Size(57, 14);
            this.labelUSBVersion.Text = "0";
            this.labelUSBVersion.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(13, 64);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(124, 14);
            this.label2.Text = "FPGA Core Version:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(13, 51);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(124, 14);
            this.label1.Text = "NIOS SW Version:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // btnSweep
            // 
            this.btnSweep.Location = new System.Drawing.Point(13, 7);
            this.btnSweep.Name = "btnSweep";
            this.btnSweep.Size = new System.Drawing.Size(79, 41);
            this.btnSweep.TabIndex = 6;
            this.btnSweep.Text = "Sweep";
            this.btnSweep.Click += new System.EventHandler(this.btnSweep_Click);
            // 
            // btnDebug
            // 
            this.btnDebug.Location = new System.Drawing.Point(120, 7);
            this.btnDebug.Name = "btnDebug";
            this.btnDebug.Size = new System.Drawing.Size(79, 41);
            this.btnDebug.TabIndex = 4;
            this.btnDebug.Text = "Debug";
            this.btnDebug.Click += new System.EventHandler(this.btnDebug_Click);
            // 
            // labelStatus
            // 
            this.labelStatus.Location = new System.Drawing.Point(13, 104);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(186, 19);
            this.labelStatus.Text = "Board is busy.  Waiting...";
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(26, 77);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(111, 14);
            this.label3.Text = "Board ID:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblBoardID
            // 
            this.lblBoardID.Location = new System.Drawing.Point(142, 77);
            this.lblBoardID.Name = "lblBoardID";
            this.lblBoardID.Size = new System.Drawing.Size(57, 14);
            this.lblBoardID.Text = "0";
            this.lblBoardID.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblMousePosition
            // 
            this.lblMousePosition.Location = new System.Drawing.Point(16, 134);
            this.lblMousePosition.Name = "lblMousePosition";
            this.lblMousePosition.Size = new System.Drawing.Size(167, 24);
            this.lblMousePosition.Text = "X:     Y:";
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(213, 159);
            this.Controls.Add(this.lblMousePosition);
            this.Controls.Add(this.lblBoardID);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.labelRainbowVersion);
            this.Controls.Add(this.labelUSBVersion);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnSweep);
            this.Controls.Add(this.btnDebug);
            this.MaximizeBox = false;
            this.Name = "frmMain";
            this.Text = "Sonic Main";
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmMain_Closing);
            this.ResumeLayout(false);

        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            int busyStatus = 0;
            // While the board reports busy, each tick asks it to stop sweeping and keeps polling.
            // The first not-busy tick disables the timer and fills the version and board ID
            // labels, so that part runs once.
            if (this.SonicHW.Busy(ref busyStatus))
            {   // still Busy
                this.timer1.Enabled = true;
                this.SonicHW.StopSweep();
            }
            else
            {   // Not busy anymore
                this.timer1.Enabled = false;
                this.labelStatus.Text = "Board is ready!";
                int nMajorVersion = 0;
                int nMinorVersion = 0;
                this.SonicHW.GetVersionNumbers(ref nMajorVersion, ref nMinorVersion);
                this.labelUSBVersion.Text = nMajorVersion.ToString();
                this.labelRainbowVersion.Text = nMinorVersion.ToString();
                this.lblBoardID.Text = this.SonicHW.GetMainboardIdString();
            }
        }

        /// <summary>
        /// Target of UpdateTextCallback; it runs on the UI thread through Invoke from
        /// CursorMonitorThread.
        /// </summary>
        private void UpdateText(string text)
        {
            lblMousePosition.Text = text;
        }

        public bool ValidatePowerCal()
        {
            // Returns false only when both ports' stamps have CalValidFlag set; if either port's
            // flag is clear it returns true.
            bool isValid = true;

            // Keyed by port number 1 and 2; a fresh stamp object is created for each port before
            // its read.
            var port1_2PowerCalData = new Dictionary<int, SonicHWLib.SonicVnaCommon.PowerCalStamp_HW>();

            SonicVnaCommon.PowerCalStamp_HW calData = new SonicVnaCommon.PowerCalStamp_HW();
            _sonicHwSystem.ReadPowerCalStamp(1, ref calData);
            port1_2PowerCalData.Add(1, calData);

            calData = new SonicVnaCommon.PowerCalStamp_HW();
            _sonicHwSystem.ReadPowerCalStamp(2, ref calData);
            port1_2PowerCalData.Add(2, calData);

            if (port1_2PowerCalData[1].CalValidFlag && port1_2PowerCalData[2].CalValidFlag)
            {
                isValid = false;
            }

            return isValid;
        }

        public void WaitForNotBusy()
        {
            int busyStatus = 0;
            // Runs at least once. Each pass pumps pending UI messages, asks the board to stop
            // sweeping, waits 10 ms, then rechecks Busy, so it keeps looping for as long as the
            // board stays busy.
            do
            {
                Application.DoEvents();
                this.SonicHW.StopSweep();
                Thread.Sleep(10);
            }
            while (this.SonicHW.Busy(ref busyStatus));
        }


        /// <summary>
        /// Signature matching UpdateText, used to marshal label updates from the cursor thread.
        /// </summary>
        public delegate void UpdateTextCallback(string text);
    }
}
