using System;

namespace ZENDARO.VnaApp.CMath
{
	/// <summary>
	/// Represents a vector that contains only floating point numbers
	/// </summary>
	public class FloatVector
	{
		private float[] dataBlock;

		/// <summary>
		/// Default ctor for empty vector
		/// </summary>
		public FloatVector()
		{
			// A zero-length array, so Length is 0 and every loop over it does nothing.
			dataBlock = new float[0];
		}

		/// <summary>
		/// Creates a new vector
		/// </summary>
		/// <param name="length">Length of the vector</param>
		public FloatVector(int length)
		{
			dataBlock = new float[length];
		}
		
		/// <summary>
		/// Creates a new vector with default value init
		/// </summary>
		/// <param name="length"></param>
		/// <param name="defaultValue"></param>
		public FloatVector(int length, float defaultValue)
		{
			dataBlock = new float[length];
			for (int i = 0; i < length; ++i) {
				dataBlock[i] = defaultValue;
			}
		}
		
		/// <summary>
		/// Gets length of the vector
		/// </summary>
		public int Length {
			get {
				return dataBlock.Length;
			}
		}
		
		/// <summary>
		/// Access a specific location in the vector
		/// </summary>
		/// <param name="position"></param>
		/// <returns></returns>
		public float this[int position] {
			get {
				return dataBlock[position];
			}
			set {
				dataBlock[position] = value;
			}
		}
		
		/// <summary>
		/// converts to a array
		/// </summary>
		/// <returns></returns>
		public float[] ToArray()
		{
			// Returns the live backing array rather than a copy. Note that Append later swaps in a
			// new array, and after that the earlier returned array no longer tracks the vector.
			return dataBlock;
		}
		
		/// <summary>
		/// Multiply a FloatVector with a constant to produce a new FloatVector
		/// </summary>
		/// <param name="left"></param>
		/// <param name="right"></param>
		/// <returns></returns>
		public static FloatVector operator*(float left, FloatVector right)
		{
			FloatVector returnvalue = new FloatVector(right.Length);
			for (int i = 0; i < right.Length; ++i) {
				returnvalue[i] = left * right[i];
			}
			return returnvalue;
		}
		
		/// <summary>
		/// Multiply a FloatVector with a constant to produce a new FloatVector
		/// </summary>
		/// <param name="left"></param>
		/// <param name="right"></param>
		/// <returns></returns>
		public static FloatVector operator*(FloatVector left, float right)
		{
			FloatVector returnvalue = new FloatVector(left.Length);
			for (int i = 0; i < left.Length; ++i) {
				returnvalue[i] = left[i] * right;
			}
			return returnvalue;
		}
		
		/// <summary>
		/// Multiply two FloatVector to produce a new FloatVector
		/// </summary>
		/// <param name="left"></param>
		/// <param name="right"></param>
		/// <returns></returns>
		public static FloatVector operator*(FloatVector left, FloatVector right)
		{
			// Element-wise product; a length mismatch throws before anything is allocated.
			if (left.Length != right.Length) {
				throw new Exception("Error try to multiple two vectors with mismatch size");
			}
			FloatVector returnvalue = new FloatVector(left.Length);
			for (int i = 0; i < left.Length; ++i) {
				returnvalue[i] = left[i] * right[i];
			}
			return returnvalue;
		}
		
		/// <summary>
		/// Divide a FloatVector by a constant to produce a new FloatVector
		/// </summary>
		/// <param name="left"></param>
		/// <param name="right"></param>
		/// <returns></returns>
		public static FloatVector operator/(float left, FloatVector right)
		{
			FloatVector returnvalue = new FloatVector(right.Length);
			for (int i = 0; i < right.Length; ++i) {
				// Copied into a local because CheckForDivide0 takes it by ref, which keeps the
				// vector's own element from being changed.
				float rightvalue = right[i];
				Helper.CheckForDivide0(ref rightvalue);
				returnvalue[i] = left / rightvalue;
			}
			return returnvalue;
		}
		
