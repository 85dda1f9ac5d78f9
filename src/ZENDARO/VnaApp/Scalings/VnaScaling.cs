/*
 * Holds a display scale described by a reference line, a reference value, a per-division
 * resolution and a division count; top and bottom are not stored but derived from these four
 * through UnitConversion.CalculateTopBottom. Each of the four setters ignores an unchanged value,
 * validates through the validator taken from the IScaleValidator, logs violations to the message
 * center and raises its change event. Resetscale returns all four to their spec defaults through
 * those setters. The ScaleValidator must be assigned before the scale is used.
 */
using System;
using ZENDARO.Common.Events;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Common.Parameters;
using ZENDARO.Common.Utilities;
using ZENDARO.Common.Validations;
using ZENDARO.VnaApp.Datas;
using static ZENDARO.VnaApp.IntMTConstants;
using ZENDARO.VnaApp.Scalings.AutoScale;

namespace ZENDARO.VnaApp.Scalings
{
    public class VnaScaling : IScaling
    {
        private IValidator<int> _refLineValidator;
        private IValidator<int> _numOfDivisionValidator;
        private IValidator<float> _refValueValidator;
        private IValidator<float> _resolutionValidator;
        private int _refLine;
        private int _numOfDivision;
        private float _resolution;
        private float _refValue;
        private IScaleValidator _scaleValidator;

        public VnaScaling() {}

        public VnaScaling(IScaleValidator scaleValidator)
        {
            ScaleValidator = scaleValidator;
        }

        public void Autoscale(IFinalData finalData)
        {
            // A fresh worker is built on every call and given the data and this scaling.
            VnaAutoScaleWorker vnaAutoScaleWorker = new VnaAutoScaleWorker(0.8f);
            vnaAutoScaleWorker.Invoke(finalData, this);
        }

        public void Fullscale()
        {
            throw new NotImplementedException();
        }

        public void Resetscale()
        {
            // Each default goes through its setter, so it is validated and its event fires only if
            // it differs from the current value.
            ReferenceLine = ScaleValidator.RefLineValidationSpec.DefaultVal;
            ReferenceValue = ScaleValidator.RefValueValidationSpec.DefaultVal;
            Resolution = ScaleValidator.ResolutionValidationSpec.DefaultVal;
            NumOfDivision = ScaleValidator.NumOfDivisionValidationSpec.DefaultVal;
        }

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
                // Unlike SiteMasterScaling, the division count feeds no derived resolution here;
                // Resolution is a separate setting.
                if (value == _numOfDivision)
                    return;

