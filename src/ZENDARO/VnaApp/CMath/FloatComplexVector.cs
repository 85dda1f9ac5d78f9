using System;

namespace ZENDARO.VnaApp.CMath
{
	/// <summary>
	/// Represents a vector that contains floating point complex
	/// </summary>
	public class FloatComplexVector
	{
		/// <summary>
		/// Backing store for the elements; ToArray hands out this same array, so writes through it
		/// change the vector.
		/// </summary>
		private FloatComplex[] dataBlock;
		
		/// <summary>
		/// Every element starts as the default FloatComplex, which is (0,0). A negative length
		/// throws from the array allocation.
		/// </summary>
		public FloatComplexVector(int length)
		{
			dataBlock = new FloatComplex[length];
		}
		
		/// <summary>
		/// Each element gets a copy of defaultValue, because FloatComplex is a struct.
		/// </summary>
		public FloatComplexVector(int length, FloatComplex defaultValue)
		{
			dataBlock = new FloatComplex[length];
			for (int i = 0; i < length; ++i) {
				dataBlock[i] = defaultValue;
			}
		}

		/// <summary>
		/// Pairs element i of realVector with element i of imagVector. Both vectors must have the
		/// same length, or construction throws before any array is allocated.
		/// </summary>
		public FloatComplexVector(FloatVector realVector, FloatVector imagVector)
		{
			if (realVector.Length != imagVector.Length) {
				throw new Exception("Error to initialize with real and imaginary vector of mismatch size");
			}
			dataBlock = new FloatComplex[realVector.Length];
			for (int i = 0; i < realVector.Length; ++i) {
				dataBlock[i] = new FloatComplex(realVector[i], imagVector[i]);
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
		/// Accesses a specific position in the vector
		/// </summary>
		/// <param name="position"></param>
		/// <returns></returns>
		public FloatComplex this[int position] {
			get {
				return dataBlock[position];
			}
			set {
				dataBlock[position] = value;
			}
		}
		
		/// <summary>
		/// Converts to a array
		/// </summary>
		/// <returns>Underlying data block of the vector</returns>
		public FloatComplex[] ToArray()
		{
			// Returns the live backing array, not a copy. Writes to it show up in this vector, and
			// the array stays tied to this instance.
			return dataBlock;
		}
		
		/// <summary>
		/// Accesses a specific range in the vector
		/// </summary>
		/// <param name="range"></param>
		/// <returns>A new Vector that contains the specified range</returns>
		public FloatComplexVector this[Range range] {
			// Builds a new vector with range.NumElements entries, taking every Interval-th element
			// from Start. For example, Start 2, Interval 3 and NumElements 4 pick indices 2, 5, 8
			// and 11. Any index past the end throws from the int indexer.
			get {
				FloatComplexVector returnvalue = new FloatComplexVector(range.NumElements);
				for (int i = 0; i < range.NumElements; ++i) {
					returnvalue[i] = this[range.Start + range.Interval * i];
				}
				return returnvalue;
			}
		}
		
		/// <summary>
		/// Multiply a FloatComplexVector with a constant to produce a new FloatComplexVector
		/// </summary>
		/// <param name="left"></param>
		/// <param name="right"></param>
		/// <returns>a new FloatComplexVector with all the members multiplied by the constant</returns>
		public static FloatComplexVector operator*(float left, FloatComplexVector right)
		{
			// The float argument is passed first, so Math(float, vector) yields left * right[i]
			// for each element.
			return right.Math(((c, t)=>FloatComplex.Multiply(c, t)), left, right);
		}

		/// <summary>
		/// Multiply a FloatComplexVector with a constant to produce a new FloatComplexVector
		/// </summary>
		/// <param name="left"></param>
		/// <param name="right"></param>
		/// <returns>a new FloatComplexVector with all the multiples by the constant</returns>
		public static FloatComplexVector operator*(FloatComplex left, FloatComplexVector right)
		{
			return right.Math(((c, t)=>FloatComplex.Multiply(c, t)), left, right);
		}
		
		/// <summary>
		/// Multiply a FloatComplexVector with a constant to produce a new FloatComplexVector
		/// </summary>
		/// <param name="left"></param>
		/// <param name="right"></param>
		/// <returns>a new FloatComplexVector with all the multiples by the constant</returns>
		public static FloatComplexVector operator*(FloatComplexVector left, float right)
		{
			return left.Math(((c, t)=>FloatComplex.Multiply(c, t)), left, right);
		}
		
		/// <summary>
		/// Multiply a FloatComplexVector with a constant to produce a new FloatComplexVector
		/// </summary>
		/// <param name="left"></param>
		/// <param name="right"></param>
		/// <returns>a new FloatComplexVector with all the multiples by the constant</returns>
		public static FloatComplexVector operator*(FloatComplexVector left, FloatComplex right)
		{
			return left.Math(((c, t)=>FloatComplex.Multiply(c, t)), left, right);
		}
		
		/// <summary>
		/// Multiply two FloatComplexVector to produce a new FloatComplexVector
		/// </summary>
		/// <param name="left"></param>
		/// <param name="right"></param>
		/// <returns>a new FloatComplexVector with all the members multiplied by corresponding member of the right vector</returns>
		public static FloatComplexVector operator*(FloatComplexVector left, FloatComplexVector right)
		{
			// Element-wise product. ApplyMath throws if the lengths differ.
			return left.ApplyMath(((c, t)=>FloatComplex.Multiply(c,t)), right);
		}

		/// <summary>
		/// Divide a FloatComplexVector with a constant to produce a new FloatComplexVector
		/// </summary>
		/// <param name="left"></param>
		/// <param name="right"></param>
		/// <returns>a new FloatComplexVector with all the members divided by the constant</returns>
		public static FloatComplexVector operator/(float left, FloatComplexVector right)
		{
			// Computes left / right[i] for each element, so every element of the vector is a
			// divisor. Each one goes through the complex zero-divisor check.
			return right.Math(((c, t)=>FloatComplex.Divide(c, t)), left, right);
		}

		/// <summary>
		/// Divide a FloatComplexVector with a constant to produce a new FloatComplexVector
		/// </summary>
		/// <param name="left"></param>
		/// <param name="right"></param>
		/// <returns>a new FloatComplexVector with all the members divided by the constant</returns>
		public static FloatComplexVector operator/(FloatComplex left, FloatComplexVector right)
		{
			// Divides the constant by each element, not the element by the constant.
			return right.Math(((c, t)=>FloatComplex.Divide(c, t)), left, right);
		}
		
		/// <summary>
		/// Divide a FloatComplexVector with a constant to produce a new FloatComplexVector
		/// </summary>
		/// <param name="left"></param>
		/// <param name="right"></param>
		/// <returns>a new FloatComplexVector with all the members divided by the constant</returns>
		public static FloatComplexVector operator/(FloatComplexVector left, float right)
		{
			// Computes right[i]-independent division: left[i] / right, with right checked for zero
			// on every element.
			return left.Math(((c, t)=>FloatComplex.Divide(c, t)), left, right);
		}
		
		/// <summary>
		/// Divide a FloatComplexVector with a constant to produce a new FloatComplexVector
		/// </summary>
		/// <param name="left"></param>
		/// <param name="right"></param>
		/// <returns>a new FloatComplexVector with all the members divided by the constant</returns>
		public static FloatComplexVector operator/(FloatComplexVector left, FloatComplex right)
		{
			return left.Math(((c, t)=>FloatComplex.Divide(c, t)), left, right);
		}
		
		/// <summary>
		/// Divide a FloatComplexVector by another FloatComplexVector, members wise, to produce a new FloatComplexVector
		/// </summary>
		/// <param name="left"></param>
		/// <param name="right"></param>
		/// <returns>a new FloatComplexVector with all the members member-wise divided by corresponding member of the right vector</returns>
		public static FloatComplexVector operator/(FloatComplexVector left, FloatComplexVector right)
		{
			// Element-wise quotient. The lengths must match, and each right[i] passes the
			// zero-divisor check.
			return left.ApplyMath(((c, t)=>FloatComplex.Divide(c,t)), right);
		}

		/// <summary>
		/// Add a FloatComplexVector with a constant to produce a new FloatComplexVector
		/// </summary>
		/// <param name="left"></param>
		/// <param name="right"></param>
		/// <returns>a new FloatComplexVector with all the members added by the constant</returns>
		public static FloatComplexVector operator+(float left, FloatComplexVector right)
		{
			return right.Math(((c, t)=>FloatComplex.Add(c, t)), left, right);
		}

		/// <summary>
		/// Add a FloatComplexVector with a constant to produce a new FloatComplexVector
		/// </summary>
		/// <param name="left"></param>
		/// <param name="right"></param>
		/// <returns>a new FloatComplexVector with all the members added by the constant</returns>
		public static FloatComplexVector operator+(FloatComplex left, FloatComplexVector right)
		{
			return right.Math(((c, t)=>FloatComplex.Add(c, t)), left, right);
		}
		
		/// <summary>
		/// Add a FloatComplexVector with a constant to produce a new FloatComplexVector
		/// </summary>
		/// <param name="left"></param>
		/// <param name="right"></param>
		/// <returns>a new FloatComplexVector with all the members added by the constant</returns>
		public static FloatComplexVector operator+(FloatComplexVector left, float right)
		{
			return left.Math(((c, t)=>FloatComplex.Add(c, t)), left, right);
		}
		
		/// <summary>
		/// Add a FloatComplexVector with a constant to produce a new FloatComplexVector
		/// </summary>
		/// <param name="left"></param>
		/// <param name="right"></param>
		/// <returns>a new FloatComplexVector with all the members added by the constant</returns>
		public static FloatComplexVector operator+(FloatComplexVector left, FloatComplex right)
		{
			return left.Math(((c, t)=>FloatComplex.Add(c, t)), left, right);
		}
		
		/// <summary>
		/// Add two FloatComplexVector to produce a new FloatComplexVector
		/// </summary>
		/// <param name="left"></param>
		/// <param name="right"></param>
		/// <returns>a new FloatComplexVector with all the members added by corresponding member of the right vector</returns>
		public static FloatComplexVector operator+(FloatComplexVector left, FloatComplexVector right)
		{
			return left.ApplyMath(((c, t)=>FloatComplex.Add(c,t)), right);
		}
		
		/// <summary>
		/// Subtract a FloatComplexVector with a constant to produce a new FloatComplexVector
		/// </summary>
		/// <param name="left"></param>
		/// <param name="right"></param>
		/// <returns>a new FloatComplexVector with all the members subtracted by the constant</returns>
		public static FloatComplexVector operator-(float left, FloatComplexVector right)
		{
			// Order matters here: the result is left - right[i], not right[i] - left.
			return right.Math(((c, t)=>FloatComplex.Subtract(c, t)), left, right);
		}

		/// <summary>
		/// Subtract a FloatComplexVector with a constant to produce a new FloatComplexVector
		/// </summary>
		/// <param name="left"></param>
		/// <param name="right"></param>
		/// <returns>a new FloatComplexVector with all the members subtracted by the constant</returns>
		public static FloatComplexVector operator-(FloatComplex left, FloatComplexVector right)
		{
			// Order matters here: the result is left - right[i], not right[i] - left.
			return right.Math(((c, t)=>FloatComplex.Subtract(c, t)), left, right);
		}
		
		/// <summary>
		/// Subtract a FloatComplexVector with a constant to produce a new FloatComplexVector
		/// </summary>
		/// <param name="left"></param>
		/// <param name="right"></param>
		/// <returns>a new FloatComplexVector with all the members subtracted by the constant</returns>
		public static FloatComplexVector operator-(FloatComplexVector left, float right)
		{
			return left.Math(((c, t)=>FloatComplex.Subtract(c, t)), left, right);
		}
		
		/// <summary>
		/// Subtract a FloatComplexVector with a constant to produce a new FloatComplexVector
		/// </summary>
		/// <param name="left"></param>
		/// <param name="right"></param>
		/// <returns>a new FloatComplexVector with all the members subtracted by the constant</returns>
		public static FloatComplexVector operator-(FloatComplexVector left, FloatComplex right)
		{
			return left.Math(((c, t)=>FloatComplex.Subtract(c, t)), left, right);
		}
		
		/// <summary>
		/// Subtract a FloatComplexVector by another FloatComplexVector, members wise, to produce a new FloatComplexVector
		/// </summary>
		/// <param name="left"></param>
		/// <param name="right"></param>
		/// <returns>a new FloatComplexVector with all the members member-wise subtracted by corresponding member of the right vector</returns>
		public static FloatComplexVector operator-(FloatComplexVector left, FloatComplexVector right)
		{
			// Element-wise difference, left[i] - right[i]. The lengths must match.
			return left.ApplyMath(((c, t)=>FloatComplex.Subtract(c, t)), right);
		}
		
		/// <summary>
		/// Negate a FloatComplexVector
		/// </summary>
		/// <param name="value"></param>
		/// <returns>a new FloatComplexVector with all the elements negated</returns>
		public static FloatComplexVector operator-(FloatComplexVector value)
		{
			// The lambda picks the FloatComplex-returning ApplyMath overload, so the result is a
			// complex vector.
			return value.ApplyMath((c=>-c));
		}
		
		/// <summary>
		/// Applys member wise with the unary function
		/// </summary>
		/// <param name="operatorDelegate"></param>
		/// <returns></returns>
		public FloatComplexVector ApplyMath(Func<FloatComplex, FloatComplex> operatorDelegate)
		{
			// Always allocates a new vector of the same length. An empty vector gives an empty
			// result.
			FloatComplexVector returnvalue = new FloatComplexVector(Length);
			for (int i = 0; i < Length; ++i) {
				returnvalue[i] = operatorDelegate(this[i]);
			}
			return returnvalue;
		}

		/// <summary>
		/// Applys member wise with the unary function
		/// </summary>
		/// <param name="operatorDelegate"></param>
		/// <returns></returns>
		public FloatVector ApplyMath(Func<FloatComplex, float> operatorDelegate)
		{
			// Maps each element to a float, as with magnitude or phase, and returns a real
			// FloatVector of the same length.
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
		public FloatComplexVector ApplyMath(Func<FloatComplex, FloatComplex, FloatComplex> operatorDelegate, FloatComplexVector v)
		{
			// The lengths are compared before allocating, so a mismatch throws without producing a
			// partial result.
			if (Length != v.Length)
				throw new Exception("mismatch vector size");
			FloatComplexVector returnvalue = new FloatComplexVector(Length);
			for (int i = 0; i < Length; ++i) {
				returnvalue[i] = operatorDelegate(this[i], v[i]);
			}
			return returnvalue;
		}
		
		/// <summary>
		/// Mathematical func represents (float, FloatComplex)
		/// </summary>
		/// <param name="operatorDelegate"></param>
		/// <param name="f"></param>
		/// <param name="v"></param>
		/// <returns></returns>
		private FloatComplexVector Math(Func<float, FloatComplex, FloatComplex> operatorDelegate, float f, FloatComplexVector v)
		{
			// The loop runs over this instance's Length while reading v. Every caller passes the
			// same vector as both the receiver and v.
			FloatComplexVector returnvalue = new FloatComplexVector(Length);
			for (int i = 0; i < Length; ++i) {
				returnvalue[i] = operatorDelegate(f, v[i]);
			}
			return returnvalue;
		}
		
		/// <summary>
		/// Mathematical func represents (FloatComplex, float)
		/// </summary>
		/// <param name="operatorDelegate"></param>
		/// <param name="v"></param>
		/// <param name="f"></param>
		/// <returns></returns>
		private FloatComplexVector Math(Func<FloatComplex, float, FloatComplex> operatorDelegate, 
		                                FloatComplexVector v, float f)
		{
			// The loop runs over this instance's Length while reading v. Every caller passes the
			// same vector as both the receiver and v.
			FloatComplexVector returnvalue = new FloatComplexVector(Length);
			for (int i = 0; i < Length; ++i) {
				returnvalue[i] = operatorDelegate(v[i], f);
			}
			return returnvalue;
		}
		
		/// <summary>
		/// Mathematical func represents (FloatComplex, FloatComplex)
		/// </summary>
		/// <param name="operatorDelegate"></param>
		/// <param name="c"></param>
		/// <param name="v"></param>
		/// <returns></returns>
		private FloatComplexVector Math(Func<FloatComplex, FloatComplex, FloatComplex> operatorDelegate,
		                                FloatComplex c, FloatComplexVector v)
		{
			// The constant stays the left operand. This keeps the order for the non-commutative
			// subtraction and division.
			FloatComplexVector returnvalue = new FloatComplexVector(Length);
			for (int i = 0; i < Length; ++i) {
				returnvalue[i] = operatorDelegate(c, v[i]);
			}
			return returnvalue;
		}
		
		/// <summary>
		/// Mathematical func represents (FloatComplex, FloatComplex)
		/// </summary>
		/// <param name="operatorDelegate"></param>
		/// <param name="v"></param>
		/// <param name="c"></param>
		/// <returns></returns>
		private FloatComplexVector Math(Func<FloatComplex, FloatComplex, FloatComplex> operatorDelegate, 
		                                FloatComplexVector v, FloatComplex c)
		{
			// The vector element stays the left operand. This keeps the order for the
			// non-commutative subtraction and division.
			FloatComplexVector returnvalue = new FloatComplexVector(Length);
			for (int i = 0; i < Length; ++i) {
				returnvalue[i] = operatorDelegate(v[i], c);
			}
			return returnvalue;
		}
	}
}
