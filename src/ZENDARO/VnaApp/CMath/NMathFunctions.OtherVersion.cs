using System;

namespace ZENDARO.VnaApp.CMath
{

    /// <summary>
    /// Provides NMath functions
    /// </summary>
    public class NMathFunctions
    {
        /// <summary>
        /// See <see cref="NMathFunctions.Abs(DoubleVector)"/>.
        /// </summary>
        /// <param name="d">A double.</param>
        /// <returns>The absolute value of the argument.</returns>
        public static double Abs(double d)
        {
            // Math.Abs on double returns a non-negative value, and NaN stays NaN.
            return Math.Abs(d);
        }

        /// <summary>
        /// See <see cref="NMathFunctions.Abs(FloatVector)"/>.
        /// </summary>
        /// <param name="f">A float.</param>
        /// <returns>The absolute value of the argument.</returns>
        public static float Abs(float f)
        {
            // Uses the float overload of Math.Abs, so no widening happens.
            return Math.Abs(f);
        }

        /// <summary>
        /// See <see cref="NMathFunctions.Abs(DoubleComplexVector)"/>.
        /// </summary>
        /// <param name="c">A DoubleComplex.</param>
        /// <returns>The absolute value of the argument.</returns>
        public static double Abs(DoubleComplex c)
        {
            // The magnitude comes from DoubleComplex.Norm, so the complex Abs returns a real
            // value, not a complex one.
            return DoubleComplex.Norm(c);
        }

        /// <summary>
        /// See <see cref="NMathFunctions.Abs(FloatComplexVector)"/>.
        /// </summary>
        /// <param name="c">A FloatComplex.</param>
        /// <returns>The absolute value of the argument.</returns>
        public static float Abs(FloatComplex c)
        {
            // Returns a float magnitude via FloatComplex.Norm.
            return FloatComplex.Norm(c);
        }

        /// <summary>
        /// Returns the absolute value of a vector, element by element.
        /// </summary>
        /// <param name="v">A DoubleVector.</param>
        /// <returns>A DoubleVector of absolute values.</returns>
        public static DoubleVector Abs(DoubleVector v)
        {
            return v.ApplyMath((double c) => Abs(c));
        }

        /// <summary>
        /// Returns the absolute value of a vector, element by element.
        /// </summary>
        /// <param name="v">A FloatVector.</param>
        /// <returns>A FloatVector of absolute values.</returns>
        public static FloatVector Abs(FloatVector v)
        {
            return v.ApplyMath((float c) => Abs(c));
        }

        /// <summary>
        /// Returns the absolute value of a vector, element by element.
        /// </summary>
        /// <param name="v">A DoubleComplexVector.</param>
        /// <returns>A DoubleVector of absolute values.</returns>
        public static DoubleVector Abs(DoubleComplexVector v)
        {
            // Complex in, real out: the vector overload maps each element to its magnitude and
            // returns a DoubleVector.
            return v.ApplyMath((DoubleComplex c) => Abs(c));
        }

        /// <summary>
        /// Returns the absolute value of a vector, element by element.
        /// </summary>
        /// <param name="v">A FloatComplexVector.</param>
        /// <returns>A FloatVector of absolute values.</returns>
        public static FloatVector Abs(FloatComplexVector v)
        {
            // Complex in, real out: each element maps to its float magnitude.
            return v.ApplyMath((FloatComplex c) => Abs(c));
        }

        /// <summary>
        /// See <see cref="NMathFunctions.Acos(DoubleVector)"/>.
        /// </summary>
        /// <param name="d">A double.</param>
        /// <returns>The double arc cosine of the position.</returns>
        public static double Acos(double d)
        {
            // Math.Acos returns NaN for inputs outside [-1, 1] and does not throw. The result lies
            // in [0, pi].
            return Math.Acos(d);
        }

        /// <summary>
        /// See <see cref="NMathFunctions.Acos(DoubleVector)"/>.
        /// </summary>
        /// <param name="f">A float.</param>
        /// <returns>The float arc cosine of the position.</returns>
        public static float Acos(float f)
        {
            // Computed in double and narrowed, so NaN for inputs outside [-1, 1] carries through
            // to the float result.
            return (float)Math.Acos(f);
        }

        /// <summary>
        /// Returns the arc cosine of a vector, element by element.
        /// </summary>
        /// <param name="v">A DoubleVector.</param>
        /// <returns>A DoubleVector of arc cosines.</returns>
        public static DoubleVector Acos(DoubleVector v)
        {
            return v.ApplyMath((double c) => Acos(c));
        }

        /// <summary>
        /// Returns the arc cosine of a vector, element by element.
        /// </summary>
        /// <param name="v">A FloatVector.</param>
        /// <returns>A FloatVector of arc cosines.</returns>
        public static FloatVector Acos(FloatVector v)
        {
            return v.ApplyMath((float c) => Acos(c));
        }

        /// <summary>
        /// Returns the logical AND of two logicals.
        /// </summary>
        /// <param name="b1">A bool.</param>
        /// <param name="b2">A bool.</param>
        /// <returns>The logical AND of the two arguments.</returns>
        public static bool And(bool b1, bool b2)
        {
            // Short-circuits, although both operands are plain values, so the result equals b1 &
            // b2.
            return b1 && b2;
        }

        /// <summary>
        /// See <see cref="NMathFunctions.Arg(DoubleComplexVector)"/>.
        /// </summary>
        /// <param name="c">A DoubleComplex.</param>
        /// <returns>The argument of the position.</returns>
        public static double Arg(DoubleComplex c)
        {
            // The angle comes directly from DoubleComplex.Arg. Log and Sqrt also depend on this
            // angle.
            return DoubleComplex.Arg(c);
        }

        /// <summary>
        /// See <see cref="NMathFunctions.Arg(FloatComplexVector)"/>.
        /// </summary>
        /// <param name="c">A FloatComplex.</param>
        /// <returns>The argument of the position.</returns>
        public static float Arg(FloatComplex c)
        {
            return FloatComplex.Arg(c);
        }

        /// <summary>
        /// Returns the argument of a vector, element by element.
        /// </summary>
        /// <param name="v">A DoubleComplexVector.</param>
        /// <returns>A DoubleVector of arguments.</returns>
        public static DoubleVector Arg(DoubleComplexVector v)
        {
            // The complex-to-real mapping returns one angle for each element.
            return v.ApplyMath((DoubleComplex c) => Arg(c));
        }

        /// <summary>
        /// Returns the argument of a vector, element by element.
        /// </summary>
        /// <param name="v">A FloatComplexVector.</param>
        /// <returns>A FloatVector of arguments.</returns>
        public static FloatVector Arg(FloatComplexVector v)
        {
            // Returns one float angle for each element.
            return v.ApplyMath((FloatComplex c) => Arg(c));
        }

        /// <summary>
        /// See <see cref="NMathFunctions.Asin(DoubleVector)"/>.
        /// </summary>
        /// <param name="d">A double.</param>
        /// <returns>The double arc sine of the position.</returns>
        public static double Asin(double d)
        {
            // Math.Asin returns NaN outside [-1, 1]. The result lies in [-pi/2, pi/2].
            return Math.Asin(d);
        }

