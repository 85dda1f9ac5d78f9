/*
 * Holds a growable array of doubles with element-wise arithmetic and an Append that lengthens it
 * by one. Arithmetic operators allocate a fresh result and leave their operands unchanged.
 * Operators taking two vectors throw on a length mismatch, and those taking a scalar apply it to
 * every element. Every division first passes its divisor by reference through
 * Helper.CheckForDivide0, so the value actually divided by is whatever that call leaves.
 */
namespace ZENDARO.VnaApp.CMath
{
    using System;
    public class DoubleVector
    {
        /// <summary>
        /// Backing storage: Append replaces it with a new array, so an array obtained earlier from
        /// ToArray stops tracking the vector after an Append.
        /// </summary>
        double[] dataBlock;
        /// <summary>
        /// Starts with length 0, ready to be grown with Append.
        /// </summary>
        public DoubleVector()
        {

            dataBlock = new double[0];
        }
        /// <summary>
        /// Elements start at 0.0.
        /// </summary>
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
            get
            {
                return (dataBlock.Length);
            }
        }

        public double this[int position]
        {
            get
            {
                return dataBlock[position];
            }
            set
            {
                dataBlock[position] = value;
            }
        }

        /// <summary>
        /// Returns the backing array itself, not a copy, until the next Append swaps it out.
        /// </summary>
        public double[] ToArray()
        {
            return dataBlock;
        }

        /// <summary>
        /// Example: 3 * {1, 2} gives {3, 6}.
        /// </summary>
        public static DoubleVector operator *(double left, DoubleVector right)
        {
            DoubleVector ret = new DoubleVector(right.Length);
            for (int i = 0; i < right.Length; i++)
            {
                ret[i] = left * right[i];
            }
            return (ret);
        }
        public static DoubleVector operator *(DoubleVector left, double right)
        {
            DoubleVector ret = new DoubleVector(left.Length);
            for (int i = 0; i < left.Length; i++)
            {
                ret[i] = left[i] * right;
            }
            return (ret);
        }
        public static DoubleVector operator *(DoubleVector left, DoubleVector right)
        {
            if (left.Length != right.Length)
            {
                throw new Exception("Error try to multiple two vectors with mismatch size");
            }
            DoubleVector ret = new DoubleVector(left.Length);
            for (int i = 0; i < left.Length; i++)
            {
                ret[i] = left[i] * right[i];
            }
            return (ret);
        }


        /// <summary>
        /// The scalar is the dividend: 6 / {2, 3} gives {3, 2}. Each element is copied to a local
        /// so that CheckForDivide0 can change it by reference without altering right.
        /// </summary>
        public static DoubleVector operator /(double left, DoubleVector right)
        {
            DoubleVector ret = new DoubleVector(right.Length);
            for (int i = 0; i < right.Length; i++)
            {
                double divide0 = right[i];
                Helper.CheckForDivide0(ref divide0);
                ret[i] = left / divide0;
            }
            return (ret);
        }
        /// <summary>
        /// The same scalar divisor is copied and checked again on every pass; for an empty left,
        /// the check never runs.
        /// </summary>
        public static DoubleVector operator /(DoubleVector left, double right)
        {
            DoubleVector ret = new DoubleVector(left.Length);
            for (int i = 0; i < left.Length; i++)
            {
                double divide0 = (right);
                Helper.CheckForDivide0(ref divide0);
                ret[i] = left[i] / divide0;
            }
            return (ret);
        }
        /// <summary>
        /// Lengths must match; each right[i] is checked before left[i] is divided by it.
        /// </summary>
        public static DoubleVector operator /(DoubleVector left, DoubleVector right)
        {
            if (left.Length != right.Length)
            {
                throw new Exception("Error try to divide two vectors with mismatch size");
            }
            DoubleVector ret = new DoubleVector(left.Length);
            for (int i = 0; i < left.Length; i++)
            {
                double divide0 = right[i];
                Helper.CheckForDivide0(ref divide0);
                ret[i] = left[i] / divide0;
            }
            return (ret);
        }


