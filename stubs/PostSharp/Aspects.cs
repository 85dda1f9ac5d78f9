// Stands in for PostSharp.Aspects of the PostSharp runtime: the aspect base classes the parts'
// aspects derive from, and the argument classes their advices receive. PostSharp wove the
// aspects in after compiling; here each base class is an AspectInjector trigger
// ([Injection(..., Inherited = true)]), so that every subclass the parts apply makes the
// AspectInjector weaver (run on the assembly that carries the attributes) wrap the marked members
// in the adapters of Weaving/, which call the subclass's OnInvoke / OnEntry / OnExit / OnException
// / OnGetValue / OnSetValue / advice methods as PostSharp's woven code did.
using System;
using System.Reflection;
using AspectInjector.Broker;
using PostSharp.Extensibility;
using PostSharp.Reflection;
using PostSharp.Weaving;

namespace PostSharp.Aspects
{
    /// <summary>
    /// Base of the aspects. Where several aspects stand on one member, the lower AspectPriority
    /// runs outside (first); equal priorities keep the order of declaration.
    /// </summary>
    public abstract class Aspect : MulticastAttribute
    {
        public int AspectPriority { get; set; }
    }

    /// <summary>
    /// Runs OnInvoke instead of the marked method (or property accessors); args.Proceed() runs the
    /// method itself.
    /// </summary>
    [Injection(typeof(MethodAspectAdapter), Inherited = true, Priority = WeavePriority.Method)]
    public abstract class MethodInterceptionAspect : Aspect
    {
        public virtual void OnInvoke(MethodInterceptionArgs args)
        {
            args.Proceed();
        }
    }

    /// <summary>
    /// OnEntry before the body (FlowBehavior.Return there skips the body and returns ReturnValue),
    /// OnSuccess after it, OnException when it throws (FlowBehavior.Continue or Return swallows the
    /// exception and returns ReturnValue), OnExit in every case once the body has been entered.
    /// </summary>
    [Injection(typeof(MethodAspectAdapter), Inherited = true, Priority = WeavePriority.Method)]
    public abstract class OnMethodBoundaryAspect : Aspect
    {
        public virtual void OnEntry(MethodExecutionArgs args)
        {
        }

        public virtual void OnSuccess(MethodExecutionArgs args)
        {
        }

        public virtual void OnException(MethodExecutionArgs args)
        {
        }

        public virtual void OnExit(MethodExecutionArgs args)
        {
        }
    }

    /// <summary>
    /// OnException when the marked method throws; a GetExceptionType(MethodBase) override that
    /// returns a type narrows the exceptions handled to that type.
    /// </summary>
    [Injection(typeof(MethodAspectAdapter), Inherited = true, Priority = WeavePriority.Method)]
    public abstract class OnExceptionAspect : Aspect
    {
        public virtual Type GetExceptionType(MethodBase targetMethod)
        {
            return null;
        }

        public virtual void OnException(MethodExecutionArgs args)
        {
        }
    }

    /// <summary>
    /// Runs OnGetValue / OnSetValue instead of the getter / setter of the marked property.
    /// </summary>
    [Injection(typeof(LocationAspectAdapter), Inherited = true, Priority = WeavePriority.Location)]
    public abstract class LocationInterceptionAspect : Aspect
    {
        public virtual void OnGetValue(LocationInterceptionArgs args)
        {
            args.ProceedGetValue();
        }

        public virtual void OnSetValue(LocationInterceptionArgs args)
        {
            args.ProceedSetValue();
        }
    }

    /// <summary>
    /// One instance per target class; its [OnMethodInvokeAdvice] methods run instead of the
    /// class's methods that their [MulticastPointcut] selects.
    /// </summary>
    [Injection(typeof(TypeLevelAdapter), Inherited = true, Priority = WeavePriority.TypeLevel)]
    public abstract class TypeLevelAspect : Aspect
    {
    }

