/*
 * A fixed-length vector of FloatComplex values kept in one array, with element and strided-range
 * indexing and elementwise arithmetic against scalars, complex constants or other vectors. Every
 * operator returns a new vector built by an ApplyMath or private Math helper, which loops over the
 * elements and calls a delegate wrapping the matching FloatComplex static method, so operands are
 * left unchanged. Vector–vector operators go through ApplyMath, which rejects vectors of different
 * length. Scalar operators go through Math, which keeps the scalar on the side it was written.
 */
using System;

namespace ZENDARO.VnaApp.CMath
{
    public class FloatComplexVector
    {
        /// <summary>
        /// Elements start at the default value of FloatComplex; a length of zero gives an empty
        /// vector, and a negative length makes the array allocation throw.
        /// </summary>
        public FloatComplexVector(int length)
        {
            this.dataBlock = new FloatComplex[length];
        }
        public FloatComplexVector(int length, FloatComplex defaultValue)
        {
            this.dataBlock = new FloatComplex[length];
            for (int i = 0; i < length; i++)
            {
                this.dataBlock[i] = defaultValue;
            }
        }
        /// <summary>
        /// Element i is built from realVector[i] and imagVector[i]; the length check runs before
        /// anything is allocated, so a mismatch throws and builds nothing.
        /// </summary>
        public FloatComplexVector(FloatVector realVector, FloatVector imagVector)
        {
            if (realVector.Length != imagVector.Length)
            {
                throw new Exception("Error to initialize with real and imaginary vector of mismatch size");
            }
            this.dataBlock = new FloatComplex[realVector.Length];
            for (int i = 0; i < realVector.Length; ++i)
            {
                this.dataBlock[i] = new FloatComplex(realVector[i], imagVector[i]);
            }
        }
        public int Length
        {
            get { return dataBlock.Length; }
        }
        /// <summary>
        /// No bounds check of its own; an out-of-range position fails in the array access.
        /// </summary>
        public FloatComplex this[int position]
        {
            get
            {
                return (dataBlock[position]);
            }
            set
            {
                dataBlock[position] = value;
            }
        }
        /// <summary>
        /// Returns the backing array itself, not a copy, so writes through the returned array
        /// change this vector.
        /// </summary>
        public FloatComplex[] ToArray()
        {
            return this.dataBlock;
        }
        /// <summary>
        /// Takes NumElements elements starting at Start with step Interval, e.g. Start 2, Interval
        /// 3, NumElements 4 reads positions 2, 5, 8 and 11. The result has its own array, and a
        /// position past the end throws from the indexer.
        /// </summary>
        public FloatComplexVector this[Range range]
        {
            get
            {
                FloatComplexVector subVector = new FloatComplexVector(range.NumElements);
                for (int i = 0; i < range.NumElements; ++i)
                {
                    subVector[i] = this[range.Start + range.Interval * i];
                }
                return subVector;
            }
        }
        /// <summary>
        /// The scalar stays the first delegate argument, which matters for the non-commutative
        /// forms below: 1 / v yields 1 / v[i] and 5 - v yields 5 - v[i].
        /// </summary>
        public static FloatComplexVector operator *(float left, FloatComplexVector right)
        {
            return right.Math((float c, FloatComplex t) =>
                FloatComplex.Multiply(c, t), left, right);
        }
        public static FloatComplexVector operator *(FloatComplex left, FloatComplexVector right)
        {
            return right.Math((FloatComplex c, FloatComplex t) =>
                FloatComplex.Multiply(c, t), left, right);
        }
        public static FloatComplexVector operator *(FloatComplexVector left, float right)
        {
            return left.Math((FloatComplex c, float t) =>
                FloatComplex.Multiply(c, t), left, right);
        }
        public static FloatComplexVector operator *(FloatComplexVector left, FloatComplex right)
        {
            return left.Math((FloatComplex c, FloatComplex t) =>
                FloatComplex.Multiply(c, t), left, right);
        }
        /// <summary>
        /// Elementwise product, not a dot product; element i of the result is left[i] * right[i],
        /// and unequal lengths throw.
        /// </summary>
        public static FloatComplexVector operator *(FloatComplexVector left, FloatComplexVector right)
        {
            return left.ApplyMath((FloatComplex c, FloatComplex t) =>
                   FloatComplex.Multiply(c, t), right);
        }
        /// <summary>
        /// Each result element is left divided by the element, e.g. 2 / {1, 4} gives {2, 0.5} when
        /// the elements are real.
        /// </summary>
        public static FloatComplexVector operator /(float left, FloatComplexVector right)
        {
            return right.Math((float c, FloatComplex t) =>
                (FloatComplex.Divide(c, t)), left, right);
        }
        public static FloatComplexVector operator /(FloatComplex left, FloatComplexVector right)
        {
            return right.Math((FloatComplex c, FloatComplex t) =>
                (FloatComplex.Divide(c, t)), left, right);
        }
        public static FloatComplexVector operator /(FloatComplexVector left, float right)
        {
            return left.Math((FloatComplex c, float t) =>
                (FloatComplex.Divide(c, t)), left, right);
        }
        public static FloatComplexVector operator /(FloatComplexVector left, FloatComplex right)
        {
            return left.Math((FloatComplex c, FloatComplex t) =>
                (FloatComplex.Divide(c, t)), left, right);
        }
        /// <summary>
        /// Elementwise quotient left[i] / right[i]; unequal lengths throw.
        /// </summary>
        public static FloatComplexVector operator /(FloatComplexVector left, FloatComplexVector right)
        {
            return left.ApplyMath((FloatComplex c, FloatComplex t) =>
                   FloatComplex.Divide(c, t), right);
        }
        public static FloatComplexVector operator +(float left, FloatComplexVector right)
        {
            return right.Math((float c, FloatComplex t) =>
                FloatComplex.Add(c, t), left, right);
        }
        public static FloatComplexVector operator +(FloatComplex left, FloatComplexVector right)
        {
            return right.Math((FloatComplex c, FloatComplex t) =>
                FloatComplex.Add(c, t), left, right);
        }
        public static FloatComplexVector operator +(FloatComplexVector left, float right)
        {
            return left.Math((FloatComplex c, float t) =>
                FloatComplex.Add(c, t), left, right);
        }
        public static FloatComplexVector operator +(FloatComplexVector left, FloatComplex right)
        {
            return left.Math((FloatComplex c, FloatComplex t) =>
                FloatComplex.Add(c, t), left, right);
        }
        public static FloatComplexVector operator +(FloatComplexVector left, FloatComplexVector right)
        {
            return left.ApplyMath((FloatComplex c, FloatComplex t) =>
                   FloatComplex.Add(c, t), right);
        }
        /// <summary>
        /// Each element becomes left minus that element, not the element minus left.
        /// </summary>
        public static FloatComplexVector operator -(float left, FloatComplexVector right)
        {
            return right.Math((float c, FloatComplex t) =>
                FloatComplex.Subtract(c, t), left, right);
        }
        public static FloatComplexVector operator -(FloatComplex left, FloatComplexVector right)
        {
            return right.Math((FloatComplex c, FloatComplex t) =>
                FloatComplex.Subtract(c, t), left, right);
        }
        /// <summary>
        /// Here the scalar is the second argument, so each element becomes v[i] - right.
        /// </summary>
        public static FloatComplexVector operator -(FloatComplexVector left, float right)
        {
            return left.Math((FloatComplex c, float t) =>
                FloatComplex.Subtract(c, t), left, right);
        }
        public static FloatComplexVector operator -(FloatComplexVector left, FloatComplex right)
        {
            return left.Math((FloatComplex c, FloatComplex t) =>
                FloatComplex.Subtract(c, t), left, right);
        }
        public static FloatComplexVector operator -(FloatComplexVector left, FloatComplexVector right)
        {
            return left.ApplyMath((FloatComplex c, FloatComplex t) =>
                   FloatComplex.Subtract(c, t), right);
        }
        /// <summary>
        /// Negation goes through the one-argument ApplyMath, giving a new vector of negated
        /// elements.
        /// </summary>
        public static FloatComplexVector operator -(FloatComplexVector value)
        {
            return value.ApplyMath((FloatComplex c) => -c);
        }
        /// <summary>
        /// Maps each element to a complex value and returns a new vector of the same length.
        /// </summary>
        public FloatComplexVector ApplyMath(Func<FloatComplex, FloatComplex> operatorDelegate)
        {
            FloatComplexVector newComplexVector = new FloatComplexVector(this.Length);
            for (int i = 0; i < this.Length; ++i)
            {
                newComplexVector[i] = operatorDelegate(this[i]);
            }
            return newComplexVector;
        }
        /// <summary>
        /// Maps each complex element to a float, giving a FloatVector of the same length; the
        /// compiler picks this overload over the complex one from what the lambda returns.
        /// </summary>
        public FloatVector ApplyMath(Func<FloatComplex, float> operatorDelegate)
        {
            FloatVector newRealVector = new FloatVector(this.Length);
            for (int i = 0; i < this.Length; ++i)
            {
                newRealVector[i] = operatorDelegate(this[i]);
            }
            return newRealVector;
        }
        /// <summary>
        /// The length check runs before allocation, so a mismatch throws without building a partial
        /// result.
        /// </summary>
        public FloatComplexVector ApplyMath(Func<FloatComplex, FloatComplex, FloatComplex> operatorDelegate, FloatComplexVector v)
        {
            if (this.Length != v.Length)
            {
                throw new Exception("mismatch vector size");
            }
            FloatComplexVector newComplexVector = new FloatComplexVector(this.Length);
            for (int i = 0; i < this.Length; ++i)
            {
                newComplexVector[i] = operatorDelegate(this[i], v[i]);
            }
            return newComplexVector;
        }
        /// <summary>
        /// The loop is bounded by this.Length but reads v; each caller invokes Math on the same
        /// vector it passes as v, so the two lengths agree.
        /// </summary>
        private FloatComplexVector Math(Func<float, FloatComplex, FloatComplex> operatorDelegate, float f, FloatComplexVector v)
        {
            FloatComplexVector newComplexVector = new FloatComplexVector(this.Length);
            for (int i = 0; i < this.Length; ++i)
            {
                newComplexVector[i] = operatorDelegate(f, v[i]);
            }
            return newComplexVector;
        }
        /// <summary>
        /// Same loop as the overload above with the scalar moved to the second argument, for
        /// operators whose vector is on the left.
        /// </summary>
        private FloatComplexVector Math(Func<FloatComplex, float, FloatComplex> operatorDelegate, FloatComplexVector v, float f)
        {
            FloatComplexVector newComplexVector = new FloatComplexVector(this.Length);
            for (int i = 0; i < this.Length; ++i)
            {
                newComplexVector[i] = operatorDelegate(v[i], f);
            }
            return newComplexVector;
        }
        /// <summary>
        /// Complex constant on the left, so Divide and Subtract receive c first and the element
        /// second.
        /// </summary>
        private FloatComplexVector Math(Func<FloatComplex, FloatComplex, FloatComplex> operatorDelegate, FloatComplex c, FloatComplexVector v)
        {
            FloatComplexVector newComplexVector = new FloatComplexVector(this.Length);
            for (int i = 0; i < this.Length; ++i)
            {
                newComplexVector[i] = operatorDelegate(c, v[i]);
            }
            return newComplexVector;
        }
        /// <summary>
        /// Complex constant on the right, so each element is combined as v[i] op c.
        /// </summary>
        private FloatComplexVector Math(Func<FloatComplex, FloatComplex, FloatComplex> operatorDelegate, FloatComplexVector v, FloatComplex c)
        {
            FloatComplexVector newComplexVector = new FloatComplexVector(this.Length);
            for (int i = 0; i < this.Length; ++i)
            {
                newComplexVector[i] = operatorDelegate(v[i], c);
            }
            return newComplexVector;
        }
        /// <summary>
        /// The single backing store; its length is fixed at construction and it is shared with
        /// whoever called ToArray.
        /// </summary>
        FloatComplex[] dataBlock;
    }
}
