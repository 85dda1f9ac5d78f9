/*
 * An immutable value type: both parts are readonly and set only in the constructors, so Conjugate
 * and the operators always return new values and leave their operands unchanged.
 */
using System;

namespace SonicHWLib.Sonic_uWaveVnaNios
{
    /// <summary>
    /// A complex number in double precision, as the IF gain ratios and the receiver readings use
    /// it. Phase() is in degrees, like the phases the IF calibration computes.
    /// </summary>
    public struct Complex
    {
        private readonly double _real;
        private readonly double _imaginary;

        public Complex(double real, double imaginary)
        {
            _real = real;
            _imaginary = imaginary;
        }

        public Complex(Complex other)
        {
            _real = other._real;
            _imaginary = other._imaginary;
        }

        public double Real
        {
            get { return _real; }
        }

        public double Imaginary
        {
            get { return _imaginary; }
        }

        public Complex Conjugate()
        {
            return new Complex(_real, -_imaginary);
        }

        public double Magnitude()
        {
            // The modulus √(re² + im²); for example (3, 4) gives 5.
            return Math.Sqrt(_real * _real + _imaginary * _imaginary);
        }

        public double Phase()
        {
            // Atan2 gives radians in −π to π; scaling by 180/π turns them into degrees, so (0, 1)
            // gives 90 and (−1, 0) gives 180.
            return Math.Atan2(_imaginary, _real) * 180.0 / Math.PI;
        }

        public static Complex operator *(Complex a, Complex b)
        {
            // (a+bi)(c+di) = (ac−bd) + (ad+bc)i; for example (1, 2) * (3, 4) gives (−5, 10).
            return new Complex(a._real * b._real - a._imaginary * b._imaginary,
                               a._real * b._imaginary + a._imaginary * b._real);
        }

        public static Complex operator /(Complex a, Complex b)
        {
            // d is |b|². The result is a times b's conjugate, divided by d. A zero b makes d zero,
            // so the double division yields NaN or infinity and throws nothing.
            double d = b._real * b._real + b._imaginary * b._imaginary;
            return new Complex((a._real * b._real + a._imaginary * b._imaginary) / d,
                               (a._imaginary * b._real - a._real * b._imaginary) / d);
        }
    }
}
