/*
 * Holds one limit-line vertex with a double X, a float Y and a display index derived from X. The
 * index is recomputed through the mediator's conversion delegate whenever X changes. An optional
 * fallback supplies a value when the conversion gives NaN. Clone builds a new point from the same
 * coordinates and delegates, which recomputes its index.
 */
using System;
using ZENDARO.Common.Comparison;
using ZENDARO.Vna.App.LimitLines;

namespace ZENDARO.Vna.App.Components.LimitLines
{
    internal class LimitLinePoint : ILimitLinePoint
    {
        private double _xValue;
        private float _yValue;
        private readonly IMediatorDelegates _delegates;

        public LimitLinePoint(double xCoordinate, float yCoordinate, IMediatorDelegates delegates)
        {
            // Check the delegates
            if (delegates != null)
            {
                _delegates = delegates;

                if (delegates.ConversionDelegate != null)
                {
                    UpdateDisplayIndexDelegate = delegates.ConversionDelegate;
                }

                if (delegates.OverrideNaNDisplayIndexDelegate != null)
                {
                    OverrideNaNValueDelegate = delegates.OverrideNaNDisplayIndexDelegate;
                }
            }

            // Assigning X runs UpdateIndex. The exception is an xCoordinate essentially equal to
            // the field's starting value 0, where the setter returns before any index is computed.
            X = xCoordinate;
            Y = yCoordinate;
        }

        public double X
        {
            get { return _xValue; }
            internal set
            {
                // Near-equal values are ignored, so the index is not recomputed for a change
                // within the comparison tolerance.
                if (Comparison.EssentiallyEqual(value, _xValue))
                {
                    return;
                }

                _xValue = value;

                UpdateIndex();
            }
        }

        public void UpdateIndex()
        {
            // Without a conversion delegate, both display indexes keep their previous values.
            if (UpdateDisplayIndexDelegate == null)
            {
                return;
            }

            DisplayIndexHighRes = UpdateDisplayIndexDelegate(_xValue);

            if (Double.IsNaN(DisplayIndexHighRes) && OverrideNaNValueDelegate != null)
            {
                // Runs only when the conversion gives NaN and OverrideNaNValueDelegate is set;
                // otherwise the index stays NaN.
                DisplayIndexHighRes = OverrideNaNValueDelegate();
            }

            // The float copy is narrowed from DisplayIndexHighRes, which keeps double precision.
            DisplayIndex = (float)(DisplayIndexHighRes);
        }

        public float Y
        {
            get { return _yValue; }
            internal set{ _yValue = value; }
        }

        public float DisplayIndex { get; private set; }

        public double DisplayIndexHighRes { get; private set; }

        public Func<double, double> UpdateDisplayIndexDelegate { get; set; }

        public Func<double> OverrideNaNValueDelegate { get; set; }

        public ILimitLinePoint Clone()
        {
            // Passes the stored delegates, so the copy converts X the same way and gets its own
            // computed index.
            return new LimitLinePoint(_xValue, _yValue, _delegates);
        }
    }
}
