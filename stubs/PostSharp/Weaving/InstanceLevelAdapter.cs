// Part of the PostSharp stand-in: weaves InstanceLevelAspect subclasses into the classes (or the
// properties) they mark. AspectInjector keeps one adapter per target object: it makes the
// object's aspect instances (CreateInstance of the applied attribute, ImportMember delegates bound
// to the object, RuntimeInitializeInstance), runs their [OnLocationSetValueAdvice] methods instead
// of the property setters their [MulticastPointcut] selects, and, through its mixin, gives the
// target INotifyPropertyChanged (the one interface the parts' aspects introduce) when the class
// does not implement it itself, forwarding PropertyChanged to the aspects that introduce it.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using AspectInjector.Broker;
using PostSharp.Aspects;
using PostSharp.Aspects.Advices;
using PostSharp.Extensibility;

namespace PostSharp.Weaving
{
    /// <summary>
    /// All per-object state sits under one lock and is filled lazily, by the constructor advice or
    /// by any setter advice, through Attach. Aspects are keyed by their type, so each aspect type
    /// gets one instance per object however many members trigger it. Binding that instance (its
    /// Instance, its imports, RuntimeInitializeInstance) waits until the target object is known.
    /// The advice layers of each setter are computed once and cached per setter method, while the
    /// import lists are cached per aspect type and shared by all objects. A setter with no layers,
    /// or not taking exactly one argument, runs unchanged; otherwise Weave.Set runs the layers
    /// starting with the first, and the setter returns null.
    /// </summary>
    [AspectInjector.Broker.Aspect(Scope.PerInstance)]
    [Mixin(typeof(INotifyPropertyChanged))]
    public sealed class InstanceLevelAdapter : INotifyPropertyChanged
    {
        private static readonly ConcurrentDictionary<Type, Import[]> Imports = new ConcurrentDictionary<Type, Import[]>();

        private readonly object _gate = new object();
        private readonly Dictionary<Type, InstanceLevelAspect> _aspects = new Dictionary<Type, InstanceLevelAspect>();
        private readonly Dictionary<MethodBase, Action<LocationInterceptionArgs>[]> _setters = new Dictionary<MethodBase, Action<LocationInterceptionArgs>[]>();
        private object _instance;

        /// <summary>
        /// Handlers added before any aspect exists (a class whose properties, not the class, carry
        /// the aspect); they move to the aspects when the first setter makes them.
        /// </summary>
        private PropertyChangedEventHandler _pending;

        [Advice(Kind.Before, Targets = Target.Constructor | Target.AnyAccess | Target.Instance)]
        public void OnConstructor(
            [Argument(Source.Instance)] object instance,
            [Argument(Source.Triggers)] Attribute[] triggers)
        {
            lock (_gate)
                Attach(instance, triggers);
        }

        [Advice(Kind.Around, Targets = Target.Setter | Target.AnyAccess | Target.Instance)]
        public object OnSetter(
            [Argument(Source.Target)] Func<object[], object> target,
            [Argument(Source.Arguments)] object[] arguments,
            [Argument(Source.Instance)] object instance,
            [Argument(Source.Metadata)] MethodBase method,
            [Argument(Source.Triggers)] Attribute[] triggers)
        {
            Action<LocationInterceptionArgs>[] layers;
            lock (_gate)
            {
                Attach(instance, triggers);
                if (!_setters.TryGetValue(method, out layers))
                    _setters[method] = layers = SettersOf(method, triggers);
            }
            if (layers.Length == 0 || arguments.Length != 1)
                return target(arguments);
            Weave.Set(layers, 0, Weave.PropertyOf(method), instance, arguments[0], target);
            return null;
        }

        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add
            {
                lock (_gate)
                {
                    var notifiers = Notifiers();
                    if (notifiers.Length == 0)
                        _pending += value;
                    foreach (var notifier in notifiers)
                        notifier.PropertyChanged += value;
                }
            }
            remove
            {
                lock (_gate)
                {
                    _pending -= value;
                    foreach (var notifier in Notifiers())
                        notifier.PropertyChanged -= value;
                }
            }
        }

