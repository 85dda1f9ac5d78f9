// Part of the PostSharp stand-in: weaves TypeLevelAspect subclasses into the classes they mark:
// each [OnMethodInvokeAdvice] method runs instead of the class's methods that its
// [MulticastPointcut] selects. AspectInjector calls Around instead of each method of the class.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using AspectInjector.Broker;
using PostSharp.Aspects;
using PostSharp.Extensibility;

namespace PostSharp.Weaving
{
    [AspectInjector.Broker.Aspect(Scope.Global)]
    public sealed class TypeLevelAdapter
    {
        /// <summary>
        /// One aspect instance per target class and aspect type, as PostSharp kept.
        /// </summary>
        private static readonly ConcurrentDictionary<Tuple<Type, Type>, TypeLevelAspect> Aspects = new ConcurrentDictionary<Tuple<Type, Type>, TypeLevelAspect>();
        private static readonly ConcurrentDictionary<MethodBase, Action<MethodInterceptionArgs>[]> Layers = new ConcurrentDictionary<MethodBase, Action<MethodInterceptionArgs>[]>();

        [Advice(Kind.Around, Targets = Target.Method | Target.AnyAccess | Target.AnyScope)]
        public object Around(
            [Argument(Source.Target)] Func<object[], object> target,
            [Argument(Source.Arguments)] object[] arguments,
            [Argument(Source.Instance)] object instance,
            [Argument(Source.Metadata)] MethodBase method,
            [Argument(Source.ReturnType)] Type returnType,
            [Argument(Source.Triggers)] Attribute[] triggers)
        {
            Action<MethodInterceptionArgs>[] layers;
            if (!Layers.TryGetValue(method, out layers))
                layers = Layers.GetOrAdd(method, LayersOf(method, triggers));
            if (layers.Length == 0)
                return target(arguments);
            return Weave.Result(Weave.Invoke(layers, 0, instance, method, new Arguments(arguments), target), returnType);
        }

        private static Action<MethodInterceptionArgs>[] LayersOf(MethodBase method, Attribute[] triggers)
        {
            return Weave.Select<TypeLevelAspect>(triggers)
                .Select(trigger => Aspects.GetOrAdd(Tuple.Create(method.DeclaringType, trigger.GetType()), trigger))
                .SelectMany(aspect => Weave.AdvicesOf(aspect.GetType())
                    .Where(advice => advice.IsMethodInvoke && advice.Selects(MulticastTargets.Method, method))
                    .Select(advice => advice.Bind<Action<MethodInterceptionArgs>>(aspect)))
                .ToArray();
        }
    }
}
