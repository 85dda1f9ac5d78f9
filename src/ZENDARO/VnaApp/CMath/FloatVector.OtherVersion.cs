/*
 * Wraps a float array as a vector with element-wise arithmetic. Each operator allocates a new
 * vector of its operand's length and fills it element by element, mostly computing in double and
 * narrowing to float. Operators leave their inputs unchanged. The vector-with-vector operators and
 * the two-vector ApplyMath throw System.Exception when the lengths differ. Divisions pass each
 * divisor through Helper.CheckForDivide0 first. Append is the one member that changes an existing
 * vector's length, by swapping in a larger backing array, and ToArray hands out that backing array
 * itself.
 */
using System;
using ZENDARO.VnaApp.CMath;

namespace ZENDARO.VnaApp.CMath
{
	public class FloatVector
	{
		/// <summary>
		/// Backing store. Append replaces this reference, so an array obtained from ToArray before
		/// an Append no longer follows the vector.
		/// </summary>
		private float[] dataBlock;

		private static Func<float, float> ht;

		/// <summary>
		/// Reads and writes the backing array directly. An index outside 0..Length-1 throws
		/// IndexOutOfRangeException.
		/// </summary>
		public float this[int position]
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

		public int Length => dataBlock.Length;

		public FloatVector()
		{
			// Empty vector of Length 0. Every operator applied to it returns another empty vector.
			dataBlock = new float[0];
		}

		public FloatVector(int length)
		{
			// Elements start at 0. A negative length throws OverflowException at array creation.
			dataBlock = new float[length];
		}

		public FloatVector(int length, float defaultValue)
		{
			dataBlock = new float[length];
			for (var i = 0; i < length; i++)
			{
				dataBlock[i] = defaultValue;
			}
		}

		public float[] ToArray()
		{
			// Returns the backing array itself, not a copy, so writes to it change this vector.
			return dataBlock;
		}

		public static FloatVector operator *(float left, FloatVector right)
		{
			var floatVector = new FloatVector(right.Length);
			for (var i = 0; i < right.Length; i++)
			{
				// Each product is formed in double and narrowed once. Example: 2 * [1,3] gives
				// [2,6].
				floatVector[i] = ((float)((double)left * (double)right[i]));
			}
			return floatVector;
		}

		public static FloatVector operator *(FloatVector left, float right)
		{
			var floatVector = new FloatVector(left.Length);
			for (var i = 0; i < left.Length; i++)
			{
				floatVector[i] = ((float)((double)left[i] * (double)right));
			}
			return floatVector;
		}

		public static FloatVector operator *(FloatVector left, FloatVector right)
		{
			// The length check comes before allocation, so a mismatch leaves nothing half-built.
			if (left.Length != right.Length)
			{
				throw new Exception("Error try to multiple two vectors with mismatch size");
			}
			var floatVector = new FloatVector(left.Length);
			for (var i = 0; i < left.Length; i++)
			{
				floatVector[i] = ((float)((double)left[i] * (double)right[i]));
			}
			return floatVector;
		}

		public static FloatVector operator /(float left, FloatVector right)
		{
			var floatVector = new FloatVector(right.Length);
			for (var i = 0; i < right.Length; i++)
			{
				// A local copy goes to the check, so any change Helper.CheckForDivide0 makes never
				// reaches right's stored element.
				var divisor = right[i];
				Helper.CheckForDivide0(ref divisor);
				floatVector[i] = ((float)((double)left / (double)divisor));
			}
			return floatVector;
		}

		public static FloatVector operator /(FloatVector left, float right)
		{
			var floatVector = new FloatVector(left.Length);
			for (var i = 0; i < left.Length; i++)
			{
				// The divisor is re-read from right on each pass, so each element is divided by a
				// freshly checked value.
				var divisor = right;
				Helper.CheckForDivide0(ref divisor);
				// This quotient is computed in float, unlike the other operators, which compute in
				// double.
				floatVector[i] = ((float)left[i] / divisor);
			}
			return floatVector;
		}

		public static FloatVector operator /(FloatVector left, FloatVector right)
		{
			if (left.Length != right.Length)
			{
				throw new Exception("Error try to divide two vectors with mismatch size");
			}
			var floatVector = new FloatVector(left.Length);
			for (var i = 0; i < left.Length; i++)
			{
				var divisor = right[i];
				Helper.CheckForDivide0(ref divisor);
				floatVector[i] = ((float)((double)left[i] / (double)divisor));
			}
			return floatVector;
		}

		public static FloatVector operator +(float left, FloatVector right)
		{
			var floatVector = new FloatVector(right.Length);
			for (var i = 0; i < right.Length; i++)
			{
				floatVector[i] = ((float)((double)left + (double)right[i]));
			}
			return floatVector;
		}