        /// <summary>
        /// See <see cref="NMathFunctions.Asin(DoubleVector)"/>.
        /// </summary>
        /// <param name="f">A float.</param>
        /// <returns>The float arc sine of the position.</returns>
        public static float Asin(float f)
        {
            // The float is widened, the arc sine is computed in double, and the result narrows to
            // float.
            return (float)Math.Asin(f);
        }

        /// <summary>
        /// Returns the arc sine of a vector, element by element.
        /// </summary>
        /// <param name="v">A DoubleVector.</param>
        /// <returns>A DoubleVector of arc sines.</returns>
        public static DoubleVector Asin(DoubleVector v)
        {
            return v.ApplyMath((double c) => Asin(c));
        }

        /// <summary>
        /// Returns the arc sine of a vector, element by element.
        /// </summary>
        /// <param name="v">A FloatVector.</param>
        /// <returns>A FloatVector of arc sines.</returns>
        public static FloatVector Asin(FloatVector v)
        {
            return v.ApplyMath((float c) => Asin(c));
        }

        /// <summary>
        /// See <see cref="NMathFunctions.Atan(DoubleVector)"/>.
        /// </summary>
        /// <param name="d">A double.</param>
        /// <returns>The double arc tangent of the position.</returns>
        public static double Atan(double d)
        {
            // Math.Atan accepts any real number and returns a value in (-pi/2, pi/2).
            return Math.Atan(d);
        }

        /// <summary>
        /// See <see cref="NMathFunctions.Atan(FloatVector)"/>.
        /// </summary>
        /// <param name="f">A float.</param>
        /// <returns>The float arc tangent of the position.</returns>
        public static float Atan(float f)
        {
            // Computed in double and narrowed to float.
            return (float)Math.Atan(f);
        }

        /// <summary>
        /// Returns the arc tangent of a vector, element by element.
        /// </summary>
        /// <param name="v">A DoubleVector.</param>
        /// <returns>A DoubleVector of arc tangents.</returns>
        public static DoubleVector Atan(DoubleVector v)
        {
            return v.ApplyMath((double c) => Atan(c));
        }

        /// <summary>
        /// Returns the arc tangent of a vector, element by element.
        /// </summary>
        /// <param name="v">A FloatVector.</param>
        /// <returns>A FloatVector of arc tangents.</returns>
        public static FloatVector Atan(FloatVector v)
        {
            return v.ApplyMath((float c) => Atan(c));
        }

        /// <summary>
        /// See <see cref="NMathFunctions.Atan2(DoubleVector,DoubleVector)"/>.
        /// </summary>
        /// <param name="d">A double.</param>
        /// <param name="e">A double.</param>
        /// <returns>The double arc tangent of the position.</returns>
        public static double Atan2(double d, double e)
        {
            // The first argument is the y component and the second is the x component, as
            // Math.Atan2 expects. The result lies in [-pi, pi], so all four quadrants are told
            // apart. For (1, -1) the result is about 2.356.
            return Math.Atan2(d, e);
        }

        /// <summary>
        /// See <see cref="NMathFunctions.Atan2(FloatVector,FloatVector)"/>.
        /// </summary>
        /// <param name="f">A float.</param>
        /// <param name="g">A float.</param>
        /// <returns>The float arc tangent of the position.</returns>
        public static float Atan2(float f, float g)
        {
            // Both floats widen to double for Math.Atan2, and the angle narrows back to float.
            return (float)Math.Atan2(f, g);
        }

        /// <summary>
        /// Returns the arc tangent of two vector, element by element.
        /// </summary>
        /// <param name="v">The first DoubleVector.</param>
        /// <param name="w">The second DoubleVector.</param>
        /// <returns>A DoubleVector of arc tangents.</returns>
        public static DoubleVector Atan2(DoubleVector v, DoubleVector w)
        {
            // Each element of v is the y component and the element of w at the same position is
            // the x component. Swapping the two vectors changes the result.
            return v.ApplyMath((double c, double t) => Atan2(c, t),w);
        }

        /// <summary>
        /// Returns the arc tangent of two vector, element by element.
        /// </summary>
        /// <param name="v">The first FloatVector.</param>
        /// <param name="w">The second FloatVector.</param>
        /// <returns>A FloatVector of arc tangents.</returns>
        public static FloatVector Atan2(FloatVector v, FloatVector w)
        {
            // Same element pairing as the double overload: elements of v give y and elements of w
            // give x.
            return v.ApplyMath((float c, float t) => Atan2(c, t),w);
        }

        /// <summary>
        /// See <see cref="NMathFunctions.Ceil(DoubleVector)"/>.
        /// </summary>
        /// <param name="d">A double.</param>
        /// <returns>The double ceil of the position.</returns>
        public static double Ceil(double d)
        {
            // Math.Ceiling rounds toward positive infinity, so -1.5 gives -1 and 1.2 gives 2.
            return Math.Ceiling(d);
        }
                             
        /// <summary>
        /// See <see cref="NMathFunctions.Ceil(FloatVector)"/>.
        /// </summary>
        /// <param name="f">A float.</param>
        /// <returns>The float ceil of the position.</returns>
        public static float Ceil(float f)
        {
            // The float widens to double for Math.Ceiling. The result narrows back without change,
            // because whole float values stay whole.
            return (float)Math.Ceiling(f);
        }

        /// <summary>
        /// Returns the ceil of a vector, element by element.
        /// </summary>
        /// <param name="v">A DoubleVector.</param>
        /// <returns>A DoubleVector of ceils.</returns>
        public static DoubleVector Ceil(DoubleVector v)
        {
            return v.ApplyMath((double c) => Ceil(c));
        }

        /// <summary>
        /// Returns the ceil of a vector, element by element.
        /// </summary>
        /// <param name="v">A FloatVector.</param>
        /// <returns>A FloatVector of ceils.</returns>
        public static FloatVector Ceil(FloatVector v)
        {
            return v.ApplyMath((float c) => Ceil(c));
        }

        /// <summary>
        /// See <see cref="NMathFunctions.Cos(DoubleVector)"/>.
        /// </summary>
        /// <param name="d">A double.</param>
        /// <returns>The double cosine of the position.</returns>
        public static double Cos(double d)
        {
            // Math.Cos takes radians.
            return Math.Cos(d);
        }

        /// <summary>
        /// See <see cref="NMathFunctions.Cos(DoubleVector)"/>.
        /// </summary>
        /// <param name="f">A float.</param>
        /// <returns>The float cosine of the position.</returns>
        public static float Cos(float f)
        {
            // The angle is in radians and is computed in double before narrowing.
            return (float)Math.Cos(f);
        }

