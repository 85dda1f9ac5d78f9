/*
 * Holds one transmission line type's loss and its propagation velocity (or, for waveguide, cutoff
 * frequency), runs each requested value through a validator, and logs a message when the validator
 * rejects it. Each setter stores the validator's output rather than the raw request. It then
 * raises its own value-changed event, followed by ActionNeededEvent with UpdateAll, so listeners
 * see the new value before they are asked to update. Event subscription is locked on the instance.
 */
using System;
using System.Runtime.CompilerServices;
using ZENDARO.Common.Comparison;
using ZENDARO.Common.Events;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Common.Validations;
using ZENDARO.VnaApp.Actions;
using static ZENDARO.VnaApp.IntMTConstants;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.Vna.App.LineMediaSetup
{
    internal class LineMedia : ILineMedia, INotifyAction
    {
        #region Private Members

        private double _lineLoss;
        private double _propVelOrCutOffFreq;
        /// <summary>
        /// Both validators come from the constructor; each setter hands them the requested value
        /// and takes back the value to store through an out parameter.
        /// </summary>
        private readonly IValidator<double> _lineLossValidator;
        private readonly IValidator<double> _propVelocityValidator;

        #endregion

        #region Constructors
        
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="lineType">Line media type</param>
        /// <param name="lineLossValidator">Validate linear media loss</param>
        /// <param name="propVelocityValidator">Validate line media propagation velocity</param>
        internal LineMedia(LineType lineType, IValidator<double> lineLossValidator, IValidator<double> propVelocityValidator)
        {
            LineType = lineType;
            _lineLossValidator = lineLossValidator;
            _propVelocityValidator = propVelocityValidator;
        }

        #endregion

        #region Public Members

        /// <summary>
        /// PropVelOrCutOffFreq reads this to choose which parameter name its error message reports.
        /// </summary>
        public LineType LineType { get; internal set; }

        public double LineLoss
        {
            get
            {
                return _lineLoss;
            }
            set
            {
                // A request essentially equal to the stored value does nothing: no validation, no
                // message and no events.
                if (value.EssentiallyEqual(_lineLoss))
                {
                    return;
                }

                var newValue = _lineLoss;
                var showMsg = false;

                // The out value replaces the request, so a rejected input is still stored in
                // whatever form the validator hands back.
                var validationResult = _lineLossValidator.Validate(value, out newValue);
                if (validationResult != ValidationResult.Valid)
                {
                    MessageCenter.Instance.LogMessage(SourceEnum.MT, ParamEnum.LineLoss,
                                                  MessageEnum.LimitToLogErr);
                    // Setting this forces the store-and-notify path below, so the events fire even
                    // when the validated value equals the current one.
                    showMsg = true;
                }

                // Only a valid request that the validator turned back into the current value ends
                // here silently.
                if (newValue.EssentiallyEqual(_lineLoss) && !showMsg)
                {
                    return;
                }

                _lineLoss = newValue;
                // The value event goes first, then ActionNeededEvent asks for a full update.
                _lineLossChanged.Fire(this, _lineLoss);
                _actionNeeded.Fire(this, ActionFlag.UpdateAll);
            }
        }

        public double PropVelOrCutOffFreq
        {
            get
            {
                return _propVelOrCutOffFreq;
            }
            set
            {
                if (value.EssentiallyEqual(_propVelOrCutOffFreq))
                {
                    return;
                }

                var newValue = _propVelOrCutOffFreq;
                var showMsg = false;

                var validationResult = _propVelocityValidator.Validate(value, out newValue);
                if (validationResult != ValidationResult.Valid)
                {
                    // A rejection that maps to MessageEnum.None is not logged, but it still sets
                    // showMsg and so still forces the events.
                    var msg = validationResult.ToMessage();
                    if (msg != MessageEnum.None)
                    {
                        var param = ParamEnum.PropVelocity;
                        // Waveguide lines keep a cutoff frequency in this property, so the logged
                        // parameter follows the line type; other types report propagation
                        // velocity.
                        if (LineType == LineType.Waveguide)
                        {
                            param = ParamEnum.CutoffFreq;
                        }

                        MessageCenter.Instance.LogMessage(SourceEnum.MT, param, MessageEnum.LimitToLogErr);
                    }

                    showMsg = true;
                }

                if (newValue.EssentiallyEqual(PropVelOrCutOffFreq) && !showMsg)
                {
                    return;
                }

                _propVelOrCutOffFreq = newValue;
                _propVelOrCutOffFreqChanged.Fire(this, _propVelOrCutOffFreq);
                _actionNeeded.Fire(this, ActionFlag.UpdateAll);
            }
        }

        private EventHandler<OneParamEventArg<double>> _lineLossChanged;
        public event EventHandler<OneParamEventArg<double>> LineLossChangedEvent
        {
            // Synchronized add and remove lock on this instance, so concurrent subscribers don't
            // lose each other's handlers.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _lineLossChanged += value; }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _lineLossChanged -= value; }
        }

        private EventHandler<OneParamEventArg<double>> _propVelOrCutOffFreqChanged;
        public event EventHandler<OneParamEventArg<double>> PropVelOrCutOffFreqChangedEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _propVelOrCutOffFreqChanged += value; }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _propVelOrCutOffFreqChanged -= value; }
        }

        private EventHandler _actionNeeded;
        public event EventHandler ActionNeededEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _actionNeeded += value; }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _actionNeeded -= value; }
        }

        #endregion
    }
}
