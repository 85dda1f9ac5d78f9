/*
 * Wraps a fixed-length array of DoubleComplex values and gives it element-wise arithmetic. Every
 * operator builds a new vector and leaves its operands unchanged. Operators that mix a scalar with
 * a vector loop through one of the private Math overloads, while vector-with-vector operators go
 * through ApplyMath, which first requires equal lengths. The length is set at construction, and
 * ToArray hands back the backing array itself, so writes to it show through the vector.
 */
namespace ZENDARO.VnaApp.CMath
{
    using System;
    public class DoubleComplexVector
    {
        /// <summary>
        /// Backing storage: its length is the vector length, and no member of this class resizes
        /// it.
        /// </summary>
        DoubleComplex[] dataBlock;
        /// <summary>
        /// Elements start as default(DoubleComplex); a negative length makes the array allocation
        /// throw.
        /// </summary>
        public DoubleComplexVector(int length)
        {
            dataBlock = new DoubleComplex[length];
        }
        /// <summary>
        /// Every slot receives the same defaultValue; a length of 0 gives an empty vector.
        /// </summary>
        public DoubleComplexVector(int length, DoubleComplex defaultValue)
        {
            dataBlock = new DoubleComplex[length];
            for (int i = 0; i < length; i++)
            {
                dataBlock[i] = defaultValue;
            }
        }
        /// <summary>
        /// Pairs realVector[i] with imagVector[i] into one complex element. Both must have the same
        /// length, else an Exception is thrown before any storage is allocated. Example: real {1,
        /// 2} with imag {3, 4} gives {1+3i, 2+4i}.
        /// </summary>
        public DoubleComplexVector(DoubleVector realVector, DoubleVector imagVector)
        {
            if (realVector.Length != imagVector.Length)
            {
                throw new Exception("Error to initialize with real and imaginary vector of mismatch size");
            }
            dataBlock = new DoubleComplex[realVector.Length];
            for (int i = 0; i < realVector.Length; i++)
            {
                dataBlock[i] = new DoubleComplex(realVector[i], imagVector[i]);
            }
        }
        public int Length
        {
            get
            {
                return (dataBlock.Length);
            }
        }
        public DoubleComplex this[int position]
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
        /// Returns the backing array, not a copy: setting an element of the returned array changes
        /// this vector, and the reverse holds too.
        /// </summary>
        public DoubleComplex[] ToArray()
        {
            return dataBlock;
        }

        /// <summary>
        /// With the scalar on the left, Math is called on right, so the result length and the loop
        /// bound both come from right. Example: 2 * {1+1i, 3} gives {2+2i, 6}.
        /// </summary>
        public static DoubleComplexVector operator *(double left, DoubleComplexVector right)
        {
            return right.Math((double c, DoubleComplex t) => DoubleComplex.Multiply(c, t), left, right);
        }
        public static DoubleComplexVector operator *(DoubleComplex left, DoubleComplexVector right)
        {
            return right.Math((DoubleComplex c, DoubleComplex t) => DoubleComplex.Multiply(c, t), left, right);
        }
        public static DoubleComplexVector operator *(DoubleComplexVector left, double right)
        {
            return left.Math((DoubleComplex c, double t) => DoubleComplex.Multiply(c, t), left, right);
        }
        public static DoubleComplexVector operator *(DoubleComplexVector left, DoubleComplex right)
        {
            return left.Math((DoubleComplex c, DoubleComplex t) => DoubleComplex.Multiply(c, t), left, right);
        }
        /// <summary>
        /// Element-wise product of two vectors; ApplyMath throws when their lengths differ.
        /// </summary>
        public static DoubleComplexVector operator *(DoubleComplexVector left, DoubleComplexVector right)
        {
            return left.ApplyMath((DoubleComplex c, DoubleComplex t) => DoubleComplex.Multiply(c, t), right);
        }

