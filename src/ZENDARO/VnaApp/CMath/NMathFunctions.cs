using System;

namespace ZENDARO.VnaApp.CMath
{
    /// <summary>
    /// Mathematical functions that operate on floats, complex floats, 
    /// vectors of floats, and complex floats vectors.
    /// </summary>
	public class NMathFunctions
	{
		#region Absolute value

		/// <summary>
		/// Absolute Value of a double.
		/// </summary>
		public static double Abs( double d )
		{
			// Math.Abs on a double keeps NaN as NaN and turns negative zero and negative infinity
			// into their positive values.
			return Math.Abs( d );
		}

		/// <summary>
		/// Absolute Value of a float.
		/// </summary>
		public static float Abs( float f )
		{
			// Math.Abs(float) throws no overflow exception; that only happens for the integer
			// overloads.
			return Math.Abs( f );
		}

		/// <summary>
		/// Absolute Value of a complex double.
		/// </summary>
		public static double Abs( DoubleComplex c )
		{
            // The magnitude of a complex value comes from DoubleComplex.Norm, so the complex
            // result is a double.
            return DoubleComplex.Norm( c );
		}

		/// <summary>
		/// Absolute Value of a complex float.
		/// </summary>
		public static float Abs( FloatComplex c )
		{
            return FloatComplex.Norm( c );
		}

		/// <summary>
		/// Absolute Value of a vector of doubles.
		/// </summary>
		public static DoubleVector Abs( DoubleVector v )
		{
			// Each element is passed through the scalar overload, so an empty vector yields an
			// empty result.
			return v.ApplyMath( delegate(double c) { return Abs( c ); } );
		}

		/// <summary>
		/// Absolute Value of a vector of floats.
		/// </summary>
		public static FloatVector Abs( FloatVector v )
		{
			return v.ApplyMath( delegate(float c) { return Abs( c ); } );
		}

		/// <summary>
		/// Absolute Value of a vector of complex doubles.
		/// </summary>
		public static DoubleVector Abs( DoubleComplexVector v )
		{
			// The result is a real vector, so it has a different element type from the input.
			return v.ApplyMath( delegate(DoubleComplex c) { return Abs( c ); } );
		}

		/// <summary>
		/// Absolute Value of a vector of complex floats.
		/// </summary>
		public static FloatVector Abs( FloatComplexVector v )
		{
			return v.ApplyMath( delegate(FloatComplex c) { return Abs( c ); } );
		}

		#endregion

		#region Arc cosine
		/// <summary>
		/// Arc cosine of a double.
		/// </summary>
		public static double Acos( double d )
		{
			// Inputs outside the range -1 to 1 return NaN instead of throwing, and the result lies
			// between 0 and pi.
			return Math.Acos( d );
		}

		/// <summary>
		/// Arc cosine of a float.
		/// </summary>
		public static float Acos( float f )
		{
			// The float is widened to double, computed there, and narrowed back to float.
			return (float) Math.Acos( f );
		}

		/// <summary>
		/// Arc cosine of a vector of doubles.
		/// </summary>
		public static DoubleVector Acos( DoubleVector v )
		{
			return v.ApplyMath( delegate(double c) { return Acos( c ); } );
		}

		/// <summary>
		/// Arc cosine of a vector of floats.
		/// </summary>
		public static FloatVector Acos( FloatVector v )
		{
			return v.ApplyMath( delegate(float c) { return Acos( c ); } );
		}

		#endregion

		#region NMathFunctions.And

        /// <summary>
        /// Element-wise AND of two bools.  This has the same function as the logical operator &&.
        /// </summary>
        /// <param name="b1">the first bool</param>
        /// <param name="b2">the second bool</param>
        /// <returns>b1 && b2 (logical AND)</returns>
		public static bool And( bool b1, bool b2 )
		{
			// The logic short-circuits: when b1 is false, b2 only gets returned if b1 is true.
			if ( b1 == false )
				return false;
			else
				return b2;
		}
		#endregion

		#region Argument

        /// <summary>
        /// Argument of a Complex double
        /// </summary>
        public static double Arg(DoubleComplex c)
        {
            // This is the phase angle in radians, as returned by DoubleComplex.Arg.
            return DoubleComplex.Arg( c );
        }

        /// <summary>
        /// Argument of a Complex float
        /// </summary>
        public static float Arg(FloatComplex c)
        {
            return FloatComplex.Arg( c );
        }

        /// <summary>
        /// Element-wise argument of a Complex doubles vector
        /// </summary>
        public static DoubleVector Arg(DoubleComplexVector v)
        {
            return v.ApplyMath( delegate(DoubleComplex c) { return Arg( c ); } );
        }

        /// <summary>
        /// Element-wise argument of a Complex floats vector
        /// </summary>
        public static FloatVector Arg(FloatComplexVector v)
        {
            return v.ApplyMath( delegate(FloatComplex c) { return Arg( c ); } );
        }
		#endregion