		public static FloatVector operator +(FloatVector left, float right)
		{
			var floatVector = new FloatVector(left.Length);
			for (var i = 0; i < left.Length; i++)
			{
				floatVector[i] = ((float)((double)left[i] + (double)right));
			}
			return floatVector;
		}

		public static FloatVector operator +(FloatVector left, FloatVector right)
		{
			if (left.Length != right.Length)
			{
				throw new Exception("Error try to add two vectors with mismatch size");
			}
			var floatVector = new FloatVector(left.Length);
			for (var i = 0; i < left.Length; i++)
			{
				floatVector[i] = ((float)((double)left[i] + (double)right[i]));
			}
			return floatVector;
		}

		public static FloatVector operator -(float left, FloatVector right)
		{
			var floatVector = new FloatVector(right.Length);
			for (var i = 0; i < right.Length; i++)
			{
				// The scalar is the minuend. Example: 1 - [2,3] gives [-1,-2].
				floatVector[i] = ((float)((double)left - (double)right[i]));
			}
			return floatVector;
		}

		public static FloatVector operator -(FloatVector left, float right)
		{
			var floatVector = new FloatVector(left.Length);
			for (var i = 0; i < left.Length; i++)
			{
				floatVector[i] = ((float)((double)left[i] - (double)right));
			}
			return floatVector;
		}

		public static FloatVector operator -(FloatVector left, FloatVector right)
		{
			if (left.Length != right.Length)
			{
				throw new Exception("Error try to subtract two vectors with mismatch size");
			}
			var floatVector = new FloatVector(left.Length);
			for (var i = 0; i < left.Length; i++)
			{
				floatVector[i] = ((float)((double)left[i] - (double)right[i]));
			}
			return floatVector;
		}

		public static FloatVector operator -(FloatVector value)
		{
			// Negation is done through ApplyMath, so it also returns a new vector.
			return value.ApplyMath((float c) => -c);
		}

		public FloatVector ApplyMath(Func<float, float> operatorDelegate)
		{
			// Maps each element through the delegate into a new vector of the same length.
			// Example: x => x*x on [1,2,3] gives [1,4,9].
			var floatVector = new FloatVector(Length);
			for (var i = 0; i < Length; i++)
			{
				floatVector[i] = (float)operatorDelegate(this[i]);
			}
			return floatVector;
		}

		public FloatVector ApplyMath(Func<float, float, float> operatorDelegate, FloatVector v)
		{
			// Pairs elements by index, so both vectors must have the same length. Example: (a,b)
			// => a-b on [5,6] and [1,2] gives [4,4].
			if (Length != v.Length)
			{
				throw new Exception("mismatch vector size");
			}
			var floatVector = new FloatVector(Length);
			for (var i = 0; i < Length; i++)
			{
				floatVector[i] = operatorDelegate(this[i], v[i]);
			}
			return floatVector;
		}

		private FloatVector Math(Func<double, float, float> operatorDelegate, float f, FloatVector v)
		{
			// The loop bound is this vector's Length, but the elements are read from v, so v must
			// be at least that long. f is passed to the delegate widened to double.
			var floatVector = new FloatVector(Length);
			for (var i = 0; i < Length; i++)
			{
				floatVector[i] = operatorDelegate((double)f, v[i]);
			}
			return floatVector;
		}

		private FloatVector Math(Func<float, float, float> operatorDelegate, FloatVector v, float f)
		{
			// Same shape as the overload above: it loops over this vector's Length, reads from v,
			// and passes f unchanged as the second argument.
			var floatVector = new FloatVector(Length);
			for (var i = 0; i < Length; i++)
			{
				floatVector[i] = operatorDelegate(v[i], f);
			}
			return floatVector;
		}

		public FloatVector Append(float f)
		{
			// Keeps a copy of the old contents, because the next step replaces dataBlock with a
			// fresh, larger array.
			var data = new float[dataBlock.Length];
			for (int i = 0; i < dataBlock.Length; i++)
			{
				data[i] = dataBlock[i];
			}
			var newLength = dataBlock.Length + 1;
			dataBlock = new float[newLength];
			for (int i = 0; i < newLength - 1; i++)
			{
				// GetValue returns a boxed object, which the cast unboxes back to float.
				dataBlock[i] = (float)data.GetValue(i);
			}
			dataBlock[newLength - 1] = f;
			// The vector is changed in place and returned, so calls can chain. Example:
			// [1,2].Append(5) gives [1,2,5].
			return this;
		}
	}
}
