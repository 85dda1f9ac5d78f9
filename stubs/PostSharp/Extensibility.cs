// Stands in for PostSharp.Extensibility of the PostSharp runtime: the multicast attribute base
// (AttributeExclude) and the MulticastAttributeUsage declarations the parts' aspects carry.
using System;

namespace PostSharp.Extensibility
{
    /// <summary>
    /// Base of every aspect attribute. An aspect may stand on any member, more than once.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = false)]
    public abstract class MulticastAttribute : Attribute
    {
        /// <summary>
        /// Set on a member, it removes the aspects of this type that reach the member from its class.
        /// </summary>
        public bool AttributeExclude { get; set; }
    }

    [Flags]
    public enum MulticastTargets
    {
        Default = 0,
        Class = 1,
        Method = 2,
        Property = 4,
    }

    /// <summary>
    /// Filters of a pointcut: a member must have one of the given visibilities and scopes; the
    /// abstract flags need no test, since an abstract member has no body to weave.
    /// </summary>
    [Flags]
    public enum MulticastAttributes
    {
        Default = 0,
        Public = 1,
        Instance = 2,
        NonAbstract = 4,
    }

    public enum MulticastInheritance
    {
        None,
        Strict,
    }

    /// <summary>
    /// Declares where an aspect may be multicast. Informational here: the weaving follows the
    /// member the attribute stands on.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public sealed class MulticastAttributeUsageAttribute : Attribute
    {
        public MulticastAttributeUsageAttribute(MulticastTargets validOn)
        {
            ValidOn = validOn;
        }

        public MulticastTargets ValidOn { get; private set; }
        public MulticastInheritance Inheritance { get; set; }
        public bool AllowMultiple { get; set; }
    }
}
