/*
 * Builds and applies a one-direction transmission calibration between a port and its partner. It
 * derives a tracking term from a thru measurement and, when an isolation standard was measured, a
 * leakage term. UpdatePortBuffers creates the buffers from PortNumCurrent and PartnerPortNum, so
 * both properties must be set before it runs. PerformCal then fills the terms, and
 * PerformCorrection applies them to raw readings. The shared IncludeIsolation flag, set by the
 * data-in calls, decides whether the leakage term is computed, subtracted and reported.
 */
using System.Collections.Generic;
using System.Linq;
using static ZENDARO.Core.MTEnum;
using ZENDARO.VnaApp.CMath;
using ZENDARO.VnaApp.RFCalibration;

namespace ZENDARO.VnaApp.Calibrations.Core
{
  internal class CalTransmission : CalBase
  {
    private ITransComponentBuffers _thruBuffers;
    private ITransComponentBuffers _isolBuffers;
    private IThruTermsBuffers _thruTerms;
    private IIsolationTermsBuffers _isolTerms;
    /// <summary>
    /// Passed to the thru buffers and terms when they are created, so a change needs
    /// UpdatePortBuffers to take effect.
    /// </summary>
    private bool _isScalar;

    #region CONSTRUCTORS

    /// <summary>
    /// No buffers are created here, so UpdatePortBuffers must be called before any data or
    /// calibration method.
    /// </summary>
    internal CalTransmission(ICalCoreInput rfCalInput, CalSharedBuffers calBuffers, bool isScalar)
      : base(rfCalInput, calBuffers)
    {
      ErrorModel = VnaEnum.CalType.TFRForwardPath;
      _isScalar = isScalar;
    }

    #endregion CONSTRUCTORS

    #region PROPERTIES

    internal PortNumberEnum PortNumCurrent { get; set; }

    internal PortNumberEnum PartnerPortNum { get; set; }

    internal ITransComponentBuffers ThruBuffers { get { return _thruBuffers; } }
    internal ITransComponentBuffers IsolBuffers { get { return _isolBuffers; } }

    #endregion PROPERTIES

    public override void PerformCorrection(int start, int stop)
    {
      // As in the reflection case, a stop past the point count calls AppFreqChanged and is then
      // clamped.
      if (stop >= NPoints)
      {
        AppFreqChanged();
        stop = NPoints - 1;
      }
      int[] fmap = CalBuffers.m_freqMap;
      List<FloatComplex> ETyx = _thruTerms.ETyx;
      List<FloatComplex> Syxc = _thruTerms.Syxc;
      List<FloatComplex> Syxr = _thruTerms.Syxr;
      FloatComplex Sxy;
      int index;
      if (IncludeIsolation)
      {
        List<FloatComplex> EXyx = _isolTerms.EXyx;
        for (int ii = start; ii <= stop; ii++)
        {
          index = fmap[ii];
          // Leakage is subtracted before dividing by tracking. For example, a raw value of 1.1,
          // EXyx = 0.1 and ETyx = 2 give a corrected value of 0.5.
          Sxy = (Syxr[ii] - EXyx[index]) / ETyx[index];
          Syxc[ii] = Sxy;
        }
      }
      else
      {
        for (int ii = start; ii <= stop; ii++)
        {
          index = fmap[ii];
          Sxy = Syxr[ii] / ETyx[index];
          Syxc[ii] = Sxy;
        }
      }
    }

    private void PerformCalWithComplexThru()
    {
      FloatComplex[] SxyThru = _thruBuffers.ModelOut(VnaEnum.CalMeasurementType.Thru, CalBuffers.m_FreqAdjusted);
      List<FloatComplex> TyxThru = _thruBuffers.Tyx;
      List<FloatComplex> ETyx = _thruTerms.ETyx;
      {
        FloatComplex Txy;
        for (int i = 0; i < NPoints; i++)
        {
          // Tracking is the measured thru divided by the modelled thru at the same point.
          Txy = TyxThru[i] / SxyThru[i];
          ETyx[i] = new FloatComplex(Txy.Real, Txy.Imag);
        }
      }
    }

    private void PerformCalWithSimpleThru()
    {
      double length = _thruBuffers.Length;
      List<FloatComplex> TyxThru = _thruBuffers.Tyx;
      List<FloatComplex> ETyx = _thruTerms.ETyx;
      {
        double dpart;
        DoubleComplex deXX, top;
        for (int i = 0; i < NPoints; i++)
        {
          // The phase grows linearly with thru length and frequency, scaled by a fixed factor.
          // Multiplying the measured thru by exp(j·phase) gives the tracking term.
          dpart = 2.095845021951682E-8 * length * CalBuffers.m_FreqAdjusted[i];
          deXX = NMathFunctions.Exp(new DoubleComplex(0, dpart));
          top = deXX * (DoubleComplex)TyxThru[i];
          ETyx[i] = new FloatComplex(top.Real, top.Imag);
        }
      }
    }