        /// <summary>
        /// The scalar is the dividend for each element: 1 / {2, 4} gives {0.5, 0.25}. The division
        /// is done by DoubleComplex.Divide, so what a zero element yields depends on that method.
        /// </summary>
        public static DoubleComplexVector operator /(double left, DoubleComplexVector right)
        {
            return right.Math((double c, DoubleComplex t) => DoubleComplex.Divide(c, t), left, right);
        }
        public static DoubleComplexVector operator /(DoubleComplex left, DoubleComplexVector right)
        {
            return right.Math((DoubleComplex c, DoubleComplex t) => DoubleComplex.Divide(c, t), left, right);
        }
        public static DoubleComplexVector operator /(DoubleComplexVector left, double right)
        {
            return left.Math((DoubleComplex c, double t) => DoubleComplex.Divide(c, t), left, right);
        }
        public static DoubleComplexVector operator /(DoubleComplexVector left, DoubleComplex right)
        {
            return left.Math((DoubleComplex c, DoubleComplex t) => DoubleComplex.Divide(c, t), left, right);
        }
        public static DoubleComplexVector operator /(DoubleComplexVector left, DoubleComplexVector right)
        {
            return left.ApplyMath((DoubleComplex c, DoubleComplex t) => DoubleComplex.Divide(c, t), right);
        }

        public static DoubleComplexVector operator +(double left, DoubleComplexVector right)
        {
            return right.Math((double c, DoubleComplex t) => DoubleComplex.Add(c, t), left, right);
        }
        public static DoubleComplexVector operator +(DoubleComplex left, DoubleComplexVector right)
        {
            return right.Math((DoubleComplex c, DoubleComplex t) => DoubleComplex.Add(c, t), left, right);
        }
        public static DoubleComplexVector operator +(DoubleComplexVector left, double right)
        {
            return left.Math((DoubleComplex c, double t) => DoubleComplex.Add(c, t), left, right);
        }
        public static DoubleComplexVector operator +(DoubleComplexVector left, DoubleComplex right)
        {
            return left.Math((DoubleComplex c, DoubleComplex t) => DoubleComplex.Add(c, t), left, right);
        }
        public static DoubleComplexVector operator +(DoubleComplexVector left, DoubleComplexVector right)
        {
            return left.ApplyMath((DoubleComplex c, DoubleComplex t) => DoubleComplex.Add(c, t), right);
        }

        /// <summary>
        /// Operand order matters for subtraction: 5 - {1, 2} gives {4, 3}, while {1, 2} - 5 gives
        /// {-4, -3}.
        /// </summary>
        public static DoubleComplexVector operator -(double left, DoubleComplexVector right)
        {
            return right.Math((double c, DoubleComplex t) => DoubleComplex.Subtract(c, t), left, right);
        }
        public static DoubleComplexVector operator -(DoubleComplex left, DoubleComplexVector right)
        {
            return right.Math((DoubleComplex c, DoubleComplex t) => DoubleComplex.Subtract(c, t), left, right);
        }
        public static DoubleComplexVector operator -(DoubleComplexVector left, double right)
        {
            return left.Math((DoubleComplex c, double t) => DoubleComplex.Subtract(c, t), left, right);
        }
        public static DoubleComplexVector operator -(DoubleComplexVector left, DoubleComplex right)
        {
            return left.Math((DoubleComplex c, DoubleComplex t) => DoubleComplex.Subtract(c, t), left, right);
        }
        public static DoubleComplexVector operator -(DoubleComplexVector left, DoubleComplexVector right)
        {
            return left.ApplyMath((DoubleComplex c, DoubleComplex t) => DoubleComplex.Subtract(c, t), right);
        }

        /// <summary>
        /// Unary negation, mapping each element through the DoubleComplex unary minus into a new
        /// vector.
        /// </summary>
        public static DoubleComplexVector operator -(DoubleComplexVector value)
        {
            return value.ApplyMath((DoubleComplex c) => -c);
        }
        /// <summary>
        /// Implicit widening lets a FloatComplexVector be passed wherever a DoubleComplexVector is
        /// expected; each element is rebuilt with the DoubleComplex constructor that takes v[i].
        /// </summary>
        public static implicit operator DoubleComplexVector(FloatComplexVector v)
        {
            DoubleComplexVector ret = new DoubleComplexVector(v.Length);
            for (int i = 0; i < v.Length; i++)
            {
                ret[i] = new DoubleComplex(v[i]);
            }
            return (ret);
        }