		#region Arc sine

		/// <summary>
		/// Arc sine of a double.
		/// </summary>
		public static double Asin( double d )
		{
			// Inputs outside the range -1 to 1 return NaN instead of throwing, and the result lies
			// between -pi/2 and pi/2.
			return Math.Asin( d );
		}

		/// <summary>
		/// Arc sine of a float.
		/// </summary>
		public static float Asin( float f )
		{
			return (float) Math.Asin( f );
		}

		/// <summary>
		/// Arc sine of a vector of doubles.
		/// </summary>
		public static DoubleVector Asin( DoubleVector v )
		{
			return v.ApplyMath( delegate(double c) { return Asin( c ); } );
		}

		/// <summary>
		/// Arc sine of a vector of floats.
		/// </summary>
		public static FloatVector Asin( FloatVector v )
		{
			return v.ApplyMath( delegate(float c) { return Asin( c ); } );
		}

		#endregion

		#region Arc tangent

		/// <summary>
		/// Arc tangent of a double.
		/// </summary>
		public static double Atan( double d )
		{
			return Math.Atan( d );
		}

		/// <summary>
		/// Arc tangent of a float.
		/// </summary>
		public static float Atan( float f )
		{
			return (float) Math.Atan( f );
		}

		/// <summary>
		/// Arc tangent of a vector of doubles.
		/// </summary>
		public static DoubleVector Atan( DoubleVector v )
		{
			return v.ApplyMath( delegate(double c) { return Atan( c ); } );
		}

		/// <summary>
		/// Arc tangent of a vector of floats.
		/// </summary>
		public static FloatVector Atan( FloatVector v )
		{
			return v.ApplyMath( delegate(float c) { return Atan( c ); } );
		}

		#endregion

		#region Arc tangent 2

		/// <summary>
		/// Two-quadrant inverse tangent of two doubles.
		/// </summary>
		public static double Atan2( double d, double e )
		{
			// Math.Atan2 takes y first and x second and uses the signs of both, so the result can
			// lie anywhere between -pi and pi. For example, Atan2(1, -1) is 3*pi/4.
			return Math.Atan2( d, e );
		}

		/// <summary>
		/// Two-quadrant inverse tangent of two floats.
		/// </summary>
		public static float Atan2( float f, float g )
		{
			return (float) Math.Atan2( f, g );
		}

		/// <summary>
		/// Element-wise two-quadrant inverse tangent of two vectors of doubles.
		/// </summary>
		public static DoubleVector Atan2( DoubleVector v, DoubleVector w )
		{
			// The result pairs v[i] with w[i], and ApplyMath decides how vectors of different
			// lengths are handled.
			return v.ApplyMath( delegate(double c, double t) { return Atan2( c, t ); }, w );
		}

		/// <summary>
		/// Element-wise two-quadrant inverse tangent of two vectors of floats.
		/// </summary>
		public static FloatVector Atan2( FloatVector v, FloatVector w )
		{
			return v.ApplyMath( delegate(float c, float t) { return Atan2( c, t ); }, w );
		}
		#endregion

		#region Ceiling
		/// <summary>
		/// Smallest integral value greater than or equal to 'd'.
		/// </summary>
		public static double Ceil( double d )
		{
			// Negative values round toward zero. For example, Ceil(-1.5) is -1.
			return Math.Ceiling( d );
		}

		/// <summary>
		/// Smallest integral value greater than or equal to 'f'.
		/// </summary>
		public static float Ceil( float f )
		{
			return (float) Math.Ceiling( f );
		}

		/// <summary>
		/// Apply ceiling function to each element of the vector.
		/// </summary>
		public static DoubleVector Ceil( DoubleVector v )
		{
			return v.ApplyMath( delegate(double c) { return Ceil( c ); } );
		}

		/// <summary>
		/// Apply ceiling function to each element of the vector.
		/// </summary>
		public static FloatVector Ceil( FloatVector v )
		{
			return v.ApplyMath( delegate(float c) { return Ceil( c ); } );
		}

		#endregion

		#region Cosine
		/// <summary>
		/// The cosine of a double.
		/// </summary>
		public static double Cos( double d )
		{
			return Math.Cos( d );
		}

		/// <summary>
		/// The cosine of a float.
		/// </summary>
		public static float Cos( float f )
		{
			return (float) Math.Cos( f );
		}

        /// <summary>
        /// The cosine of a Complex double
        /// </summary>
        public static DoubleComplex Cos( DoubleComplex c )
        {
            DoubleComplex j = new DoubleComplex( 0.0, 1.0 );
            // This uses cos(z) = (e^(jz) + e^(-jz)) / 2. For a real z = x, it reduces to the real
            // cos(x) with an imaginary part of 0.
            return (Exp( j * c ) + Exp( -j * c ))/2.0;
        }