        /// <summary>
        /// See <see cref="NMathFunctions.Cos(DoubleComplexVector)"/>.
        /// </summary>
        /// <param name="c">A DoubleComplex.</param>
        /// <returns>The double cosine of the position.</returns>
        public static DoubleComplex Cos(DoubleComplex c)
        {
            // Builds cos from exponentials: cos z = (e^(iz) + e^(-iz)) / 2. For real z the
            // imaginary parts cancel, for example z = 0 gives (1 + 1) / 2 = 1.
            DoubleComplex i = new DoubleComplex(0.0, 1.0);
            return (Exp(i * c) + Exp(-i * c)) / 2.0;
        }

        /// <summary>
        /// See <see cref="NMathFunctions.Cos(FloatComplexVector)"/>.
        /// </summary>
        /// <param name="c">A FloatComplex.</param>
        /// <returns>The float cosine of the position.</returns>
        public static FloatComplex Cos(FloatComplex c)
        {
            // The float input widens to DoubleComplex so the exponentials are computed in double.
            // The result narrows back only at the return.
            DoubleComplex i = new DoubleComplex(0.0, 1.0);
            DoubleComplex d = new DoubleComplex(c);
            return new FloatComplex((Exp(i * d) + Exp(-i * d)) / 2);
        }

        /// <summary>
        /// Returns the cosine of a vector, element by element.
        /// </summary>
        /// <param name="v">A DoubleVector.</param>
        /// <returns>A DoubleVector of cosines.</returns>
        public static DoubleVector Cos(DoubleVector v)
        {
            return v.ApplyMath((double c) => Cos(c));
        }

        /// <summary>
        /// Returns the cosine of a vector, element by element.
        /// </summary>
        /// <param name="v">A FloatVector.</param>
        /// <returns>A FloatVector of cosines.</returns>
        public static FloatVector Cos(FloatVector v)
        {
            return v.ApplyMath((float c) => Cos(c));
        }

        /// <summary>
        /// Returns the cosine of a vector, element by element.
        /// </summary>
        /// <param name="v">A DoubleComplexVector.</param>
        /// <returns>A DoubleComplexVector of cosines.</returns>
        public static DoubleComplexVector Cos(DoubleComplexVector v)
        {
            return v.ApplyMath((DoubleComplex c) => Cos(c));
        }

        /// <summary>
        /// Returns the cosine of a vector, element by element.
        /// </summary>
        /// <param name="v">A FloatComplexVector.</param>
        /// <returns>A FloatComplexVector of cosines.</returns>
        public static FloatComplexVector Cos(FloatComplexVector v)
        {
            return v.ApplyMath((FloatComplex c) => Cos(c));
        }

        /// <summary>
        /// See <see cref="NMathFunctions.Cosh(DoubleVector)"/>.
        /// </summary>
        /// <param name="d">A double.</param>
        /// <returns>The double hyperbolic cosine of the position.</returns>
        public static double Cosh(double d)
        {
            // Math.Cosh grows quickly and reaches positive infinity for large arguments.
            return Math.Cosh(d);
        }

        /// <summary>
        /// See <see cref="NMathFunctions.Cosh(DoubleVector)"/>.
        /// </summary>
        /// <param name="f">A float.</param>
        /// <returns>The float hyperbolic cosine of the position.</returns>
        public static float Cosh(float f)
        {
            // Computed in double and narrowed. Values beyond the float range become infinity in
            // the cast.
            return (float)Math.Cosh(f);
        }

        /// <summary>
        /// See <see cref="NMathFunctions.Cosh(DoubleComplexVector)"/>.
        /// </summary>
        /// <param name="c">A DoubleComplex.</param>
        /// <returns>The double hyperbolic cosine of the position.</returns>
        public static DoubleComplex Cosh(DoubleComplex c)
        {
            // Uses cosh z = (e^z + e^-z) / 2. For z = 0 this gives (1 + 1) / 2 = 1.
            return (Exp(c) + Exp(-c)) / 2;
        }

        /// <summary>
        /// See <see cref="NMathFunctions.Cosh(FloatComplexVector)"/>.
        /// </summary>
        /// <param name="c">A FloatComplex.</param>
        /// <returns>The float hyperbolic cosine of the position.</returns>
        public static FloatComplex Cosh(FloatComplex c)
        {
            // Widens to double before the two exponentials and narrows the final sum to
            // FloatComplex.
            DoubleComplex d = new DoubleComplex(c);
            return new FloatComplex((Exp(d) + Exp(-d)) / 2.0);
        }

        /// <summary>
        /// Returns the hyperbolic cosine of a vector, element by element.
        /// </summary>
        /// <param name="v">A DoubleVector.</param>
        /// <returns>A DoubleVector of cosines.</returns>
        public static DoubleVector Cosh(DoubleVector v)
        {
            return v.ApplyMath((double c) => Cosh(c));
        }

        /// <summary>
        /// Returns the hyperbolic cosine of a vector, element by element.
        /// </summary>
        /// <param name="v">A FloatVector.</param>
        /// <returns>A FloatVector of cosines.</returns>
        public static FloatVector Cosh(FloatVector v)
        {
            return v.ApplyMath((float c) => Cosh(c));
        }

        /// <summary>
        /// Returns the hyperbolic cosine of a vector, element by element.
        /// </summary>
        /// <param name="v">A DoubleComplexVector.</param>
        /// <returns>A DoubleComplexVector of cosines.</returns>
        public static DoubleComplexVector Cosh(DoubleComplexVector v)
        {
            return v.ApplyMath((DoubleComplex c) =>  Cosh(c));
        }

        /// <summary>
        /// Returns the hyperbolic cosine of a vector, element by element.
        /// </summary>
        /// <param name="v">A FloatComplexVector.</param>
        /// <returns>A FloatComplexVector of cosines.</returns>
        public static FloatComplexVector Cosh(FloatComplexVector v)
        {
            return v.ApplyMath((FloatComplex c) => Cosh(c));
        }

        /// <summary>
        /// See <see cref="NMathFunctions.Exp(DoubleVector)"/>.
        /// </summary>
        /// <param name="d">A double.</param>
        /// <returns>The exponential of the position.</returns>
        public static double Exp(double d)
        {
            // Math.Exp gives positive infinity for large arguments and 0 for very negative ones.
            return Math.Exp(d);
        }

        /// <summary>
        /// See <see cref="NMathFunctions.Exp(FloatVector)"/>.
        /// </summary>
        /// <param name="f">A float.</param>
        /// <returns>The exponential of the position.</returns>
        public static float Exp(float f)
        {
            // Computed in double and narrowed. Results beyond the float range become infinity.
            return (float)Math.Exp(f);
        }

        /// <summary>
        /// See <see cref="NMathFunctions.Exp(DoubleComplexVector)"/>.
        /// </summary>
        /// <param name="c">A DoubleComplex.</param>
        /// <returns>The double exponential of the position.</returns>
        public static DoubleComplex Exp(DoubleComplex c)
        {
            // Uses e^(a+ib) = e^a * (cos b + i sin b). For 0 + i*pi the result is about -1 + 0i;
            // the imaginary part is a tiny non-zero value, not exactly zero. Exp(c.Real) is
            // computed twice, once for each part.
            return new DoubleComplex(Exp(c.Real)*Cos(c.Imag), Exp(c.Real)*Sin(c.Imag));
        }

