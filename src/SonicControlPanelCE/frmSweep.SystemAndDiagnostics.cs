/*
 * Runs the service and diagnostics controls of the sweep form: power monitor status, the Windows
 * CE clock, HID cursor and touch switches, copying firmware images from a USB drive, FPGA
 * reconfiguration, partition erase, external power sensor reads, SPI capture, external reference
 * lock polling and the VVM panel. Most handlers call into clsSweep or clsSweep.HWInstance and
 * write the result into a text box or label on the form. Several panels reuse txtServiceData by
 * placing it over displayControl1 at the same size. Long steps keep the UI responsive with
 * Application.DoEvents on the UI thread. The one exception is the continuous power sensor reader,
 * which runs on its own thread until _stopReadingSensor is set. Sensor commands open the COM1 link
 * through USBComm, and most paths close it again afterwards.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;
using SonicHWLib;
using SonicVnaCommon = SonicHWLib.SonicVnaCommon;
using SonicControlPanelCE;
using OptionManager;
using OpenNETCF.Windows.Forms;
using UsbFunctionDriver;
using PInvoke;
using PostSharp.Aspects;
using PostSharp.Extensibility;
using PostSharp;
using PostSharp.Aspects.Internals;

namespace SonicControlPanelCE
{
    public partial class frmSweep : System.Windows.Forms.Form
    {

        #region BUTTON AND CHECKBOX METHODS

        /// <summary>
        /// Lays txtServiceData over the plot area and queries the power monitor once through the
        /// manufacturing call. It writes one tab-separated line per field, grouped as battery 1,
        /// battery 2, then supply and charge, with a blank line between groups. The placeholder
        /// text is replaced by the full report once the query returns.
        /// </summary>
        private void btnBatteriesPresent_Click(object sender, EventArgs e)
        {
            string fullStatString = string.Empty;
            SonicVnaCommon.PowerMonitorStruct powerStat = new SonicVnaCommon.PowerMonitorStruct();
            bool chargeAvailable = false;
            
            txtServiceData.Location = displayControl1.Location;
            txtServiceData.Visible = true;
            txtServiceData.Height = displayControl1.Height;
            txtServiceData.Width = displayControl1.Width;
            txtServiceData.Text = "Getting Battery Status....";
            
            // Both arguments are filled by reference. chargeAvailable is what the report prints as
            // "Battery Is Charging".
            clsSweep.GetPowerMonitorStatus_Manufacturing(ref powerStat, ref chargeAvailable);

            fullStatString += "Batt1Charging: \t" + powerStat.Batt1Charging.ToString() + "\r\n";
             fullStatString += "Batt1Fault:  \t" + powerStat.Batt1Fault.ToString() + "\r\n";
             fullStatString += "Batt1Installed:  \t" + powerStat.Batt1Installed.ToString() + "\r\n";
             fullStatString += "\r\n";

             fullStatString += "Batt2Charging:  \t" + powerStat.Batt2Charging.ToString() + "\r\n";
             fullStatString += "Batt2Fault:  \t" + powerStat.Batt2Fault.ToString() + "\r\n";
             fullStatString += "Batt2Installed  :\t" + powerStat.Batt2Installed.ToString() + "\r\n";
             fullStatString += "\r\n";

             fullStatString += "ExtSupplyPresent:  \t" + powerStat.ExtSupplyPresent.ToString() + "\r\n";
             fullStatString += "ExtSupplyFault:  \t" + powerStat.ExtSupplyFault.ToString() + "\r\n";
             fullStatString += "PercentChargeRemaining1:  \t" + powerStat.PercentChargeRemaining1.ToString() + "\r\n";
             fullStatString += "PercentChargeRemaining2:  \t" + powerStat.PercentChargeRemaining2.ToString() + "\r\n";
             fullStatString += "Battery Is Charging = " + chargeAvailable.ToString() + "\r\n";
             fullStatString += "\r\n";

             txtServiceData.Text = fullStatString;

        }

        // Sets a new systemtime in Windows CE, takes a .NET datetime structure
        public void SetDataTime(DateTime setDateTime)
        {
            // Reads the current CE time first so the struct starts out populated. Every date and
            // time field is then overwritten from setDateTime below.
            SystemTime wcesystime = new SystemTime();
            WinCEGetSystemTime(ref wcesystime);

            // Convert .NET System.DateTime to windows CE SystemTime
            try
            {
                // Each cast to ushort keeps its value, since DateTime components are always in
                // range (hour 0–23, month 1–12, year 1–9999).
                wcesystime.Hour = (ushort)setDateTime.Hour;
                wcesystime.Minute = (ushort)setDateTime.Minute;
                wcesystime.Second = (ushort)setDateTime.Second;
                wcesystime.Millisecond = (ushort)setDateTime.Millisecond;
                wcesystime.Day = (ushort)setDateTime.Day;
                wcesystime.Month = (ushort)setDateTime.Month;
                wcesystime.Year = (ushort)setDateTime.Year;

                // The clock is changed only once, after every field has been filled, so it never
                // holds a half-updated time.
                WinCESetSystemTime(ref wcesystime);
            }
            catch
            {
                throw;
            }
        }

        // Gets current system time in Windows CE, returns a .NET datetime structure
        public DateTime GetDateTime()
        {
            SystemTime wcesystime = new SystemTime();
            WinCEGetSystemTime(ref wcesystime);
            // The DateTime constructor throws ArgumentOutOfRangeException if any CE field is out
            // of range (for example Month 0). The result has DateTimeKind.Unspecified.
            return new DateTime(wcesystime.Year, wcesystime.Month, wcesystime.Day, wcesystime.Hour, wcesystime.Minute, wcesystime.Second, wcesystime.Millisecond);
        }

        private void chkCursorEnable_CheckStateChanged(object sender, EventArgs e)
        {
            // Fetches the HID control from the factory on every change and copies the checkbox
            // state straight onto EnableCursor.
            IHidControl hidCntrl = SonicHWLibFactory.GetSonicHidControl();
            if (chkCursorEnable.Checked)
            {
                hidCntrl.EnableCursor = true;
            }
            else
            {
                hidCntrl.EnableCursor = false;
            }
        }

        private void chkTouchEnable_CheckStateChanged(object sender, EventArgs e)
        {
            // Same pattern as the cursor checkbox: the checked state maps directly onto
            // EnableTouchPanel.
            IHidControl hidCntrl = SonicHWLibFactory.GetSonicHidControl();
            if (chkTouchEnable.Checked)
            {
                hidCntrl.EnableTouchPanel = true;
            }
            else
            {
                hidCntrl.EnableTouchPanel = false;
            }
        }

        /// <summary>
        /// Returns null when the folder does not exist and an empty list when it exists but nothing
        /// matches. btnFirmwareUpdate_Click relies on that difference to choose its error message.
        /// fileName is a search pattern such as "*.bin". The non-recursive branch lists only the
        /// top folder.
        /// </summary>
        static List<string> LocateFiles(string path, string fileName, bool bRecursive)
        {
            if (!System.IO.Directory.Exists(path))
            {
                return null;
            }

            List<string> paths = new List<string>();
            if (bRecursive)
            {
                GetFilesRec(path, fileName, paths);
            }
            else
            {
                string[] found = System.IO.Directory.GetFiles(path, fileName);

                foreach (string f in found)
                    paths.Add(f);
            }

            return paths;

        }

        /// <summary>
        /// Depth first, and each subfolder's matches are added before the current folder's own
        /// files. For root\a.bin and root\sub\b.bin, the list ends up as sub\b.bin, then a.bin.
        /// Exceptions from unreadable folders are not caught here.
        /// </summary>
        static void GetFilesRec(string dirpath, string fileName, List<string> paths)
        {
            string[] dirs = System.IO.Directory.GetDirectories(dirpath);

            foreach (string dir in dirs)
            {
                GetFilesRec(dir, fileName, paths);
            }

            string[] foundFiles = System.IO.Directory.GetFiles(dirpath, fileName);
            foreach (string foundFile in foundFiles)
            {
                paths.Add(foundFile);
            }
        }

        /// <summary>
        /// Copies only the files directly inside directory; subfolders are not copied. Existing
        /// files at the destination are overwritten. The method returns false at the first failed
        /// copy and leaves the files already copied in place. An empty folder returns true. A
        /// missing source folder throws from GetFiles, because that call is outside the try.
        /// </summary>
        static bool CopyFiles(string directory, string destination)
        {
            string[] filenames = System.IO.Directory.GetFiles(directory);
            
            foreach (string filename in filenames)
            {
                string noPathName = System.IO.Path.GetFileName(filename);
                string destName = System.IO.Path.Combine(destination, noPathName);

                try
                {
                    System.IO.File.Copy(filename, destName, true);
                }
                catch (Exception )
                {
                    return false; 
                }
            }

            return true;
        }

        /// <summary>
        /// Searches depth first with a case-insensitive name match. At each level it tests a
        /// folder's own name, then searches inside that folder before moving to its next sibling.
        /// The drive argument itself is never matched, only folders below it. It returns the first
        /// hit, or null when nothing matches or the start folder is missing.
        /// </summary>
        static string LocateFolder(string drive, string folderName)
        {
            if (!System.IO.Directory.Exists(drive))
            {
                return null;
            }

            string[] toplevel = System.IO.Directory.GetDirectories(drive);

            string found = null;
            foreach (string folder in toplevel)
            {
                string noPathName = System.IO.Path.GetFileName(folder);
                if (0 == string.Compare(noPathName, folderName, true))
                {
                    found = folder;
                    break;
                }

                // found is overwritten on every pass, so a null from one sibling's subtree does
                // not end the loop. Only a non-null result breaks out.
                found = LocateFolder(folder, folderName);
                
                if (null != found)
                {
                    break;
                }
            }

            return found;
        }

        /// <summary>
        /// Only a Yes answer proceeds; No and Cancel both do nothing. The flow is: pick the update
        /// folder from the startup driver setting, copy the first .bin file found there to
        /// \cpl\NK.bin, then copy the spl and ipl folder contents if they exist below the update
        /// folder, and finally offer a reset. Every exception, including the IOExceptions thrown
        /// for failed spl or ipl copies, reaches the single catch, which shows its message.
        /// </summary>
        private void btnFirmwareUpdate_Click(object sender, EventArgs e)
        {
            string deviceDirectory = "\\cpl\\";

            string kittyHawkDir = "";
            string sourcePath = "";
            string destPath = "";

            DialogResult result = (MessageBox.Show("Would you like to Update the system Firmware?", "Firmware Update", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1));

            // Ask the user if he really wants to update.
            if (result == DialogResult.Yes)
            {

                try
                {
                    Cursor oldCursor = Cursor.Current;

                    bool bRecursive = false;

                    // The using block disposes the CursorKeeper on every exit path, including the
                    // early returns and the thrown IOExceptions below.
                    using (new CursorKeeper(Cursors.WaitCursor))
                    {
                        // The startup driver setting selects which product folder on the USB drive
                        // holds the update files.
                        if (SonicControlPanelCE.Settings.Settings.AppStartupDriver == "KittyHawk")
                        {
                            kittyHawkDir = "\\USB\\Rendalor\\S820E\\FW_Update\\";
                        }
                        else
                        {
                            //USB I/F drive 
                            kittyHawkDir = "\\USB\\Rendalor\\S331L\\FW_Update\\";
                        }

                        // Let app breathe and process messages so that it doesn't appear to be hanging while
                        // waiting for the file search to be complete.
                        Application.DoEvents();
                        // Sleep(0) gives up the rest of this time slice, so other ready threads
                        // run before the file search.
                        System.Threading.Thread.Sleep(0); // Yield to all threads that are ready to run.

                        // Search for the .bin files
                        List<string> bins = LocateFiles(kittyHawkDir, "*.bin", bRecursive);

                        // The USB drive was not found
                        if (null == bins)
                        {
                            // A null result means the update folder path does not exist on the
                            // device.
                            Cursor.Current = oldCursor;
                            MessageBox.Show("The USB drive was not found", "Firmware Update Failed", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                            return;
                        }

                        // We found no .bin files
                        if (bins.Count == 0)
                        {
                            Cursor.Current = oldCursor;
                            MessageBox.Show("The .bin file was not found", "Firmware Update Failed", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                            return;
                        }

                        Cursor.Show();

                        // Only the first match is used when several .bin files are present, in the
                        // order Directory.GetFiles returned them.
                        sourcePath = bins[0];

                        string fileName = System.IO.Path.GetFileName(sourcePath);
                        // The destination name is always NK.bin, whatever the source file is
                        // called.
                        destPath = System.IO.Path.Combine(deviceDirectory, "NK.bin");

                        Application.DoEvents();
                        System.Threading.Thread.Sleep(0); // Yield to all threads that are ready to run.
                        Cursor.Show();

                        // The true argument overwrites any existing NK.bin in the target folder.
                        System.IO.File.Copy(sourcePath, destPath, true);

                        Application.DoEvents();
                        System.Threading.Thread.Sleep(0); // Yield to all threads that are ready to run.
                        Cursor.Show();

                        // Copy DSP images now
                        string targetName = "spl";
                        string spldestPath = "\\cpl\\";
                        // The spl folder may sit at any depth below the update folder. If it is
                        // not found, this step is skipped without a message.
                        string sourceFolder = LocateFolder(kittyHawkDir, targetName);
                        if (!string.IsNullOrEmpty(sourceFolder))
                        {
                            // A copy that fails part way stops the update. It leaves
                            // the files already copied in place.
                            if (!CopyFiles(sourceFolder, spldestPath))
                            {
                                throw new System.IO.IOException("The spl images could not be copied.");
                            }
                        }

                        targetName = "ipl";
                        // The ipl images go to a different device folder than the spl images and
                        // NK.bin.
                        string ipldestPath = "\\lolo\\";
                        sourceFolder = LocateFolder(kittyHawkDir, targetName);
                        if (!string.IsNullOrEmpty(sourceFolder))
                        {
                            if (!CopyFiles(sourceFolder, ipldestPath))
                            {
                                throw new System.IO.IOException("The ipl images could not be copied.");
                            }
                        }
                    }

                    // Ask the user if this is ok to proceed.
                    result = (MessageBox.Show("Please recycle power to apply new update", "Recycle Power Now?", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1));

                    // Yes restarts the device with the Reset extent. No leaves the copied files in
                    // place without restarting.
                    if (result == DialogResult.Yes)
                    {
                        clsSweep.ShutDown(OS_ShutdownExtent.Reset);
                    }

                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "File Copy Failed", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                }
            } // if (result == DialogResult.Yes)
        }

        private void Thread_BusyCursor()
        {
            // Save the cursor state.
            Cursor ov = Cursor.Current;

            // set the hour-glass
            Cursor.Current = Cursors.WaitCursor;
            while (true)
            {
                Application.DoEvents();

                System.Threading.Thread.Sleep(200);
            }
        }

        /// <summary>
        /// Acts as a toggle. The first click shows the overlay and the Save button and fills the
        /// text with the factory frequency list. The next click hides both and clears the Save
        /// button's Tag.
        /// </summary>
        private void btnFactoryFrequencyList_Click(object sender, EventArgs e)
        {
            if (txtServiceData.Visible == false)
            {
                txtServiceData.Location = displayControl1.Location;
                txtServiceData.Visible = true;
                txtServiceData.Height = displayControl1.Height;
                txtServiceData.Width = displayControl1.Width;
                txtServiceData.Text = "";

                // Uses displayControl1's width and height as coordinates, which puts the button 30
                // px in from the right and flush with the bottom of an area that size.
                btnSaveData.Location = new Point(displayControl1.Width - btnSaveData.Width - 30, displayControl1.Height - btnSaveData.Height);
                btnSaveData.Height = btnGetIFNormData.Height;
                btnSaveData.Visible = true;

                // The Tag records which data set the text box currently holds. It is reset to an
                // empty string when the panel is hidden.
                btnSaveData.Tag = "FactoryFrequencyListData";

                // Lets the overlay paint before the hardware query, which can take a while, fills
                // it.
                Application.DoEvents();
                // The text box is passed by reference so the query can write its results straight
                // into it.
                clsSweep.GetHWDataSet(SonicVnaCommon.QueriableDataEnum.QUERY_ID_FACTORY_FREQUENCY_LIST, ref txtServiceData);
                txtServiceData.Visible = true;
            }
            else
            {
                txtServiceData.Visible = false;
                btnSaveData.Visible = false;
                btnSaveData.Tag = "";
            }
        }

        private void chkEncoderClicks_CheckStateChanged(object sender, EventArgs e)
        {
            int result = 0;

            if (chkEncoderSilent.Checked)
            {
                // Writes 1 to EncoderSilent under HARDWARE\DEVICEMAP\TOUCH when the silent box is
                // checked and 0 otherwise.
                result = cPInvoke.SetRegistry(2, "HARDWARE\\DEVICEMAP\\TOUCH", "EncoderSilent", 1);
            }
            else
            {
                result = cPInvoke.SetRegistry(2, "HARDWARE\\DEVICEMAP\\TOUCH", "EncoderSilent", 0);
            }
        }

        #endregion // BUTTON AND CHECKBOX METHODS

        #region KEYBOARD INPUT AND VALIDATION

        /// <summary>
        /// Return applies the typed scale and restarts the sweep. Digits pass through, '+' and '-'
        /// are swallowed, and every other key (including '.' and Backspace) passes through. On a
        /// parse failure a message is shown and e.Handled stays false.
        /// </summary>
        private void txtScalePerDiv_KeyPress(System.Object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            //// Check for a Return Character.
            if (e.KeyChar == (char)Keys.Return)
            {
                try
                {
                    // Set before the conversion, so the flag stays true even when the text fails
                    // to parse.
                    bRecreateGraphs = true;
                    // No range check is made here; the 0.01–10 limits live only in
                    // txtScalePerDiv_Validate.
                    clsSweep.ScalePerDiv = Convert.ToSingle(txtScalePerDiv.Text);

                    RestartSweep();

                    e.Handled = true;
                }
                catch (System.FormatException)
                {
                    MessageBox.Show("Please re-enter value correctly", "Invalid Entry");
                }
            }
            else if (e.KeyChar >= '0' && e.KeyChar <= '9') // Check for Digits 0 - 9.
            {
                // Pass thru keypress.
            }
            else if (e.KeyChar == '+' || e.KeyChar == '-')
            {
                e.Handled = true;
            }
            else
            {
                // Pass thru KeyPress.
            }
        }

        private void txtScalePerDiv_KeyDown(System.Object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Remove the last character.
            if (e.KeyCode == System.Windows.Forms.Keys.Down)
            {
                // The Down arrow acts as a backspace: "2.5" becomes "2." and the caret moves to
                // the end.
                int i = txtScalePerDiv.Text.Length;
                if (i > 0)
                {
                    string s = txtScalePerDiv.Text;
                    txtScalePerDiv.Text = s.Remove(i - 1, 1);
                    txtScalePerDiv.SelectionStart = txtScalePerDiv.Text.Length;
                }
            }
        }

        /// <summary>
        /// Returns true only when the text parses and lies outside 0.01–10. For example, 12 shows
        /// the warning and sets Cancel. Text that does not parse, such as "abc", leaves Cancel
        /// false and returns false. The assignment to scaleVal changes only the local copy.
        /// </summary>
        private bool txtScalePerDiv_Validate(float scaleVal, CancelEventArgs e)
        {
            // Cancel the Validation until corrected.
            e.Cancel = false;

            // Test for Real Value.
            try
            {
                scaleVal = Convert.ToSingle(txtScalePerDiv.Text);

                if (scaleVal < 0.01 || scaleVal > 10)
                {
                    MessageBox.Show("Scale value is out of range", "Scale range : 0.01 - 10.00", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    e.Cancel = true;     // Cancel Validation.
                }
            }
            catch (System.FormatException)
            {
                // Pass thru Validation
            }

            return e.Cancel;
        }

        private void txtMeasPerBlock_KeyPress(System.Object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Check for a Return Character.
            if (e.KeyChar == (char)Keys.Return)
            {
                try
                {
                    // Set before the value is checked, so it stays true even when the entry is
                    // rejected below.
                    bRecreateGraphs = true;

                    // Verify that there is a value here and it has not been cleared
                    // by the back button.
                    if (Convert.ToUInt32(txtMeasPerBlock.Text) > 0 && Convert.ToUInt32(txtMeasPerBlock.Text) <= clsSweep.NumberOfPoints)
                    {
                        // Accepted only in the range 1 to clsSweep.NumberOfPoints. With 201
                        // points, entering 250 changes nothing and shows no message. Empty text
                        // throws FormatException and shows the error box instead.
                        clsSweep.MeasurementBlockSize = Convert.ToUInt32(txtMeasPerBlock.Text);
                        RestartSweep();
                    }

                    e.Handled = true;
                }
                catch (System.FormatException)
                {
                    MessageBox.Show("Please re-enter value correctly", "Invalid Entry");
                }
            }
            else if (e.KeyChar >= '0' && e.KeyChar <= '9') // Check for Digits 0 - 9.
            {
                // Pass thru keypress.
            }
            else if (e.KeyChar == '+' || e.KeyChar == '-')
            {
                e.Handled = true;
            }
            else
            {
                // Pass thru KeyPress.
            }
        }

        #endregion // KEYBOARD INPUT AND VALIDATION

        #region RF OUTPUT

        private void rbHiPwr_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged fires both for the button that becomes checked and the one that
            // becomes unchecked. Acting only when Checked is true means one selection sends one
            // SetRfOutputLevel call. The two handlers below follow the same rule.
            if (rbHiPwr.Checked)
            {
                clsSweep.SetRfOutputLevel(RfPowerLevelEnum.RF_PWR_HIGH);
            }
        }

        private void rbLoPwr_CheckedChanged(object sender, EventArgs e)
        {
            if (rbLoPwr.Checked)
            {
                clsSweep.SetRfOutputLevel(RfPowerLevelEnum.RF_PWR_LOW);
            }
        }

        private void rbRfOff_CheckedChanged(object sender, EventArgs e)
        {
            if (rbRfOff.Checked)
            {
                clsSweep.SetRfOutputLevel(RfPowerLevelEnum.RF_PWR_OFF);
            }
        }

        #endregion // RF OUTPUT

        #region FPGA RECONFIGURATION

        private void btnFpgaFactoryReconfig_Click(object sender, EventArgs e)
        {
            // Blocks the UI thread for 5 s after triggering, then reports the image actually
            // running: 0 shows as Factory and any other value as User. The version is formatted as
            // major.minor with no padding, so major 3 and minor 7 give "3.7".
            clsSweep.HWInstance.TriggerFpgaFactoryReconfiguration();

            // Wait for the system to come back.
            System.Threading.Thread.Sleep(5000);

            // Determine which image is running.
            string tempStr = "User";
            int tempInt = clsSweep.HWInstance.CurrentFpgaImageRunning();
            if (tempInt == 0)
            {
                tempStr = "Factory";
            }

            int major = 0;
            int minor = 0;
            clsSweep.HWInstance.GetVersionNumbers(ref major, ref minor);
            txtFpgaVersion.Text = major.ToString() + "." + minor.ToString();

            MessageBox.Show("Factory FPGA Reconfiguration is Complete!  The " + tempStr + " is running.", "Done!",
                                MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
        }

        private void btnFpgaUserReconfig_Click(object sender, EventArgs e)
        {
            // Same sequence as the factory reconfiguration. The message names the image that
            // reports as running, which is not necessarily the one requested.
            clsSweep.HWInstance.TriggerFpgaUserReconfiguration();

            // Wait for the system to come back.
            System.Threading.Thread.Sleep(5000);

            string tempStr = "User";
            int tempInt = clsSweep.HWInstance.CurrentFpgaImageRunning();
            if (tempInt == 0)
            {
                tempStr = "Factory";
            }

            int major = 0;
            int minor = 0;
            clsSweep.HWInstance.GetVersionNumbers(ref major, ref minor);
            txtFpgaVersion.Text = major.ToString() + "." + minor.ToString();

            MessageBox.Show("USER FPGA Reconfiguration is Complete!  The " + tempStr + " is running.", "Done!",
                                MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
        }

        private void btnSanitize_Click(object sender, System.EventArgs e)
        {
            DialogResult result = (MessageBox.Show("This operation will erase the entire User partition content.  Continue?", "Sanitize User Partition?", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1));

            if (DialogResult.Yes == result)
            {
                // The erase runs on the UI thread, so the wait cursor stays up for its whole
                // duration. The result is reported only as Pass or Fail.
                Cursor.Current = Cursors.WaitCursor;
                bool erase_result = SonicHWLib.SonicVnaCommon.YaffsIO.Instance.ErasePartition("User", true);
                Cursor.Current = Cursors.Default;

                MessageBox.Show("Sanitization Result: " + (erase_result ? "Pass" : "Fail"), "User Partition Sanitization", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
            }
        }

        #endregion // FPGA RECONFIGURATION

        #region LCD DIMMING

        private void btnBackLightDimming_Click(object sender, System.EventArgs e)
        {
        }

        #endregion // LCD DIMMING

        #region VNA DIAGNOSTICS OP / SENSORS

        private void pnlDiagnostics_GotFocus(object sender, EventArgs e)
        {
        }

        private void btnZeroHourOfOperation_Click(object sender, EventArgs e)
        {
            uint newHours = 0;

            // The default button is No (Button2), so pressing Enter does not clear the counter.
            if (MessageBox.Show("Are you sure you'd like to zero out the Hours of Operation?", "Zero out Hours of Operation", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
            {
                clsSweep.HWInstance.SaveHoursOfOperation(newHours);

                // Update the text box with the new value.
                SonicVnaCommon.ConfigInfo ci = clsSweep.HWInstance.GetConfigFromEEPROM();
                txtHourOfOperation.Text = ci.HoursOfOperation.ToString();
            }
        }

        private void btnFrmBootstrap_Click(object sender, EventArgs e)
        {
            // A new bootstrap form is created on every click and replaces the formBootstrap field.
            // This form stays hidden while the modal dialog is open, because ShowDialog blocks
            // until the dialog closes.
            formBootstrap = new frmBootstrap();

            this.Visible = false;

            formBootstrap.ShowDialog();

            // Allow for serial port to close.
            System.Threading.Thread.Sleep(100);

            this.Visible = true;
        }

        private void buttonReadSensor_Click(object sender, EventArgs e)
        {
            // Tag "0" means idle and "1" means reading. If the first connection attempt fails, the
            // method returns with the button still showing Start.
            if (buttonReadSensor.Tag.ToString() == "0")
            {
                if (!ZENDARO.Ham.HiPM.USBComm.TryConnectToUSB("COM1:"))
                {
                    return;
                }

                buttonReadSensor.Tag = "1";
                buttonReadSensor.Text = "Stop Reading";

                // Cleared before the thread starts, so the reader loop does not see a stop request
                // left over from the previous run.
                _stopReadingSensor = false;

                // Launch a separate thread for the sensor reading.                

                System.Threading.ThreadStart threadStart = new System.Threading.ThreadStart(PowerSensorUpdate);

                powerSensorUpdateThread = new System.Threading.Thread(threadStart);
                // A foreground thread keeps the process alive until it ends or is stopped here.
                powerSensorUpdateThread.IsBackground = false;
                powerSensorUpdateThread.Start();

                return;
            }

            buttonReadSensor.Tag = "0";
            buttonReadSensor.Text = "Start Reading";

            // Sets the stop flag, gives the loop 100 ms to see it, then aborts the thread and
            // closes the COM1 link.
            _stopReadingSensor = true;

            System.Threading.Thread.Sleep(100);

            // Kill the thread.
            powerSensorUpdateThread.Abort();
            powerSensorUpdateThread = null;

            ZENDARO.Ham.HiPM.USBComm.Disconnect();
        }

        private void PowerSensorUpdate()
        {
            // InitPowerSensor closes the link after setting up the sensor, so the link is opened
            // again on the next line before the loop starts.
            InitPowerSensor();
            ZENDARO.Ham.HiPM.USBComm.TryConnectToUSB("COM1:");

            while (!_stopReadingSensor)
            {
                // Each pass restarts the stopwatch, sends the trigger command and reads one reply.
                // The elapsed time shown is measured from this point.
                psSw.Go();

                if (ZENDARO.Ham.HiPM.USBComm.Write("TRGIMM\n\0"))
                {
                    ZENDARO.Ham.HiPM.USBComm.Read();

                    if (txtSensorReading.InvokeRequired)
                    {
                        UpdateSensorReadingCallback d = new UpdateSensorReadingCallback(this.UpdatePowerSensorReading);
                        // Invoke runs UpdatePowerSensorReading on the UI thread and blocks this
                        // thread until it finishes. That path shows both the reply and the elapsed
                        // time.
                        this.Invoke(d);
                    }
                    else
                    {
                        txtSensorReading.Text = ZENDARO.Ham.HiPM.USBComm.Response;
                    }
                }

                Application.DoEvents();
            }
        }

        private void UpdatePowerSensorReading()
        {
            // Runs on the UI thread and shows the time since the last psSw.Go() together with the
            // latest reply held by USBComm.
            lblElapsedSensorReading.Text = psSw.Elapsed_ms().ToString() + " ms";
            txtSensorReading.Text = ZENDARO.Ham.HiPM.USBComm.Response;
        }

        private void InitPowerSensor()
        {
            // Setup runs once. If the connection attempt fails, the flag stays false and the next
            // caller tries again.
            if (_sensorInitialized)
            {
                return;
            }

            if (ZENDARO.Ham.HiPM.USBComm.TryConnectToUSB("COM1:"))
            {
                ZENDARO.Ham.HiPM.USBComm.Write("START\n");
                // Two reads follow START. After that, the configuration commands are written
                // without reading their replies.
                ZENDARO.Ham.HiPM.USBComm.Read();
                ZENDARO.Ham.HiPM.USBComm.Read();
                ZENDARO.Ham.HiPM.USBComm.Write("AVGCNT 1\n");
                ZENDARO.Ham.HiPM.USBComm.Write("RST\n");
                ZENDARO.Ham.HiPM.USBComm.Write("CHAPERT 1\n");
                ZENDARO.Ham.HiPM.USBComm.Write("SETRNG 2\n\0");
                System.Threading.Thread.Sleep(100);
                // After the 100 ms pause, this discards any replies still pending, so they do not
                // reach the next read.
                ZENDARO.Ham.HiPM.USBComm.ClearInputBuffer();
                _sensorInitialized = true;
                ZENDARO.Ham.HiPM.USBComm.Disconnect();
            }
        }

        private void btnSinglePwrSnsrReading_Click(object sender, EventArgs e)
        {
            try
            {
                // The button is disabled while the request runs and re-enabled in finally, even if
                // an exception is swallowed.
                btnSinglePwrSnsrReading.Enabled = false;

                InitPowerSensor();

                txtSensorReading.Text = SendSensorCommand("TRGIMM\n\0");

                // An empty reply clears the init flag so the next click runs the sensor setup
                // again. A failed connection returns "No Sensor" instead, which does not reset the
                // flag.
                if(txtSensorReading.Text == "")
                {
                    _sensorInitialized = false;
                }
            }
            catch(Exception)
            {
            }
            finally
            {
                btnSinglePwrSnsrReading.Enabled = true;
            }
        }

        private void btnSingleBlackbirdReading_Click(object sender, EventArgs e)
        {
            try
            {
                btnSingleBlackbirdReading.Enabled = false;

                // Sends a query command without running InitPowerSensor first.
                txtSensorReading.Text = SendSensorCommand("PWR?\n");
            }
            catch (Exception)
            {

            }
            finally
            {
                btnSingleBlackbirdReading.Enabled = true;
            }
        }

        private string SendSensorCommand(string command)
        {
            string response = string.Empty;
            string elapsedTime = "0";

            // Connects, clears stale input, times the write and read, and returns the reply. If
            // the connection fails it returns "No Sensor" with an elapsed time of "0". If the
            // write fails, the reply stays empty.
            if (ZENDARO.Ham.HiPM.USBComm.TryConnectToUSB("COM1:"))
            {
                ZENDARO.Ham.HiPM.USBComm.ClearInputBuffer();
            
                psSw.Go();

                if (ZENDARO.Ham.HiPM.USBComm.Write(command))
                {
                    // Waits 1 ms after the write before the read.
                    System.Threading.Thread.Sleep(1);
                    ZENDARO.Ham.HiPM.USBComm.Read();
                    response = ZENDARO.Ham.HiPM.USBComm.Response;
                }

                elapsedTime = psSw.Elapsed_ms().ToString();
            }
            else
            {
                response = "No Sensor";
            }

            // From a worker thread, the label and text are set through UpdatePowerSensorReading.
            // From the UI thread, only the elapsed-time label is set here, for example "12 ms",
            // and the caller writes the returned text.
            if (txtSensorReading.InvokeRequired)
            {
                UpdateSensorReadingCallback d = new UpdateSensorReadingCallback(this.UpdatePowerSensorReading);
                this.Invoke(d);
            }
            else
            {
                lblElapsedSensorReading.Text = elapsedTime.TrimEnd('\n') + " ms";
            }
            
            // Runs on both branches, including after a failed connection attempt.
            ZENDARO.Ham.HiPM.USBComm.Disconnect();

            return response;
        }

        #endregion // VNA DIAGNOSTICS OP / SENSORS

        #region SPI READER

        private void btnSpiCapture_Click(object sender, EventArgs e)
        {
            uint bufferSize = 0;

            try
            {
                txtSpiData.Text = "";

                btnSpiCapture.Enabled = false;

                // Can proceed if its a valid number.
                bufferSize = System.Convert.ToUInt32(txtNumSpiMeasurements.Text) * 4;

                int[] buffer = new int[bufferSize/4];

                // Runs at least once. While _loopSpiMeasurement is true, it keeps refilling the
                // same buffer, and DoEvents lets the checkbox clear the flag to end the loop. Only
                // the last capture is displayed.
                do
                {
                    // Read in the fixed data.
                    clsSweep.HWInstance.ReadSpiBus(bufferSize, ref buffer );

                    // Process events.
                    Application.DoEvents();

                }
                while ( _loopSpiMeasurement );
            
                foreach (int number in buffer)
                {
                    // Each value is written followed by a comma, so the text ends with a trailing
                    // comma. Non-numeric or empty counts throw before this point and show the
                    // error box.
                    txtSpiData.Text += number.ToString() + ",";
                }

                // Process events.
                Application.DoEvents();
            }
            catch (Exception)
            {
                MessageBox.Show("Unable to capture SPI data.  Verify that the number of points is specified correctly.");
            }
            finally
            {
                btnSpiCapture.Enabled = true;
            }
        }

        private void chkContinuousSpiMeasurement_CheckStateChanged(object sender, EventArgs e)
        {
            // The capture loop sees this change because DoEvents inside that loop processes this
            // event.
            _loopSpiMeasurement = chkContinuousSpiMeasurement.Checked;

            // Process events.
            Application.DoEvents();
        }

        private void timerExtRefDetect_Tick(object sender, EventArgs e)
        {
            int statusWord = 0;
            int expectedStatusWord = (int)SonicVnaCommon.StatusWord.refPllLocked | (int)SonicVnaCommon.StatusWord.refFreqValid;
            // The timer is disabled while the handler runs, so DoEvents below cannot start a
            // nested tick. It is re-enabled at the end.
            timerExtRefDetect.Enabled = false;

            clsSweep.HWInstance.IsExternalReferenceConnected(ref statusWord);

            // Check for both Ref_Pll_Lock and Ref_Freq_Valid to be set.
            // (Ref_Pll_Locked is sufficient for phase-3)
            if ((statusWord & expectedStatusWord) == expectedStatusWord)
            {
                txtExtRefLockStatus.BackColor = System.Drawing.Color.LimeGreen;
            }
            else if ((statusWord & (int)SonicVnaCommon.StatusWord.refPllLocked) == (int)SonicVnaCommon.StatusWord.refPllLocked)
            {
                txtExtRefLockStatus.BackColor = System.Drawing.Color.Yellow;
            }
            else
            {
                txtExtRefLockStatus.BackColor = System.Drawing.Color.White;
            }

            // Process events.
            Application.DoEvents();

            timerExtRefDetect.Enabled = true;
        }

        #endregion // SPI READER

        #region VEC VOLT METER (VVM)

        // This method will 'show' or 'hide' the VVM Panel based on the current location of it.
        private void btnShowHideVVM_Click(object sender, EventArgs e)
        {
            // Check to see if the VVM panel is currently hidden.
            if (btnShowHideVVM.Tag.ToString() == "Show")
            {
                // Refresh the VVM Frequency.
                try
                {
                    // Both values must parse before the panel is shown. If either one fails, a
                    // message appears and the panel stays where it was.
                    clsSweep.VvmFrequency = System.Convert.ToDouble(txtVvmFrequency.Text);
                    clsSweep.NumVvmSamplesPerPoint = System.Convert.ToUInt32(txtVvmSamplesPerPoint.Text);
                }
                catch (Exception)
                {
                    MessageBox.Show("Please re-enter value correctly", "Invalid Entry");
                    return;
                }

                // The panel is shown and hidden by moving it between two stored locations rather
                // than changing Visible. The Tag holds the action the next click will perform.
                pnlVVM.Location = visibleLocation;
                btnShowHideVVM.Tag = "Hide";
            }
            else
            {
                pnlVVM.Location = hiddenLocation;
                btnShowHideVVM.Tag = "Show";
            }
        }

        private void btnStartVvmSweep_Click(object sender, EventArgs e)
        {
            // We must stop any 'regular' sweep prior to restarting VVM.
            if (clsSweep.IsSweeping)
            {
                // Any regular sweep is stopped before the VVM sweep is toggled, and the Hold
                // button is disabled along with it.
                btnSweep.Text = "Start Sweep"; 
                DoStopSweep();
                this.btnHold.Enabled = false;
            }

            // The regular sweep button stays disabled while the VVM sweep runs. If the Tag matches
            // neither marker, only the regular-sweep stop above takes effect.
            if (btnStartVvmSweep.Tag.ToString() == notSweepingTag)
            {
                btnSweep.Enabled = false;

                btnStartVvmSweep.Tag = sweepingTag;
                btnStartVvmSweep.Text = "Stop";

                DoStartVvmSweep();
            }
            else if (btnStartVvmSweep.Tag.ToString() == sweepingTag)
            {
                btnSweep.Enabled = true;

                btnStartVvmSweep.Tag = notSweepingTag;
                btnStartVvmSweep.Text = "Start";

                DoStopVvmSweep();
            }
        }

        private void txtVvmFrequency_KeyPress(System.Object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            //// Check for a Return Character.
            if ( e.KeyChar == (char)Keys.Return )
            {
                try
                {
                    // Accepted only in the range 1 to 40000. A value outside that range shows a
                    // message and is not applied.
                    double freq = Convert.ToDouble(txtVvmFrequency.Text);

                    // Check to see if the value is within the range of 1 to 40000.
                    if( freq < 1.0 || freq > 40000.0 )
                    {
                        e.Handled = true;
                        MessageBox.Show("Please re-enter value correctly", "Entry Out Of Range");
                        return;
                    }

                    // Set the frequency.
                    clsSweep.VvmFrequency = freq;

                    // Save the color since we need to update it to indicate a successful set frequency.
                    Color savecolor = txtVvmFrequency.BackColor;
                                                
                    // Indicate the successful assignment of the frequency.
                    txtVvmFrequency.BackColor = System.Drawing.Color.LightGreen;

                    // Let the system repaint the color.
                    Application.DoEvents();

                    // Slightly delay so that the change can be seen.
                    System.Threading.Thread.Sleep(750);

                    // Restore the original color.
                    txtVvmFrequency.BackColor = savecolor;

                    // Let the system repaint the color.
                    Application.DoEvents();

                    e.Handled = true;
                }
                catch (System.FormatException)
                {
                    e.Handled = true;
                    MessageBox.Show("Please re-enter value correctly", "Invalid Entry");
                }
            }
            else if (e.KeyChar >= '0' && e.KeyChar <= '9') // Check for Digits 0 - 9.
            {
                // Pass thru Keypress.
            }
            else if (e.KeyChar == '+' || e.KeyChar == '-')
            {
                // '+' and '-' are swallowed, while '.' passes through, so decimal frequencies can
                // be typed.
                e.Handled = true;
            }
            else if (e.KeyChar == '.')
            {
                // Pass thru KeyPress.
            }
            else if (e.KeyChar == (char)Keys.Escape )
            {
                // Check to see if the string length has empty characters.
                if (txtVvmFrequency.Text.Length > 0)
                {
                    // Escape acts as a backspace: "1234" becomes "123". The selection then
                    // collapses to a caret at the end.
                    txtVvmFrequency.Text = txtVvmFrequency.Text.Substring(0, txtVvmFrequency.Text.Length-1);

                    // Clear the selection by de-selecting everything.
                    txtVvmFrequency.Select(txtVvmFrequency.Text.Length, 0);
                }
                e.Handled = true;
            }
            else
            {
                // Pass thru KeyPress.
            }

            
        }

        #endregion // VVM
    }
}