        /// <summary>
        /// The cosine of a Complex float.
        /// </summary>
        public static FloatComplex Cos( FloatComplex c )
        {
            // The float overload is widened to DoubleComplex so that Exp runs in double precision,
            // and the value is narrowed only once at the end.
            DoubleComplex j = new DoubleComplex( 0.0, 1.0 );
            DoubleComplex c1 = new DoubleComplex( c );

            // Large imaginary parts make both exponentials overflow in double before the narrowing
            // to float happens.
            return new FloatComplex( (Exp( j * c1 ) + Exp( -j * c1 ))/2.0 );
        }

		/// <summary>
		/// Element-wise cosine of a vector of doubles.
		/// </summary>
        public static DoubleVector Cos(DoubleVector v)
		{
			return v.ApplyMath( delegate(double c) { return Cos( c ); } );
		}

		/// <summary>
		/// Element-wise cosine of a vector of floats.
		/// </summary>
		public static FloatVector Cos( FloatVector v )
		{
			return v.ApplyMath( delegate(float c) { return Cos( c ); } );
		}

		/// <summary>
		/// Element-wise cosine of a vector of complex doubles.
		/// </summary>
        public static DoubleComplexVector Cos(DoubleComplexVector v)
		{
            return v.ApplyMath(delegate(DoubleComplex c) { return Cos(c); });
		}

		/// <summary>
		/// Element-wise cosine of a vector of complex floats.
		/// </summary>
        public static FloatComplexVector Cos(FloatComplexVector v)
		{
            return v.ApplyMath(delegate(FloatComplex c) { return Cos(c); });
		}
		#endregion

		#region Hyperbolic Cosine
		/// <summary>
		/// The hyperbolic cosine of a double.
		/// </summary>
		public static double Cosh( double d )
		{
			return Math.Cosh( d );
		}

		/// <summary>
		/// The hyperbolic cosine of a float.
		/// </summary>
		public static float Cosh( float f )
		{
			return (float) Math.Cosh( f );
		}

        /// <summary>
        /// The hyperbolic cosine of a Complex double
        /// </summary>
        public static DoubleComplex Cosh(DoubleComplex c)
		{
            // This uses cosh(z) = (e^z + e^-z) / 2. When the real part exceeds roughly 709, each
            // Exp term overflows to infinity.
            return (Exp( c ) + Exp( -c ))/2.0;
		}

        /// <summary>
        /// The hyperbolic cosine of a Complex float
        /// </summary>
        public static FloatComplex Cosh(FloatComplex c)
		{
            DoubleComplex c1 = new DoubleComplex( c );

            // The value is computed in double and narrowed to FloatComplex once.
            return new FloatComplex( (Exp( c1 ) + Exp( -c1 ))/2.0 );
		}

		/// <summary>
		/// Element-wise hyperbolic cosine of a vector of doubles.
		/// </summary>
        public static DoubleVector Cosh(DoubleVector v)
		{
			return v.ApplyMath( delegate(double c) { return Cosh( c ); } );
		}

		/// <summary>
		/// Element-wise hyperbolic cosine of a vector of floats.
		/// </summary>
		public static FloatVector Cosh( FloatVector v )
		{
			return v.ApplyMath( delegate(float c) { return Cosh( c ); } );
		}

		/// <summary>
		/// Element-wise hyperbolic cosine of a vector of complex double.
		/// </summary>
        public static DoubleComplexVector Cosh(DoubleComplexVector v)
		{
            return v.ApplyMath(delegate(DoubleComplex c) { return Cosh(c); });
		}

		/// <summary>
		/// Element-wise hyperbolic cosine of a vector of complex floats.
		/// </summary>
        public static FloatComplexVector Cosh(FloatComplexVector v)
		{
            return v.ApplyMath(delegate(FloatComplex c) { return Cosh(c); });
		}
		#endregion

		#region Exponential
		/// <summary>
		/// The exponential of a double.
		/// </summary>
		public static double Exp( double d )
		{
			// The result overflows to positive infinity for d above roughly 709, and underflows to
			// 0 for very negative d.
			return Math.Exp( d );
		}

		/// <summary>
		/// The exponential of a float.
		/// </summary>
		public static float Exp( float f )
		{
			// Because the value is narrowed from double, results above float's range, starting
			// around f = 88.7, become infinity.
			return (float) Math.Exp( f );
		}

        /// <summary>
        /// The exponential of a Complex double
        /// </summary>
        public static DoubleComplex Exp(DoubleComplex c)
		{
            // e^c = e^(a + jb) = e^a(cos(b) + jsin(b))
            return new DoubleComplex( NMathFunctions.Exp( c.Real ) * NMathFunctions.Cos( c.Imag ),
                                      NMathFunctions.Exp( c.Real ) * NMathFunctions.Sin( c.Imag ) );
		}

