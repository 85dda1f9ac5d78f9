/*
 * Holds a fixed-length array of DoubleComplex values and provides element-wise arithmetic against
 * a real scalar, a complex scalar or another vector. It also supports negation and implicit
 * widening from FloatComplexVector. Each operator returns a newly allocated vector, so operands
 * are left unchanged. Vector-vector operators go through the public ApplyMath overload, which
 * checks lengths first. Scalar operators go through the private Math overloads, called on the
 * vector operand so its Length sizes the result. Operand order is kept in the delegate, so 2 / v
 * divides 2 by each element, while v / 2 divides each element by 2.
 */
using System;

namespace ZENDARO.VnaApp.CMath
{
    /// <summary>
    /// vector of complex with data type in double
    /// </summary>
    public class DoubleComplexVector
    {
        /// <summary>
        /// Backing storage; no member reallocates it, so its length is fixed at construction.
        /// </summary>
        private DoubleComplex[] dataBlock;

        public DoubleComplexVector(int length)
        {
            // Elements start as default(DoubleComplex); a negative length makes the array
            // allocation throw.
            dataBlock = new DoubleComplex[length];
        }

        public DoubleComplexVector(int length, DoubleComplex defaultValue)
        {
            dataBlock = new DoubleComplex[length];
            
            for (int i = 0; i < length; i++)
            {
                dataBlock[i] = defaultValue;
            }
        }

        public DoubleComplexVector(DoubleVector realVector, DoubleVector imagVector)
        {
            // The lengths must match, and the check runs before allocation, so a mismatch leaves
            // no partially built vector.
            if (realVector.Length != imagVector.Length)
            {
              throw new Exception("Error to initialize with real and imaginary vector of mismatch size");
            }

            dataBlock = new DoubleComplex[realVector.Length];
            
            for (int i = 0; i < realVector.Length; i++)
            {
                // The real and imaginary parts are taken from the same index, so element i becomes
                // realVector[i] + i·imagVector[i].
                dataBlock[i] = new DoubleComplex(realVector[i], imagVector[i]);
            }
        }

        public int Length
        {
            get { return dataBlock.Length; }
        }

        public DoubleComplex this[int position]
        {
            get { return dataBlock[position]; }
            set { dataBlock[position] = value; }
        }

        public DoubleComplex[] ToArray()
        {
            // Returns the backing array itself, not a copy, so writes through it change this
            // vector.
            return dataBlock;
        }

        #region Arithmetic operators
        public static DoubleComplexVector operator *(double left, DoubleComplexVector right)
        {
            // Called on right so that Math sizes the result from the vector operand; the scalar is
            // passed to the delegate first.
            return right.Math((c, t) => DoubleComplex.Multiply(c, t), left, right);
        }

        public static DoubleComplexVector operator *(DoubleComplex left, DoubleComplexVector right)
        {
            return right.Math((c, t) => DoubleComplex.Multiply(c, t), left, right);
        }

        public static DoubleComplexVector operator *(DoubleComplexVector left, double right)
        {
            
            return left.Math((c, t) => DoubleComplex.Multiply(c, t), left, right);
        }

        public static DoubleComplexVector operator *(DoubleComplexVector left, DoubleComplex right)
        {
            return left.Math((c, t) => DoubleComplex.Multiply(c, t), left, right);
        }

        public static DoubleComplexVector operator *(DoubleComplexVector left, DoubleComplexVector right)
        {
            // ApplyMath throws when lengths differ; [a, b] * [c, d] gives [a·c, b·d].
            return left.ApplyMath((c, t) => DoubleComplex.Multiply(c, t), right);
        }

        public static DoubleComplexVector operator /(double left, DoubleComplexVector right)
        {
            // The scalar is the numerator: 2 / [1, 4] gives [2/1, 2/4]. Unlike DoubleVector, no
            // zero-denominator substitution is made here, so zero elements go straight to
            // DoubleComplex.Divide.
            return right.Math((c, t) => DoubleComplex.Divide(c, t), left, right);
        }

        public static DoubleComplexVector operator /(DoubleComplex left, DoubleComplexVector right)
        {
            return right.Math((c, t) => DoubleComplex.Divide(c, t), left, right);
        }

        public static DoubleComplexVector operator /(DoubleComplexVector left, double right)
        {
            // Each element is divided by the scalar, which is passed to the delegate second.
            return left.Math((c, t) => DoubleComplex.Divide(c, t), left, right);
        }

        public static DoubleComplexVector operator /(DoubleComplexVector left, DoubleComplex right)
        {
            return left.Math((c, t) => DoubleComplex.Divide(c, t), left, right);
        }

        public static DoubleComplexVector operator /(DoubleComplexVector left, DoubleComplexVector right)
        {
            return left.ApplyMath((c, t) => DoubleComplex.Divide(c, t), right);
        }

        public static DoubleComplexVector operator +(double left, DoubleComplexVector right)
        {
            return right.Math((c, t) => DoubleComplex.Add(c, t), left, right);
        }

        public static DoubleComplexVector operator +(DoubleComplex left, DoubleComplexVector right)
        {
            return right.Math((c, t) => DoubleComplex.Add(c, t), left, right);
        }

        public static DoubleComplexVector operator +(DoubleComplexVector left, double right)
        {
            return left.Math((c, t) => DoubleComplex.Add(c, t), left, right);
        }

        public static DoubleComplexVector operator +(DoubleComplexVector left, DoubleComplex right)
        {
            return left.Math((c, t) => DoubleComplex.Add(c, t), left, right);
        }