        /// <summary>
        /// See <see cref="NMathFunctions.Exp(FloatComplexVector)"/>.
        /// </summary>
        /// <param name="c">A FloatComplex.</param>
        /// <returns>The float exponential of the position.</returns>
        public static FloatComplex Exp(FloatComplex c)
        {
            // The parts are widened to double so the double Exp, Cos and Sin overloads are chosen.
            // The FloatComplex constructor then takes the two double results.
            return new FloatComplex(Exp((double)c.Real) * Cos((double)c.Imag), Exp((double)c.Real) * Sin((double)c.Imag));
        }

        /// <summary>
        /// Returns the exponential of a vector, element by element.
        /// </summary>
        /// <param name="v">A DoubleVector.</param>
        /// <returns>A DoubleVector of exponentials.</returns>
        public static DoubleVector Exp(DoubleVector v)
        {
            return v.ApplyMath((double c) => Exp(c));
        }

        /// <summary>
        /// Returns the exponential of a vector, element by element.
        /// </summary>
        /// <param name="v">A FloatVector.</param>
        /// <returns>A FloatVector of exponentials.</returns>
        public static FloatVector Exp(FloatVector v)
        {
            return v.ApplyMath((float c) => Exp(c));
        }

        /// <summary>
        /// Returns the exponential of a vector, element by element.
        /// </summary>
        /// <param name="v">A DoubleComplexVector.</param>
        /// <returns>A DoubleComplexVector of exponentials.</returns>
        public static DoubleComplexVector Exp(DoubleComplexVector v)
        {
            return v.ApplyMath((DoubleComplex c) => Exp(c));
        }

        /// <summary>
        /// Returns the exponential of a vector, element by element.
        /// </summary>
        /// <param name="v">A FloatComplexVector.</param>
        /// <returns>A FloatComplexVector of exponentials.</returns>
        public static FloatComplexVector Exp(FloatComplexVector v)
        {
            return v.ApplyMath((FloatComplex c) => Exp(c));
        }

        /// <summary>
        /// See <see cref="NMathFunctions.Floor(DoubleVector)"/>.
        /// </summary>
        /// <param name="d">A double.</param>
        /// <returns>The floor of the position.</returns>
        public static double Floor(double d)
        {
            // Math.Floor rounds toward negative infinity, so -1.5 gives -2.
            return Math.Floor(d);
        }

        /// <summary>
        /// See <see cref="NMathFunctions.Floor(FloatVector)"/>.
        /// </summary>
        /// <param name="f">A float.</param>
        /// <returns>The floor of the position.</returns>
        public static float Floor(float f)
        {
            // Widened for Math.Floor, and the result narrows back to float.
            return (float) Math.Floor(f);
        }

        /// <summary>
        /// Returns the floor of a vector, element by element.
        /// </summary>
        /// <param name="v">A DoubleVector.</param>
        /// <returns>A DoubleVector of floors.</returns>
        public static DoubleVector Floor(DoubleVector v)
        {
            // Calls Math.Floor directly rather than the scalar Floor overload. Both give the same
            // values.
            return v.ApplyMath((double c) => Math.Floor(c));
        }

        /// <summary>
        /// Returns the floor of a vector, element by element.
        /// </summary>
        /// <param name="v">A FLoatVector.</param>
        /// <returns>A FloatVector of floors.</returns>
        public static FloatVector Floor(FloatVector v)
        {
            // Computes the floor in double and casts each element back to float.
            return v.ApplyMath((float c) => (float) Math.Floor(c));
        }

        /// <summary>
        /// See <see cref="NMathFunctions.Log(DoubleVector)"/>.
        /// </summary>
        /// <param name="d">A double.</param>
        /// <returns>The double natural logarithm of the position.</returns>
        public static double Log(double d)
        {
            // Math.Log returns negative infinity for 0 and NaN for negative input. It does not
            // throw.
            return Math.Log(d);
        }

        /// <summary>
        /// See <see cref="NMathFunctions.Log(FloatVector)"/>.
        /// </summary>
        /// <param name="f">A float.</param>
        /// <returns>The float natural logarithm of the position.</returns>
        public static float Log(float f)
        {
            // The log is computed in double and narrowed, so negative infinity and NaN carry
            // through to the float result.
            return (float)Math.Log(f);
        }

        /// <summary>
        /// See <see cref="NMathFunctions.Log(DoubleComplexVector)"/>.
        /// </summary>
        /// <param name="c">A DoubleComplex.</param>
        /// <returns>The double natural logarithm of the position.</returns>
        public static DoubleComplex Log(DoubleComplex c)
        {
            // The complex natural log is ln|c| + i*arg(c). For c = e + 0i this gives 1 + i*Arg(c).
            // For c = 0, Math.Log(0) gives negative infinity for the real part.
            double re = Log(Abs(c));
            double im = Arg(c);
            return new DoubleComplex(re, im);
        }

        /// <summary>
        /// See <see cref="NMathFunctions.Log(FloatComplexVector)"/>.
        /// </summary>
        /// <param name="c">A FloatComplex.</param>
        /// <returns>The float natural logarithm of the position.</returns>
        public static FloatComplex Log(FloatComplex c)
        {
            // The real part is computed in double from the float magnitude, and the imaginary part
            // is the float angle widened. Both go to the FloatComplex constructor that takes
            // doubles.
            double re = Log(Abs(c));
            double im = Arg(c);
            return new FloatComplex(re, im);
        }

        /// <summary>
        /// Returns the natural logarithm of a vector, element by element.
        /// </summary>
        /// <param name="v">A DoubleVector.</param>
        /// <returns>A DoubleVector of natural logarithms.</returns>
        public static DoubleVector Log(DoubleVector v)
        {
            return v.ApplyMath((double c) => Log(c));
        }

        /// <summary>
        /// Returns the natural logarithm of a vector, element by element.
        /// </summary>
        /// <param name="v">A FLoatVector.</param>
        /// <returns>A FloatVector of natural logarithms.</returns>
        public static FloatVector Log(FloatVector v)
        {
            // The scalar call already returns float, so the cast here has no effect on the value.
            return v.ApplyMath((float c) => (float)Log(c));
        }

        /// <summary>
        /// Returns the natural logarithm of a vector, element by element.
        /// </summary>
        /// <param name="v">A DoubleComplexVector.</param>
        /// <returns>A DoubleComplexVector of natural logarithms.</returns>
        public static DoubleComplexVector Log(DoubleComplexVector v)
        {
            return v.ApplyMath((DoubleComplex c) => Log(c));
        }

        /// <summary>
        /// Returns the natural logarithm of a vector, element by element.
        /// </summary>
        /// <param name="v">A FloatComplexVector.</param>
        /// <returns>A FloatComplexVector of natural logarithms.</returns>
        public static FloatComplexVector Log(FloatComplexVector v)
        {
            return v.ApplyMath((FloatComplex c) => Log(c));
        }

