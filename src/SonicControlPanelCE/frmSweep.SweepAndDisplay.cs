/*
 * Runs a network-analyzer sweep as a two-stage pipeline feeding a redraw loop. DoStartSweep or
 * DoStartSweepOnly builds one DoWorkEventDataParams snapshot and starts bkgdGetData, which stores
 * each measurement in clsSweep.VNAMeasurementArray under VNADataLock, flags it in VNADataUpdated
 * and pulses ewhDataReadyForProcessing. bkgdProcessData then takes flagged points in index order
 * and turns them into dB and phase values. UpdateGraphData normalizes them and writes the display
 * buffer under DisplayDataLock, after which ewhDataReadyForDisplay wakes DisplayUpdate to
 * invalidate displayControl1. DoStopSweep cancels both workers and pulses both events so that
 * waiting loops wake and exit. The smaller helpers re-post themselves to the UI thread through
 * Invoke, using the delegates declared at the end.
 */
namespace SonicControlPanelCE
{
    using System.ComponentModel;
    using PInvoke;
    using Sonic.GuiFramework.UIComponents;
    using SonicHWLib;
    using SonicHWLib.Sonic_uWaveVnaNios;
    using System;
    using System.Drawing;
    using System.Threading;
    using System.Windows.Forms;

    public partial class frmSweep : Form
    {
        /// <summary>
        /// Off the UI thread this re-enters itself through Invoke with the same charge. A charge of
        /// 1 to 100 sets the bar and shows it with its knub. Exactly 0 toggles visibility on each
        /// call, so repeated zero readings make the icon blink. A negative charge hides both, and a
        /// value above 100 leaves everything as it was.
        /// </summary>
        private void UpdateBatteryProgressBar(int charge)
        {
            if (this.progressBarBATTERY.InvokeRequired)
            {
                UpdateBatteryProgressIndicator method = new UpdateBatteryProgressIndicator(this.UpdateBatteryProgressBar);
                base.Invoke(method, new object[] { charge });
            }
            else if ((charge >= 0) && (charge <= 100))
            {
                this.progressBarBATTERY.Value = charge;
                if (charge == 0)
                {
                    this.progressBarBATTERY.Visible = !this.progressBarBATTERY.Visible;
                    this.pnlBattKnub.Visible = this.progressBarBATTERY.Visible;
                }
                else
                {
                    this.progressBarBATTERY.Visible = true;
                    this.pnlBattKnub.Visible = true;
                }
            }
            else if (charge < 0)
            {
                this.progressBarBATTERY.Visible = false;
                this.pnlBattKnub.Visible = false;
            }
        }

        /// <summary>
        /// Any positive value shows pictureBox1, while zero or a negative value hides it. Calls
        /// from other threads are re-posted through Invoke.
        /// </summary>
        private void UpdateBatteryChargeIndicator(int OnOff)
        {
            if (this.pictureBox1.InvokeRequired)
            {
                UpdateBattChrgIndicator method = new UpdateBattChrgIndicator(this.UpdateBatteryChargeIndicator);
                base.Invoke(method, new object[] { OnOff });
            }
            else if (OnOff > 0)
            {
                this.pictureBox1.Visible = true;
            }
            else
            {
                this.pictureBox1.Visible = false;
            }
        }

        /// <summary>
        /// Producer worker. It resets VNAMeasurement once per run, not once per sweep, then pulls
        /// points until the one numbered TotalPoints - 1 arrives or cancellation is requested. The
        /// outer loop repeats whole sweeps while ContinuousSweep is set.
        /// </summary>
        private void bkgdGetVnaMeasData_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            DoWorkEventDataParams argument = (DoWorkEventDataParams)e.Argument;
            this.VNAMeasurement.ResetVNAMeasurements();
            do
            {
                SonicHWLib.SonicVnaCommon.VNAMeasurementData myData;
                // Start of this sweep, used for the per-point timing on the last point.
                DateTime now = DateTime.Now;
                do
                {
                    Application.DoEvents();
                    myData = default(SonicHWLib.SonicVnaCommon.VNAMeasurementData);
                    if (worker.CancellationPending)
                    {
                        break;
                    }
                    // The exception ends DoWork, and BackgroundWorker hands it to
                    // RunWorkerCompleted as its Error; e.Result is then never set.
                    if (!this.VNAMeasurement.GetNextMeasurement(ref myData))
                    {
                        throw new Exception("Unable to get next measurement.");
                    }
                    if (worker.CancellationPending)
                    {
                        break;
                    }
                    object dataLock;
                    // The same lock guards the consumer's read and flag-clear of this slot.
                    // PointNumber is used directly as the array index, so the slot depends on the
                    // hardware's numbering, not on arrival order.
                    Monitor.Enter(dataLock = this.clsSweep.VNADataLock);
                    try
                    {
                        this.clsSweep.VNAMeasurementArray[(int)myData.MeasBase.PointNumber] = myData;
                        this.clsSweep.VNADataUpdated[(int)myData.MeasBase.PointNumber] = true;
                    }
                    finally
                    {
                        Monitor.Exit(dataLock);
                    }
                    // The consumer is woken on every 100th point and on the last one; with 401
                    // points that is at 0, 100, 200, 300 and 400. Between pulses the consumer
                    // still finds flagged points through its 50 ms polling.
                    if (((myData.MeasBase.PointNumber % 100) == 0) || (myData.MeasBase.PointNumber == (this.clsSweep.NumberOfPoints - 1)))
                    {
                        this.ewhDataReadyForProcessing.Pulse();
                        Application.DoEvents();
                        // Sleep(0) gives up the rest of this time slice so the consumer thread can
                        // run after the pulse.
                        Thread.Sleep(0);
                        Application.DoEvents();
                    }
                    if (worker.CancellationPending)
                    {
                        break;
                    }
                    if (myData.MeasBase.PointNumber == (this.clsSweep.NumberOfPoints - 1))
                    {
                        TimeSpan span = DateTime.Now - now;
                        // Whole milliseconds per point, truncated before the multiplication. For
                        // example, 2000 ms over 401 points gives 4.98, which truncates to 4 and is
                        // stored as 4000.
                        this.clsSweep.DataProcessingTime = ((int)(span.TotalMilliseconds / this.clsSweep.NumberOfPoints)) * 1000;
                        worker.ReportProgress(100);
                    }
                }
                while (!worker.CancellationPending && (myData.MeasBase.PointNumber < (argument.TotalPoints - 1)));
            }
            while (!worker.CancellationPending && argument.ContinuousSweep);
            e.Result = 0;
        }

