// Stand-in for the native time-domain engines DtfServer32.dll (distance to fault) and
// TdmServer32.dll (time domain with lowpass), which are not in the tree. TimeDomainWrapper (005)
// routes its four calls here instead of to the DLLs. Each engine keeps one set-up, as each DLL
// did, and computes the transform in managed code:
//
//   tdCalcSetup(TimeDomainParams[, TDGateParams, TDLowpassParams])  configure, 0 = ok, 1 = bad set-up
//   ProcessTDData(in, out)   N complex {float Real; float Imag} in, N out; 0 = ok, 1 = failed/aborted
//   AbortTDProcess()         stops a transform running on another thread
//   InitializeForOnePort()   one-port reflection (the default; nothing else is supported)
//
// The transform: the N frequency points f_n = StartFreq + n*FreqStep are windowed and inverse
// transformed (a zoom/chirp-Z inverse DFT, phase exp(+j*phi)) onto N output points evenly spaced
// over the output range:
//   * distance, [StartDist, StopDist] (used when LineMediaType is 0, which the trace sends in
//     distance display, or when no time range is given): phi = k * beta(f) * d, with
//     beta = 2*pi*f/(v*c) on a coaxial line (v = PropVelOrCutOffFreq, the velocity factor) and
//     beta = 2*pi*sqrt(f^2 - fc^2)/c in a waveguide (fc = PropVelOrCutOffFreq, the cut-off
//     frequency; a waveguide is LineMediaType 2 or a PropVelOrCutOffFreq above 1, which cannot be
//     a velocity factor). Below cut-off nothing propagates and the point is left out.
//   * time, [StartTime, StopTime]: phi = 2*pi*f*k*t. The times are one-way times along the line
//     (the set-up converts distance to time as d/(v*c)), so a reflection at distance d shows at
//     d/(v*c).
//   k = 1 for one-way (TDReflParamTimePathCalculation 1), 2 for round trip (2, and 3 "auto",
//   since a reflection is what one port measures).
// The result is divided by the sum of the window weights, so a reflection of coefficient G at d
// peaks at G. Cable loss (CableLoss dB/m) is compensated by 10^(CableLoss*k*d/20) at each output
// point's distance (in time, d = t*v*c).
// Windows (WindowType): 0 rectangular, 1 nominal (Hamming), 2 low side-lobe (Blackman),
// 3 minimum side-lobe (4-term Blackman-Harris), 4 Dolph-Chebyshev (60 dB), 5 Kaiser-Bessel
// (beta 6). Bandpass: the window spans the band, centred on its middle. Lowpass (TdmServer,
// LowpassMode 1, coaxial line): the window's centre is at DC; the DC term is extrapolated
// from the two lowest points (magnitude and phase along straight lines) and its real part taken, and the response is the real
// (Hermitian) one: impulse (LowpassRespType 2) peaks at G, step (0) rises to G after the
// reflection. Gating is not implemented (the program always sends it off).
// The exact scaling and window shapes of the instrument's engines are not known here.
using System;
using System.Runtime.InteropServices;
using ZENDARO.VnaHam.ManagedDspTypes;

namespace ZENDARO.Vna.App.Components.TimeDomains
{
    /// <summary>
    /// One time-domain engine (one per DLL it stands in for).
    /// </summary>
    internal sealed class TimeDomainServer
    {
        /// <summary>Stands in for DtfServer32.dll.</summary>
        internal static readonly TimeDomainServer Dtf = new TimeDomainServer();

        /// <summary>Stands in for TdmServer32.dll.</summary>
        internal static readonly TimeDomainServer Tdm = new TimeDomainServer();

        private const double SpeedOfLight = 299792458.0;

        private readonly object _sync = new object();
        private volatile bool _abort;

        private bool _isSetUp;
        private int _numPoints;
        private double[] _freqs;        // the sweep frequencies
        private double[] _beta;         // phase per unit of output axis at each frequency
        private double[] _weights;      // window weights (0 where a point is left out)
        private double[] _axis;         // the output points (m or s)
        private double[] _lossGain;     // cable-loss compensation at each output point
        private bool _lowpass;
        private bool _lowpassStep;
        private double _dcWeight;

        internal void InitializeForOnePort()
        {
        }

