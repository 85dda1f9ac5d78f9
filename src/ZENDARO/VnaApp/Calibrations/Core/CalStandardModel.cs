/*
 * Describes a calibration standard either by numeric parameters or by measured characterization
 * data, and turns that description into per-frequency reflection values. The base class keeps the
 * parameters in a dictionary and records which form of data came in last. The ShortModel subclass
 * seeds its delay and loss parameters with zero. From them it computes a unit-magnitude reflection
 * at each adjusted frequency, unless characterization data has replaced the parameters.
 */
using System.Collections.Generic;
using ZENDARO.VnaApp.CMath;
using ZENDARO.VnaApp.RFCalibration;

namespace ZENDARO.VnaApp.Calibrations.Core
{
  internal abstract class CalStandardModel : ICalStandardModel
  {
    #region FIELDS

    /// <summary>
    /// The parameterless constructor leaves this null, so subclasses that use it must assign the
    /// dictionary themselves, as ShortModel does.
    /// </summary>
    protected Dictionary<VnaEnum.StdParam, double> _params;
    protected List<FloatComplex> Model;
    /// <summary>
    /// Reference impedance used by the loss term of the short model.
    /// </summary>
    protected double RefImpedance = 50.0;

    #endregion FIELDS

    #region CONSTRUCTORS

    internal CalStandardModel(int numOfParams)
    {
      _params = new Dictionary<VnaEnum.StdParam, double>(numOfParams);
    }

    internal CalStandardModel()
    {
    }

    #endregion CONSTRUCTORS

    #region ICalStandardModel Members

    #region PROPERTIES

    public bool CharacterizedData { get; private set; }

    #endregion PROPERTIES

    #region PUBLIC METHODS

    public void CharIn(List<DoubleComplex> dataSet)
    {
      // CharIn and DataIn each reset this flag, so whichever was called last decides whether
      // ModelOut uses the stored data or the parameters.
      CharacterizedData = true;
      Model = new List<FloatComplex>(dataSet.Count);
      for (int i = 0; i < dataSet.Count; i++)
      {
        // The data is narrowed to single precision as it is stored.
        Model.Add(new FloatComplex(dataSet[i].Real, dataSet[i].Imag));
      }
    }

    public void DataIn(VnaEnum.StdParam key, double realData)
    {
      CharacterizedData = false;
      _params[key] = realData;
    }

    public double DataOut(VnaEnum.StdParam key)
    {
      if (_params.ContainsKey(key))
      {
        return _params[key];
      }
      // A key that was never set throws an exception, and the message names the key.
      throw new System.ArgumentException("Data Not Available -" + key);
    }

    #endregion PUBLIC METHODS

    #endregion ICalStandardModel Members

    #region CalStandardModel Members

    #region PUBLIC METHODS

    public abstract FloatComplex[] ModelOut(List<double> freqAdjusted);
    public abstract FloatComplex[] PhaseOut(List<double> freqAdjusted);
    public abstract bool IsComplexModel();

    #endregion PUBLIC METHODS

    #endregion CalStandardModel Members
  }

  internal class ShortModel : CalStandardModel
  {
    #region CONSTRUCTORS

    private const int NumOfParams = 5;

    public ShortModel()
    {
      _params = new Dictionary<VnaEnum.StdParam, double>(NumOfParams)
                  {
                    {VnaEnum.StdParam.Delay, 0.0},
                    {VnaEnum.StdParam.ConstLoss, 0.0},
                    {VnaEnum.StdParam.FreqDependLoss, 0.0},
                    {VnaEnum.StdParam.NonLinear,0.0},
                    {VnaEnum.StdParam.Loss4,0.0}
                  };
    }

    #endregion CONSTRUCTORS

    #region CalStandardModel Members

    /// <summary>
    /// Returns a copy of the characterization data when present. In that case the frequency list is
    /// not read and the data length is used as the point count.
    /// </summary>
    public override FloatComplex[] ModelOut(List<double> freqAdjusted)
    {
      if (CharacterizedData)
      {
        return Model.ToArray();
      }
      int pointCount = freqAdjusted.Count;
      var mod = new FloatComplex[pointCount];
      double part;
      double dRe = 1;
      double delay = _params[VnaEnum.StdParam.Delay];
      double[] l = new[] { _params[VnaEnum.StdParam.ConstLoss], _params[VnaEnum.StdParam.FreqDependLoss], _params[VnaEnum.StdParam.NonLinear]
        ,_params[VnaEnum.StdParam.Loss4]};
      const double pi2 = 2.0 * System.Math.PI;
      double ag_n, denom;
      for (int r = 0; r < pointCount; r++)
      {
        ag_n = pi2 * freqAdjusted[r];
        double beta = ag_n / CalConstants.Light_Speed;
        // When every loss term is zero, the loss angle is fixed at π/2. For example, at f = 0 this
        // gives part = −2·(0 − π/2) = π, and exp(jπ) = −1, the ideal short.
        if (System.Math.Abs(l[0]) + System.Math.Abs(l[1]) + System.Math.Abs(l[2]) + System.Math.Abs(l[3]) < double.Epsilon) // if all loss terms are zero
        {
          denom = (System.Math.PI / 2);
        }
        else
        {
          // The loss is a cubic polynomial in frequency, l0 + l1·f + l2·f² + l3·f³. Its
          // reciprocal, scaled by the reference impedance over ω, becomes the angle through atan2
          // with 1.
          denom = l[0] + (l[1] * freqAdjusted[r]) + (l[2] * freqAdjusted[r] * freqAdjusted[r]) + (l[3] * freqAdjusted[r] * freqAdjusted[r] * freqAdjusted[r]);
          denom = NMathFunctions.Atan2(RefImpedance / (ag_n * denom), dRe);
        }

        part = 2 * (beta * delay - denom) * -1;
        mod[r] = new FloatComplex(0, part);
        // Exponentiating a purely imaginary value gives magnitude 1, so only the phase carries
        // delay and loss.
        mod[r] = NMathFunctions.Exp(mod[r]);
      }
      return mod;
    }

    /// <summary>
    /// Gives only the delay phase exp(j·2·β·delay). It ignores the loss terms and any
    /// characterization data.
    /// </summary>
    public override FloatComplex[] PhaseOut(List<double> freqAdjusted)
    {
      int pointCount = freqAdjusted.Count;
      var phase = new FloatComplex[pointCount];
      double pi2, beta, real;
      double delay = _params[VnaEnum.StdParam.Delay];
      for (int r = 0; r < pointCount; r++)
      {
        pi2 = 2 * System.Math.PI * freqAdjusted[r];
        beta = pi2 / CalConstants.Light_Speed;
        real = 2 * beta * delay;
        phase[r] = new FloatComplex(0, real);
        phase[r] = NMathFunctions.Exp(phase[r]);
      }
      return phase;
    }

    public override bool IsComplexModel()
    {
      return false;
    }

    #endregion CalStandardModel Members
  }

}