    private void PerformIsolation()
    {
      List<FloatComplex> EXyx = _isolTerms.EXyx;
      List<FloatComplex> TyxIso = _isolBuffers.Tyx;
      for (int i = 0; i < NPoints; i++)
      {
        // Isolation is the measured leakage copied as it is.
        EXyx[i] = new FloatComplex(TyxIso[i].Real, TyxIso[i].Imag);
      }
    }

    public override void UpdatePortBuffers(PortNumberEnum calPort, VnaEnum.CalMethod calMethod)
    {
      _calMethod = calMethod;
      // The calPort argument is not used; both ports come from the properties.
      _thruBuffers = new ThruBuffers(PortNumCurrent, PartnerPortNum, SParamData, _isScalar);
      _isolBuffers = new IsolationBuffers(PortNumCurrent, PartnerPortNum, SParamData);
      _thruTerms = new ThruTerms(PortNumCurrent, PartnerPortNum, SParamData, _isScalar);
      _isolTerms = new IsolationTerms(PortNumCurrent, PartnerPortNum, SParamData);
    }

    public override void PerformCal()
    {
      UpdateCoeffBuffers();
      bool isThruComplex = _thruBuffers.IsComplexModel(VnaEnum.CalMeasurementType.Thru);
      if (isThruComplex)
      {
        // Applying Thru Model
        PerformCalWithComplexThru();
      }
      else
      {
        // Applying Thru Electrical Delay
        PerformCalWithSimpleThru();
      }

      // Without a measured isolation standard, EXyx is left untouched and PerformCorrection does
      // not read it.
      if (IncludeIsolation == false) return;
      // Applying Isolation
      PerformIsolation();
    }

    public override void ClearDataIn(VnaEnum.CalMeasurementType myStandard, PortNumberEnum myPort)
    {
      _thruBuffers.ClearDataIn(myStandard);
      // The thru buffers are cleared for every standard. Only clearing Isol also turns isolation
      // off and clears the isolation buffers.
      if (myStandard != VnaEnum.CalMeasurementType.Isol) return;
      IncludeIsolation = false;
      _isolBuffers.ClearDataIn(myStandard);
    }

    public override void CalDataIn(VnaEnum.CalMeasurementType myStandard, PortNumberEnum myPort)
    {
      _thruBuffers.CalDataIn(myStandard);
      // Only an isolation measurement turns isolation on. Other standards go to the thru buffers
      // alone.
      if (myStandard != VnaEnum.CalMeasurementType.Isol) return;
      IncludeIsolation = true;
      _isolBuffers.CalDataIn(myStandard);
    }

    public override void CalKitDataIn(VnaEnum.CalMeasurementType myStandard, VnaEnum.StdParam myParam, PortNumberEnum myPort,
                                      double myVal)
    {
      _thruBuffers.CalKitDataIn(myStandard, myParam, myVal);
    }

    public override void SetCharData(VnaEnum.CalMeasurementType myStandard, PortNumberEnum myPort, List<DoubleComplex> data)
    {
      List<DoubleComplex> interpolatedData = InterpolateCharData(data, CalBuffers._freqIndexes);

      // Characterization data goes only to the thru buffers, after resampling onto the calibration
      // frequency indexes.
      _thruBuffers.CalKitDataIn(myStandard, interpolatedData);
    }

    public override void UpdateBufferSize(int size)
    {
      _thruBuffers.Size = size;
      _isolBuffers.Size = size;
    }

    public override void UpdateNPoints(int numOfPoints)
    {
      NPoints = numOfPoints;
    }

    public override void UpdateCoeffBuffers(IRFCalCoefficientCollection coeff)
    {
      _thruTerms.RFCoeffs = coeff;
      _isolTerms.RFCoeffs = coeff;
    }

    public override List<VnaEnum.ErrorTerms> GetErrorTerms()
    {
      List<VnaEnum.ErrorTerms> output = _thruTerms.ErrorTerms;
      if (IncludeIsolation)
      {
        // Concat builds a new list, so adding the isolation terms leaves the thru term list
        // unchanged.
        output = output.Concat<VnaEnum.ErrorTerms>(_isolTerms.ErrorTerms).ToList<VnaEnum.ErrorTerms>();
      }
      return output;
    }
  }
}