        internal int tdCalcSetup(DspConst.TimeDomainParams setup)
        {
            return Setup(setup, new DspConst.TDLowpassParams());
        }

        internal int tdCalcSetup(DspConst.TimeDomainParams setup, DspConst.TDGateParams gate, DspConst.TDLowpassParams lowpass)
        {
            return Setup(setup, lowpass);
        }

        internal void AbortTDProcess()
        {
            _abort = true;
        }

        private int Setup(DspConst.TimeDomainParams p, DspConst.TDLowpassParams lowpass)
        {
            lock (_sync)
            {
                _isSetUp = false;
                int n = (int)p.NumPoints;
                double start = p.StartFreq, stop = p.StopFreq;
                if (n < 2 || !(stop > start))
                {
                    return 1;
                }

                double step = p.FreqStep;
                if (double.IsNaN(step) || double.IsInfinity(step) || step <= 0)
                {
                    step = (stop - start) / (n - 1);
                }

                int trip = p.TDReflParamTimePathCalculation == 1 ? 1 : 2;
                double pv = p.PropVelOrCutOffFreq;
                bool waveguide = p.LineMediaType == 2 || pv > 1.0;
                double velocity = waveguide || pv <= 0 ? 1.0 : pv;
                double cutoff = waveguide ? pv : 0.0;

                bool timeGiven = p.StopTime > p.StartTime;
                bool distGiven = p.StopDist > p.StartDist;
                bool distanceAxis = distGiven && (p.LineMediaType == 0 || !timeGiven);
                if (!distanceAxis && !timeGiven)
                {
                    return 1;
                }

                _numPoints = n;
                _freqs = new double[n];
                _beta = new double[n];
                _weights = new double[n];
                _axis = new double[n];
                _lossGain = new double[n];
                _lowpass = lowpass.LowpassMode == 1 && !waveguide;
                _lowpassStep = _lowpass && lowpass.LowpassRespType == 0;

                double[] window = _lowpass ? HalfWindow((int)p.WindowType, n + 1) : Window((int)p.WindowType, n);
                _dcWeight = _lowpass ? window[0] : 0.0;

                for (int i = 0; i < n; i++)
                {
                    double f = start + i * step;
                    _freqs[i] = f;
                    _weights[i] = _lowpass ? window[i + 1] : window[i];
                    if (distanceAxis)
                    {
                        if (waveguide)
                        {
                            if (f > cutoff)
                            {
                                _beta[i] = trip * 2 * Math.PI * Math.Sqrt(f * f - cutoff * cutoff) / SpeedOfLight;
                            }
                            else
                            {
                                _weights[i] = 0;
                            }
                        }
                        else
                        {
                            _beta[i] = trip * 2 * Math.PI * f / (velocity * SpeedOfLight);
                        }
                    }
                    else
                    {
                        _beta[i] = trip * 2 * Math.PI * f;
                    }
                }

                double a0 = distanceAxis ? p.StartDist : p.StartTime;
                double a1 = distanceAxis ? p.StopDist : p.StopTime;
                double metresPerUnit = distanceAxis ? 1.0 : velocity * SpeedOfLight;
                for (int m = 0; m < n; m++)
                {
                    _axis[m] = a0 + (a1 - a0) * m / (n - 1);
                    double d = Math.Max(0.0, _axis[m] * metresPerUnit);
                    _lossGain[m] = Math.Pow(10.0, p.CableLoss * trip * d / 20.0);
                }

                _isSetUp = true;
                return 0;
            }
        }