        public static DoubleComplexVector operator +(DoubleComplexVector left, DoubleComplexVector right)
        {
            return left.ApplyMath((c, t) => DoubleComplex.Add(c, t), right);
        }

        public static DoubleComplexVector operator -(double left, DoubleComplexVector right)
        {
            // Scalar minus each element, so 5 - [1, 2] gives [4, 3].
            return right.Math((c, t) => DoubleComplex.Subtract(c, t), left, right);
        }

        public static DoubleComplexVector operator -(DoubleComplex left, DoubleComplexVector right)
        {
            return right.Math((c, t) => DoubleComplex.Subtract(c, t), left, right);
        }

        public static DoubleComplexVector operator -(DoubleComplexVector left, double right)
        {
            // Each element minus the scalar, so [1, 2] - 5 gives [-4, -3].
            return left.Math((c, t) => DoubleComplex.Subtract(c, t), left, right);
        }
        public static DoubleComplexVector operator -(DoubleComplexVector left, DoubleComplex right)
        {
            return left.Math((c, t) => DoubleComplex.Subtract(c, t), left, right);

        }

        public static DoubleComplexVector operator -(DoubleComplexVector left, DoubleComplexVector right)
        {
            return left.ApplyMath((c, t) => DoubleComplex.Subtract(c, t), right);
        }

        /// <summary>
        /// Unary negative, return the negation of the current object
        /// </summary>
        /// <param name="value">the current object</param>
        /// <returns>the negation of the current object</returns>
        public static DoubleComplexVector operator -(DoubleComplexVector value)
        {   // use lamda espression to compute the negation
            // Applies DoubleComplex's unary minus to each element.
            return value.ApplyMath(x => (-x));
        }

        /// <summary>
        /// Map a float complex vector to double complex vector
        /// </summary>
        /// <param name="v">a float complex vector</param>
        public static implicit operator DoubleComplexVector(FloatComplexVector v)
        {
            // Builds each element with the DoubleComplex constructor that takes a FloatComplex;
            // the result has the source's length.
            DoubleComplexVector ret = new DoubleComplexVector(v.Length);
            for (int i = 0; i < v.Length; i++)
                ret[i] = new DoubleComplex(v[i]);
            return ret;
        }
        #endregion

        /// <summary>
        /// Maps each element through the delegate into a new vector of the same length.
        /// </summary>
        public DoubleComplexVector ApplyMath(Func<DoubleComplex, DoubleComplex> operatorDelegate)
        {
            DoubleComplexVector res = new DoubleComplexVector(Length);
            
            for (int i = 0; i < Length; i++)
                res[i] = operatorDelegate(this[i]);
            
            return res;
        }

        /// <summary>
        /// Same mapping, but each element yields a real number, collected into a DoubleVector of
        /// equal length.
        /// </summary>
        public DoubleVector ApplyMath(Func<DoubleComplex, double> operatorDelegate)
        {
            DoubleVector res = new DoubleVector(Length);
            for (int i = 0; i < Length; i++)
                res[i] = operatorDelegate(this[i]);
            return res;
        }

        public DoubleComplexVector ApplyMath(Func<DoubleComplex, DoubleComplex, DoubleComplex> operatorDelegate, DoubleComplexVector v)
        {
            // The check comes before allocation, so a length mismatch produces no partial result.
            if (Length != v.Length)
                throw new Exception("mismatch vector size");

            DoubleComplexVector res = new DoubleComplexVector(Length);

            for (int i = 0; i < Length; i++)
                res[i] = operatorDelegate(this[i], v[i]);

            return res;
        }

        /// <summary>
        /// The result is sized by this instance's Length but elements are read from v, so v must be
        /// at least as long; the operators meet this by calling the method on v itself.
        /// </summary>
        private DoubleComplexVector Math(Func<double, DoubleComplex, DoubleComplex> operatorDelegate, double d, DoubleComplexVector v)
        {
            DoubleComplexVector res = new DoubleComplexVector(Length);

            for (int i = 0; i < Length; i++)
                res[i] = operatorDelegate(d, v[i]);
            
            return res;
        }

        /// <summary>
        /// Mirror of the overload above: element first, scalar second, as needed for v / d and v -
        /// d.
        /// </summary>
        private DoubleComplexVector Math(Func<DoubleComplex, double, DoubleComplex> operatorDelegate, DoubleComplexVector v, double d)
        {
            DoubleComplexVector res = new DoubleComplexVector(Length);

            for (int i = 0; i < Length; i++)
                res[i] = operatorDelegate(v[i], d);

            return res;
        }

        /// <summary>
        /// Complex-scalar variant with the scalar as left operand, used by c * v, c / v, c + v and
        /// c - v.
        /// </summary>
        private DoubleComplexVector Math(Func<DoubleComplex, DoubleComplex, DoubleComplex> operatorDelegate, DoubleComplex c, DoubleComplexVector v)
        {
            DoubleComplexVector res = new DoubleComplexVector(Length);

            for (int i = 0; i < Length; i++)
                res[i] = operatorDelegate(c, v[i]);
            return res;

        }

        /// <summary>
        /// Complex-scalar variant with the scalar as right operand, used by v * c, v / c, v + c and
        /// v - c.
        /// </summary>
        private DoubleComplexVector Math(Func<DoubleComplex, DoubleComplex, DoubleComplex> operatorDelegate, DoubleComplexVector v, DoubleComplex c)
        {
            DoubleComplexVector res = new DoubleComplexVector(Length);

            for (int i = 0; i < Length; i++)
                res[i] = operatorDelegate(v[i], c);
            return res;

        }
    }
}
