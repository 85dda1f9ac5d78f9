/*
 * Autoscales a top/bottom style scaling so that the trace data fills part of the screen. Invoke
 * clones the data, records the scaling and its validator, and runs MultiPointScaling, retrying
 * once if it throws. MultiPointScaling centres a window on the midpoint of the data's minimum and
 * maximum, with the data range divided by the occupancy factor as its width. It rounds the two
 * edges outward to a power-of-ten step and passes them through the validator, which may adjust
 * either edge, before writing TopValue and BottomValue.
 */
namespace ZENDARO.VnaApp.Scalings.AutoScale
{
    using System;
    using System.Linq;
    using ZENDARO.Common.Calculator;
    using ZENDARO.Common.MessageCenters;
    using ZENDARO.VnaApp.Datas;

    internal class SiteMasterAutoScaleWorker
    {
        /// <summary>
        /// The rounding step is the largest power of ten not above one tenth of the window height,
        /// so the rounded edges keep roughly ten steps of resolution across the screen.
        /// </summary>
        private const int MinScreenDeltaToResolutionRatio = 10;
        private readonly FloatCalculator _calculator = new FloatCalculator();
        private readonly float _scrOccFactor;

        public SiteMasterAutoScaleWorker(float screenOccupancyFactor)
        {
            _scrOccFactor = screenOccupancyFactor;
        }

        private IScaleValidator ScalingValidator { get; set; }

        public IFinalData FinalData { get; set; }

        public IScaling Scaling { get; set; }

        public virtual void Invoke(IFinalData finalData, IScaling scaling)
        {
            // The clone is taken before the null check on scaling, and FinalData is cleared at the
            // end. The copy is held only while a call is running.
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
                // This makes one plain retry. If that also fails, the first exception and the data
                // count are logged and the scaling keeps whatever values it had.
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

            var screenDelta = Math.Abs(_calculator.Subtract(maxFinalDataValue, minFinalDataValue));  // screen delta;
            var centerOfFinalDataDelta = _calculator.Add(minFinalDataValue, screenDelta / 2);        // center of FinalData delta
            // A factor below 1 widens the window. For data from 0 to 10, the span is 10, the
            // centre 5, and a factor of 0.8 gives a height of 12.5, so the raw edges are -1.25 and
            // 11.25 before rounding.
            var delta = screenDelta / screenOccupancyFactor;

            var stepSize = ScalingValidator.TopValidationSpec.StepSize;
            // The window is never narrower than the validator's top step size.
            if (delta < stepSize) delta = stepSize;
            var minStepSize = DetermineMinStepSizeForTopOrBottom(delta);


            var screenBottom = _calculator.Subtract(centerOfFinalDataDelta, delta / 2);
            screenBottom = _calculator.RoundDown(screenBottom, minStepSize);

            var top = Scaling.TopValue;
            var bottom = Scaling.BottomValue;

            // On a normal axis, bottom is validated before top. Each validator call takes the
            // other edge by ref so it can adjust it to keep the pair consistent.
            if (ScalingValidator.IsTopGreaterThanBottom)
            {
                ScalingValidator.ValidateBottom(screenBottom, ref top, out bottom);
                var screenTop = _calculator.Add(centerOfFinalDataDelta, delta / 2);
                screenTop = _calculator.RoundUp(screenTop, minStepSize);
                ScalingValidator.ValidateTop(screenTop, ref bottom, out top);
            }
            else
            {
                // On an inverted axis the lower computed value goes to the top edge and the higher
                // one to the bottom.
                ScalingValidator.ValidateTop(screenBottom, ref bottom, out top);
                var screenTop = _calculator.Add(centerOfFinalDataDelta, delta / 2);
                screenTop = _calculator.RoundUp(screenTop, minStepSize);
                ScalingValidator.ValidateBottom(screenTop, ref top, out bottom);
            }

            Scaling.TopValue = top;
            Scaling.BottomValue = bottom;
        }

        private float DetermineMinStepSizeForTopOrBottom(float screenDelta)
        {
            // For a height of 12.5: 12.5/10 = 1.25, log10 floors to 0, so the step is 1. For a
            // height of 0.5: 0.05 floors to -2, giving 0.01. The result is raised to the validator
            // step if it falls below it.
            var minStep = (float)Math.Pow(10, Math.Floor(Math.Log10(screenDelta / MinScreenDeltaToResolutionRatio)));
            var requiredStepSize = ScalingValidator.TopValidationSpec.StepSize;
            return minStep < requiredStepSize ? requiredStepSize : minStep;
        }

        private float GetMaxFinalDataValue()
        {
            float max;
            // The minimum and maximum are read under the data's SyncObject lock, so the values are
            // not read while another holder of that lock changes them.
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