        /// <summary>
        /// Makes the aspects the triggers name that this object has not got yet, and binds them all
        /// once the object is known.
        /// </summary>
        private void Attach(object instance, Attribute[] triggers)
        {
            if (_instance == null && instance != null)
            {
                _instance = instance;
                foreach (var aspect in _aspects.Values)
                    Bind(aspect);
            }
            foreach (var trigger in Weave.Select<InstanceLevelAspect>(triggers))
            {
                if (_aspects.ContainsKey(trigger.GetType()))
                    continue;
                var aspect = (InstanceLevelAspect)trigger.CreateInstance(new AdviceArgs(_instance));
                _aspects.Add(trigger.GetType(), aspect);
                if (_instance != null)
                    Bind(aspect);
            }
            if (_pending != null)
            {
                var notifiers = Notifiers();
                foreach (var notifier in notifiers)
                    notifier.PropertyChanged += _pending;
                if (notifiers.Length != 0)
                    _pending = null;
            }
        }

        private void Bind(InstanceLevelAspect aspect)
        {
            if (aspect.Instance == null)
                aspect.Instance = _instance;
            foreach (var import in Imports.GetOrAdd(aspect.GetType(), ImportsOf))
                import.Bind(aspect, _instance);
            aspect.RuntimeInitializeInstance();
        }

        private Action<LocationInterceptionArgs>[] SettersOf(MethodBase setter, Attribute[] triggers)
        {
            return Weave.Select<InstanceLevelAspect>(triggers)
                .Select(trigger => _aspects[trigger.GetType()])
                .Distinct()
                .SelectMany(aspect => Weave.AdvicesOf(aspect.GetType())
                    .Where(advice => !advice.IsMethodInvoke && advice.Selects(MulticastTargets.Property, setter))
                    .Select(advice => advice.Bind<Action<LocationInterceptionArgs>>(aspect)))
                .ToArray();
        }

        private INotifyPropertyChanged[] Notifiers()
        {
            return _aspects.Values
                .Where(aspect => aspect.GetType().GetCustomAttributes(typeof(IntroduceInterfaceAttribute), true)
                    .Cast<IntroduceInterfaceAttribute>().Any(a => a.InterfaceType == typeof(INotifyPropertyChanged)))
                .OfType<INotifyPropertyChanged>()
                .ToArray();
        }

        private static Import[] ImportsOf(Type aspectType)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            return aspectType.GetFields(flags).Cast<MemberInfo>().Concat(aspectType.GetProperties(flags))
                .Where(member => member.IsDefined(typeof(ImportMemberAttribute), true))
                .Select(member => new Import(member))
                .ToArray();
        }

        /// <summary>
        /// An [ImportMember] delegate of an aspect: bound to the target's instance method of that
        /// name and signature (the most derived one), or, when the target has none, to the method
        /// of that name the aspect introduces.
        /// </summary>
        private sealed class Import
        {
            private readonly MemberInfo _member;
            private readonly Type _delegateType;
            private readonly string _name;
            private readonly Type[] _parameters;
            private readonly Type _returnType;

            internal Import(MemberInfo member)
            {
                _member = member;
                var field = member as FieldInfo;
                _delegateType = field != null ? field.FieldType : ((PropertyInfo)member).PropertyType;
                _name = ((ImportMemberAttribute)member.GetCustomAttributes(typeof(ImportMemberAttribute), true)[0]).MemberName;
                var invoke = _delegateType.GetMethod("Invoke");
                _parameters = invoke.GetParameters().Select(p => p.ParameterType).ToArray();
                _returnType = invoke.ReturnType;
            }

            internal void Bind(InstanceLevelAspect aspect, object instance)
            {
                var value = Find(instance) ?? Introduced(aspect);
                var field = _member as FieldInfo;
                if (field != null)
                    field.SetValue(aspect, value);
                else
                    ((PropertyInfo)_member).SetValue(aspect, value, null);
            }

            private Delegate Find(object instance)
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                for (var type = instance.GetType(); type != null; type = type.BaseType)
                {
                    var method = type.GetMethod(_name, flags, null, _parameters, null);
                    if (method != null && method.ReturnType == _returnType)
                        return Delegate.CreateDelegate(_delegateType, instance, method, false);
                }
                return null;
            }

            private Delegate Introduced(InstanceLevelAspect aspect)
            {
                var method = aspect.GetType().GetMethod(_name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, _parameters, null);
                if (method == null || method.ReturnType != _returnType || !method.IsDefined(typeof(IntroduceMemberAttribute), true))
                    return null;
                return Delegate.CreateDelegate(_delegateType, aspect, method, false);
            }
        }
    }
}
