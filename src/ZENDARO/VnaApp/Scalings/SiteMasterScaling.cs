/*
 * Holds a display scale as a direct top and bottom value plus a reference line and a number of
 * divisions, with resolution derived as the span divided by the divisions. Each setter validates
 * the input through the IScaleValidator, logs any violation to the message center, stores the
 * validated value and raises the matching change event; top and bottom validation may also adjust
 * the opposite limit. Fullscale and Resetscale drive the same setters, so they go through the same
 * validation and events. The ScaleValidator must be assigned, by the constructor or the property,
 * before any other member is used.
 */
using System;
using ZENDARO.Common.Events;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Common.Validations;
using ZENDARO.VnaApp.Datas;
using static ZENDARO.VnaApp.IntMTConstants;
using ZENDARO.VnaApp.Scalings.AutoScale;
using ZENDARO.Common.Comparison;

namespace ZENDARO.VnaApp.Scalings
{
    internal class SiteMasterScaling : IScaling
    {
        private IValidator<int> _refLineValidator;
        private IValidator<int> _numOfDivisionValidator;

        private float _topValue;
        private float _bottomValue;
        private int _refLine;
        private int _numOfDivision;
        private IScaleValidator _scaleValidator;

        #region Constructor

        internal SiteMasterScaling() {}

        internal SiteMasterScaling(IScaleValidator scaleValidator)
        {
            ScaleValidator = scaleValidator;
        }
        
        #endregion

        #region Methods

        public void Autoscale(IFinalData finalData)
        {

            // Each call builds a new worker and passes it the data and this scaling.
            SiteMasterAutoScaleWorker worker = new SiteMasterAutoScaleWorker(0.8f);
            worker.Invoke(finalData, this);
        }

        public void Fullscale()
        {
            // With top above bottom the reference line goes to the maximum of the division-count
            // spec, top to MaxValue and bottom to MinValue; in the inverted orientation top and
            // bottom swap and the reference line takes the spec minimum.
            if (ScaleValidator.IsTopGreaterThanBottom)
            {
                ReferenceLine = ScaleValidator.NumOfDivisionValidationSpec.Max;
                TopValue = MaxValue;
                BottomValue = MinValue;
            }
            else
            {
                ReferenceLine = ScaleValidator.NumOfDivisionValidationSpec.Min;
                TopValue = MinValue;
                BottomValue = MaxValue;
            }
            // Divisions are set last; their setter recomputes Resolution only when a different
            // count is requested, while the top and bottom setters above already recompute it when
            // they store.
            NumOfDivision = ScaleValidator.NumOfDivisionValidationSpec.DefaultVal;
        }

        public void Resetscale()
        {
            // The reference line resets to 10 when top is above bottom and to 0 otherwise, rather
            // than to a spec default.
            ReferenceLine = ScaleValidator.IsTopGreaterThanBottom ? 10 : 0;
            TopValue = ScaleValidator.TopValidationSpec.DefaultVal;
            BottomValue = ScaleValidator.BottomValidationSpec.DefaultVal;
            NumOfDivision = ScaleValidator.NumOfDivisionValidationSpec.DefaultVal;
        }
        
        #endregion

        #region Properties

        public int ReferenceLine
        {
            get { return _refLine; }
            set
            {
                if (value == _refLine)
                    return;
                SetReferenceLine(value);
            }
        }
        public event EventHandler ReferenceLineEvent;

        public int NumOfDivision
        {
            get { return _numOfDivision; }
            set
            {
                if (value == _numOfDivision)
                    return;
                SetNumOfDivision(value);
                // Resolution depends on the division count, so it is recomputed after every change
                // request, even one the validator clamps back to the old value.
                UpdateResolution();
            }
        }
        public event EventHandler NumOfDivisionEvent;

        public float TopValue
        {
            get { return _topValue; }
            set
            {
                if (value.EssentiallyEqual(_topValue))
                    return;

                float topValueOut = 0.0f;
                bool setDefault = false;
                // The validator receives _bottomValue by reference and may rewrite it directly,
                // bypassing the BottomValue setter and its event.
                ValidationResult result = ScaleValidator.ValidateTop(value, ref _bottomValue, out topValueOut);

                if (result != ValidationResult.NoViolation)
                {
                    MessageEnum message = result.ToMessage();
                    if (message != MessageEnum.None)
                        MessageCenter.Instance.LogMessage(SourceEnum.MT, ParamEnum.Top, message);

                    // Any violation forces the store and event below even when the validated value
                    // equals the current one, so listeners learn the requested value was not taken
                    // as given.
                    setDefault = true;

                    // For this special case, A new bottom has to be set. So raise an event.
                    if (message == MessageEnum.TopBottomAdjusted)
                        BottomValueEvent.Fire(this, _bottomValue);
                }

                if (_topValue.EssentiallyEqual(topValueOut) && !setDefault)
                    return;

                _topValue = topValueOut;
                TopValueEvent.Fire(this, _topValue);

                UpdateResolution();
            }
        }
        public event EventHandler TopValueEvent;

        public float BottomValue
        {
            get { return _bottomValue; }
            set
            {
                if (value.EssentiallyEqual(_bottomValue))
                    return;

                float bottomValueOut = 0.0f;
                bool setDefault = false;
                // Mirrors the TopValue setter: the top limit is passed by reference and may be
                // changed by the validator.
                ValidationResult result = ScaleValidator.ValidateBottom(value, ref _topValue, out bottomValueOut);

                if (result != ValidationResult.NoViolation)
                {
                    MessageEnum message = result.ToMessage();
                    if (message != MessageEnum.None)
                        MessageCenter.Instance.LogMessage(SourceEnum.MT, ParamEnum.Bottom, message);

                    setDefault = true;

                    // For this special case, A new top has to be set. So raise an event.
                    if (message == MessageEnum.TopBottomAdjusted)
                        TopValueEvent.Fire(this, _topValue);

                }

                if (_bottomValue.EssentiallyEqual(bottomValueOut) && !setDefault)
                    return;

                _bottomValue = bottomValueOut;
                BottomValueEvent.Fire(this, _bottomValue);

                UpdateResolution();
            }
        }
        public event EventHandler BottomValueEvent;

