using System;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using ZENDARO.CommonGui.SharedComponents.SupportLibrary;
using ZENDARO.Common.Comparison;
using ZENDARO.VnaGui.View;
using System.Diagnostics;
using PointF = ZENDARO.CommonGui.SharedComponents.SupportLibrary.PointF;
using Trace = System.Diagnostics.Trace;

namespace ZENDARO.CommonGui.SharedComponents
{
    /// <summary>
    /// A class that performs scaling and translation of graph points and
    /// screen points.
    /// </summary>
    public class Scaler : IScaling, ZENDARO.VnaGui.View.IScaling, IDisposable
    {
        #region Instance Variables

        /// <summary>
        /// Built lazily by Transform and then reused, so each read of Transform resets and rescales
        /// this same instance.
        /// </summary>
        private MatrixX _mx;
        /// <summary>
        /// Stored with its sign already applied: negated from the entered value while IsLostType is
        /// true, as entered otherwise.
        /// </summary>
        private decimal _bottomValue = -60;
        private int _dataPoint;
        private System.Drawing.Rectangle _gradiculeFrame;
        private int _numberOfDivison = 10;
        private object _bufferLock = new object();
        private int _referencePosition;
        private float _referenceValue;
        private double _scalePerDivision;

        //
        // holds a delegate for setting the bottom value
        // so we only need one BottomValue setter to
        // properly take care of both the IsLostType and
        // the non IsLostType cases
        private Func<decimal, bool> _setBottomAction = null;
        //
        // holds a delegate for setting the top value
        // so we only need one TopValue setter to
        // properly take care of both the IsLostType and
        // the non IsLostType cases
        private Func<decimal, bool> _setTopAction = null;


        private decimal _topValue;

        #endregion Instance Variables

