/*
 * Holds a complex number in double precision as a class with public, writable Real and Imag
 * fields, and supplies the arithmetic on it. Every operator builds a new instance for its result,
 * and the named static methods such as Add, Divide and Negate only forward to those operators, so
 * any change to the arithmetic belongs in the operators. Division scales by the squared magnitude
 * of the divisor after passing it through Helper.CheckForDivide0. Equality, hashing and the text
 * form are all built from the two part values, and null is handled only in ==.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace ZENDARO.VnaApp.CMath
{
	/// <summary>
	/// A class designed to hold a complex value (a + bi), 
	/// where a is the real part and b is the imaginary part
	/// </summary>
	public class DoubleComplex
	{
		#region Initialize
		/// <summary>
		/// The fields can be changed in place by any holder of a reference; the operators below
		/// never write to their operands, only to the new instance they return.
		/// </summary>
		public double Imag;
		public double Real;

		/// <summary>
		/// Int and float arguments widen to double without loss, and the single-argument forms set
		/// the imaginary part to zero.
		/// </summary>
		public DoubleComplex(int real)
		{
			Real = real;
			Imag = 0;
		}

		public DoubleComplex(double real)
		{
			Real = real;
			Imag = 0;
		}

		public DoubleComplex(int real, int imag)
		{
			Real = real;
			Imag = imag;
		}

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
		/// Float parts convert to double exactly, so no precision is lost.
		/// </summary>
		public DoubleComplex(FloatComplex fx)
		{
			Real = fx.Real;
			Imag = fx.Imag;
		}
		#endregion
		
		/// <summary>
		/// True when either part is NaN, and such a value never compares == to itself.
		/// </summary>
		public bool IsNaN()
		{
			return (double.IsNaN(Real) || double.IsNaN(Imag));
		}
		
		#region Operators

		public static implicit operator DoubleComplex (double real)
		{
			return new DoubleComplex(real);
		}

		#region Multiplcation
		public static DoubleComplex operator*(double left, DoubleComplex right)
		{
			return new DoubleComplex(left * right.Real, left * right.Imag);
		}

		public static DoubleComplex operator*(DoubleComplex left, double right)
		{
			return new DoubleComplex(left.Real * right, left.Imag * right);
		}

		/// <summary>
		/// Expands (a+bi)(c+di) = (ac-bd) + (ad+bc)i; for example (1+2i)(3+4i) gives (3-8) + (4+6)i
		/// = -5+10i.
		/// </summary>
		public static DoubleComplex operator*(DoubleComplex left, DoubleComplex right)
		{
			return new DoubleComplex(left.Real * right.Real - left.Imag * right.Imag, left.Real * right.Imag + left.Imag * right.Real);
		}
		#endregion
		
		#region Addition
		public static DoubleComplex operator+(double left, DoubleComplex right)
		{
			return new DoubleComplex(left + right.Real, right.Imag);
		}

		public static DoubleComplex operator+(DoubleComplex left, double right)
		{
			return new DoubleComplex(left.Real + right, left.Imag);
		}

		public static DoubleComplex operator+(DoubleComplex left, DoubleComplex right)
		{
			return new DoubleComplex(left.Real + right.Real, left.Imag + right.Imag);
		}
		#endregion
		#region Subtraction
		public static DoubleComplex operator-(DoubleComplex c)
		{
			return new DoubleComplex(-c.Real, -c.Imag);
		}

		public static DoubleComplex operator-(double left, DoubleComplex right)
		{
			// The scalar has no imaginary part, so only the imaginary part is negated: 5 - (2+3i)
			// = 3-3i.
			return new DoubleComplex(left - right.Real, -right.Imag);
		}

		public static DoubleComplex operator-(DoubleComplex left, double right)
		{
			return new DoubleComplex(left.Real - right, left.Imag);
		}

		public static DoubleComplex operator-(DoubleComplex left, DoubleComplex right)
		{
			return new DoubleComplex(left.Real - right.Real, left.Imag - right.Imag);
		}
		#endregion
		#region Division
		/// <summary>
		/// Computes left times the conjugate of right divided by |right|^2; for 1/(0+1i) the
		/// denominator is 1 and the result is 0-1i.
		/// </summary>
		public static DoubleComplex operator/(double left, DoubleComplex right)
		{
			double denom = right.Real * right.Real + right.Imag * right.Imag;
			// denom is passed by reference, and whatever value it holds after the call is the one
			// both parts are divided by.
			Helper.CheckForDivide0(ref denom);
			double real = left * right.Real / denom,
			imag = -left * right.Imag / denom;
			return new DoubleComplex(real, imag);
		}

		public static DoubleComplex operator/(DoubleComplex left, double right)
		{
			double denom = right;
			Helper.CheckForDivide0(ref denom);
			return new DoubleComplex(left.Real / denom, left.Imag / denom);
		}

		/// <summary>
		/// Multiplies numerator and denominator by the conjugate of right so only a real division
		/// remains; for (1+2i)/(3+4i), denom = 25, real = (3+8)/25 = 0.44 and imag = (6-4)/25 =
		/// 0.08.
		/// </summary>
		public static DoubleComplex operator/(DoubleComplex left, DoubleComplex right)
		{
			double denom = right.Real * right.Real + right.Imag * right.Imag;
			Helper.CheckForDivide0(ref denom);
			double real = (left.Real * right.Real + left.Imag * right.Imag) / denom, 
					imag = (left.Imag * right.Real - left.Real * right.Imag) / denom;
			return new DoubleComplex(real, imag);
		}
		#endregion
		#region Comparison
		public static bool operator==(DoubleComplex left, DoubleComplex right)
		{
			// This compares field values rather than references, so two separate instances with
			// equal parts are ==. A null operand is compared by reference.
			if (ReferenceEquals(left, null) || ReferenceEquals(right, null))
				return ReferenceEquals(left, right);
			// Exact comparison with no tolerance, so values reached by different rounding paths
			// can differ in the last bit and compare unequal.
			return (left.Real == right.Real) && (left.Imag == right.Imag);
		}
		
		public static bool operator!=(DoubleComplex left, DoubleComplex right)
		{
			return !(left == right);
		}
		#endregion
		#endregion
		
		#region Casting
		public static implicit operator DoubleComplex(FloatComplex fx)
		{
			return new DoubleComplex(fx);
		}
		#endregion
		
		#region Complex Math
		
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

		/// <summary>
		/// Math.Atan2 takes the quadrant into account and returns radians between -π and π; 0-1i
		/// gives -π/2.
		/// </summary>
		public static double Arg(DoubleComplex c)
		{
			return (double)Math.Atan2(c.Imag, c.Real);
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

		/// <summary>
		/// With r = 2 and theta = π/2 the result is about (1.2e-16, 2), because cos(π/2) in double
		/// is not exactly zero.
		/// </summary>
		public static DoubleComplex FromPolar(double r, double theta)
		{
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

		public static DoubleComplex Negate(DoubleComplex c)
		{
			return -c;
		}

		/// <summary>
		/// The squares are summed directly, so parts larger than about 1e154 make the sum infinite.
		/// </summary>
		public static double Norm(DoubleComplex c)
		{
			return (double)Math.Sqrt(c.Real * c.Real + c.Imag * c.Imag);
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
		#endregion



		#region Object Overrides
		public override string ToString()
		{
			// string.Format is called without a format provider, so the current culture decides
			// the decimal separator; with a comma separator 1.5-2i prints as (1,5,-2).
			return string.Format("({0},{1})", Real, Imag);
		}

		/// <summary>
		/// The is test rejects null and every other type before the cast, and the comparison then
		/// goes through ==.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (!(obj is DoubleComplex)) {
				return false;
			}
			return (this == ((DoubleComplex)obj));
		}

		public override int GetHashCode()
		{
			// Equal parts give the same formatted string and so the same hash.
			return this.ToString().GetHashCode();
		}
		#endregion
	}
}
