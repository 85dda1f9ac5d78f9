using System;

namespace ZENDARO.Common.Validations
{
	/// <summary>
	/// Holds min, max, step and a current value. Nothing here checks that min &lt;= max or that Val
	/// is in range; setters store values as given.
	/// </summary>
	public class ValidationSpec<T>: IValidationSpec<T>, ICloneable where T: IComparable 
	{
		private T _max;
		private T _min;


		/// <summary>
		/// Validation Spec constructor without Step Size
		/// </summary>
		/// <param name="min"></param>
		/// <param name="max"></param>
		public ValidationSpec(T min, T max)
		{
			// StepSize, DefaultVal and Val stay default(T), which is 0 for numeric T.
			_max = max;
			_min = min;
		}

		/// <summary>
		/// Validation Spec constructor
		/// </summary>
		/// <param name="min">min</param>
		/// <param name="max">max</param>
		/// <param name="stepSize">stepSize</param>
		public ValidationSpec(T min, T max, T stepSize)
		{
			_max = max;
			_min = min;
			StepSize = stepSize;
		}

		/// <summary>
		/// Validation Spec constructor with defaultValue
		/// </summary>
		/// <param name="min"></param>
		/// <param name="max"></param>
		/// <param name="stepSize"></param>
		/// <param name="defaultVal"></param>
		public ValidationSpec(T min, T max, T stepSize, T defaultVal)
		{
			_max = max;
			_min = min;
			StepSize = stepSize;
			DefaultVal = defaultVal;
			// Val starts out equal to DefaultVal.
			Val = DefaultVal;
		}
	
		/// <summary>
		/// DefaultVal, can be used as resetted value
		/// </summary>
		public T DefaultVal { get; set; }
	
		/// <summary>
		/// Maximum Value
		/// </summary>
        public virtual T Max
		{
			get { return _max; }
			set { _max = value; }
		}
	
		/// <summary>
		/// Minimum Value
		/// </summary>
		public virtual T Min
		{
			get { return _min; }
			set { _min = value; }
		}
	
		/// <summary>
		/// StepSize
		/// </summary>
		public T StepSize { get; set; }
		
		/// <summary>
		/// Validated Value
		/// </summary>
		public T Val { get; set; }

		#region ICloneable Members

		/// <summary>
		/// ICloneable
		/// </summary>
		/// <returns></returns>
		public virtual object Clone()
		{
			// Always yields a plain ValidationSpec, even when called on a derived instance such as
			// SweepValidationSpec. Fields are copied by assignment.
			return new ValidationSpec<T>(this.Min, this.Max, this.StepSize, this.DefaultVal) { Val = this.Val};
		}
        #endregion
    }
}