        /// <summary>
        /// The exponential of a Complex float.
        /// </summary>
        public static FloatComplex Exp(FloatComplex c)
		{
            // e^c = e^(a + jb) = e^a(cos(b) + jsin(b))
            return new FloatComplex( NMathFunctions.Exp( (double)c.Real ) * NMathFunctions.Cos( (double)c.Imag ),
                                      NMathFunctions.Exp( (double)c.Real ) * NMathFunctions.Sin( (double)c.Imag ) );
		}

		/// <summary>
		/// Element-wise exponential of a vector of doubles.
		/// </summary>
        public static DoubleVector Exp(DoubleVector v)
		{
			return v.ApplyMath( delegate(double c) { return Exp( c ); } );
		}

		/// <summary>
		/// Element-wise exponential of a vector of floats.
		/// </summary>
		public static FloatVector Exp( FloatVector v )
		{
			return v.ApplyMath( delegate(float c) { return Exp( c ); } );
		}

		/// <summary>
		/// Element-wise exponential of a vector of complex doubles.
		/// </summary>
        public static DoubleComplexVector Exp(DoubleComplexVector v)
		{
            return v.ApplyMath(delegate(DoubleComplex c) { return Exp(c); });
		}

		/// <summary>
		/// Element-wise exponential of a vector of complex floats.
		/// </summary>
        public static FloatComplexVector Exp(FloatComplexVector v)
		{
            return v.ApplyMath(delegate(FloatComplex c) { return Exp(c); });
		}
		#endregion

		#region Floor
		/// <summary>
		/// Largest integral value less than or equal to 'd'.
		/// </summary>
		public static double Floor( double d )
		{
			// Negative values round away from zero. For example, Floor(-1.5) is -2.
			return Math.Floor( d );
		}

		/// <summary>
		/// Largest integral value less than or equal to 'f'.
		/// </summary>
		public static float Floor( float f )
		{
			return (float) Math.Floor( f );
		}

		/// <summary>
		/// Element-wise floor of a vector of doubles.
		/// </summary>
		public static DoubleVector Floor( DoubleVector v )
		{
			return v.ApplyMath( delegate(double c) { return Floor( c ); } );
		}

		/// <summary>
		/// Element-wise floor of a vector of floats.
		/// </summary>
		public static FloatVector Floor( FloatVector v )
		{
			return v.ApplyMath( delegate(float c) { return Floor( c ); } );
		}
		#endregion

		#region Natural logarithm

		/// <summary>
		/// The natural logarithm of a double.
		/// </summary>
		public static double Log( double d )
		{
			// Zero gives negative infinity and negative input gives NaN; neither one throws.
			return Math.Log( d );
		}

		/// <summary>
		/// The natural logarithm of a float.
		/// </summary>
		public static float Log( float f )
		{
			return (float) Math.Log( f );
		}

        /// <summary>
        /// The natural logarithm of a Complex double.
        /// The angle of the result will lie between -pi and pi inclusive.
        /// </summary>
        public static DoubleComplex Log(DoubleComplex c)
		{
			// loge(u + iv) = 1/2 * loge(u*u + v*v) + i * atan(v/u),  u > 0
            double real = Log( NMathFunctions.Abs( c ) );
            // Because the imaginary part is the full-plane Arg rather than atan(v/u), the formula
            // above also holds for u <= 0. For example, Log(-1) is 0 + j*pi.
            double imaginary = Arg( c );

            // For an input of zero, Abs is 0, so the real part is negative infinity.
            return new DoubleComplex( real, imaginary );
		}

        /// <summary>
        /// The natural logarithm of a Complex float.
        /// The angle of the result will lie between -pi and pi inclusive.
        /// </summary>
        public static FloatComplex Log(FloatComplex c)
		{
			// loge(u + iv) = 1/2 * loge(u*u + v*v) + i * atan(v/u),  u > 0
            double real = Log( NMathFunctions.Abs( c ) );
            // The double real part and angle are narrowed by the FloatComplex constructor.
            double imaginary = Arg( c );

            return new FloatComplex( real, imaginary );
		}

		/// <summary>
		/// Element-wise natural logarithm of a vector of doubles.
		/// </summary>
        public static DoubleVector Log(DoubleVector v)
		{
			return v.ApplyMath( delegate(double c) { return Log( c ); } );
		}

		/// <summary>
		/// Element-wise natural logarithm of a vector of floats.
		/// </summary>
		public static FloatVector Log( FloatVector v )
		{
			return v.ApplyMath( delegate(float c) { return Log( c ); } );
		}

		/// <summary>
		/// Element-wise natural logarithm of a vector of complex doubles.
		/// </summary>
        public static DoubleComplexVector Log(DoubleComplexVector v)
		{
            return v.ApplyMath(delegate(DoubleComplex c) { return Log(c); });
		}

		/// <summary>
		/// Element-wise natural logarithm of a vector of complex floats.
		/// </summary>
        public static FloatComplexVector Log(FloatComplexVector v)
		{
            return v.ApplyMath(delegate(FloatComplex c) { return Log(c); });
		}

		#endregion

		#region Common logarithm