        internal unsafe int ProcessTDData(IntPtr dataIn, IntPtr dataOut)
        {
            lock (_sync)
            {
                _abort = false;
                if (!_isSetUp || dataIn == IntPtr.Zero || dataOut == IntPtr.Zero)
                {
                    return 1;
                }

                int n = _numPoints;
                float* src = (float*)dataIn;
                var re = new double[n];
                var im = new double[n];
                for (int i = 0; i < n; i++)
                {
                    re[i] = src[2 * i];
                    im[i] = src[2 * i + 1];
                }

                var outRe = new double[n];
                var outIm = new double[n];
                double weightSum = 0;
                double a0 = _axis[0];
                double da = n > 1 ? _axis[1] - _axis[0] : 0;

                // Outer loop over the frequencies: each adds its windowed point, turned by
                // exp(+j*beta*a), to every output point; the turn from one output point to the
                // next is a fixed rotation, so no sine is taken in the inner loop.
                for (int i = 0; i < n; i++)
                {
                    if (_abort)
                    {
                        return 1;
                    }

                    double w = _weights[i];
                    if (w == 0)
                    {
                        continue;
                    }

                    double xr = re[i] * w, xi = im[i] * w;
                    double b = _beta[i];
                    double cr = Math.Cos(b * a0), ci = Math.Sin(b * a0);
                    double sr = Math.Cos(b * da), si = Math.Sin(b * da);
                    if (_lowpassStep)
                    {
                        // Integral of the lowpass impulse from a_ref = a0 - T/2 to a (see below).
                        AddStepTerm(xr, xi, b, outRe);
                    }
                    else
                    {
                        for (int m = 0; m < n; m++)
                        {
                            outRe[m] += xr * cr - xi * ci;
                            outIm[m] += xr * ci + xi * cr;
                            double t = cr * sr - ci * si;
                            ci = cr * si + ci * sr;
                            cr = t;
                        }
                    }

                    weightSum += w;
                }

                float* dst = (float*)dataOut;
                if (_lowpass)
                {
                    // The DC term, extrapolated from the two lowest points (magnitude and phase
                    // each along a straight line, so a delayed reflection comes out right); its
                    // real part is taken, and the response is real.
                    double m0 = Math.Sqrt(re[0] * re[0] + im[0] * im[0]);
                    double m1 = Math.Sqrt(re[1] * re[1] + im[1] * im[1]);
                    double p0 = Math.Atan2(im[0], re[0]);
                    double p1 = p0 + Math.IEEERemainder(Math.Atan2(im[1], re[1]) - p0, 2 * Math.PI);
                    double r = _freqs[0] / (_freqs[1] - _freqs[0]);
                    double dc = (m0 - r * (m1 - m0)) * Math.Cos(p0 - r * (p1 - p0));
                    double w0 = _dcWeight;
                    double norm = _lowpassStep ? 0 : w0 + 2 * weightSum;
                    double period = _lowpassStep ? 2 * Math.PI / StepBeta() : 0;
                    for (int m = 0; m < n; m++)
                    {
                        double v;
                        if (_lowpassStep)
                        {
                            // s(a) = [w0*X0*(a - a_ref) + 2*sum w*Re(X*(e^{j b a} - e^{j b a_ref})/(j b))] / (w0*T)
                            double aRel = _axis[m] - StepReference(period);
                            v = w0 > 0 ? (w0 * dc * aRel + 2 * outRe[m]) / (w0 * period) : 0;
                        }
                        else
                        {
                            v = norm > 0 ? (w0 * dc + 2 * outRe[m]) / norm : 0;
                        }

                        dst[2 * m] = (float)(v * _lossGain[m]);
                        dst[2 * m + 1] = 0f;
                    }
                }
                else
                {
                    double norm = weightSum > 0 ? 1.0 / weightSum : 0;
                    for (int m = 0; m < n; m++)
                    {
                        double g = norm * _lossGain[m];
                        dst[2 * m] = (float)(outRe[m] * g);
                        dst[2 * m + 1] = (float)(outIm[m] * g);
                    }
                }

                return 0;
            }
        }

        /// <summary>
        /// The phase per unit of output axis of one frequency step; the lowpass response repeats
        /// with the period 2*pi over it.
        /// </summary>
        private double StepBeta()
        {
            return (_beta[_numPoints - 1] - _beta[0]) / (_numPoints - 1);
        }

        /// <summary>
        /// The step is integrated from a point before the start of the output range, where the
        /// response of a reflection inside the range has not begun: the response repeats every
        /// period, so the part of the period outside the range is split before and after it.
        /// </summary>
        private double StepReference(double period)
        {
            double range = _axis[_numPoints - 1] - _axis[0];
            return _axis[0] - Math.Max(0.0, period - range) / 2;
        }

