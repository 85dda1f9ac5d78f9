/*
 * Holds a complex number as a struct with two single-precision parts, offering the same operations
 * as the double-precision class but with value semantics: copies are independent and the default
 * value is (0,0). Multiplication, addition and subtraction widen the float parts to double,
 * compute there, and round to float once in the double-argument constructor. The named static
 * methods forward to the operators. Conversion from the double class goes through a constructor
 * here, and conversion the other way through the implicit operator on that class.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace ZENDARO.VnaApp.CMath
{
	/// <summary>
	/// A struct designed to hold a complex value (a + bi), 
	/// where a is the real part and b is the imaginary part
	/// </summary>
	public struct FloatComplex
	{
		#region Initialize
		/// <summary>
		/// Assigning or passing a value copies both parts, so changing a copy leaves the original
		/// untouched.
		/// </summary>
		public float Imag;
		public float Real;

		public FloatComplex(double real)
		{
			Real = (float)real;
			Imag = 0;
		}

		public FloatComplex(float real)
		{
			Real = real;
			Imag = 0;
		}

		/// <summary>
		/// The casts narrow each part: values beyond float range become infinity and the rest round
		/// to the nearest float. Most operators below pass their double results through this
		/// constructor.
		/// </summary>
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
		/// dc is a reference type and must not be null, and both parts are narrowed to float.
		/// </summary>
		public FloatComplex(DoubleComplex dc)
		{
			Real = (float)dc.Real;
			Imag = (float)dc.Imag;
		}
		#endregion
		
		public bool IsNaN()
		{
			return (float.IsNaN(Real) || float.IsNaN(Imag));
		}
		
		#region Operators

		public static implicit operator FloatComplex (float real)
		{
			return new FloatComplex(real);
		}

		#region Multiplcation
		public static FloatComplex operator*(float left, FloatComplex right)
		{
			return new FloatComplex((double)left * right.Real, (double)left * right.Imag);
		}

		public static FloatComplex operator*(FloatComplex left, float right)
		{
			return new FloatComplex((double)left.Real * right, (double)left.Imag * right);
		}

		public static FloatComplex operator*(FloatComplex left, FloatComplex right)
		{
			// Each part is widened before multiplying, so the products and their sum or difference
			// are formed in double and rounded to float only once.
			return new FloatComplex((double)left.Real * (double)right.Real - (double)left.Imag * (double)right.Imag, (double)left.Real * (double)right.Imag + (double)left.Imag * (double)right.Real);
		}
		#endregion
		
		#region Addition
		public static FloatComplex operator+(float left, FloatComplex right)
		{
			return new FloatComplex((double)left + right.Real, right.Imag);
		}

		public static FloatComplex operator+(FloatComplex left, float right)
		{
			return new FloatComplex((double)left.Real + right, left.Imag);
		}

		public static FloatComplex operator+(FloatComplex left, FloatComplex right)
		{
			return new FloatComplex((double)left.Real + (double)right.Real, (double) left.Imag + right.Imag);
		}
		#endregion
		#region Subtraction
		public static FloatComplex operator-(FloatComplex c)
		{
			return new FloatComplex(-c.Real, -c.Imag);
		}

		public static FloatComplex operator-(float left, FloatComplex right)
		{
			return new FloatComplex((double)left - (double)right.Real, -right.Imag);
		}

		public static FloatComplex operator-(FloatComplex left, float right)
		{
			return new FloatComplex((double)left.Real - right, left.Imag);
		}

		public static FloatComplex operator-(FloatComplex left, FloatComplex right)
		{
			return new FloatComplex((double)left.Real - (double)right.Real, (double)left.Imag - (double)right.Imag);
		}
		#endregion
		#region Division
		public static FloatComplex operator/(float left, FloatComplex right)
		{
			// The squares are summed as float values and only then stored in a double, so denom
			// already carries float rounding, unlike the products in multiplication.
			double denom = right.Real * right.Real + right.Imag * right.Imag;
			Helper.CheckForDivide0(ref denom);
			double real = left * right.Real / denom,
			imag = -left * right.Imag / denom;
			return new FloatComplex(real, imag);
		}

		public static FloatComplex operator/(FloatComplex left, float right)
		{
			double denom = right;
			Helper.CheckForDivide0(ref denom);
			return new FloatComplex(left.Real / denom, left.Imag / denom);
		}

		/// <summary>
		/// Uses the same conjugate method as the double class, with the divisions done in double;
		/// (1+2i)/(3+4i) gives 0.44 and 0.08, each rounded to float.
		/// </summary>
		public static FloatComplex operator/(FloatComplex left, FloatComplex right)
		{
			double denom = right.Real * right.Real + right.Imag * right.Imag;
			Helper.CheckForDivide0(ref denom);
			double real = (left.Real * right.Real + left.Imag * right.Imag) / denom, 
					imag = (left.Imag * right.Real - left.Real * right.Imag) / denom;
			return new FloatComplex(real, imag);
		}
		#endregion
		#region Comparison
		public static bool operator==(FloatComplex left, FloatComplex right)
		{
			// Exact part-by-part comparison; a NaN part makes the result false, even against the
			// same value.
			return (left.Real == right.Real) && (left.Imag == right.Imag);
		}
		
		public static bool operator!=(FloatComplex left, FloatComplex right)
		{
			// Tests each part directly instead of negating ==, and gives the same answer,
			// including true when a part is NaN.
			return (left.Real != right.Real) || (left.Imag != right.Imag);
		}
		#endregion
		#endregion
		
		#region Complex Math
		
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
			// The angle is computed in double, between -π and π, then narrowed to float.
			return (float)Math.Atan2(c.Imag, c.Real);
		}

		public float Arg()
		{
			return Arg(this);
		}

		public static FloatComplex Conj(FloatComplex c)
		{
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

		/// <summary>
		/// theta is widened for Math.Cos and Math.Sin, and the double products are narrowed once by
		/// the constructor.
		/// </summary>
		public static FloatComplex FromPolar(float r, float theta)
		{
			return new FloatComplex(r * Math.Cos(theta), r * Math.Sin(theta));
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

		public static FloatComplex Negate(FloatComplex c)
		{
			return -c;
		}

		public static float Norm(FloatComplex c)
		{
			// The parts are widened before squaring, so even the largest float parts cannot
			// overflow the sum. Only the final cast can: parts of 3e38 each give a norm near
			// 4.2e38, above float's maximum of about 3.4e38, so the result is infinity.
			return (float)Math.Sqrt((double)c.Real * c.Real + (double)c.Imag * c.Imag);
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
		#endregion



		#region Object Overrides
		public override string ToString()
		{
			return string.Format("({0},{1})", Real, Imag);
		}

		public override bool Equals(object obj)
		{
			// The is test rejects null and every other type, including the double-precision class,
			// before unboxing.
			if (!(obj is FloatComplex)) {
				return false;
			}
			return (this == (FloatComplex)obj);
		}

		public override int GetHashCode()
		{
			// The hash comes from the current-culture text, so values with equal parts give the
			// same string and the same hash.
			return this.ToString().GetHashCode();
		}
		#endregion
	}
}
