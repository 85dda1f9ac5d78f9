/*
 * Implements double-precision complex numbers as a mutable reference type with public Real and
 * Imag fields. Every arithmetic operator returns a new instance. The named statics Add, Subtract,
 * Multiply, Divide and Negate only forward to those operators, so changing an operator changes
 * both paths. Each division first passes its denominator through Helper.CheckForDivide0. Implicit
 * conversions from double and FloatComplex let scalars and single-precision values join
 * expressions. Equality compares both parts exactly, and hashing goes through the ToString text.
 */
using System;
using ZENDARO.VnaApp.CMath;

namespace ZENDARO.VnaApp.CMath
{
	public class DoubleComplex
	{
		/// <summary>
		/// Public and writable on a reference type, so every variable holding the same instance
		/// sees a change made through any one of them.
		/// </summary>
		public double Imag;

		public double Real;

		/// <summary>
		/// The int is widened to double exactly, and the imaginary part is zero.
		/// </summary>
		public DoubleComplex(int real)
		{
			Real = real;
			Imag = 0.0;
		}

		public DoubleComplex(double real)
		{
			Real = real;
			Imag = 0.0;
		}

		public DoubleComplex(int real, int imag)
		{
			Real = real;
			Imag = imag;
		}

		/// <summary>
		/// The float parts are widened exactly, but they keep their float rounding, so 0.1f does
		/// not become exactly 0.1.
		/// </summary>
		public DoubleComplex(float real, float imag)
		{
			Real = real;
			Imag = imag;
		}

		public DoubleComplex(double real, double imag)
		{
			Real = real;
			Imag = imag;
		}

		/// <summary>
		/// Widening from FloatComplex loses nothing, since every float value is representable as a
		/// double.
		/// </summary>
		public DoubleComplex(FloatComplex fx)
		{
			Real = fx.Real;
			Imag = fx.Imag;
		}

		/// <summary>
		/// Lets a double, or an int through its standard widening, be assigned or passed wherever a
		/// DoubleComplex is expected.
		/// </summary>
		public static implicit operator DoubleComplex(double real)
		{
			return new DoubleComplex(real);
		}

		public static DoubleComplex operator *(double left, DoubleComplex right)
		{
			return new DoubleComplex(left * right.Real, left * right.Imag);
		}

		public static DoubleComplex operator *(DoubleComplex left, double right)
		{
			return new DoubleComplex(left.Real * right, left.Imag * right);
		}

		public static DoubleComplex operator *(DoubleComplex left, DoubleComplex right)
		{
			// (a+bi)(c+di) = (ac-bd) + (ad+bc)i. Example: (1+2i)(3+4i) gives (3-8, 4+6) = (-5,10).
			return new DoubleComplex(left.Real * right.Real - left.Imag * right.Imag, left.Real * right.Imag + left.Imag * right.Real);
		}

		public static DoubleComplex operator +(double left, DoubleComplex right)
		{
			return new DoubleComplex(left + right.Real, right.Imag);
		}

		public static DoubleComplex operator +(DoubleComplex left, double right)
		{
			return new DoubleComplex(left.Real + right, left.Imag);
		}

		public static DoubleComplex operator +(DoubleComplex left, DoubleComplex right)
		{
			return new DoubleComplex(left.Real + right.Real, left.Imag + right.Imag);
		}

		public static DoubleComplex operator -(DoubleComplex c)
		{
			return new DoubleComplex(-c.Real, -c.Imag);
		}

		public static DoubleComplex operator -(double left, DoubleComplex right)
		{
			// Only the real part takes the scalar, and the imaginary part is negated. Example: 5 -
			// (1+2i) gives (4,-2).
			return new DoubleComplex(left - right.Real, -right.Imag);
		}

		public static DoubleComplex operator -(DoubleComplex left, double right)
		{
			return new DoubleComplex(left.Real - right, left.Imag);
		}

		public static DoubleComplex operator -(DoubleComplex left, DoubleComplex right)
		{
			return new DoubleComplex(left.Real - right.Real, left.Imag - right.Imag);
		}

		public static DoubleComplex operator /(double left, DoubleComplex right)
		{
			// Divides by multiplying with the conjugate, so denom is |right|^2. Example: 2 / (1+1i)
			// gives denom 2 and result (1,-1).
			var denom = right.Real * right.Real + right.Imag * right.Imag;
			// Helper.CheckForDivide0 may replace denom before use, so the denominator is whatever it
			// leaves in denom.
			Helper.CheckForDivide0(ref denom);
			var real = left * right.Real / denom;
			var imag = -left * right.Imag / denom;
			return new DoubleComplex(real, imag);
		}

