/*
 * Implements single-precision complex numbers as a value type, with the same operators and named
 * helpers as the double type. Most arithmetic widens the float parts to double, computes there,
 * and narrows back to float only through the double-taking constructor. Division sends a double
 * denominator through Helper.CheckForDivide0. Because it is a struct, assignment copies both
 * parts, and default(FloatComplex) is (0,0). Equality compares parts exactly, and hashing uses the
 * ToString text.
 */
using System;
using ZENDARO.VnaApp.CMath;

namespace ZENDARO.VnaApp.CMath
{
	public struct FloatComplex
	{
		public float Imag;

		public float Real;

		/// <summary>
		/// Narrowing to float rounds the value, and magnitudes beyond float range become infinity.
		/// Example: 1e40 becomes +∞.
		/// </summary>
		public FloatComplex(double real)
		{
			Real = (float)real;
			Imag = 0f;
		}

		public FloatComplex(float real)
		{
			Real = real;
			Imag = 0f;
		}

		public FloatComplex(double real, double imag)
		{
			Real = (float)real;
			Imag = (float)imag;
		}

		public FloatComplex(float real, float imag)
		{
			Real = real;
			Imag = imag;
		}

		/// <summary>
		/// Narrows both parts as the double constructor does. A null dc throws
		/// NullReferenceException when its fields are read.
		/// </summary>
		public FloatComplex(DoubleComplex dc)
		{
			Real = (float)dc.Real;
			Imag = (float)dc.Imag;
		}

		/// <summary>
		/// Only float converts implicitly. A double must go through a constructor, because the
		/// conversion would narrow it.
		/// </summary>
		public static implicit operator FloatComplex(float real)
		{
			return new FloatComplex(real);
		}

		public static FloatComplex operator *(float left, FloatComplex right)
		{
			return new FloatComplex((double)left * (double)right.Real, (double)left * (double)right.Imag);
		}

		public static FloatComplex operator *(FloatComplex left, float right)
		{
			return new FloatComplex((double)left.Real * (double)right, (double)left.Imag * (double)right);
		}

		public static FloatComplex operator *(FloatComplex left, FloatComplex right)
		{
			// The products and sums are formed in double, so ac-bd is rounded to float only once.
			// Example: (1+2i)(3+4i) gives (-5,10).
			return new FloatComplex((double)left.Real * (double)right.Real - (double)left.Imag * (double)right.Imag, (double)left.Real * (double)right.Imag + (double)left.Imag * (double)right.Real);
		}

		public static FloatComplex operator +(float left, FloatComplex right)
		{
			return new FloatComplex((double)left + (double)right.Real, (double)right.Imag);
		}

		public static FloatComplex operator +(FloatComplex left, float right)
		{
			return new FloatComplex((double)left.Real + (double)right, (double)left.Imag);
		}

		public static FloatComplex operator +(FloatComplex left, FloatComplex right)
		{
			return new FloatComplex((double)left.Real + (double)right.Real, (double)left.Imag + (double)right.Imag);
		}

		public static FloatComplex operator -(FloatComplex c)
		{
			// Negation is done in float directly and is exact, so no widening is needed.
			return new FloatComplex(-c.Real, -c.Imag);
		}

		public static FloatComplex operator -(float left, FloatComplex right)
		{
			// Example: 5 - (1+2i) gives (4,-2). The imaginary part is the negated right part.
			return new FloatComplex((double)left - (double)right.Real, -(double)right.Imag);
		}

		public static FloatComplex operator -(FloatComplex left, float right)
		{
			return new FloatComplex((double)left.Real - (double)right, (double)left.Imag);
		}

		public static FloatComplex operator -(FloatComplex left, FloatComplex right)
		{
			return new FloatComplex((double)left.Real - (double)right.Real, (double)left.Imag - (double)right.Imag);
		}

		public static FloatComplex operator /(float left, FloatComplex right)
		{
			// The float products are computed in float before widening, so denom is |right|^2 with
			// float rounding and can overflow for parts above about 1.8e19.
			double denom = right.Real * right.Real + right.Imag * right.Imag;
			// Helper.CheckForDivide0 may replace denom; the quotient uses the value it leaves.
			Helper.CheckForDivide0(ref denom);
			var real = left * right.Real / denom;
			var imag = -left * right.Imag / denom;
			return new FloatComplex(real, imag);
		}

