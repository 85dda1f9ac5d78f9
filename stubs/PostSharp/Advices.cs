// Stands in for PostSharp.Aspects.Advices of the PostSharp runtime: the advice, pointcut,
// introduction and import attributes that the type- and instance-level aspects carry. The
// Weaving/ adapters read them: OnMethodInvokeAdvice and OnLocationSetValueAdvice methods run
// around the members their MulticastPointcut selects, ImportMember fields are bound to the
// target's member, and IntroduceInterface(INotifyPropertyChanged) is what the instance-level
// adapter's mixin gives the target.
using System;
using PostSharp.Extensibility;
using PostSharp.Reflection;

namespace PostSharp.Aspects.Advices
{
    public enum MemberOverrideAction
    {
        Default,
        Ignore,
    }

    public enum InterfaceOverrideAction
    {
        Default,
        Ignore,
    }

    public enum ImportMemberOrder
    {
        Default,
        BeforeIntroductions,
        AfterIntroductions,
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class IntroduceInterfaceAttribute : Attribute
    {
        public IntroduceInterfaceAttribute(Type interfaceType)
        {
            InterfaceType = interfaceType;
        }

        public Type InterfaceType { get; private set; }
        public InterfaceOverrideAction OverrideAction { get; set; }
    }

    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Event, AllowMultiple = false, Inherited = true)]
    public sealed class IntroduceMemberAttribute : Attribute
    {
        public MemberOverrideAction OverrideAction { get; set; }
        public Visibility Visibility { get; set; }
        public bool IsVirtual { get; set; }
    }

    /// <summary>
    /// On a delegate field or property of an instance-level aspect: bound, when the aspect is made
    /// for its target, to the target's instance method of that name (or, when the target has none
    /// and the aspect introduces one, to the aspect's own).
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class ImportMemberAttribute : Attribute
    {
        public ImportMemberAttribute(string memberName)
        {
            MemberName = memberName;
        }

        public string MemberName { get; private set; }
        public bool IsRequired { get; set; }
        public ImportMemberOrder Order { get; set; }
    }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public sealed class MulticastPointcutAttribute : Attribute
    {
        public MulticastTargets Targets { get; set; }
        public MulticastAttributes Attributes { get; set; }
    }

    /// <summary>
    /// The method (taking MethodInterceptionArgs) runs instead of each method its pointcut selects.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public sealed class OnMethodInvokeAdviceAttribute : Attribute
    {
    }

    /// <summary>
    /// The method (taking LocationInterceptionArgs) runs instead of the setter of each property its
    /// pointcut selects.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public sealed class OnLocationSetValueAdviceAttribute : Attribute
    {
    }
}
