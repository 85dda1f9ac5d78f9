/*
 * Autoscales a reference-value style scaling from the trace data. Invoke clones the data, records
 * the scaling and its validator, and runs MultiPointScaling, retrying once if it throws.
 * MultiPointScaling puts the reference line in the middle of its allowed range and sets the
 * reference value to the data midpoint. It then picks a per-division resolution wide enough for
 * the upper half of the window, rounding both to the decimals implied by the reference-value step
 * size.
 */
namespace ZENDARO.VnaApp.Scalings.AutoScale
{
    using System;
    using System.Linq;
    using ZENDARO.Common.Calculator;
    using ZENDARO.Common.MessageCenters;
    using ZENDARO.VnaApp.Datas;

    public class VnaAutoScaleWorker
    {
        private readonly FloatCalculator _calculator = new FloatCalculator();
        private readonly float _scrOccFactor;

        public VnaAutoScaleWorker(float screenOccupancyFactor)
        {
            _scrOccFactor = screenOccupancyFactor;
        }

        private IScaleValidator ScalingValidator { get; set; }

        public IFinalData FinalData { get; set; }

        public IScaling Scaling { get; set; }

        public virtual void Invoke(IFinalData finalData, IScaling scaling)
        {
            // The clone is taken before the null check on scaling and cleared at the end, so the
            // copy is held only during the call. A second failure logs the first exception and the
            // data count.
            FinalData = finalData.Clone() as IFinalData;
            if (scaling == null) return;

            Scaling = scaling;
            ScalingValidator = scaling.ScaleValidator;

            try
            {
                MultiPointScaling(_scrOccFactor);
            }
            catch (Exception e1)
            {
                try
                {
                    MultiPointScaling(_scrOccFactor);
                }
                catch (Exception)
                {
                    MessageCenter.Instance.LogDebugMessage(this, e1);
                    MessageCenter.Instance.LogDebugMessage(this, "Final Data Count: " + FinalData.RealValues.Count);
                    FinalData = null;
                }
            }

            FinalData = null;
        }

        protected virtual void MultiPointScaling(float screenOccupancyFactor)
        {
            var maxFinalDataValue = GetMaxFinalDataValue();
            var minFinalDataValue = GetMinFinalDataValue();

            var screenDelta = Math.Abs(_calculator.Subtract(maxFinalDataValue, minFinalDataValue)); // screen delta;
            var centerOfFinalDataDelta = _calculator.Add(minFinalDataValue, screenDelta / 2); // center of FinalData delta
            var delta = screenDelta / screenOccupancyFactor;

            var refValueDecimals = GetNumberOfDecimals(ScalingValidator.RefValueValidationSpec.StepSize);
            // The reference line is the midpoint of the validator's allowed reference-line range.
            Scaling.ReferenceLine = (ScalingValidator.RefLineValidationSpec.Max + ScalingValidator.RefLineValidationSpec.Min) / 2;
            Scaling.ReferenceValue = (float)Math.Round(centerOfFinalDataDelta, refValueDecimals);

            // The resolution is the distance from the reference value to the window top, divided
            // by half the divisions. With data from 0 to 10, a factor of 0.8, one decimal and 10
            // divisions: the reference is 5 and (5 + 6.25 - 5)/5 = 1.25.
            var newResCalc = (centerOfFinalDataDelta + delta / 2 - Scaling.ReferenceValue) / (Scaling.NumOfDivision / 2f);
            var digit = Math.Pow(10, refValueDecimals);
            // The resolution is rounded up at the reference decimals and is never below one unit
            // of the last decimal. Continuing the example, 1.25 becomes ceil(12.5)/10 = 1.3,
            // against a floor of 0.1.
            Scaling.Resolution = Math.Max((float)Math.Ceiling(newResCalc * digit) / (float)digit, 1f / (float)digit);
        }

        private int GetNumberOfDecimals(float stepSize)
        {
            // The decimal count is log10(0.1/step), rounded. A step of 0.01 gives 1, 0.1 gives 0,
            // and 0.001 gives 2.
            var log10 = Math.Log10(0.1/stepSize);
            return (int)Math.Round(log10, 0);
        }

        private float GetMaxFinalDataValue()
        {
            float max;
            lock (FinalData.SyncObject) max = FinalData.RealValues.Max();
            return max;
        }

        private float GetMinFinalDataValue()
        {
            float min;
            lock (FinalData.SyncObject) min = FinalData.RealValues.Min();
            return min;
        }
    }
}
