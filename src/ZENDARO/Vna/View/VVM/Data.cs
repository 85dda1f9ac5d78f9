/*
 * Holds a complex value as real and imaginary parts, each wrapped in a Param that tracks whether a
 * value has been set. Clone makes independent copies of both parts. Clearing resets only the set
 * flag and leaves the stored value in place.
 */
using static ZENDARO.Common.Terminator;

namespace ZENDARO.Vna.View.VVM
{
	public class Data<T> : IData<T>
	{
        public IParam<T> Real { get; set; }
        public IParam<T> Imag { get; set; }

        public IData<T> Clone()
        {
            Data<T> clone = new Data<T>();
            clone.Real = this.Real.Clone();
            clone.Imag = this.Imag.Clone();

            return clone;
        }

        public void Clear()
        {
            Real.ClearData();
            Imag.ClearData();
        }
    }

    public class Param<T> : IParam<T>
    {
        private T _value;

        public Param()
        {
            HasValue = false;
        }

        public T Value
        {
            get { return _value; }
            // Assigning any value, including default(T), marks the parameter as set.
            set { _value = value; HasValue = true; }
        }

        public string TerminatorString { get; set; }
        public TerminatorType Terminator { get; set; }
        public bool HasValue { get; internal set; }

        public void ClearData()
        {
            // The old value stays in _value, and only this flag says it is no longer valid.
            HasValue = false;
        }

        public IParam<T> Clone()
        {
            Param<T> clone = new Param<T> { TerminatorString = this.TerminatorString, Terminator = this.Terminator };
            // A cleared parameter copies as unset with a default Value, so its stale value never
            // reaches the clone.
            if (HasValue)
            {
                clone.Value = this.Value;
            }

            return clone;
        }
    }
}
