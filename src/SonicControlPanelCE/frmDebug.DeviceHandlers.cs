/*
 * Debug-form event handlers that drive the instrument's hardware through the factory interfaces in
 * SonicHWLib: detector and power-monitor readings, OSL calibration data and headers kept in
 * option-board EEPROM, PLL register overrides, keypad LEDs and backlight, flash-partition
 * mounting, FPGA programming and OS power-off. Most handlers fetch an interface from
 * SonicHWLibFactory, make one call and show the result in a text box, label or message box. The
 * OSL read and power-monitor loop handlers lay txtEepromDump over listViewFrequencyInfo to show
 * their text, and Debug2_SelectedIndexChanged hides it again when the first tab is selected.
 * Several handlers block the UI thread and call Application.DoEvents or Refresh so the form keeps
 * repainting.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Threading;

using PInvoke;
using SonicHWLib;


namespace SonicControlPanelCE
{
	public partial class frmDebug : System.Windows.Forms.Form
	{
		private void btn_DetectorFreqSet_Click(object sender, System.EventArgs e)
		{
			// Non-numeric or empty text throws FormatException, which is swallowed, so value stays
			// 0 and fails the range check below; e.g. "abc" gives 0 and shows the range message,
			// while "2400" passes and is sent to the hardware.
			string textFreq = tb_Freq.Text;
			Double value = 0;
			try
			{
				value = Convert.ToDouble(textFreq);
			}
			catch (FormatException)
			{
			}
			if (value < 50 || value > 4000)
				MessageBox.Show("Please input correct frequency value (Range: 50 - 4000 Mhz)");
			else
			{
				// The returned DetectorCalcs fields are copied one by one into the matching text
				// boxes.
				DetectorCalcs DCalculations = SonicHWLibFactory.GetSonicHwInternalModuleBoardInterface().CalibratedPowerMonitorDebug(value);

				this.tb_Freq1.Text = DCalculations.Freq1.ToString();
				this.tbFreq2.Text = DCalculations.Freq2.ToString();
				this.tb_Intercept.Text = DCalculations.Intercept.ToString();
				this.tbPActual.Text = DCalculations.PActual.ToString();
				this.tb_PInterp1.Text = DCalculations.PInterp1.ToString();
				this.tb_PInterp2.Text = DCalculations.PInterp2.ToString();
				this.tb_PMeas.Text = DCalculations.PMeasured.ToString();
				this.tb_Slope.Text = DCalculations.Slope.ToString();
			}
		}
		private void btn_OSLCalwr_Click(object sender, System.EventArgs e)
		{
			// Default button is No (Button2), so pressing Enter cancels the EEPROM write.
			DialogResult qRes = MessageBox.Show("This will write OSLData.txt file content to the Module board eeprom", "Do you wish to continue???",
				MessageBoxButtons.YesNo, MessageBoxIcon.Information, MessageBoxDefaultButton.Button2);
			if (qRes == DialogResult.Yes)
			{
				Cursor.Current = Cursors.WaitCursor;

				// Nothing is read or written unless OSLData.txt exists in the working directory.
				if (File.Exists("OSLData.txt"))
				{
					System.Collections.Generic.List<SonicHWLib.Sonic_RFVna.OptionBoardOSLCalStruct> OSLCalData = new
						System.Collections.Generic.List<SonicHWLib.Sonic_RFVna.OptionBoardOSLCalStruct>();
					SonicHWLib.Sonic_RFVna.OptionBoardOSLCalStruct Temp = new SonicHWLib.Sonic_RFVna.OptionBoardOSLCalStruct();
					// Each line must hold at least seven comma-separated numbers in the order
					// frequency, load real/imag, open real/imag, short real/imag; extra fields are
					// ignored.
					string[] TempString = new string[7];
					TextReader reader = new StreamReader("OSLData.txt");
					try
					{
					string strLine = reader.ReadLine();
					while (strLine != null)
					{
						// A line with fewer than seven fields throws IndexOutOfRangeException, and
						// a non-numeric field throws FormatException; both land in the catch
						// below.
						TempString = strLine.Split(",".ToCharArray());
						Temp.Frequency = Convert.ToDouble(TempString[0].ToString());
						Temp.LoadReal = Convert.ToDouble(TempString[1].ToString());
						Temp.LoadImag = Convert.ToDouble(TempString[2].ToString());
						Temp.OpenReal = Convert.ToDouble(TempString[3].ToString());
						Temp.OpenImag = Convert.ToDouble(TempString[4].ToString());
						Temp.ShortReal = Convert.ToDouble(TempString[5].ToString());
						Temp.ShortImag = Convert.ToDouble(TempString[6].ToString());
						OSLCalData.Add(Temp);
						strLine = reader.ReadLine();
					}
					}
					catch (Exception v)
					{
						reader.Close();
						Cursor.Current = Cursors.Default;
						MessageBox.Show(v.Message);
						return;
					}
					reader.Close();
					// The whole list is written in one call only after the entire file parsed.
					SonicHWLibFactory.GetInstaCalModuleDebugInterface().SaveOSLCalToOptBoardEEPROM(OSLCalData);

				}
				Cursor.Current = Cursors.Default;
				MessageBox.Show("Done!");
			}
		}

		private void btn_OSLCalrd_Click(object sender, System.EventArgs e)
		{
			int k = 0;
			string DataRead = "";
			ISonicInstaCalModuleDebug ISonicInstacalModule = SonicHWLibFactory.GetInstaCalModuleDebugInterface();
			Cursor.Current = Cursors.WaitCursor;
			Application.DoEvents();
			// Places the dump text box exactly over the frequency list so the report replaces it
			// on screen until Debug2_SelectedIndexChanged hides it.
			txtEepromDump.Location = listViewFrequencyInfo.Location;
			txtEepromDump.Size = listViewFrequencyInfo.Size;
			txtEepromDump.Visible = true;

			// Header and point data are read before the output file is touched, so a failing read
			// leaves any earlier ReadOSLCalData.txt in place.
			SonicHWLib.Sonic_RFVna.OSLCalHeader eepromData = ISonicInstacalModule.ReadOSLCalHeaderInfoFromEEPROM();
			Application.DoEvents();

			System.Collections.Generic.List<SonicHWLib.Sonic_RFVna.OptionBoardOSLCalStruct> OSLCalData =
			ISonicInstacalModule.ReadOSlCalFromOptBoardEEPROM();
			
			Application.DoEvents();

			if (File.Exists("ReadOSLCalData.txt"))
			{
				File.Delete("ReadOSLCalData.txt");
			}
			Application.DoEvents();

			// Each line goes to the file and is also appended to DataRead, which becomes the
			// on-screen text; the two copies differ only in the extra blank line after the module
			// board temperature.
			String Temp = " ";
			TextWriter writer = new StreamWriter("ReadOSLCalData.txt");
			Temp = "Module Board OSL Cal Information";
			writer.WriteLine(Temp);
			DataRead = DataRead + Temp + "\r\n";
			Temp = "--------------------------------";
			writer.WriteLine(Temp);
			DataRead = DataRead + Temp + "\r\n";
			Application.DoEvents();
			bool CalState = ISonicInstacalModule.VerifyOSLCalState();
			Temp = "Cal Valid: " + CalState.ToString();
			writer.WriteLine(Temp);
			DataRead = DataRead + Temp + "\r\n";
			Application.DoEvents();

			// The stored date-time is a fixed-size char array; TrimCharacters is given '\0' so the
			// padding is not shown.
			String CalDateTime = TrimCharacters(eepromData.DateTimeStamp, '\0');
			writer.WriteLine(CalDateTime);
			DataRead = DataRead + CalDateTime + "\r\n";
			Application.DoEvents();

			Temp = "Main Board Temperature:  " + eepromData.TemperatureMB.ToString(); ;
			writer.WriteLine(Temp);
			DataRead = DataRead + "Main Board Temperature:  " + eepromData.TemperatureMB.ToString() + "\r\n";
			Application.DoEvents();


			Temp = "Module Board Temperature:  " + eepromData.TemperatureOPT.ToString();
			writer.WriteLine(Temp);
			DataRead = DataRead + "Module Board Temperature:  " + eepromData.TemperatureOPT.ToString() + "\r\n\r\n";
			Application.DoEvents();


			for (k = 0; k < OSLCalData.Count; k++)
			{
				// One CSV line per point in the same column order OSLData.txt uses for writing, so
				// this output can be edited and fed back to btn_OSLCalwr_Click.
				Temp = OSLCalData[k].Frequency + ", " + OSLCalData[k].LoadReal.ToString() + ", " +
					OSLCalData[k].LoadImag.ToString() + ", " + OSLCalData[k].OpenReal.ToString() + ", " +
					OSLCalData[k].OpenImag.ToString() + ", " + OSLCalData[k].ShortReal.ToString() + ", " +
					OSLCalData[k].ShortImag.ToString();
				writer.WriteLine(Temp);
				DataRead = DataRead + Temp + "\r\n";
				Application.DoEvents();
			}
			writer.Close();
			// With no points the screen shows "*** No Data ***" even though the header lines were
			// still written to the file.
			if (OSLCalData.Count==0)
			{
				this.txtEepromDump.Text = "*** No Data ***";
			}
			else
			{
				this.txtEepromDump.Text = DataRead;
			}
			Cursor.Current = Cursors.Default;
			MessageBox.Show("Cal Data read from EEPROM is stored in ReadOSLCalData.txt");
		}


		private void lvProgrammingInfo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			ListView.SelectedIndexCollection sic = lvProgrammingInfo.SelectedIndices;
			if (sic.Count > 0)
			{
				// Only the first selected row is used; rows above 3 are ignored.
				switch (sic[0])
				{
					case 0:
					case 1:
					case 2:
						{
							// Rows 0 to 2 open the editor with arguments 6 and 32 and only display
							// the entered value; nothing is sent to hardware. The dialog is
							// anchored at the horizontal centre of this form's top edge.
							frmPllRegisterEditor prg = new frmPllRegisterEditor("PLL Registor Editor", lvProgrammingInfo.Items[sic[0]].SubItems[1].Text, 6, 32, new Point(this.Location.X + this.Width / 2, this.Location.Y));
							if (prg.ShowDialog() == DialogResult.OK)
							{
								MessageBox.Show(prg.EntryValue);
							}
							prg.Dispose();
							prg = null;
							break;
						}
					case 3:
						{
							// Row 3 opens the editor with 8 and 24, and on OK pushes the edited
							// registers to PLL_2 as overrides.
							frmPllRegisterEditor prg = new frmPllRegisterEditor("PLL Registor Editor", lvProgrammingInfo.Items[sic[0]].SubItems[1].Text, 8, 24, new Point(this.Location.X + this.Width / 2, this.Location.Y));
							if (prg.ShowDialog() == DialogResult.OK)
							{
								SonicHWLib.Sonic_RFVna.structPLLRegisters pllReg = prg.PllRegs;
								SonicHWLibFactory.GetSonicHwDebugInterface().PutPllOverrides(ref pllReg, PLL_IDs.PLL_2);
							}
							break;
						}
				}
			}
		}

		private void btnSetUsbSerialNumber_Click(object sender, EventArgs e)
		{
			// An empty box is ignored so no blank serial number is sent to the USB function
			// driver.
			if (txtUsbSerialNumber.Text != "")
			{
				UsbFunctionDriver.cUsbFunctionDriver.Instance.SetUsbSerialNumber(txtUsbSerialNumber.Text);
			}
		}

		private void Read_debug2_Click(object sender, EventArgs e)
		{
			SonicHWLib.Sonic_RFVna.OSLCalHeader OSLCalStatus = new SonicHWLib.Sonic_RFVna.OSLCalHeader();

            // Reads through the Instacal interface, not the module debug interface used by
            // btn_OSLCalrd_Click.
            OSLCalStatus = SonicHWLibFactory.GetSonicHwInstacalInterface().ReadOSLCalHeaderInfoFromEEPROM();

			if (File.Exists("ReadOSLCalHeaderData.txt"))
			{
				File.Delete("ReadOSLCalHeaderData.txt");
			}
			TextWriter writer = new StreamWriter("ReadOSLCalHeaderData.txt");
			String CalDateTime = TrimCharacters(OSLCalStatus.DateTimeStamp, '\0');
			writer.WriteLine("DateTimeStamp: "+ CalDateTime);
			writer.WriteLine("TemperatureMB: " + OSLCalStatus.TemperatureMB);
			writer.WriteLine("TemperatureOPT: " + OSLCalStatus.TemperatureOPT);
			writer.Close();

			MessageBox.Show("DateTimeStamp: " + CalDateTime + "\r\nTemperatureMB: " + OSLCalStatus.TemperatureMB + "\r\nTemperatureOPT: " + OSLCalStatus.TemperatureOPT, "OSL Cal Header Data");

		}

		private void write_debug2_Click(object sender, EventArgs e)
		{
			SonicHWLib.Sonic_RFVna.OSLCalHeader eepromData = new SonicHWLib.Sonic_RFVna.OSLCalHeader();
			// The stamp is the current local time rendered by DateTime.ToString and stored as
			// characters.
			DateTime utcNow = DateTime.Now;
			DateTime localNow = utcNow.ToLocalTime();

			eepromData.DateTimeStamp = localNow.ToString().ToCharArray();
			// Temperatures are fixed values, not live sensor readings.
			eepromData.TemperatureMB = 45.98f;
			eepromData.TemperatureOPT = 42.67f;
			//  write the OSL Calibration Header data to EEPROM

			SonicHWLibFactory.GetSonicHwInstacalInterface().SaveOSLCalHeaderInfoToEEPROM(eepromData);

			MessageBox.Show("Wrote the following OSL Cal Header info to eeprom:\r\nDateTimeStamp:  " + new string(eepromData.DateTimeStamp) + "\r\nTemperatureMB:  " + eepromData.TemperatureMB.ToString() +
			"\r\nTemperatureOPT: " + eepromData.TemperatureOPT.ToString(), "OSLCalHeader Header Data");

		}


		private void Test_btn_Click(object sender, EventArgs e)
		{
			// Polls the calibrated reading at 2000 MHz once a second on the UI thread; the loop
			// ends once a reading is 10 or more, and the "ADC railed" message shows only above 10,
			// so a reading of exactly 10 ends it silently.
			double realPower = 0;
			double freq = 2000;
			while (realPower < 10)
			{
				realPower = SonicHWLibFactory.GetSonicHwInternalModuleBoardInterface().CalibratedPowerMonitorReading(freq);

				if (realPower > 10)
				{
					MessageBox.Show("ADC railed");
				}
				Test_tb.Text = SonicHWLibFactory.GetSonicHwInternalModuleBoardInterface().GetPowerMonitorReading().ToString();
				textBox1.Text = realPower.ToString();

				// Update and Refresh repaint the two text boxes, since the loop never returns to
				// the message pump.
				Update();
				Refresh();

				Thread.Sleep(1000);
			}

		}

		private void btn_EraseMB_Eeprom_Click(object sender, System.EventArgs e)
		{
			// Default button here is Yes (Button1), unlike the OSL write prompt.
			DialogResult qRes = MessageBox.Show("Are you sure you want to erase all content in the Main Board EEPROM?",
				"Erase Main Board EEPROM?", MessageBoxButtons.YesNo, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);

			if (qRes == DialogResult.Yes)
			{
				Cursor.Current = Cursors.WaitCursor;
				SonicHWLibFactory.GetSonicHwDebugInterface().EraseMB_EEPROM();
				Cursor.Current = Cursors.Default;
			}

		}

		private void mount_button_Click(object sender, EventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;
			// Each of these four handlers shows the bool returned by the YaffsIO call for the
			// "User" partition in its own label.
			bool readStatus = SonicHWLib.SonicVnaCommon.YaffsIO.Instance.Mount("User");
			mount_label.Text = readStatus.ToString();
			Cursor.Current = Cursors.Default;
		}

		private void unmount_button_Click(object sender, EventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;
			bool readStatus = SonicHWLib.SonicVnaCommon.YaffsIO.Instance.Unmount("User");
			unmount_label.Text = readStatus.ToString();
			Cursor.Current = Cursors.Default;
		}
		private void erase_button_Click(object sender, EventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;
			bool readStatus = SonicHWLib.SonicVnaCommon.YaffsIO.Instance.ErasePartition("User");
			erase_label.Text = readStatus.ToString();
			Cursor.Current = Cursors.Default;
		}
		private void f_erase_button_Click(object sender, EventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;
			// Same erase as erase_button_Click but with the extra true argument.
			bool readStatus = SonicHWLib.SonicVnaCommon.YaffsIO.Instance.ErasePartition("User", true);
			f_erase_label.Text = readStatus.ToString();
			Cursor.Current = Cursors.Default;
		}

		private void btn_EraseOptEEPROM_Click(object sender, System.EventArgs e)
		{
			// Erases the option-board EEPROM with no confirmation prompt, unlike the main board
			// erase.
			Cursor.Current = Cursors.WaitCursor;
			SonicHWLibFactory.GetInstaCalModuleDebugInterface().EraseAllOptionBoardEEPROM();
			Cursor.Current = Cursors.Default;
			MessageBox.Show("Eeprom Erase Operation has completed.", "EEPROM Erase Competed", MessageBoxButtons.OK, MessageBoxIcon.Information);

		}

		private void btnWriteOptFields_Click(object sender, EventArgs e)
		{
			SonicHWLib.SonicVnaCommon.ConfigInfo txtCI = new SonicHWLib.SonicVnaCommon.ConfigInfo();
			// The option-board ID is always this fixed string; only the serial number comes from
			// the form.
			string txt = "71057-3";
			txtCI.OptionBoardSerialNumber = Convert.ToUInt32(txtOptSN.Text);
			txtCI.OptionBoardID = txt.ToCharArray();

			SonicHWLibFactory.GetInstaCalModuleDebugInterface().SaveConfigToOptionEEPROM(txtCI);
			MessageBox.Show("Done!");
		}

		private void btnReadOptFields_Click(object sender, EventArgs e)
		{
			SonicHWLib.SonicVnaCommon.ConfigInfo txtCI = new SonicHWLib.SonicVnaCommon.ConfigInfo();
			// Fields are cleared first so an exception from the read leaves them empty rather than
			// showing stale values.
			txtOptBrdID.Text = "";
			txtOptSN.Text = "";
			txtCI = SonicHWLibFactory.GetSonicHwInstacalInterface().GetConfigFromOptionEEPROM();
			string strTxtId = new string(txtCI.OptionBoardID);
			txtOptBrdID.Text = strTxtId;
			txtOptSN.Text = txtCI.OptionBoardSerialNumber.ToString();
		}
		private void SetButtonStyleToMultiline(System.Windows.Forms.Button myButton)
		{
			// Capturing the mouse briefly is how the button's window handle is obtained:
			// GetCapture returns the handle of the window holding capture.
			myButton.Capture = true;
			IntPtr hCap = GetCapture();
			myButton.Capture = false;
			// Index -16 is the Win32 window-style slot (GWL_STYLE); the style is read, bit 8192
			// (0x2000) is ORed in and written back.
			int nStyle = GetWindowLong(hCap, -16);
			SetWindowLong(hCap, -16, nStyle |= 8192);
		}


		private void btnShutdownDelay_Click(object sender, EventArgs e)
		{
			// Non-numeric text throws from Convert.ToInt32 before PowerMon is called.
			PowerMon.SetSleepIntervalPriorToSuspend(Convert.ToInt32(txtShutdownDelay.Text));
		}


		private void btnPowerOff_Click(object sender, EventArgs e)
		{
			if (optSuspendOS.Checked == true)
			{
				// The option button picks a suspend that keeps context; otherwise a full shutdown
				// is requested.
				PowerMon.TriggerOSShutdown(OS_ShutdownExtent.PreserveContextAndSuspend);
			}
			else
			{
				PowerMon.TriggerOSShutdown(OS_ShutdownExtent.FullShutdown);
			}
		}

		

		private void btnLedTest_Click(object sender, EventArgs e)
		{
			LedTestHandler();
		}

		private delegate void LedButtonCallback();
		/// <summary>
		/// If called off the UI thread it re-invokes itself through LedButtonCallback so all
		/// control access happens on the UI thread.
		/// </summary>
		private void LedTestHandler()
		{
			// Nine steps shown in this order; WHITE_WHITE appears twice.
			KeypadLEDBacklightValues[] ledVals = {KeypadLEDBacklightValues.AllOff,
				KeypadLEDBacklightValues.GREEN_RED,
				KeypadLEDBacklightValues.YELLOW_BLUE,
				KeypadLEDBacklightValues.YELLOW_YELLOW,
				KeypadLEDBacklightValues.WHITE_WHITE,
				KeypadLEDBacklightValues.WHITE_YELLOW,
				KeypadLEDBacklightValues.WHITE_WHITE,
				KeypadLEDBacklightValues.YELLOW_WHITE,
				KeypadLEDBacklightValues.WHITE_BLUE};

			ISonicPeripheralControl pc = SonicHWLibFactory.GetSonicPeripheralControlInterface();
            


			if (btnLedTest.InvokeRequired)
			{
				LedButtonCallback d = new LedButtonCallback(LedTestHandler);
				this.Invoke(d);
			}
			else
			{
				string origText = btnLedTest.Text;
				btnLedTest.Enabled = false;

				// The power monitor is paused for the whole sequence and resumed at the end; the
				// run takes about 46 s (1 s settle plus 9 × 5 s), during which the UI thread is
				// blocked.
				this.PowerMon.PauseResumePowerMonitor(PowerMonPauseResume.PauseMode);
				Thread.Sleep(1000);

				foreach (KeypadLEDBacklightValues ledVal in ledVals)
				{
					// The button caption names the value currently lit so it can be checked by
					// eye.
					btnLedTest.Text = ledVal.ToString();
					pc.SetKeypadLedValue(ledVal);
					Thread.Sleep(5000);
				}

				this.PowerMon.PauseResumePowerMonitor(PowerMonPauseResume.ResumeMode);
				btnLedTest.Enabled = true;
				btnLedTest.Text = origText;

			}

		}

		private void btn_ProgramFPGA_Click(object sender, EventArgs e)
		{
			bool success = false;
			SonicHWLib.SonicVnaCommon.PowerMonitorStruct status = new SonicHWLib.SonicVnaCommon.PowerMonitorStruct();
			PowerMon.GetPowerMonitorStatus(ref status);
			// Reprogramming is offered only when the power monitor reports the external supply
			// present (value 1).
			if (status.ExtSupplyPresent == 1)
			{
				DialogResult qRes = MessageBox.Show("Are you sure you want to reprogram the MB FPGA?", "Program FPGA",
				MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);


				if (qRes == DialogResult.Yes)
				{
					// The wait cursor is held only for the duration of the programming call.
					using (CursorKeeper holdCursor = new CursorKeeper(Cursors.WaitCursor))
					{
						success = SonicHW.ProgramFPGA(txtDatFilePath.Text);
					}
					if (success == true)
						MessageBox.Show("FPGA successfully programmed. \nPlease Recycle Power.");
					else
						MessageBox.Show("Error in programming FPGA.");
				}
			}
			else
			{
				MessageBox.Show("Please connect the External supply and try again...", "Program FPGA",
				MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}

		}



		private void btnRefreshCtrlBits_Click(object sender, EventArgs e)
		{
			// SonicHW is filled by reference before DisplayParameters redraws from it.
			DebugData.GetDebugData(ref this.SonicHW);
			DisplayParameters();
		}

		private void listBox1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			int value = 0;

			// Selection changes are ignored while the list is disabled.
			if (listBox1.Enabled == true)
			{
				// SelectedValue is parsed as hexadecimal, e.g. "1A" becomes 26, then cast straight
				// to the LED enum.
				value = Convert.ToInt32(listBox1.SelectedValue.ToString(), 16);
				ISonicPeripheralControl pc = SonicHWLibFactory.GetSonicPeripheralControlInterface();
				pc.SetKeypadLedValue((KeypadLEDBacklightValues)value);
			}
		}

		private void chkLedBacklightEnable_CheckStateChanged(object sender, EventArgs e)
		{
			ISonicPeripheralControl pc = SonicHWLibFactory.GetSonicPeripheralControlInterface();
			if (chkLedBacklightEnable.Checked)
				pc.SetKeypadBacklight_ON();
			else
				pc.SetKeypadBacklight_OFF();
		}


		/// <summary>
		/// Accepts 0 to 255 inclusive; setting e.Cancel keeps focus in the box until the value is
		/// valid or parseable.
		/// </summary>
		private void txtLedBacklightPWMValue_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			int intensity = 0;
			try
			{
				intensity = Convert.ToInt32(txtLedBacklightPWMValue.Text);
				if (intensity < 0 || intensity > 255)
				{
					MessageBox.Show("Intensity value is out of range", "Intensity range : 0 - 255", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					e.Cancel = true;
				}
			}
			catch (Exception iE)
			{
				MessageBox.Show(iE.Message);
				e.Cancel = true;
			}
		}

		private void btnSetKeypadPWMValue_Click(object sender, System.EventArgs e)
		{
			ISonicPeripheralControl pc = SonicHWLibFactory.GetSonicPeripheralControlInterface();

			try
			{
				// Convert.ToUInt32 throws on negative or non-numeric text; the exception text is
				// shown and nothing is sent.
				pc.SetKeypadBacklightPWM_Value(Convert.ToUInt32(txtLedBacklightPWMValue.Text));
			}
			catch (Exception iE)
			{
				MessageBox.Show(iE.Message);
			}
		}

		private void chkPausePowerMonitorService_CheckStateChanged(System.Object sender, System.EventArgs e)
		{
			// This local PowerMon comes fresh from the factory and hides the form's PowerMon field
			// inside this method.
			SonicHWLib.IHwPowerMonitor PowerMon = SonicHWLibFactory.GetHwPowerMonitorInterface();
			if (chkPausePowerMonitorService.Checked)
				PowerMon.PauseResumePowerMonitor(PowerMonPauseResume.PauseMode);
			else
				PowerMon.PauseResumePowerMonitor(PowerMonPauseResume.ResumeMode);
		}

		private void btnKeypadRev_Click(object sender, System.EventArgs e)
		{
			ISonicPeripheralControl pc = SonicHWLibFactory.GetSonicPeripheralControlInterface();
			try
			{
				SonicHWLib.SonicVnaCommon.KeypadVersionID keypadVersionID = pc.GetKeypadVersionIDInfo();
				// Five fields joined with dots in the order HWID.HWRev.vMajor.vMinor.revision,
				// e.g. 1.2.3.4.5.
				txtKeypadRev.Text = Convert.ToUInt32(keypadVersionID.HWID).ToString() + "." +
				Convert.ToUInt32(keypadVersionID.HWRev).ToString() + "." + Convert.ToUInt32(keypadVersionID.vMajor).ToString() +
				"." + Convert.ToUInt32(keypadVersionID.vMinor).ToString() + "." + Convert.ToUInt32(keypadVersionID.revision).ToString();
			}
			catch (Exception iE)
			{
				MessageBox.Show(iE.Message);
			}
		}

		private void Debug2_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Leaving for the first tab hides the dump box that other handlers lay over the
			// frequency list.
			if (Debug2.SelectedIndex == 0)
				txtEepromDump.Visible = false;
		}

		private void btnPowerMonitorLoop_Click(object sender, EventArgs e)
		{
			
			txtEepromDump.Location = listViewFrequencyInfo.Location;
			txtEepromDump.Size = listViewFrequencyInfo.Size;
			txtEepromDump.Visible = true;
			string readingLog="";

			// Runs until chkLoopPMmeasurement is unchecked; DoEvents lets that click be processed
			// between readings.
			for( int i=0; i< int.MaxValue - 1; i++)
			{
			    float Temp = SonicHWLibFactory.GetSonicHwInternalModuleBoardInterface().GetPowerMonitorReading();
				// Linear scaling of the raw reading, e.g. 2.0 gives 15.620 (not logged) and 2.1
				// gives 18.481 (logged, since it is above 16).
				Temp = Temp * 28.81F-42.02F;
				this.tb_PMReading.Text = Temp.ToString("F3");
			    if(Temp>16)
			    {
			        // Only readings above 16 are appended, each with a local timestamp; the log
			        // keeps growing for the whole run.
			        readingLog = readingLog + tb_PMReading.Text + "  " + DateTime.Now.ToLocalTime() + "\r\n"; 
			        txtEepromDump.Text = readingLog;
			   }
			    
				Application.DoEvents();
				
			    if(!chkLoopPMmeasurement.Checked)
				    break;	

			}
		}

		private void btnWarmBootValue_Click(object sender, EventArgs e)
		{
			
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// components holds designer-created components and is disposed only on an explicit
			// Dispose, not from the finalizer.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

	}
}