        /// <summary>
        /// See <see cref="NMathFunctions.Log10(DoubleVector)"/>.
        /// </summary>
        /// <param name="d">A double.</param>
        /// <returns>The double base-10 logarithm of the position.</returns>
        public static double Log10(double d)
        {
            // Math.Log10 gives 2 for 100, negative infinity for 0 and NaN for negative input.
            return Math.Log10(d);
        }

        /// <summary>
        /// See <see cref="NMathFunctions.Log10(FloatVector)"/>.
        /// </summary>
        /// <param name="f">A float.</param>
        /// <returns>The float base-10 logarithm of the position.</returns>
        public static float Log10(float f)
        {
            // Computed in double and narrowed to float.
            return (float)Math.Log10(f);
        }

        /// <summary>
        /// Returns the base-10 logarithm of a vector, element by element.
        /// </summary>
        /// <param name="v">A DoubleVector.</param>
        /// <returns>A DoubleVector of base-10 logarithms.</returns>
        public static DoubleVector Log10(DoubleVector v)
        {
            return v.ApplyMath((double c) => Log10(c));
        }

        /// <summary>
        /// Returns the base-10 logarithm of a vector, element by element.
        /// </summary>
        /// <param name="v">A FLoatVector.</param>
        /// <returns>A FloatVector of base-10 logarithms.</returns>
        public static FloatVector Log10(FloatVector v)
        {
            return v.ApplyMath((float c) => Log10(c));
        }

        /// <summary>
        /// Returns the logical complement of a logical.
        /// </summary>
        /// <param name="b">A bool.</param>
        /// <returns>The logical complement of the argument.</returns>
        public static bool Not(bool b)
        {
            return !b;
        }

        /// <summary>
        /// Returns the logical OR of two logicals.
        /// </summary>
        /// <param name="b1">A bool.</param>
        /// <param name="b2">A bool.</param>
        /// <returns>The logical OR of the two arguments.</returns>
        public static bool Or(bool b1, bool b2)
        {
            // Short-circuits, with the same result as b1 | b2 for plain values.
            return b1 || b2;
        }

        /// <summary>
        /// Raises a double to a specified power.
        /// </summary>
        /// <param name="d">A double.</param>
        /// <param name="e">A double.</param>
        /// <returns>The double position raised to the specified power.</returns>
        public static double Pow(double d, double e)
        {
            // Math.Pow returns NaN for a negative base with a non-integer exponent, for example
            // (-8)^(1/3). It does not return the real cube root.
            return Math.Pow(d, e);
        }

        /// <summary>
        /// Raises a float to a specified power.
        /// </summary>
        /// <param name="f">A float.</param>
        /// <param name="g">A float.</param>
        /// <returns>The float position raised to the specified power.</returns>
        public static float Pow(float f, float g)
        {
            // Both operands widen to double, and only the result narrows to float.
            return (float)Math.Pow(f, g);
        }

        /// <summary>
        /// Raises a DoubleComplex to a specified double power.
        /// </summary>
        /// <param name="c">A DoubleComplex.</param>
        /// <param name="n">A double scalar.</param>
        /// <returns>The double position raised to the specified power.</returns>
        public static DoubleComplex Pow(DoubleComplex c, double n)
        {
            // Computes c^n as e^(n * log c). The angle of the result therefore comes from Arg(c),
            // and the result is one particular root, not all of them.
            return Exp(new DoubleComplex(n)*Log(c));
        }

        /// <summary>
        /// Raises a DoubleComplex to a specified DoubleComplex power.
        /// </summary>
        /// <param name="c">A DoubleComplex.</param>
        /// <param name="n">A DoubleComplex scalar.</param>
        /// <returns>The double position raised to the specified power.</returns>
        public static DoubleComplex Pow(DoubleComplex c, DoubleComplex n)
        {
            // Same e^(n * log c) form with a complex exponent. If c is zero, Log gives a real part
            // of negative infinity, so the result depends on how Exp handles infinity.
            return Exp(n * Log(c));
        }

        /// <summary>
        /// Raises a DoubleComplex to a specified integer power.
        /// </summary>
        /// <param name="c">A DoubleComplex.</param>
        /// <param name="n">An int scalar.</param>
        /// <returns>The DoubleComplex raised to the specified power.</returns>
        public static DoubleComplex Pow(DoubleComplex c, int n)
        {
            // Any number to the power 0 returns exactly 1 here, including a zero base, so 0^0
            // gives 1 rather than going through Exp and Log.
            if (n == 0) return new DoubleComplex(1.0);
            DoubleComplex res = c;
            // Uses repeated multiplication, |n| - 1 products. For n = 3 the loop runs with i = 3
            // and 2, giving c*c*c. Math.Abs throws OverflowException for int.MinValue, so that
            // exponent cannot be used.
            for (int i = Math.Abs(n); i > 1; i--)
                res *= c;

            // A negative exponent reuses the positive power and inverts it at the end. For n = -2,
            // res is c*c and the result is 1/(c*c).
            if (n < 0)
                return 1.0/res;
            else
                return res;
        }
      
        /// <summary>
        /// Raises a FloatComplex to a specified float power.
        /// </summary>
        /// <param name="c">A FloatComplex.</param>
        /// <param name="n">A float scalar.</param>
        /// <returns>The float position raised to the specified power.</returns>
        public static FloatComplex Pow(FloatComplex c, float n)
        {
            DoubleComplex dc = new DoubleComplex(c);
            // The float exponent becomes a DoubleComplex with zero imaginary part. The whole
            // calculation runs in double, and only the final value narrows to FloatComplex.
            return new FloatComplex(Exp(new DoubleComplex(n)*Log(dc)));
        }

        /// <summary>
        /// Raises a FloatComplex to a specified FloatComplex power.
        /// </summary>
        /// <param name="c">A FloatComplex.</param>
        /// <param name="n">A FloatComplex scalar.</param>
        /// <returns>A FloatComplex raised to the specified power.</returns>
        public static FloatComplex Pow(FloatComplex c, FloatComplex n)
        {
            // Unlike the other FloatComplex overloads, this one calls the FloatComplex Log and Exp
            // directly and does not widen to DoubleComplex first.
            return Exp(n * Log(c));
        }

        /// <summary>
        /// Raises a FloatComplex to a specified integer power.
        /// </summary>
        /// <param name="c">A FloatComplex.</param>
        /// <param name="n">An int scalar.</param>
        /// <returns>The FloatComplex raised to the specified power.</returns>
        public static FloatComplex Pow(FloatComplex c, int n)
        {
            // Same rule as the double overload: the power 0 returns exactly 1, whatever the base.
            if (n == 0) return new FloatComplex(1.0f);
            // The product builds up in double precision and narrows to float only once, at the
            // end, so rounding does not pile up at float precision across the loop.
            DoubleComplex dc = new DoubleComplex(c);
            DoubleComplex res = dc;
            // For n = 4 the loop runs with i = 4, 3 and 2, giving three products and dc^4.
            // Math.Abs throws OverflowException for int.MinValue.
            for (int i = Math.Abs(n); i > 1; i--)
                res *= dc;
            // could overflow...
            if (n < 0)
                return new FloatComplex(1.0 / res);
            else
                return new FloatComplex(res);
        }

