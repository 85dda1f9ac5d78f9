/*
 * Builds and applies a one-port response calibration. It derives two per-point error terms from
 * measured standards: directivity taken from the load, and tracking taken from either the short or
 * the open. The component buffers depend on the calibration method and are rebuilt by
 * UpdatePortBuffers, which the constructor calls first. PerformCal fills the port terms.
 * PerformCorrection then maps each raw reading through those terms, using the shared frequency map
 * to pick the calibration point for each display point.
 */
using System.Collections.Generic;
using System.Linq;
using static ZENDARO.Core.MTEnum;
using ZENDARO.VnaApp.CMath;
using ZENDARO.VnaApp.RFCalibration;

namespace ZENDARO.VnaApp.Calibrations.Core
{
  internal class CalResponse : CalBase
  {
    #region FIELDS

    /// <summary>
    /// Holds the measured and model data for the open, short and load standards. Its concrete type
    /// follows the calibration method.
    /// </summary>
    private IReflectComponentBuffers _componentBuffers;
    /// <summary>
    /// Holds the error terms and the raw and corrected reflection lists for the calibration port.
    /// </summary>
    private IPortTerms _portTerms;
    #endregion FIELDS

    #region CONSTRUCTORS

    public CalResponse(ICalCoreInput rfCalInput, CalSharedBuffers calBuffers, PortNumberEnum calPort)
      : base(rfCalInput, calBuffers)
    {
      _calPort = calPort;
      _calMethod = VnaEnum.CalMethod.OpenShort;
      // Must run before any data or calibration call, because it creates both buffer objects that
      // those calls use.
      UpdatePortBuffers(_calPort, _calMethod);
      ErrorModel = VnaEnum.CalType.ResponseOnePort;
    }

    #endregion CONSTRUCTORS

    #region PROPERTIES

    public IPortTerms PortTerms
    {
      get { return _portTerms; }
    }

    #endregion PROPERTIES

    public override void UpdatePortBuffers(PortNumberEnum calPort, VnaEnum.CalMethod calMethod)
    {
      _calMethod = calMethod;
      // For a method other than OpenShort or SSLT, the previous component buffers stay in place,
      // but the port terms are still rebuilt.
      switch (calMethod)
      {
        case VnaEnum.CalMethod.OpenShort:
          _componentBuffers = new SOLTBuffers(calPort, SParamData);
          break;
        case VnaEnum.CalMethod.SSLT:
          _componentBuffers = new SSLTBuffers(calPort, SParamData);
          break;
      }
      _portTerms = new PortTerms(calPort, SParamData);
    }

    public override void PerformCorrection(int start, int stop)
    {
      // A stop index past the current point count triggers AppFreqChanged, and stop is then
      // clamped to the last point.
      if (stop >= NPoints)
      {
        AppFreqChanged();
        stop = NPoints - 1;
      }

      List<FloatComplex> Snnr = _portTerms.Snnr;
      List<FloatComplex> Snnc = _portTerms.Snnc;
      List<FloatComplex> EDx = _portTerms.EDx;
      List<FloatComplex> ETxx = _portTerms.ETxx;
      int[] fmap = CalBuffers.m_freqMap;

      {
        int index;
        for (int ii = start; ii <= stop; ii++)
        {
          // Display point ii may differ from its calibration point, so the error terms are read at
          // fmap[ii] while the raw and corrected lists use ii.
          index = fmap[ii];
          // Removes directivity and then divides by tracking. For example, Snnr = 0.5, EDx = 0.1
          // and ETxx = 2 give Snnc = (0.5 − 0.1) / 2 = 0.2.
          Snnc[ii] = (Snnr[ii] - EDx[index]) / ETxx[index];
        }
      }
    }

    public override void PerformCal()
    {
      UpdateCoeffBuffers();
      PerformResponseCal();
    }

    #region PRIVATE METHODS

    protected void PerformResponseCal()
    {
      List<FloatComplex> Ox = _componentBuffers.Ox;
      List<FloatComplex> Sx = _componentBuffers.Sx;
      List<FloatComplex> Lx = _componentBuffers.Lx;
      List<FloatComplex> EDx = _portTerms.EDx;
      List<FloatComplex> ETxx = _portTerms.ETxx;

      // The standard with the larger summed magnitude over all points is used for tracking. If the
      // sums are equal, the open is used.
      double sumVectS = Sx.Sum(s => NMathFunctions.Abs(s));
      double sumVectO = Ox.Sum(o => NMathFunctions.Abs(o));

      FloatComplex[] sOut = _componentBuffers.ModelShortOut(CalBuffers.m_FreqAdjusted);
      FloatComplex[] oOut = _componentBuffers.ModelOpenOut(CalBuffers.m_FreqAdjusted);
      for (int i = 0; i < NPoints; i++)
      {
        // Directivity is the load measurement copied point by point, so the load is treated as a
        // perfect match.
        EDx[i] = new FloatComplex(Lx[i].Real, Lx[i].Imag);
      }

      // For example, a short sum of 30 against an open sum of 25 takes this branch, giving ETxx =
      // (Sx − EDx) / modelled short.
      if (sumVectS > sumVectO)
      {
        for (int i = 0; i < NPoints; i++)
        {
          ETxx[i] = (Sx[i] - EDx[i]) / sOut[i];
        }
        return;
      }
      for (int i = 0; i < NPoints; i++)
      {
        ETxx[i] = (Ox[i] - EDx[i]) / oOut[i];
      }
    }

    #endregion PRIVATE METHODS

    public override void ClearDataIn(VnaEnum.CalMeasurementType myStandard, PortNumberEnum myPort)
    {
      _componentBuffers.ClearDataIn(myStandard);
    }

    public override void CalDataIn(VnaEnum.CalMeasurementType myStandard, PortNumberEnum myPort)
    {
      _componentBuffers.CalDataIn(myStandard);
    }

    public override void CalKitDataIn(VnaEnum.CalMeasurementType myStandard, VnaEnum.StdParam myParam, PortNumberEnum myPort,
                                      double myVal)
    {
      _componentBuffers.CalKitDataIn(myStandard, myParam, myVal);
    }

    public override void SetCharData(VnaEnum.CalMeasurementType myStandard, PortNumberEnum myPort, List<DoubleComplex> data)
    {
      // Characterization data is first resampled onto the calibration frequency indexes, then
      // handed to the component buffers.
      List<DoubleComplex> interpolatedData = InterpolateCharData(data, CalBuffers._freqIndexes);

      _componentBuffers.CalKitDataIn(myStandard, interpolatedData);
    }

    public override void UpdateBufferSize(int size)
    {
      _componentBuffers.Size = size;
    }

    public override void UpdateNPoints(int numOfPoints)
    {
      NPoints = numOfPoints;
    }

    public override void UpdateCoeffBuffers(IRFCalCoefficientCollection coeff)
    {
      _portTerms.RFCoeffs = coeff;
    }

    public override List<VnaEnum.ErrorTerms> GetErrorTerms()
    {
      // Capacity 2 is only the starting size; the list still grows if more terms pass the filter.
      var output = new List<VnaEnum.ErrorTerms>(2);
      foreach (VnaEnum.ErrorTerms e in _portTerms.ErrorTerms)
      {
        switch (e)
        {
          // The cross terms belong to two-port models, so they are left out of a one-port
          // response.
          case VnaEnum.ErrorTerms.EX21:
          case VnaEnum.ErrorTerms.EX12:
            break;
          default:
            output.Add(e);
            break;
        }
      }
      return output;
    }
  }
  }
