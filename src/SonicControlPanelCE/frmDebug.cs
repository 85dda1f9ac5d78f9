/*
 * Event handlers and helpers for a debug form that drives the instrument hardware through the
 * SonicHW object and the SonicHWLib factory interfaces. Clickable labels toggle single
 * control-register bits. Each toggle sends the whole parameter block with SendDebugParameters,
 * reads it back with GetDebugData and redraws it with DisplayParameters. Raw memory can be read or
 * written at a hex offset, 2 or 4 bytes wide as chosen by rb16BitReadWrite. Validating handlers
 * hold the text boxes to their ranges by cancelling the focus change. EEPROM buttons read and
 * write the configuration record and the module board detector cal table, copying what they read
 * into text files in the working directory and into the shared txtEepromDump box.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace SonicControlPanelCE
{
    public partial class frmDebug : System.Windows.Forms.Form
    {
        //*************************** ListViews ******************
        public void InitializeListView()
        {
            // Column widths scale with the font size, which Convert.ToInt32 rounds to a whole
            // number: an 8.25 pt font gives 8, so the columns are 80 and 160 pixels wide.
            listView1.Columns.Add("Item",
                               10 * Convert.ToInt32(listView1.Font.Size),
                               HorizontalAlignment.Center);
            listView1.Columns.Add("Reading",
                               20 * Convert.ToInt32(listView1.Font.Size),
                               HorizontalAlignment.Center);
        }

        public void AddToListview(ListView lv, string Description, string Value)
        {
            // The two strings become the first and second columns of one new row, matching the
            // Item and Reading columns set up above.
            string[] DescVal = new string[2];

            DescVal[0] = Description;
            DescVal[1] = Value;

            ListViewItem Details = new ListViewItem(DescVal);
            lv.Items.Add(Details);
        }


        private void chkEnableVMON_CheckStateChanged(object sender, System.EventArgs e)
        {
            if (chkEnableVMON.Checked)
            {
                // Checking the box sets the flag and asks for a reading at once with VMonUpdate,
                // instead of waiting for the next update. Unchecking only clears the flag.
                bVmonEnable = true;
                VMonUpdate();

            }
            else
            {
                bVmonEnable = false;
            }
        }



        private void textStartFrequency_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Marking Enter as handled stops the text box from treating it as input, and
            // SetSingleFrequency then applies the typed value.
            if (e.KeyChar == (char)13)    // enter key
            {
                e.Handled = true;
                SetSingleFrequency();
            }
            else if
                ((e.KeyChar <= (char)57 || e.KeyChar >= (char)96) && (e.KeyChar >= (char)105))
            {
                e.Handled = true;
                textStartFrequency.Text += e.KeyChar;
            }
        }

        private void textStartFrequency_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // The Down key acts as a backspace: it removes the last character and leaves an empty
            // box unchanged.
            if (e.KeyCode == Keys.Down)     // keypad #2 key
            {
                int len;
                len = textStartFrequency.Text.Length;
                if (len > 0)
                {
                    string text;
                    text = textStartFrequency.Text;
                    textStartFrequency.Text = text.Remove(len - 1, 1);
                }
            }
            else if (e.KeyCode == Keys.Next)     // keypad #3 key  
            {
            }
            else if (e.KeyCode == Keys.Escape)     // escape key  
            {
            }
        }

        private void txtFOSDac_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Convert.ToUInt16 throws on text that is not a number, on negatives and on values
            // above 65535, and the catch below handles all of these. The explicit check only has
            // to reject 1024 to 65535.
            UInt16 MyUint = 0;
            try
            {
                MyUint = Convert.ToUInt16(txtFOSDac.Text);
                if (MyUint < 0 || MyUint > 1023)
                {
                    MessageBox.Show("FOS value is out of range"
                    , "FOS range : 0 - 1023", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);

                    // Setting Cancel keeps focus in the box, so the user must correct the value
                    // before moving on.
                    e.Cancel = true;
                }
            }
            catch (Exception v)
            {
                MessageBox.Show(v.Message);
                e.Cancel = true;
            }
        }


        private void txtFREFDac_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The same validation as FOS: the parse rejects non-numeric or 16-bit-overflowing
            // text, and the range check rejects 1024 and up.
            UInt16 MyUint = 0;
            try
            {
                MyUint = Convert.ToUInt16(txtFREFDac.Text);
                if (MyUint < 0 || MyUint > 1023)
                {
                    MessageBox.Show("FREF value is out of range"
                    , "FREF range : 0 - 1023", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);

                    e.Cancel = true;
                }
            }
            catch (Exception v)
            {
                MessageBox.Show(v.Message);
                e.Cancel = true;
            }
        }

        private void ControlReg_Click(object sender, System.EventArgs e)
        {
            // The panel is disabled during the send and read-back round trip, so a second click
            // can't start another update before the register display is refreshed.
            pnlControlBits.Enabled = false;     // disable control while processing

            System.Windows.Forms.Label l_blLabel = sender as System.Windows.Forms.LinkLabel;

            // A label drawn in green (0,192,0) marks a bit that is currently set, so clicking it
            // clears that bit. A label in any other colour has its bit set instead.
            if (l_blLabel.ForeColor == System.Drawing.Color.FromArgb(0, 192, 0))
            {
                // The Tag holds a bit number from 0 to 95 across three 32-bit registers: 0–31
                // select VNA1ControlRegister, 32–63 select VNA2ControlRegister, 64–95 select
                // OptionControlRegister. For example, Tag 37 becomes bit 5, mask 0x20, in VNA2.
                UInt32 ClearBit = Convert.ToUInt32(l_blLabel.Tag);
                if (ClearBit < 32)
                {
                    ClearBit = (uint)(1 << (int)ClearBit);
                    DebugData.DebugParameterValuesSonic.VNA1ControlRegister &= ~ClearBit;
                    // Sets receives the whole register and Clears its complement, so every bit is
                    // listed as either set or cleared in the programming info.
                    DebugData.DebugProgrammingInfo.VNA1ControlRegisterSets = DebugData.DebugParameterValuesSonic.VNA1ControlRegister;
                    DebugData.DebugProgrammingInfo.VNA1ControlRegisterClears = ~DebugData.DebugParameterValuesSonic.VNA1ControlRegister;
                }
                else if (ClearBit < 64)
                {
                    ClearBit = ClearBit - 32;
                    ClearBit = (uint)(1 << (int)ClearBit);
                    DebugData.DebugParameterValuesSonic.VNA2ControlRegister &= ~ClearBit;
                    // Changes to VNA2 are mirrored into the SysControl Sets and Clears fields, not
                    // into VNA2-named fields.
                    DebugData.DebugProgrammingInfo.SysControlRegisterSets = DebugData.DebugParameterValuesSonic.VNA2ControlRegister;
                    DebugData.DebugProgrammingInfo.SysControlRegisterClears = ~DebugData.DebugParameterValuesSonic.VNA2ControlRegister;
                }
                else if (ClearBit < 96)
                {
                    ClearBit = ClearBit - 64;
                    ClearBit = (uint)(1 << (int)ClearBit);
                    // The option register has no Sets or Clears mirror to update here. A Tag of 96
                    // or more changes no register, but the parameters are still sent and read
                    // back.
                    DebugData.DebugParameterValuesSonic.OptionControlRegister &= ~ClearBit;
                }

                // send the programming data structure to the FPGA
                if (!DebugData.SendDebugParameters(ref SonicHW))
                {
                    MessageBox.Show("SendDebugParameters() failed!");
                }
                // The parameters are read back even after a failed send, so the display reflects
                // what the hardware now holds rather than the local edit.
                DebugData.GetDebugData(ref SonicHW);
                DisplayParameters();
            }
            else
            {
                // The set path uses the same bit numbering and register split as the clear path
                // above, but ORs the mask in.
                UInt32 SetBit = Convert.ToUInt32(l_blLabel.Tag);
                if (SetBit < 32)
                {
                    SetBit = (uint)(1 << (int)SetBit);
                    DebugData.DebugParameterValuesSonic.VNA1ControlRegister |= SetBit;
                    DebugData.DebugProgrammingInfo.VNA1ControlRegisterSets = DebugData.DebugParameterValuesSonic.VNA1ControlRegister;
                    DebugData.DebugProgrammingInfo.VNA1ControlRegisterClears = ~DebugData.DebugParameterValuesSonic.VNA1ControlRegister;
                }
                else if (SetBit < 64)
                {
                    SetBit = SetBit - 32;
                    SetBit = (uint)(1 << (int)SetBit);
                    DebugData.DebugParameterValuesSonic.VNA2ControlRegister |= SetBit;
                    DebugData.DebugProgrammingInfo.SysControlRegisterSets = DebugData.DebugParameterValuesSonic.VNA2ControlRegister;
                    DebugData.DebugProgrammingInfo.SysControlRegisterClears = ~DebugData.DebugParameterValuesSonic.VNA2ControlRegister;
                }

                else if (SetBit < 96)
                {
                    SetBit = SetBit - 64;
                    SetBit = (uint)(1 << (int)SetBit);
                    DebugData.DebugParameterValuesSonic.OptionControlRegister |= SetBit;
                }

                // send the programming data structure to the FPGA
                if (!DebugData.SendDebugParameters(ref SonicHW))
                {
                    MessageBox.Show("SendDebugParameters() failed!");
                }
                DebugData.GetDebugData(ref SonicHW);
                DisplayParameters();
            }

            pnlControlBits.Enabled = true;     // re-enable all controls
        }

        private void btnReadMemory_Click(object sender, System.EventArgs e)
        {
            UInt32 MemValue = 0;
            // The offset text is read as hexadecimal, so "100" is offset 0x100.
            UInt32 Offset = Convert.ToUInt32(txtOffsetMemoryAddress.Text, 16);
            try
            {
                if (rb16BitReadWrite.Checked)
                {
                    // A width of 2 bytes is requested in 16-bit mode and 4 bytes otherwise. The
                    // value comes back through the ref argument.
                    SonicHWLib.SonicHWLibFactory.GetSonicHwDebugInterface().ReadMemoryLocation(Offset, 2, ref MemValue);
                    // "X2" pads the hex value to at least two digits, and "X4" to at least four.
                    // Longer values print in full.
                    txtMemoryValue.Text = MemValue.ToString("X2");
                }
                else
                {
                    SonicHWLib.SonicHWLibFactory.GetSonicHwDebugInterface().ReadMemoryLocation(Offset, 4, ref MemValue);
                    txtMemoryValue.Text = MemValue.ToString("X4");
                }
            }
            catch (Exception v)
            {
                MessageBox.Show(v.Message + "\n\n" + v.StackTrace);
            }
        }

        private void txtVMONUpdateRate_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // 180 to 20000 ms
                int MyInt = Convert.ToInt32(txtVMONUpdateRate.Text);
                // Both limits are inclusive, so 180 and 20000 are accepted. Non-numeric or
                // overflowing text goes to the catch with the same range in its caption.
                if (MyInt < 180 || MyInt > 20000)
                {
                    MessageBox.Show(" Monitor Value Out Of Range."
                    , "Range: 180 ms to 20,000 ms");

                    e.Cancel = true;
                }
            }
            catch (Exception v)
            {
                MessageBox.Show(v.Message
                    , "Monitor Update Range: 180 ms to 20,000 ms");

                e.Cancel = true;
            }

        }

        private void txtOffsetMemoryAddress_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // AllowHexSpecifier accepts bare hex digits only, so a leading "0x" is rejected as
                // a bad format. The parsed value is used only to test the text.
                UInt32 MyUint = UInt32.Parse(txtOffsetMemoryAddress.Text, System.Globalization.NumberStyles.AllowHexSpecifier);
            }
            catch (FormatException)
            {
                MessageBox.Show(String.Format("{0}: Bad Format", txtOffsetMemoryAddress.Text) + "\n");
                e.Cancel = true;
                return;
            }
            catch (OverflowException)
            {
                MessageBox.Show(String.Format(String.Format("{0}: Overflow", txtOffsetMemoryAddress.Text) + "\n"));
                e.Cancel = true;
                return;
            }
            // The parse above has already succeeded, so this conversion can't fail. The limit is
            // inclusive: "700" passes and "701" is rejected.
            if (Convert.ToUInt32(txtOffsetMemoryAddress.Text, 16) > 0x700)
            {
                e.Cancel = true;
                MessageBox.Show("Input value " + txtOffsetMemoryAddress.Text + " is out of range.", "Expected Range: 0 to 0x700\n");
            }
        }

        private void btnWriteMemory_Click(object sender, System.EventArgs e)
        {
            // Both the offset and the value are read as hexadecimal. The width follows the same
            // 2-byte or 4-byte choice as the read button.
            UInt32 Offset = Convert.ToUInt32(txtOffsetMemoryAddress.Text, 16);
            UInt32 MemValue = Convert.ToUInt32(txtMemoryValue.Text, 16);

            try
            {
                if (rb16BitReadWrite.Checked)
                {
                    SonicHWLib.SonicHWLibFactory.GetSonicHwDebugInterface().WriteMemoryLocation(Offset, MemValue, 2);
                }
                else
                {
                    SonicHWLib.SonicHWLibFactory.GetSonicHwDebugInterface().WriteMemoryLocation(Offset, MemValue, 4);
                }
            }
            catch (Exception v)
            {
                MessageBox.Show(v.Message + "\n\n" + v.StackTrace);
            }
        }



        private void txtMemoryValue_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // The text is parsed only to check it is hex that fits in 32 bits. The value is
                // read again when the write button is clicked.
                UInt32 MyUint = UInt32.Parse(txtMemoryValue.Text, System.Globalization.NumberStyles.AllowHexSpecifier);
            }
            catch (FormatException)
            {
                MessageBox.Show(String.Format("{0}: Bad Format", txtMemoryValue.Text) + "\n");
                e.Cancel = true;
                return;
            }
            catch (OverflowException)
            {
                MessageBox.Show(String.Format(String.Format("{0}: Overflow", txtMemoryValue.Text) + "\n"));
                e.Cancel = true;
                return;
            }
        }


        private void btnTemperature_Click(object sender, System.EventArgs e)
        {
            float Temp = 0.0f;
            // The box is cleared before the read, so no old value stays on screen if the read call
            // throws.
            txtTemperature.Text = "";
            // PowerAmp selects which temperature sensor is read. The result comes back through the
            // ref argument.
            SonicHW.GetTemperatureReading(SonicHWLib.TemperatureMonitorLocation.PowerAmp, ref Temp);
            txtTemperature.Text = Temp.ToString();
        }

        public void Shutdown()
        {
        }

        //-------------------------------------------------------------------
        //Title: SaveVoltageMonitorReadingsToFile
        //Description: writes the list of ADC monitor readings, followed by a
        //             time stamp, as one comma separated line to the given file.
        //             An existing file is appended to.
        //Returns: nothing
        //-------------------------------------------------------------------
        private void SaveVoltageMonitorReadingsToFile(string QualifiedPath, System.Collections.Generic.List<SonicHWLib.SonicVnaCommon.clsADCMonItem> AdcMonList, bool bOverwrite)
        {

            // The line is built as each reading followed by a comma and then the timestamp, so
            // readings 1.2 and 3.4 give "1.2,3.4," plus the time. An empty list writes only the
            // timestamp.
            string strVoltageReadings = "";
            foreach (SonicHWLib.SonicVnaCommon.clsADCMonItem mon in AdcMonList)
            {
                strVoltageReadings += mon.Reading.ToString() + ",";
            }
            //
            //  create a time stamp, and append to the end of the string
            //
            DateTime CurrentDateTime = DateTime.Now;
            // DateTime.ToString uses the current culture's format for the timestamp.
            strVoltageReadings += CurrentDateTime.ToString();
            System.IO.StreamWriter streamWriter;

            // An existing file is opened for appending. A new file is created with UTF-8 encoding
            // and a large write buffer.
            if (System.IO.File.Exists(QualifiedPath))
            {
                streamWriter = new System.IO.StreamWriter(QualifiedPath, true);
            }
            else
            {
                streamWriter = new System.IO.StreamWriter(QualifiedPath, false, System.Text.Encoding.UTF8, 2000000);
            }
            if (streamWriter != null)
            {
                streamWriter.WriteLine(strVoltageReadings);
                // Flush pushes the buffered line to the file before the writer is closed.
                streamWriter.Flush();
            }
            if (streamWriter != null)
            {
                streamWriter.Close();
                streamWriter.Dispose();
            }
        }   // end

        //-------------------------------------------------------------------
        //Title: CreateQualifiedLogFileString
        //Description: finds a USB drive and builds a file name on it that
        //             does not exist yet by appending an increasing number.
        //Returns: the qualified path, or an empty string on failure
        //-------------------------------------------------------------------
        private string CreateQualifiedLogFileString(string FileName, string FileExtension, ref string FileNameResult)
        {
            string UsbDriveQualifiedName = "";  // will receive the qualified USB
            // drive name. If no USB drive is
            // found this string will remain
            // empty.
            string PrimaryDrive = "\\USB\\";
            // \USB\ is checked first, so \USB2\ is used only when \USB\ is absent.
            string SecondaryDrive = "\\USB2\\";
            UInt32 Increment = 1;
            string TestFile = "";
            FileNameResult = "";
            //
            // First, see if the thumb drive is installed.
            //
            while (true)
            {
                if (System.IO.Directory.Exists(PrimaryDrive))
                {
                    UsbDriveQualifiedName = PrimaryDrive;
                    break;
                }
                else if (System.IO.Directory.Exists(SecondaryDrive))
                {
                    UsbDriveQualifiedName = SecondaryDrive;
                    break;
                }

                // When neither folder exists, the user is told and an empty string is returned,
                // leaving FileNameResult empty.
                MessageBox.Show("There are no USB Thumb drives installed", "Save Cal Data Error");
                return "";
            }

            while (true)
            {
                // Numbering starts at 1: with FileName "Log" and extension "csv", if \USB\Log1.csv
                // exists the next try is \USB\Log2.csv.
                TestFile = UsbDriveQualifiedName + FileName + Increment.ToString() + "." + FileExtension;
                if (System.IO.File.Exists(TestFile) == false)   // make sure file doesn't exist
                {
                    break;
                }   // found a file that doesn't exist
                Increment++;     // increment the search
                // The search stops when the counter reaches UInt32.MaxValue, and the check below
                // turns that into a failure.
                if (Increment >= UInt32.MaxValue)
                    break;
            }   // end while true

            if (Increment >= UInt32.MaxValue)
            {
                MessageBox.Show("Dude, clean up your thumb drive.  There are way too many "
                    + FileName + "." + FileExtension + " files!"
                    , "Can't create a new file ", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                return "";
            }
            // FileNameResult gets only the name and extension, while the return value carries the
            // full path including the drive folder.
            FileNameResult = FileName + Increment.ToString() + "." + FileExtension;
            return TestFile;
        }

        private void btnPmReading_Click(object sender, System.EventArgs e)
        {
            float MyReading = SonicHWLib.SonicHWLibFactory.GetSonicHwInternalModuleBoardInterface().GetPowerMonitorReading();
            tb_PMReading.Text = MyReading.ToString() + " V";
            // The first box shows the raw power monitor voltage. tb_Praw shows the same reading
            // passed through a fixed linear scale and offset.
            tb_Praw.Text = (MyReading * 28.81f - 42.02f).ToString();
        }

        private void btnPmTempReading_Click(object sender, System.EventArgs e)
        {
            float MyReading = -9999.0f;

            MyReading = SonicHWLib.SonicHWLibFactory.GetSonicHwInternalModuleBoardInterface().GetPowerMonitorTemperatureReading();

            tb_temperature.Text = MyReading.ToString() + " C";

        }

        //-------------------------------------------------------------------
        // EEPROM Read Operation
        //-------------------------------------------------------------------
        // Description:
        //   This routine reads the configuration information from the EEPROM
        //      and displays the information as follows:
        //          1. Model Number
        //          2. Board ID
        //          3. Internal Serial Number
        //          4. External Serial Number
        //          5. Number of Power-ons
        //          6. Options Installed
        //          7. Configuration Information
        //-------------------------------------------------------------------
        private void btn_EEPROMRead_Click(object sender, System.EventArgs e)
        {
            SonicHWLib.SonicVnaCommon.ConfigInfo ConfigInfoToRead;
            System.IO.TextWriter tw;
            string texttodisplay = "";
            string BoardId;
            string KeypadVersion;
            string ModelNumber;
            string Temp;
            string Temp2;

            // The wait cursor is set and DoEvents is called so the cursor and the cleared text box
            // are painted before the blocking EEPROM read starts.
            Cursor.Current = Cursors.WaitCursor;
            Application.DoEvents();

            // set tx text display size and location
            txtEepromDump.Location = listViewFrequencyInfo.Location;
            txtEepromDump.Size = listViewFrequencyInfo.Size;
            txtEepromDump.Visible = true;
            txtEepromDump.Text = "";
            Application.DoEvents();

            ConfigInfoToRead = new SonicHWLib.SonicVnaCommon.ConfigInfo();
            ConfigInfoToRead = SonicHW.GetConfigFromEEPROM();

            // ConfigInfoRead.txt in the working directory is deleted and rewritten on every read,
            // so it holds only the latest record.
            if (System.IO.File.Exists("ConfigInfoRead.txt") == true)
            {
                System.IO.File.Delete("ConfigInfoRead.txt");
            }

            tw = new System.IO.StreamWriter("ConfigInfoRead.txt");

            // The char arrays from EEPROM may be padded with NULs, which TrimCharacters removes
            // before the strings are written or shown.
            BoardId = TrimCharacters(ConfigInfoToRead.BoardID, '\0');
            tw.WriteLine("BoardID: " + BoardId);
            tw.WriteLine("Ext S/N: " + ConfigInfoToRead.ExternalSerialNumber.ToString());
            tw.WriteLine("HoursOfOperation: " + ConfigInfoToRead.HoursOfOperation.ToString());
            tw.WriteLine("Int S/N: " + ConfigInfoToRead.InternalSerialNumber.ToString());
            tw.WriteLine("KeyBD ID: " + ConfigInfoToRead.KeypadBoardID.ToString());
            KeypadVersion = TrimCharacters(ConfigInfoToRead.KeypadMControllerVersion, '\0');
            tw.WriteLine("KeypadMicroControllerVersion: " + KeypadVersion);
            ModelNumber = TrimCharacters(ConfigInfoToRead.ModelNumber, '\0');
            tw.WriteLine("ModelNumber: " + ModelNumber);
            tw.WriteLine("NumberOfPowerOns: " + ConfigInfoToRead.NumberOfPowerOns.ToString());
            System.Text.UTF8Encoding uEncode = new System.Text.UTF8Encoding();
            // OptionsInstalled is decoded as UTF-8 across its whole length, so any NUL bytes stay
            // in the file line. Only the display copy below trims them, and only at the ends.
            Temp2 = uEncode.GetString(ConfigInfoToRead.OptionsInstalled, 0, ConfigInfoToRead.OptionsInstalled.Length);
            tw.WriteLine("Options: " + Temp2);
            Temp = TrimCharacters(ConfigInfoToRead.OptionBoardID, '\0');
            tw.WriteLine("OptionBoardID: " + Temp);
            tw.WriteLine("OPT S/N: " + ConfigInfoToRead.OptionBoardSerialNumber.ToString());

            tw.Close();

            string OpID = "";
            // OpID is built char by char, and NULs inside it are kept. The display trims NULs only
            // from the ends, while the file line above uses TrimCharacters, which removes them
            // everywhere.
            for (int i = 0; i < ConfigInfoToRead.OptionBoardID.Length; i++)
            {
                OpID += ConfigInfoToRead.OptionBoardID[i].ToString();
            }

            texttodisplay = "ModelNumber: " + ModelNumber + "\r\n";
            texttodisplay = texttodisplay + "BoardID: " + BoardId + "\r\n";
            texttodisplay = texttodisplay + "Int S/N: " + ConfigInfoToRead.InternalSerialNumber.ToString() + "\r\n";
            texttodisplay = texttodisplay + "Ext S/N: " + ConfigInfoToRead.ExternalSerialNumber.ToString() + "\r\n";
            texttodisplay = texttodisplay + "HoursOfOp: " + ConfigInfoToRead.HoursOfOperation.ToString() + "\r\n";
            texttodisplay = texttodisplay + "NumPwrOns: " + ConfigInfoToRead.NumberOfPowerOns.ToString() + "\r\n\r\n";

            texttodisplay = texttodisplay + "OptBoardID:  " + OpID.Trim(new char[] { '\0' }) + "\r\n";
            texttodisplay = texttodisplay + "OptBrdSN:  " + ConfigInfoToRead.OptionBoardSerialNumber.ToString() + "\r\n";

            texttodisplay = texttodisplay + "Options: " + Temp2.Trim(new char[] { '\0' }) + "\r\n\r\n";

            texttodisplay = texttodisplay + "KeyBD ID: " + ConfigInfoToRead.KeypadBoardID.ToString() + "\r\n";
            texttodisplay = texttodisplay + "Keypad FW: " + KeypadVersion + "\r\n";


            txtEepromDump.Text = texttodisplay;
            Cursor.Current = Cursors.Default;

            MessageBox.Show("Config Info read from EEPROM is stored in ConfigInfoRead.txt");
        }

        /// <summary>
        /// Builds a string from Data with every NUL character removed, wherever it appears. For
        /// example, {'7','\0','1','\0'} gives "71". An empty or all-NUL array returns null.
        /// </summary>
        private string TrimCharacters(char[] Data, char TrimChar)
        {
            int i = 0;
            string strResult = null;

            // Skip the null characters
            for (i = 0; i < Data.Length; i++)
            {
                if (Data[i] != 0)
                {
                    strResult += Data[i];      // save char
                }
            }   // end
            return strResult;
        }


        //-------------------------------------------------------------------
        // EEPROM Write Operation
        //-------------------------------------------------------------------
        // Description:
        //   This routine allows the user to write the configuration information
        //      along with the following contants:
        //          1 "OptionsInstalled  and
        //          2  HoursOfOperation       0
        //          MAIN BOARD:                     MODULE BOARD:
        //          1  "ModelNumber"                1. "BoardID"
        //          2  External SerialNumber        2. OptionBoardSerialNumber
        //          3  Internal SerialNumber        
        //          4  Number of Power ons
        //-------------------------------------------------------------------
        private void btn_WriteEEPROM_Click(object sender, System.EventArgs e)
        {

            // The default button is No (Button2), so pressing Enter on the prompt does not write.
            if (MessageBox.Show("This will write some default data to Main board and Module board eeprom",
                    "Do you wish to continue???",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
            {
                Cursor.Current = Cursors.WaitCursor;
                string ModelNum = txtEepromModelNum.Text;
                string BrdID = "71019";
                string OptionBrdID = "71057-3";

                SonicHWLib.SonicVnaCommon.ConfigInfo ConfigInfoToWrite;
                ConfigInfoToWrite = new SonicHWLib.SonicVnaCommon.ConfigInfo();

                // The options array is 32 bytes. Only the first four are set below, and the rest
                // stay zero.
                ConfigInfoToWrite.OptionsInstalled = new byte[32];
                ConfigInfoToWrite.ModelNumber = new char[16];
                ConfigInfoToWrite.BoardID = new char[16];
                ConfigInfoToWrite.OptionBoardID = new char[16];

                // The model number comes from the text box. The serial numbers, power-on count,
                // board IDs and option bytes are fixed values.
                ConfigInfoToWrite.ModelNumber = ModelNum.ToCharArray();
                ConfigInfoToWrite.ExternalSerialNumber = 123456;
                ConfigInfoToWrite.InternalSerialNumber = 987654;
                ConfigInfoToWrite.NumberOfPowerOns = 100;
                ConfigInfoToWrite.BoardID = BrdID.ToCharArray();

            	ConfigInfoToWrite.OptionsInstalled[0] = 0;
				ConfigInfoToWrite.OptionsInstalled[1] = 0;
				ConfigInfoToWrite.OptionsInstalled[2] = 3;
				ConfigInfoToWrite.OptionsInstalled[3] = 0;

                // Hours of operation are written as zero.
                ConfigInfoToWrite.HoursOfOperation = 0;

                ConfigInfoToWrite.OptionBoardID = OptionBrdID.ToCharArray();
                ConfigInfoToWrite.OptionBoardSerialNumber = 135790;

                // One call saves the record. BOTH_BOARDS_NO_CHASSIS_SN selects which boards and
                // fields the library updates.
                SonicHW.SaveConfigToEEPROM(ConfigInfoToWrite, SonicHWLib.SYSCONFIG_UPDATE_EXTENT.BOTH_BOARDS_NO_CHASSIS_SN);

                Cursor.Current = Cursors.Default;
                MessageBox.Show("Done!");

            }

        }

        private void TestWriteEEPROM()
        {
            int NumBytesSent = 0;
            int i = 0;
            ushort SourceOffsetAddress = 0;
            byte[] MyData = new byte[MAX_SIZE_OF_EEPROM];
            uint ByteCount = 0;


            // Eight pages are filled, and each byte holds its own offset within the page, cast to
            // a byte, so every page repeats 0, 1, 2, … This needs MAX_SIZE_OF_EEPROM to be at
            // least 8 × PAGE_SIZE, or the index runs past the array.
            for (i = 0; i < 8; i++)
            {
                for (NumBytesSent = 0; NumBytesSent < PAGE_SIZE; NumBytesSent++)
                {
                    MyData[ByteCount] = (byte)NumBytesSent;
                    ByteCount++;
                }
            }   // end main for loop

            // The whole pattern buffer is written from address 0.
            WriteToEEPROM(SourceOffsetAddress, MyData, MAX_SIZE_OF_EEPROM);
        }

        private void TestReadEEPROM()
        {
            ushort SourceOffsetAddress = 0;
            byte[] MyData = new byte[MAX_SIZE_OF_EEPROM];

            // The bytes read back are also written to EEPROM_Data.txt by ReadFromEEPROM.
            ReadFromEEPROM(SourceOffsetAddress, ref MyData, MAX_SIZE_OF_EEPROM);
        }

        //-------------------------------------------------------------------
        // Write to the MB_EEPROM
        //-------------------------------------------------------------------
        // Description:
        //   This routine writes data to the MB EEPROM,
        //   starting at the given address.
        //-------------------------------------------------------------------
        private void WriteToEEPROM(ushort StartAddress,
                                    byte[] Data,
                                    int NumberOfBytes)
        {

            // The full Data array is passed as the payload, starting at StartAddress.
            SonicHWLib.SonicHWLibFactory.GetSonicHwDebugInterface().WriteToMB_EEPROM((uint)StartAddress, Data);
        }

        //-------------------------------------------------------------------
        // Read from the EEPROM
        //-------------------------------------------------------------------
        // Description:
        //   This routine reads data from the MB EEPROM, starting at
        //   the given address, and writes each byte to EEPROM_Data.txt.
        //-------------------------------------------------------------------
        private void ReadFromEEPROM(ushort StartAddress,
                                    ref byte[] ReadData,
                                    int NumberOfBytes)
        {
            int i = 0;
            // Open file to write to
            if (System.IO.File.Exists("EEPROM_Data.txt") == true)
            {
                // EEPROM_Data.txt is replaced on each call.
                System.IO.File.Delete("EEPROM_Data.txt");
            }

            System.IO.TextWriter tw = new System.IO.StreamWriter("EEPROM_Data.txt");

            // ReadData must hold at least NumberOfBytes bytes, because the loop below indexes it
            // up to that count.
            SonicHWLib.SonicHWLibFactory.GetSonicHwDebugInterface().ReadFromMB_EEPROM((uint)StartAddress, ref ReadData, NumberOfBytes);

            for (i = 0; i < NumberOfBytes; i++)
            {
                // Each byte is written as a decimal number on its own line.
                tw.WriteLine(ReadData[i]);
            }

            tw.Close();
        }

        //-------------------------------------------------------------------
        // Option Detector Cal EEPROM Read Operation
        //-------------------------------------------------------------------
        // Description:
        //   This routine reads the detector cal table from the module board
        //      EEPROM, writes it to ReadCalData.txt and displays it.
        //-------------------------------------------------------------------
        private void btn_opt_eeprom_rd_Click(object sender, System.EventArgs e)
        {
            int SizeOfCalEntry = 40;   // see DetectorCalStruct
            int Count = 0;


            string texttodisplay = "";

            // set tx text display size and location
            txtEepromDump.Location = listViewFrequencyInfo.Location;
            txtEepromDump.Size = listViewFrequencyInfo.Size;
            txtEepromDump.Visible = true;

            System.Collections.Generic.List<SonicHWLib.Sonic_RFVna.OptionBoardDetectorCalStruct> ModDetectCalTable
                = new System.Collections.Generic.List<SonicHWLib.Sonic_RFVna.OptionBoardDetectorCalStruct>();

            bool bDebug = false;  // don't print the table bytes
            //  Get Cal data from module board EEPROM
            ModDetectCalTable = SonicHWLib.SonicHWLibFactory.GetSonicHwInternalModuleBoardInterface().ReadDetectorCalFromOptionBoard(bDebug);
            Cursor.Current = Cursors.WaitCursor;

            if (System.IO.File.Exists("ReadCalData.txt") == true)
            {
                System.IO.File.Delete("ReadCalData.txt");
            }
            string tempstring = " ";

            // Open file to write to
            System.IO.TextWriter tw = new System.IO.StreamWriter("ReadCalData.txt");

            // build output string
            tempstring = "Module Board Detctor Cal Information";
            tw.WriteLine(tempstring);        // write string to file
            texttodisplay = texttodisplay + tempstring + "\r\n";

            // build output string
            tempstring = "--------------------------------";
            tw.WriteLine(tempstring);        // write string to file
            texttodisplay = texttodisplay + tempstring + "\r\n";

            // The validity flag comes from a separate call to the module board interface, not from
            // the table just read.
            bool bCalValid = SonicHWLib.SonicHWLibFactory.GetSonicHwInternalModuleBoardInterface().VerifyDetectorCalState();

            // build output string
            tempstring = "Cal Valid: " + bCalValid.ToString();
            tw.WriteLine(tempstring);        // write string to file
            texttodisplay = texttodisplay + tempstring + "\r\n";

            for (Count = 0; Count < ModDetectCalTable.Count; Count++)
            {
                // A row with frequency 0 is the power-level header, the one the write button
                // stores with Index 255. It is printed with "Index, Frequency(Mhz)" labels in
                // place of its own index and frequency.
                if (ModDetectCalTable[Count].Frequency == 0)
                {
                    // build output string
                    tempstring = "Index, Frequency(Mhz), " +
                        ModDetectCalTable[Count].PowerLevel1.ToString() + ", " +
                        ModDetectCalTable[Count].PowerLevel2.ToString() + ", " +
                        ModDetectCalTable[Count].PowerLevel3.ToString() + ", " +
                        ModDetectCalTable[Count].PowerLevel4.ToString() + ", " +
                        ModDetectCalTable[Count].PowerLevel5.ToString();

                    tw.WriteLine(tempstring);        // write string to file
                    texttodisplay = texttodisplay + tempstring + "\r\n";
                }
                else
                {
                    // build output string
                    tempstring = ModDetectCalTable[Count].Index.ToString() + ", " +
                        ModDetectCalTable[Count].Frequency.ToString() + ", " +
                        ModDetectCalTable[Count].PowerLevel1.ToString() + ", " +
                        ModDetectCalTable[Count].PowerLevel2.ToString() + ", " +
                        ModDetectCalTable[Count].PowerLevel3.ToString() + ", " +
                        ModDetectCalTable[Count].PowerLevel4.ToString() + ", " +
                        ModDetectCalTable[Count].PowerLevel5.ToString();

                    tw.WriteLine(tempstring);        // write string to file
                    texttodisplay = texttodisplay + tempstring + "\r\n";
                }
            }

            tw.Close();



            // An empty table shows "*** No Data ***" on screen, but the file still gets the title,
            // the divider and the Cal Valid line.
            if (ModDetectCalTable.Count == 0)
            {
                txtEepromDump.Text = "*** No Data ***";
            }
            else
            {
                txtEepromDump.Text = texttodisplay;
            }

            Cursor.Current = Cursors.Default;
            MessageBox.Show("Cal Data read from EEPROM is stored in ReadCalData.txt");
        }

        //-------------------------------------------------------------------
        // Option Detector Cal EEPROM Write Operation
        //-------------------------------------------------------------------
        // Description:
        //   Reads the comma separated detector cal table from
        //   DetectorCalData.txt and writes it to the module board EEPROM.
        //   The first line holds the power levels, each following line
        //   holds index, frequency and the five power level readings.
        //-------------------------------------------------------------------
        private void btn_opt_eeprom_wr_Click(object sender, System.EventArgs e)
        {
            string MyLine;
            SonicHWLib.Sonic_RFVna.OptionBoardDetectorCalStruct NextCalData;
            NextCalData = new SonicHWLib.Sonic_RFVna.OptionBoardDetectorCalStruct();
            System.Collections.Generic.List<SonicHWLib.Sonic_RFVna.OptionBoardDetectorCalStruct> InputCalData
                = new System.Collections.Generic.List<SonicHWLib.Sonic_RFVna.OptionBoardDetectorCalStruct>();

            string[] strCalValues = new string[7];

            if (MessageBox.Show("This will write DetectorCalData.txt file content to the Module board eeprom",
                "Do you wish to continue???",
                MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
            {

                Cursor.Current = Cursors.WaitCursor;

                if (System.IO.File.Exists("DetectorCalData.txt") == true)
                {
                    System.IO.TextReader tr = new System.IO.StreamReader("DetectorCalData.txt");
                    try
                    {

                    // Only fields 2 to 6 of the first line are used, as the five power levels. For
                    // example, "x,y,-10,-5,0,5,10" gives levels -10 through 10, and the first two
                    // fields are ignored.
                    MyLine = tr.ReadLine();
                    strCalValues = MyLine.Split(',');

                    // This header entry uses Index 255 and Frequency 0, which the read button
                    // recognises as the power-level row.
                    NextCalData.Index = 255;  // setting the frequency to 0 will denote this as the amp lines in the detector cal list
                    NextCalData.Frequency = 0;
                    NextCalData.PowerLevel1 = Convert.ToDouble(strCalValues[2]);
                    NextCalData.PowerLevel2 = Convert.ToDouble(strCalValues[3]);
                    NextCalData.PowerLevel3 = Convert.ToDouble(strCalValues[4]);
                    NextCalData.PowerLevel4 = Convert.ToDouble(strCalValues[5]);
                    NextCalData.PowerLevel5 = Convert.ToDouble(strCalValues[6]);
                    InputCalData.Add(NextCalData);

                    MyLine = tr.ReadLine();

                    // Each remaining line must supply index, frequency and five power values in
                    // that order. The loop ends when ReadLine returns null at end of file.
                    while (MyLine != null)
                    {
                        strCalValues = MyLine.Split(',');

                        NextCalData.Index = Convert.ToUInt32(strCalValues[0]);
                        NextCalData.Frequency = Convert.ToUInt32(strCalValues[1]);
                        NextCalData.PowerLevel1 = Convert.ToDouble(strCalValues[2]);
                        NextCalData.PowerLevel2 = Convert.ToDouble(strCalValues[3]);
                        NextCalData.PowerLevel3 = Convert.ToDouble(strCalValues[4]);
                        NextCalData.PowerLevel4 = Convert.ToDouble(strCalValues[5]);
                        NextCalData.PowerLevel5 = Convert.ToDouble(strCalValues[6]);

                        InputCalData.Add(NextCalData);
                        MyLine = tr.ReadLine();
                    }

                    }
                    catch (Exception v)
                    {
                        tr.Close();
                        Cursor.Current = Cursors.Default;
                        MessageBox.Show(v.Message);
                        return;
                    }

                    tr.Close();

                    // The whole list, header entry first, is handed to the InstaCal module
                    // interface to store on the option board.
                    SonicHWLib.SonicHWLibFactory.GetInstaCalModuleDebugInterface().SaveDetectorCalToOptBoardEEPROM(InputCalData);

                    Cursor.Current = Cursors.Default;
                }
                else
                {
                    Cursor.Current = Cursors.Default;
                    MessageBox.Show("Couldn't find input file DetectorCalData.txt");
                    return;
                }


                Cursor.Current = Cursors.Default;
            }  // end if the user answered yes
        }  // end btn_opt_eeprom_wr_Click


        //
        // Sets the LCD brightness to the selected value.
        //
        private void upDnLcdBrightness_ValueChanged(object sender, System.EventArgs e)
        {
            // The control's Value is a decimal, and Convert.ToInt16 rounds it to the nearest whole
            // number before it is sent.
            SonicHW.SetLcdBrightness(Convert.ToInt16(upDnLcdBrightness.Value));
        }


    }
}
