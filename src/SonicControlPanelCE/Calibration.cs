using System;
using SonicHWLib.Sonic_uWaveVnaNios;
using NComplex = System.Numerics.Complex;

namespace SonicControlPanelCE
{
    /// <summary>
    /// The one-port (S11) calibration of the sweep window. The sweep stores the raw reflection
    /// (reflected / incident) of an open, a short and a load at every point of the sweep it was
    /// created for; from them the three error terms of each point are solved (directivity e00,
    /// source match e11, reflection tracking e10e01), and a raw reading is corrected with them:
    /// actual = (measured - e00) / (e11 * (measured - e00) + e10e01).
    /// The standards are ideal (open +1, short -1, load 0) for the standard cal. The cal with
    /// rotation takes the open and the short behind their offset delays
    /// (RotationalCalFactorsCoefficients.offset_open / offset_short, in ns) and gives the open its
    /// fringe capacitance C = c0 + c1 f + c2 f^2 + c3 f^3 (in fF, 1e-27 F/Hz, 1e-36 F/Hz^2 and
    /// 1e-45 F/Hz^3); below the low band limit it does so only when asked to.
    /// IsolationData keeps the transmission reading of the load sweep; a one-port cal does not
    /// use it.
    /// </summary>
    public class Calibration
    {
        private const double LowBandLimitMHz = 10.0;
        private const double SystemImpedance = 50.0;

        private readonly double _startFrequency;
        private readonly double _frequencyStep;
        private readonly int _numberOfPoints;
        private NComplex[] _directivity;
        private NComplex[] _sourceMatch;
        private NComplex[] _reflectionTracking;

        /// <param name="startFrequency">First point of the sweep, MHz.</param>
        /// <param name="frequencyStep">Distance of the points, MHz.</param>
        /// <param name="numberOfPoints">Points of the sweep.</param>
        public Calibration(double startFrequency, double frequencyStep, int numberOfPoints)
        {
            _startFrequency = startFrequency;
            _frequencyStep = frequencyStep;
            _numberOfPoints = numberOfPoints;
            OpenData = new Complex[numberOfPoints];
            ShortData = new Complex[numberOfPoints];
            LoadData = new Complex[numberOfPoints];
            IsolationData = new Complex[numberOfPoints];
            CalibrationType = CalibrationTypeEnum.None;
        }

        /// <summary>
        /// The driving port of the calibrated measurement: 1 forward (S11), 2 reverse (S22).
        /// </summary>
        public int Direction { get; set; }

        /// <summary>
        /// None until the error terms have been calculated.
        /// </summary>
        public CalibrationTypeEnum CalibrationType { get; private set; }

        public Complex[] OpenData { get; private set; }
        public Complex[] ShortData { get; private set; }
        public Complex[] LoadData { get; private set; }
        public Complex[] IsolationData { get; private set; }

        /// <summary>
        /// Solves the error terms with ideal standards.
        /// </summary>
        public void CalculateErrorTerms_1Port()
        {
            CalculateErrorTerms(false, false);
            CalibrationType = CalibrationTypeEnum.ThreeTermCal;
        }

        /// <summary>
        /// Solves the error terms with the offset delays and the open's fringe capacitance.
        /// </summary>
        public void CalculateErrorTerms_1Port_WithRotation(bool DoLowBandRotationCal)
        {
            CalculateErrorTerms(true, DoLowBandRotationCal);
            CalibrationType = CalibrationTypeEnum.ThreeTermCalWithRotation;
        }

        /// <summary>
        /// The corrected reflection of a raw reading at the given point; the reading itself while
        /// no error terms have been calculated.
        /// </summary>
        public Complex CalibratePoint_S11_1Port(Complex measured, ushort pointNumber)
        {
            if (_directivity == null || pointNumber >= _numberOfPoints)
            {
                return measured;
            }
            NComplex m = new NComplex(measured.Real, measured.Imaginary) - _directivity[pointNumber];
            NComplex actual = m / (_sourceMatch[pointNumber] * m + _reflectionTracking[pointNumber]);
            return new Complex(actual.Real, actual.Imaginary);
        }

