/*
 * Runs the one-port calibration, self-test, service-data and theme actions of the sweep form. It
 * drives the instrument through clsSweep and the form's two background workers. Calibration walks
 * through open, short and load: for each standard it sets clsSweep.CalibrationState, runs a single
 * sweep, and pumps messages until bkgdGetData and bkgdProcessData are both idle.
 * HandleCalibrationData routes each measured point by that state into the CalibrationData arrays.
 * Service buttons reuse txtServiceData laid over displayControl1, and cross-thread UI updates go
 * through Invoke.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;
using SonicHWLib;
using SonicHWLib.Sonic_uWaveVnaNios;



namespace SonicControlPanelCE
{
    /// <summary>
    /// Summary description for frmSweep.
    /// </summary>
    /// 

    public partial class frmSweep : Form
    {
        /// <summary>
        /// One-port S11 calibration on port 1. With Insta-Cal checked, the option board switches
        /// the standards itself and the only prompt asks for the thru-line. Otherwise a live
        /// uncalibrated sweep runs while the user connects each standard; it is then stopped and
        /// one single sweep is recorded for that standard. Cancelling any prompt re-enables the
        /// panels and returns, leaving the error terms not recomputed and apply-cal unchecked.
        /// </summary>
        private void btnS11Cal_Click(object sender, System.EventArgs e)
        {
            // it is a GUI method, if it was called from a different thread (because it has an invoke statement within it)
            // we need to make the call here on the Main/GUI thread. This is done by checking for InvokeRequired
            if (btnS11Cal.InvokeRequired)
            {
                // Invoke is synchronous, so the handler runs in full on the UI thread before this
                // call returns. The return stops the original thread from running the body a
                // second time.
                DoS11Calibration refbtnCalDel = new DoS11Calibration(btnS11Cal_Click);
                this.Invoke(refbtnCalDel, new object[] { sender, e });
                return;
            } 

            frmMsgBox msgBxDlg;

            // Receives the hardware busy flag by ref at each checkpoint below; its value is never
            // examined here.
            int isBusy = 0;

            if (chkInstaCal.CheckState == CheckState.Checked)
            {
                msgBxDlg = new frmMsgBox("Connect a thru-line between the VNA RF connector and the Insta-Cal connector.", "One-port Calibration", new Point(displayControl1.Location.X + displayControl1.Width / 2, displayControl1.Location.Y));
                // Cancelling here happens before any sweep is stopped or any setting is changed,
                // so re-enabling the panels is the only cleanup needed.
                if (msgBxDlg.ShowDialog() == DialogResult.Cancel)
                {
                    DisableUIControlsForSweep(false);
                    return;
                }
            }

            // Any running sweep is stopped before the calibration takes over the sweep settings.
            if (clsSweep.IsSweeping)
            {
                DoStopSweep();
            }
            // Locks every settings panel for the whole sequence. Every exit path below, including
            // each cancel, calls this again with false.
            DisableUIControlsForSweep(true);

            // Correction and normalization are turned off before any standard is measured.
            // Apply-cal is turned back on only at the very end, after the error terms have been
            // calculated.
            chkApplyCal.Checked = false;  // Note this will cause a change in the Sweep.
            checkNormalize.Checked = false;
            // Used only in the prompt texts, so every prompt names port 1.
            string Port = "1";
            if (chkInstaCal.CheckState == CheckState.Checked)
            {
                // Insta-Cal path: the board is enabled and the open standard is selected, with no
                // user prompt. DoEvents lets queued UI messages run before the sweep starts.
                clsSweep.EnableOptionBoard(true);
                clsSweep.SetOptOSLCompnent(CalComponent.Open);
                Application.DoEvents();
            }
            else
            {
                // In NoCalibration state, HandleCalibrationData falls to its default branch and
                // stores nothing. This continuous sweep therefore only gives the user a live trace
                // while connecting the open.
                clsSweep.CalibrationState = CalibrationState.NoCalibration;
                chkSingleSweep.Checked = false;  //  Note this will cause a change in the Sweep.
                DoStartSweep();

                msgBxDlg = new frmMsgBox("Connect an open to Port" + Port + ".", "One-port Calibration", new Point(displayControl1.Location.X + displayControl1.Width / 2, displayControl1.Location.Y));
                if (msgBxDlg.ShowDialog() == DialogResult.Cancel)
                {
                    DisableUIControlsForSweep(false);
                    return;
                }
                // The live sweep must be stopped so that the single sweep started next is the only
                // one recorded as open data.
                DoStopSweep();
            }

            // Single-sweep mode makes each standard one pass. With ReadOpenData set, every point's
            // G2B lands in OpenData at that point's index.
            chkSingleSweep.Checked = true;  //  Note this will cause a change in the Sweep.
            clsSweep.CalibrationState = CalibrationState.ReadOpenData;
            clsSweep.DoIFCal = false;
            DoStartSweep();
            // Wait here so the background workers finish their
            //  last chunk of work without hanging.
            while (bkgdGetData.IsBusy || bkgdProcessData.IsBusy)
            {
                // Polls every 150 ms and pumps messages on both sides of the sleep. A
                // BackgroundWorker's completion is posted to the UI thread, so IsBusy cannot clear
                // while this thread is blocked.
                Application.DoEvents();
                System.Threading.Thread.Sleep(150);
                Application.DoEvents();
            }
            clsSweep.HWInstance.Busy(ref isBusy); //This seems to hang the system when the condtional Loop right above was not done.
            if (chkInstaCal.CheckState == CheckState.Checked)
            {
                // Insta-Cal moves the board to the short standard, again without a prompt.
                clsSweep.SetOptOSLCompnent(CalComponent.Short);
                Application.DoEvents();
            }
            else
            {
                // Manual path for the short, with the same pattern as the open: live uncalibrated
                // trace, prompt, stop, then single-sweep mode back on.
                clsSweep.CalibrationState = CalibrationState.NoCalibration;
                chkSingleSweep.Checked = false;  //  Note this will cause a change in the Sweep.
                DoStartSweep();
                msgBxDlg = new frmMsgBox("Connect a short to Port" + Port + ".", "One-port Calibration", new Point(displayControl1.Location.X + displayControl1.Width / 2, displayControl1.Location.Y));
                if (msgBxDlg.ShowDialog() == DialogResult.Cancel)
                {
                    DisableUIControlsForSweep(false);
                    return;
                }
                DoStopSweep();
                chkSingleSweep.Checked = true;  //  Note this will cause a change in the Sweep.
            }
            // This pass writes each point's G2B into ShortData.
            clsSweep.CalibrationState = CalibrationState.ReadShortData;
            DoStartSweep();
            while (bkgdGetData.IsBusy || bkgdProcessData.IsBusy)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(150);
                Application.DoEvents();
            }
            // Queried only once both workers are idle, matching the first checkpoint.
            clsSweep.HWInstance.Busy(ref isBusy);

            if (chkInstaCal.CheckState == CheckState.Checked)
            {
                // Insta-Cal selects the load standard for the third pass.
                clsSweep.SetOptOSLCompnent(CalComponent.Load);
                Application.DoEvents();
            }
            else
            {
                // Manual path for the load, the same prompt-and-stop pattern as for the open and
                // the short.
                clsSweep.CalibrationState = CalibrationState.NoCalibration;
                chkSingleSweep.Checked = false;  //  Note this will cause a change in the Sweep.
                DoStartSweep();
                msgBxDlg = new frmMsgBox("Connect a load to Port" + Port + ".", "One-port Calibration", new Point(displayControl1.Location.X + displayControl1.Width / 2, displayControl1.Location.Y));
                if (msgBxDlg.ShowDialog() == DialogResult.Cancel)
                {
                    DisableUIControlsForSweep(false);
                    return;
                }
                DoStopSweep();
                chkSingleSweep.Checked = true;  //  Note this will cause a change in the Sweep.
            }
            // The load pass is the only one that stores two values per point: G2B goes to LoadData
            // and G1B goes to IsolationData.
            clsSweep.CalibrationState = CalibrationState.ReadLoadData;
            DoStartSweep();
            while (bkgdGetData.IsBusy || bkgdProcessData.IsBusy)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(150);
                Application.DoEvents();
            }

            clsSweep.HWInstance.Busy(ref isBusy);
            if (chkInstaCal.CheckState == CheckState.Checked)
            {
                Application.DoEvents();
                // Insta-Cal always uses the standard error-term calculation and shows no
                // completion message.
                clsSweep.CalibrationData.CalculateErrorTerms_1Port();
                Application.DoEvents();
            }
            else
            {
                // OK selects the rotation variant with low-band rotation enabled, and Cancel
                // selects the standard calculation. The success message that follows is shown
                // after either choice, with no result checked.
                msgBxDlg = new frmMsgBox("Do offset/fringe capacitace compensataion? \r\n    (Cancel to do standard compensation)", "One-port Calibration", new Point(displayControl1.Location.X + displayControl1.Width / 2, displayControl1.Location.Y));
                if (msgBxDlg.ShowDialog() == DialogResult.Cancel)
                    clsSweep.CalibrationData.CalculateErrorTerms_1Port();
                else
                {
                    bool DoLowBandRotationCal = true;
                    clsSweep.CalibrationData.CalculateErrorTerms_1Port_WithRotation(DoLowBandRotationCal);
                }
                msgBxDlg = new frmMsgBox("Calibration successful!", "One-port Calibration", new Point(displayControl1.Location.X + displayControl1.Width / 2, displayControl1.Location.Y));
                msgBxDlg.ShowDialog();
            }

            // Restore sequence: stop the last single sweep, unlock the panels, turn apply-cal back
            // on and return to continuous sweeping.
            DoStopSweep();
            DisableUIControlsForSweep(false);
            chkApplyCal.Checked = true;  //  Note this will cause a change in the Sweep.
            chkSingleSweep.Checked = false;  //  Note this will cause a change in the Sweep.
            DoStartSweep();
        }

        /// <summary>
        /// Does nothing when no sweep is running. Otherwise it stops and then starts the sweep, in
        /// that order, so the current sweep settings are picked up again.
        /// </summary>
        private void RestartSweep()
        {
            if (clsSweep.IsSweeping)
            {
                DoStopSweep(); // Calls StartBackgroundWork2
                DoStartSweep();// Calls StartBackgroundWork
            }
        }

        /// <summary>
        /// The flag is inverted: true disables all eight panels and false enables them.
        /// </summary>
        private void DisableUIControlsForSweep(bool Disable)
        {
            pnlAmplitudeBtns.Enabled = !Disable;
            pnlCalBtns.Enabled = !Disable;
            pnlFreqBtns.Enabled = !Disable;
            pnlFreqBtnsMore.Enabled = !Disable;
            pnlResponseBtns.Enabled = !Disable;
            pnlDebugBtns.Enabled = !Disable;
            pnlCalBtnsMore.Enabled = !Disable;
            pnlDebugBtnsMore.Enabled = !Disable;
        }

        /// <summary>
        /// Dispatches one measured point by calibration state. PointNumber indexes the
        /// CalibrationData arrays directly, so it must be below their length. G1B is only read, and
        /// only in the load state. G2B is stored in the three read states and overwritten only in
        /// CalibrateMeasurement. Any other state, such as NoCalibration, does nothing.
        /// </summary>
        private void HandleCalibrationData(CalibrationState CurrentCalibrationState, ushort PointNumber, ref Complex G1B, ref Complex G2B)
        {
            switch (CurrentCalibrationState)
            {
                default:
                    {
                        break;
                    }
                case CalibrationState.ReadOpenData:
                    {
                        //store open data in OpenData
                        clsSweep.CalibrationData.OpenData[PointNumber] = G2B;
                        break;
                    }
                case CalibrationState.ReadShortData:
                    {
                        //store short data in ShortData
                        clsSweep.CalibrationData.ShortData[PointNumber] = G2B;
                        break;
                    }

                case CalibrationState.ReadLoadData:
                    {
                        //store load data in LoadData
                        clsSweep.CalibrationData.LoadData[PointNumber] = G2B;
                        clsSweep.CalibrationData.IsolationData[PointNumber] = G1B;
                        break;
                    }
                case CalibrationState.CalibrateMeasurement:
                    {
                        // Replaces the caller's G2B in place with the one-port corrected value for
                        // this point, which is why the parameters are passed by ref.
                        G2B = clsSweep.CalibrationData.CalibratePoint_S11_1Port(G2B, PointNumber);
                        break;
                    }
            }//end switch
        }

        


        /// <summary>
        /// Lights port 1 for FORWARD and port 2 for REVERSE. Any other direction value leaves both
        /// colors unchanged. If either panel needs marshalling, the whole call is re-run on the UI
        /// thread.
        /// </summary>
        private void SetSweepLEDState(ushort MeasurementDirection)
        {
            if (this.pnlPort1.InvokeRequired || this.pnlPort2.InvokeRequired)
            {
                UpdateSweepDirectionLED cb = new UpdateSweepDirectionLED(SetSweepLEDState);
                this.Invoke(cb, new object[] { MeasurementDirection });
                return;
            }

            if (MeasurementDirection == FORWARD)
            {
                pnlPort1.BackColor = Color.GreenYellow;
                pnlPort2.BackColor = Color.White;
            }
            else if (MeasurementDirection == REVERSE)
            {
                pnlPort1.BackColor = Color.White;
                pnlPort2.BackColor = Color.GreenYellow;
            }
        }

        /// <summary>
        /// Overload that sets each port LED independently: zero means White and any nonzero value
        /// means GreenYellow. For example, (1, 0) lights port 1 only and (2, 5) lights both.
        /// </summary>
        private void SetSweepLEDState(ushort Port1, ushort Port2)
        {
            if (this.pnlPort1.InvokeRequired || this.pnlPort2.InvokeRequired)
            {
                UpdateSweepDirectionLED2 cb = new UpdateSweepDirectionLED2(SetSweepLEDState);
                this.Invoke(cb, new object[] { Port1, Port2 });
                return;
            }

            if (Port1 == 0)
            {
                pnlPort1.BackColor = System.Drawing.Color.White;
            }
            else
            {
                pnlPort1.BackColor = System.Drawing.Color.GreenYellow;
            }

            if (Port2 == 0)
            {
                pnlPort2.BackColor = System.Drawing.Color.White;   
            }
            else
            {
                pnlPort2.BackColor = System.Drawing.Color.GreenYellow;
            }
        }

        private void SetTheme(FormThemeEnum Theme)
        {
            System.Drawing.Color MainThemeColor;
            System.Drawing.Color ContainerThemeColor;
            MainThemeColor = new Color();
            ContainerThemeColor = new Color();

            switch (Theme)
            {
                // An unrecognized theme value falls through to the standard system colors.
                default:
                case FormThemeEnum.StandardTheme:
                    {
                        
                        MainThemeColor = SystemColors.Control;
                        ContainerThemeColor = SystemColors.Control;
                        break;
                    }              

                case FormThemeEnum.SharksTheme:
                    {
                        MainThemeColor = Color.Teal;
                        ContainerThemeColor = Color.AntiqueWhite;
                        break;
                    }

                // Only the main color is set for this theme.
                case FormThemeEnum.GiantsTheme:
                    {
                        MainThemeColor = Color.Orange;
                        break;
                    }
              
            }

            // The main color is applied to the form, each panel in panelList, the function-button
            // panel and the override button.
            this.BackColor = MainThemeColor;

            foreach(Panel pnl in this.panelList)
            {
                pnl.BackColor = MainThemeColor;
            }

            this.pnlFunctionButtons.BackColor = MainThemeColor;

            this.btnLmxPllOverride.BackColor = MainThemeColor;

        }

        /// <summary>
        /// Releases the form's sweep resources. clsSweep is disposed first, then the two wait
        /// handles are closed, the workers' handlers are detached before disposal, the display
        /// thread is aborted, and the panel list and display control are dropped. Each of these
        /// members is set to null, so nothing that uses them may run afterwards.
        /// </summary>
        public void Shutdown()
        {
            clsSweep.Dispose();
            clsSweep = null;

            ewhDataReadyForProcessing.Close(); 
            ewhDataReadyForProcessing = null;

            ewhDataReadyForDisplay.Close(); 
            ewhDataReadyForDisplay = null;

            // Removing works with a new delegate instance because delegates compare equal when
            // their target and method match.
            bkgdGetData.DoWork -= new System.ComponentModel.DoWorkEventHandler(bkgdGetVnaMeasData_DoWork);
            bkgdGetData.RunWorkerCompleted -= new System.ComponentModel.RunWorkerCompletedEventHandler(bkgdGetVnaMeasData_RunWorkerCompleted);
            bkgdGetData.ProgressChanged -= new System.ComponentModel.ProgressChangedEventHandler(bkgdGetVnaMeasData_ProgressChanged);
            bkgdGetData.Dispose();

            bkgdProcessData.DoWork -= new System.ComponentModel.DoWorkEventHandler(bkgdProcessVnaData_DoWork);
            bkgdProcessData.RunWorkerCompleted -= new System.ComponentModel.RunWorkerCompletedEventHandler(bkgdProcessVnaData_RunWorkerCompleted);
            bkgdProcessData.ProgressChanged -= new System.ComponentModel.ProgressChangedEventHandler(bkgdProcessVnaData_ProgressChanged);
            bkgdProcessData.Dispose();

            bkgdDoVvmMeasurement.DoWork -= new System.ComponentModel.DoWorkEventHandler(bkgdDoVvmMeasurement_DoWork);
            bkgdDoVvmMeasurement.Dispose();

            displayUpdateThread.Abort();
            displayUpdateThread = null;

            this.panelList.Clear();
            this.panelList = null;

            this.displayControl1.Dispose();
            this.displayControl1 = null;
        }

        /// <summary>
        /// Setting Capture briefly makes the button the capture window, so GetCapture returns its
        /// native handle. Capture is released at once. The style read with index -16 is written
        /// back through the same index with the extra bit added.
        /// </summary>
        private void SetButtonStyleToMultiline(Button myButton)
        {
            // Get the button's style.
            myButton.Capture = true;
            IntPtr wnd = GetCapture();
            myButton.Capture = false;
            int style = GetWindowLong(wnd, -16);
            // Add the multiline bit.
            SetWindowLong(wnd, -16, style | 0x00002000);
        }

        /// <summary>
        /// Uses the same capture-handle technique as the button version, applied to a check box.
        /// </summary>
        private void SetCheckBoxStyleToMultiline(CheckBox myCheckBox)      
        {
            // Get the check box's style.
            myCheckBox.Capture = true;
            IntPtr wnd = GetCapture();
            myCheckBox.Capture = false;
            int style = GetWindowLong(wnd, -16);
            // Add the multiline bit.
            SetWindowLong(wnd, -16, style | 0x00002000);
        }


        private void frmSweep_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }
        
        /// <summary>
        /// Toggle: a second click hides the box and the Save button and clears the tag. Otherwise
        /// the box is laid exactly over displayControl1, and the Save button's tag records which
        /// data set is shown. DoEvents lets the box paint before the hardware query fills it
        /// through the ref parameter.
        /// </summary>
        private void btnLockDetectData_Click(object sender, System.EventArgs e)
        {
            if (txtServiceData.Visible == true)
            {
                txtServiceData.Visible = false;
                btnSaveData.Visible = false;
                btnSaveData.Tag = "";
            }
            else
            {
                txtServiceData.Location = displayControl1.Location;
                txtServiceData.Visible = true;
                txtServiceData.Height = displayControl1.Height;
                txtServiceData.Width = displayControl1.Width;
                txtServiceData.Text = "";

                // Places the button 30 pixels in from the right edge and flush with the bottom.
                // For example, with a 400-pixel-wide display and an 80-pixel-wide button, X = 400
                // - 80 - 30 = 290.
                btnSaveData.Location = new Point(displayControl1.Width - btnSaveData.Width - 30, displayControl1.Height - btnSaveData.Height);
                btnSaveData.Height = btnGetIFNormData.Height;
                btnSaveData.Visible = true;
                btnSaveData.Tag = "LockDetectData";

                Application.DoEvents();
                clsSweep.GetHWDataSet(SonicHWLib.SonicVnaCommon.QueriableDataEnum.LockDetectData, ref this.txtServiceData);
                txtServiceData.Visible = true;
            }
        }

        /// <summary>
        /// The same toggle overlay, but no Save button is shown. Both queries write into the same
        /// box, test-pad data first and then its lock-detect data.
        /// </summary>
        private void btnTestPad_Click(object sender, System.EventArgs e)
        {
            
            if (txtServiceData.Visible == true)
            {
                txtServiceData.Visible = false;
                btnSaveData.Visible = false;
                btnSaveData.Tag = "";
            }
            else
            {
                txtServiceData.Location = displayControl1.Location;
                txtServiceData.Visible = true;
                txtServiceData.Height = displayControl1.Height;
                txtServiceData.Width = displayControl1.Width;
                txtServiceData.Text = "";

                Application.DoEvents();

                clsSweep.GetHWDataSet(SonicHWLib.SonicVnaCommon.QueriableDataEnum.TestPadData, ref this.txtServiceData);
                clsSweep.GetHWDataSet(SonicHWLib.SonicVnaCommon.QueriableDataEnum.TestPadLockDetectData, ref this.txtServiceData);

                txtServiceData.Visible = true;
            }
        }
         
         /// <summary>
         /// The sweep is stopped first and is not restarted afterwards. The status text stays
         /// "Failed." unless RunFactoryIFCal returns true.
         /// </summary>
         private void btnFactoryIfCal_Click(object sender, System.EventArgs e)
        {
           Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            if (clsSweep.IsSweeping)
            {
                DoStopSweep();
            }
            String CalStatus = "Failed.";
            if (clsSweep.RunFactoryIFCal())
           {
               CalStatus = "Succeded.";
           }
           Cursor.Current = System.Windows.Forms.Cursors.Default;
           MessageBox.Show("Factory IF Cal " + CalStatus, "Factory IF Cal Results");
        }

        private void btnSaveFactoryCalData_Click(object sender, System.EventArgs e)
        {
        }

        private void btnDeleteFactoryCalData_Click(object sender, System.EventArgs e)
        {
        }

        private void frmSweep_DoubleClick(object sender, System.EventArgs e)
        {
        }

        private void btnGiantsTheme_Click(object sender, System.EventArgs e)
        {
            SetTheme(FormThemeEnum.GiantsTheme);
        }

        private void btnSharksTheme_Click(object sender, System.EventArgs e)
        {
            SetTheme(FormThemeEnum.SharksTheme);
        }

        private void btnShutdown_Click(object sender, System.EventArgs e)
        {
            // Asks clsSweep for a soft shutdown; the form itself is not closed here.
            clsSweep.ShutDown(OS_ShutdownExtent.SoftShutdown);
        }

        private void rbLoadEnable_CheckedChanged(object sender, System.EventArgs e)
        {
            // Each of these three radio handlers maps to one option-board standard: load, open or
            // short.
            clsSweep.SetOptOSLCompnent(CalComponent.Load);
        }

        private void rbOpenEnable_CheckedChanged(object sender, System.EventArgs e)
        {
            clsSweep.SetOptOSLCompnent(CalComponent.Open);
        }

        private void rbShortEnable_CheckedChanged(object sender, System.EventArgs e)
        {
            clsSweep.SetOptOSLCompnent(CalComponent.Short);
        }

        /// <summary>
        /// The same toggle overlay as the lock-detect view. Here the sweep data is collected into a
        /// string first and then assigned to the box in one step.
        /// </summary>
        private void btnViewSweepData_Click(object sender, System.EventArgs e)
        {
            if (txtServiceData.Visible == true)
            {
                txtServiceData.Visible = false;
                btnSaveData.Visible = false;
                btnSaveData.Tag = "";
            }
            else
            {
                string sServiceData = string.Empty;

                txtServiceData.Location = displayControl1.Location;
                txtServiceData.Visible = true;
                txtServiceData.Height = displayControl1.Height;
                txtServiceData.Width = displayControl1.Width;
                txtServiceData.Text = "";

                btnSaveData.Location = new Point(displayControl1.Width - btnSaveData.Width - 30, displayControl1.Height - btnSaveData.Height);
                btnSaveData.Height = btnViewSweepData.Height;
                btnSaveData.Visible = true;
                btnSaveData.Tag = "SweepData";

                Application.DoEvents();

                clsSweep.GetSweepDataSet(ref sServiceData);

                txtServiceData.Text = sServiceData;
                txtServiceData.Visible = true;
            }
        }


        // Besure libs are set to retail (by editing the properties file) or Self-test will not run
        // Also, if using the debugger, you need to hookup verbose mode as well
        private void btnSelfTest_Click(object sender, System.EventArgs e)
        {
            // Stops any sweep, then opens the output overlay with a Save button tagged for
            // self-test data.
            String ResultString = String.Empty;
            if (clsSweep.IsSweeping)
            {
                DoStopSweep();
            }

            Vna_Self_Test.SelfTestConst.SELF_TEST_LEVEL STLevel;
            // The format defaults to "Std" when nothing is selected in the combo box.
            String STFormat = "Std";
            if (cboSelfTestFormat.SelectedIndex >= 0)
            {
                STFormat = cboSelfTestFormat.SelectedItem.ToString();
            }

            txtServiceData.Location = displayControl1.Location;
            txtServiceData.Visible = true;
            txtServiceData.Height = displayControl1.Height;
            txtServiceData.Width = displayControl1.Width;
            txtServiceData.Text = "";

            btnSaveData.Location = new Point(displayControl1.Width - btnSaveData.Width - 30, displayControl1.Height - btnSaveData.Height);
            btnSaveData.Height = btnViewSweepData.Height;
            btnSaveData.Visible = true;
            btnSaveData.Tag = "SelfTestData";

            Application.DoEvents();
            // Normal, extended and post levels follow the radio buttons; if none is checked,
            // extended is used.
            if (rbStdSelfTest.Checked == true)
            {
                STLevel = Vna_Self_Test.SelfTestConst.SELF_TEST_LEVEL.SELFTEST_LEVEL_NORMAL;
            }
            else if (rbExtendedSelfTest.Checked == true)
            {
                STLevel = Vna_Self_Test.SelfTestConst.SELF_TEST_LEVEL.SELFTEST_LEVEL_EXTENDED;
            }
            else if (rbPostSelfTest.Checked == true)
            {
                STLevel = Vna_Self_Test.SelfTestConst.SELF_TEST_LEVEL.SELFTEST_LEVEL_POST;
            }
            else
            {
                STLevel = Vna_Self_Test.SelfTestConst.SELF_TEST_LEVEL.SELFTEST_LEVEL_EXTENDED;
            }

            // The previous cursor is saved and restored at the end. For the own-thread loop this
            // happens immediately, because the thread keeps running after the handler returns.
            Cursor ct = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            if (this.chkLoopSelfTest.Checked == true)
            {
                if (SonicHWLibFactory.InstrumentName == SonicHWLibFactory.InstrumentEnum.Sonic)
                {
                    // start Self-test thread directly in the UI for Sharks 
                    // (crashes at the end of Self-test if not done this way)
                   if(selfTestThread == null)
                    {
                        selfTestThread = new Thread(this.PerformLoopedExtSelfTest);
                        selfTestThread.Start();
                    }
                }
                else
                {
                    // start Self-test thread in clsSweep for Giants and Panthers 
                    // (crashes in Edit mode if not done this way)
                    clsSweep.RunSelfTestLoop(STLevel, ref this.txtServiceData, ref bExitSelfTestLoop);
                }
            }
            else
            {
                // A single run blocks the UI thread until RunSelfTest4 returns its report, which
                // then replaces the box text.
                bool verbose = this.chkVerboseSelfTestResults.Checked;
                ResultString = clsSweep.RunSelfTest4(STLevel, verbose, STFormat);
                SetText(ResultString);
            }
            Cursor.Current = ct;
        }


        /// <summary>
        /// Runs detailed extended self-tests in the "CtlPanel" format until bExitSelfTestLoop is
        /// true. The flag is checked only between runs, so the current run always finishes first.
        /// Progress text shows the count from 0 upward, and only the last report is displayed.
        /// </summary>
        private void PerformLoopedExtSelfTest()
        {
            String ResultString = String.Empty;
            long loopCount = 0;

            while (bExitSelfTestLoop == false)
            {
                SetText("Running extended self-test in a loop..." + loopCount++);
                ResultString = clsSweep.RunSelfTest4(Vna_Self_Test.SelfTestConst.SELF_TEST_LEVEL.SELFTEST_LEVEL_EXTENDED,
                                                    true,                   // IsDetailedTestReport
                                                    "CtlPanel");
            }
            SetText(ResultString);

            // indicate that this thread is no longer running
            selfTestThread = null;
        }

        // this delegate enables asynchronous calls for setting the text property on a Text box control
        delegate void SetTextCallback(string text);

        /// <summary>
        /// Replaces the whole box text rather than appending to it. From a worker thread, Invoke
        /// blocks until the UI thread has applied the text.
        /// </summary>
        private void SetText(string text)
        {
            // InvokeRequired required compares the thread ID of the calling thread to the thread ID of the creating thread.
            // If these threads are different, it returns true.
            if (this.txtServiceData.InvokeRequired)
            {
                SetTextCallback d = new SetTextCallback(SetText);
                this.Invoke(d, new object[] { text });
            }
            else
            {
                this.txtServiceData.Text = text;
            }
        }



        /// <summary>
        /// The flag is read by the looping thread only between runs, so unchecking takes effect
        /// after the current self-test finishes.
        /// </summary>
        private void chkLoopSelfTest_CheckStateChanged(object sender, System.EventArgs e)
        {
            // the rapid calling of the Self-Test from the misc thread doesn't let the 
            // txtbox response keep up.  This checkbox provides a more immediate response but
            // we should probably attempt to decouple this in the future
            if (this.chkLoopSelfTest.Checked)
            {
                bExitSelfTestLoop = false;
            }
            else
            {
                bExitSelfTestLoop = true;
            }
            Application.DoEvents();
        }

        /// <summary>
        /// Lays the box over the display and reads the power-monitor struct and charging flag in
        /// one call. It then builds one tab-separated line per field, with blank lines between
        /// groups, and replaces the placeholder text with that report.
        /// </summary>
        private void btnStatus_Click(object sender, System.EventArgs e)
        {
            string sServiceData = string.Empty;

            //Get & show power data in textbox
            SonicHWLib.SonicVnaCommon.PowerMonitorStruct PowerStruct = new SonicHWLib.SonicVnaCommon.PowerMonitorStruct();
            bool isCharging = false;

            txtServiceData.Location = displayControl1.Location;
            txtServiceData.Visible = true;
            txtServiceData.Height = displayControl1.Height;
            txtServiceData.Width = displayControl1.Width;
            txtServiceData.Text = "Getting Battery Status....";

            clsSweep.GetPowerMonitorStatus(ref PowerStruct, ref isCharging);
            sServiceData += "Batt1Charging: \t" + PowerStruct.Batt1Charging.ToString() + "\r\n";
            sServiceData += "Batt1Fault:  \t" + PowerStruct.Batt1Fault.ToString() + "\r\n";
            sServiceData += "Batt1Installed:  \t" + PowerStruct.Batt1Installed.ToString() + "\r\n\r\n";

            sServiceData += "Batt2Charging:  \t" + PowerStruct.Batt2Charging.ToString() + "\r\n";
            sServiceData += "Batt2Fault:  \t" + PowerStruct.Batt2Fault.ToString() + "\r\n";
            sServiceData += "Batt2Installed  :\t" + PowerStruct.Batt2Installed.ToString() + "\r\n\r\n";

            sServiceData += "ExtSupplyPresent:  \t" + PowerStruct.ExtSupplyPresent.ToString() + "\r\n";
            sServiceData += "ExtSupplyFault:  \t" + PowerStruct.ExtSupplyFault.ToString() + "\r\n";

            sServiceData += "PercentChargeRemaining1:  \t" + PowerStruct.PercentChargeRemaining1.ToString() + "\r\n";
            sServiceData += "PercentChargeRemaining2:  \t" + PowerStruct.PercentChargeRemaining2.ToString() + "\r\n";
            sServiceData += "Battery Is Charging = " + isCharging.ToString() + "\r\n\r\n";
               
            txtServiceData.Text = sServiceData;
        }

        private void btnSysInfo_Click(object sender, System.EventArgs e)
        {
            SonicHWLib.BSPVersionStruct vInfo = new SonicHWLib.BSPVersionStruct();
            SonicHWLib.ISonicBspInfo bspInfo = SonicHWLibFactory.GetSonicBspInfoInterface();
            TextBox ProductInfoTxtBox = new TextBox();

            if (bspInfo.GetBspVersionInfo(ref vInfo) == true)
            {
                clsSweep.GetHWDataSet(SonicHWLib.SonicVnaCommon.QueriableDataEnum.ProductData, ref ProductInfoTxtBox);

                if (ProductInfoTxtBox.TextLength > 0)
                {
                    MessageBox.Show("v" + vInfo.vMajor.ToString()
                        + "." + vInfo.vMinor.ToString()
                        + "." + vInfo.vIncremental.ToString()
                        + "." + vInfo.vDevBuild.ToString()
                        + "\r\n" + ProductInfoTxtBox.Text, "BSP Version");
                }
                else
                {
                    MessageBox.Show("v" + vInfo.vMajor.ToString()
                        + "." + vInfo.vMinor.ToString()
                        + "." + vInfo.vIncremental.ToString()
                        + "." + vInfo.vDevBuild.ToString(), "BSP Version");
                }
            }
            else
            {
                MessageBox.Show("Unable to retrieve BSP Version Information.", "Error");
            }
        }
        private void btnLmxPllOverride_Click(object sender, System.EventArgs e)
        {
 
        }

        /// <summary>
        /// The panel starts at the display's position and its height equals the function-button
        /// panel's Y. For example, with the display at Y 0 and the buttons at Y 400, the panel
        /// fills those 400 pixels.
        /// </summary>
        private void btnDiagnostics_Click(object sender, System.EventArgs e)
        {
            this.pnlDiagnostics.Location = displayControl1.Location;
            this.pnlDiagnostics.Visible = true;
            this.pnlDiagnostics.Height = this.pnlFunctionButtons.Location.Y;
            this.pnlDiagnostics.Width = this.displayControl1.Width;
        }

        


    }

}