        /// <summary>
        /// Rounds to a specified number of digits.
        /// </summary>
        /// <param name="d">A double.</param>
        /// <param name="i">An int.</param>
        /// <returns>The double argument rounded to the specified number of digits.</returns>
        public static double Round(double d, int i)
        {
            // Math.Round rounds midpoints to even by default, so 2.5 to 0 digits gives 2 and 3.5
            // gives 4. The digit count must be in 0 to 15, or Math.Round throws
            // ArgumentOutOfRangeException.
            return Math.Round(d, i);
        }

        /// <summary>
        ///   Rounds to a specified number of digits.
        /// </summary>
        /// <param name="f">A float.</param>
        /// <param name="d">An int.</param>
        /// <returns>The float argument rounded to the specified number of digits.</returns>
        public static float Round(float f, int d)
        {
            // The float widens to double before rounding. Because the widened value is the exact
            // binary value of the float, a decimal midpoint may not round as written.
            return (float)Math.Round(f, d);
        }

        /// <summary>
        /// See <see cref="NMathFunctions.Sin(DoubleVector)"/>.
        /// </summary>
        /// <param name="d">A double.</param>
        /// <returns>The double sinine of the position.</returns>
        public static double Sin(double d)
        {
            // Math.Sin takes radians.
            return Math.Sin(d);
        }

        /// <summary>
        /// See <see cref="NMathFunctions.Sin(DoubleVector)"/>.
        /// </summary>
        /// <param name="f">A float.</param>
        /// <returns>The float sinine of the position.</returns>
        public static float Sin(float f)
        {
            // The angle is in radians and is computed in double before narrowing.
            return (float)Math.Sin(f);
        }

        /// <summary>
        /// See <see cref="NMathFunctions.Sin(DoubleComplexVector)"/>.
        /// </summary>
        /// <param name="c">A DoubleComplex.</param>
        /// <returns>The double sinine of the position.</returns>
        public static DoubleComplex Sin(DoubleComplex c)
        {
            // Uses sin z = (e^(iz) - e^(-iz)) / (2i). The divisor is the complex number 2i, not 2,
            // so the difference is rotated back onto the real axis for real z.
            DoubleComplex i = new DoubleComplex(0.0, 1.0);
            return (Exp(i * c) - Exp(-i * c)) / (2.0 * i);
        }

        /// <summary>
        /// See <see cref="NMathFunctions.Sin(FloatComplexVector)"/>.
        /// </summary>
        /// <param name="c">A FloatComplex.</param>
        /// <returns>The float sinine of the position.</returns>
        public static FloatComplex Sin(FloatComplex c)
        {
            // The calculation is done in DoubleComplex and narrowed once to FloatComplex.
            DoubleComplex i = new DoubleComplex(0.0, 1.0);
            DoubleComplex d = new DoubleComplex(c);
            return new FloatComplex((Exp(i * d) - Exp(-i * d)) / (2 * i));
        }

        /// <summary>
        /// Returns the sine of a vector, element by element.
        /// </summary>
        /// <param name="v">A DoubleVector.</param>
        /// <returns>A DoubleVector of sinines.</returns>
        public static DoubleVector Sin(DoubleVector v)
        {
            return v.ApplyMath((double c) => Sin(c));
        }

        /// <summary>
        /// Returns the sine of a vector, element by element.
        /// </summary>
        /// <param name="v">A FloatVector.</param>
        /// <returns>A FloatVector of sinines.</returns>
        public static FloatVector Sin(FloatVector v)
        {
            return v.ApplyMath((float c) => Sin(c));
        }

        /// <summary>
        /// Returns the sine of a vector, element by element.
        /// </summary>
        /// <param name="v">A DoubleComplexVector.</param>
        /// <returns>A DoubleComplexVector of sinines.</returns>
        public static DoubleComplexVector Sin(DoubleComplexVector v)
        {
            return v.ApplyMath((DoubleComplex c) => Sin(c));
        }

        /// <summary>
        /// Returns the sine of a vector, element by element.
        /// </summary>
        /// <param name="v">A FloatComplexVector.</param>
        /// <returns>A FloatComplexVector of sinines.</returns>
        public static FloatComplexVector Sin(FloatComplexVector v)
        {
            return v.ApplyMath((FloatComplex c) => Sin(c));
        }

        /// <summary>
        /// See <see cref="NMathFunctions.Sinh(DoubleVector)"/>.
        /// </summary>
        /// <param name="d">A double.</param>
        /// <returns>The double hyperbolic sinine of the position.</returns>
        public static double Sinh(double d)
        {
            // Math.Sinh keeps the sign of the argument, and its magnitude grows quickly.
            return Math.Sinh(d);
        }

        /// <summary>
        /// See <see cref="NMathFunctions.Sinh(DoubleVector)"/>.
        /// </summary>
        /// <param name="f">A float.</param>
        /// <returns>The float hyperbolic sinine of the position.</returns>
        public static float Sinh(float f)
        {
            // Computed in double and narrowed to float.
            return (float)Math.Sinh(f);
        }

        /// <summary>
        /// See <see cref="NMathFunctions.Sinh(DoubleComplexVector)"/>.
        /// </summary>
        /// <param name="c">A DoubleComplex.</param>
        /// <returns>The double hyperbolic sinine of the position.</returns>
        public static DoubleComplex Sinh(DoubleComplex c)
        {
            // Uses sinh z = (e^z - e^-z) / 2. For z = 0 the two exponentials are equal and the
            // result is 0.
            return (Exp(c) - Exp(-c)) / 2.0;
        }

        /// <summary>
        /// See <see cref="NMathFunctions.Sinh(FloatComplexVector)"/>.
        /// </summary>
        /// <param name="c">A FloatComplex.</param>
        /// <returns>The float hyperbolic sinine of the position.</returns>
        public static FloatComplex Sinh(FloatComplex c)
        {
            // Widened to double for the exponentials, then narrowed at the end.
            DoubleComplex d = new DoubleComplex(c);
            return new FloatComplex((Exp(d) - Exp(-d)) / 2.0);
        }

        /// <summary>
        /// Returns the hyperbolic sine of a vector, element by element.
        /// </summary>
        /// <param name="v">A DoubleVector.</param>
        /// <returns>A DoubleVector of hyperbolic sinines.</returns>
        public static DoubleVector Sinh(DoubleVector v)
        {
            return v.ApplyMath((double c) => Sinh(c));
        }

        /// <summary>
        /// Returns the hyperbolic sine of a vector, element by element.
        /// </summary>
        /// <param name="v">A FloatVector.</param>
        /// <returns>A FloatVector of hyperbolic sinines.</returns>
        public static FloatVector Sinh(FloatVector v)
        {
            return v.ApplyMath((float c) => Sinh(c));
        }

