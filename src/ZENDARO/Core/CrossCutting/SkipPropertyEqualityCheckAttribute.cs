using System;

namespace ZENDARO.Core.CrossCutting
{
    /// <summary>
    /// Marks a [NotifyPropertyChanged] property whose setter stores the value and raises
    /// PropertyChanged even when the new value equals the current one.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class SkipPropertyEqualityCheckAttribute : Attribute
    {
    }
}
