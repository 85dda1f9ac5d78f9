// Part of the PostSharp stand-in: what the weaving adapters share. They replace PostSharp's
// compile-time weaver and run in the woven assembly through AspectInjector's advices.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using PostSharp.Aspects;
using PostSharp.Aspects.Advices;
using PostSharp.Aspects.Internals;
using PostSharp.Extensibility;
using PostSharp.Reflection;

namespace PostSharp.Weaving
{
    /// <summary>
    /// Order of the adapters on one member: the higher runs outside. Method-level aspects (thread
    /// marshalling, background runs, command rules) enclose the property interceptions, which
    /// enclose the change notification.
    /// </summary>
    public static class WeavePriority
    {
        public const ushort Method = 40;
        public const ushort TypeLevel = 30;
        public const ushort Location = 20;
        public const ushort InstanceLevel = 10;
    }

    internal static class Weave
    {
        private const BindingFlags AllDeclared = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly ConcurrentDictionary<Type, object> Defaults = new ConcurrentDictionary<Type, object>();
        private static readonly ConcurrentDictionary<MethodBase, PropertyInfo> Properties = new ConcurrentDictionary<MethodBase, PropertyInfo>();
        private static readonly ConcurrentDictionary<Type, AdviceMethod[]> Advices = new ConcurrentDictionary<Type, AdviceMethod[]>();

        /// <summary>
        /// The value the woven member returns: a method whose aspects never proceeded (or set no
        /// ReturnValue) returns the default of its return type, as PostSharp's typed arguments did.
        /// </summary>
        internal static object Result(object value, Type returnType)
        {
            if (value != null || returnType == null || returnType == typeof(void) || !returnType.IsValueType)
                return value;
            return Defaults.GetOrAdd(returnType, Activator.CreateInstance);
        }

        /// <summary>
        /// The aspects of kind T among the triggers of a member, lower AspectPriority first; an
        /// aspect type that one of its applications excludes (AttributeExclude) is dropped.
        /// </summary>
        internal static T[] Select<T>(Attribute[] triggers) where T : Aspect
        {
            var aspects = triggers.OfType<T>().ToList();
            var excluded = new HashSet<Type>(aspects.Where(a => a.AttributeExclude).Select(a => a.GetType()));
            return aspects.Where(a => !excluded.Contains(a.GetType())).OrderBy(a => a.AspectPriority).ToArray();
        }

        internal static PropertyInfo PropertyOf(MethodBase accessor)
        {
            return Properties.GetOrAdd(accessor, m => m.DeclaringType.GetProperties(AllDeclared)
                .FirstOrDefault(p => p.GetSetMethod(true) == m || p.GetGetMethod(true) == m));
        }

        /// <summary>
        /// Reads the property through its getter (and so through the getter's own aspects).
        /// </summary>
        internal static object Read(PropertyInfo property, object instance)
        {
            var getter = property.GetGetMethod(true);
            return getter == null ? null : Call(getter, instance, new object[0]);
        }

        internal static void Write(PropertyInfo property, object instance, object value)
        {
            Call(property.GetSetMethod(true), instance, new[] { value });
        }