        /// <summary>
        /// Returns the hyperbolic sine of a vector, element by element.
        /// </summary>
        /// <param name="v">A DoubleComplexVector.</param>
        /// <returns>A DoubleComplexVector of hyperbolic sinines.</returns>
        public static DoubleComplexVector Sinh(DoubleComplexVector v)
        {
            return v.ApplyMath((DoubleComplex c) => Sinh(c));
        }

        /// <summary>
        /// Returns the hyperbolic sine of a vector, element by element.
        /// </summary>
        /// <param name="v">A FloatComplexVector.</param>
        /// <returns>A FloatComplexVector of hyperbolic sinines.</returns>
        public static FloatComplexVector Sinh(FloatComplexVector v)
        {
            return v.ApplyMath((FloatComplex c) => Sinh(c));
        }

        /// <summary>
        /// See <see cref="NMathFunctions.Sqrt(DoubleVector)"/>.
        /// </summary>
        /// <param name="d">A double.</param>
        /// <returns>The double square root of the position.</returns>
        public static double Sqrt(double d)
        {
            // Math.Sqrt returns NaN for negative input. Use the complex overload for the root of a
            // negative number.
            return Math.Sqrt(d);
        }

        /// <summary>
        /// See <see cref="NMathFunctions.Sqrt(FloatVector)"/>.
        /// </summary>
        /// <param name="f">A float.</param>
        /// <returns>The float square root of the position.</returns>
        public static float Sqrt(float f)
        {
            // Computed in double and narrowed. Negative input gives NaN.
            return (float)Math.Sqrt(f);
        }

        /// <summary>
        /// See <see cref="NMathFunctions.Sqrt(DoubleComplexVector)"/>.
        /// </summary>
        /// <param name="c">A DoubleComplex.</param>
        /// <returns>The double square root of the position.</returns>
        public static DoubleComplex Sqrt(DoubleComplex c)
        {
            // The square root halves the angle and takes the root of the magnitude. A magnitude of
            // 9 gives 3, and the angle from Arg is divided by 2.
            return DoubleComplex.FromPolar(Sqrt(DoubleComplex.Norm(c)), DoubleComplex.Arg(c) / 2.0);
        }

        /// <summary>
        /// See <see cref="NMathFunctions.Sqrt(FloatComplexVector)"/>.
        /// </summary>
        /// <param name="c">A FloatComplex.</param>
        /// <returns>The float square root of the position.</returns>
        public static FloatComplex Sqrt(FloatComplex c)
        {
            // Same polar form as the double overload, but the root of the magnitude is taken with
            // the float Sqrt overload.
            return FloatComplex.FromPolar(Sqrt(FloatComplex.Norm(c)), FloatComplex.Arg(c) / 2.0f);
        }

        /// <summary>
        /// Returns the square root of a vector, element by element.
        /// </summary>
        /// <param name="v">A DoubleVector.</param>
        /// <returns>A DoubleVector of square roots.</returns>
        public static DoubleVector Sqrt(DoubleVector v)
        {
            return v.ApplyMath((double c) => Sqrt(c));
        }

        /// <summary>
        /// Returns the square root of a vector, element by element.
        /// </summary>
        /// <param name="v">A FloatVector.</param>
        /// <returns>A FloatVector of square roots.</returns>

        public static FloatVector Sqrt(FloatVector v)
        {
            return v.ApplyMath((float c) => Sqrt(c));
        }

        /// <summary>
        /// Returns the square root of a vector, element by element.
        /// </summary>
        /// <param name="v">A DoubleComplexVector.</param>
        /// <returns>A DoubleComplexVector of square roots.</returns>
        public static DoubleComplexVector Sqrt(DoubleComplexVector v)
        {
            return v.ApplyMath((DoubleComplex c) => Sqrt(c));
        }

        /// <summary>
        /// Returns the square root of a vector, element by element.
        /// </summary>
        /// <param name="v">A FloatComplexVector.</param>
        /// <returns>A FloatComplexVector of square roots.</returns>
        public static FloatComplexVector Sqrt(FloatComplexVector v)
        {
            return v.ApplyMath((FloatComplex c) => Sqrt(c));
        }

        /// <summary>
        /// Adds all the elements of a DoubleComplexVector.
        /// </summary>
        /// <param name="v">A DoubleComplexVector.</param>
        /// <returns>The sum of the input elements.</returns>
        public static DoubleComplex Sum(DoubleComplexVector v)
        {
            // The sum starts at complex zero, so an empty vector gives 0 + 0i.
            DoubleComplex d = new DoubleComplex(0.0);
            for (int i = 0; i < v.Length; i++)
            {
                // Elements are added in index order. For [1+i, 2-i] the result is 3 + 0i.
                d += v[i];
            }
            return d;
        }

        /// <summary>
        /// Adds all the elements of a DoubleVector.
        /// </summary>
        /// <param name="v">A DoubleVector.</param>
        /// <returns>The sum of the input elements.</returns>
        public static double Sum(DoubleVector v)
        {
            // An empty vector gives 0.0.
            double d = 0.0;
            for (int i = 0; i < v.Length; i++)
            {
                // Adds from index 0 upward with no compensation. Large and small values mixed
                // together can lose the small ones to rounding.
                d += v[i];
            }
            return d;
        }

        /// <summary>
        /// Adds all the elements of a FloatVector.
        /// </summary>
        /// <param name="v">A FloatVector.</param>
        /// <returns>The sum of the input elements.</returns>
        public static float Sum(FloatVector v)
        {
            // An empty vector gives 0.
            float f = 0.0f;
            for (int i = 0; i < v.Length; i++)
            {
                // The sum accumulates in float, not in a wider type, so long vectors build up
                // float rounding error.
                f += v[i];
            }
            return f;
        }

        /// <summary>
        /// Adds all the elements of a FloatComplexVector.
        /// </summary>
        /// <param name="v">A FloatComplexVector.</param>
        /// <returns>The sum of the input elements.</returns>
        public static FloatComplex Sum(FloatComplexVector v)
        {
            // An empty vector gives complex zero.
            FloatComplex f = new FloatComplex(0.0f);
            for (int i = 0; i < v.Length; i++)
            {
                // The complex sum is accumulated at float precision, element by element.
                f += v[i];
            }
            return f;
        }

        /// <summary>
        /// See <see cref="NMathFunctions.Tan(DoubleVector)"/>.
        /// </summary>
        /// <param name="d">A double.</param>
        /// <returns>The double tangent of the position.</returns>
        public static double Tan(double d)
        {
            // Math.Tan takes radians. Near odd multiples of pi/2 the results are very large rather
            // than infinite.
            return Math.Tan(d);
        }

        /// <summary>
        /// See <see cref="NMathFunctions.Tan(FloatVector)"/>.
        /// </summary>
        /// <param name="f">A float.</param>
        /// <returns>The float tangent of the position.</returns>
        public static float Tan(float f)
        {
            // Computed in double and narrowed to float.
            return (float)Math.Tan(f);
        }

        /// <summary>
        /// See <see cref="NMathFunctions.Tan(DoubleComplexVector)"/>.
        /// </summary>
        /// <param name="c">A DoubleComplex.</param>
        /// <returns>The double tangent of the position.</returns>
        public static DoubleComplex Tan(DoubleComplex c)
        {
            // Computed as the quotient of the complex sine and cosine. Each of them calls Exp
            // twice, so one tangent takes four complex exponentials.
            return Sin(c) / Cos(c);
        }

