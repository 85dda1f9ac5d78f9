/*
 * Holds one measurement kind with its reference reading and a list of stored readings.
 * SaveReference and ClearReference switch FinalDataType between HasReference and Raw while
 * updating the reference in place. Clone copies the reference and every stored entry into new
 * MeasurementData objects, so the copy shares no reading objects with the source.
 */
using static ZENDARO.VnaGui.View.GuiEnum;
using System.Collections.Generic;

namespace ZENDARO.Vna.View.VVM
{
	public class MeasurementObject : IMeasurementObject
	{
        public MeasurementObject(VVMMeasurementType measurementType)
        {
            MeasurementType = measurementType;
        }

        public VVMMeasurementType MeasurementType { get; private set; }

        public DataType FinalDataType { get; set; }
        public IMeasurementData ReferenceData { get; set; }
        public List<IMeasurementData> StoredMeasurements { get; internal set; }

        public void SaveReference(float rawReal, float rawImag, bool signalDetected)
        {
            FinalDataType = DataType.HasReference;

            this.ReferenceData.SignalDetected = signalDetected;

            // With no signal, only the flag changes, and the raw reference values and their set
            // flags keep whatever they held before.
            if (signalDetected)
            {
                this.ReferenceData.Raw.Real.Value = rawReal;
                this.ReferenceData.Raw.Imag.Value = rawImag;
            }
        }

        public void ClearReference()
        {
            FinalDataType = DataType.Raw;
            ReferenceData.Clear();
        }

        public IMeasurementObject Clone()
        {
            // The reference is rebuilt as a new MeasurementData from its cloned parts rather than
            // through its own Clone.
            MeasurementObject clone = new MeasurementObject(this.MeasurementType) { FinalDataType = this.FinalDataType, ReferenceData = new MeasurementData { SignalDetected = this.ReferenceData.SignalDetected, Raw = this.ReferenceData.Raw.Clone(), Absolute = this.ReferenceData.Absolute.Clone(), Relative = this.ReferenceData.Relative.Clone() } };
            clone.StoredMeasurements = CloneStoredMeasurements(StoredMeasurements);

            return clone;
        }

        private static List<IMeasurementData> CloneStoredMeasurements(List<IMeasurementData> storedMeasurements)
        {
            // Capacity matches the source count, and an empty source gives an empty list.
            List<IMeasurementData> measurements = new List<IMeasurementData>(storedMeasurements.Count);
            foreach (IMeasurementData m in storedMeasurements)
            {
                measurements.Add(new MeasurementData { SignalDetected = m.SignalDetected, Raw = m.Raw.Clone(), Absolute = m.Absolute.Clone(), Relative = m.Relative.Clone() });
            }
            return measurements;
        }
    }
}