		/// <summary>
		/// Divide a FloatVector by a constant to produce a new FloatVector
		/// </summary>
		/// <param name="left"></param>
		/// <param name="right"></param>
		/// <returns></returns>
		public static FloatVector operator/(FloatVector left, float right)
		{
			FloatVector returnvalue = new FloatVector(left.Length);
			for (int i = 0; i < left.Length; ++i) {
				// The same scalar divisor is checked again on every element. It is copied so the
				// caller's value is never passed by ref.
				float rightvalue = right;
				Helper.CheckForDivide0(ref rightvalue);
				returnvalue[i] = left[i] / rightvalue;
			}
			return returnvalue;
		}
		
		/// <summary>
		/// Divide two FloatVector member wise to produce a new FloatVector
		/// </summary>
		/// <param name="left"></param>
		/// <param name="right"></param>
		/// <returns></returns>
		public static FloatVector operator/(FloatVector left, FloatVector right)
		{
			if (left.Length != right.Length) {
				throw new Exception("Error try to divide two vectors with mismatch size");
			}
			FloatVector returnvalue = new FloatVector(left.Length);
			for (int i = 0; i < left.Length; ++i) {
				// Each divisor is copied before the ref check, so right is left unchanged.
				float rightvalue = right[i];
				Helper.CheckForDivide0(ref rightvalue);
				returnvalue[i] = left[i] / rightvalue;
			}
			return returnvalue;
		}
		
		/// <summary>
		/// Add a FloatVector with a constant to produce a new FloatVector
		/// </summary>
		/// <param name="left"></param>
		/// <param name="right"></param>
		/// <returns></returns>
		public static FloatVector operator+(float left, FloatVector right)
		{
			FloatVector returnvalue = new FloatVector(right.Length);
			for (int i = 0; i < right.Length; ++i) {
				returnvalue[i] = left + right[i];
			}
			return returnvalue;
		}
		
		/// <summary>
		/// Add a FloatVector with a constant to produce a new FloatVector
		/// </summary>
		/// <param name="left"></param>
		/// <param name="right"></param>
		/// <returns></returns>
		public static FloatVector operator+(FloatVector left, float right)
		{
			FloatVector returnvalue = new FloatVector(left.Length);
			for (int i = 0; i < left.Length; ++i) {
				returnvalue[i] = left[i] + right;
			}
			return returnvalue;
		}
		
		/// <summary>
		/// Add two FloatVector to produce a new FloatVector
		/// </summary>
		/// <param name="left"></param>
		/// <param name="right"></param>
		/// <returns></returns>
		public static FloatVector operator+(FloatVector left, FloatVector right)
		{
			if (left.Length != right.Length) {
				throw new Exception("Error try to add two vectors with mismatch size");
			}
			FloatVector returnvalue = new FloatVector(left.Length);
			for (int i = 0; i < left.Length; ++i) {
				returnvalue[i] = left[i] + right[i];
			}
			return returnvalue;
		}
		
		
		/// <summary>
		/// Subtract a FloatVector with a constant to produce a new FloatVector
		/// </summary>
		/// <param name="left"></param>
		/// <param name="right"></param>
		/// <returns></returns>
		public static FloatVector operator-(float left, FloatVector right)
		{
			FloatVector returnvalue = new FloatVector(right.Length);
			for (int i = 0; i < right.Length; ++i) {
				// The result is left - right[i], not the reverse.
				returnvalue[i] = left - right[i];
			}
			return returnvalue;
		}
		
		/// <summary>
		/// Subtract a FloatVector with a constant to produce a new FloatVector
		/// </summary>
		/// <param name="left"></param>
		/// <param name="right"></param>
		/// <returns></returns>
		public static FloatVector operator-(FloatVector left, float right)
		{
			FloatVector returnvalue = new FloatVector(left.Length);
			for (int i = 0; i < left.Length; ++i) {
				returnvalue[i] = left[i] - right;
			}
			return returnvalue;
		}
		
