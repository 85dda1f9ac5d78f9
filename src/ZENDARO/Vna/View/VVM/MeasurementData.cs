/*
 * Groups a raw, an absolute and a relative complex reading with a signal-detected flag. Clone
 * copies each group through its own Clone, and Clear empties them in place.
 */
using ZENDARO.Vna.View.VVM;

namespace ZENDARO.Vna.View.VVM
{
	public class MeasurementData : IMeasurementData
	{
        internal MeasurementData() 
        {
            SignalDetected = true;
        }

        public bool SignalDetected { get; set; }

        public IData<float> Raw { get; internal set; }
        public IData<float> Absolute { get; internal set; }
        public IData<float> Relative { get; internal set; }

        public IMeasurementData Clone()
        {
            MeasurementData clone = new MeasurementData();
            clone.SignalDetected = this.SignalDetected;
            clone.Raw = this.Raw.Clone();
            clone.Absolute = this.Absolute.Clone();
            clone.Relative = this.Relative.Clone();

            return clone;
        }

        public void Clear()
        {
            // Resets the flag to true, matching the constructor, so a cleared entry looks freshly
            // built.
            SignalDetected = true;
            Raw.Clear();
            Absolute.Clear();
            Relative.Clear();
        }
    }
}