    /// <summary>
    /// One instance per target object (CreateInstance of the applied attribute); its
    /// [OnLocationSetValueAdvice] methods run instead of the property setters that their
    /// [MulticastPointcut] selects, its [ImportMember] delegates are bound to the target, and an
    /// [IntroduceInterface(typeof(INotifyPropertyChanged))] aspect gives the target that interface.
    /// It reaches the members of the class it stands on, not its nested types (AspectInjector's
    /// weaver fails on a nested delegate type when a per-instance aspect propagates to it).
    /// </summary>
    [Injection(typeof(InstanceLevelAdapter), Inherited = true, Priority = WeavePriority.InstanceLevel, Propagation = PropagateTo.Members)]
    public abstract class InstanceLevelAspect : Aspect
    {
        /// <summary>
        /// The target object this aspect instance serves.
        /// </summary>
        public object Instance { get; internal set; }

        public virtual object CreateInstance(AdviceArgs adviceArgs)
        {
            var aspect = (InstanceLevelAspect)MemberwiseClone();
            aspect.Instance = adviceArgs.Instance;
            return aspect;
        }

        public virtual void RuntimeInitializeInstance()
        {
        }
    }

    public enum FlowBehavior
    {
        Default,
        Continue,
        RethrowException,
        Return,
    }

    /// <summary>
    /// The arguments of an intercepted call.
    /// </summary>
    public class Arguments
    {
        public static readonly Arguments Empty = new Arguments(new object[0]);

        private readonly object[] _values;

        internal Arguments(object[] values)
        {
            _values = values;
        }

        public int Count
        {
            get { return _values.Length; }
        }

        public object this[int index]
        {
            get { return _values[index]; }
            set { _values[index] = value; }
        }

        public object[] ToArray()
        {
            return (object[])_values.Clone();
        }

        internal object[] Values
        {
            get { return _values; }
        }
    }

    public class AdviceArgs
    {
        public AdviceArgs(object instance)
        {
            Instance = instance;
        }

        public object Instance { get; set; }
    }

    public class MethodExecutionArgs : AdviceArgs
    {
        public MethodExecutionArgs(object instance, Arguments arguments)
            : base(instance)
        {
            Arguments = arguments;
        }

        public Arguments Arguments { get; private set; }
        public MethodBase Method { get; set; }
        public object ReturnValue { get; set; }
        public Exception Exception { get; set; }
        public FlowBehavior FlowBehavior { get; set; }
    }

    public class MethodInterceptionArgs : AdviceArgs
    {
        private readonly Func<object> _proceed;

        internal MethodInterceptionArgs(object instance, Arguments arguments, MethodBase method, Func<object> proceed)
            : base(instance)
        {
            Arguments = arguments;
            Method = method;
            _proceed = proceed;
        }

        public Arguments Arguments { get; private set; }
        public MethodBase Method { get; private set; }
        public object ReturnValue { get; set; }

        /// <summary>
        /// Runs the intercepted method (through the aspects inside this one) with Arguments and
        /// keeps its result in ReturnValue. It may be called later and on another thread.
        /// </summary>
        public void Proceed()
        {
            ReturnValue = _proceed();
        }
    }

    /// <summary>
    /// The arguments of a property interception: Value is the value being set (or got);
    /// ProceedSetValue stores it, ProceedGetValue reads the property into it, and GetCurrentValue
    /// reads the property without touching Value.
    /// </summary>
    public abstract class LocationInterceptionArgs : AdviceArgs
    {
        protected LocationInterceptionArgs(object instance, Arguments index)
            : base(instance)
        {
            Index = index;
        }

        public Arguments Index { get; private set; }
        public LocationInfo Location { get; set; }

        public string LocationName
        {
            get { return Location.Name; }
        }

        public abstract object Value { get; set; }
        public abstract object GetCurrentValue();
        public abstract void ProceedGetValue();
        public abstract void ProceedSetValue();
    }
}