        /// <summary>
        /// Maps each element through operatorDelegate into a new vector of the same length; the
        /// source is not modified.
        /// </summary>
        public DoubleComplexVector ApplyMath(Func<DoubleComplex, DoubleComplex> operatorDelegate)
        {
            DoubleComplexVector ret = new DoubleComplexVector(Length);
            for (int i = 0; i < Length; i++)
            {
                ret[i] = operatorDelegate(this[i]);
            }
            return (ret);
        }
        /// <summary>
        /// Projects each complex element to one double, returning a DoubleVector of the same
        /// length.
        /// </summary>
        public DoubleVector ApplyMath(Func<DoubleComplex, double> operatorDelegate)
        {
            DoubleVector ret = new DoubleVector(Length);
            for (int i = 0; i < Length; i++)
            {
                ret[i] = operatorDelegate(this[i]);
            }
            return (ret);
        }
        /// <summary>
        /// Combines this[i] with v[i] pair by pair. The length check comes first, so a mismatch
        /// throws before any allocation, and the result has the shared length.
        /// </summary>
        public DoubleComplexVector ApplyMath(Func<DoubleComplex, DoubleComplex, DoubleComplex> operatorDelegate, DoubleComplexVector v)
        {
            if (Length != v.Length)
            {
                throw new Exception("mismatch vector size");
            }
            DoubleComplexVector ret = new DoubleComplexVector(Length);
            for (int i = 0; i < Length; i++)
            {
                ret[i] = operatorDelegate(this[i], v[i]);
            }
            return (ret);
        }

        /// <summary>
        /// The loop runs to this.Length but reads v[i], so the receiver must be v itself. Every
        /// operator above calls it that way, which keeps the index in range.
        /// </summary>
        private DoubleComplexVector Math(Func<double, DoubleComplex, DoubleComplex> operatorDelegate, double d, DoubleComplexVector v)
        {
            DoubleComplexVector ret = new DoubleComplexVector(Length);
            for (int i = 0; i < Length; i++)
            {
                ret[i] = operatorDelegate(d, v[i]);
            }
            return (ret);
        }
        /// <summary>
        /// Mirror of the overload above with the scalar as second operand, as used by vector -
        /// scalar and vector / scalar.
        /// </summary>
        private DoubleComplexVector Math(Func<DoubleComplex, double, DoubleComplex> operatorDelegate, DoubleComplexVector v, double d)
        {
            DoubleComplexVector ret = new DoubleComplexVector(Length);
            for (int i = 0; i < Length; i++)
            {
                ret[i] = operatorDelegate(v[i], d);
            }
            return (ret);
        }
        /// <summary>
        /// Complex-scalar version with the scalar first; v must again be the receiver.
        /// </summary>
        private DoubleComplexVector Math(Func<DoubleComplex, DoubleComplex, DoubleComplex> operatorDelegate, DoubleComplex c, DoubleComplexVector v)
        {
            DoubleComplexVector ret = new DoubleComplexVector(Length);
            for (int i = 0; i < Length; i++)
            {
                ret[i] = operatorDelegate(c, v[i]);
            }
            return (ret);
        }
        /// <summary>
        /// Complex-scalar version with the scalar second; v must again be the receiver.
        /// </summary>
        private DoubleComplexVector Math(Func<DoubleComplex, DoubleComplex, DoubleComplex> operatorDelegate, DoubleComplexVector v, DoubleComplex c)
        {
            DoubleComplexVector ret = new DoubleComplexVector(Length);
            for (int i = 0; i < Length; i++)
            {
                ret[i] = operatorDelegate(v[i], c);
            }
            return (ret);
        }
    }
}
