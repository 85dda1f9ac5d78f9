/*
 * Builds a new VVM view preset for a single continuous-wave point. The start-frequency parameter
 * fills every frequency field. Each of the four measurement kinds gets an object with an empty
 * reference and empty stored readings. Calibration and sweep come from shared helpers before the
 * VVM-specific overrides are applied, and the active measurement is then pointed at the collection
 * entry for the initial type.
 */
using ZENDARO.Common.Extensions;
using ZENDARO.Common.Parameters;
using static ZENDARO.Common.Terminator;
using ZENDARO.Core.View;
using ZENDARO.Vna.View.VVM;
using ZENDARO.VnaGui.View;
using static ZENDARO.VnaGui.View.GuiEnum;
using System.Collections.Generic;

namespace ZENDARO.Vna.View.VVM
{
	internal static class VVMDefaultView
    {
        public static IVVMView GetNewInstance()
        {
            IParameterCollection parameters = ParameterFactory.GetParameters();
            // The same formatted string fills the CW, start, stop and center fields, so the span
            // is zero and the view describes one frequency.
            string cwFreq = parameters.GetDouble("FreqStart").ToDefaultString();

            VVMView view = new VVMView(CoreGuiEnum.ApplicationEnum.VVM)
            {
                Frequency = new ZENDARO.VnaGui.View.Frequency
                {
                    CWFreq = cwFreq,
                    IsCWFreq = true,
                    StartFrequency = cwFreq,
                    StopFrequency = cwFreq,
                    CenterFrequency = cwFreq,
                    SpanFrequency = "0,Hz"
                },
                Measurement = new Measurement
                {
                    MeasurementType = VVMMeasurementType.Amplitude,
                    MeasurementFormat = MeasurementFormat.LinMagAndPhase,
                    MeasurementCollection = new Dictionary<VVMMeasurementType, IMeasurementObject>(4)
                    {
                        { VVMMeasurementType.Amplitude, CreateMeasurementObject(VVMMeasurementType.Amplitude) },
                        { VVMMeasurementType.Phase, CreateMeasurementObject(VVMMeasurementType.Phase) },
                        { VVMMeasurementType.Real, CreateMeasurementObject(VVMMeasurementType.Real) },
                        { VVMMeasurementType.Imaginary, CreateMeasurementObject(VVMMeasurementType.Imaginary) }
                    },
                    FinalData = CreateMeasurementData(),
                    IsTableViewOn = false,
                    ActiveMeasurementNumber = 1
                },
                Amplitude = new Amplitude
                {
                    ReadoutResolution = 1,
                    RefImpedance = 50
                },
                RFCal = VnaViewHelper.CreateCalibration(parameters),
                Sweep = VnaViewHelper.CreateSweep(parameters),
                ExternalReference = new ZENDARO.VnaGui.View.ExernalReference
                {
                    ExtFreqReferencePresent = false
                }
            };



            // Runs before the calibration type list and selection below, so those later
            // assignments stand for any property this call also sets.
            CADefaultView.UpdateRFCalDefaults(view.RFCal, parameters);
            ((ISweepControl)view.Sweep).IFBW = "100".ToViewString(TerminatorTypeString[0]);
            view.RFCal.AvailableCalTypes = new List<CalType>
                {
                    CalType.FullTwoPort,
                    CalType.FullReflPort1,
                    CalType.None,
                    CalType.TFRForwardPath
                };
            view.RFCal.CalType = CalType.FullTwoPort;

            // One data point fits the single CW frequency. The current measurement is then the
            // Amplitude entry object itself, not a copy, so changes made through either reference
            // reach the same object.
            view.Sweep.DataPoints = 1;
            ((IMeasurementPresenter)view.Measurement).CurrentMeasurement = view.Measurement.MeasurementCollection[view.Measurement.MeasurementType];

            return view;
        }

        /// <summary>
        /// Returns exactly numOfMeasurements independent, empty readings, and zero gives an empty
        /// list.
        /// </summary>
        private static List<IMeasurementData> CreateMeasurements(int numOfMeasurements)
        {
            List<IMeasurementData> measurements = new List<IMeasurementData>(numOfMeasurements);
            for (int i = 0; i < numOfMeasurements; i++)
            {
                measurements.Add(CreateMeasurementData());
            }
            return measurements;
        }

        /// <summary>
        /// Every part starts with unset real and imaginary parameters and the signal flag set to
        /// true, so no reading holds a value until one is assigned.
        /// </summary>
        private static IMeasurementData CreateMeasurementData()
        {
            return new MeasurementData
            {
                SignalDetected = true,
                Raw = new Data<float> { Real = new Param<float>(), Imag = new Param<float>() },
                Absolute = new Data<float> { Real = new Param<float>(), Imag = new Param<float>() },
                Relative = new Data<float> { Real = new Param<float>(), Imag = new Param<float>() }
            };
        }

        /// <summary>
        /// New objects start in Raw mode with an empty reference and twelve empty stored readings.
        /// </summary>
        private static IMeasurementObject CreateMeasurementObject(VVMMeasurementType measType)
        {
            MeasurementObject measurementObject = new MeasurementObject(measType);
            measurementObject.FinalDataType = DataType.Raw;
            measurementObject.ReferenceData = CreateMeasurementData();
            measurementObject.StoredMeasurements = CreateMeasurements(12);

            return measurementObject;
        }
    }
}