        private static object Call(MethodInfo method, object instance, object[] arguments)
        {
            try
            {
                return method.Invoke(instance, arguments);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        /// <summary>
        /// Whether a pointcut selects a member (a method, or a property through its accessor).
        /// </summary>
        internal static bool Selects(MulticastPointcutAttribute pointcut, MulticastTargets kind, MethodBase member)
        {
            if (pointcut == null)
                return true;
            if (pointcut.Targets != MulticastTargets.Default && (pointcut.Targets & kind) == 0)
                return false;
            if ((pointcut.Attributes & MulticastAttributes.Public) != 0 && !member.IsPublic)
                return false;
            if ((pointcut.Attributes & MulticastAttributes.Instance) != 0 && member.IsStatic)
                return false;
            if ((pointcut.Attributes & MulticastAttributes.NonAbstract) != 0 && member.IsAbstract)
                return false;
            return true;
        }

        /// <summary>
        /// The advice methods ([OnMethodInvokeAdvice], [OnLocationSetValueAdvice]) of an aspect type.
        /// </summary>
        internal static AdviceMethod[] AdvicesOf(Type aspectType)
        {
            return Advices.GetOrAdd(aspectType, t => t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(m => m.IsDefined(typeof(OnMethodInvokeAdviceAttribute), true) || m.IsDefined(typeof(OnLocationSetValueAdviceAttribute), true))
                .Select(m => new AdviceMethod(m))
                .ToArray());
        }

        /// <summary>
        /// Runs the method layers from index on; the last proceeds into the member itself.
        /// </summary>
        internal static object Invoke(Action<MethodInterceptionArgs>[] layers, int index, object instance, MethodBase method, Arguments arguments, Func<object[], object> target)
        {
            if (index == layers.Length)
                return target(arguments.Values);
            var args = new MethodInterceptionArgs(instance, arguments, method, () => Invoke(layers, index + 1, instance, method, arguments, target));
            layers[index](args);
            return args.ReturnValue;
        }

        /// <summary>
        /// Runs the setter layers from index on; the last stores through the setter itself.
        /// GetCurrentValue reads the property through its getter.
        /// </summary>
        internal static void Set(Action<LocationInterceptionArgs>[] layers, int index, PropertyInfo property, object instance, object value, Func<object[], object> setter)
        {
            if (index == layers.Length)
            {
                setter(new[] { value });
                return;
            }
            var args = Args(property, instance, value,
                target => Read(property, target),
                (target, newValue) => Set(layers, index + 1, property, target, newValue, setter));
            layers[index](args);
        }

        /// <summary>
        /// Runs the getter layers from index on; the last reads through the getter itself.
        /// </summary>
        internal static object Get(Action<LocationInterceptionArgs>[] layers, int index, PropertyInfo property, object instance, Func<object[], object> getter)
        {
            if (index == layers.Length)
                return getter(new object[0]);
            var args = Args(property, instance, null,
                target => Get(layers, index + 1, property, target, getter),
                (target, newValue) => Write(property, target, newValue));
            layers[index](args);
            return args.TypedValue;
        }

        private static LocationInterceptionArgsImpl<object> Args(PropertyInfo property, object instance, object value, Func<object, object> get, Action<object, object> set)
        {
            var args = new LocationInterceptionArgsImpl<object>(instance, Arguments.Empty);
            args.Location = new LocationInfo(property);
            args.TypedBinding = new DelegateBinding(get, set);
            args.TypedValue = value;
            return args;
        }

        private sealed class DelegateBinding : LocationBinding<object>
        {
            private readonly Func<object, object> _get;
            private readonly Action<object, object> _set;

            internal DelegateBinding(Func<object, object> get, Action<object, object> set)
            {
                _get = get;
                _set = set;
            }

            public override object GetValue(ref object instance, Arguments index, object aspectArgs)
            {
                return _get(instance);
            }

            public override void SetValue(ref object instance, Arguments index, object value, object aspectArgs)
            {
                _set(instance, value);
            }
        }
    }

    /// <summary>
    /// An advice method of a type- or instance-level aspect and the members its pointcut selects.
    /// </summary>
    internal sealed class AdviceMethod
    {
        private readonly MethodInfo _method;
        private readonly MulticastPointcutAttribute _pointcut;

        internal AdviceMethod(MethodInfo method)
        {
            _method = method;
            _pointcut = (MulticastPointcutAttribute)method.GetCustomAttributes(typeof(MulticastPointcutAttribute), true).FirstOrDefault();
            IsMethodInvoke = method.IsDefined(typeof(OnMethodInvokeAdviceAttribute), true);
        }

        internal bool IsMethodInvoke { get; private set; }

        internal bool Selects(MulticastTargets kind, MethodBase member)
        {
            return Weave.Selects(_pointcut, kind, member);
        }

        internal T Bind<T>(object aspect) where T : class
        {
            return (T)(object)Delegate.CreateDelegate(typeof(T), aspect, _method);
        }
    }
}
