/*
 * Tracks one marker on a sweep and reads the complex trace value under it. The marker can be moved
 * by whole data point (MarkerDataPoint) or by sweep position (MarkerPosition). Each setter checks
 * the new value against the ends of the sweep list, records a ValidState, computes a display index
 * that may be fractional and then calls UpdateMarker. UpdateMarker passes that index to
 * MarkerUpdateDelegate, which either reads exact samples or interpolates, to fill the real and
 * imaginary values from FinalData. Both setters lock on the current MarkerSweepList object and do
 * nothing while it is null, so it must be assigned before the marker is moved.
 */
namespace ZENDARO.VnaApp.Markers
{
    using System;
    using System.Collections.Generic;

    using Common.MessageCenters;

    using Datas;

    using static VnaEnum;

    internal class MarkerPoint : IMarkerPoint
    {
        #region Private Fields

        private List<double> _markerSweepList;

        private float _markerDisplayIndex;

        private int _markerDataPoint;

        /// <summary>
        /// Starting position before any valid move. On a violation the stored position is passed to
        /// FindAppropriateIndex, so an out-of-range move made before any valid one is resolved
        /// against this value.
        /// </summary>
        private double _markerPosition = -99999d;

        #endregion

        internal MarkerPoint()
        {
            // Defaults to whole-sample lookup; only the position setter switches to interpolation.
            this.MarkerUpdateDelegate = MarkerHelper.GetMrkrValue;
        }

        #region Public Properties

        public List<double> MarkerSweepList
        {
            get
            {
                return this._markerSweepList;
            }

            set
            {
                this._markerSweepList = value;
            }
        }

        /// <summary>
        ///     Gets or sets the MarkerHelper delegator function
        /// </summary>
        internal Func<float, List<float>, object, float> MarkerUpdateDelegate { get; set; }

        public float MarkerDisplayIndex
        {
            get
            {
                return this._markerDisplayIndex;
            }

            private set
            {
                this._markerDisplayIndex = value;
            }
        }

        public int MarkerDataPoint
        {
            get
            {
                return this._markerDataPoint;
            }

            set
            {
                if (this.MarkerSweepList == null)
                {
                    return;
                }

                // Locking on the list instance serializes moves that share the same list object.
                lock (this.MarkerSweepList)
                {
                    // Valid indices run from 0 to Count - 1. On either violation _markerDataPoint
                    // keeps its old value, and the display index is recomputed from the last
                    // stored position rather than from the rejected value.
                    if (!MarkerHelper.UpperBoundaryCheck(value, this.MarkerSweepList.Count - 1))
                    {
                        this.ValidState = MarkerValidState.UpperBoundaryViolation;

                        this.MarkerDisplayIndex = MarkerHelper.FindAppropriateIndex(
                            this._markerPosition,
                            this.MarkerSweepList);
                    }
                    else if (!MarkerHelper.LowerBoundaryCheck(value, 0))
                    {
                        this.ValidState = MarkerValidState.LowerBoundaryViolation;
                        this.MarkerDisplayIndex = MarkerHelper.FindAppropriateIndex(
                            this._markerPosition,
                            this.MarkerSweepList);
                    }
                    else
                    {
                        this.ValidState = MarkerValidState.Valid;
                        this._markerDataPoint = value;
                        // The position is derived from the index so the two properties stay
                        // consistent. The delegate is reset because a whole index always lands on
                        // a sample, even if an earlier position move left interpolation selected.
                        this._markerPosition = MarkerHelper.GetMrkrPosition(this._markerDataPoint, this.MarkerSweepList);
                        this.MarkerUpdateDelegate = MarkerHelper.GetMrkrValue;
                        this.MarkerDisplayIndex = this._markerDataPoint;
                    }

                    this.UpdateMarker();
                }
            }
        }

        /// <summary>
        /// Returns the current value; no earlier value is kept separately.
        /// </summary>
        public int LastDataPointValue
        {
            get
            {
                return this.MarkerDataPoint;
            }
        }

        public double LastMarkerPosition
        {
            get
            {
                return this.MarkerPosition;
            }
        }

        public double MaxMarkerPosition { get; set; }

        public double MinMarkerPosition { get; set; }