		/// <summary>
		/// The base 10 logarithm of a double.
		/// </summary>
		public static double Log10( double d )
		{
			// Like Log, zero gives negative infinity and negative input gives NaN.
			return Math.Log10( d );
		}

		/// <summary>
		/// The base 10 logarithm of a float.
		/// </summary>
		public static float Log10( float f )
		{
			return (float) Math.Log10( f );
		}

		/// <summary>
		/// Element-wise base-10 logarithm of a vector of doubles.
		/// </summary>
		public static DoubleVector Log10( DoubleVector v )
		{
			return v.ApplyMath( delegate(double c) { return Log10( c ); } );
		}

		/// <summary>
		/// Element-wise base-10 logarithm of a vector of floats.
		/// </summary>
		public static FloatVector Log10( FloatVector v )
		{
			return v.ApplyMath( delegate(float c) { return Log10( c ); } );
		}
		#endregion

		#region NMathFunctions.Not

        /// <summary>
        /// Logical NOT of a bool.  This has the same function as the logical operator !.
        /// </summary>
        /// <param name="b">the bool</param>
        /// <returns>!b (logical NOT)</returns>
		public static bool Not( bool b )
		{
			return !b;
		}

		#endregion

		#region NMathFunctions.Or
		
        /// <summary>
        /// Element-wise OR of two bools.  This has the same function as the logical operator ||.
        /// </summary>
        /// <param name="b1">the first bool</param>
        /// <param name="b2">the second bool</param>
        /// <returns>b1 || b2 (logical OR)</returns>
        public static bool Or(bool b1, bool b2)
		{
			// The logic short-circuits: true is returned without looking at b2.
			if ( b1 == true )
				return true;
			else
				return b2;
		}
		#endregion

		#region Power
		/// <summary>
		/// Raise one double to the power of the second.
		/// </summary>
		public static double Pow( double d, double e )
		{
			// Math.Pow follows IEEE rules for special cases. For example, a negative base with a
			// non-integer exponent gives NaN.
			return Math.Pow( d, e );
		}

		/// <summary>
		/// Raise one float to the power of the second.
		/// </summary>
		public static float Pow( float f, float g )
		{
			return (float) Math.Pow( f, g );
		}

        /// <summary>
        /// Raise a Complex double to the power of a double.
        /// </summary>
        public static DoubleComplex Pow(DoubleComplex c, double n)
		{
            // The real exponent is promoted to a complex value so it can scale the complex
            // logarithm.
            DoubleComplex n_c = new DoubleComplex(n);
            // This computes c^n = e^(n * ln c) on the principal branch. For c = 0, Log gives a
            // real part of negative infinity.
            return (Exp( n_c * Log( c ) ));
		}

        /// <summary>
        /// Raise a Complex double to the power of a Complex double
        /// </summary>
        public static DoubleComplex Pow(DoubleComplex c, DoubleComplex n)
		{
            // The result is the principal value, which matters when n is not an integer.
            return (Exp( n * Log( c ) ));
		}

        /// <summary>
        /// Raise a Complex double to an int power.
        /// </summary>
        public static DoubleComplex Pow(DoubleComplex c, int n)
		{
            DoubleComplex r;

            // This case returns 1 before the loop, so 0^0 is 1 here.
            if ( n == 0 )
                return new DoubleComplex( 1.0 );

            r = c;
            // The loop runs by repeated multiplication, so the cost grows linearly with |n|. For
            // example, n = 3 does r = c*c*c in two passes. When n is int.MinValue, Math.Abs throws
            // an OverflowException.
            for ( int i = 0; i < (Math.Abs( n ) - 1); i++ )    // loop abs(n)-1 times
            {
                r = r * c;
            }

            if ( n < 0 )
            {
                // A negative exponent inverts the positive power. For example, c^-2 = 1 / (c*c),
                // which divides by zero when c is 0.
                return( 1.0 / r );
            }
            else
                return r;
		}

        /// <summary>
        /// Raise a Complex float to the power of a float.
        /// </summary>
        public static FloatComplex Pow(FloatComplex c, float n)
        {
            DoubleComplex c1 = new DoubleComplex( c );
            DoubleComplex n_c = new DoubleComplex( (double)n );

            // The float base and exponent are widened, and e^(n * ln c) is computed in double.
            return new FloatComplex( (Exp( n_c * Log( c1 ) )) );
        }

        /// <summary>
        /// Raise a Complex float to the power of a Complex float
        /// </summary>
        public static FloatComplex Pow(FloatComplex c, FloatComplex n)
        {
            // Unlike the other float overloads, these Exp and Log calls take FloatComplex
            // directly, so this overload does no widening to DoubleComplex.
            return (Exp( n * Log( c ) ));
        }

