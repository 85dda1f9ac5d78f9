/*
 * Holds a reference port's distance, loss and phase offset. Each setter ignores a near-equal
 * value, runs the new value through a validator, logs any non-Ok outcome, stores what the
 * validator returns and then raises that property's changed event. The constructor builds the
 * validators from the min, max and step of named entries in the parameter store. The validators
 * are public and can be replaced, so the validator assigned at the time of a set decides the
 * stored value. Events fire only after the field is updated, so a handler reading the property
 * sees the new value.
 */
using System;
using System.Linq;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.Generic;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Common.Parameters;
using ZENDARO.Common.Utilities;
using ZENDARO.Common.Validations;
using ZENDARO.VnaApp.Channels;
using static ZENDARO.VnaApp.VnaEnum;
using INSTR = ZENDARO.Ham.Vna;

namespace ZENDARO.Vna.App.ReferencePlaneExtension
{
    public class ReferencePort : IReferencePort
   {
       double _distance;
       double _loss;
       float _phaseOffset;

       public event EventHandler DistanceChangedEvent;
       public event EventHandler LossChangedEvent;
       public event EventHandler PhaseOffsetChangedEvent;

       internal ReferencePort()
       {
           this._distance = 0.0;
           this._loss = 0.0;
           // Unlike the two lines above, this goes through the setter. It relies on 0 matching the
           // field's default, so the equality check returns before PhaseOffsetValidator, which is
           // assigned only below, would be used.
           this.PhaseOffset = 0;
            IParameter<double> vDistance = ParameterFactory.GetParameters().GetDouble("RefPortDist");
            IParameter<double> vLoss = ParameterFactory.GetParameters().GetDouble("RefPortLoss");
            IParameter<float> vPhaseOffset = ParameterFactory.GetParameters().GetFloat("PhaseOffset");
            // Distance gets a RangeValidator, while loss and phase offset get a
            // RangeAndPrecisionValidator.
            DistanceValidator = new RangeValidator<double>(
                new ValidationSpec<double>(vDistance.Min,vDistance.Max, vDistance.MinStep));
            LossValidator = new RangeAndPrecisionValidator<double>(
                new ValidationSpec<double>(vLoss.Min, vLoss.Max, vLoss.MinStep));

            PhaseOffsetValidator = new RangeAndPrecisionValidator<float>(
                new ValidationSpec<float>(vPhaseOffset.Min, vPhaseOffset.Max, vPhaseOffset.MinStep));
       }
        
       #region IReferencePort members

       public double Distance
        {
            get
            {
                return _distance;
            }
            set
            {
                // A value essentially equal to the current one returns here, so it causes no
                // validation, no log message and no DistanceChangedEvent.
                if (ZENDARO.Common.Comparison.Comparison.EssentiallyEqual(value, this._distance))
                {
                    return;
                }

                double dValue;
                ValidationResult result = DistanceValidator.Validate(value, out dValue);
                LogValidationResult(result, ParamEnum.Distance);
                
                // The stored value is the one the validator returned through dValue, not the
                // caller's value. It is stored even when the result is not Ok; the result only
                // decides what gets logged.
                this._distance = dValue;

                // Fire the event
                this.DistanceChangedEvent.Fire(this);
            }
        }

       public double Loss
        {
            get
            {
                return _loss;
            }
            set
            {
                if (ZENDARO.Common.Comparison.Comparison.EssentiallyEqual(value, this._loss))
                {
                    return;
                }

                double dValue;
                ValidationResult result = LossValidator.Validate(value, out dValue);
                LogValidationResult(result, ParamEnum.Loss);

                this._loss = dValue;

                // Fire the event
                this.LossChangedEvent.Fire(this);
            }
        }

       public float PhaseOffset
        {
            get
            {
                return _phaseOffset;
            }
            set
            {
                if (ZENDARO.Common.Comparison.Comparison.EssentiallyEqual(value, _phaseOffset))
                {
                    return;
                }

                float dValue;
                ValidationResult result = PhaseOffsetValidator.Validate(value, out dValue);
                LogValidationResult(result, ParamEnum.PhaseOffset);
                
                this._phaseOffset = dValue;

                // Fire the event
                this.PhaseOffsetChangedEvent.Fire(this);
            }
        }

        #endregion

        #region IReferencePortValidations members

        void LogValidationResult(ValidationResult vresult, ParamEnum param)
        {
            // Ok logs nothing, and a result whose mapped message is None is also dropped. Only
            // results that map to a real message reach the message center, tagged with the
            // parameter they concern.
            if (vresult == ValidationResult.Ok)
            {
                return;
            }

            MessageEnum msg = vresult.ToMessage();
            if (msg != MessageEnum.None)
                MessageCenter.Instance.LogMessage(SourceEnum.MT, param, msg);
        }

        public IValidator<double> DistanceValidator
        {
            get;
            set;
        }

        public IValidator<double> LossValidator
        {
            get;
            set;
        }

        public IValidator<float> PhaseOffsetValidator
        {
            get;
            set;
        }
#endregion
   }
}