        public float MaxValue
        {
            // The larger end of the allowed range, read from whichever spec currently sits on the
            // upper side; MinValue below does the same for the lower end.
            get { return ScaleValidator.IsTopGreaterThanBottom ? ScaleValidator.TopValidationSpec.Max : ScaleValidator.BottomValidationSpec.Max; }
        }

        public float MinValue
        {
            get { return ScaleValidator.IsTopGreaterThanBottom ? ScaleValidator.BottomValidationSpec.Min : ScaleValidator.TopValidationSpec.Min;}
        }
        
        public bool IsTopGreaterThanBottom { get { return ScaleValidator.IsTopGreaterThanBottom; } }
        #endregion

        #region Set Methods

        private void SetReferenceLine(int val)
        {
            SetValue(ParamEnum.ReferenceLine, val, ref _refLine, _refLineValidator, ReferenceLineEvent);
            
        }
        private void SetNumOfDivision(int val)
        {
            SetValue(ParamEnum.NumberOfDivision, val, ref _numOfDivision, _numOfDivisionValidator, NumOfDivisionEvent);
        }

        private void UpdateResolution()
        {
            float resolution;

            // The span is taken as upper minus lower so the result is not negated when the scale
            // is inverted, e.g. top 0, bottom -60 and 10 divisions give 6. Zero divisions yields
            // infinity or NaN through float division rather than an exception.
            if (IsTopGreaterThanBottom)
                resolution = (TopValue - BottomValue) / NumOfDivision;
            else
            {
                resolution = (BottomValue-TopValue) / NumOfDivision;
            }
            Resolution = resolution;
            
        }

        #endregion

        #region Validation Methods

        /// <summary>
        /// Shared path for the integer settings: the validator returns a corrected value. On a
        /// violation the message is logged and, if the corrected value equals the current one, the
        /// event still fires once so subscribers learn the request left the value as it was;
        /// otherwise the corrected value is stored and the event fires.
        /// </summary>
        private void SetValue<T>(ParamEnum name, T val, ref T param, IValidator<T> validator, EventHandler valEvent) where T : IComparable
        {
            T messageSetVal;
            ValidationResult result = validator.Validate(val, out messageSetVal);

            if (result != ValidationResult.NoViolation)
            {
                MessageEnum message = result.ToMessage();
                if (message != MessageEnum.None)
                    MessageCenter.Instance.LogMessage(SourceEnum.MT, name, message);

                if (param.Equals(messageSetVal))
                    FireValEvent(valEvent, param);

            }

            if (param.Equals(messageSetVal))
                return;

            param = messageSetVal;
            FireValEvent(valEvent, param);
        }
        
        #endregion

        #region Publishers

        /// <summary>
        /// This method fires property change event.
        /// </summary>
        private void FireValEvent<T>(EventHandler valEvent, T param)
        {
            // The args are OneParamEventArg<T> carrying the new value, so handlers must cast the
            // EventArgs to read it.
            if (valEvent != null)
                valEvent(this, new OneParamEventArg<T>(param));
        }
        #endregion

        public float ReferenceValue
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public event EventHandler ReferenceValueEvent
        {
            add { throw new NotImplementedException(); }
            remove { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Set by UpdateResolution without validation or an event.
        /// </summary>
        public float Resolution { get; set; }

        public event EventHandler ResolutionEvent
        {
            add { throw new NotImplementedException(); }
            remove { throw new NotImplementedException(); }
        }

        public IScaleValidator ScaleValidator
        {
            get { return _scaleValidator; }
            set
            {
                // A new validator replaces the stored values with its specs' current values
                // directly, without validation, logging or events; parts the validator does not
                // supply keep the previous validator and value. Resolution is then recomputed from
                // the new top, bottom and divisions.
                if (_scaleValidator == value) 
                    return;

                _scaleValidator = value;
                if (_scaleValidator.RefLineValidator != null)
                {
                    _refLineValidator = _scaleValidator.RefLineValidator;
                    _refLine = _scaleValidator.RefLineValidationSpec.Val;
                }
                if (_scaleValidator.NumOfDivisionValidator != null)
                {
                    _numOfDivisionValidator = _scaleValidator.NumOfDivisionValidator;
                    _numOfDivision = _scaleValidator.NumOfDivisionValidationSpec.Val;
                }
                if (_scaleValidator.TopValidationSpec != null)
                    _topValue = _scaleValidator.TopValidationSpec.Val;

                if (_scaleValidator.BottomValidationSpec != null)
                    _bottomValue = _scaleValidator.BottomValidationSpec.Val;
                UpdateResolution();
            }
        }

        public bool IsSiteMasterScale
        {
            get { return true; }
        }

        public void CalculateTopBottom(ref float top, ref float bottom)
        {
            // Top and bottom are copied as stored, with no calculation.
            top = TopValue;
            bottom = BottomValue;
        }

        public void CalculateTopBottom(ref double top, ref double bottom)
        {
            throw new NotImplementedException();
        }

        public void CalculateTopBottom(ref decimal top, ref decimal bottom)
        {
            throw new NotImplementedException();
        }
    }
}
