/*
 * Post-processing stage that computes group delay over an aperture given as a percentage of the
 * sweep points. The Aperture setter and the sweep's point-count handler both validate or clamp the
 * aperture, clear the buffers and recompute GroupDelayPoints. Switching GroupDelayOn subscribes to
 * point-count changes and sizes the phase buffer. PerformProcessing hands the trace data,
 * processing range and GroupDelayBuffer to the processor, which updates the display range by
 * reference, then writes that range into the processing parameters. SweepContext must be set
 * before GroupDelayPoints is computed or processing runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENDARO.Common.Comparison;
using ZENDARO.Common.Events;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Common.Validations;

using static ZENDARO.VnaApp.IntMTConstants;

using ZENDARO.Core.PostProcessings;
using ZENDARO.Vna.App.Components.Calibrations.Core;
using ZENDARO.VnaApp.Actions;
using ZENDARO.VnaApp.CMath;
using ZENDARO.VnaApp.PostProcessings;
using ZENDARO.VnaApp.Sweeps;
using ZENDARO.VnaApp.Traces;

namespace ZENDARO.VnaApp.GroupDelay
{
    public class GroupDelay : PostProcessingControl, IGroupDelay, INotifyAction
    {
        private ISweep<double> _sweepContext;

        internal ISweep<double> SweepContext
        {
            get { return this._sweepContext; }
            set { this._sweepContext = value; }
        }

        /// <summary>
        /// Runs on the sweep's point-count change while group delay is on. The validator minimum
        /// becomes 100 divided by the point count, truncated: 201 points gives 0 and 40 points
        /// gives 2. The fallback aperture is that minimum capped at 20, and it is used when the
        /// current aperture lies outside the validator range.
        /// </summary>
        private void SweepContextNumPointsChangeEvent(object sender, OneParamEventArg<int> e)
        {
            int minimalAperture = (int)(100.0 / e.Arg1);
            this.ApertureValidator.ValidationSpec.Min = minimalAperture;
            // The cap changes only the fallback value, not the validator minimum already set
            // above.
            if ( minimalAperture > 20 )
            {
                minimalAperture = 20;
            }

            if ( this.Aperture < minimalAperture || 
                 this.Aperture > this.ApertureValidator.ValidationSpec.Max )
            {
                this.Aperture = minimalAperture;
            }

            // Buffers built for the old point count are discarded before GroupDelayPoints is
            // recomputed from the new count.
            this.ResetBuffers();
            this.GroupDelayPoints = this.CalculateGroupDelayPoints();

            // The phase buffer is refilled to the new point count while the buffer's SyncLock is
            // held.
            lock ( this._groupDelayBuffer.SyncLock )
            {
                this.InitializeGroupDelayBuffers( e.Arg1 );
            }
        }

        #region IGroupDelay Members

        /// <summary>
        /// Aperture is a percentage of the sweep points, since CalculateGroupDelayPoints scales it
        /// by 0.01.
        /// </summary>
        public double Aperture
        {
            get { return this._aperture; }

            set
            {
                if ( Comparison.EssentiallyEqual( value, this._aperture ) )
                {
                    return;
                }

                double result;
                // The code below uses result whether or not validation passed.
                var validationResult = this.ApertureValidator.Validate( value, out result );

                if ( validationResult != ValidationResult.OK )
                {
                    var msgEnum = validationResult.ToMessage();
                    if ( msgEnum != MessageEnum.None )
                    {
                        MessageCenter.Instance.LogMessage(
                            SourceEnum.MT,
                            ParamEnum.Aperture,
                            msgEnum );
                    }

                    // When the rejected input leaves the aperture unchanged, listeners still
                    // receive the current value back.
                    if ( Comparison.EssentiallyEqual( result, this._aperture ) )
                    {
                        this.ApertureChangedEvent.Fire( this, this._aperture );
                    }
                }

                // Stops here when the validated value equals the stored one, so no buffer reset or
                // events follow.
                if ( Comparison.EssentiallyEqual( result, this._aperture ) )
                {
                    return;
                }

                this._aperture = result;

                // A new aperture discards accumulated group delay data and changes the number of
                // points it is computed over.
                this.ResetBuffers();
                this.GroupDelayPoints = this.CalculateGroupDelayPoints();

                // ActionNeededEvent carries the actions that the validator's spec declares for an
                // aperture change.
                this.ActionNeededEvent.Fire(
                    this,
                    ( (IValidationActions<ActionFlag>)this.ApertureValidator.ValidationSpec ).ActionNeeded );

                this.ApertureChangedEvent.Fire( this, this._aperture );
            }
        }

        /// <summary>
        /// Takes the aperture percentage of NumPoints and floors it. An even count other than 2 is
        /// reduced by one to make it odd, and 2 is the lower bound. For 201 points, 5% gives
        /// floor(10.05)=10, which becomes 9. 1% gives 2, which is kept. 0.4% gives 0, which is
        /// raised to 2.
        /// </summary>
        private int CalculateGroupDelayPoints()
        {
            int actualGroupDelayPoints =
                (int)Math.Floor( this.SweepContext.NumPoints *
                    ( this._aperture * 0.01 ) );

            if ( actualGroupDelayPoints != 2 &&
                 this.IsNumEven( actualGroupDelayPoints ) &&
                 actualGroupDelayPoints > 1 )
            {
                actualGroupDelayPoints--;
            }

            return actualGroupDelayPoints >= 2 ? actualGroupDelayPoints : 2;
        }

        private bool IsNumEven( int val )
        {
            return ( val % 2 == 0 );
        }

        /// <summary>
        /// Turning on with a sweep context sizes the phase buffer and subscribes to point-count
        /// changes, and turning off unsubscribes. The early return on an unchanged value keeps the
        /// handler from being added twice.
        /// </summary>
        public bool GroupDelayOn
        {
            get { return this.IsOn; }
            set
            {
                if ( value == this.IsOn )
                {
                    return;
                }

                this.IsOn = value;
                this.ResetBuffers();
                // Without a sweep context only IsOn and the buffers change: no subscription is
                // made and GroupDelayIsOnEvent is not fired.
                if ( this._sweepContext == null )
                {
                    return;
                }

                if ( this.IsOn )
                {
                    this.InitializeGroupDelayBuffers( this.SweepContext.NumPoints );
                    this._sweepContext.NumPointsChangeEvent +=
                        this.SweepContextNumPointsChangeEvent;
                }
                else
                {
                    this._sweepContext.NumPointsChangeEvent -=
                        this.SweepContextNumPointsChangeEvent;
                }

                this.GroupDelayIsOnEvent.Fire( this, this.IsOn );
            }
        }

        /// <summary>
        /// The phase buffer ends up holding one zero complex value per sweep point.
        /// </summary>
        private void InitializeGroupDelayBuffers( int numOfPoints )
        {
            this._groupDelayBuffer.PhaseBuffer.Clear();
            for ( var index = 0; index < numOfPoints; index++ )
            {
                this._groupDelayBuffer.PhaseBuffer.Add( ZeroComplex );
            }
        }

        /// <summary>
        /// Zeroes the display range, raises GDStartFlag and empties GDBuffer. Aperture, point-count
        /// and on/off changes all pass through here, as does an out-of-range display range in
        /// PerformProcessing.
        /// </summary>
        private void ResetBuffers()
        {
            this._displayStart = 0;
            this._displayStop = 0;
            this._groupDelayBuffer.GDStartFlag = true;
            this._groupDelayBuffer.GDBuffer.Clear();
        }

        internal int GroupDelayPoints { get; set; }

        public IValidator<double> ApertureValidator { get; internal set; }

        #endregion IGroupDelay

        #region INotifyAction

        public event EventHandler ActionNeededEvent;

        #endregion

        #region Events

        public event EventHandler<OneParamEventArg<double>> ApertureChangedEvent;
        public event EventHandler<OneParamEventArg<bool>> GroupDelayIsOnEvent;

        #endregion

        #region Fields

        private readonly IList<FloatComplex> _traceInOutData;
        private readonly GroupDelayBuffer _groupDelayBuffer;
        private IGroupDelayProcessor _gdProcessor;
        private double _aperture;
        private int _displayStart;
        private int _displayStop;

        #endregion

        #region Ctor

        /// <summary>
        /// The trace's in/out list is kept by reference and processed in place. The processor is
        /// the shared GroupDelayProcessor.Instance, while the buffer belongs to this instance.
        /// </summary>
        internal GroupDelay( IVnaPostProcessingParam postProcessingParam,
            IList<FloatComplex> traceInOutData ) :
        base( postProcessingParam, true )
        {
            this._traceInOutData = traceInOutData;

            this._groupDelayBuffer = new GroupDelayBuffer();
            this._gdProcessor = GroupDelayProcessor.Instance;
        }

        #endregion

        public override void PerformProcessing()
        {
            base.PerformProcessing();
            // The same trace list is passed as both input and output, and the display range comes
            // back through the ref arguments.
            this._gdProcessor.PerformGroupDelay(
                ref this._displayStart,
                ref this._displayStop,
                this.StartProcessIndex,
                this.StopProcessIndex,
                this.GroupDelayPoints,
                this.SweepContext.SweepList,
                this._traceInOutData,
                this._traceInOutData,
                this._groupDelayBuffer );

            // A display bound at or beyond the application point count is rejected. The buffers
            // are reset and the display range falls back to the processing range.
            if ( this._displayStart >=
                 ((IVnaPostProcessingParam)this.ProcessingParams).ApplicationNumPoints ||
                this._displayStop >=
                 ((IVnaPostProcessingParam)this.ProcessingParams).ApplicationNumPoints )
            {
                this.ResetBuffers();
                this.DisplayStop = this.StopProcessIndex;
                this.DisplayStart = this.StartProcessIndex;
            }

            // Writes the display range into the shared processing parameters, replacing the start
            // and stop indexes they held.
            this.ProcessingParams.StartIndex = this.DisplayStart;
            this.ProcessingParams.StopIndex = this.DisplayStop;
        }

        #region Public properties

        public int DisplayStart { get { return this._displayStart; } set { this._displayStart = value; } }
        public int DisplayStop { get { return this._displayStop; } set { this._displayStop = value; } }

        #endregion Public properties
    }
}