        /// <summary>
        /// Raise a Complex float to an int power.
        /// </summary>
        public static FloatComplex Pow(FloatComplex c, int n)
        {
            DoubleComplex r;
            // The power is built up in double so that the rounding errors of repeated
            // multiplication stay smaller than they would in float.
            DoubleComplex c1 = new DoubleComplex( c );

            if ( n == 0 )
                return new FloatComplex( 1.0f );

            r = c1;
            // The same int.MinValue overflow applies here as in the double overload.
            for ( int i = 0; i < (Math.Abs( n ) - 1); i++ )    // loop abs(n)-1 times
            {
                r = r * c1;
            }

            if ( n < 0 )
            {
                return new FloatComplex( 1.0 / r );
            }
            else
                return new FloatComplex( r );
        }
		#endregion

		#region Round
        /// <summary>
        /// Round a double to the given number of digits.
        /// </summary>
        /// <param name="d">the value to round</param>
        /// <param name="i">the number of digits</param>
        public static double Round(double d, int i)
        {
            // Math.Round uses banker's rounding by default, so Round(2.5, 0) is 2. The digits
            // argument must be between 0 and 15, or Math.Round throws.
            return Math.Round( d, i );
        }

        /// <summary>
        /// Round a float to the given number of digits.
        /// </summary>
        /// <param name="f">the value to round</param>
        /// <param name="d">the number of digits</param>
        public static float Round(float f, int d)
        {
            // The float is widened to double, so the float's binary value (for example, 0.125f)
            // gets rounded exactly as stored.
            return (float) Math.Round( f, d );
        }
		#endregion

		#region Sine
        /// <summary>
        /// The sine of a double
        /// </summary>
        public static double Sin(double d)
		{
			return Math.Sin( d );
		}

		/// <summary>
		/// The sine of a float.
		/// </summary>
		public static float Sin( float f )
		{
			return (float) Math.Sin( f );
		}

        /// <summary>
        /// The sine of a Complex double
        /// </summary>
        public static DoubleComplex Sin(DoubleComplex c)
        {
            DoubleComplex j = new DoubleComplex( 0.0, 1.0 );
            // This uses sin(z) = (e^(jz) - e^(-jz)) / (2j). The divisor 2j = 0 + 2j is never zero.
            return (Exp( j * c ) - Exp( -j * c )) / (2.0 * j);
        }

        /// <summary>
        /// The sine of a Complex float.
        /// </summary>
        public static FloatComplex Sin(FloatComplex c)
        {
            DoubleComplex j = new DoubleComplex( 0.0, 1.0 );
            DoubleComplex c1 = new DoubleComplex( c );

            // Both exponentials are evaluated in double before the result is narrowed to
            // FloatComplex.
            return new FloatComplex( (Exp( j * c1 ) - Exp( -j * c1 )) / (2.0 * j) );
        }

		/// <summary>
		/// The element-wise sine of a vector of doubles.
		/// </summary>
        public static DoubleVector Sin(DoubleVector v)
		{
			return v.ApplyMath( delegate(double c) { return Sin( c ); } );
		}

		/// <summary>
		/// The element-wise sine of a vector of floats.
		/// </summary>
		public static FloatVector Sin( FloatVector v )
		{
			return v.ApplyMath( delegate(float c) { return Sin( c ); } );
		}

		/// <summary>
		/// The element-wise sine of a vector of complex doubles.
		/// </summary>
        public static DoubleComplexVector Sin(DoubleComplexVector v)
		{
            return v.ApplyMath(delegate(DoubleComplex c) { return Sin(c); });
		}

		/// <summary>
		/// The element-wise sine of a vector of complex floats.
		/// </summary>
        public static FloatComplexVector Sin(FloatComplexVector v)
		{
            return v.ApplyMath(delegate(FloatComplex c) { return Sin(c); });
		}
		#endregion

		#region Hyperbolic Sine
		/// <summary>
		/// The hyperbolic sine of a double.
		/// </summary>
		public static double Sinh( double d )
		{
			return Math.Sinh( d );
		}

		/// <summary>
		/// The hyperbolic sine of a float.
		/// </summary>
		public static float Sinh( float f )
		{
			return (float) Math.Sinh( f );
		}

        /// <summary>
        /// The hyperbolic sine of a Complex double
        /// </summary>
        public static DoubleComplex Sinh(DoubleComplex c)
		{
            // This uses sinh(z) = (e^z - e^-z) / 2. For large |Re z|, one of the terms overflows
            // to infinity.
            return (Exp( c ) - Exp( -c )) / 2.0;
		}

        /// <summary>
        /// The hyperbolic sine of a Complex float
        /// </summary>
        public static FloatComplex Sinh(FloatComplex c)
		{
            DoubleComplex c1 = new DoubleComplex( c );
            return new FloatComplex((Exp( c1 ) - Exp( -c1 )) / 2.0);
		}

		/// <summary>
		/// Element-wise hyperbolic sine of a vector of doubles.
		/// </summary>
        public static DoubleVector Sinh(DoubleVector v)
		{
			return v.ApplyMath( delegate(double c) { return Sinh( c ); } );
		}