        public double MarkerPosition
        {
            get
            {
                return this._markerPosition;
            }

            set
            {
                if (this.MarkerSweepList == null)
                {
                    return;
                }

                lock (this.MarkerSweepList)
                {
                    // The incoming value goes through BoundaryCheck against MinMarkerPosition and
                    // MaxMarkerPosition, and the result is stored at once. _markerPosition
                    // therefore changes even when the sweep-range checks below then report a
                    // violation.
                    MarkerHelper.BoundaryCheck(value, this.MinMarkerPosition, this.MaxMarkerPosition, out this._markerPosition);

                    if (!MarkerHelper.UpperBoundaryCheck(
                        this._markerPosition,
                        this.MarkerSweepList[this.MarkerSweepList.Count - 1]))
                    {
                        this.ValidState = MarkerValidState.UpperBoundaryViolation;

                        this.MarkerDisplayIndex = MarkerHelper.FindAppropriateIndex(
                            this._markerPosition,
                            this.MarkerSweepList);
                    }
                    else if (!MarkerHelper.LowerBoundaryCheck(this._markerPosition, this.MarkerSweepList[0]))
                    {
                        this.ValidState = MarkerValidState.LowerBoundaryViolation;
                        this.MarkerDisplayIndex = MarkerHelper.FindAppropriateIndex(
                            this._markerPosition,
                            this.MarkerSweepList);
                    }
                    else
                    {
                        this.ValidState = MarkerValidState.Valid;

                        bool isExactMatch;
                        // A position between two sweep points gives a fractional index. An exact
                        // match selects direct sample lookup; any other position selects
                        // interpolation.
                        this.MarkerDisplayIndex = MarkerHelper.FindAppropriateIndex(
                            this._markerPosition,
                            this.MarkerSweepList,
                            out isExactMatch);

                        if (isExactMatch)
                        {
                            this.MarkerUpdateDelegate = MarkerHelper.GetMrkrValue;
                        }
                        else
                        {
                            this.MarkerUpdateDelegate = MarkerHelper.GetInterpolatedValue;
                        }

                        // Convert.ToInt32 rounds to the nearest integer, with ties going to the
                        // even one: display index 4.6 gives data point 5, 4.5 gives 4 and 5.5
                        // gives 6.
                        this._markerDataPoint = Convert.ToInt32(this._markerDisplayIndex);
                    }

                    this.UpdateMarker();
                }
            }
        }

        /// <summary>
        ///     Gets the Real portion of the complex data point indicated by the marker
        /// </summary>
        public float MarkerRealValue { get; private set; }

        /// <summary>
        ///     Gets the Imaginary portion of the complex data point indicated by the marker
        /// </summary>
        public float MarkerImagValue { get; private set; }

        public IFinalData FinalData { get; set; }

        #endregion

        #region Public Methods and Operators

        public void UpdateMarker()
        {
            try
            {
                // The index is range-checked on the raw float and again after rounding. With
                // NumPoints 10, index 9.6 passes the first test but rounds to 10 and is rejected
                // by the second.
                if ((this._markerDisplayIndex >= this.FinalData.NumPoints) || (this._markerDisplayIndex < 0))
                {
                    return;
                }

                int markerIndex = Convert.ToInt32(this._markerDisplayIndex);
                if (0 <= markerIndex && markerIndex <= this.FinalData.NumPoints - 1)
                {
                    // The unrounded index goes to the delegate so interpolation can use the
                    // fraction; FinalData.SyncObject is passed along with each value list.
                    this.MarkerRealValue = this.MarkerUpdateDelegate(
                        this._markerDisplayIndex,
                        this.FinalData.RealValues,
                        this.FinalData.SyncObject);
                    this.MarkerImagValue = this.MarkerUpdateDelegate(
                        this._markerDisplayIndex,
                        this.FinalData.ImagValues,
                        this.FinalData.SyncObject);
                }
            }
            catch (Exception e)
            {
                // Failures are logged with the index and data sizes instead of propagating, which
                // leaves the previous real and imaginary values in place. A null FinalData is one
                // such failure, since it throws at the first range check.
                MessageCenter.Instance.LogDebugMessage(
                    this,
                    e,
                    "MarkerIndex = " + this._markerDisplayIndex + (this.FinalData == null ? "; FinalData = null" : "; FinalDataCount = " + this.FinalData.RealValues.Count + "; FinalDataNumPoint = " + this.FinalData.NumPoints));
            }
        }

        #endregion

        /// <summary>
        /// Written by both position setters on every accepted or rejected move, so it shows whether
        /// the last move fell outside the sweep.
        /// </summary>
        public MarkerValidState ValidState { get; set; }
    }
}
