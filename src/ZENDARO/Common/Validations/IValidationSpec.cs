/*
 * Holds the value, bounds, default and step size for a comparable T, and is cloneable so specs can
 * be copied.
 */
using System;

namespace ZENDARO.Common.Validations
{
    public interface IValidationSpec<T> : ICloneable where T : IComparable
    {
        T Val { get; set; }    
        T Max { get; set; }    
        T Min { get; set; }    
        T DefaultVal { get; set; }    
        T StepSize { get; set; }
     
    }

}
