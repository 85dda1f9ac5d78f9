/*
 * Measurement record for one type, with reference data and stored measurements. SaveReference
 * takes raw real and imaginary floats and a signal flag, mirroring the Raw pair and SignalDetected
 * of IMeasurementData.
 */
using System.Collections.Generic;
using ZENDARO.Core.View;
using ZENDARO.VnaGui.View;
using static ZENDARO.VnaGui.View.GuiEnum;

namespace ZENDARO.Vna.View.VVM
{
    public interface IMeasurementObject
    {
        VVMMeasurementType MeasurementType { get; }

        DataType FinalDataType { get; }

        IMeasurementData ReferenceData { get; set; }

        List<IMeasurementData> StoredMeasurements { get; }

        void SaveReference(float rawReal, float rawImag, bool signalDetected);

        void ClearReference();

        IMeasurementObject Clone();
    }
}
