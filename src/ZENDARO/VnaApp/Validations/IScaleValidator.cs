using System;
using System.Collections.Generic;

namespace ZENDARO.VnaApp.Validations
{
    /// <summary>
    /// Defining the validator class used to validate scale parameters.
    /// </summary>
    public interface IScaleValidator
    {
        /// <summary>
        /// Top and Bottom specs are read only here and are checked against each other through
        /// ValidateTop and ValidateBottom.
        /// </summary>
        IValidationSpec<float> TopValidationSpec { get; }
        IValidationSpec<float> BottomValidationSpec { get; }
        IValidationSpec<float> RefValueValidationSpec { get; set; }
        IValidationSpec<float> ResolutionValidationSpec { get; set; }
        IValidationSpec<int> RefLineValidationSpec { get; set; }
        IValidationSpec<int> NumOfDivisionValidationSpec { get; set; }

        IValidator<float> RefValValidator { get; set; }
        IValidator<float> ResolutionValidator { get; set; }
        IValidator<int> RefLineValidator { get; set; }
        IValidator<int> NumOfDivisionValidator { get; set; }

        /// <summary>
        /// Tells whether the validated top lies above the bottom.
        /// </summary>
        bool IsTopGreaterThanBottom { get; }

        /// <summary>
        /// Validate Top.
        /// </summary>
        /// <param name="newValue">New value to validate.</param>
        /// <param name="bottomValue">Existing value.</param>
        /// <param name="result">Validation results stored here.</param>
        void ValidateTop(float newValue, ref float bottomValue, ref float result);

        /// <summary>
        /// Validate Bottom.
        /// </summary>
        /// <param name="newValue">New value to validate.</param>
        /// <param name="topValue">Existing value.</param>
        /// <param name="result">Validation results stored here.</param>
        void ValidateBottom(float newValue, ref float topValue, ref float result);
    }

    /// <summary>
    /// Defining the ISweepValidator interface.
    /// </summary>
    /// <typeparam name="T">Sepcific Type which has IComparable attribute.</typeparam>
    public interface ISweepValidator<T> where T : IComparable
    {
        /// <summary>
        /// Start ValidationSpec.
        /// </summary>
        IValidationSpec<T> StartValidationSpec { get; set; }

        /// <summary>
        /// Stop ValidationSpec.
        /// </summary>
        IValidationSpec<T> StopValidationSpec { get; set; }

        /// <summary>
        /// Validate Start.
        /// </summary>
        /// <param name="newValue">New value to validate.</param>
        /// <param name="stopValue">Existing value.</param>
        /// <param name="result">Validation results stored here.</param>
        void ValidateStart(T newValue, ref T stopValue, ref T result);

        /// <summary>
        /// Validate Stop.
        /// </summary>
        /// <param name="newValue">New value to validate.</param>
        /// <param name="startValue">Existing value.</param>
        /// <param name="result">Validation results stored here.</param>
        void ValidateStop(T newValue, ref T startValue, ref T result);
    }

    /// <summary>
    /// Defining the validator specification interface.
    /// </summary>
    /// <typeparam name="T">Sepcific Type which has IComparable attribute.</typeparam>
    public interface IValidationSpec<T> where T : IComparable
    {
        /// <summary>
        /// Required actions needed to be taken after the validation.
        /// </summary>
        List<IntMTConstants.ActionFlag> ActionNeeded { get; set; }

        /// <summary>
        /// Default value for the parameter.
        /// </summary>
        T DefaultVal { get; set; }

        /// <summary>
        /// Maximum value for the parameter.
        /// </summary>
        T Max { get; set; }

        /// <summary>
        /// Minimum value for the parameter.
        /// </summary>
        T Min { get; set; }

        /// <summary>
        /// Step size for the parameter.
        /// </summary>
        T StepSize { get; set; }

        /// <summary>
        /// Value for the parameter.
        /// </summary>
        T Val { get; set; }
    }

    /// <summary>
    /// Defining the validator interface.
    /// </summary>
    /// <typeparam name="T">Sepcific Type which has IComparable attribute.</typeparam>
    public interface IValidator<T> where T : IComparable
    {
        /// <summary>
        /// Validator specification.
        /// </summary>
        IValidationSpec<T> ValidationSpec { get; set; }

        /// <summary>
        /// Validates value.
        /// </summary>
        /// <param name="newValue">New value to validate.</param>
        /// <param name="result">Validation results stored here.</param>
        void Validate(T newValue, ref T result);
    }
}
