/*
 * Describes a comparable setting: its current value, default, lower and upper bounds, and step
 * size.
 */
using System;

namespace ZENDARO.Common.Validations
{
    public interface IValidationSpec<T> where T : IComparable
    {
        T DefaultVal { get; set;}
        T Max { get; set; }
        T Min { get; set; }
        T StepSize { get; set; }
        T Val { get; set; }
    }
}