		public static DoubleComplex operator /(DoubleComplex left, double right)
		{
			// A real divisor needs no conjugate, so both parts are divided by whatever value
			// Helper.CheckForDivide0 leaves in denom.
			var denom = right;
			Helper.CheckForDivide0(ref denom);
			return new DoubleComplex(left.Real / denom, left.Imag / denom);
		}

		public static DoubleComplex operator /(DoubleComplex left, DoubleComplex right)
		{
			var denom = right.Real * right.Real + right.Imag * right.Imag;
			Helper.CheckForDivide0(ref denom);
			// (a+bi)/(c+di) = ((ac+bd) + (bc-ad)i)/(c^2+d^2). Example: (1+2i)/(3+4i) gives denom 25
			// and result (0.44,0.08).
			var real = (left.Real * right.Real + left.Imag * right.Imag) / denom;
			var imag = (left.Imag * right.Real - left.Real * right.Imag) / denom;
			return new DoubleComplex(real, imag);
		}

		public static bool operator ==(DoubleComplex left, DoubleComplex right)
		{
			// Exact floating-point comparison of both parts, so a NaN part makes == false, and 0.0
			// equals -0.0.
			if (left.Real == right.Real)
			{
				return left.Imag == right.Imag;
			}
			return false;
		}

		public static bool operator !=(DoubleComplex left, DoubleComplex right)
		{
			// Returns the logical opposite of == for every input: true as soon as Real differs,
			// otherwise decided by Imag.
			if (left.Real == right.Real)
			{
				return left.Imag != right.Imag;
			}
			return true;
		}

		/// <summary>
		/// Lets a FloatComplex enter double-precision expressions without a cast, through the
		/// widening constructor.
		/// </summary>
		public static implicit operator DoubleComplex(FloatComplex fx)
		{
			return new DoubleComplex(fx);
		}

		public static DoubleComplex Add(double f, DoubleComplex c)
		{
			return f + c;
		}

		public static DoubleComplex Add(DoubleComplex c, double f)
		{
			return c + f;
		}

		public static DoubleComplex Add(DoubleComplex c1, DoubleComplex c2)
		{
			return c1 + c2;
		}

		public static double Arg(DoubleComplex c)
		{
			// Angle in radians within [-π, π], from Atan2(imag, real). Example: (-1,0) gives π,
			// and (0,0) gives 0.
			return Math.Atan2(c.Imag, c.Real);
		}

		public static DoubleComplex Conj(DoubleComplex c)
		{
			return new DoubleComplex(c.Real, -c.Imag);
		}

		public static DoubleComplex Divide(double f, DoubleComplex c)
		{
			return f / c;
		}

		public static DoubleComplex Divide(DoubleComplex c, double f)
		{
			return c / f;
		}

		public static DoubleComplex Divide(DoubleComplex c1, DoubleComplex c2)
		{
			return c1 / c2;
		}

		public static DoubleComplex FromPolar(double r, double theta)
		{
			// Values are approximate because of trigonometric rounding. Example: r=2 and theta=π/2
			// give a real part near 1e-16 rather than exactly 0.
			return new DoubleComplex(r * Math.Cos(theta), r * Math.Sin(theta));
		}

		public static DoubleComplex Multiply(double f, DoubleComplex c)
		{
			return f * c;
		}

		public static DoubleComplex Multiply(DoubleComplex c, double f)
		{
			return c * f;
		}

		public static DoubleComplex Multiply(DoubleComplex c1, DoubleComplex c2)
		{
			return c1 * c2;
		}

		public bool IsNaN()
		{
			// True if either part is NaN. Infinite parts return false.
			return double.IsNaN(Real) || double.IsNaN(Imag);
		}

		public static DoubleComplex Negate(DoubleComplex c)
		{
			return -c;
		}

		public static double Norm(DoubleComplex c)
		{
			// Modulus as the square root of the summed squares. Example: (3,4) gives 5. The
			// squares overflow to infinity once a part exceeds about 1.3e154.
			return Math.Sqrt(c.Real * c.Real + c.Imag * c.Imag);
		}

		public static DoubleComplex Subtract(double f, DoubleComplex c)
		{
			return f - c;
		}

		public static DoubleComplex Subtract(DoubleComplex c, double f)
		{
			return c - f;
		}

		public static DoubleComplex Subtract(DoubleComplex c1, DoubleComplex c2)
		{
			return c1 - c2;
		}

		public override string ToString()
		{
			return $"({Real},{Imag})";
		}

		public override bool Equals(object obj)
		{
			// A boxed FloatComplex does not match this type test, so it compares unequal even when
			// its values are the same.
			if (obj is DoubleComplex)
			{
				return this == (DoubleComplex)obj;
			}
			return false;
		}

		public override int GetHashCode()
		{
			// Hashes the formatted "(Real,Imag)" string, so parts that format the same hash the
			// same. Each call allocates that string.
			return ToString().GetHashCode();
		}
	}
}