        public static DoubleVector operator +(double left, DoubleVector right)
        {
            DoubleVector ret = new DoubleVector(right.Length);
            for (int i = 0; i < right.Length; i++)
            {
                ret[i] = left + right[i];
            }
            return (ret);
        }
        public static DoubleVector operator +(DoubleVector left, double right)
        {
            DoubleVector ret = new DoubleVector(left.Length);
            for (int i = 0; i < left.Length; i++)
            {
                ret[i] = left[i] + right;
            }
            return (ret);
        }
        public static DoubleVector operator +(DoubleVector left, DoubleVector right)
        {
            if (left.Length != right.Length)
            {
                throw new Exception("Error try to add two vectors with mismatch size");
            }
            DoubleVector ret = new DoubleVector(left.Length);
            for (int i = 0; i < left.Length; i++)
            {
                ret[i] = left[i] + right[i];
            }
            return (ret);
        }


        /// <summary>
        /// Operand order matters: 10 - {1, 4} gives {9, 6}.
        /// </summary>
        public static DoubleVector operator -(double left, DoubleVector right)
        {
            DoubleVector ret = new DoubleVector(right.Length);
            for (int i = 0; i < right.Length; i++)
            {
                ret[i] = left - right[i];
            }
            return (ret);
        }
        public static DoubleVector operator -(DoubleVector left, double right)
        {
            DoubleVector ret = new DoubleVector(left.Length);
            for (int i = 0; i < left.Length; i++)
            {
                ret[i] = left[i] - right;
            }
            return (ret);
        }
        public static DoubleVector operator -(DoubleVector left, DoubleVector right)
        {
            if (left.Length != right.Length)
            {
                throw new Exception("Error try to subtract two vectors with mismatch size");
            }
            DoubleVector ret = new DoubleVector(left.Length);
            for (int i = 0; i < left.Length; i++)
            {
                ret[i] = left[i] - right[i];
            }
            return (ret);
        }
        /// <summary>
        /// Negation goes through ApplyMath, so the result is a new vector.
        /// </summary>
        public static DoubleVector operator -(DoubleVector value)
        {
            return value.ApplyMath(c => -c);
        }

        /// <summary>
        /// Maps each element through operatorDelegate into a new vector of equal length.
        /// </summary>
        public DoubleVector ApplyMath(Func<double, double> operatorDelegate)
        {
            DoubleVector ret = new DoubleVector(Length);
            for (int i = 0; i < Length; i++)
            {
                ret[i] = operatorDelegate(this[i]);
            }
            return (ret);
        }
        /// <summary>
        /// Combines elements pair by pair; a length mismatch throws before the result is allocated.
        /// </summary>
        public DoubleVector ApplyMath(Func<double, double, double> operatorDelegate, DoubleVector v)
        {
            if (Length != v.Length)
            {
                throw new Exception("mismatch vector size");
            }
            DoubleVector ret = new DoubleVector(Length);
            for (int i = 0; i < Length; i++)
            {
                ret[i] = operatorDelegate(this[i], v[i]);
            }
            return (ret);
        }

        /// <summary>
        /// The loop bound is this.Length while v is indexed, so v must be the receiver for the
        /// index to stay in range.
        /// </summary>
        private DoubleVector Math(Func<double, double, double> operatorDelegate, double d, DoubleVector v)
        {
            DoubleVector ret = new DoubleVector(Length);
            for (int i = 0; i < Length; i++)
            {
                ret[i] = operatorDelegate(d, v[i]);
            }
            return (ret);
        }
        private DoubleVector Math(Func<double, double, double> operatorDelegate, DoubleVector v, double d)
        {
            DoubleVector ret = new DoubleVector(Length);
            for (int i = 0; i < Length; i++)
            {
                ret[i] = operatorDelegate(v[i], d);
            }
            return (ret);
        }
        /// <summary>
        /// Appends a number to the end of this vector. Returns the modified 
        /// vector.
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
        public DoubleVector Append(double d)
        {
            // The current elements are copied to a temporary array first, because the field is
            // about to be replaced by a larger array. Example: {1, 2}.Append(5) copies {1, 2} into
            // dd.
            double[] dd = new double[this.dataBlock.Length];
            int i;
            for (i = 0; i < this.dataBlock.Length; i++)
            {
                dd[i] = this.dataBlock[i];
            }
            // The new array is one slot longer; the old values are copied back into its first newL
            // - 1 slots.
            int newL = this.dataBlock.Length + 1;
            this.dataBlock = new double[newL];
            for (int t = 0; t < newL - 1; t++)
            {
                dataBlock[t] = (double)dd.GetValue(t);
            }
            // The new value fills the last slot, and this is returned, so the change happens in
            // place and calls can be chained: {1, 2} becomes {1, 2, 5}.
            this.dataBlock[newL - 1] = d;
            return (this);
        }

    }
}