                SetNumOfDivision(value);
            }
        }
        public event EventHandler NumOfDivisionEvent;

        public float TopValue
        {
            get
            {
                // Both limits are computed on each read and only one is returned, so reading
                // TopValue and BottomValue runs the full calculation twice.
                float top = 0.0f;
                float bottom = 0.0f;
                CalculateTopBottom(ref top, ref bottom);
                return top;
            }

            set { throw new NotImplementedException(); }
        }
        public float BottomValue
        {
            get
            {
                float top = 0.0f;
                float bottom = 0.0f;
                CalculateTopBottom(ref top, ref bottom);
                return bottom;
            }

            set { throw new NotImplementedException(); }
        }

        public float MaxValue
        {
            get
            {
                float top = 0.0f;
                float bottom = 0.0f;
                // Uses the spec maxima of reference line, reference value and resolution with the
                // orientation flag fixed to false and returns the bottom result; MinValue below
                // uses the minima of reference line and value, still the maximum resolution, and
                // returns the top result.
                UnitConversion.CalculateTopBottom(ScaleValidator.RefLineValidationSpec.Max,
                    ScaleValidator.RefValValidator.ValidationSpec.Max,
                    ScaleValidator.ResolutionValidationSpec.Max, NumOfDivision, false, ref top, ref bottom);
                return bottom;
            }
        }
        public float MinValue
        {
            get
            {
                float top = 0.0f;
                float bottom = 0.0f;
                UnitConversion.CalculateTopBottom(ScaleValidator.RefLineValidationSpec.Min,
                    ScaleValidator.RefValValidator.ValidationSpec.Min,
                    ScaleValidator.ResolutionValidationSpec.Max, NumOfDivision, false, ref top, ref bottom);
                return top;
            }
        }

        /// <summary>
        /// Orientation comes from the validator, not from stored state.
        /// </summary>
        public bool IsTopGreaterThanBottom
        {
            get { return ScaleValidator.IsTopGreaterThanBottom; }
        }
        public event EventHandler TopValueEvent
        {
            add { throw new NotImplementedException(); }
            remove { throw new NotImplementedException(); }
        }
        public event EventHandler BottomValueEvent
        {
            add { throw new NotImplementedException(); }
            remove { throw new NotImplementedException(); }
        }

        #region Handling outside user inputs

        private void SetReferenceLine(int val)
        {
            SetValue(ParamEnum.ReferenceLine, val, ref _refLine, _refLineValidator, ReferenceLineEvent);
        }
        private void SetNumOfDivision(int val)
        {
            SetValue(ParamEnum.NumberOfDivision, val, ref _numOfDivision, _numOfDivisionValidator, NumOfDivisionEvent);
        }

        /// <summary>
        /// Generic over IComparable so the int and float settings share one path; equality uses
        /// Equals, so float values must match exactly at this point.
        /// </summary>
        private void SetValue<T>(ParamEnum name, T val, ref T param, IValidator<T> validator, EventHandler valEvent) where T : IComparable
        {
            T messageSetVal;
            // Violations are logged; if the corrected value equals the current one the event still
            // fires once, otherwise the corrected value is stored and the event fires once.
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

        private void FireValEvent<T>(EventHandler valEvent, T param)
        {
            // Handlers receive OneParamEventArg<T> typed as EventArgs and must cast to read the
            // new value.
            if (valEvent != null)
                valEvent(this, new OneParamEventArg<T>(param));
        }

        #endregion

        public float ReferenceValue
        {
            get { return _refValue; }
            set
            {
                // Floats are compared with a tolerance, so a tiny difference does not trigger
                // validation or an event.
                if (ZENDARO.Common.Comparison.Comparison.EssentiallyEqual(value, _refValue))
                    return;

                SetReferenceValue(value);
            }
        }
        public event EventHandler ReferenceValueEvent;

        public float Resolution
        {
            get { return _resolution; }
            set
            {
                if (ZENDARO.Common.Comparison.Comparison.EssentiallyEqual(value, _resolution))
                    return;

                SetResolution(value);
            }
        }
        #region Handling outside user inputs

        private void SetReferenceValue(float val)
        {
            SetValue(ParamEnum.ReferenceValue, val, ref _refValue, _refValueValidator, ReferenceValueEvent);
        }
        private void SetResolution(float val)
        {
            // ResolutionEvent is declared below and raised through this same path like the other
            // settings.
            SetValue(ParamEnum.Resolution, val, ref _resolution, _resolutionValidator, ResolutionEvent);
        }

        #endregion

        public event EventHandler ResolutionEvent;
        
        public IScaleValidator ScaleValidator
        {
            get { return _scaleValidator; }
            set
            {
                // Only the validators and values the new ScaleValidator supplies are replaced,
                // seeded from their specs' current values without validation or events; nothing
                // derived needs recomputing because top and bottom are calculated on demand.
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
                if (_scaleValidator.RefValValidator != null)
                {
                    _refValueValidator = _scaleValidator.RefValValidator;
                    _refValue = _scaleValidator.RefValueValidationSpec.Val;
                }
                if (_scaleValidator.ResolutionValidator != null)
                {
                    _resolutionValidator = _scaleValidator.ResolutionValidator;
                    _resolution = _scaleValidator.ResolutionValidationSpec.Val;
                }
            }
        }

        public bool IsSiteMasterScale
        {
            // Fixed to false; SiteMasterScaling returns true.
            get { return false; }
        }

        public void CalculateTopBottom(ref float top, ref float bottom)
        {
            // All three overloads pass the same four settings and the orientation to
            // UnitConversion, which fills top and bottom through the ref arguments.
            UnitConversion.CalculateTopBottom(ReferenceLine, ReferenceValue, Resolution, NumOfDivision, IsTopGreaterThanBottom, ref top, ref bottom);
        }
        public void CalculateTopBottom(ref double top, ref double bottom)
        {
            UnitConversion.CalculateTopBottom(ReferenceLine, ReferenceValue, Resolution, NumOfDivision, IsTopGreaterThanBottom, ref top, ref bottom);
        }
        public void CalculateTopBottom(ref decimal top, ref decimal bottom)
        {
            UnitConversion.CalculateTopBottom(ReferenceLine, ReferenceValue, Resolution, NumOfDivision, IsTopGreaterThanBottom, ref top, ref bottom);
        }
    }
}