        /// <summary>
        /// See <see cref="NMathFunctions.Tan(FloatComplexVector)"/>.
        /// </summary>
        /// <param name="c">A FloatComplex.</param>
        /// <returns>The float tangent of the position.</returns>
        public static FloatComplex Tan(FloatComplex c)
        {
            // Sin and Cos run on the double copy, and only the quotient narrows to float.
            DoubleComplex d = new DoubleComplex(c);
            return new FloatComplex(Sin(d) / Cos(d));
        }

        /// <summary>
        /// Returns the tangent of a vector, element by element.
        /// </summary>
        /// <param name="v">A DoubleVector.</param>
        /// <returns>A DoubleVector of tangents.</returns>
        public static DoubleVector Tan(DoubleVector v)
        {
            return v.ApplyMath((double c) => Tan(c));
        }

        /// <summary>
        /// Returns the tangent of a vector, element by element.
        /// </summary>
        /// <param name="v">A FloatVector.</param>
        /// <returns>A FloatVector of tangents.</returns>

        public static FloatVector Tan(FloatVector v)
        {
            return v.ApplyMath((float c) => Tan(c));
        }

        /// <summary>
        /// Returns the tangent of a vector, element by element.
        /// </summary>
        /// <param name="v">A DoubleComplexVector.</param>
        /// <returns>A DoubleComplexVector of tangents.</returns>
        public static DoubleComplexVector Tan(DoubleComplexVector v)
        {
            return v.ApplyMath((DoubleComplex c) => Tan(c));
        }

        /// <summary>
        /// Returns the tangent of a vector, element by element.
        /// </summary>
        /// <param name="v">A FloatComplexVector.</param>
        /// <returns>A FloatComplexVector of tangents.</returns>
        public static FloatComplexVector Tan(FloatComplexVector v)
        {
            return v.ApplyMath((FloatComplex c) => Tan(c));
        }

        /// <summary>
        /// See <see cref="NMathFunctions.Tanh(DoubleVector)"/>.
        /// </summary>
        /// <param name="d">A double.</param>
        /// <returns>The double hyperbolic tangent of the position.</returns>
        public static double Tanh(double d)
        {
            // Math.Tanh stays within [-1, 1] and reaches the bounds for large magnitudes.
            return Math.Tanh(d);
        }

        /// <summary>
        /// See <see cref="NMathFunctions.Tanh(FloatVector)"/>.
        /// </summary>
        /// <param name="f">A float.</param>
        /// <returns>The float hyperbolic tangent of the position.</returns>
        public static float Tanh(float f)
        {
            // Computed in double and narrowed to float.
            return (float)Math.Tanh(f);
        }

        /// <summary>
        /// See <see cref="NMathFunctions.Tanh(DoubleComplexVector)"/>.
        /// </summary>
        /// <param name="c">A DoubleComplex.</param>
        /// <returns>The double hyperbolic tangent of the position.</returns>
        public static DoubleComplex Tanh(DoubleComplex c)
        {
            // Quotient of the complex Sinh and Cosh, with four complex exponentials in all.
            return Sinh(c) / Cosh(c);
        }

        /// <summary>
        /// See <see cref="NMathFunctions.Tanh(FloatComplexVector)"/>.
        /// </summary>
        /// <param name="c">A FloatComplex.</param>
        /// <returns>The float hyperbolic tangent of the position.</returns>
        public static FloatComplex Tanh(FloatComplex c)
        {
            // The quotient is formed in double before it narrows to FloatComplex.
            DoubleComplex d = new DoubleComplex(c);
            return new FloatComplex(Sinh(d) / Cosh(d));
        }

        /// <summary>
        /// Returns the hyperbolic tangent of a vector, element by element.
        /// </summary>
        /// <param name="v">A DoubleVector.</param>
        /// <returns>A DoubleVector of hyperbolic tangents.</returns>
        public static DoubleVector Tanh(DoubleVector v)
        {
            return v.ApplyMath((double c) => Tanh(c));
        }

        /// <summary>
        /// Returns the hyperbolic tangent of a vector, element by element.
        /// </summary>
        /// <param name="v">A FloatVector.</param>
        /// <returns>A FloatVector of hyperbolic tangents.</returns>

        public static FloatVector Tanh(FloatVector v)
        {
            return v.ApplyMath((float c) => Tanh(c));
        }

        /// <summary>
        /// Returns the hyperbolic tangent of a vector, element by element.
        /// </summary>
        /// <param name="v">A DoubleComplexVector.</param>
        /// <returns>A DoubleComplexVector of hyperbolic tangents.</returns>
        public static DoubleComplexVector Tanh(DoubleComplexVector v)
        {
            return v.ApplyMath((DoubleComplex c) => Tanh(c));
        }

        /// <summary>
        /// Returns the hyperbolic tangent of a vector, element by element.
        /// </summary>
        /// <param name="v">A FloatComplexVector.</param>
        /// <returns>A FloatComplexVector of hyperbolic tangents.</returns>
        public static FloatComplexVector Tanh(FloatComplexVector v)
        {
            return v.ApplyMath((FloatComplex c) => Tanh(c));
        }

        /// <summary>
        /// Returns the real part of a DoubleComplexVector, element by element.
        /// </summary>
        /// <param name="v">A DoubleComplexVector.</param>
        /// <returns>A DoubleVector of real parts.</returns>
        public static DoubleVector Real(DoubleComplexVector v)
        {
            // Complex to real: keeps only the real part of each element, and the angle is lost.
            return v.ApplyMath((DoubleComplex c) => c.Real);
        }

        /// <summary>
        /// Returns the imaginary part of a DoubleComplexVector, element by element.
        /// </summary>
        /// <param name="v">A DoubleComplexVector.</param>
        /// <returns>A DoubleVector of imaginary parts.</returns>

        public static DoubleVector Imag(DoubleComplexVector v)
        {
            // Keeps only the imaginary part of each element, returned as a real vector.
            return v.ApplyMath((DoubleComplex c) => (c.Imag));
        }

        /// <summary>
        /// Returns the real part of a FloatComplexVector, element by element.
        /// </summary>
        /// <param name="v">A FloatComplexVector.</param>
        /// <returns>A FloatVector of real parts.</returns>
        public static FloatVector Real(FloatComplexVector v)
        {
            // Keeps the float real part of each element.
            return v.ApplyMath((FloatComplex c) => c.Real);
        }

        /// <summary>
        /// Returns the imaginary part of a FloatComplexVector, element by element.
        /// </summary>
        /// <param name="v">A FloatComplexVector.</param>
        /// <returns>A FloatVector of imaginary parts.</returns>
        public static FloatVector Imag(FloatComplexVector v)
        {
            // Keeps the float imaginary part of each element.
            return v.ApplyMath((FloatComplex c) => (c.Imag));
        }
    }
}