        private void CalculateErrorTerms(bool withRotation, bool lowBandRotation)
        {
            _directivity = new NComplex[_numberOfPoints];
            _sourceMatch = new NComplex[_numberOfPoints];
            _reflectionTracking = new NComplex[_numberOfPoints];
            for (int i = 0; i < _numberOfPoints; i++)
            {
                double frequencyHz = (_startFrequency + i * _frequencyStep) * 1e6;
                bool rotate = withRotation && (lowBandRotation || frequencyHz / 1e6 > LowBandLimitMHz);
                NComplex open = rotate ? OffsetOpen(frequencyHz) : NComplex.One;
                NComplex shortStandard = rotate ? OffsetShort(frequencyHz) : -NComplex.One;
                Solve(i, open, ToN(OpenData[i]), shortStandard, ToN(ShortData[i]), NComplex.Zero, ToN(LoadData[i]));
            }
        }

        /// <summary>
        /// Each standard of actual reflection a read as m gives m = e00 + a m e11 - a d, with
        /// d = e00 e11 - e10e01: three linear equations in e00, e11 and d, solved by Cramer's rule.
        /// Standards that do not tell apart leave the point uncorrected.
        /// </summary>
        private void Solve(int point, NComplex a1, NComplex m1, NComplex a2, NComplex m2, NComplex a3, NComplex m3)
        {
            NComplex det = Determinant(NComplex.One, a1 * m1, -a1, NComplex.One, a2 * m2, -a2, NComplex.One, a3 * m3, -a3);
            if (det == NComplex.Zero)
            {
                _directivity[point] = NComplex.Zero;
                _sourceMatch[point] = NComplex.Zero;
                _reflectionTracking[point] = NComplex.One;
                return;
            }
            NComplex e00 = Determinant(m1, a1 * m1, -a1, m2, a2 * m2, -a2, m3, a3 * m3, -a3) / det;
            NComplex e11 = Determinant(NComplex.One, m1, -a1, NComplex.One, m2, -a2, NComplex.One, m3, -a3) / det;
            NComplex d = Determinant(NComplex.One, a1 * m1, m1, NComplex.One, a2 * m2, m2, NComplex.One, a3 * m3, m3) / det;
            _directivity[point] = e00;
            _sourceMatch[point] = e11;
            _reflectionTracking[point] = e00 * e11 - d;
        }

        private static NComplex Determinant(NComplex a, NComplex b, NComplex c, NComplex d, NComplex e, NComplex f, NComplex g, NComplex h, NComplex k)
        {
            return a * (e * k - f * h) - b * (d * k - f * g) + c * (d * h - e * g);
        }

        private static NComplex OffsetOpen(double frequencyHz)
        {
            double f = frequencyHz;
            double capacitance = RotationalCalFactorsCoefficients.c0 * 1e-15 + RotationalCalFactorsCoefficients.c1 * 1e-27 * f
                + RotationalCalFactorsCoefficients.c2 * 1e-36 * f * f + RotationalCalFactorsCoefficients.c3 * 1e-45 * f * f * f;
            NComplex jwcz = new NComplex(0.0, 2.0 * Math.PI * f * capacitance * SystemImpedance);
            return (NComplex.One - jwcz) / (NComplex.One + jwcz) * Delay(f, RotationalCalFactorsCoefficients.offset_open);
        }

        private static NComplex OffsetShort(double frequencyHz)
        {
            return -Delay(frequencyHz, RotationalCalFactorsCoefficients.offset_short);
        }

        /// <summary>
        /// There and back through an offset of the given one-way delay in ns.
        /// </summary>
        private static NComplex Delay(double frequencyHz, double delayNs)
        {
            return NComplex.FromPolarCoordinates(1.0, -4.0 * Math.PI * frequencyHz * delayNs * 1e-9);
        }

        private static NComplex ToN(Complex value)
        {
            return new NComplex(value.Real, value.Imaginary);
        }
    }
}