		/// <summary>
		/// Element-wise hyperbolic sine of a vector of floats.
		/// </summary>
		public static FloatVector Sinh( FloatVector v )
		{
			return v.ApplyMath( delegate(float c) { return Sinh( c ); } );
		}

		/// <summary>
		/// Element-wise hyperbolic sine of a vector of complex doubles.
		/// </summary>
        public static DoubleComplexVector Sinh(DoubleComplexVector v)
		{
            return v.ApplyMath(delegate(DoubleComplex c) { return Sinh(c); });
		}

		/// <summary>
		/// Element-wise hyperbolic sine of a vector of complex floats.
		/// </summary>
        public static FloatComplexVector Sinh(FloatComplexVector v)
		{
            return v.ApplyMath(delegate(FloatComplex c) { return Sinh(c); });
		}
		#endregion

		#region Square Root
		/// <summary>
		/// Square root of a double.
		/// </summary>
		public static double Sqrt( double d )
		{
			return Math.Sqrt( d );
		}

		/// <summary>
		/// Square root of a float.
		/// </summary>
		public static float Sqrt( float f )
		{
			return (float)Math.Sqrt( f );
		}

        /// <summary>
        /// Square root of a DoubleComplex
        /// </summary>
        public static DoubleComplex Sqrt(DoubleComplex c)
        {
            // The principal root is computed as sqrt(|c|) at angle Arg(c)/2. For example, Sqrt(-4)
            // has |c| = 4 and angle pi, which gives 2 at angle pi/2, that is 2j.
            return( DoubleComplex.FromPolar( NMathFunctions.Sqrt( DoubleComplex.Norm( c ) ),
                DoubleComplex.Arg( c )/2.0 ) );
        }

        /// <summary>
        /// Square root of a FloatComplex
        /// </summary>
        public static FloatComplex Sqrt(FloatComplex c)
        {
            // Float precision is used all the way through here, unlike the Exp-based float
            // overloads, which widen to double.
            return( FloatComplex.FromPolar( NMathFunctions.Sqrt( FloatComplex.Norm( c ) ),
                FloatComplex.Arg( c )/2.0f ) );
        }

		/// <summary>
		/// Element-wise square root of a vector of doubles.
		/// </summary>
        public static DoubleVector Sqrt(DoubleVector v)
		{
			return v.ApplyMath( delegate(double c) { return Sqrt( c ); } );
		}

		/// <summary>
		/// Element-wise square root of a vector of floats.
		/// </summary>
		public static FloatVector Sqrt( FloatVector v )
		{
			return v.ApplyMath( delegate(float c) { return Sqrt( c ); } );
		}

		/// <summary>
		/// Element-wise square root of a vector of complex doubles.
		/// </summary>
        public static DoubleComplexVector Sqrt(DoubleComplexVector v)
		{
            return v.ApplyMath(delegate(DoubleComplex c) { return Sqrt(c); });
		}

		/// <summary>
		/// Element-wise square root of a vector of complex floats.
		/// </summary>
        public static FloatComplexVector Sqrt(FloatComplexVector v)
		{
            return v.ApplyMath(delegate(FloatComplex c) { return Sqrt(c); });
		}
		#endregion

        #region Sum
        /// <summary>
        /// The element-wise sum of a vector of complex doubles.
        /// </summary>
        public static DoubleComplex Sum(DoubleComplexVector v)
        {
            // An empty vector returns 0 + 0j.
            DoubleComplex sum = new DoubleComplex(0.0);

            // Elements are accumulated left to right in a plain running sum, so rounding error
            // grows with Length.
            for (int i = 0; i < v.Length; i++)
                sum += v[i];

            return sum;
        }
        /// <summary>
        /// Element-wise sum of a vector of doubles.
        /// </summary>
        public static double Sum(DoubleVector v)
        {
            double sum = 0;

            for (int i = 0; i < v.Length; i++)
                sum += v[i];

            return sum;
        }

        /// <summary>
        /// Element-wise sum of a vector of floats.
        /// </summary>
        public static float Sum(FloatVector v)
        {
            // The running sum is kept in float, so adding many small values to a large total can
            // lose them entirely.
            float sum = 0;

            for (int i = 0; i < v.Length; i++)
                sum += v[i];

            return sum;
        }

        /// <summary>
        /// The element-wise sum of a vector of complex floats.
        /// </summary>
        public static FloatComplex Sum(FloatComplexVector v)
        {
            FloatComplex sum = new FloatComplex(0.0f);

            for (int i = 0; i < v.Length; i++)
                sum += v[i];

            return sum;
        }
        #endregion

		#region Tangent
		/// <summary>
		/// The tangent of a double.
		/// </summary>
		public static double Tan( double d )
		{
			return Math.Tan( d );
		}

		/// <summary>
		/// The tangent of a float.
		/// </summary>
		public static float Tan( float f )
		{
			return (float) Math.Tan( f );
		}