        /// <summary>
        /// IsLostType starts false, so setting it to true here is what first assigns the top and
        /// bottom setter delegates; without it the TopValue and BottomValue setters would call null
        /// delegates.
        /// </summary>
        public Scaler()
        {
            IsLostType = true;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public ZENDARO.Gui.SharedComponents.Components.CicularTrace.CircularTraceScaler CirScaler { get; set; }

        public object BufferLock
        {
            get { return _bufferLock; }
            set { _bufferLock = value; }
        }

        // Range of values for vertical axis of graph


        // value is always positive (in dB), but
        // actual bottom value can be negative,
        // or positive when lost type is false
        //
        public float BottomValue
        {
            get
            {
                // we must downcast to float or 
                // any client subscribing to this 
                // class and listening for property
                // changed events will fail
                return (float)_bottomValue;
            }
            set
            {
                // A value equal to the stored one is ignored, so no recalculation runs and no
                // change event fires.
                if (Comparison.EssentiallyEqual(_bottomValue, (decimal)value))
                {
                    return;
                }

                // The delegate applies the sign rule of the current measurement type; scale,
                // reference level and the integer scale factor are recomputed only after the new
                // bottom value is stored.
                if (_setBottomAction((decimal)value))
                {
                    AdjustScalePerDivPropertyValues();
                    UpdateIntegerScaleFactor();
                    ExtensionMethods.Fire(PropertyChanged, this, "BottomValue");
                }
            }
        }
        // Z-axis value of graph
        public int DataPoint
        {
            get { return _dataPoint; }
            set
            {
                _dataPoint = value;
                ExtensionMethods.Fire(PropertyChanged, this, "DataPoint");
            }
        }
        /// <summary>
        /// Dimensions of the complete Drawing area
        /// </summary>
        public PlatformSpecificOffset DrawSpec { get; set; }
        // Position of the gradicule
        public Rectangle GradiculeFrame
        {
            get { return _gradiculeFrame; }
            set { _gradiculeFrame = value; }
        }
        // Show the reference line
        public bool MarkReferenceLine { get; set; }
        // if Options.IsLostType is false then we are
        // a Tranmission measurement
        // if Options.IsLostType is true then we
        // are a Return Loss measurement
        private bool _isLostType;

        public bool IsLostType
        {
            get { return this._isLostType; }
            set
            {
                // Setting the same value again returns early and keeps the delegates already
                // installed; the construction-time assignment relies on the field starting out
                // false.
                if (value == this._isLostType)
                {
                    return;
                }

                // Only the delegates change here; the stored top and bottom values keep their
                // signs until they are next set.
                this._isLostType = value;

                if (this._isLostType)
                {
                    //
                    // the measurement we are displaying in this
                    // graph component is a return loss type measurement
                    // therefore we need to invert the sign of the values
                    // which are entered into TopValue and BottomValue
                    //
                    this._setTopAction = v =>
                                            {
                                                this._topValue = -v;
                                                return true;
                                            };

                    this._setBottomAction = v =>
                        {
                            this._bottomValue = -v;
                            return true;
                        };
                }
                else
                {
                    this._setTopAction = v =>
                    {
                        this._topValue = v;
                        return true;
                    };

                    this._setBottomAction = v =>
                                                {
                                                    this._bottomValue = v;
                                                    return true;
                                                };
                }
            }
        }

        // Number of Divisions
        public int NumberOfDivison
        {
            get { return this._numberOfDivison; }
            set
            {
                // Allowed range is 1 to 20 divisions; zero is excluded because
                // AdjustScalePerDivPropertyValues divides by this count.
                if (value > 20 | value <= 0)
                    throw new InvalidOperationException("new value out of range");

                this._numberOfDivison = value;
            }
        }
        // Reference Position
        public int ReferencePosition
        {
            get { return this._referencePosition; }
            set
            {
                // Checked against the current division count, so NumberOfDivison must be set
                // before ReferencePosition when both change.
                if (value > this._numberOfDivison | value < 0)
                {
                    throw new InvalidOperationException("new value out of range");
                }

                this._referencePosition = value;
            }

        }
        // Reference Level
        public float ReferenceValue
        {
            get { return _referenceValue; }
            set { _referenceValue = value; }
        }
        // Scale per Div
        public float ScalePerDivision
        {
            get { return (float)this._scalePerDivision; }
            set
            {
                // Only positive scales are accepted, since a zero or negative scale would collapse
                // or flip the grid spacing.
                if (value <= 0)
                    throw new InvalidOperationException("new value out of range");

                this._scalePerDivision = value;
            }

        }
        // Top Screen Point
        public Point TopScreenPoint { get; set; }

        // value is always positive (in dB), but
        // actual top value can be positive or
        // negative sign
        public float TopValue
        {
            get
            {
                // we must downcast to float or 
                // any client subscribing to this 
                // class and listening for property
                // changed events will fail
                return (float)this._topValue;
            }

            set
            {
                // Compares the stored, possibly negated value with the value as entered, so in the
                // loss type a repeat of the same positive entry is not skipped by this test.
                if (Comparison.EssentiallyEqual(_topValue, (decimal)value))
                {
                    return;
                }

                // Same order as the bottom setter: store with the sign rule, then recompute scale
                // per division and the integer scale factor, then notify.
                if (_setTopAction((decimal)value))
                {
                    AdjustScalePerDivPropertyValues();
                    UpdateIntegerScaleFactor();
                    ExtensionMethods.Fire(PropertyChanged, this, "TopValue");
                }
            }
        }
        // Scaling Transform
        public MatrixX Transform
        {
            get
            {
                if (_mx == null)
                {
                    // Y scale of -1 flips the axis so larger values are drawn higher, with the
                    // drawing margins as the origin offset.
                    _mx = new MatrixX(1, 0, 0, -1, DrawSpec.LeftMargin, DrawSpec.TopMargin);
                }
                //
                // because we re-use this same instance 
                // we have to reset all the fields before
                // continuing on
                _mx.ResetAll(1, 0, 0, -1, DrawSpec.LeftMargin, DrawSpec.TopMargin);
                // Range may come out zero when top equals bottom, giving an infinite vertical
                // scale in the float division below.
                float topPoint = (float)Math.Abs(_topValue - _bottomValue);
                float q = DrawSpec.Height / topPoint;
                // DataPoint of zero gives an infinite horizontal scale in this float division.
                float r = (float)DrawSpec.Width / (float)DataPoint;
                _mx.Scale(r, q);
                //
                // the scale per division preceeded by the reference position
                // gives us the height of the gradicule lines above the reference
                // ReferenceValue gives us the height of the reference record line
                // when added together we get the height from the baseline of 
                // the client area upwards to the reference record
                float h = ScalePerDivision * (NumberOfDivison - ReferencePosition) + ReferenceValue;
                // Shifts down by the value at the top of the grid, for example 10 dB per division,
                // 10 divisions, reference position 5 and reference value -20 give h = 10 * 5 - 20
                // = 30.
                _mx.Translate(0, -h);
                return _mx;
            }
        }

        //
        // represents a function which takes:
        //    points - a list of points to transform
        //    transformed - the transformed versions of the points
        //    start - the index at which to start
        //    stop - the index at which to stop
        //
        public Func<IList<PointF>,
                    IList<PointF>,
                    int,
                    int,
                    IList<PointF>> ClampData { get; private set; }

        public Scaler Clone()
        {
            // The stored top, bottom and scale fields are copied as they are, already signed,
            // so no sign rule or range check is applied to them again.
            return new Scaler
            {
                _topValue = _topValue,
                _bottomValue = _bottomValue,
                IntegerScaleFactor = IntegerScaleFactor,
                ReferenceValue = ReferenceValue,
                _scalePerDivision = _scalePerDivision,
                NumberOfDivison = NumberOfDivison,
                ReferencePosition = ReferencePosition,
                DrawSpec = this.DrawSpec.Clone(),
                IsLostType = this.IsLostType,
                ClampData = this.ClampData,
                DataScaler = this.DataScaler
            };
        }

        public void Dispose()
        {
        }

        public MatrixX TransformDynamicDatapoint(int dataPoint)
        {
            return null;
        }

        /// <summary>
        /// Byte 2 of the decimal's flags word holds its scale, the count of digits after the
        /// decimal point; for example -12.5 and -60.25 give 2, so the factor is 100.
        /// </summary>
        protected void UpdateIntegerScaleFactor()
        {
            // we want to find the maximum number of
            // digits to the right of the decimal point,
            // so we can make the decimals "integers"
            // when performing our division etc for
            // conversion to the drawing/plotting space
            // in the moethod
            int bottomDecimalDigits =
                BitConverter.GetBytes(decimal.GetBits(_bottomValue)[3])[2];

            int topDecimalDigits =
                BitConverter.GetBytes(decimal.GetBits(_topValue)[3])[2];

            int maxNumberOfDecimalDigits = Math.Max(bottomDecimalDigits, topDecimalDigits);

            IntegerScaleFactor = Math.Pow(10, maxNumberOfDecimalDigits);
        }


        protected void AdjustScalePerDivPropertyValues()
        {
            // Spacing is the full range split evenly, for example top 0, bottom -60 and 10
            // divisions give 6 per division.
            _scalePerDivision = (double)Math.Abs((_topValue - _bottomValue) / this._numberOfDivison);
            // Reference level is the grid line at ReferencePosition counted up from the bottom,
            // for example -60 + 6 * 5 = -30.
            _referenceValue = (float)(_bottomValue + (decimal)(_scalePerDivision * this._referencePosition));
        }

        protected void AdjustTopAndBottomPropertyValues()
        {
            // Inverse of AdjustScalePerDivPropertyValues: rebuilds the top and bottom values from
            // the reference level and the scale.
            _topValue = (decimal)(_referenceValue + _scalePerDivision * (NumberOfDivison - _referencePosition));
            _bottomValue = _topValue - (decimal)(_scalePerDivision * NumberOfDivison);
        }


        private bool _isResized;

        public bool IsResized
        {
            get
            {
                return this._isResized;
            }
            set
            {
                if (value == _isResized)
                {
                    return;
                }

                this._isResized = value;
                ExtensionMethods.Fire(PropertyChanged, this, "IsResized");
            }
        }
        public bool IsCircularType
        {
            get;
            set;
        }
        private int _numberOfGraphPoints;
        public int NumberOfGraphPoints
        {
            get
            {
                return this._numberOfGraphPoints;
            }
            set
            {
                this._numberOfGraphPoints = value;
            }
        }
        public ActionRef<IRectiLinearTrace, IFinalData> DataScaler { get; private set; }

        public bool ShowPrefix { get; set; }

        private double _integerScaleFactor = 1;
        public double IntegerScaleFactor
        {
            get { return _integerScaleFactor; }
            set { _integerScaleFactor = value; }
        }


        public float Resolution { get; set; }
        public double GetTopValue()
        {
            return (double)this._topValue;
        }

        public double GetScalePerDivision()
        {
            return _scalePerDivision;
        }


        /// <summary>
        /// Writes the fields directly, bypassing the sign delegates and the equality check, so
        /// callers must pass values already signed for the current type; events fire even when
        /// nothing changed.
        /// </summary>
        public void UpdateTopBottomResolution(decimal top, decimal bottom, float resolution)
        {
            _topValue = top;
            ExtensionMethods.Fire(PropertyChanged, this, "TopValue");
            _bottomValue = bottom;
            ExtensionMethods.Fire(PropertyChanged, this, "BottomValue");
            _scalePerDivision = resolution;
            UpdateIntegerScaleFactor();
        }

        /**
         * Updates the grid lines
         */

        public IList<LineDp> BuildHorizontalGridLines()
        {
            List<LineDp> lines = new List<LineDp>();
            // Lines run from top to bottom, one per division boundary, so there are
            // NumberOfDivison + 1 of them.
            decimal verticalOffset = _topValue;

            for (int vLine = 0; vLine <= NumberOfDivison; ++vLine)
            {
                LineDp line = new LineDp(new PointDp(0, verticalOffset), new PointDp(NumberOfGraphPoints - 1, verticalOffset));
                lines.Add(line);
                verticalOffset -= (decimal)_scalePerDivision;
            }

            return lines;
        }

        /**
        * Updates the vertical grid lines
        *
        **/

        public IList<LineDp> BuildVerticalGridLines()
        {
            List<LineDp> lines = new List<LineDp>();
            // Always 10 vertical segments regardless of NumberOfDivison; for example 201 points
            // give a spacing of 20.
            float segmentWidth = Convert.ToSingle(NumberOfGraphPoints - 1) / Convert.ToSingle(10);

            for (int i = 0; i <= 10; ++i)
            {
                float horizontalOffset = Convert.ToSingle(i * segmentWidth);

                // Float rounding can push the last line just past the final point index, so it is
                // pinned to that index.
                if (horizontalOffset >= NumberOfGraphPoints - 1)
                    horizontalOffset = NumberOfGraphPoints - 1;

                LineDp line = new LineDp(new PointDp((decimal)horizontalOffset, _topValue),
                                              new PointDp((decimal)horizontalOffset, _bottomValue));
                lines.Add(line);
            }

            return lines;
        }

        //
        // Converts a logical Position into a screen position.
        //
        // We upscale the logical position by a factor of 10^n
        // in order to regain presicion in the sense that
        // when we convert the decimal value to a float for
        // purposes of drawing, we avoid the loss of precision
        // that would otherwise be occurring.
        // Without upscaling, we would potentially loose
        // resolution for which there is no need - a simple
        // trade off of memory and time for the improved resolution.

        /// <summary>
        /// Transforms logical coordinates into a device coordinates.
        /// </summary>
        /// <param name="logicalPosition">The logical position.</param>
        /// <returns>A <see cref="Point"/> which is the screen point of the given <see cref="PointDp"/> instance.</returns>
        public Point ToScreenPosition(PointF logicalPosition)
        {
            return this.ToScreenPosition((decimal)logicalPosition.X,
                                         (decimal)logicalPosition.Y);
        }

        /// <summary>
        /// Transforms logicalValues coordinates into a device coordinates.
        /// </summary>
        public void LogicalToScreenPosition(IList<float> realValue,
                                            Point[] tracePoints,
                                            int start,
                                            int stop)
        {
            // Both ends are multiplied by the same power of ten so the range has no fractional
            // digits before dividing into pixels.
            var valueRange = Math.Abs((_bottomValue * (decimal)IntegerScaleFactor) -
                                        (_topValue * (decimal)IntegerScaleFactor));

            // The pixel height is divided as an int by a decimal, so a zero range throws
            // DivideByZeroException, which nothing in this method catches.
            var verticalFactor = Convert.ToDecimal((DrawSpec.ClientRect.Bottom -
                    DrawSpec.ClientRect.Top) / valueRange);

            var horizontalFactor = Convert.ToDouble(DrawSpec.ClientRect.Right -
                                        DrawSpec.ClientRect.Left) / Convert.ToDouble(_numberOfGraphPoints - 1);

            var arrayLen = tracePoints.Length;

            for (int i = start; i <= stop; i++)
            {
                // Stops quietly once the output array is full instead of writing past its end.
                if (i >= arrayLen)
                    return;

                float cleanValue = IsLostType ? -realValue[i] : realValue[i];

                var xPos = DrawSpec.ClientRect.X +
                            System.Math.Floor(horizontalFactor * i);

                decimal yPos;
                decimal intermediate;

                var topValue = -_topValue * (decimal)IntegerScaleFactor;
                var iScaledLogicalValue = -cleanValue * IntegerScaleFactor;

                if (IsLostType)
                {
                    intermediate = topValue - (decimal)iScaledLogicalValue;

                    // In the loss type a value above the top of the graph is pinned to the top
                    // edge rather than drawn outside the frame.
                    if (intermediate > 0)
                    {
                        intermediate = 0;
                    }

                    intermediate = Math.Abs(intermediate);

                    yPos = DrawSpec.ClientRect.Top + (verticalFactor * intermediate);
                }
                else // is Transmission type so invert
                {
                    //
                    // It is Correct that we cannot use ScaledLogicalValue here
                    var scaledLogicalValue = (decimal)(cleanValue * IntegerScaleFactor);
                    intermediate = scaledLogicalValue - (_bottomValue * (decimal)IntegerScaleFactor);
                    //
                    // We are necessarily dealing with values that are always positive
                    // so just treat it via a straightforwardest thing possibe.
                    // Its arithmetically correct, and no need to fuss with placating
                    // the compiler with an explicit cast between decimal and double.
                    var t3 = verticalFactor * intermediate;
                    yPos = DrawSpec.ClientRect.Bottom - t3;

                    if (yPos > DrawSpec.ClientRect.Bottom)
                    {
                        // Off-scale points are placed 20 pixels beyond the frame so they fall
                        // outside the visible plot area.
                        yPos = DrawSpec.ClientRect.Bottom + 20;
                    }
                    if (yPos < DrawSpec.ClientRect.Top)
                    {
                        yPos = DrawSpec.ClientRect.Top - 20;
                    }
                }
                // Adding 0.5 before the int cast rounds to the nearest pixel for non-negative
                // coordinates.
                Point position = new Point((int)(xPos + 0.5), (int)(yPos + 0.5M));

                tracePoints[i] = position;
            }
        }

        /// <summary>
        /// Transforms logical coordinates into a device coordinates.
        /// </summary>
        /// <param name="x1">x-Coordinate</param>
        /// <param name="y1">y-Coordinate</param>
        /// <returns>A <see cref="Point"/> which is the screen point of the given <see cref="PointDp"/> instance.</returns>
        public Point ToScreenPosition(decimal x1, decimal y1)
        {
            decimal verticalFactor;
            decimal scale;
            double horizontalFactor;

            // Zero range or fewer than two graph points ends in the fallback point (1, 1).
            try
            {
                scale = Math.Abs((_bottomValue * (decimal)IntegerScaleFactor) -
                                        (_topValue * (decimal)IntegerScaleFactor));

                verticalFactor = Convert.ToDecimal((DrawSpec.ClientRect.Bottom -
                    DrawSpec.ClientRect.Top) / scale);

                horizontalFactor = Convert.ToDouble(DrawSpec.ClientRect.Right -
                                            DrawSpec.ClientRect.Left) / Convert.ToDouble(_numberOfGraphPoints - 1);
            }
            catch (DivideByZeroException)
            {
                return new Point(1, 1);
            }

            var xPos = DrawSpec.ClientRect.X +
                        System.Math.Floor(horizontalFactor * (double)x1);

            decimal yPos;
            decimal intermediate;

            var topValue = -_topValue * (decimal)IntegerScaleFactor;
            var iScaledLogicalValue = -y1 * (decimal)IntegerScaleFactor;

            if (IsLostType)
            {
                intermediate = topValue - iScaledLogicalValue;

                if (intermediate > 0)
                {
                    intermediate = 0;
                }

                intermediate = Math.Abs(intermediate);

                yPos = DrawSpec.ClientRect.Top + (verticalFactor * intermediate);

                // Values below the bottom are not pinned by the clamp above, so they are pushed 20
                // pixels below the frame.
                if (yPos > DrawSpec.ClientRect.Bottom)
                {
                    yPos = DrawSpec.ClientRect.Bottom + 20;
                }
                if (yPos < DrawSpec.ClientRect.Top)
                {
                    yPos = DrawSpec.ClientRect.Top - 20;
                }
            }
            else // is Transmission type so invert
            {
                //
                // It is Correct that we cannot use ScaledLogicalValue here
                var scaledLogicalValue = (y1 * (decimal)IntegerScaleFactor);
                intermediate = scaledLogicalValue - (_bottomValue * (decimal)IntegerScaleFactor);
                //
                // We are necessarily dealing with values that are always positive
                // so just treat it via a straightforwardest thing possibe.
                // Its arithmetically correct, and no need to fuss with placating
                // the compiler with an explicit cast between decimal and double.
                var t3 = verticalFactor * intermediate;
                yPos = DrawSpec.ClientRect.Bottom - t3;

                if (yPos > DrawSpec.ClientRect.Bottom)
                {
                    yPos = DrawSpec.ClientRect.Bottom + 20;
                }
                if (yPos < DrawSpec.ClientRect.Top)
                {
                    yPos = DrawSpec.ClientRect.Top - 20;
                }
            }
            Point position;
            try
            {
                // A very large decimal position cannot fit in an int; that case falls back to the
                // top edge of the client area.
                position = new Point((int)(xPos + 0.5), (int)(yPos + 0.5M));
            }
            catch (OverflowException ofe)
            {
                position = new Point((int)(xPos + 0.5), DrawSpec.ClientRect.Top);
                Trace.WriteLine(ofe.Message);
            }

            return position;
        }
    }
}