		public static FloatComplex operator /(FloatComplex left, float right)
		{
			// The float divisor is widened before the check, so the quotient is computed in double
			// and narrowed by the constructor.
			double denom = right;
			Helper.CheckForDivide0(ref denom);
			return new FloatComplex(left.Real / denom, left.Imag / denom);
		}

		public static FloatComplex operator /(FloatComplex left, FloatComplex right)
		{
			double denom = right.Real * right.Real + right.Imag * right.Imag;
			Helper.CheckForDivide0(ref denom);
			// Same formula as the double type: ((ac+bd) + (bc-ad)i)/(c^2+d^2); float operands are
			// widened only when divided by denom.
			var real = (left.Real * right.Real + left.Imag * right.Imag) / denom;
			var imag = (left.Imag * right.Real - left.Real * right.Imag) / denom;
			return new FloatComplex(real, imag);
		}

		public static bool operator ==(FloatComplex left, FloatComplex right)
		{
			// Exact comparison of both float parts, so a NaN part makes the values unequal.
			if (left.Real == right.Real)
			{
				return left.Imag == right.Imag;
			}
			return false;
		}

		public static bool operator !=(FloatComplex left, FloatComplex right)
		{
			if (left.Real == right.Real)
			{
				return left.Imag != right.Imag;
			}
			return true;
		}

		public static FloatComplex Add(float f, FloatComplex c)
		{
			return f + c;
		}

		public static FloatComplex Add(FloatComplex c, float f)
		{
			return c + f;
		}

		public static FloatComplex Add(FloatComplex c1, FloatComplex c2)
		{
			return c1 + c2;
		}

		public static float Arg(FloatComplex c)
		{
			// Atan2 runs on the widened parts, and only the angle is narrowed to float.
			return (float)Math.Atan2(c.Imag, c.Real);
		}

		public static FloatComplex Conj(FloatComplex c)
		{
			// The imaginary sign is flipped. Example: (1,2) gives (1,-2).
			return new FloatComplex(c.Real, -c.Imag);
		}

		public static FloatComplex Divide(float f, FloatComplex c)
		{
			return f / c;
		}

		public static FloatComplex Divide(FloatComplex c, float f)
		{
			return c / f;
		}

		public static FloatComplex Divide(FloatComplex c1, FloatComplex c2)
		{
			return c1 / c2;
		}

		public static FloatComplex FromPolar(float r, float theta)
		{
			// The trigonometry runs in double on the widened theta, and the result is narrowed
			// once per part.
			return new FloatComplex((double)r * Math.Cos(theta), (double)r * Math.Sin(theta));
		}

		public static FloatComplex Multiply(float f, FloatComplex c)
		{
			return f * c;
		}

		public static FloatComplex Multiply(FloatComplex c, float f)
		{
			return c * f;
		}

		public static FloatComplex Multiply(FloatComplex c1, FloatComplex c2)
		{
			return c1 * c2;
		}

		public bool IsNaN()
		{
			// True if either part is NaN. Infinities return false.
			return float.IsNaN(Real) || float.IsNaN(Imag);
		}

		public static FloatComplex Negate(FloatComplex c)
		{
			return -c;
		}

		public static float Norm(FloatComplex c)
		{
			// The squares are summed in double, so they cannot overflow even for parts near
			// float's maximum of about 3.4e38. Only the final root is narrowed.
			return (float)Math.Sqrt((double)c.Real * (double)c.Real + (double)c.Imag * (double)c.Imag);
		}

		public static FloatComplex Subtract(float f, FloatComplex c)
		{
			return f - c;
		}

		public static FloatComplex Subtract(FloatComplex c, float f)
		{
			return c - f;
		}

		public static FloatComplex Subtract(FloatComplex c1, FloatComplex c2)
		{
			return c1 - c2;
		}

		public override string ToString()
		{
			return $"({Real},{Imag})";
		}

		public override bool Equals(object obj)
		{
			// A boxed DoubleComplex fails this type test, so it compares unequal.
			if (obj is FloatComplex)
			{
				return this == (FloatComplex)obj;
			}
			return false;
		}

		public override int GetHashCode()
		{
			// Hash comes from the "(Real,Imag)" text, and each call allocates a string.
			return ToString().GetHashCode();
		}
	}
}