		/// <summary>
		/// Subtract two FloatVector to produce a new FloatVector
		/// </summary>
		/// <param name="left"></param>
		/// <param name="right"></param>
		/// <returns></returns>
		public static FloatVector operator-(FloatVector left, FloatVector right)
		{
			if (left.Length != right.Length) {
				throw new Exception("Error try to subtract two vectors with mismatch size");
			}
			FloatVector returnvalue = new FloatVector(left.Length);
			for (int i = 0; i < left.Length; ++i) {
				returnvalue[i] = left[i] - right[i];
			}
			return returnvalue;
		}
		
		/// <summary>
		/// Negate FloatVector to produce a new FloatVector
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static FloatVector operator-(FloatVector value)
		{
			// Returns a new vector with each element negated; the source vector is not changed.
			return value.ApplyMath((c=>-c));
		}
		
		/// <summary>
		/// Applys member wise with the unary function
		/// </summary>
		/// <param name="operatorDelegate"></param>
		/// <returns></returns>
		public FloatVector ApplyMath(Func<float, float> operatorDelegate)
		{
			FloatVector returnvalue = new FloatVector(Length);
			for (int i = 0; i < Length; ++i) {
				returnvalue[i] = operatorDelegate(this[i]);
			}
			return returnvalue;
		}
		
		/// <summary>
		/// Applys member wise with the binary function
		/// </summary>
		/// <param name="operatorDelegate"></param>
		/// <param name="v"></param>
		/// <returns></returns>
		public FloatVector ApplyMath(Func<float, float, float> operatorDelegate, FloatVector v)
		{
			// The lengths must be equal, otherwise this throws before allocating.
			if (Length != v.Length)
				throw new Exception("mismatch vector size");
			FloatVector returnvalue = new FloatVector(Length);
			for (int i = 0; i < Length; ++i) {
				returnvalue[i] = operatorDelegate(this[i], v[i]);
			}
			return returnvalue;
		}
		
		/// <summary>
		/// Mathematical func represents (double, float)
		/// </summary>
		/// <param name="operatorDelegate"></param>
		/// <param name="f"></param>
		/// <param name="v"></param>
		/// <returns></returns>
		private FloatVector Math(Func<double, float, float> operatorDelegate, float f, FloatVector v)
		{
			FloatVector returnvalue = new FloatVector(Length);
			for (int i = 0; i < Length; ++i) {
				returnvalue[i] = operatorDelegate(f, v[i]);
			}
			return returnvalue;
		}
		
		/// <summary>
		/// Mathematical func represents (float, float)
		/// </summary>
		/// <param name="operatorDelegate"></param>
		/// <param name="v"></param>
		/// <param name="f"></param>
		/// <returns></returns>
		private FloatVector Math(Func<float, float, float> operatorDelegate, FloatVector v, float f)
		{
			FloatVector returnvalue = new FloatVector(Length);
			for (int i = 0; i < Length; ++i) {
				returnvalue[i] = operatorDelegate(v[i], f);
			}
			return returnvalue;
		}
		
		
		/// <summary>
		/// Appends the value to the end of the data block by creating a
		/// new one
		/// </summary>
		/// <param name="f"></param>
		/// <returns></returns>
		public FloatVector Append(float f)
		{
			// Takes a copy of the current elements, since dataBlock is replaced below.
			float[] datablock = new float[dataBlock.Length];
			int i;
			for (i = 0; i < dataBlock.Length; ++i) {
				datablock[i] = dataBlock[i];
			}
			int newNumElements = dataBlock.Length + 1;
			// The vector grows by exactly one element. For example, a length of 3 becomes 4 and f
			// lands at index 3.
			dataBlock = new float[newNumElements];
			for (int e = 0; e < newNumElements - 1; ++e) {
				dataBlock[e] = (float)datablock.GetValue(e);
			}
			dataBlock[newNumElements - 1] = f;
			// This instance is changed in place and also returned, so calls can be chained. Any
			// array obtained earlier from ToArray stops tracking the vector.
			return this;
		}
	}
}
