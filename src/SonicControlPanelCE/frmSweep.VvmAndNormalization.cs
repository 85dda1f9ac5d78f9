/*
 * Runs a repeating measurement loop on a background worker and shows each reading on the form.
 * Each pass fetches one reading and divides the raw incident, reflected and transmitted values by
 * a normalization factor into a per-point trace. When the hardware reports gain setting 1, it
 * multiplies the transmitted value by a stored receiver gain ratio. It then turns b1 and b2 into a
 * ratio in dB and a phase and passes the strings and numbers to the UI thread through Invoke. The
 * loop shares instance fields set elsewhere: _normalizationFactor, _below10MHzNormalizationFactor,
 * _b1b2Ratio, _vvmMeasDelay and _ifCalibration. Key-press validation for the samples-per-point box
 * and a power-monitor checkbox sit alongside it.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.Runtime.InteropServices;

using SonicHWLib;
using PInvoke;
using SonicHWLib.SonicVnaCommon;
using TracePoint;



namespace SonicControlPanelCE
{
  public partial class frmSweep : System.Windows.Forms.Form
  {
    private static bool bRecreateGraphs = true;
    private static UInt32 TotalUSBProgress = 0;
    private static UInt32 TotalDataProgress = 0;

    private static PInvoke.cPInvoke.MEMORYSTATUS memStatus = new PInvoke.cPInvoke.MEMORYSTATUS();
    /// <summary>
    /// Full-scale ADC count, multiplied by samples per point to form the divisor; for example 100
    /// samples gives 100 × 16383 = 1,638,300.
    /// </summary>
    private static int ADCMax_KH = 16383;

    private enum BatteryChargeIndication
    {
      NOT_Charging_100Percent = 0,
      NOT_Charging_75Percent,
      NOT_Charging_50Percent,
      NOT_Charging_25Percent,
      NOT_Charging_LestThan25Percent_1,
      NOT_Charging_LestThan25Percent_2,
      CHARGING_1,
      CHARGING_2,
      CHARGING_3,
    };
    private delegate void DoS11Calibration(Object sender, EventArgs e);
    private delegate void DoAmplitudeAutoScale(Object sender, EventArgs e);

    /// <summary>
    /// Eight 16-bit fields packed on 2-byte boundaries follow the field order of the Win32
    /// SYSTEMTIME structure, 16 bytes in all.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=2)]
    internal struct SystemTime
    {
      public ushort Year;
      public ushort Month;
      public ushort DayOfWeek;
      public ushort Day;
      public ushort Hour;
      public ushort Minute;
      public ushort Second;
      public ushort Millisecond;
    };

    private delegate void UpdateSensorReadingCallback();

    private delegate void UpdateSweepDirectionLED(ushort MeasurementDirection);
    private delegate void UpdateSweepDirectionLED2(ushort Port1, ushort Port2);

    private enum FormThemeEnum
    {
      None = 0,
      StandardTheme = 1,
      SharksTheme = 2,
      GiantsTheme = 3,
      AsTheme = 4,
    };

    private enum Option_OSL_ComponentSelect
    {
      OpenEnable,
      LoadEnable,
      ShortEnable,
    };

    private delegate void SweepButtonCallback();
    private delegate void UpdateCallback(int Point, double Graph1, double Graph2, double Graph3, double Graph4, int LockWarning, ushort Direction);


    /// <summary>
    /// Enter validates and stores the value; digits pass through; '+', '-' and '.' are swallowed;
    /// ESC deletes the last character. Other keys are left to the TextBox, so letters only fail at
    /// Enter through the FormatException branch.
    /// </summary>
    private void txtVvmSamplesPerPoint_KeyPress(object sender, KeyPressEventArgs e)
    {
      if (e.KeyChar == '\r')
      {
        try
        {
          UInt32 value = Convert.ToUInt32(txtVvmSamplesPerPoint.Text);
          // The value is unsigned, so "< 1" only catches 0; a pasted "-1" instead raises
          // OverflowException inside Convert.ToUInt32.
          if ((value < 1) || (value > 30000))
          {
            e.Handled = true;
            MessageBox.Show("Please re-enter value correctly", "Entry Out Of Range");
            return;
          }
          clsSweep.NumVvmSamplesPerPoint = value;

          Color bkGroundColor = txtVvmSamplesPerPoint.BackColor;
          txtVvmSamplesPerPoint.BackColor = Color.LightGreen;
          // DoEvents lets the green colour paint before the 750 ms sleep, which blocks the UI
          // thread; the second DoEvents repaints the restored colour.
          Application.DoEvents();
          Thread.Sleep(750);
          txtVvmSamplesPerPoint.BackColor = bkGroundColor;
          Application.DoEvents();

          e.Handled = true;
        }
        catch (FormatException)
        {
          e.Handled = true;
          MessageBox.Show("Please re-enter value correctly", "Invalid Entry");
        }
        catch (OverflowException)
        {
          e.Handled = true;
          MessageBox.Show("Please re-enter value correctly", "Entry Out Of Range");
        }
      }
      else if ((e.KeyChar >= '0') && (e.KeyChar <= '9'))
      {
        //do nothning
      }
      else if ((e.KeyChar == '+') || (e.KeyChar == '-'))
      {
        e.Handled = true;
      }
      else if (e.KeyChar == '.')
      {
        e.Handled = true;
      }
      else if (e.KeyChar == 27) //ESC
      {
        if (txtVvmSamplesPerPoint.Text.Length > 0)
        {
          // ESC works like backspace here: it trims one character and moves the caret to the end.
          txtVvmSamplesPerPoint.Text = txtVvmSamplesPerPoint.Text.Substring(0, txtVvmSamplesPerPoint.Text.Length - 1);
          txtVvmSamplesPerPoint.Select(txtVvmSamplesPerPoint.Text.Length, 0);
        }
        e.Handled = true;
      }
    }

    private void chkPwrMonService_CheckStateChanged(object sender, EventArgs e)
    {
      if (chkPwrMonService.Checked)
      {
        clsSweep.PowerMonitorEnabled = true;
      }
      else
      {
        clsSweep.PowerMonitorEnabled = false;
      }
    }

    /// <summary>
    /// The loop repeats until cancellation is requested. The flag is checked only after each
    /// reading and the optional delay, so a slow GetNextMeasurement holds up the stop.
    /// </summary>
    private void bkgdDoVvmMeasurement_DoWork(object sender, DoWorkEventArgs e)
    {
      BackgroundWorker backgroundWorker = sender as BackgroundWorker;
      VNAMeasurementData myData = new VNAMeasurementData();
      DoWorkEventDataParams parameters = (DoWorkEventDataParams)e.Argument;
      double ratio, phase;
      ratio = phase = 0.0f;
      // The divisor is computed once per run, so changing samples per point during a run has no
      // effect until the worker restarts.
      _normalizationFactor = ((float)parameters.SamplesPerPoint) * SonicControlPanelCE.frmSweep.ADCMax_KH;

      // The same point is reused on every pass. NormalizeVnaData writes only a1 or a2, depending
      // on the driving port, so the other incident value keeps whatever an earlier pass left,
      // starting at zero.
      TRACE_PER_POINT point = new TRACE_PER_POINT();

      do
      {

        VNAMeasurement.GetNextMeasurement(ref myData);
        NormalizeData(ref point, ref myData);
        ApplyGainCorrection(ref point, ref myData);

        String b1_cmplx = point.b1.real.ToString() + ", " + point.b1.imag.ToString();
        String b2_cmplx = point.b2.real.ToString() + ", " + point.b2.imag.ToString();

        TracePoint.TracePoint tp = new TracePoint.TracePoint(point.a1, point.a2, point.b1, point.b2, 0.0f);
        // If _b1b2Ratio matches neither value, ratio and phase keep their previous values, which
        // start at 0.
        if (_b1b2Ratio == TracePoint.TracePoint.RatioEnums.b2BYb1)
        {
          ratio = tp.RatioToDbm(TracePoint.TracePoint.RatioEnums.b2BYb1);
          phase = tp.RatioToPhase(TracePoint.TracePoint.RatioEnums.b2BYb1);
        }
        if (_b1b2Ratio == TracePoint.TracePoint.RatioEnums.b1BYb2)
        {
          ratio = tp.RatioToDbm(TracePoint.TracePoint.RatioEnums.b1BYb2);
          phase = tp.RatioToPhase(TracePoint.TracePoint.RatioEnums.b1BYb2);
        }
        if (txtVvmB1r.InvokeRequired)
        {
          vvmStatusCallback d = new vvmStatusCallback(UpdateVvmStatus);

          // The third argument is an empty string, so UpdateVvmStatus blanks the real ratio box.
          // Split on "" yields one empty item, and the imaginary ratio box is left untouched.
          Invoke(d, new object[] { 
                              b1_cmplx, 
                              b2_cmplx, 
                              "",
                              (double)ratio,
                              (double)phase
                              }
                      );
        }
        else
        {
          // This branch runs only on the UI thread and writes the whole "real, imag" string into
          // the real-part boxes.
          txtVvmB1r.Text = b1_cmplx;
          txtVvmB2r.Text = b2_cmplx;
        }

        // The delay is in milliseconds; zero or less runs readings back to back.
        if (_vvmMeasDelay > 0)
        {
          Thread.Sleep(_vvmMeasDelay);
        }

      }
      while (backgroundWorker.CancellationPending != true);
    }
    private delegate void vvmStatusCallback(string b1, string b2, string b2_over_b1, double mag, double phase);
    /// <summary>
    /// Each input is split on commas. The space after ", " stays at the start of the imaginary
    /// text, and a missing second item leaves that box unchanged.
    /// </summary>
    private void UpdateVvmStatus(String b1, String b2, String b2_over_b1, double mag, double phase)
    {
      string[] b1_item = b1.Split(',');
      string[] b2_item = b2.Split(',');
      string[] b2_over_b1_item = b2_over_b1.Split(',');

      if (b1_item.Length > 0)
        txtVvmB1r.Text = b1_item[0];
      if (b1_item.Length > 1)
        txtVvmB1i.Text = b1_item[1];

      if (b2_item.Length > 0)
        txtVvmB2r.Text = b2_item[0];
      if (b2_item.Length > 1)
        txtVvmB2i.Text = b2_item[1];

      if (b2_over_b1_item.Length > 0)
        txtVvmB2RatioB1r.Text = b2_over_b1_item[0];
      if (b2_over_b1_item.Length > 1)
        txtVvmB2RatioB1i.Text = b2_over_b1_item[1];

      txtVvmMagnitude.Text = mag.ToString("F3");
      txtVvmPhase.Text = phase.ToString("F2");
    }

    /// <summary>
    /// Readings with frequency below 10000001 use the larger of the two factors. For example,
    /// 1,638,300 against 2,000,000 picks 2,000,000. Higher frequencies always use
    /// _normalizationFactor.
    /// </summary>
    private void NormalizeData(ref TRACE_PER_POINT pDest, ref VNAMeasurementData myData)
    {
      float nrmz;
      if (myData.Frequency < 10000001)
      {
        if (_normalizationFactor >= _below10MHzNormalizationFactor)
          nrmz = _normalizationFactor;
        else
          nrmz = _below10MHzNormalizationFactor;
      }
      else
        nrmz = _normalizationFactor;

      NormalizeVnaData(ref pDest, ref myData, nrmz, myData.MeasBase.MeasurementDirection);
    }

    /// <summary>
    /// When port 1 drives, incident goes to a1, reflected to b1 and transmitted to b2. Any other
    /// drivingPort value swaps the roles to a2, b2 and b1.
    /// </summary>
    private void NormalizeVnaData( ref TRACE_PER_POINT pDest, ref VNAMeasurementData myData,
            float normalizationFactor, UInt16 drivingPort)
        {
            if( PORT_1 == drivingPort )
            {
                pDest.a1.real = Convert.ToSingle( myData.MeasBase.IncdReal / normalizationFactor );
                pDest.a1.imag = Convert.ToSingle( myData.MeasBase.IncdImag / normalizationFactor );
                pDest.b1.real = Convert.ToSingle( myData.MeasBase.ReflReal / normalizationFactor );
                pDest.b1.imag = Convert.ToSingle( myData.MeasBase.ReflImag / normalizationFactor );
                pDest.b2.real = Convert.ToSingle( myData.TransReal / normalizationFactor );
                pDest.b2.imag = Convert.ToSingle( myData.TransImag / normalizationFactor );
            }
            else
            {
          pDest.a2.real = Convert.ToSingle(myData.MeasBase.IncdReal / normalizationFactor);
          pDest.a2.imag = Convert.ToSingle(myData.MeasBase.IncdImag / normalizationFactor);
          pDest.b2.real = Convert.ToSingle(myData.MeasBase.ReflReal / normalizationFactor);
          pDest.b2.imag = Convert.ToSingle(myData.MeasBase.ReflImag / normalizationFactor);
          pDest.b1.real = Convert.ToSingle(myData.TransReal / normalizationFactor);
          pDest.b1.imag = Convert.ToSingle(myData.TransImag / normalizationFactor);
            }
        }

    /// <summary>
    /// Only gain setting 1 applies a correction, and only to the transmitted receiver: b2 when
    /// forward, b1 otherwise. The measurement direction is passed on as the port number.
    /// </summary>
    private void ApplyGainCorrection(ref TRACE_PER_POINT pDest, ref VNAMeasurementData myData)
    {
      if (myData.GainSetting == 1)
      {
        if (myData.MeasBase.MeasurementDirection == FORWARD)
        {
          ApplyGainCorrection(myData, myData.MeasBase.MeasurementDirection, ref pDest.b2);
        }
        else
          ApplyGainCorrection(myData, myData.MeasBase.MeasurementDirection, ref pDest.b1);
      }
    }

    /// <summary>
    /// Picks one of four calibration ratios by frequency band and port, takes its conjugate when
    /// InvertPhase is nonzero, and multiplies param by it in place. For example, ratio (1, 0.5)
    /// with inversion becomes (1, -0.5). A frequency of exactly 10000000 falls in the lower band,
    /// matching the split in NormalizeData.
    /// </summary>
    private void ApplyGainCorrection(VNAMeasurementData myData, UInt16 portNum, ref CMPLX param)
    {
      SonicHWLib.Sonic_uWaveVnaNios.Complex nrmlz, new_param;

      if (myData.Frequency > 10000000)
      {
        if (portNum == PORT_1)
        {
          //fwd
          new_param = (new SonicHWLib.Sonic_uWaveVnaNios.Complex(1, 0) * ((myData.InvertPhase == 0) ? _ifCalibration.If3p5M_ReceiverGainRatio_Fwd : _ifCalibration.If3p5M_ReceiverGainRatio_Fwd.Conjugate()));
          nrmlz = new_param;
        }
        else
        {
          //rev
          new_param = (new SonicHWLib.Sonic_uWaveVnaNios.Complex(1, 0) * ((myData.InvertPhase == 0) ? _ifCalibration.If3p5M_ReceiverGainRatio_Rev : _ifCalibration.If3p5M_ReceiverGainRatio_Rev.Conjugate()));
          nrmlz = new_param;
        }
      }
      else
      {
        if (portNum == PORT_1)
        {
          //fwd
          new_param = (new SonicHWLib.Sonic_uWaveVnaNios.Complex(1, 0) * ((myData.InvertPhase == 0) ? _ifCalibration.If280K_ReceiverGainRatio_Fwd : _ifCalibration.If280K_ReceiverGainRatio_Fwd.Conjugate()));
          nrmlz = new_param;
        }
        else
        {
          //rev
          new_param = (new SonicHWLib.Sonic_uWaveVnaNios.Complex(1, 0) * ((myData.InvertPhase == 0) ? _ifCalibration.If280K_ReceiverGainRatio_Rev : _ifCalibration.If280K_ReceiverGainRatio_Rev.Conjugate()));
          nrmlz = new_param;
        }
      }

      // The product is formed in double and narrowed back to float. For example, param (0.5, 0.2)
      // times ratio (2, 0) gives (1.0, 0.4).
      SonicHWLib.Sonic_uWaveVnaNios.Complex originalValue = new SonicHWLib.Sonic_uWaveVnaNios.Complex((double)param.real, (double)param.imag);
      originalValue = originalValue * nrmlz;
      param.real = (float)originalValue.Real;
      param.imag = (float)originalValue.Imaginary;
    }
  }
}