        /// <summary>
        /// The tangent of a Complex double
        /// </summary>
        public static DoubleComplex Tan(DoubleComplex c)
        {
            // This gives tan(z) = sin(z)/cos(z), and it is not finite where cos(z) is zero, for
            // example at z = pi/2 on the real axis.
            return Sin( c ) / Cos( c );
        }

        /// <summary>
        /// The tangent of a Complex float.
        /// </summary>
        public static FloatComplex Tan(FloatComplex c)
        {
            DoubleComplex c1 = new DoubleComplex( c );

            // Sin and Cos are evaluated in double before their quotient is narrowed.
            return new FloatComplex( Sin( c1 ) / Cos( c1 ) );
        }

		/// <summary>
		/// Element-wise tangent of a vector of doubles.
		/// </summary>
        public static DoubleVector Tan(DoubleVector v)
		{
			return v.ApplyMath( delegate(double c) { return Tan( c ); } );
		}

		/// <summary>
		/// Element-wise tangent of a vector of floats.
		/// </summary>
		public static FloatVector Tan( FloatVector v )
		{
			return v.ApplyMath( delegate(float c) { return Tan( c ); } );
		}

		/// <summary>
		/// Element-wise tangent of a vector of complex doubles.
		/// </summary>
        public static DoubleComplexVector Tan(DoubleComplexVector v)
		{
            return v.ApplyMath(delegate(DoubleComplex c) { return Tan(c); });
		}

		/// <summary>
		/// Element-wise tangent of a vector of complex floats.
		/// </summary>
        public static FloatComplexVector Tan(FloatComplexVector v)
		{
            return v.ApplyMath(delegate(FloatComplex c) { return Tan(c); });
		}
		#endregion

		#region Hyperbolic Tangent

		/// <summary>
		/// The hyperbolic tangent of a double.
		/// </summary>
		public static double Tanh( double d )
		{
			return Math.Tanh( d );
		}

		/// <summary>
		/// The hyperbolic tangent of a float.
		/// </summary>
		public static float Tanh( float f )
		{
			return (float) Math.Tanh( f );
		}

        /// <summary>
        /// The hyperbolic tangent of a Complex double
        /// </summary>
        public static DoubleComplex Tanh(DoubleComplex c)
		{
            // For large |Re z|, both Sinh and Cosh overflow to infinity, and the quotient can
            // become NaN instead of approaching plus or minus 1.
            return Sinh( c ) / Cosh( c );
		}

        /// <summary>
        /// The hyperbolic tangent of a Complex float.
        /// </summary>
        public static FloatComplex Tanh(FloatComplex c)
		{
            DoubleComplex c1 = new DoubleComplex( c );

            return new FloatComplex( Sinh( c1 ) / Cosh( c1 ) );
		}

		/// <summary>
		/// Element-wise hyperbolic tangent of a vector of doubles.
		/// </summary>
        public static DoubleVector Tanh(DoubleVector v)
		{
			return v.ApplyMath( delegate(double c) { return Tanh( c ); } );
		}

		/// <summary>
		/// Element-wise hyperbolic tangent of a vector of floats.
		/// </summary>
		public static FloatVector Tanh( FloatVector v )
		{
			return v.ApplyMath( delegate(float c) { return Tanh( c ); } );
		}

		/// <summary>
		/// Element-wise hyperbolic tangent of a vector of complex doubles.
		/// </summary>
        public static DoubleComplexVector Tanh(DoubleComplexVector v)
		{
            return v.ApplyMath(delegate(DoubleComplex c) { return Tanh(c); });
		}

		/// <summary>
		/// Element-wise hyperbolic tangent of a vector of complex floats.
		/// </summary>
        public static FloatComplexVector Tanh(FloatComplexVector v)
		{
            return v.ApplyMath(delegate(FloatComplex c) { return Tanh(c); });
		}
		#endregion

		#region Real and Imaginary Extraction
		/// <summary>
		/// Gets the real part of each element of a vector of complex.
		/// </summary>
        public static DoubleVector Real(DoubleComplexVector v)
		{
            // The result is a real vector of the same length that holds only the real components.
            return v.ApplyMath(delegate(DoubleComplex c) { return c.Real; });
		}

		/// <summary>
		/// Gets the imaginary part of each element of a vector of complex.
		/// </summary>
        public static DoubleVector Imag(DoubleComplexVector v)
		{
            return v.ApplyMath(delegate(DoubleComplex c) { return c.Imag; });
		}

		/// <summary>
		/// Gets the real part of each element of a vector of complex.
		/// </summary>
		public static FloatVector Real( FloatComplexVector v )
		{
			return v.ApplyMath( delegate(FloatComplex c) { return c.Real; } );
		}

		/// <summary>
		/// Gets the imaginary part of each element of a vector of complex.
		/// </summary>
		public static FloatVector Imag( FloatComplexVector v )
		{
			return v.ApplyMath( delegate(FloatComplex c) { return c.Imag; } );
		}
		#endregion
	}
}
