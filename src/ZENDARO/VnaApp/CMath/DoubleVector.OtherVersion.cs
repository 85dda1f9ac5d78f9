/*
 * Holds an array of doubles with element-wise arithmetic against scalars and other vectors; each
 * operator returns a newly allocated vector. Vector-vector operators throw when lengths differ.
 * Every division routes its denominator through Helper.CheckForDivide0, which replaces an exact
 * zero with 1e-20. So 1 / 0 yields 1e20, a large finite value rather than infinity. Append is the
 * only member that changes this vector's length, and it does so in place.
 */
using System;

namespace ZENDARO.VnaApp.CMath
{
    public class DoubleVector
    {
        private double[] dataBlock;

        public DoubleVector()
        {
            // Starts empty so that Append can grow it from zero.
            dataBlock = new double[0];
        }

        public DoubleVector(int length)
        {
            dataBlock = new double[length];
        }

        public DoubleVector(int length, double defaultValue)
        {
            dataBlock = new double[length];
            
            for (int i = 0; i < length; i++)
            {
                dataBlock[i] = defaultValue;
            }
        }

        public int Length
        {
            get { return dataBlock.Length; }
        }

        public double this[int position]
        {
            get { return dataBlock[position]; }
            set { dataBlock[position] = value; }
        }

        public double[] ToArray()
        {
            // Returns the backing array itself, not a copy; after Append it no longer refers to
            // this vector's storage.
            return dataBlock;
        }



        #region Arithmetic operators
        public static DoubleVector operator *(double left, DoubleVector right)
        {
            // Scalar operators never check lengths; the result always matches the vector operand.
            DoubleVector res = new DoubleVector(right.Length);
            for (int i = 0; i < right.Length; i++)
            {
                res[i] = left * right[i];
            }
            return res;
        }

        public static DoubleVector operator *(DoubleVector left, double right)
        {
            DoubleVector res = new DoubleVector(left.Length);
            for (int i = 0; i < left.Length; i++)
            {
                res[i] = left[i] * right;
            }
            return res;
        }

        /// <summary>
        /// Element-wise product, not a dot product: [2, 3] * [4, 5] gives [8, 15].
        /// </summary>
        public static DoubleVector operator *(DoubleVector left, DoubleVector right)
        {
            if (left.Length != right.Length)
            {
                throw new Exception("Error try to multiple two vectors with mismatch size");
            }
            DoubleVector res = new DoubleVector(left.Length);
            for (int i = 0; i < left.Length; i++)
            {
                res[i] = left[i] * right[i];
            }
            return res;
        }

        public static DoubleVector operator /(double left, DoubleVector right)
        {
            DoubleVector res = new DoubleVector(right.Length);
            for (int i = 0; i < right.Length; i++)
            {
                // The element is copied to a local because CheckForDivide0 takes it by ref and may
                // rewrite it; the vector itself stays unchanged. Negative zero also compares equal
                // to zero and is replaced.
                double denominator = right[i];
                Helper.CheckForDivide0(ref denominator);
                res[i] = left / denominator;
            }
            return res;
        }

        public static DoubleVector operator /(DoubleVector left, double right)
        {
            DoubleVector res = new DoubleVector(left.Length);
            for (int i = 0; i < left.Length; i++)
            {
                // The zero check runs once per element, so [3, 6] / 0 gives [3e20, 6e20].
                double denominator = right;
                Helper.CheckForDivide0(ref denominator);
                res[i] = left[i] / denominator;
            }
            return res;
        }

        public static DoubleVector operator /(DoubleVector left, DoubleVector right)
        {
            if (left.Length != right.Length)
            {
                throw new Exception("Error try to divide two vectors with mismatch size");
            }
            DoubleVector res = new DoubleVector(left.Length);
            for (int i = 0; i < left.Length; i++)
            {
                // Only a zero at right[i] is replaced, so it affects res[i] alone.
                double denominator = right[i];
                Helper.CheckForDivide0(ref denominator);

                res[i] = left[i] / denominator;
            }
            return res;
        }

        public static DoubleVector operator +(double left, DoubleVector right)
        {
            DoubleVector res = new DoubleVector(right.Length);
            for (int i = 0; i < right.Length; i++)
            {
                res[i] = left + right[i];
            }
            return res;
        }

