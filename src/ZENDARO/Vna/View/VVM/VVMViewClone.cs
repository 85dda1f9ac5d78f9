/*
 * Copies a VVM view group by group into a new VVMView. Frequency, amplitude and external-reference
 * values are copied field by field, and calibration and sweep are copied through VnaViewClone
 * helpers. Measurement data is cloned, so the copy shares no reading objects with the source.
 * After the collection is filled, the copy's current measurement is reselected from its own
 * collection.
 */
using static ZENDARO.VnaGui.View.GuiEnum;

namespace ZENDARO.Vna.View.VVM
{
	public static class VVMViewClone
    {
        public static IVVMView Clone(this IVVMView vvmView)
        {
            return CreateVVMView(vvmView);
        }

        private static IVVMView CreateVVMView(IVVMView srcView)
        {
            // The copy's application type is always VVM, whatever the source carries.
            VVMView dest = new VVMView(Core.View.CoreGuiEnum.ApplicationEnum.VVM)
            {
                Frequency = new ZENDARO.VnaGui.View.Frequency
                {
                    CWFreq = srcView.Frequency.CWFreq,
                    IsCWFreq = srcView.Frequency.IsCWFreq,
                    StartFrequency = srcView.Frequency.StartFrequency,
                    StopFrequency = srcView.Frequency.StopFrequency,
                    CenterFrequency = srcView.Frequency.CenterFrequency,
                    SpanFrequency = srcView.Frequency.SpanFrequency
                },
                Measurement = new Measurement
                {
                    MeasurementType = srcView.Measurement.MeasurementType,
                    MeasurementFormat = srcView.Measurement.MeasurementFormat,
                    MeasurementCollection = new System.Collections.Generic.Dictionary<VVMMeasurementType, IMeasurementObject>(srcView.Measurement.MeasurementCollection.Count),
                    FinalData = srcView.Measurement.FinalData.Clone(),
                    IsTableViewOn = srcView.Measurement.IsTableViewOn,
                    ActiveMeasurementNumber = srcView.Measurement.ActiveMeasurementNumber
                },
                Amplitude = new Amplitude
                {                   
                    ReadoutResolution = srcView.Amplitude.ReadoutResolution,
                    RefImpedance = srcView.Amplitude.RefImpedance
                },
                RFCal = VnaViewClone.CloneRFCalibration(srcView.RFCal),
                Sweep = VnaViewClone.CloneSweep(srcView.Sweep),
                ExternalReference = new ZENDARO.VnaGui.View.ExernalReference
                {
                    ExtFreqReferencePresent = srcView.ExternalReference.ExtFreqReferencePresent
                }
            };

            // The dictionary starts empty with the source's count as capacity and is filled here,
            // each object through its own Clone. Selecting the current measurement has to follow
            // this loop, and the lookup by MeasurementType throws KeyNotFoundException if the
            // source collection lacks that type.
            foreach (var measObj in srcView.Measurement.MeasurementCollection)
            {
                dest.Measurement.MeasurementCollection.Add(measObj.Key, measObj.Value.Clone());
            }
            ((IMeasurementPresenter)dest.Measurement).CurrentMeasurement = dest.Measurement.MeasurementCollection[dest.Measurement.MeasurementType];

            return dest;
        }
    }
}
