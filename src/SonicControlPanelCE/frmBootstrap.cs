/*
 * Runs the bootstrap maintenance screen for two instrument variants, chosen by the
 * AppStartupDriver setting ("KittyHawk" or otherwise Sonic), and drives firmware and FPGA image
 * updates from a USB drive through the SonicHWLib hardware and power-monitor interfaces. The
 * constructor picks the instrument, lays out the labels, connects to the hardware, starts a
 * background thread that shows the pointer position, and reads the model and serial numbers from
 * EEPROM; Load then reads the factory and user FPGA versions. Each long operation follows the same
 * order: confirm, check the external supply unless the keypad override is set, disable the
 * buttons, start a Utility operation that signals an EventWaitHandle, and spin ProgressBarUpdate
 * until it completes. Afterwards the FPGA is reconfigured if needed, the version labels are
 * refreshed, and the buttons are re-enabled.
 */
namespace SonicControlPanelCE
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.IO.Ports;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Windows.Forms;
    using SonicControlPanelCE.Bootstrap;
    using SonicControlPanelCE.Settings;
    using SonicControlPanelCE.Utility;
    using SonicHWLib;

    /// <summary>
    /// Form for the bootstrap screen; all hardware access goes through SonicHW and powerMon, both
    /// created in the constructor.
    /// </summary>
    public class frmBootstrap : Form
    {
        private Button btnEraseUserFPGA;
        private Button btnFwUpdate;
        private Button btnProgramFpga;
        private Button btnProgramUserImage;
        private Button btnReadFilesToUSB;
        private Button btnReboot;
        private IContainer components;
        /// <summary>
        /// Image index compared with SonicHW.CurrentFpgaImageRunning() and passed to the label and
        /// reconfiguration helpers; _UserImage is the other index.
        /// </summary>
        private const int _FactoryImage = 0;
        /// <summary>
        /// Filled only through the out parameter in GetFwUpdateFileName; ValidateVersionChange
        /// treats an empty value as a failed check.
        /// </summary>
        private string _fwUpdateFileName;
        /// <summary>
        /// Cleared by DisableButtons and set by EnableButtons, so the '0' key cannot start touch
        /// calibration while an operation runs.
        /// </summary>
        private bool _isKeypadEnabled;
        /// <summary>
        /// Counts KeyDown events with key value 0x24 and is never reset, so the override below
        /// stays on once reached.
        /// </summary>
        private int _menuKeypressCount;
        private readonly string _key;
        public string _licenseFileName;
        private OptionManager.IOptionManager _optionManager;
        /// <summary>
        /// Path relative to the USB drive root; it is appended to the drive string from
        /// CheckUsbAvailable, and the constructor replaces it per instrument.
        /// </summary>
        private string _usbUpdateDir;
        /// <summary>
        /// Set after the fifth 0x24 key press; when true, firmware and FPGA programming skip the
        /// external-supply check.
        /// </summary>
        private bool _bAllowFwUpdateWoSupply;
        private string _bootstrapVersionNumber;
        private const int _UserImage = 1;
        public const string InstallIdFileName = "InstallID.iid";
        private Label label1;
        private Label label13;
        private Label label14;
        private Label label2;
        private Label label3;
        private Label label5;
        private Label label6;
        private Label label8;
        private Label label9;
        private Label label10;
        /// <summary>
        /// Buttons switched together by DisableButtons and EnableButtons; buttons hidden for the
        /// Sonic variant are still in the list.
        /// </summary>
        private List<Button> listEnableDisableButtons;
        private Label lblBoardID;
        private Label lblExtSN;
        private Label lblFactoryFpga;
        private Label lblFactoryFpgaMinor;
        private Label lblHrsOfOp;
        private Label lblIntSN;
        private Label lblIsRev2Label;
        private Label lblMousePosition;
        private Label lblTouchPos;
        private Label lblTouchScreenCalPrompt;
        private Label lblNumPowerOns;
        private Label lblModel;
        private Label lblRev2Hw;
        private Label labelFpgaMajor;
        private Label labelFpgaMinor;
        private Label lblRunningFpga;
        private Label lblRunningFpga2;
        private MainMenu mainMenu1;
        /// <summary>
        /// Loop flag for CursorMonitorThread: 1 keeps it polling and any other value ends the loop.
        /// It is static, so it is shared by every form instance.
        /// </summary>
        private static int monitorCursor;
        private const string NewKey = "PLACEHOLDER_KEY";
        private PictureBox pictureBox1;
        private PictureBox pictureBox2;
        private ProgressBar progressFPGA;
        private SonicHWLib.ISonicHW SonicHW;
        private IHwPowerMonitor powerMon;
        private StatusBar statusBar1;
        private Thread cursorPositionThread;
        public const string TouchCalExe = @"\Windows\touchcal.exe";

        /// <summary>
        /// Builds the form and sets up the hardware. Failures to connect or a missing external
        /// supply only show a message or status text; construction always continues to the EEPROM
        /// read.
        /// </summary>
        public frmBootstrap()
        {
            this._usbUpdateDir = @"\Anritsu\S331L\FW_Update";
            this._bootstrapVersionNumber = "V1.14";
            this._isKeypadEnabled = true;
            this._fwUpdateFileName = "";
            this.InitializeComponent();
            base.ControlBox = false;
            string message = "";
            bool isExtSupplyPresent = false;
            // The list must be built after InitializeComponent, because the button fields are null
            // until then.
            this.listEnableDisableButtons = new List<Button> { this.btnFwUpdate, this.btnProgramUserImage, this.btnProgramFpga, this.btnReboot, this.btnReadFilesToUSB, this.btnEraseUserFPGA };
            // The setting selects the SonicHWLib factory instrument before any interface is
            // requested, so GetSonicHwInterface below returns the matching driver.
            if (SonicControlPanelCE.Settings.Settings.AppStartupDriver == "KittyHawk")
            {
                SonicHWLib.SonicHWLibFactory.InstrumentName = SonicHWLib.SonicHWLibFactory.InstrumentEnum.KittyHawk;
                this._usbUpdateDir = @"\Anritsu\S820E\FW_Update";
                this.Text = "S820E Bootstrap Application   " + this._bootstrapVersionNumber;
                base.Height = 600;
                this.label1.Text = "User Core Version:";
                this.label2.Text = "User FPGA Version:";
                this.label5.Visible = true;
                this.label9.Visible = true;
                // With the height set to 600 this puts the prompt at Y 535. The same assignment is
                // repeated after the if/else for both variants.
                this.lblTouchScreenCalPrompt.Location = new Point(this.lblTouchScreenCalPrompt.Location.X, base.Height - 0x41);
            }
            else
            {
                SonicHWLib.SonicHWLibFactory.InstrumentName = SonicHWLib.SonicHWLibFactory.InstrumentEnum.Sonic;
                this._usbUpdateDir = @"\Anritsu\S331L\FW_Update";
                this.Text = "S331L Bootstrap Application  -  " + this._bootstrapVersionNumber;
                this.label1.Text = "FPGA Major:";
                this.label2.Text = "FPGA Minor:";
                this.label5.Visible = false;
                this.label9.Visible = false;
                this.lblFactoryFpga.Visible = false;
                this.lblFactoryFpgaMinor.Visible = false;
                this.lblRunningFpga.Visible = false;
                this.lblRunningFpga2.Visible = false;
                this.btnProgramFpga.Text = "Program FPGA";
                this.btnEraseUserFPGA.Visible = false;
                this.btnProgramUserImage.Visible = false;
                // Moves the copy/delete button into the right-hand column at the reboot button's
                // row, filling the space left by the hidden user-image buttons.
                this.btnReadFilesToUSB.Location = new Point(this.btnProgramFpga.Location.X, this.btnReboot.Location.Y);
            }
            this.lblTouchScreenCalPrompt.Location = new Point(this.lblTouchScreenCalPrompt.Location.X, base.Height - 0x41);
            this.lblMousePosition.Text = "";
            // Stacks the position labels upward from the prompt. In the KittyHawk case the prompt
            // is at 535, the pointer label at 535 − 65 = 470, and the touch label at 470 − 18 − 5
            // = 447, where 18 is the pointer label's designer height.
            this.lblMousePosition.Location = new Point(this.lblMousePosition.Location.X, this.lblTouchScreenCalPrompt.Location.Y - 0x41);
            this.lblTouchPos.Location = new Point(this.lblTouchPos.Location.X, (this.lblMousePosition.Location.Y - this.lblMousePosition.Height) - 5);
            this.SonicHW = SonicHWLib.SonicHWLibFactory.GetSonicHwInterface();
            this.powerMon = SonicHWLib.SonicHWLibFactory.GetHwPowerMonitorInterface();
            if (!this.SonicHW.ConnectToSonic())
            {
                message = "Could not connect to the Hardware Driver.";
                MessageBox.Show(message);
                this.statusBar1.Text = message;
            }
            this.btnReboot.Text = "Restart the Instrument";
            // The result arrives through the ref flag, which starts false, so only a positive
            // report clears the prompt condition.
            this.powerMon.IsExtSupplyPresent(ref isExtSupplyPresent);
            if (!isExtSupplyPresent)
            {
                this.statusBar1.Text = "Please connect the External Supply";
            }
            // Windows CE creates a form's window with the form; the cursor thread invokes on it at once.
            this.CreateHandle();
            // The thread is started only after the handle exists; its first Invoke needs the
            // window.
            this.cursorPositionThread = new Thread(new ThreadStart(this.CursorMonitorThread));
            monitorCursor = 1;
            this.cursorPositionThread.Start();
            SonicHWLib.SonicVnaCommon.ConfigInfo configInfo = this.SonicHW.GetConfigFromEEPROM();
            // ModelNumber is a char array; Trim with a one-element array of '\0' removes NUL
            // padding from both ends.
            this.lblModel.Text = new string(configInfo.ModelNumber).Trim(new char[1]);
            this.lblIntSN.Text = configInfo.InternalSerialNumber.ToString();
            this.lblExtSN.Text = configInfo.ExternalSerialNumber.ToString();
            // Bit value 8 of options byte 0x11 turns on the extra firmware-update checks in
            // btnFwUpdate_Click for the rest of the session.
            this.IsChineseLanguageOption = (configInfo.OptionsInstalled[0x11] & 8) == 8;
        }

        /// <summary>
        /// Clears the loop flag first, so a thread between iterations would exit on its own, and
        /// then aborts it in case it is blocked in Sleep or Invoke.
        /// </summary>
        private void AbortCursorThread()
        {
            monitorCursor = 0;
            this.cursorPositionThread.Abort();
        }

        /// <summary>
        /// Starts the touch-calibration program with no arguments and returns at once without
        /// waiting for it to exit.
        /// </summary>
        internal void ActivateCalibration()
        {
            new Process { StartInfo = { FileName = @"\Windows\touchcal.exe", Arguments = "" } }.Start();
        }

        /// <summary>
        /// Erases the user FPGA image after a Yes answer, then reconfigures to the factory image
        /// and refreshes its labels. Any answer other than Yes returns before the buttons are
        /// disabled.
        /// </summary>
        private void btnEraseUserFPGA_Click(object sender, EventArgs e)
        {
            var b=MessageBox.Show("Are you sure you want to ERASE the user FPGA image?", "Erase FPGA", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
            if (b != DialogResult.Yes)
            {
                return;
            }
            this.DisableButtons();
            // The progress bar is moved under the button that started the operation;
            // ProgressBarUpdate makes it visible.
            this.progressFPGA.Location = new Point(this.btnEraseUserFPGA.Location.X, (this.btnEraseUserFPGA.Location.Y + this.btnEraseUserFPGA.Height) + 5);
            Application.DoEvents();
            SonicControlPanelCE.Utility.Utility utility = new SonicControlPanelCE.Utility.Utility(SonicHWLib.SonicHWLibFactory.InstrumentName);
            // AutoReset event passed to Utility, which sets it when the erase completes.
            // ProgressBarUpdate polls it, so the event must be assigned before EraseUserFpga is
            // called.
            EventWaitHandle waitEvt = new EventWaitHandle(false, EventResetMode.AutoReset);
            utility.OperationCompleteEvent = waitEvt;
            utility.EraseUserFpga();

            this.ProgressBarUpdate(waitEvt);

            // After the erase, the factory image is loaded (if it is not already running, or
            // always on Rev2 hardware) so the labels show a working image.
            this.ReconfigAndUpdateVersionBoardIDLabels(_FactoryImage);
            Application.DoEvents();
            this.statusBar1.Text = "Erased user FPGA image.";
            MessageBox.Show("Erased user FPGA image.");
            this.EnableButtons();
        }

        /// <summary>
        /// Updates the system firmware from USB. With IsChineseLanguageOption set it first requires
        /// ValidateVersionChange and the install-ID checksum to pass. It then requires the external
        /// supply unless the override is on, runs UpdateImageFiles, and reports the result.
        /// </summary>
        private void btnFwUpdate_Click(object sender, EventArgs e)
        {
            this.statusBar1.Text = "";
            if (MessageBox.Show("Would you like to Update the system Firmware?", "Firmware Update", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
            {
                this.DisableButtons();
                SonicHWLib.SonicVnaCommon.PowerMonitorStruct powerMonitorStruct;
                if (this.IsChineseLanguageOption)
                {
                    SonicControlPanelCE.Utility.Utility utility = new SonicControlPanelCE.Utility.Utility(SonicHWLib.SonicHWLibFactory.InstrumentName);
                    // ValidateVersionChange runs before the checksum test, so a refused version
                    // never reaches the USB file checks.
                    if (this.ValidateVersionChange())
                    {
                        if (!this.ValidateInstallIdChecksum(utility.CheckUsbAvailable(true)))
                        {
                            this.ShowFailureMessageForInvalidBinary();
                            this.EnableButtons();
                            // These early returns happen outside the try block below, so each one
                            // re-enables the buttons itself.
                            return;
                        }
                    }
                    else
                    {
                        this.ShowFailureMessageForOptionChineseLanguageOnlyOption();
                        this.EnableButtons();
                        return;
                    }
                }
                // The supply is read here, after the confirmation, unlike the FPGA handlers, which
                // read it before asking.
                if (!this._bAllowFwUpdateWoSupply)
                {
                    powerMonitorStruct = new SonicHWLib.SonicVnaCommon.PowerMonitorStruct();
                    this.powerMon.GetPowerMonitorStatus(ref powerMonitorStruct);
                    if (powerMonitorStruct.ExtSupplyPresent != 1)
                    {
                        MessageBox.Show("Please connect the External supply and try again...", "External Supply not connected", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                        this.EnableButtons();
                        return;
                    }
                }
                Application.DoEvents();
                this.progressFPGA.Location = new Point(this.btnFwUpdate.Location.X, (this.btnFwUpdate.Location.Y + this.btnFwUpdate.Height) + 5);
                try
                {
                    this.statusBar1.Text = "Updating firmware.  Please wait....";
                    Application.DoEvents();
                    SonicControlPanelCE.Utility.Utility utility = new SonicControlPanelCE.Utility.Utility(SonicHWLib.SonicHWLibFactory.InstrumentName);
                    EventWaitHandle waitEvt = new EventWaitHandle(false, EventResetMode.AutoReset);
                    utility.OperationCompleteEvent = waitEvt;
                    // Starts the update; completion is reported only through waitEvt, and the
                    // result is read from UpdateSucceded after the wait loop ends.
                    utility.UpdateImageFiles();
                    this.ProgressBarUpdate(waitEvt);
                    if (utility.UpdateSucceded)
                    {
                        this.statusBar1.Text = "Press the '" + this.btnReboot.Text + "' button above.";
                        MessageBox.Show("Please recycle power to apply new update\n\nPress the '" + this.btnReboot.Text + "' button below.", "Firmware Update Succeded", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    }
                    else
                    {
                        // On failure only the status bar shows Utility.LastError; no message box
                        // is shown.
                        this.statusBar1.Text = utility.LastError;
                    }
                }
                catch (Exception exception)
                {
                    MessageBox.Show(exception.Message, "Firmware Update Failed!!!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                }
                finally
                {
                    // Runs on success, on failure and after an exception, so the buttons are
                    // always re-enabled once the update was attempted.
                    this.EnableButtons();
                }
            }
        }

        private void ShowFailureMessageForOptionChineseLanguageOnlyOption()
        {
            MessageBox.Show("Firmware version downgrade is not allowed  when Option 101 is installed.", "Update Firmware", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
        }
        private void ShowFailureMessageForInvalidBinary()
        {
            MessageBox.Show("The firmware update files appear to be corrupt.  Please re-create the USB installer using the USB Loader.", "Update Firmware Failed", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
        }

        /// <summary>
        /// Reprograms the factory FPGA image from the USB update directory. The supply state is
        /// read before the confirmation, so a supply connected while the dialog is open is not
        /// seen. A missing USB drive only sets the status bar.
        /// </summary>
        private void btnProgramFpga_Click(object sender, EventArgs e)
        {
            string usbUpdateDir = this._usbUpdateDir;
            SonicControlPanelCE.Utility.Utility utility = new SonicControlPanelCE.Utility.Utility(SonicHWLib.SonicHWLibFactory.InstrumentName);
            string drive = utility.CheckUsbAvailable(true);
            if (drive == "")
            {
                this.statusBar1.Text = "USB Drive Not Found";
                return;
            }
            // The second argument is false here and true in the user-image handler; it selects
            // which update file Utility looks for.
            string fpgaFileName = utility.GetFpgaUpdateFilename(drive + usbUpdateDir, false);
            SonicHWLib.SonicVnaCommon.PowerMonitorStruct powerMonitorStruct = new SonicHWLib.SonicVnaCommon.PowerMonitorStruct();
            this.powerMon.GetPowerMonitorStatus(ref powerMonitorStruct);
            this.statusBar1.Text = "";
            // Only the part after the last backslash is shown: for "\Drive\dir\file" the dialog
            // lists "file". For an empty name, LastIndexOf gives −1 and Substring(0) yields "".
            if (MessageBox.Show("Are you sure you want to reprogram the factory FPGA image?\n\nUpdate File: " + fpgaFileName.Substring(fpgaFileName.LastIndexOf(@"\") + 1).TrimStart(new char[] { '\\' }), "Program FPGA", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
            {
                if (this._bAllowFwUpdateWoSupply || (powerMonitorStruct.ExtSupplyPresent == 1))
                {
                    this.DisableButtons();
                    try
                    {
                        this.progressFPGA.Location = new Point(this.btnProgramFpga.Location.X, (this.btnProgramFpga.Location.Y + this.btnProgramFpga.Height) + 5);
                        Application.DoEvents();
                        // With no file found, nothing is programmed and no message is shown, but
                        // the finally block still re-enables the buttons.
                        if (fpgaFileName != "")
                        {
                            this.statusBar1.Text = "Programming factory FPGA image.  Please wait....";
                            Application.DoEvents();
                            EventWaitHandle waitEvt = new EventWaitHandle(false, EventResetMode.AutoReset);
                            utility.OperationCompleteEvent = waitEvt;
                            bool programmed = utility.UpdateFpga(fpgaFileName);
                            this.ProgressBarUpdate(waitEvt);
                            // Power monitoring is paused while the labels are refreshed and the
                            // user image is reconfigured, and resumed before the data-transfer bus
                            // is switched off.
                            SonicHWLib.SonicHWLibFactory.GetHwPowerMonitorInterface().PauseResumePowerMonitor(PowerMonPauseResume.PauseMonitor);
                            // The factory labels are read from the image running now;
                            // ReconfigAndUpdateVersionBoardIDLabels then switches to the user
                            // image and reads its labels.
                            this.UpdateVersionBoardIDLabels(_FactoryImage);
                            this.ReconfigAndUpdateVersionBoardIDLabels(_UserImage);
                            SonicHWLib.SonicHWLibFactory.GetHwPowerMonitorInterface().PauseResumePowerMonitor(PowerMonPauseResume.ResumeMonitor);
                            this.SonicHW.SetDataTransferBus(IoConfiguration.DataTransferOff);
                            Application.DoEvents();
                            if (programmed)
                            {
                                this.statusBar1.Text = "";
                                MessageBox.Show("Factory FPGA image successfully programmed.");
                            }
                            else
                            {
                                this.statusBar1.Text = "Error in programming factory FPGA image.";
                                MessageBox.Show("Error in programming factory FPGA image.");
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                        // The message joins the inner exception, message and stack trace with
                        // spaces; a null inner exception adds an empty string.
                        MessageBox.Show(string.Concat(new object[] { exception.InnerException, " ", exception.Message, " ", exception.StackTrace }), "Error programming factory FPGA.");
                        this.statusBar1.Text = "";
                    }
                    finally
                    {
                        this.EnableButtons();
                    }
                }
                else
                {
                    this.statusBar1.Text = "Please connect the External Supply";
                    Application.DoEvents();
                    MessageBox.Show("Please connect the External supply and try again...", "Program FPGA", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                }
            }
        }

        /// <summary>
        /// Programs the user FPGA image. Unlike the factory handler, a missing USB drive also shows
        /// a message box. After programming, the user image is started if the factory image is
        /// still running.
        /// </summary>
        private void btnProgramUserImage_Click(object sender, EventArgs e)
        {
            string usbUpdateDir = this._usbUpdateDir;
            SonicHWLib.SonicVnaCommon.PowerMonitorStruct powerMonitorStruct = new SonicHWLib.SonicVnaCommon.PowerMonitorStruct();
            this.powerMon.GetPowerMonitorStatus(ref powerMonitorStruct);
            this.statusBar1.Text = "";
            SonicControlPanelCE.Utility.Utility utility = new SonicControlPanelCE.Utility.Utility(SonicHWLib.SonicHWLibFactory.InstrumentName);
            string drive = utility.CheckUsbAvailable(true);
            if (drive == "")
            {
                this.statusBar1.Text = "USB Drive Not Found";
                Application.DoEvents();
                MessageBox.Show("Please connect the USB Drive and try again...", "USB Drive Not Found", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
            }
            else
            {
                string fpgaFileName = utility.GetFpgaUpdateFilename(drive + usbUpdateDir, true);
                if (MessageBox.Show("Are you sure you want to reprogram the user FPGA image?\n\nUpdate File: " + fpgaFileName.Substring(fpgaFileName.LastIndexOf(@"\") + 1).TrimStart(new char[] { '\\' }), "Program FPGA", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                {
                    if (this._bAllowFwUpdateWoSupply || (powerMonitorStruct.ExtSupplyPresent == 1))
                    {
                        this.DisableButtons();
                        try
                        {
                            this.progressFPGA.Location = new Point(this.btnProgramUserImage.Location.X, (this.btnProgramUserImage.Location.Y + this.btnProgramUserImage.Height) + 5);
                            Application.DoEvents();
                            if (fpgaFileName != "")
                            {
                                this.statusBar1.Text = "Programming User FPGA image.  Please wait....";
                                Application.DoEvents();
                                EventWaitHandle waitEvt = new EventWaitHandle(false, EventResetMode.AutoReset);
                                utility.OperationCompleteEvent = waitEvt;
                                bool programmed = utility.UpdateUserFpga(fpgaFileName);
                                this.ProgressBarUpdate(waitEvt);
                                // Only reconfigures when the factory image is running; an already
                                // running user image is left as it is before its labels are read.
                                if (this.SonicHW.CurrentFpgaImageRunning() == _FactoryImage)
                                {
                                    this.SonicHW.TriggerFpgaUserReconfiguration();
                                }
                                this.UpdateVersionBoardIDLabels(_UserImage);
                                Application.DoEvents();
                                if (programmed)
                                {
                                    this.statusBar1.Text = "";
                                    MessageBox.Show("User FPGA image successfully programmed.");
                                }
                                else
                                {
                                    this.statusBar1.Text = "Error in programming user FPGA image.";
                                    MessageBox.Show("Error in programming user FPGA image.");
                                }
                            }
                        }
                        catch (Exception exception)
                        {
                            MessageBox.Show(string.Concat(new object[] { exception.InnerException, " ", exception.Message, " ", exception.StackTrace }), "Error programming User FPGA.");
                            this.statusBar1.Text = "";
                        }
                        finally
                        {
                            this.EnableButtons();
                        }
                    }
                    else
                    {
                        this.statusBar1.Text = "Please connect the External Supply";
                        Application.DoEvents();
                        MessageBox.Show("Please connect the External supply and try again...", "Program FPGA", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    }
                }
            }
        }

        /// <summary>
        /// Asks the power monitor for an OS restart, with the buttons disabled during the call.
        /// </summary>
        private void btnReboot_Click(object sender, EventArgs e)
        {
            this.DisableButtons();
            this.powerMon.TriggerOSShutdown(OS_ShutdownExtent.Restart);
            this.EnableButtons();
        }

        /// <summary>
        /// Opens the copy/delete dialog modally; this handler does not disable the buttons because
        /// the dialog blocks the form.
        /// </summary>
        private void btnReadFilesToUSB_Click(object sender, EventArgs e)
        {
            this.statusBar1.Text = "";
            new frmCopyDelete().ShowDialog();
            Thread.Sleep(100);
        }

        /// <summary>
        /// Runs on the worker thread, polling the pointer position every 100 ms.
        /// Control.MousePosition is read here, but the label is written on the UI thread through
        /// Invoke.
        /// </summary>
        private void CursorMonitorThread()
        {
            while (monitorCursor == 1)
            {
                Point position = Control.MousePosition;
                this.lblMousePosition.Invoke(new UpdateTextCallback(this.UpdateText), new object[] { "X: " + position.X.ToString() + "    Y: " + position.Y.ToString() });
                Thread.Sleep(100);
            }
        }

        private void DisableButtons()
        {
            foreach (Button button in this.listEnableDisableButtons)
            {
                button.Enabled = false;
            }
            this._isKeypadEnabled = false;
        }

        /// <summary>
        /// Disposes designer components when called from Dispose(); then always defers to the base
        /// form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void EnableButtons()
        {
            foreach (Button button in this.listEnableDisableButtons)
            {
                button.Enabled = true;
            }
            this._isKeypadEnabled = true;
        }

        /// <summary>
        /// Returns GetBinFileName's result for the detected USB drive and stores the found name in
        /// _fwUpdateFileName through the out parameter.
        /// </summary>
        private bool GetFwUpdateFileName()
        {
            SonicControlPanelCE.Utility.Utility utility = new SonicControlPanelCE.Utility.Utility(SonicHWLib.SonicHWLibFactory.InstrumentName);
            return utility.GetBinFileName(utility.CheckUsbAvailable(true), out this._fwUpdateFileName);
        }

        /// <summary>
        /// Designer layout for the form, using the labels and positions shared by both instruments;
        /// the constructor then hides or relabels controls per variant. KeyPreview is on so the
        /// form's KeyDown and KeyPress handlers see keys before the focused control. Load, Closing
        /// and key events are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            var resources=new ComponentResourceManager(typeof(frmBootstrap));
            this.mainMenu1 = new MainMenu();
            this.btnProgramFpga = new Button();
            this.btnFwUpdate = new Button();
            this.btnReboot = new Button();
            this.statusBar1 = new StatusBar();
            this.progressFPGA = new ProgressBar();
            this.pictureBox1 = new PictureBox();
            this.pictureBox2 = new PictureBox();
            this.btnReadFilesToUSB = new Button();
            this.lblBoardID = new Label();
            this.label3 = new Label();
            this.labelFpgaMinor = new Label();
            this.labelFpgaMajor = new Label();
            this.label2 = new Label();
            this.label1 = new Label();
            this.btnProgramUserImage = new Button();
            this.btnEraseUserFPGA = new Button();
            this.lblFactoryFpga = new Label();
            this.label5 = new Label();
            this.lblMousePosition = new Label();
            this.lblTouchPos = new Label();
            this.lblRunningFpga = new Label();
            this.lblRunningFpga2 = new Label();
            this.lblTouchScreenCalPrompt = new Label();
            this.lblHrsOfOp = new Label();
            this.label6 = new Label();
            this.lblModel = new Label();
            this.label8 = new Label();
            this.lblNumPowerOns = new Label();
            this.label10 = new Label();
            this.lblExtSN = new Label();
            this.lblIntSN = new Label();
            this.label13 = new Label();
            this.label14 = new Label();
            this.lblIsRev2Label = new Label();
            this.lblRev2Hw = new Label();
            this.lblFactoryFpgaMinor = new Label();
            this.label9 = new Label();
            base.SuspendLayout();
            this.btnProgramFpga.BackColor = SystemColors.ControlLight;
            this.btnProgramFpga.Font = new Font("Tahoma", 12f, FontStyle.Bold);
            this.btnProgramFpga.Location = new Point(490, 0x2b);
            this.btnProgramFpga.Name = "btnProgramFpga";
            this.btnProgramFpga.Size = new Size(230, 0x55);
            this.btnProgramFpga.TabIndex = 0;
            this.btnProgramFpga.Text = "Program Factory FPGA";
            this.btnProgramFpga.Click += new EventHandler(this.btnProgramFpga_Click);
            this.btnFwUpdate.BackColor = SystemColors.ControlLight;
            this.btnFwUpdate.Font = new Font("Tahoma", 12f, FontStyle.Bold);
            this.btnFwUpdate.Location = new Point(0x35, 0x2b);
            this.btnFwUpdate.Name = "btnFwUpdate";
            this.btnFwUpdate.Size = new Size(230, 0x55);
            this.btnFwUpdate.TabIndex = 1;
            this.btnFwUpdate.Text = "Update Firmware";
            this.btnFwUpdate.Click += new EventHandler(this.btnFwUpdate_Click);
            this.btnReboot.BackColor = SystemColors.ControlLight;
            this.btnReboot.Font = new Font("Tahoma", 12f, FontStyle.Bold);
            this.btnReboot.Location = new Point(0x35, 0x144);
            this.btnReboot.Name = "btnReboot";
            this.btnReboot.Size = new Size(230, 0x55);
            this.btnReboot.TabIndex = 2;
            this.btnReboot.Text = "Shut down the Instrument";
            this.btnReboot.Click += new EventHandler(this.btnReboot_Click);
            this.statusBar1.Location = new Point(0, 0x1af);
            this.statusBar1.Name = "statusBar1";
            this.statusBar1.Size = new Size(0x30e, 0x18);
            this.progressFPGA.Location = new Point(0x1eb, 0x86);
            this.progressFPGA.Name = "progressFPGA";
            this.progressFPGA.Size = new Size(230, 0x12);
            this.progressFPGA.Value = 1;
            this.progressFPGA.Visible = false;
            this.pictureBox1.Image = (Image) resources.GetObject("pictureBox1.Image");
            this.pictureBox1.Location = new Point(15, 0x24);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(0x10, 0x10);
            this.pictureBox1.Visible = false;
            this.pictureBox2.Image = (Image) resources.GetObject("pictureBox2.Image");
            this.pictureBox2.Location = new Point(15, 14);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new Size(0x10, 0x10);
            this.pictureBox2.Visible = false;
            this.btnReadFilesToUSB.BackColor = SystemColors.ControlLight;
            this.btnReadFilesToUSB.Font = new Font("Tahoma", 12f, FontStyle.Bold);
            this.btnReadFilesToUSB.Location = new Point(0x35, 0xb8);
            this.btnReadFilesToUSB.Name = "btnReadFilesToUSB";
            this.btnReadFilesToUSB.Size = new Size(230, 0x55);
            this.btnReadFilesToUSB.TabIndex = 4;
            this.btnReadFilesToUSB.Text = "Copy / Delete Files...";
            this.btnReadFilesToUSB.Click += new EventHandler(this.btnReadFilesToUSB_Click);
            this.lblBoardID.Location = new Point((int) 0x1ac, (int) 0x86);
            this.lblBoardID.Name = "lblBoardID";
            this.lblBoardID.Size = new Size(0x39, 13);
            this.lblBoardID.Text = "0";
            this.lblBoardID.TextAlign = ContentAlignment.TopRight;
            this.label3.Location = new Point(0x138, (int) 0x86);
            this.label3.Name = "label3";
            this.label3.Size = new Size(0x6f, 13);
            this.label3.Text = "Board ID:";
            this.label3.TextAlign = ContentAlignment.TopRight;
            this.labelFpgaMinor.Location = new Point((int) 0x1ac, (int) 0x55);
            this.labelFpgaMinor.Name = "labelFpgaMinor";
            this.labelFpgaMinor.Size = new Size(0x39, 13);
            this.labelFpgaMinor.Text = "0";
            this.labelFpgaMinor.TextAlign = ContentAlignment.TopRight;
            this.labelFpgaMajor.Location = new Point((int) 0x1ac, (int) 0x48);
            this.labelFpgaMajor.Name = "labelFpgaMajor";
            this.labelFpgaMajor.Size = new Size(0x39, 13);
            this.labelFpgaMajor.Text = "0";
            this.labelFpgaMajor.TextAlign = ContentAlignment.TopRight;
            this.label2.Location = new Point(0x12b, 0x57);
            this.label2.Name = "label2";
            this.label2.Size = new Size(0x7c, 13);
            this.label2.Text = "User FPGA Version:";
            this.label2.TextAlign = ContentAlignment.TopRight;
            this.label1.Location = new Point(0x12b, 0x4a);
            this.label1.Name = "label1";
            this.label1.Size = new Size(0x7c, 13);
            this.label1.Text = "User Core Version:";
            this.label1.TextAlign = ContentAlignment.TopRight;
            this.btnProgramUserImage.BackColor = SystemColors.ControlLight;
            this.btnProgramUserImage.Font = new Font("Tahoma", 12f, FontStyle.Bold);
            this.btnProgramUserImage.Location = new Point(0x1eb, 0x144);
            this.btnProgramUserImage.Name = "btnProgramUserImage";
            this.btnProgramUserImage.Size = new Size(230, 0x55);
            this.btnProgramUserImage.TabIndex = 10;
            this.btnProgramUserImage.Text = "Program User FPGA";
            this.btnProgramUserImage.Click += new EventHandler(this.btnProgramUserImage_Click);
            this.btnEraseUserFPGA.BackColor = SystemColors.ControlLight;
            this.btnEraseUserFPGA.Font = new Font("Tahoma", 12f, FontStyle.Bold);
            this.btnEraseUserFPGA.Location = new Point(0x1eb, 0xba);
            this.btnEraseUserFPGA.Name = "btnEraseUserFPGA";
            this.btnEraseUserFPGA.Size = new Size(230, 0x55);
            this.btnEraseUserFPGA.TabIndex = 0x15;
            this.btnEraseUserFPGA.Text = "Erase User FPGA";
            this.btnEraseUserFPGA.Click += new EventHandler(this.btnEraseUserFPGA_Click);
            this.lblFactoryFpga.Location = new Point((int) 0x1ac, 0x29);
            this.lblFactoryFpga.Name = "lblFactoryFpga";
            this.lblFactoryFpga.Size = new Size(0x39, 13);
            this.lblFactoryFpga.Text = "0";
            this.lblFactoryFpga.TextAlign = ContentAlignment.TopRight;
            this.label5.Location = new Point(0x11b, 0x2d);
            this.label5.Name = "label5";
            this.label5.Size = new Size(140, 15);
            this.label5.Text = "Factory Core Version:";
            this.label5.TextAlign = ContentAlignment.TopRight;
            this.lblMousePosition.Location = new Point(0x121, 0x165);
            this.lblMousePosition.Name = "lblMousePosition";
            this.lblMousePosition.Size = new Size(0xba, 0x12);
            this.lblMousePosition.Text = "x: y:";
            this.lblMousePosition.TextAlign = ContentAlignment.TopCenter;
            this.lblTouchPos.Location = new Point(0x121, 0x177);
            this.lblTouchPos.Name = "lblTouchPos";
            this.lblTouchPos.Size = new Size(0xba, 0x15);
            this.lblTouchPos.Text = "Touch Position:";
            this.lblTouchPos.TextAlign = ContentAlignment.TopCenter;
            this.lblRunningFpga.Location = new Point(0x12b, 0x6b);
            this.lblRunningFpga.Name = "lblRunningFpga";
            this.lblRunningFpga.Size = new Size(0x7c, 0x11);
            this.lblRunningFpga.Text = "Currently Loaded:";
            this.lblRunningFpga.TextAlign = ContentAlignment.TopRight;
            this.lblRunningFpga2.Location = new Point(0x1ac, 0x6f);
            this.lblRunningFpga2.Name = "lblRunningFpga2";
            this.lblRunningFpga2.Size = new Size(0x39, 13);
            this.lblRunningFpga2.Text = "0";
            this.lblRunningFpga2.TextAlign = ContentAlignment.TopRight;
            this.lblTouchScreenCalPrompt.Location = new Point(0xf2, 0x19e);
            this.lblTouchScreenCalPrompt.Name = "lblTouchScreenCalPrompt";
            this.lblTouchScreenCalPrompt.Size = new Size(0x150, 14);
            this.lblTouchScreenCalPrompt.Text = "Press 0 on the Keypad to perform a Touch Screen Cal";
            this.lblHrsOfOp.Location = new Point(0x1ac, 0x116);
            this.lblHrsOfOp.Name = "lblHrsOfOp";
            this.lblHrsOfOp.Size = new Size(0x39, 13);
            this.lblHrsOfOp.Text = "0";
            this.lblHrsOfOp.TextAlign = ContentAlignment.TopRight;
            this.lblHrsOfOp.Visible = false;
            this.label6.Location = new Point(0x127, 0x112);
            this.label6.Name = "label6";
            this.label6.Size = new Size(0x80, 0x11);
            this.label6.Text = "Hours of Operation:";
            this.label6.TextAlign = ContentAlignment.TopRight;
            this.label6.Visible = false;
            this.lblModel.Location = new Point((int) 0x1ad, (int) 0xc0);
            this.lblModel.Name = "lblModel";
            this.lblModel.Size = new Size(0x39, 13);
            this.lblModel.Text = "0";
            this.lblModel.TextAlign = ContentAlignment.TopRight;
            this.label8.Location = new Point(0x127, 0xc0);
            this.label8.Name = "label8";
            this.label8.Size = new Size(0x80, 13);
            this.label8.Text = "Model:";
            this.label8.TextAlign = ContentAlignment.TopRight;
            this.lblNumPowerOns.Location = new Point(0x1ad, 0x105);
            this.lblNumPowerOns.Name = "lblNumPowerOns";
            this.lblNumPowerOns.Size = new Size(0x39, 13);
            this.lblNumPowerOns.Text = "0";
            this.lblNumPowerOns.TextAlign = ContentAlignment.TopRight;
            this.lblNumPowerOns.Visible = false;
            this.label10.Location = new Point(0x12b, 0x105);
            this.label10.Name = "label10";
            this.label10.Size = new Size(0x7c, 13);
            this.label10.Text = "Num Power Ons:";
            this.label10.TextAlign = ContentAlignment.TopRight;
            this.label10.Visible = false;
            this.lblExtSN.Location = new Point(0x1ad, 0xeb);
            this.lblExtSN.Name = "lblExtSN";
            this.lblExtSN.Size = new Size(0x39, 13);
            this.lblExtSN.Text = "0";
            this.lblExtSN.TextAlign = ContentAlignment.TopRight;
            this.lblIntSN.Location = new Point(0x1ad, 220);
            this.lblIntSN.Name = "lblIntSN";
            this.lblIntSN.Size = new Size(0x39, 13);
            this.lblIntSN.Text = "0";
            this.lblIntSN.TextAlign = ContentAlignment.TopRight;
            this.label13.Location = new Point(0x13e, 0xeb);
            this.label13.Name = "label13";
            this.label13.Size = new Size(0x69, 13);
            this.label13.Text = "External SN:";
            this.label13.TextAlign = ContentAlignment.TopRight;
            this.label14.Location = new Point(0x13e, 220);
            this.label14.Name = "label14";
            this.label14.Size = new Size(0x69, 13);
            this.label14.Text = "Internal SN:";
            this.label14.TextAlign = ContentAlignment.TopRight;
            this.lblIsRev2Label.Location = new Point(0x127, 0x144);
            this.lblIsRev2Label.Name = "lblIsRev2Label";
            this.lblIsRev2Label.Size = new Size(0x80, 0x11);
            this.lblIsRev2Label.Text = "Is Rev2 HW: ";
            this.lblIsRev2Label.TextAlign = ContentAlignment.TopRight;
            this.lblIsRev2Label.Visible = false;
            this.lblRev2Hw.Location = new Point(0x1ac, 0x144);
            this.lblRev2Hw.Name = "lblRev2Hw";
            this.lblRev2Hw.Size = new Size(0x39, 13);
            this.lblRev2Hw.Text = "0";
            this.lblRev2Hw.TextAlign = ContentAlignment.TopRight;
            this.lblRev2Hw.Visible = false;
            this.lblFactoryFpgaMinor.Location = new Point((int) 0x1ac, 0x3a);
            this.lblFactoryFpgaMinor.Name = "lblFactoryFpgaMinor";
            this.lblFactoryFpgaMinor.Size = new Size(0x39, 13);
            this.lblFactoryFpgaMinor.Text = "0";
            this.lblFactoryFpgaMinor.TextAlign = ContentAlignment.TopRight;
            this.label9.Location = new Point(0x121, 60);
            this.label9.Name = "label9";
            this.label9.Size = new Size(0x86, 14);
            this.label9.Text = "Factory FPGA Version:";
            this.label9.TextAlign = ContentAlignment.TopRight;
            base.AutoScaleDimensions = new SizeF(96f, 96f);
            base.AutoScaleMode = AutoScaleMode.Dpi;
            base.ClientSize = new Size(0x30e, 0x1c7);
            base.Controls.Add(this.lblFactoryFpgaMinor);
            base.Controls.Add(this.label9);
            base.Controls.Add(this.lblRev2Hw);
            base.Controls.Add(this.lblIsRev2Label);
            base.Controls.Add(this.lblHrsOfOp);
            base.Controls.Add(this.label6);
            base.Controls.Add(this.lblModel);
            base.Controls.Add(this.label8);
            base.Controls.Add(this.lblNumPowerOns);
            base.Controls.Add(this.label10);
            base.Controls.Add(this.lblExtSN);
            base.Controls.Add(this.lblIntSN);
            base.Controls.Add(this.label13);
            base.Controls.Add(this.label14);
            base.Controls.Add(this.lblTouchScreenCalPrompt);
            base.Controls.Add(this.lblRunningFpga2);
            base.Controls.Add(this.lblRunningFpga);
            base.Controls.Add(this.lblTouchPos);
            base.Controls.Add(this.lblMousePosition);
            base.Controls.Add(this.lblFactoryFpga);
            base.Controls.Add(this.label5);
            base.Controls.Add(this.btnEraseUserFPGA);
            base.Controls.Add(this.btnProgramUserImage);
            base.Controls.Add(this.lblBoardID);
            base.Controls.Add(this.label3);
            base.Controls.Add(this.labelFpgaMinor);
            base.Controls.Add(this.labelFpgaMajor);
            base.Controls.Add(this.label2);
            base.Controls.Add(this.label1);
            base.Controls.Add(this.btnReadFilesToUSB);
            base.Controls.Add(this.pictureBox2);
            base.Controls.Add(this.pictureBox1);
            base.Controls.Add(this.progressFPGA);
            base.Controls.Add(this.statusBar1);
            base.Controls.Add(this.btnReboot);
            base.Controls.Add(this.btnFwUpdate);
            base.Controls.Add(this.btnProgramFpga);
            base.KeyPreview = true;
            base.MaximizeBox = false;
            base.Menu = this.mainMenu1;
            base.MinimizeBox = false;
            base.Name = "frmBootstrap";
            this.Text = "Bootstrap Application   ";
            base.Load += new EventHandler(this.frmBootstrap_Load);
            base.Closing += new CancelEventHandler(this.frmBootstrap_Closing);
            base.KeyPress += new KeyPressEventHandler(this.frmBootstrap_KeyPress);
            base.KeyDown += new KeyEventHandler(this.frmBootstrap_KeyDown);
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Blocks the calling UI handler until waitEvt is set, while keeping the screen alive.
        /// Every 500 ms without a signal it advances the bar and pumps messages. The value cycles
        /// 0, 1, …, 100, then restarts at 1, because progress becomes 101 after 100 is shown and is
        /// reset. It always returns true.
        /// </summary>
        private bool ProgressBarUpdate(EventWaitHandle waitEvt)
        {
            this.progressFPGA.Visible = true;
            int progress = 0;
            while (!waitEvt.WaitOne(500, false))
            {
                this.progressFPGA.Value = progress++;
                this.progressFPGA.Update();
                if (progress > 100)
                {
                    progress = 1;
                }
                Application.DoEvents();
            }
            this.progressFPGA.Visible = false;
            return true;
        }

        /// <summary>
        /// Target of the Invoke from CursorMonitorThread, so it runs on the UI thread.
        /// </summary>
        private void UpdateText(string text)
        {
            this.lblMousePosition.Text = text;
        }

        /// <summary>
        /// Chooses the label routine by variant and hardware revision; for KittyHawk the fpgaImage
        /// index decides whether the factory or the user labels are written.
        /// </summary>
        private void UpdateVersionBoardIDLabels(int fpgaImage)
        {
            if (SonicControlPanelCE.Settings.Settings.AppStartupDriver == "KittyHawk")
            {
                if (this.SonicHW.IsRev2HW)
                {
                    this.UpdateKittyhawkLablingRev2(fpgaImage);
                }
                else
                {
                    this.UpdateKittyhawkLablingRev1(fpgaImage);
                }
            }
            else
            {
                // GetVersionNumbers is given minor first, and the two values are passed to
                // UpdateSonicLabling in that same order.
                int minorVersionNumber = 0, majorVersionNumber = 0;
                this.SonicHW.GetVersionNumbers(ref minorVersionNumber, ref majorVersionNumber);
                this.UpdateSonicLabling(minorVersionNumber, majorVersionNumber);
            }
            Application.DoEvents();
        }
        
        private void UpdateSonicLabling(int majorVersion, int minorVersion)
        {
            this.labelFpgaMajor.Text = majorVersion.ToString();
            this.labelFpgaMinor.Text = minorVersion.ToString();
            this.lblBoardID.Text = this.SonicHW.GetMainboardIdString();
        }

        /// <summary>
        /// Reads the running image's version into the labels for the requested image. If the
        /// running image is the other one, the requested labels show "---" instead, since the
        /// numbers belong to the wrong image.
        /// </summary>
        private void UpdateKittyhawkLablingRev1(int fpgaImage)
        {
            int minorVersionNumber = 0, majorVersionNumber = 0;
            this.SonicHW.GetVersionNumbers(ref minorVersionNumber, ref majorVersionNumber);
            // The running-image label is written first because the checks below compare against
            // its text.
            this.lblRunningFpga2.Text = (this.SonicHW.CurrentFpgaImageRunning() == _FactoryImage) ? "Factory" : "User";
            switch (fpgaImage)
            {
                case _FactoryImage:
                    this.lblFactoryFpga.Text = majorVersionNumber.ToString();
                    this.lblFactoryFpgaMinor.Text = minorVersionNumber.ToString();
                    if (lblRunningFpga2.Text == "User")
                    {
                        this.lblFactoryFpga.Text = "---";
                        this.lblFactoryFpgaMinor.Text = "---";
                    }
                    break;
                case _UserImage:
                    this.labelFpgaMajor.Text = majorVersionNumber.ToString();
                    this.labelFpgaMinor.Text = minorVersionNumber.ToString();
                    if (this.lblRunningFpga2.Text == "Factory")
                    {
                        this.labelFpgaMajor.Text = "---";
                        this.labelFpgaMinor.Text = "---";
                    }
                    break;
            }
            this.lblBoardID.Text = this.SonicHW.GetMainboardIdString();
        }

        /// <summary>
        /// Rev2 variant of the labelling: it always writes the numbers read, with no "---" masking.
        /// GetVersionNumbers is given major first here, and the two values are written to the
        /// labels in crossed order.
        /// </summary>
        private void UpdateKittyhawkLablingRev2(int fpgaImage)
        {
            this.lblRunningFpga2.Text = (this.SonicHW.CurrentFpgaImageRunning() == _FactoryImage) ? "Factory" : "User";
            int minorVersionNumber = 0, majorVersionNumber = 0;
            this.SonicHW.GetVersionNumbers(ref majorVersionNumber, ref minorVersionNumber);
            switch (fpgaImage)
            {
                case _FactoryImage:
                    this.lblFactoryFpga.Text = minorVersionNumber.ToString();
                    this.lblFactoryFpgaMinor.Text = majorVersionNumber.ToString();
                    break;
                case _UserImage:
                    this.labelFpgaMajor.Text = minorVersionNumber.ToString();
                    this.labelFpgaMinor.Text = majorVersionNumber.ToString();
                    break;
            }
            this.lblBoardID.Text = this.SonicHW.GetMainboardIdString();
        }
        
        /// <summary>
        /// Switches the FPGA to the requested image when needed and then refreshes its labels. On
        /// Rev2 hardware a reconfiguration is triggered every time; otherwise only when a different
        /// image is running. Any index other than 0 or 1 returns without touching the labels.
        /// </summary>
        private void ReconfigAndUpdateVersionBoardIDLabels(int fpgaImage)
        {
            int currentImage = this.SonicHW.CurrentFpgaImageRunning();
            switch (fpgaImage)
            {
                case _FactoryImage:
                    if ((currentImage != _FactoryImage) || this.SonicHW.IsRev2HW)
                    {
                        this.SonicHW.TriggerFpgaFactoryReconfiguration();
                    }
                    break;
                case _UserImage:
                    if ((currentImage == _FactoryImage) || this.SonicHW.IsRev2HW)
                    {
                        this.SonicHW.TriggerFpgaUserReconfiguration();
                    }
                    break;
                default:
                    return;
            }
            this.UpdateVersionBoardIDLabels(fpgaImage);
        }

        /// <summary>
        /// Refuses updates below 1.16 when the instrument is Sonic with the language option; any
        /// other instrument or option state passes. The first character of the file name is
        /// dropped, the rest is split on '.', and only two characters of the second part are kept.
        /// For example, "x1.15ab.bin" becomes major 1, minor 15, and is refused because 15 &lt; 16
        /// with equal major.
        /// </summary>
        private bool ValidateVersionChange()
        {
            if ((SonicHWLib.SonicHWLibFactory.InstrumentName == SonicHWLib.SonicHWLibFactory.InstrumentEnum.Sonic) && this.IsChineseLanguageOption)
            {
                if (this._fwUpdateFileName == "")
                {
                    return false;
                }
                string str = this._fwUpdateFileName.Remove(0, 1);
                string[] strArray = str.Split(new char[] { '.' });
                // Assumes the second part has at least two characters; shorter parts make Remove
                // throw, and a non-numeric part makes Convert.ToInt32 throw.
                strArray[1] = strArray[1].Remove(2, strArray[1].Length - 2);
                
                int num = Convert.ToInt32(strArray[0]);
                int num2 = Convert.ToInt32(strArray[1]);
                string[] strArray2 = "1.16".Split(new char[] { '.' });

                if ((num < Convert.ToInt32(strArray2[0])) || ((num == Convert.ToInt32(strArray2[0])) && (num2 < Convert.ToInt32(strArray2[1]))))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// For Sonic with the option installed, compares the checksum stored in the install-ID file
        /// in the USB update directory with the checksum of the first *.bin file that
        /// Directory.GetFiles returns there. A missing ID file or no .bin file counts as a failure;
        /// other cases return true.
        /// </summary>
        private bool ValidateInstallIdChecksum(string usbDrive)
        {
            if ((SonicHWLib.SonicHWLibFactory.InstrumentName != SonicHWLib.SonicHWLibFactory.InstrumentEnum.Sonic) || !this.IsChineseLanguageOption)
            {
                return true;
            }
            string str = usbDrive + this._usbUpdateDir;
            string path = Path.Combine(str, InstallIdFileName);
            if (!File.Exists(path))
            {
                return false;
            }
            ulong num = SonicControlPanelCE.Utility.Utility.ReadStoredChecksum(path);
            string[] files = Directory.GetFiles(str, "*.bin");
            if (files.GetLength(0) == 0)
            {
                return false;
            }
            string filename = files[0];
            ulong fileCheckSum = SonicControlPanelCE.Utility.Utility.GetFileCheckSum(filename);
            return (num == fileCheckSum);
        }

        /// <summary>
        /// Stops the cursor thread before the form closes so it no longer invokes on the disposing
        /// label.
        /// </summary>
        private void frmBootstrap_Closing(object sender, CancelEventArgs e)
        {
            this.AbortCursorThread();
        }

        /// <summary>
        /// Each KeyDown with key value 0x24 increments the counter; the fifth such press enables
        /// updates without the external supply. Every key is marked handled, so none reaches the
        /// focused control.
        /// </summary>
        private void frmBootstrap_KeyDown(object sender, KeyEventArgs e)
        {
            lock (this)
            {
                if (e.KeyValue == 0x24)
                {
                    this._menuKeypressCount++;
                    if (this._menuKeypressCount > 4)
                    {
                        this._bAllowFwUpdateWoSupply = true;
                    }
                }
                e.Handled = true;
            }
        }

        /// <summary>
        /// The '0' key starts touch calibration only while the buttons are enabled; all key presses
        /// are marked handled.
        /// </summary>
        private void frmBootstrap_KeyPress(object sender, KeyPressEventArgs e)
        {
            lock (this)
            {
                switch (e.KeyChar)
                {
                    case '0':
                        if (this._isKeypadEnabled)
                        {
                            this.ActivateCalibration();
                        }
                        break;
                }
                e.Handled = true;
            }
        }

        /// <summary>
        /// Reads the factory image first, waits one second, then reads the user image, so both
        /// version sets are filled and the user image is requested last. Only KittyHawk shows the
        /// Rev2 indicator.
        /// </summary>
        private void frmBootstrap_Load(object sender, EventArgs e)
        {
            this.ReconfigAndUpdateVersionBoardIDLabels(_FactoryImage);
            Thread.Sleep(1000);
            this.ReconfigAndUpdateVersionBoardIDLabels(_UserImage);
            if (SonicControlPanelCE.Settings.Settings.AppStartupDriver == "KittyHawk")
            {
                this.lblRev2Hw.Visible = true;
                this.lblIsRev2Label.Visible = true;
                if (this.SonicHW.IsRev2HW)
                {
                    this.lblRev2Hw.Text = "Yes";
                }
                else
                {
                    this.lblRev2Hw.Text = "No";
                }
            }
        }

        /// <summary>
        /// Set once in the constructor from the EEPROM options byte and read by the firmware-update
        /// checks.
        /// </summary>
        private bool IsChineseLanguageOption { get; set; }

        /// <summary>
        /// Signature used to marshal pointer-position text from the worker thread to UpdateText.
        /// </summary>
        public delegate void UpdateTextCallback(string text);
    }
}