        public static DoubleVector operator +(DoubleVector left, double right)
        {
            DoubleVector res = new DoubleVector(left.Length);
            for (int i = 0; i < left.Length; i++)
            {
                res[i] = left[i] + right;
            }
            return res;
        }

        public static DoubleVector operator +(DoubleVector left, DoubleVector right)
        {
            if (left.Length != right.Length)
            {
                throw new Exception("Error try to add two vectors with mismatch size");
            }
            DoubleVector res = new DoubleVector(left.Length);
            for (int i = 0; i < left.Length; i++)
            {
                res[i] = left[i] + right[i];
            }
            return res;
        }

        public static DoubleVector operator -(double left, DoubleVector right)
        {
            DoubleVector res = new DoubleVector(right.Length);
            for (int i = 0; i < right.Length; i++)
            {
                // Scalar minus each element: 5 - [1, 2] gives [4, 3].
                res[i] = left - right[i];
            }
            return res;
        }

        public static DoubleVector operator -(DoubleVector left, double right)
        {
            DoubleVector res = new DoubleVector(left.Length);
            for (int i = 0; i < left.Length; i++)
            {
                res[i] = left[i] - right;
            }
            return res;
        }
        public static DoubleVector operator -(DoubleVector left, DoubleVector right)
        {
            if (left.Length != right.Length)
            {
                throw new Exception("Error try to subtract two vectors with mismatch size");
            }
            DoubleVector res = new DoubleVector(left.Length);
            for (int i = 0; i < left.Length; i++)
            {
                res[i] = left[i] - right[i];
            }
            return res;
        }
        /// <summary>
        /// Unary negative, return the negation of the current object
        /// </summary>
        /// <param name="value">the current object</param>
        /// <returns>the negation of the current object</returns>
        public static DoubleVector operator -(DoubleVector value)
        {   // use lamda espression to compute the negation
            // Negates each element through ApplyMath into a new vector.
            return value.ApplyMath(x => (-x));
        }
        #endregion

        /// <summary>
        /// Maps each element through the delegate into a new vector of the same length.
        /// </summary>
        public DoubleVector ApplyMath(Func<double, double> operatorDelegate)
        {
            DoubleVector res = new DoubleVector(Length);
            
            for (int i = 0; i < Length; i++)
                res[i] = operatorDelegate(this[i]);
            
            return res;
        }
        
        public DoubleVector ApplyMath(Func<double, double, double> operatorDelegate, DoubleVector v)
        {
            // The check comes before allocation, so a mismatch throws without building a result.
            if (Length != v.Length)
                throw new Exception("mismatch vector size");

            DoubleVector res = new DoubleVector(Length);
            
            for (int i = 0; i < Length; i++)
                res[i] = operatorDelegate(this[i], v[i]);

            return res;
        }

        /// <summary>
        /// The result is sized by this instance's Length while elements are read from v, so v must
        /// be at least as long.
        /// </summary>
        private DoubleVector Math(Func<double, double, double> operatorDelegate, double d, DoubleVector v)
        {
            DoubleVector res = new DoubleVector(Length);
            
            for (int i = 0; i < Length; i++)
                res[i] = operatorDelegate(d, v[i]);

            return res;
        }

        /// <summary>
        /// Mirror of the overload above, with the element first and the scalar second.
        /// </summary>
        private DoubleVector Math(Func<double, double, double> operatorDelegate, DoubleVector v, double d)
        {
            DoubleVector res = new DoubleVector(Length);
            
            for (int i = 0; i < Length; i++)
                res[i] = operatorDelegate(v[i], d);

            return res;
        }

        /// <summary>
        /// Copies the current elements into tmp, reallocates the backing array one slot longer,
        /// copies them back, and stores d last. It mutates and returns this, so calls can chain:
        /// new DoubleVector().Append(1).Append(2) gives [1, 2].
        /// </summary>
        public DoubleVector Append(double d)
        {
            double[] tmp = new double[dataBlock.Length];

            for (int i = 0; i < dataBlock.Length; i++)
                tmp[i] = dataBlock[i];
            
            int newLength = dataBlock.Length + 1;
            
            dataBlock = new double[newLength];

            for (int i = 0; i < newLength - 1; i++)
                dataBlock[i] = (double) tmp.GetValue(i);
            
            dataBlock[newLength - 1] = d;
            
            return this;
        }
    }
}
