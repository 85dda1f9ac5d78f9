/*
 * Computes time-domain limits for a frequency sweep from its span, point count, window type and
 * propagation velocity. The results are the time and distance resolution and the maximum time and
 * distance, and the distance values are capped at MaxDistance. Callers fill the input properties,
 * call CalculateDistTimeMax, and read FreqSpan, TResolution, DResolution, TMax and DMax back from
 * the same object.
 */
using System;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaGui.View
{
  public class DistTimeAid
  {
    private const double RoundTripFactor = 0.5;

    private const double VelocityOfLight = 2.99792448e+08;

    public double StartFreq { get; set; }

    public double StopFreq { get; set; }

    public int NumOfPoints { get; set; }

    public double PropVel { get; set; }

    public double CutOffFreq { get; set; }

    public bool IsWaveguide { get; set; }

    public GuiEnum.TDWindowType WindowType { get; set; }

    public TDResponseType ProcessingType { get; set; }

    public double MaxDistance { get; set; }

    public double MaxTime { get; set; }

    public double FreqSpan { get; set; }

    public double DMax { get; set; }

    public double DResolution{ get; set; }

    public double TMax { get; set; }

    public double TResolution { get; set; }

    public static void CalculateDistTimeMax(
                    ref DistTimeAid distTimeAid)
    {
      float windowFac;

      // The window factor widens only the resolution. timeRes divides the factor back out, so the
      // window type never changes tMax or dMax.
      switch (distTimeAid.WindowType)
      {
        case GuiEnum.TDWindowType.Nominal:
          windowFac = 2.0f;
          break;

        case GuiEnum.TDWindowType.LowSideLobe:
          windowFac = 3.0f;
          break;

        case GuiEnum.TDWindowType.MinSideLobe:
          windowFac = 4.0f;
          break;

        default:
          windowFac = 1.0f;
          break;
      }
      distTimeAid.FreqSpan = distTimeAid.StopFreq -
                                           distTimeAid.StartFreq;

      // N-1
      double numOfPointsM1 = (distTimeAid.NumOfPoints - 1);
      // These starting values survive only when FreqSpan is 0. In that case dResolution equals
      // MaxDistance and is not larger, so the outputs become MaxDistance and MaxTime.
      double dResolution = distTimeAid.MaxDistance;
      double dMax = distTimeAid.MaxDistance;
      double tResolution = distTimeAid.MaxTime;
      double tMax = distTimeAid.MaxTime;

      //vp
      double prop_vel = 0.0;
      // For a waveguide the velocity factor is sqrt(1 - (fc/fstart)^2), taken at the start
      // frequency. For example, a 6 GHz cutoff with a 10 GHz start gives 0.8. A cutoff above the
      // start frequency gives 0, which makes both distance outputs 0.
      if (distTimeAid.IsWaveguide)
      {
        if (distTimeAid.CutOffFreq > distTimeAid.StartFreq)
        {
          prop_vel = 0.0;
        }
        else
        {
          prop_vel = Math.Sqrt(1.0 - ((distTimeAid.CutOffFreq / distTimeAid.StartFreq) *
            (distTimeAid.CutOffFreq / distTimeAid.StartFreq)));
        }
      }
      else
      {
        prop_vel = distTimeAid.PropVel;
      }

      // Example: a 1 GHz span, Nominal window (factor 2), 201 points and velocity 1 give
      // tResolution 1 ns, timeRes 0.5 ns, tMax 100 ns, dResolution about 0.30 m and dMax about 30
      // m. Lowpass halves tResolution to 0.5 ns, which gives a dResolution of about 0.15 m.
      if (distTimeAid.FreqSpan != 0.0)
      {
        tResolution = ((RoundTripFactor * windowFac) / distTimeAid.FreqSpan);
        double timeRes = (tResolution / windowFac);
        tMax = (numOfPointsM1 * timeRes);

        // normal resolution
        tResolution = (distTimeAid.ProcessingType == TDResponseType.Lowpass) ?
          (double)(tResolution / 2.0) : tResolution;

        //cable dist
        dResolution = (tResolution * VelocityOfLight * prop_vel);

        double distRes = (timeRes * VelocityOfLight * prop_vel);
        dMax = (numOfPointsM1 * distRes);
      }

      //monitors against the distance api to retreive the right cableLength and distance resolution
      if (dResolution > distTimeAid.MaxDistance)
      {
        distTimeAid.DResolution = distTimeAid.MaxDistance;
        distTimeAid.TResolution = (distTimeAid.MaxDistance /
          (VelocityOfLight * prop_vel));
      }
      else
      {
        distTimeAid.TResolution = tResolution;
        distTimeAid.DResolution = dResolution;
      }

      //monitors against the distance api to retreive the right cableLength and distance Max
      if (dMax > distTimeAid.MaxDistance)
      {
        distTimeAid.DMax = distTimeAid.MaxDistance;
        distTimeAid.TMax = (distTimeAid.MaxDistance /
          (VelocityOfLight * prop_vel));
      }
      else
      {
        distTimeAid.TMax = tMax;
        distTimeAid.DMax = dMax;
      }
    }
  }
}