        private void AddStepTerm(double xr, double xi, double b, double[] outRe)
        {
            // Re( X * (e^{j b a} - e^{j b a_ref}) / (j b) ) = [Im-part of X*(e^{jba}-e^{jba_ref})] / b
            double period = 2 * Math.PI / StepBeta();
            double aRef = StepReference(period);
            double rr = Math.Cos(b * aRef), ri = Math.Sin(b * aRef);
            double refTerm = xr * ri + xi * rr;     // Im(X * e^{j b a_ref})
            for (int m = 0; m < outRe.Length; m++)
            {
                double a = _axis[m];
                double cr = Math.Cos(b * a), ci = Math.Sin(b * a);
                double term = xr * ci + xi * cr;    // Im(X * e^{j b a})
                outRe[m] += (term - refTerm) / b;
            }
        }

        /// <summary>
        /// An n-point symmetric window of the given type, peak 1.
        /// </summary>
        internal static double[] Window(int type, int n)
        {
            var w = new double[n];
            if (type == 4)
            {
                return DolphChebyshev(n, 60.0);
            }

            for (int i = 0; i < n; i++)
            {
                // x runs from -1 at the first point to +1 at the last, 0 in the middle.
                double x = n > 1 ? -1.0 + 2.0 * i / (n - 1) : 0.0;
                w[i] = WindowAt(type, x);
            }

            return w;
        }

        /// <summary>
        /// The half of a window from its centre (index 0, DC) to its edge, for the lowpass mode.
        /// </summary>
        internal static double[] HalfWindow(int type, int n)
        {
            var full = Window(type, 2 * n - 1);
            var w = new double[n];
            Array.Copy(full, n - 1, w, 0, n);
            return w;
        }

        private static double WindowAt(int type, double x)
        {
            double c1 = Math.Cos(Math.PI * x), c2 = Math.Cos(2 * Math.PI * x), c3 = Math.Cos(3 * Math.PI * x);
            switch (type)
            {
                case 1:
                    return 0.54 + 0.46 * c1;
                case 2:
                    return 0.42 + 0.5 * c1 + 0.08 * c2;
                case 3:
                    return 0.35875 + 0.48829 * c1 + 0.14128 * c2 + 0.01168 * c3;
                case 5:
                    const double beta = 6.0;
                    return BesselI0(beta * Math.Sqrt(Math.Max(0.0, 1 - x * x))) / BesselI0(beta);
                default:
                    return 1.0;
            }
        }

        private static double BesselI0(double x)
        {
            double sum = 1, term = 1, q = x * x / 4;
            for (int k = 1; k < 60; k++)
            {
                term *= q / (k * k);
                sum += term;
                if (term < 1e-16 * sum)
                {
                    break;
                }
            }

            return sum;
        }

        /// <summary>
        /// The Dolph-Chebyshev window of n points with the given side-lobe attenuation (dB).
        /// </summary>
        private static double[] DolphChebyshev(int n, double attenuationDb)
        {
            var w = new double[n];
            if (n < 3)
            {
                for (int i = 0; i < n; i++) w[i] = 1;
                return w;
            }

            int order = n - 1;
            double r = Math.Pow(10, attenuationDb / 20);
            double x0 = Math.Cosh(Acosh(r) / order);
            // w[i] = 1/r + 2 * sum_{k=1}^{K} T_order(x0 cos(k pi / n)) cos(2 pi k (i - (n-1)/2) / n)
            int kMax = (n - 1) / 2;
            double max = 0;
            for (int i = 0; i < n; i++)
            {
                double s = 1 / r;
                for (int k = 1; k <= kMax; k++)
                {
                    s += 2 * Chebyshev(order, x0 * Math.Cos(k * Math.PI / n)) * Math.Cos(2 * Math.PI * k * (i - (n - 1) / 2.0) / n);
                }

                w[i] = s;
                max = Math.Max(max, s);
            }

            for (int i = 0; i < n; i++)
            {
                w[i] /= max;
            }

            return w;
        }

        private static double Chebyshev(int order, double x)
        {
            if (Math.Abs(x) <= 1)
            {
                return Math.Cos(order * Math.Acos(x));
            }

            double v = Math.Cosh(order * Acosh(Math.Abs(x)));
            return x < 0 && order % 2 == 1 ? -v : v;
        }

        private static double Acosh(double x)
        {
            return Math.Log(x + Math.Sqrt(x * x - 1));
        }
    }
}