        private void bkgdGetVnaMeasData_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        /// <summary>
        /// A single sweep is closed here: SingleSweepEnded runs and IsSweeping is cleared. For
        /// continuous sweeps IsSweeping is left to the stop path. DoIFCal is cleared however the
        /// worker ended, including on cancellation or an exception.
        /// </summary>
        private void bkgdGetVnaMeasData_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (this.clsSweep.SingleSweep)
            {
                this.SingleSweepEnded();
                this.clsSweep.IsSweeping = false;
            }
            this.clsSweep.DoIFCal = false;
        }

        /// <summary>
        /// Consumer worker. index starts at 0 for each sweep and waits on the flag at each index,
        /// so points are handled strictly in order even if pulses are missed. measurementDirection
        /// and lockCaptureIndex live across sweeps because the outer loop condition reads the last
        /// direction seen.
        /// </summary>
        private void bkgdProcessVnaData_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            DoWorkEventDataParams argument = (DoWorkEventDataParams)e.Argument;
            ushort measurementDirection = 0;
            uint lockCaptureIndex = 0;
            bool logMagOn = true;
            do
            {
                int index = 0;
                DateTime now = DateTime.Now;
                while (true)
                {
                    // An unflagged point makes the worker wait up to 50 ms and then test the same
                    // index again, and the continue skips everything below. Only a pending
                    // cancellation falls through, to the break.
                    bool dataUpdated = this.clsSweep.VNADataUpdated[index];
                    if (!dataUpdated)
                    {
                        this.ewhDataReadyForProcessing.WaitOne(50, false);
                        if (!worker.CancellationPending)
                        {
                            continue;
                        }
                    }
                    if (worker.CancellationPending)
                    {
                        break;
                    }
                    SonicHWLib.SonicVnaCommon.VNAMeasurementData data;
                    Complex complex;
                    Complex reflectionRatio;
                    TimeSpan span;
                    object dataLock;
                    // The point is copied out and its flag cleared under the lock, so the
                    // producer's next write to this slot is seen as new. The raw data and the
                    // frequency are recorded at the same index.
                    Monitor.Enter(dataLock = this.clsSweep.VNADataLock);
                    try
                    {
                        data = this.clsSweep.VNAMeasurementArray[index];
                        this.clsSweep.VNADataUpdated[index] = false;
                        this.clsSweep.mySweepData.RawData[index] = data;
                        this.clsSweep.mySweepData.LogMagNPhase[index].Frequency = this.clsSweep.FrequencyList[index];
                    }
                    finally
                    {
                        Monitor.Exit(dataLock);
                    }
                    // The low byte of LockFail is stored at row PointNumber, column
                    // lockCaptureIndex modulo NumLockCaptures. The row comes from PointNumber, not
                    // from index.
                    this.clsSweep.LockTable[(uint)data.MeasBase.PointNumber, lockCaptureIndex % this.clsSweep.NumLockCaptures] = (byte)(data.MeasBase.LockFail & 0xff);
                    measurementDirection = data.MeasBase.MeasurementDirection;
                    index++;
                    Complex incident = new Complex(data.MeasBase.IncdReal / ((double)argument.SamplesPerPoint), data.MeasBase.IncdImag / ((double)argument.SamplesPerPoint));
                    Complex reflected = new Complex(data.MeasBase.ReflReal / ((double)argument.SamplesPerPoint), data.MeasBase.ReflImag / ((double)argument.SamplesPerPoint));
                    // A zero incident wave would leave the ratio undefined, so both results are
                    // set to zero. reflected/incident is formed only for FORWARD points. On
                    // leaving this block, complex is zero in every branch, and only
                    // HandleCalibrationData, which takes both values by ref, can change it.
                    if (incident.Equals(new Complex(0.0, 0.0)))
                    {
                        complex = new Complex(0.0, 0.0);
                        reflectionRatio = new Complex(0.0, 0.0);
                    }
                    else if (data.MeasBase.MeasurementDirection == FORWARD)
                    {
                        reflectionRatio = reflected / incident;
                        complex = new Complex(0.0, 0.0);
                    }
                    else
                    {
                        complex = new Complex(0.0, 0.0);
                        reflectionRatio = new Complex(0.0, 0.0);
                    }
                    // The calibration state comes from the snapshot taken at sweep start, not from
                    // clsSweep. A change of calibration therefore applies only after the workers
                    // are restarted.
                    if (argument.CurrentCalibrationState != CalibrationState.NoCalibration)
                    {
                        this.HandleCalibrationData(argument.CurrentCalibrationState, data.MeasBase.PointNumber, ref complex, ref reflectionRatio);
                    }
                    double graph1 = 0.0;
                    double graph2 = 0.0;
                    double graph3 = 0.0;
                    double graph4 = 0.0;
                    // Magnitudes become dB as 20·log10; a ratio of 0.5 gives about -6.02 dB. A
                    // zero magnitude gives Math.Log10(0), negative infinity, which is passed on
                    // unchanged. The raw modes divide by ADC_MAX first, so a magnitude equal to
                    // ADC_MAX reads 0 dB.
                    if (logMagOn)
                    {
                        // For Response_FwdRev none of the branches run, so all four values reach
                        // UpdateGraphData as 0.
                        if (this.clsSweep.ResponseType != DisplayResponseType.Response_FwdRev)
                        {
                            if (this.clsSweep.ResponseType == DisplayResponseType.Response_S11)
                            {
                                graph1 = 0.0;
                                graph3 = 0.0;
                                graph2 = 20.0 * Math.Log10(reflectionRatio.Magnitude());
                                graph4 = 0.0;
                                // Only S11 mode fills LogMagNPhase with dB and phase. These
                                // entries are indexed by PointNumber, while the frequency was
                                // written at index.
                                this.clsSweep.mySweepData.LogMagNPhase[(int)data.MeasBase.PointNumber].LogData = (float)graph2;
                                this.clsSweep.mySweepData.LogMagNPhase[(int)data.MeasBase.PointNumber].PhaseData = (float)reflectionRatio.Phase();
                            }
                            else if (this.clsSweep.ResponseType == DisplayResponseType.Response_RawFwd)
                            {
                                graph1 = 20.0 * Math.Log10(incident.Magnitude() / this.ADC_MAX);
                                graph2 = 20.0 * Math.Log10(reflected.Magnitude() / this.ADC_MAX);
                                graph3 = 0.0;
                                graph4 = 0.0;
                            }
                            else if (this.clsSweep.ResponseType == DisplayResponseType.Response_A1_Raw)
                            {
                                graph1 = 0.0;
                                graph2 = 20.0 * Math.Log10(incident.Magnitude() / this.ADC_MAX);
                                graph3 = 0.0;
                                graph4 = 0.0;
                            }
                            else if (this.clsSweep.ResponseType == DisplayResponseType.Response_B1_Raw)
                            {
                                graph1 = 0.0;
                                graph2 = 20.0 * Math.Log10(reflected.Magnitude() / this.ADC_MAX);
                                graph3 = 0.0;
                                graph4 = 0.0;
                            }
                            else if (this.clsSweep.ResponseType == DisplayResponseType.Response_S11S21)
                            {
                                // S11S21 puts the magnitudes in graph1 and graph2 and the phases
                                // in graph3 and graph4. Of these, only graph2 ends up in the
                                // display buffer.
                                graph1 = 20.0 * Math.Log10(complex.Magnitude());
                                graph3 = complex.Phase();
                                graph2 = 20.0 * Math.Log10(reflectionRatio.Magnitude());
                                graph4 = reflectionRatio.Phase();
                            }
                            else
                            {
                                graph1 = 0.0;
                                graph2 = 0.0;
                                graph3 = 0.0;
                                graph4 = 0.0;
                            }
                        }
                        this.UpdateGraphData(data.MeasBase.PointNumber, graph1, graph2, graph3, graph4, data.MeasBase.LockFail, data.MeasBase.MeasurementDirection);
                        // UpdateGraphData receives its values by value, so MeasurementData keeps
                        // graph2 as it was before normalization.
                        this.clsSweep.MeasurementData[(int)data.MeasBase.PointNumber] = graph2;
                    }
                    // StopIndex is set to the point just processed, marking how far the buffer
                    // holds data for this pass.
                    this.displayControl1.FinalData = this.clsSweep.currentData;
                    this.displayControl1.FinalData.StopIndex = data.MeasBase.PointNumber;
                    // Integer division sets the wake interval at roughly four display refreshes
                    // per sweep. With 401 points, 401 / 4 = 100, so the display is pulsed at
                    // points 0, 100, 200, 300 and 400.
                    if ((data.MeasBase.PointNumber % (this.clsSweep.NumberOfPoints / 4)) == 0)
                    {
                        this.ewhDataReadyForDisplay.Pulse();
                    }
                    if (data.MeasBase.PointNumber == (this.clsSweep.NumberOfPoints - 1))
                    {
                        span = DateTime.Now - now;
                        // Truncated milliseconds per point, times 1000. On the last point
                        // PointNumber + 1 equals the point count.
                        this.clsSweep.DataCaptureTime = ((int)(span.TotalMilliseconds / (data.MeasBase.PointNumber + 1))) * 1000;
                        worker.ReportProgress(100);
                    }
                    // The inner loop ends on cancellation or once the point number reaches
                    // TotalPoints - 1.
                    if (worker.CancellationPending || (data.MeasBase.PointNumber >= (argument.TotalPoints - 1)))
                    {
                        break;
                    }
                }
                // This pulse after each pass gets the tail of the sweep drawn, and the memory
                // labels are refreshed once per pass. The outer loop repeats for continuous
                // sweeps. In FwdRev mode it also repeats while the last point seen was FORWARD, so
                // a reverse pass follows a forward one.
                this.ewhDataReadyForDisplay.Pulse();
                this.UpdateMemoryUsage();
            }
            while (!worker.CancellationPending && (argument.ContinuousSweep || ((this.clsSweep.ResponseType == DisplayResponseType.Response_FwdRev) && (measurementDirection == FORWARD))));
        }

        /// <summary>
        /// Applies normalization, then writes Graph2 to currentData.dataBuffer at Point under
        /// DisplayDataLock, which DisplayUpdate holds while redrawing. With Normalize on, the first
        /// values seen for a point are stored as its reference and subtracted from then on, so that
        /// point reads zero at first. For example, a reference of -12.0 followed by -10.5 gives
        /// 1.5.
        /// </summary>
        private void UpdateGraphData(int Point, double Graph1, double Graph2, double Graph3, double Graph4, int LockWarning, ushort Direction)
        {
            // In the raw forward and reverse modes, both reference sets are captured together from
            // the same call, whatever the direction.
            if ((this.clsSweep.ResponseType == DisplayResponseType.Response_RawFwd) || (this.clsSweep.ResponseType == DisplayResponseType.Response_RawRev))
            {
                if (this.clsSweep.Normalize)
                {
                    if (!this.clsSweep.NormalizationDone[Point])
                    {
                        this.clsSweep.NormalizationDataG1Mag[Point] = Graph1;
                        this.clsSweep.NormalizationDataG1Phase[Point] = Graph2;
                        this.clsSweep.NormalizationDone[Point] = true;
                        this.clsSweep.NormalizationDataG2Mag[Point] = Graph3;
                        this.clsSweep.NormalizationDataG2Phase[Point] = Graph4;
                        this.clsSweep.NormalizationDoneDir2[Point] = true;
                    }
                    Graph1 -= this.clsSweep.NormalizationDataG1Mag[Point];
                    Graph2 -= this.clsSweep.NormalizationDataG1Phase[Point];
                    Graph3 -= this.clsSweep.NormalizationDataG2Mag[Point];
                    Graph4 -= this.clsSweep.NormalizationDataG2Phase[Point];
                }
                object dataLock;
                Monitor.Enter(dataLock = this.clsSweep.DisplayDataLock);
                try
                {
                    this.clsSweep.currentData.dataBuffer[Point] = (float) Graph2;
                }
                finally
                {
                    Monitor.Exit(dataLock);
                }
            }
            else
            {
                // Elsewhere the G1 references come only from FORWARD points and the G2 references
                // only from REVERSE points. Each has its own flag, so capturing one direction does
                // not block the other.
                if (this.clsSweep.Normalize)
                {
                    if (!this.clsSweep.NormalizationDone[Point] && (Direction == FORWARD))
                    {
                        this.clsSweep.NormalizationDataG1Mag[Point] = Graph1;
                        this.clsSweep.NormalizationDataG1Phase[Point] = Graph2;
                        this.clsSweep.NormalizationDone[Point] = true;
                    }
                    if (Direction == FORWARD)
                    {
                        Graph1 -= this.clsSweep.NormalizationDataG1Mag[Point];
                        Graph2 -= this.clsSweep.NormalizationDataG1Phase[Point];
                    }
                    if (!this.clsSweep.NormalizationDoneDir2[Point] && (Direction == REVERSE))
                    {
                        this.clsSweep.NormalizationDataG2Mag[Point] = Graph3;
                        this.clsSweep.NormalizationDataG2Phase[Point] = Graph4;
                        this.clsSweep.NormalizationDoneDir2[Point] = true;
                    }
                    if (Direction == REVERSE)
                    {
                        Graph3 -= this.clsSweep.NormalizationDataG2Mag[Point];
                        Graph4 -= this.clsSweep.NormalizationDataG2Phase[Point];
                    }
                }
                if (this.clsSweep.ResponseType == DisplayResponseType.Response_RawFwd)
                {
                    object displayDataLock;
                    Monitor.Enter(displayDataLock = this.clsSweep.DisplayDataLock);
                    try
                    {
                        this.clsSweep.currentData.dataBuffer[Point] = (float) Graph2;
                    }
                    finally
                    {
                        Monitor.Exit(displayDataLock);
                    }
                }
                else if (Direction == FORWARD)
                {
                    object displayDataLock;
                    Monitor.Enter(displayDataLock = this.clsSweep.DisplayDataLock);
                    try
                    {
                        this.clsSweep.currentData.dataBuffer[Point] = (float) Graph2;
                    }
                    finally
                    {
                        Monitor.Exit(displayDataLock);
                    }
                }
            }
        }

        /// <summary>
        /// ReportProgress(100) from the consumer raises this on the UI thread, and nothing is done
        /// with it.
        /// </summary>
        private void bkgdProcessVnaData_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        /// <summary>
        /// Sweep-state cleanup happens in bkgdGetVnaMeasData_RunWorkerCompleted, not here.
        /// </summary>
        private void bkgdProcessVnaData_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }

        /// <summary>
        /// Tag and panelTagID are typed object, so == compares references. The caller must
        /// therefore pass the very tag instance assigned to a panel; an equal boxed value matches
        /// nothing. The matching panel is moved to a fixed location and shown, and every other
        /// listed panel is hidden.
        /// </summary>
        private void SetPanelVisibilityPosition(object panelTagID)
        {
            Point point = new Point(0x2b3, 13);
            foreach (Panel panel in this.panelList)
            {
                if (panel.Tag == panelTagID)
                {
                    panel.Location = point;
                    panel.Visible = true;
                }
                else
                {
                    panel.Visible = false;
                }
            }
            this.btnSaveData.Visible = false;
            this.txtServiceData.Visible = false;
            this.pnlDiagnostics.Visible = false;
        }

        /// <summary>
        /// Does nothing while a sweep is running. Otherwise it switches to network-analyzer mode
        /// and rebuilds the graph scaling and labels only when bRecreateGraphs is set. It then
        /// resets both events so old pulses cannot wake the workers, starts the hardware sweep and
        /// starts both workers with one shared parameter snapshot.
        /// </summary>
        private void DoStartSweep()
        {
            if (!this.clsSweep.IsSweeping)
            {
                this.btnSweep.Text = "Stop Sweep";
                TotalUSBProgress = 0;
                TotalDataProgress = 0;
                this.VNAMeasurement.MeasurementMode = VnaMeasurementMode.NETWORK_ANALYZER;
                this.clsSweep.SetMeasurementModeTo_VNA();
                if (bRecreateGraphs)
                {
                    this.displayControl1.SetMeasurementPoints((int) this.clsSweep.NumberOfPoints);
                    this.displayControl1.SetTraceScaling(this.clsSweep.ReferenceLevel, this.clsSweep.ScalePerDiv, this.clsSweep.NumGraticuleDivisions);
                    this.lblStartFreq.Text = this.clsSweep.StartFrequency.ToString() + " MHz";
                    this.lblStopFreq.Text = this.clsSweep.StopFrequency.ToString() + " MHz";
                    this.UpdateNumPointsLabel(this.clsSweep.NumberOfPoints.ToString());
                }
                this.ewhDataReadyForProcessing.Reset();
                this.ewhDataReadyForDisplay.Reset();
                this.clsSweep.StartSweep();
                if (this.clsSweep.ApplySparamCal)
                {
                    // Setting Checked to a different value raises chkApplyCal_CheckStateChanged,
                    // which writes ApplySparamCal back and calls RestartSweep.
                    this.chkApplyCal.Checked = true;
                    this.UpdateCalStatusLabel(1);
                }
                else
                {
                    this.chkApplyCal.Checked = false;
                    this.UpdateCalStatusLabel(0);
                }
                DoWorkEventDataParams e = new DoWorkEventDataParams {
                    StartFrequency = this.clsSweep.StartFrequency,
                    StepSize = this.clsSweep.FrequencyStep,
                    TotalPoints = this.clsSweep.NumberOfPoints,
                    SamplesPerPoint = this.clsSweep.MeasurementsPerPoint,
                    ContinuousSweep = !this.clsSweep.SingleSweep,
                    CurrentCalibrationState = this.clsSweep.CalibrationState
                };
                // The producer starts first, and the 10 ms sleep gives it a head start; the
                // consumer would only poll until the first flag appears. bRecreateGraphs is then
                // cleared, so later starts skip the graph setup until a setting change sets it
                // again.
                this.bkgdGetData.RunWorkerAsync(e);
                Thread.Sleep(10);
                this.bkgdProcessData.RunWorkerAsync(e);
                bRecreateGraphs = false;
            }
        }

        private void DoStopSweep()
        {
            bool hold = false;
            this.DoStopSweep(hold);
        }

        /// <summary>
        /// Both workers are cancelled and both events pulsed, so a consumer waiting on data and
        /// DisplayUpdate waiting on the display wake up. Hold pauses the hardware through HoldSweep
        /// instead of stopping it. The wait loop pumps messages because BackgroundWorker completion
        /// is delivered on the UI thread.
        /// </summary>
        private void DoStopSweep(bool Hold)
        {
            this.btnSweep.Text = "Start Sweep";
            this.bkgdGetData.CancelAsync();
            this.bkgdProcessData.CancelAsync();
            this.ewhDataReadyForProcessing.Pulse();
            this.ewhDataReadyForDisplay.Pulse();
            if (Hold)
            {
                this.clsSweep.HoldSweep();
            }
            else
            {
                this.clsSweep.StopSweep();
            }
            while (this.bkgdGetData.IsBusy || this.bkgdProcessData.IsBusy)
            {
                this.bkgdGetData.CancelAsync();
                this.bkgdProcessData.CancelAsync();
                Application.DoEvents();
                Thread.Sleep(10);
            }
            // StopSweep is called here whatever Hold was. A false return shows a message and exits
            // the application.
            if (!this.clsSweep.StopSweep())
            {
                MessageBox.Show("Could not stop sweep.");
                Application.Exit();
            }
            // Any worker still busy after the wait loop is reported in its own message box.
            bool isBusy = this.bkgdGetData.IsBusy;
            bool isProcessDataBusy = this.bkgdProcessData.IsBusy;
            if (isBusy)
            {
                MessageBox.Show("The bkgdGetData background worker is still running.", "Error cancelling the bkgdGetData Background worker");
            }
            if (isProcessDataBusy)
            {
                MessageBox.Show("The bkgdProcessData background worker is still running.", "Error cancelling the bkgdProcessData Background worker");
            }
        }

        /// <summary>
        /// Unlike DoStartSweep, this skips the IsSweeping check, the graph setup and the
        /// calibration checkbox sync. SingleSweep is set from the argument before the snapshot is
        /// built, so ContinuousSweep ends up equal to bContinuousSweep. After a hold it resumes
        /// with UnHoldSweep; otherwise it starts anew.
        /// </summary>
        private void DoStartSweepOnly(bool bContinuousSweep, bool transitionFromHold)
        {
            this.btnSweep.Text = "Stop Sweep";
            this.clsSweep.SetMeasurementModeTo_VNA();
            this.clsSweep.SingleSweep = !bContinuousSweep;
            TotalUSBProgress = 0;
            TotalDataProgress = 0;
            this.ewhDataReadyForProcessing.Reset();
            this.ewhDataReadyForDisplay.Reset();
            if (transitionFromHold)
            {
                this.clsSweep.UnHoldSweep();
            }
            else
            {
                this.clsSweep.StartSweepOnly();
            }
            DoWorkEventDataParams e = new DoWorkEventDataParams {
                StartFrequency = this.clsSweep.StartFrequency,
                StepSize = this.clsSweep.FrequencyStep,
                TotalPoints = this.clsSweep.NumberOfPoints,
                SamplesPerPoint = this.clsSweep.MeasurementsPerPoint,
                ContinuousSweep = !this.clsSweep.SingleSweep,
                CurrentCalibrationState = this.clsSweep.CalibrationState
            };
            this.bkgdGetData.RunWorkerAsync(e);
            Thread.Sleep(10);
            this.bkgdProcessData.RunWorkerAsync(e);
            bRecreateGraphs = false;
        }

        private void DoStartVvmSweep()
        {
            // Text that is not a number in any of these boxes is refused before the mode is
            // switched, and the VVM button goes back to Start.
            double vvmFrequency;
            uint vvmSamplesPerPoint;
            try
            {
                this._vvmMeasDelay = Convert.ToInt32(this.txtVvmMeasDelay.Text);
                vvmFrequency = Convert.ToDouble(this.txtVvmFrequency.Text);
                vvmSamplesPerPoint = Convert.ToUInt32(this.txtVvmSamplesPerPoint.Text);
            }
            catch (Exception)
            {
                MessageBox.Show("Please re-enter value correctly", "Invalid Entry");
                this.btnSweep.Enabled = true;
                this.btnStartVvmSweep.Tag = notSweepingTag;
                this.btnStartVvmSweep.Text = "Start";
                return;
            }
            // If neither radio button is checked, _b1b2Ratio keeps its previous value.
            // ResponseType still becomes Response_B2_B1 and the direction REVERSE.
            if (this.rbPort1Reference.Checked)
            {
                this._b1b2Ratio = TracePoint.TracePoint.RatioEnums.b2BYb1;
            }
            if (this.rbPort2Reference.Checked)
            {
                this._b1b2Ratio = TracePoint.TracePoint.RatioEnums.b1BYb2;
            }
            this.VNAMeasurement.MeasurementMode = VnaMeasurementMode.VVM;
            this.clsSweep.SetMeasurementModeTo_VVM();
            this.clsSweep.VvmFrequency = vvmFrequency;
            this.clsSweep.NumVvmSamplesPerPoint = vvmSamplesPerPoint;
            this.clsSweep.ResponseType = this.rbPort1Reference.Checked ? DisplayResponseType.Response_B1_B2 : DisplayResponseType.Response_B2_B1;
            this.clsSweep.StartVVMSweep();
            // Only this VVM snapshot carries a MeasurementDirection: FORWARD for a port 1
            // reference, REVERSE otherwise.
            DoWorkEventDataParams argument = new DoWorkEventDataParams {
                StartFrequency = this.clsSweep.StartFrequency,
                StepSize = this.clsSweep.FrequencyStep,
                TotalPoints = this.clsSweep.NumberOfPoints,
                SamplesPerPoint = this.clsSweep.MeasurementsPerPoint,
                ContinuousSweep = !this.clsSweep.SingleSweep,
                CurrentCalibrationState = this.clsSweep.CalibrationState,
                MeasurementDirection = this.rbPort1Reference.Checked ? FORWARD : REVERSE
            };
            this.bkgdDoVvmMeasurement.RunWorkerAsync(argument);
        }

        /// <summary>
        /// Does nothing when bkgdDoVvmMeasurement is null.
        /// </summary>
        private void DoStopVvmSweep()
        {
            if (this.bkgdDoVvmMeasurement != null)
            {
                this.bkgdDoVvmMeasurement.CancelAsync();
                // Blocks the calling thread until the VVM worker finishes. Like DoStopSweep,
                // this loop pumps messages so the completion callback can run.
                while (this.bkgdDoVvmMeasurement.IsBusy)
                {
                    Application.DoEvents();
                    Thread.Sleep(100);
                }
            }
        }

        /// <summary>
        /// The flag is stored first so that RestartSweep sees the new value.
        /// </summary>
        private void chkApplyCal_CheckStateChanged(object sender, EventArgs e)
        {
            this.clsSweep.ApplySparamCal = this.chkApplyCal.Checked;
            this.RestartSweep();
        }

        /// <summary>
        /// Each response-type radio button hands its fixed type to SetResponseType, which restarts
        /// a running sweep.
        /// </summary>
        private void rbS11_CheckedChanged(object sender, EventArgs e)
        {
            this.SetResponseType(DisplayResponseType.Response_S11);
        }

        private void rbRawForward_CheckedChanged(object sender, EventArgs e)
        {
            this.SetResponseType(DisplayResponseType.Response_RawFwd);
        }

        private void rbRawA1_CheckedChanged(object sender, EventArgs e)
        {
            this.SetResponseType(DisplayResponseType.Response_A1_Raw);
        }

        private void rbRawB1_CheckedChanged(object sender, EventArgs e)
        {
            this.SetResponseType(DisplayResponseType.Response_B1_Raw);
        }

        private void chkHiRes_CheckStateChanged(object sender, EventArgs e)
        {
            // HiResEnable, and DitherEnable below, are stored first and then picked up by
            // RestartSweep.
            this.clsSweep.HiResEnable = this.chkHiRes.Checked;
            this.RestartSweep();
        }

        private void chkDitherEnable_CheckStateChanged(object sender, EventArgs e)
        {
            this.clsSweep.DitherEnable = this.chkDitherEnable.Checked;
            this.RestartSweep();
        }

        /// <summary>
        /// While sweeping, this does a full stop rather than a hold, changes the type and starts
        /// again. The consumer reads ResponseType for every point, so changing it with the workers
        /// running would switch branches mid-sweep. When stopped, the new type applies at the next
        /// start.
        /// </summary>
        private void SetResponseType(DisplayResponseType responseType)
        {
            if (this.clsSweep.IsSweeping)
            {
                this.DoStopSweep();
                this.clsSweep.ResponseType = responseType;
                this.DoStartSweep();
            }
            else
            {
                this.clsSweep.ResponseType = responseType;
            }
        }

        /// <summary>
        /// The panel turns red when any of the low four bits of LockFail is set. For example, 0x10
        /// gives white and 0x03 gives red. Off the UI thread the data is passed through Invoke in
        /// an object array.
        /// </summary>
        private void SetLockIndicators(ref SonicHWLib.SonicVnaCommon.VNAMeasurementData myData)
        {
            if (this.pnlLockIndicator.InvokeRequired)
            {
                UpdateLockIndicator method = new UpdateLockIndicator(this.SetLockIndicators);
                base.Invoke(method, new object[] { myData });
            }
            else
            {
                this.pnlLockIndicator.BackColor = ((myData.MeasBase.LockFail & 15) == 0) ? Color.White : Color.Red;
            }
        }

        /// <summary>
        /// Runs forever. While sweeping it waits with no timeout for a display pulse; otherwise it
        /// checks again every 120 ms. DisplayDataLock is held across the blocking Invoke, so
        /// UpdateGraphData waits until the UI thread has handled the invalidate.
        /// </summary>
        private void DisplayUpdate()
        {
            while (true)
            {
                if (this.clsSweep != null)
                {
                    if (this.clsSweep.IsSweeping)
                    {
                        this.ewhDataReadyForDisplay.WaitOne();
                        object displayDataLock;
                        Monitor.Enter(displayDataLock = this.clsSweep.DisplayDataLock);
                        try
                        {
                            this.DisplayUpdateInvoke();
                        }
                        finally
                        {
                            Monitor.Exit(displayDataLock);
                        }
                    }
                    else
                    {
                        Thread.Sleep(120);
                    }
                }
            }
        }

        /// <summary>
        /// Invalidate only marks displayControl1 for repainting; the drawing itself happens later
        /// in its paint handling.
        /// </summary>
        private void DisplayUpdateInvoke()
        {
            if (this.displayControl1.InvokeRequired)
            {
                DisplayUpdateCallback method = new DisplayUpdateCallback(this.DisplayUpdateInvoke);
                base.Invoke(method, new object[0]);
            }
            else
            {
                this.displayControl1.Invalidate();
            }
        }

        /// <summary>
        /// The labels change only when GetMemoryStatus returns true, filling the shared memStatus
        /// field by ref.
        /// </summary>
        private void UpdateMemoryUsage()
        {
            if (this.lblAvailMem.InvokeRequired)
            {
                UpdateMemoryUsageLableCallback method = new UpdateMemoryUsageLableCallback(this.UpdateMemoryUsage);
                base.Invoke(method, new object[0]);
            }
            else if (cPInvoke.GetMemoryStatus(ref memStatus))
            {
                this.lblAvailMem.Text = memStatus.dwAvailPhys.ToString();
                this.lblAvailVirtualMem.Text = memStatus.dwAvailVirtual.ToString();
            }
        }

        /// <summary>
        /// A null string leaves the label unchanged.
        /// </summary>
        private void UpdateNumPointsLabel(string strText)
        {
            if (strText != null)
            {
                this.lblPoints.Text = strText + " points";
            }
        }

        /// <summary>
        /// Status values other than 0 and 1 leave the label as it is.
        /// </summary>
        private void UpdateCalStatusLabel(int status)
        {
            if (status == 0)
            {
                this.lblCalStatus.Text = "Cal Off";
                this.lblCalStatus.ForeColor = Color.Red;
            }
            else if (status == 1)
            {
                this.lblCalStatus.Text = "Cal ON";
                this.lblCalStatus.ForeColor = Color.LawnGreen;
            }
        }

        private void btnRefLevel_Click(object sender, EventArgs e)
        {
            // The dialog is anchored at the horizontal centre of the display's top edge.
            Point point = new Point(this.displayControl1.Location.X + (this.displayControl1.Width / 2), this.displayControl1.Location.Y);
            frmSingleEditEntry entry = new frmSingleEditEntry("Reference Level (dB)", this.clsSweep.ReferenceLevel.ToString(), point);
            if (entry.ShowDialog() == DialogResult.OK)
            {
                // Non-numeric input and values outside -50 to 100 dB are dropped silently, but
                // the graphs are still rebuilt and the sweep restarted.
                float referenceLevel;
                try
                {
                    referenceLevel = Convert.ToSingle(entry.EntryValue);
                }
                catch (FormatException)
                {
                    // NaN makes both range comparisons false, so a parse failure leaves
                    // ReferenceLevel unchanged. Convert.ToSingle returns 0 for a null string,
                    // which falls inside the range.
                    referenceLevel = float.NaN;
                }
                if ((referenceLevel >= -50f) && (referenceLevel <= 100.0))
                {
                    this.clsSweep.ReferenceLevel = referenceLevel;
                }
                bRecreateGraphs = true;
            }
            // The dialog is disposed and the sweep restarted whether or not OK was pressed.
            entry.Dispose();
            entry = null;
            this.RestartSweep();
        }

        private void checkNormalize_CheckStateChanged(object sender, EventArgs e)
        {
            // Takes effect at the next point UpdateGraphData handles, with no restart. This
            // handler does not clear NormalizationDone, so turning normalization back on reuses
            // the references already stored.
            this.clsSweep.Normalize = this.checkNormalize.Checked;
        }


        /// <summary>
        /// Each delegate matches the signature of the method that re-posts itself through
        /// Control.Invoke when called off the UI thread.
        /// </summary>
        public delegate void DisplayUpdateCallback();

        public delegate void UpdateBatteryProgressIndicator(int charge);

        public delegate void UpdateBattChrgIndicator(int OnOff);

        public delegate void UpdateLockIndicator(ref SonicHWLib.SonicVnaCommon.VNAMeasurementData myData);

        public delegate void UpdateMemoryUsageLableCallback();
    }
}
